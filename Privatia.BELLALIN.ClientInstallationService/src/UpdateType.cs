namespace Privatia.BELLALIN.ClientInstallationService
{
    /// <summary>
    /// Which update list AreUpdatesRequired checks: the service's own (ClientInstallationService.xml)
    /// or the components' (ClientServices.xml).
    /// </summary>
    public enum UpdateType
    {
        ServiceUpdate,
        AllOtherUpdates
    }
}
