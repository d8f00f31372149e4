/*
 * Identifies one running application by its type and instance number. ToString, Equals and
 * GetHashCode all use just these two fields, so two addresses that are equal also produce the same
 * hash.
 */
using System.Xml.Serialization;

namespace BELLALIN.Types
{
    public class ApplicationAddress
    {
        public long InstanceId { get; set; }
        public ApplicationTypes ApplicationType { get; set; }

        public override string ToString()
        {
            return string.Format("[{0},{1}]", ApplicationType, InstanceId);
        }

        public override bool Equals(object obj)
        {
            ApplicationAddress appAddr = obj as ApplicationAddress;
            return Equals(appAddr);
        }

        public bool Equals(ApplicationAddress appAddress)
        {
            if (appAddress == null)
                return false;
            return InstanceId == appAddress.InstanceId &&
                    ApplicationType == appAddress.ApplicationType;
        }

        public override int GetHashCode()
        {
            // The type goes in the top byte, and the instance id is added below it after a cast to
            // int and reduction modulo 16777215. For example, type value 3 and id 5 give 50331653.
            int hash = ((int)ApplicationType) << 24;
            hash += ((int)InstanceId % ((1 << 24) - 1));
            return hash;
        }
    }
}
