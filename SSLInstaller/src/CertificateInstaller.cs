using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Security.Cryptography.X509Certificates;

namespace SSLInstaller
{
    public class CertificateInstaller
    {
        /// <summary>
        /// Set by Import from a store lookup, so after a successful import it holds the copy found
        /// in My or Root, not the object read from the file; DeleteCertificate clears it.
        /// </summary>
        private X509Certificate2 storedCertificate;
        /// <summary>
        /// Port strings as typed on the command line, read by both binding loops, so it must be set
        /// before either runs; each entry is checked as a ushort, so "443" is used while "abc" or
        /// "70000" is skipped with a message.
        /// </summary>
        private String[] ports;

        public String[] BindingPorts
        {
            get { return ports; }
            set { ports = value; }
        }

        public X509Certificate2 StoredCertificate
        {
            get { return storedCertificate; }
            set { storedCertificate = value; }
        }

        /// <summary>
        /// Returns the file contents in a buffer sized from the stream length; a missing file
        /// throws from the FileStream constructor, and no method here catches it.
        /// </summary>
        internal static byte[] ReadFile(string fileName)
        {
            FileStream f = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            int size = (int) f.Length;
            byte[] data = new byte[size];
            size = f.Read(data, 0, size);
            f.Close();
            return data;
        }

        /// <summary>
        /// Ports are stored before importing because AddPortBindings reads the field, not a
        /// parameter; when Import returns false (missing file, failed store access) no binding is
        /// attempted.
        /// </summary>
        public void ImportAndBindCertificate(string certificateName, String[] portNos)
        {
            BindingPorts = portNos;
            if (Import(certificateName))
            {
                Thread.Sleep(3000);
                AddPortBindings(storedCertificate);
            }
        }


        /// <summary>
        /// Returns true when the certificate ends up found in My (already present) or in Root
        /// (after adding); clearing the field first means a failed call never leaves an earlier
        /// certificate behind.
        /// </summary>
        public bool Import(string certificateFilename)
        {
            storedCertificate = null;

            if (File.Exists(certificateFilename))
            {
                byte[] certByteArray = ReadFile(certificateFilename);
                // PersistKeySet keeps the private key in the machine key store after this object
                // goes away. Without it, the copy added to the stores could lose its key, and
                // HasPrivateKey would fail later in AddPortBindings.
                // The constructor rather than Import, which Mono refuses (immutable certificates).
                X509Certificate2 fileCertificate = new X509Certificate2(certByteArray, "<certificate-password>", X509KeyStorageFlags.PersistKeySet);
                // Only My is checked here, so a certificate already in My leaves both stores
                // untouched and that stored copy is used for binding.
                storedCertificate = GetCertificate(fileCertificate, StoreName.My);
                if (storedCertificate == null)
                {
                    Console.WriteLine("Adding certificate to Trusted Root Authorities");
                    // A name is set only when the file supplies none, so an existing friendly name
                    // is kept.
                    if (fileCertificate.FriendlyName.Equals(string.Empty))
                    {
                        try
                        {
                            fileCertificate.FriendlyName = "Privatia BELLALIN Client Services Certificate";
                        }
                        catch (PlatformNotSupportedException)
                        {
                            // Mono's stores keep no friendly names: the certificate goes in without one.
                        }
                    }
                    X509Store storeTrusted = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
                    X509Store storeIE = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                    try
                    {
                        storeIE.Open(OpenFlags.ReadWrite);
                        // My is written before Root; if the My add throws, Root is never attempted
                        // and storedCertificate stays null, so Import returns false.
                        storeIE.Add(fileCertificate);
                        storeIE.Close();
                        Console.WriteLine("Added certificate to My successfully");

                        storeTrusted.Open(OpenFlags.ReadWrite);
                        storeTrusted.Add(fileCertificate);
                        storeTrusted.Close();
                        Console.WriteLine("Added certificate to Root successfully");

                        // The result is read back from Root rather than reusing fileCertificate,
                        // so success means that store really holds this thumbprint.
                        storedCertificate = GetCertificate(fileCertificate, StoreName.Root);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Error raised: " + e.Message);
                    }
                    finally
                    {
                        storeTrusted.Close();
                        storeIE.Close();
                    }
                }
                else
                {
                    Console.WriteLine("Certificate already present");
                }
            }

            return storedCertificate != null;
        }

