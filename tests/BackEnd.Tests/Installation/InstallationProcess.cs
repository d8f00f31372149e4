using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace BackEnd.Tests.Installation
{
    /// <summary>
    /// A copy of 023's exe and config (WCF on port, connector on port + 1) in a temporary folder, run
    /// under Mono with /console. The folder also holds %ProgramData% (logs), %PROGRAMFILES(X86)%
    /// (downloads), the registry (MONO_REGISTRY_PATH), the signer's public key beside the exe, and
    /// msiexec.exe and net.exe on PATH that write their command lines to calls.log (msiexec fails for
    /// an MSI named Broken*). Www is served on http://127.0.0.1:(port + 2)/.
    /// </summary>
    public sealed class InstallationProcess : ProgramProcess
    {
        private const string Certificate = "MIICHDCCAYWgAwIBAgIUQYhSpnrH1ZMVObAR5zwhmFJfz6YwDQYJKoZIhvcNAQELBQAwHzEdMBsGA1UEAwwUQkVMTEFMSU4gdGVzdCBzaWduZXIwIBcNMjYxMjEzMTMyMjE5WhgPMjEyNjExMTkxMzIyMTlaMB8xHTAbBgNVBAMMFEJFTExBTElOIHRlc3Qgc2lnbmVyMIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQDGEJYzSelxProrXTGSmNl/ydxG+Zv41CxWrqwho1+A5YbOugIdGCY411AwVJwtocg/tG/gRtV5Xd94UK43QCxRjkyZOTlBENTNfucx5qhEuXx6UUT1uGRV0glmTo6pq3a0MbffIQ/PezjGi7c5afajPebieuLsxgcwinxH41+hLwIDAQABo1MwUTAdBgNVHQ4EFgQUjkjTYRYEIHDc11HLCDOn1XUE87IwHwYDVR0jBBgwFoAUjkjTYRYEIHDc11HLCDOn1XUE87IwDwYDVR0TAQH/BAUwAwEB/zANBgkqhkiG9w0BAQsFAAOBgQC7cWNHhbrDm1rmCW0jiEpygdOzPg/jgZ0pxraHV/VlgR9E96hlv2QXPQZ09WvX4MaQgetoe+/+P/pNDGDEQpdvTf5hliEdGY2zunliofGx0jKdjNDc4VDTQaDz5uDtFNWlXd6Be7cRnOXbyvHi8WtiuiGgATCEPB8bBx3IfeEIKQ==";
        private const string SignerKey = "<RSAKeyValue><Modulus>xhCWM0npcT66K10xkpjZf8ncRvmb+NQsVq6sIaNfgOWGzroCHRgmONdQMFScLaHIP7Rv4EbVeV3feFCuN0AsUY5MmTk5QRDUzX7nMeaoRLl8elFE9bhkVdIJZk6Oqat2tDG33yEPz3s4xou3OWn2oz3m4nri7MYHMIp8R+NfoS8=</Modulus><Exponent>AQAB</Exponent><P>/+YqzFhL2GUZUU+G3BMzgzn8TSqEB4NP+q4hZZwJITj5oJZP5iDndAV6g7c26XW3tA0oCbCg/fDpU7Vb0IVebQ==</P><Q>xiSUyjyMkRPsvqA/k3hJrFuha++fVol7QJ9yydl4gXiJaY5CPThWX+8EdUp3nx+gwN23hfY8H35AE1PwtoFMiw==</Q><DP>9/z/Js6+mbPH6ENwht/YwOg1uDZmgr1fiaisVsLzGg4T4+sm/PaQNqCEjRbFkVNyNnu1fEZ+jfmktGmB078btQ==</DP><DQ>TE0H8vzwEGoAz8N71/kJPdMnTR5AWJ2mldMQ7APPsOPO3pQGk/ae5GBxcg1UFTWjvMFki7SvoF0Ipai8WDtgUw==</DQ><InverseQ>nikuxr8SM3xPqyAtvaccxxxPxkImKEsflFtOCjgRpl+ZwtxFsG4v4XnxbAfaWzc24Q1HrlCXFrELGgSm3RYIPw==</InverseQ><D>IigeHv4yGet9Y5kQwX1GlPkU2dCWC1VbyB8bZDmucKYkl2YQkz/k54yKMauFu4DY7dOKL51Hl0SPE0qmoLSab6/TW1rnC31BIKWMWaYS+n5Xp9c+G0SlMCtKfLQMPJE2oIF4r6BZacj0x3sPf8Haa3E5tK8ojnK+tQxx+dM1LFE=</D></RSAKeyValue>";

        public readonly string ConnectorUrl, FilesUrl;
        private readonly HttpListener files = new HttpListener();

        public InstallationProcess(int port) : base("Privatia.BELLALIN.ClientInstallationService.exe")
        {
            BaseUrl = "http://localhost:" + port + "/ClientInstallationService/";
            ConnectorUrl = "http://localhost:" + (port + 1);
            FilesUrl = "http://127.0.0.1:" + (port + 2) + "/";
            StopMilliseconds = 15000;
            Directory.CreateDirectory(Path.Combine(Dir, "bin"));
            Directory.CreateDirectory(Path.Combine(Dir, "www"));
            Directory.CreateDirectory(Path.Combine(Dir, @"registry/LocalMachine/software/wow6432node/microsoft/windows/currentversion/uninstall"));
            CopyFromTestBin(config => config.Replace("49082", port.ToString()).Replace("localhost:49072", "localhost:" + (port + 1)));
            File.WriteAllBytes(Path.Combine(Dir, "bellalin.touchpoint.ds.cer"), Convert.FromBase64String(Certificate));
            Script("msiexec.exe", "case \"$*\" in *Broken*) exit 67;; esac");
            Script("net.exe", "");

            files.Prefixes.Add(FilesUrl);
            files.Start();
            Task.Run(() => Serve());
        }

        public string Downloads { get { return Path.Combine(Dir, "pf", "Privatia", "TouchPointDownloads"); } }
        public string Calls { get { string log = Path.Combine(Dir, "calls.log"); return File.Exists(log) ? File.ReadAllText(log) : ""; } }
        public string Config { get { return File.ReadAllText(ExePath + ".config"); } }

        private void Script(string name, string line)
        {
            string path = Path.Combine(Dir, "bin", name);
            File.WriteAllText(path, "#!/bin/sh\necho \"" + name + " $*\" >> \"" + Path.Combine(Dir, "calls.log") + "\"\n" + line + "\n");
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
        }

        private void Serve()
        {
            while (files.IsListening)
            {
                HttpListenerContext context;
                try { context = files.GetContext(); } catch (Exception) { return; }
                string path = Path.Combine(Dir, "www", context.Request.Url.AbsolutePath.TrimStart('/'));
                if (File.Exists(path))
                {
                    byte[] body = File.ReadAllBytes(path);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }

        /// <summary>Writes a file that the update server serves, e.g. "updates/ClientServices.xml".</summary>
        public void Serve(string path, string content)
        {
            string file = Path.Combine(Dir, "www", path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, content);
        }

        /// <summary>An update list: objects as "codebase version [attributes]".</summary>
        public static string UpdateList(params string[] objects)
        {
            var xml = new StringBuilder("<objectsList>");
            foreach (string o in objects)
            {
                string[] parts = o.Split(new[] { ' ' }, 3);
                xml.AppendFormat("<object codebase=\"{0}\" version=\"{1}\" {2}/>", parts[0], parts[1], parts.Length > 2 ? parts[2] : "");
            }
            return xml.Append("</objectsList>").ToString();
        }

        /// <summary>Marks a program as installed in the registry's Programs and Features list.</summary>
        public void Installed(string displayName, string version)
        {
            string key = Path.Combine(Dir, @"registry/LocalMachine/software/wow6432node/microsoft/windows/currentversion/uninstall", displayName.ToLowerInvariant());
            Directory.CreateDirectory(key);
            File.WriteAllText(Path.Combine(key, "values.xml"), "<values><value name=\"DisplayName\" type=\"string\">" + displayName +
                "</value><value name=\"DisplayVersion\" type=\"string\">" + version + "</value></values>");
        }

        /// <summary>The query of the signed operations for a server URI, signed with the signer's key.</summary>
        public static string Signed(string serverRemoteUri, bool tampered = false)
        {
            byte[] data = Encoding.ASCII.GetBytes(serverRemoteUri);
            byte[] signature;
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(SignerKey);
                signature = rsa.SignData(data, CryptoConfig.MapNameToOID("SHA256"));
            }
            if (tampered) signature[signature.Length / 2] ^= 1;
            return "serverRemoteUri=" + Base64Url(data) + "&signedServerRemoteUri=" + Base64Url(signature);
        }

        private static string Base64Url(byte[] data)
        {
            return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        public InstallationProcess Start()
        {
            ProcessStartInfo info = MonoStartInfo("/console");
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(Dir, "registry");
            info.EnvironmentVariables["PROGRAMFILES(X86)"] = Path.Combine(Dir, "pf");
            info.EnvironmentVariables["userprofile"] = Path.Combine(Dir, "home");
            info.EnvironmentVariables["PATH"] = Path.Combine(Dir, "bin") + ":" + Environment.GetEnvironmentVariable("PATH");
            StartAndWaitForStarted(info, 30000);
            return this;
        }

        /// <summary>The HTTP status of a call.</summary>
        public int Status(string pathAndQuery)
        {
            try { Get(pathAndQuery); return 200; }
            catch (WebException e) when (e.Response != null) { return (int)((HttpWebResponse)e.Response).StatusCode; }
        }

        public override void Dispose()
        {
            base.Dispose();
            files.Close();
        }
    }
}
