// Stand-in for Windows' netsh.exe, only its "http ... sslcert" commands that SSLInstaller (027)
// runs: the SSL certificate bindings of http.sys, kept here as lines "ipport certhash appid" in
// <common application data>/netsh/sslcert.txt (/usr/share under Mono). Placed at /Windows/system32/netsh.exe, Mono with MONO_IOMAP=all
// starts it for the code's C:\Windows\system32\netsh.exe.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Netsh
{
    static class Program
    {
        static readonly string Bindings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "netsh", "sslcert.txt");

        static int Main(string[] args)
        {
            var values = args.Skip(3).Select(a => a.Split(new[] { '=' }, 2)).Where(p => p.Length == 2)
                .ToDictionary(p => p[0].ToLowerInvariant(), p => p[1]);
            string command = string.Join(" ", args.Take(3)).ToLowerInvariant();
            string ipport;
            values.TryGetValue("ipport", out ipport);
            Directory.CreateDirectory(Path.GetDirectoryName(Bindings));
            // SSLInstaller starts one netsh a port without waiting: one at a time changes the file.
            string lockFile = Bindings + ".lock";
            for (int tries = 0; ; tries++)
            {
                try { File.Open(lockFile, FileMode.CreateNew).Dispose(); break; }
                catch (IOException) when (tries < 500) { Thread.Sleep(20); }
            }
            try { return Run(command, values, ipport); }
            finally { File.Delete(lockFile); }
        }

        static int Run(string command, Dictionary<string, string> values, string ipport)
        {
            List<string> lines = File.Exists(Bindings) ? File.ReadAllLines(Bindings).ToList() : new List<string>();
            int existing = lines.FindIndex(l => l.Split(' ')[0] == ipport);

            switch (command)
            {
                case "http add sslcert":
                    string certhash, appid;
                    if (ipport == null || !values.TryGetValue("certhash", out certhash) || !values.TryGetValue("appid", out appid))
                        return Fail("The parameter is incorrect.");
                    if (existing >= 0)
                        return Fail("SSL Certificate add failed, Error: 183\nCannot create a file when that file already exists.");
                    lines.Add(ipport + " " + certhash + " " + appid);
                    File.WriteAllLines(Bindings, lines);
                    Console.WriteLine("SSL Certificate successfully added");
                    return 0;
                case "http delete sslcert":
                    if (existing < 0)
                        return Fail("SSL Certificate deletion failed, Error: 2\nThe system cannot find the file specified.");
                    lines.RemoveAt(existing);
                    File.WriteAllLines(Bindings, lines);
                    Console.WriteLine("SSL Certificate successfully deleted");
                    return 0;
                default:
                    return Fail("The following command was not found: " + command + ".");
            }
        }

        static int Fail(string message)
        {
            Console.WriteLine(message);
            return 1;
        }
    }
}
