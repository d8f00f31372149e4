namespace Privatia.BELLALIN.ClientInstallationService
{
    /// <summary>
    /// Payload of the ComponentUpdateStatus event of the InstallationHub.
    /// </summary>
    public class ComponentUpdateStatusData
    {
        public string ComponentName { get; set; }
        public string Status { get; set; }

        public ComponentUpdateStatusData(string componentName, string status)
        {
            ComponentName = componentName;
            Status = status;
        }
    }
}
