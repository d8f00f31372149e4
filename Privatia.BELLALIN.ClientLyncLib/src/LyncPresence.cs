 /*
  * Presence value that also carries a Lync availability, parsed from text either as a number or as
  * an enum name.
  */
 using System;
using Microsoft.Lync.Model;
using LyncModel = Microsoft.Lync.Model;
using Clc = Privatia.BELLALIN.ClientCommunicatorLib;

namespace Privatia.BELLALIN.ClientLyncLib
{
    public class LyncPresence : Clc.CommunicatorPresence
    {
        private LyncModel.ContactAvailability _availabilityId;
        public LyncModel.ContactAvailability AvailabilityId
        {
            get { return _availabilityId; }
            set { _availabilityId = value; }
        }

        public LyncPresence(string presence, string availlability) : base(presence)
        {
            int id = 0;
            // Numeric text is cast without a range check, so any integer is accepted; other text
            // is parsed by enum name, such as "Busy".
            if (Int32.TryParse(availlability, out id))
            {
                _availabilityId = (LyncModel.ContactAvailability)id;
            }
            else
            {
                if (!Enum.TryParse<LyncModel.ContactAvailability>(availlability, out _availabilityId))
                {
                    // Text that is neither a number nor a known name yields -1.
                    _availabilityId = (LyncModel.ContactAvailability)(-1);
                }
            }
        }
    }
}
