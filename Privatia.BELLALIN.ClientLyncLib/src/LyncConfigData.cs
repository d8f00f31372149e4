/*
 * Target shape for JSON configuration; PreferredEndpoints holds pipe-separated names.
 */
using System;

namespace Privatia.BELLALIN.ClientLyncLib
{
    class LyncConfigData
    {
        public String PreferredEndpoints { get; set; }
    }
}
