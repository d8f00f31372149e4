using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Xunit;

namespace BackEnd.Tests.SSLInstaller
{
    /// <summary>
    /// 027 as a program under Mono (MONO_IOMAP=all): Mono's LocalMachine stores, and the netsh
    /// stand-in (stubs/Netsh) where the code's C:\Windows\system32\netsh.exe lands.
    /// </summary>
    public class SSLInstallerTests : IDisposable
    {
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        static readonly string Bindings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "netsh", "sslcert.txt");
        readonly string dir = Path.Combine(Path.GetTempPath(), "ssl-" + Guid.NewGuid().ToString("N"));

        public SSLInstallerTests()
        {
            Directory.CreateDirectory(dir);
            Directory.CreateDirectory("/Windows/system32");
            File.Copy(Path.Combine(Bin, "netsh.exe"), "/Windows/system32/netsh.exe", true);
        }

        static string Run(string program, string arguments)
        {
            var start = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(20000));
                return output;
            }
        }

        static string Installer(string arguments) { return Run("mono", "\"" + Path.Combine(Bin, "SSLInstaller.exe") + "\" " + arguments); }

        /// <summary>A self-signed certificate in a PFX with the password the installer uses (legacy PBE, which Mono reads).</summary>
        X509Certificate2 NewPfx(string file)
        {
            string key = Path.Combine(dir, "key.pem"), cert = Path.Combine(dir, "cert.pem");
            Run("openssl", "req -x509 -newkey rsa:2048 -nodes -days 2 -subj /CN=" + Guid.NewGuid().ToString("N") + " -keyout " + key + " -out " + cert);
            Run("openssl", "pkcs12 -export -in " + cert + " -inkey " + key + " -out " + file + " -passout pass:<certificate-password> -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");
            return new X509Certificate2(cert);
        }

        static int InStore(StoreName name, string thumbprint)
        {
            var store = new X509Store(name, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            try { return store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false).Count; }
            finally { store.Close(); }
        }

        static void RemoveFromStores(X509Certificate2 certificate)
        {
            foreach (var name in new[] { StoreName.My, StoreName.Root })
            {
                var store = new X509Store(name, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadWrite);
                store.Remove(certificate);
                store.Close();
            }
        }

        static string Bound() { return File.Exists(Bindings) ? File.ReadAllText(Bindings) : string.Empty; }

        [Fact]
        public void AddImportsTheCertificateIntoMyAndRoot()
        {
            string pfx = Path.Combine(dir, "client.pfx");
            var certificate = NewPfx(pfx);
            try
            {
                string output = Installer("/a /p:50770 /c:" + pfx);
                Assert.Contains("Added certificate to My successfully", output);
                Assert.Contains("Added certificate to Root successfully", output);
                Assert.Equal(1, InStore(StoreName.My, certificate.Thumbprint));
                Assert.Equal(1, InStore(StoreName.Root, certificate.Thumbprint));
            }
            finally
            {
                RemoveFromStores(certificate);
            }
        }

        [Fact]
        public void DeleteAndRemoveCertUnbindEachValidPort()
        {
            foreach (var port in new[] { 50771, 50772, 50773 })
                Run("mono", "/Windows/system32/netsh.exe http add sslcert ipport=0.0.0.0:" + port + " certhash=AB12 appid={0d5b2a8e-0000-4000-8000-000000000001}");
            string pfx = Path.Combine(dir, "client.pfx");
            var certificate = NewPfx(pfx);

            string output = Installer("/removeCert:" + certificate.Thumbprint + " /p:50771,x,50772");
            Assert.Contains("Invalid port x", output);
            Assert.True(ProgramProcess.WaitFor(() => !Bound().Contains(":50771 ") && !Bound().Contains(":50772 "), 10000), Bound());
            Assert.Contains("0.0.0.0:50773 ", Bound());

            Installer("/d /p:50773 /c:" + pfx);
            Assert.True(ProgramProcess.WaitFor(() => !Bound().Contains(":50773 "), 10000), Bound());
        }

        [Theory]
        [InlineData("/a /d /c:client.pfx")]              // /a and /d exclude each other
        [InlineData("/a /p:50774 /c:a.c")]               // too short a file name
        [InlineData("/REMOVECERT:AB12 /p:50774")]        // the prefix is case-sensitive
        [InlineData("/a /p:50774")]                      // no certificate file
        [InlineData("/d /removeCert:AB12 /p:50774")]     // no certificate file for /d beside /removeCert
        public void WrongCommandLinesShowTheUsage(string arguments)
        {
            Assert.Contains("Usage: sslinstaller", Installer(arguments));
        }

        [Fact]
        public void AMissingFileIsReportedBeforeTheUsage()
        {
            string output = Installer("/a /p:50774 /c:" + Path.Combine(dir, "none.pfx"));
            Assert.Contains("File " + Path.Combine(dir, "none.pfx") + " not found", output);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }
    }
}
