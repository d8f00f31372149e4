using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.ServiceProcess;
using System.Threading;

namespace Privatia.BELLALIN.ClientServices.AppControl
{
    /// <summary>
    /// Runs an IClientServicesApp as a service (no switch), in the foreground (/console), or
    /// installs (/install) or uninstalls (/uninstall) its service.
    /// </summary>
    public class ClientServiceStartup
    {
        private enum StartMode { Service, Console, Install, Uninstall }

        private StartMode mMode = StartMode.Service;

        public bool ParseApplicationArguments(string[] args)
        {
            foreach (string arg in args)
            {
                switch (arg.ToLowerInvariant())
                {
                    case "/install":
                        mMode = StartMode.Install;
                        break;
                    case "/uninstall":
                        mMode = StartMode.Uninstall;
                        break;
                    case "/console":
                        mMode = StartMode.Console;
                        break;
                    default:
                        Console.WriteLine("Usage: {0} [/install | /uninstall | /console]", Path.GetFileName(Environment.GetCommandLineArgs()[0]));
                        return false;
                }
            }
            return true;
        }

        public void Start(ClientServiceInstaller installer, IClientServicesApp app, string assemblyLocation)
        {
            switch (mMode)
            {
                case StartMode.Install:
                case StartMode.Uninstall:
                    TransactedInstaller transactedInstaller = new TransactedInstaller();
                    transactedInstaller.Installers.Add(installer);
                    transactedInstaller.Context = new InstallContext(null, new string[] { "/assemblypath=" + assemblyLocation });
                    if (mMode == StartMode.Install)
                    {
                        transactedInstaller.Install(new Hashtable());
                    }
                    else
                    {
                        transactedInstaller.Uninstall(null);
                    }
                    break;
                case StartMode.Console:
                    RunInForeground(app);
                    break;
                default:
                    ServiceBase.Run(new ClientService(installer.ServiceName, app));
                    break;
            }
        }

        private void RunInForeground(IClientServicesApp app)
        {
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };

            app.Start();
            Console.WriteLine("{0} started. Press Enter or Ctrl+C to stop.", app.Name);

            // Without a console input (end of input at once) only Ctrl+C stops the application.
            Thread input = new Thread(() => { if (Console.ReadLine() != null) stop.Set(); });
            input.IsBackground = true;
            input.Start();

            stop.WaitOne();
            app.Stop();
            Console.WriteLine("{0} stopped.", app.Name);
        }

        private class ClientService : ServiceBase
        {
            private readonly IClientServicesApp mApp;

            public ClientService(string serviceName, IClientServicesApp app)
            {
                ServiceName = serviceName;
                mApp = app;
            }

            protected override void OnStart(string[] args)
            {
                mApp.Start();
            }

            protected override void OnStop()
            {
                mApp.Stop();
            }
        }
    }
}