        /// <summary>
        /// Writes each field framed by blank lines through the {0} newline placeholder;
        /// IsCertificateFound is the only caller.
        /// </summary>
        private void PrintCertificate(X509Certificate2 certificate)
        {
            if (certificate != null)
            {
                Console.WriteLine("{0}Subject: {1}{0}", Environment.NewLine, certificate.Subject);
                Console.WriteLine("{0}Issuer: {1}{0}", Environment.NewLine, certificate.Issuer);
                Console.WriteLine("{0}Version: {1}{0}", Environment.NewLine, certificate.Version);
                Console.WriteLine("{0}Valid Date: {1}{0}", Environment.NewLine, certificate.NotBefore);
                Console.WriteLine("{0}Expiry Date: {1}{0}", Environment.NewLine, certificate.NotAfter);
                Console.WriteLine("{0}Thumbprint: {1}{0}", Environment.NewLine, certificate.Thumbprint);
                Console.WriteLine("{0}Serial Number: {1}{0}", Environment.NewLine, certificate.SerialNumber);
                Console.WriteLine("{0}Friendly Name: {1}{0}", Environment.NewLine, certificate.FriendlyName);
                Console.WriteLine("{0}Public Key Format: {1}{0}", Environment.NewLine,
                    certificate.PublicKey.EncodedKeyValue.Format(true));
                Console.WriteLine("{0}Raw Data Length: {1}{0}", Environment.NewLine, certificate.RawData.Length);
                Console.WriteLine("{0}Certificate to string: {1}{0}", Environment.NewLine, certificate.ToString(true));
                // ToXmlString(false) exports only the public key parameters, never private ones.
                Console.WriteLine("{0}Certificate to XML String: {1}{0}", Environment.NewLine,
                    certificate.PublicKey.Key.ToXmlString(false));
            }
        }

        /// <summary>
        /// Binding needs HasPrivateKey because HTTP.sys must hold the private key to serve TLS;
        /// without it nothing is bound. One new appid GUID is made per call and shared by every
        /// port in that call. Process.Start only reports whether netsh launched; its exit code and
        /// output are not read, so success here means a launch, not a completed binding.
        /// </summary>
        public void AddPortBindings(X509Certificate2 certificate)
        {
            if (certificate != null && certificate.HasPrivateKey)
            {
                // Thumbprint is the hex SHA-1 hash, giving for example "certhash=AB12...".
                string certHash = "certhash=" + certificate.Thumbprint;
                string guid = "appid={" + Guid.NewGuid() + "}";
                foreach (string port in ports)
                {
                    ushort portNumber;
                    // The parsed number is only a check; the original text is what goes into the
                    // netsh arguments.
                    if (!ushort.TryParse(port, out portNumber))
                    {
                        Console.WriteLine("Invalid port " + port);
                        continue;
                    }
                    Process process = new Process {
                        StartInfo =
                        {
                            Arguments = string.Format("http add sslcert ipport=0.0.0.0:{0} {1} {2}",
                                                      port, certHash, guid)
                        }
                    };
                    Console.WriteLine(process.StartInfo.Arguments);
                    // A full path, so the PATH variable plays no part in which netsh runs.
                    process.StartInfo.FileName = @"C:\Windows\system32\netsh.exe";
                    if (!process.Start())
                    {
                        Console.WriteLine("Error starting netsh for " + port);
                    }
                }
            }
            else
            {
                Console.WriteLine("No private key found for this certificate. Port binding will not work");
            }
        }

        public void RemovePortBindings()
        {
            foreach (string port in BindingPorts)
            {
                ushort portNumber;
                if (!ushort.TryParse(port, out portNumber))
                {
                    Console.WriteLine("Invalid port " + port);
                    continue;
                }
                Process process = new Process()
                {
                    StartInfo =
                    {
                        Arguments = string.Format("http delete sslcert ipport=0.0.0.0:{0}", 
                                                  port)
                    }
                };
                Console.WriteLine(process.StartInfo.Arguments);
                process.StartInfo.FileName = @"C:\Windows\system32\netsh.exe";
                if (!process.Start())
                {
                    Console.WriteLine("Error starting netsh for " + port);
                }
            }
        }

