using System;
using System.IO;
using System.Reflection;
using Privatia.BELLALIN.ClientServices.AppControl;
using Privatia.BELLALIN.ClientUploadsService;
using Privatia.BELLALIN.ConnectorAPI.App;


namespace Privatia.BELLALIN.ClientUploadsService
{
    /// <summary>
    /// TouchPoint ClientUploadsService starts and stop TouchPoint Client data uploader. The program and the data uploader
    /// can be installed as Windows service or it can be used as a standalone application.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Entry point of the ClientUploadService program.
        /// </summary>
        /// <param name="args">Command line arguments passed to the program.</param>
        static void Main(string[] args)
        {
            // Sets current directory of the system process to BaseDirectory
            // Processes running in SYSTEM account have 'Windows/System32' as
            // current directory, which needs to be reset. Otherwise configuration
            // from TouchPoint.Client.exe.config will not be found.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

            ClientServiceStartup app = new ClientServiceStartup();

            if (app.ParseApplicationArguments(args))
            {
                ClientUploadsServiceInstaller installer = new ClientUploadsServiceInstaller();
                app.Start(installer, new ClientServiceAppStartup(), System.Reflection.Assembly.GetExecutingAssembly().Location);
            }
        }
    }
}
