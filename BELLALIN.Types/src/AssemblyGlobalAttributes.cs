using System;

namespace BELLALIN.Types
{
    /// <summary>
    /// Constants for assembly-level attributes. Const values are copied into calling assemblies
    /// when they are compiled, so a change here needs those assemblies rebuilt.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class AssemblyGlobalAttributes
    {
        public const String Version = "7.0.0.14";
        public const String Company = "Privatia Interactive";
        public const String Product = "Privatia Interactive, CC:SP";
        public const String CopyRight = "Copyright © 1996-2014 - Privatia Interactive. All rights reserved.";
        public const String Description = "";
    }
}