        /// <summary>
        /// Stores are cleared before bindings; the file read happens inside DeleteCertificate, so
        /// an unreadable file throws before any binding is removed.
        /// </summary>
        public void DeleteCertificateAndBindings(string certificateFilename, String[] ports)
        {
            BindingPorts = ports;
            DeleteCertificate(certificateFilename);
            RemovePortBindings();
        }

        /// <summary>
        /// Only the thumbprint of the file certificate is used, to find the copies in My and Root.
        /// </summary>
        public void DeleteCertificate(string certificateFilename)
        {
            storedCertificate = null;

            byte[] certByteArray = ReadFile(certificateFilename);
            X509Certificate2 fileCertificate = new X509Certificate2(certByteArray, "<certificate-password>", X509KeyStorageFlags.DefaultKeySet);
            // Each store is handled on its own, so a certificate absent from My is still removed
            // from Root.
            DeleteCertificateFromStore(fileCertificate, StoreName.My);
            DeleteCertificateFromStore(fileCertificate, StoreName.Root);
        }

        public void DeleteCertificateByThumbprint(string thumbprint, String[] ports)
        {
            BindingPorts = ports;
            // The thumbprint goes to the store search exactly as given on the command line.
            DeleteCertificate(thumbprint, StoreName.My);
            DeleteCertificate(thumbprint, StoreName.Root);
            RemovePortBindings();
        }

        // Method identfying certificate with given issuer 
        public bool IsCertificateFound(string issuer)
        {
            // Scans every certificate in Root without stopping at the first hit, printing each
            // whose Issuer equals the argument exactly, an ordinal case-sensitive comparison
            // against strings such as "CN=Example, O=Org".
            bool found = false;
            X509Store storeIE = new X509Store(StoreName.Root,
                StoreLocation.LocalMachine);
            try
            {
                storeIE.Open(OpenFlags.ReadOnly);
                X509Certificate2Enumerator certificateEnumerator = storeIE.Certificates.GetEnumerator();
                while (certificateEnumerator.MoveNext())
                {
                    X509Certificate2 currentCertificate = certificateEnumerator.Current;
                    if (currentCertificate.Issuer.Equals(issuer))
                    {
                        found = true;
                        PrintCertificate(currentCertificate);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error raised: " + e.Message);
            }
            finally
            {
                storeIE.Close();
            }

            return found;
        }

        public void DeleteCertificateFromStore(X509Certificate2 fileCertificate, StoreName name)
        {
            DeleteCertificate(fileCertificate.Thumbprint, name);
        }

        /// <summary>
        /// Only the first match is removed. Passing true to Find returns only certificates that
        /// pass chain validation, so one that fails validation (expired, untrusted chain) is not
        /// found and stays in the store.
        /// </summary>
        private void DeleteCertificate(string thumbPrint, StoreName name)
        {
            X509Store store = new X509Store(name, StoreLocation.LocalMachine);
            try
            {
                store.Open(OpenFlags.ReadWrite);
                X509Certificate2Collection certificates = store.Certificates.Find(X509FindType.FindByThumbprint, thumbPrint, true);
                if (certificates.Count > 0)
                {
                    store.Remove(certificates[0]);
                    Console.WriteLine("Remove certificate from " + store.Name);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error raised: " + e.Message);
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
        /// Returns null both when nothing matches and when the store cannot be opened. The local
        /// variable hides the field, so this method never changes the field; Import assigns its
        /// result. Find again uses validOnly true, so a certificate that fails validation counts as
        /// absent.
        /// </summary>
        public X509Certificate2 GetCertificate(X509Certificate2 fileCertificate, StoreName name)
        {
            X509Certificate2 storedCertificate = null;
            X509Store store = new X509Store(name, StoreLocation.LocalMachine);
            try
            {
                Console.WriteLine("Checking if certificate already present");
                store.Open(OpenFlags.ReadOnly);
                X509Certificate2Collection certificates = store.Certificates.Find(X509FindType.FindByThumbprint, fileCertificate.Thumbprint, true);
                if (certificates.Count > 0)
                {
                    Console.WriteLine("Certificate found");
                    storedCertificate = certificates[0];
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error raised: " + e.Message);
            }
            finally
            {
                store.Close();
            }

            return storedCertificate;
        }
    }
}
