/*
 * Plain holder for one claim: issuer, original issuer, type, value and value type, all as settable
 * strings.
 */
using System;

namespace BELLALIN.Types.Identity
{
    public class ClaimModel
    {
        public string Issuer { get; set; }
        public string OriginalIssuer { get; set; }
        public string Type { get; set; }
        public string Value { get; set; }
        public string ValueType { get; set; }

        public ClaimModel()
        {

        }
    }
}
