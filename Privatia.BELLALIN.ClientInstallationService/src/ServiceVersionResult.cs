namespace Privatia.BELLALIN.ClientInstallationService
{
    public class ServiceVersionResult
    {
        public string ServiceVersion { get; set; }
        public bool IsDigitalSignatureAvailable { get; set; }
    }
}
