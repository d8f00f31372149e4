using System.Configuration.Install;
using System.ServiceProcess;

namespace Privatia.BELLALIN.ClientServices.AppControl
{
    /// <summary>
    /// Installer of a client service; a subclass gives the service's names in CreateInstaller().
    /// </summary>
    public abstract class ClientServiceInstaller : Installer
    {
        protected ClientServiceInstaller()
        {
            CreateInstaller();
        }

        public string ServiceName { get; private set; }

        protected abstract void CreateInstaller();

        protected void CreateInstaller(string serviceName, string displayName, string description, string[] servicesDependedOn)
        {
            ServiceName = serviceName;

            ServiceProcessInstaller processInstaller = new ServiceProcessInstaller();
            processInstaller.Account = ServiceAccount.LocalSystem;

            ServiceInstaller serviceInstaller = new ServiceInstaller();
            serviceInstaller.ServiceName = serviceName;
            serviceInstaller.DisplayName = displayName;
            serviceInstaller.Description = description;
            serviceInstaller.ServicesDependedOn = servicesDependedOn;
            serviceInstaller.StartType = ServiceStartMode.Automatic;

            Installers.Add(processInstaller);
            Installers.Add(serviceInstaller);
        }
    }
}
