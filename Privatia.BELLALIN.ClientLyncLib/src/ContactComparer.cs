/*
 * Equality comparer for Lync contacts that treats two contacts as equal when their Uri strings
 * match, while hashing defers to each contact's own hash.
 */
using Microsoft.Lync.Model;
using System;
using System.Collections.Generic;
using LyncModel = Microsoft.Lync.Model;

namespace Privatia.BELLALIN.ClientLyncLib
{
    public class ContactComparer : EqualityComparer<LyncModel.Contact>
    {
        public override bool Equals(LyncModel.Contact x, LyncModel.Contact y)
        {
            return x.Uri == y.Uri;
        }

        public override int GetHashCode(LyncModel.Contact obj)
        {
            return obj.GetHashCode();
        }
    }
}
