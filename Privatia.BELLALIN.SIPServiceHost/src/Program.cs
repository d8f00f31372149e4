/*
 * Entry point of the SIP service host: it pins the working directory and the config file, then
 * hands the installer, the SIP startup and this assembly's path to the shared startup, but only if
 * the arguments parse.
 */
using Privatia.BELLALIN.ClientServices.AppControl;
using System;
using System.IO;
using System.Reflection;

namespace Privatia.BELLALIN.SIPServiceHost
{
  class Program
  {
    static void Main(string[] args)
    {
      // Relative paths used later then resolve against the executable's folder instead of the
      // folder it was launched from.
      Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

      AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", "Privatia.BELLALIN.SIPService.dll.config");

      ClientServiceStartup startup = new ClientServiceStartup();
      if (startup.ParseApplicationArguments(args))
      {
        SIPServiceInstaller installer = new SIPServiceInstaller();

        startup.Start(installer, new SIPServiceStartup(), Assembly.GetExecutingAssembly().Location);
      }
    }
  }
}
