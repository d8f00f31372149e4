/*
 * Turns slash switches into flags, a certificate file name, a port list and a thumbprint, checks
 * that the combination is allowed, then hands a single action to CertificateInstaller: import and
 * bind (/a), delete by file (/d) or delete by thumbprint (/removeCert). Switches are told apart
 * only by the character after the slash, in either case, so "/add" acts as /a. When /a or /d is
 * present it runs instead of /removeCert. Invalid input shows the usage text and changes nothing.
 */
using System;
using System.Linq;
using System.IO;

namespace SSLInstaller
{
    class Program
    {
        static void Main(String[] args)
        {
            string certFilename = "";
            // An empty default lets the installer's port loops run without throwing when /p is
            // omitted; /d without /p then removes the certificate but no bindings.
            string[] ports = { };
            string thumbPrint = null;
            // Any bad switch clears valid, and the loop stops at that
            // point.
            bool valid = true;
            bool add = false;
            bool delete = false;
            bool deleteByThumbprint = false;
            // A lone /removeCert:<thumbprint> is a complete command.
            if (args.Length > 0)
            {
                for (int i = 0; i < args.Length && valid; i++)
                {
                    // Arguments without a leading slash, or a bare "/", make the whole command
                    // invalid.
                    if ((args[i].Length > 1) && args[i].StartsWith("/"))
                    {
                        switch (args[i][1])
                        {
                            case 'A':
                            case 'a':
                                add = true;
                                break;
                            case 'D':
                            case 'd':
                                delete = true;
                                break;
                            case 'C':
                            case 'c':
                                // Length above 7 needs at least five characters after "/c:", so
                                // "/c:a.pfx" (length 8) gives the file "a.pfx" while "/c:x" is
                                // rejected.
                                if ((args[i].Length > 7) && (args[i][2] == ':'))
                                {
                                    certFilename = args[i].Substring(3,args[i].Length - 3);
                                }
                                else
                                {
                                    valid = false;
                                }
                                break;
                            case 'P':
                            case 'p':
                                if ((args[i].Length > 3) && (args[i][2] == ':'))
                                {
                                    // Splits the whole switch on ':' and takes the second piece,
                                    // so "/p:443,8443" gives {"443","8443"}; a trailing comma adds
                                    // an empty entry that later fails port parsing and is skipped.
                                    ports = args[i].Split(new char[] { ':' })[1].Split(new char[] { ',' });
                                    valid = ports.Length > 0;
                                }
                                else
                                {
                                    valid = false;
                                }
                                break;
                            case 'R':
                            case 'r':
                                // StartsWith here is case-sensitive, so although 'R' and 'r' both
                                // reach this case, only the exact spelling "/removeCert:" followed
                                // by at least one character is accepted.
                                if (args[i].StartsWith("/removeCert:") && (args[i].Length > "/removeCert:".Length))
                                {
                                    thumbPrint = args[i].Substring("/removeCert:".Length);
                                    deleteByThumbprint = true;
                                }
                                else
                                {
                                    valid = false;
                                }
                                break;
                            default:
                                valid = false;
                                break;
                        }
                    }
                    else
                    {
                        valid = false;
                    }
                }
                // Exactly one of /a or /d is allowed together with a file name, or a thumbprint
                // removal on its own. A thumbprint removal is still accepted alongside /a or /d, which
                // then still need their file (checked below).
                valid = valid && ((!certFilename.Equals(string.Empty) && (add ^ delete)) || deleteByThumbprint && thumbPrint != null);
            }
            else
            {
                // Running with no arguments counts as invalid and leads to the usage text.
                valid = false;
            }

            // /a and /d need their file, also beside /removeCert (they run instead of it); a
            // thumbprint removal alone needs none.
            if (valid && (add || delete) && !File.Exists(certFilename))
            {
                Console.WriteLine("File " + certFilename + " not found");
                valid = false;
            }

            if (valid)
            {
                CertificateInstaller installer = new CertificateInstaller();
                if (add)
                {
                    Console.WriteLine("Importing certificate from " + certFilename +
                                      " into Trusted Root Certificates and binding to following ports: ");
                    foreach (string port in ports)
                    {
                        Console.WriteLine(port);
                    }
                    // Ports are echoed before the installer runs, so the console shows the
                    // requested list even for entries that later fail parsing.
                    installer.ImportAndBindCertificate(certFilename, ports);
                    Console.WriteLine("Completed Certificate import and binding to ports");
                    Console.WriteLine("Check certificate store using console.mmc and Port Bindings (netsh http show sslcert) and press Enter to finish");
                }
                else if (delete)
                {
                    Console.WriteLine("Removing certificate from " + certFilename + " from Trusted Root Certificates");
                    installer.DeleteCertificateAndBindings(certFilename, ports);
                    Console.WriteLine("Completed removal of certificate import and binding to ports");
                    Console.WriteLine("Check certificate store using console.mmc and Port Bindings (netsh http show sslcert) and press Enter to finish");
                }
                else if (deleteByThumbprint)
                {
                    Console.WriteLine("Removing certificate with Thumbprint and port bindings: " + thumbPrint);
                    // With no /p switch the port list is empty, so only the store entries are
                    // removed.
                    installer.DeleteCertificateByThumbprint(thumbPrint, ports);
                    Console.WriteLine("Completed removal of certificate import and binding to ports");
                }
            }
            else
            {
                ShowUsage();
            }
        }

        /// <summary>
        /// Prints the command syntax; Main calls it whenever parsing, the combination check or the
        /// file check fails.
        /// </summary>
        private static void ShowUsage()
        {
            Console.WriteLine();
            Console.WriteLine("Usage: sslinstaller [/a] [/d] /p:port1[,port2...] /c:certificateFile | /removeCert:<thumbprint>\n");
            Console.WriteLine("where:\n");
            Console.WriteLine("/a \t\t - Add certificate to trusted certificates store and add port bindings (mutually exclusive with /d)");
            Console.WriteLine("/d \t\t - Delete certificate from trusted certificates store and remove port bindings (mutually exclusive with /a)");
            Console.WriteLine("/p \t\t - Comma delimited list of port numbers to bind to certificate");
            Console.WriteLine("/c \t\t - Filename of the certificate to import or remove");
            Console.WriteLine("/removeCert \t - Delete certificate identified by given thumbprint from trusted certificates store");
        }
    }
}
