using Privatia.BELLALIN.ClientServices.AppControl;


namespace Privatia.BELLALIN.ClientInstallationService
{
    /// <summary>
    /// Service's Installer class...  
    /// Used for installing the service via the InstallUtil utility
    /// </summary>
    [System.ComponentModel.RunInstallerAttribute(true)]
    public class ClientInstallationServiceInstaller : ClientServiceInstaller
    {
        protected override void CreateInstaller()
        {
            base.CreateInstaller("BELLALINClientInstallationService", "BELLALIN Client Installation Service", "Downloads and installs the required Client Services from the Server", new string[] { "NetMan" });
        }
    }
}
