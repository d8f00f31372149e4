using System;
using System.Collections.Generic;
using System.Configuration;

namespace Privatia.BELLALIN.ClientServices.AppControl
{
    public static class AppUtils
    {
        public static string GetExpandedEnvironmentValue(string value)
        {
            return Environment.ExpandEnvironmentVariables(value);
        }

        /// <summary>
        /// http://localhost:wcfHttpPort/path, plus https://localhost:wcfHttpsPort/path when usingHttps is true.
        /// </summary>
        public static Uri[] GetBaseAddresses(string path)
        {
            List<Uri> baseAddresses = new List<Uri>();
            baseAddresses.Add(new Uri(string.Format("http://localhost:{0}/{1}", ConfigurationManager.AppSettings["wcfHttpPort"], path)));

            bool usingHttps;
            if (bool.TryParse(ConfigurationManager.AppSettings["usingHttps"], out usingHttps) && usingHttps)
            {
                baseAddresses.Add(new Uri(string.Format("https://localhost:{0}/{1}", ConfigurationManager.AppSettings["wcfHttpsPort"], path)));
            }
            return baseAddresses.ToArray();
        }
    }
}
