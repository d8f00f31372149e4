using System.ComponentModel;
using Privatia.BELLALIN.ClientServices.AppControl;

namespace Privatia.BELLALIN.ClientUploadsService
{
    [RunInstaller(true)]
    public class ClientUploadsServiceInstaller : ClientServiceInstaller
    {
        protected override void CreateInstaller()
        {
            base.CreateInstaller("BELLALINClientUploadsService", "BELLALIN Client Uploads Service", 
                "Uploads data files and logs from the client to specified central servers", 
                new string[] {"BITS"});
        }
    }
}
