/*
 * Pairs an audio device's numeric id with its name in a data contract, so both members are
 * serialized.
 */
namespace Privatia.BELLALIN.SIPService
{
    using Privatia.BELLALIN.ConnectorAPI.SIP;
    using NAudio.Wave;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.ServiceModel.Description;
    using System.ServiceModel.Web;
    
    [DataContract]
    public class AudioDevice
    {
        [DataMember]
        public int Id { get; set; }
        
        [DataMember]
        public string Name { get; set; }
        
        /// <summary>
        /// Stores both values unchecked, so a null name or a negative id passes through.
        /// </summary>
        public AudioDevice(int id, string name)
        {
            this.Id = id;
            this.Name = name;
        }
    }
}
