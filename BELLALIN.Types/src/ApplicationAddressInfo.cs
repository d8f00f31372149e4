using System.Xml.Serialization;
namespace BELLALIN.Types
{
    /// <summary>
    /// Represent application adress info consist of network address, application address and application version
    /// </summary>
    public class ApplicationAddressInfo
    {
        public NetworkAddress NetAddress { get; set; }
        public ApplicationAddress AppAddress { get; set; }
        public string VersionTag { get; set; }

        public override string ToString()
        {
            return string.Format("{0}/{1} ({2})", NetAddress, AppAddress, VersionTag);
        }
    }
}
