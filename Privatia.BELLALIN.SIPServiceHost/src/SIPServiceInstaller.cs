/*
 * Gives the shared installer base a service name, display name, description and one dependency
 * name; RunInstaller marks the class for installer tools.
 */
using Privatia.BELLALIN.ClientServices.AppControl;
using System.ComponentModel;

namespace Privatia.BELLALIN.SIPServiceHost
{
  [RunInstaller(true)]
  public class SIPServiceInstaller : ClientServiceInstaller
  {
    protected override void CreateInstaller()
    {
      base.CreateInstaller("CCSPSIPService", "BELLALIN SIP Service", "Provides SIP functionality", new string[1] { "NetMan" });
    }
  }
}
