/*
 * Maps ApplicationTypes values to readable service names and back, using one static table that the
 * static constructor builds once. A lookup by type falls back to an "appType_" plus type string
 * for any type missing from the table. The reverse lookup by service name accepts that fallback
 * form, so a name produced by one method is accepted by the other. Parsing by enum member name
 * goes through Enum.TryParse and returns INVALID on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELLALIN.Types
{
    public static class ApplicationTypesHandler
    {
        static ApplicationTypesHandler()
        {
            ServicesDictionary = new Dictionary<ApplicationTypes, string>
            {
                {ApplicationTypes.INVALID, "INVALID"},
                {ApplicationTypes.CMS, "Call Management Server"},
                {ApplicationTypes.CPXY, "Internet Proxy Server"},
                {ApplicationTypes.CSV, "Internet Connection Server" },
                {ApplicationTypes.CFM, "Configuration Manager"},
                {ApplicationTypes.LGSV, "Logging Server"},
                {ApplicationTypes.MCS, "Message Connection Server"},
                {ApplicationTypes.AUX, "Auxiliary Connection Server"},
                {ApplicationTypes.STAT, "Statistics Server"},
                {ApplicationTypes.AIS, "Agents Interaction Server"},
                {ApplicationTypes.PINGPONG, "PingPongServer"},
                {ApplicationTypes.DEMO_ORE, "DemoCallMatcher"},
                {ApplicationTypes.ACOM, "ACOM" },
                {ApplicationTypes.STS, "Statistics Services"},
                {ApplicationTypes.STSC, "Statistics ServicesCom" },
                {ApplicationTypes.RTR, "Realtime Reports" },
                {ApplicationTypes.VCS, "VoIP Connection Server" },
                {ApplicationTypes.IMS, "Interactive Media Server" },
                {ApplicationTypes.RTP, "RTP Relay Server" },
                {ApplicationTypes.DTR, "Data Transport Server" },
                {ApplicationTypes.PDS, "Predictive Dialing Server" },
                {ApplicationTypes.DPS, "Device Proxy Server" },
                {ApplicationTypes.CIS, "Integration Server" },
                {ApplicationTypes.APS, "Agent Proxy Server" },
                {ApplicationTypes.IVVR,"Interactive Voice Video Response" },
                {ApplicationTypes.ADMIS, "Administrators Interaction Server" },
                {ApplicationTypes.VMS, "Voice Mail Server" },
                {ApplicationTypes.MS, "Messaging Server" },
                {ApplicationTypes.ADAPTER, "Adapter Server" },
                {ApplicationTypes.ALS, "Agent List Server" },
                {ApplicationTypes.ADM, "Admin Server"},
                {ApplicationTypes.LCS, "License Control Server"},
                {ApplicationTypes.TP, "TouchPoint"},
                {ApplicationTypes.WIS,"Web Interaction Server" },
                {ApplicationTypes.EPS,"Event Proxy Server" }
            };
        }

        private static Dictionary<ApplicationTypes, string> ServicesDictionary { get; set; }

        /// <summary>
        /// A listed type gets its display name. Any other value, including a number with no enum
        /// member, gets a name such as appType_57, built from the enum's ToString.
        /// </summary>
        public static string GetServiceNameByApplicationType(ApplicationTypes appType)
        {
            if (!ServicesDictionary.ContainsKey(appType))
                return string.Format("appType_{0}", appType);

            // The ContainsKey guard above makes sure exactly one entry matches, because dictionary
            // keys are unique, so First cannot throw here.
            return ServicesDictionary.First(item => item.Key == appType).Value;
        }

        public static ApplicationTypes GetApplicationTypeByTypeName(string appName)
        {
            ApplicationTypes appType;
            // Enum.TryParse matches member names case-sensitively and also accepts numeric
            // strings, so "CMS" and "57" both parse. Anything else, including null, gives INVALID.
            if (Enum.TryParse(appName, out appType))
                return appType;
            else
                return ApplicationTypes.INVALID;
        }

        public static ApplicationTypes GetApplicationTypeByServiceName(string serviceName)
        {
            try
            {
                // Only the input is trimmed, and the match is exact and case-sensitive. No match,
                // a duplicate display name or a null argument makes Single or Trim throw; the
                // catch turns all of these into INVALID, except the "appType_" name that
                // GetServiceNameByApplicationType gives an unlisted type, which maps back to it.
                return ServicesDictionary.Single(item => item.Value == serviceName.Trim()).Key;
            }
            catch
            {
                // The prefix check works on the trimmed input, so " appType_CMS " parses as CMS. A
                // null name is caught by the null check and returns INVALID.
                if (serviceName != null && serviceName.Trim().StartsWith("appType_"))
                    return GetApplicationTypeByTypeName(serviceName.Trim().Substring("appType_".Length));
                return ApplicationTypes.INVALID;
            }
        }
    }
}
