namespace BELLALIN.Types
{
    /// <summary>
    /// Application (service) types. A value fits in one byte: ApplicationAddress puts it in the top
    /// byte of its hash. The servers keep the numbers of DBApplicationType; names that differ only in
    /// spelling share one value.
    /// </summary>
    public enum ApplicationTypes
    {
        INVALID = -1,
        APP_INVALID = -1,
        Unknown = 0,
        UNKNOWN_APP = 0,
        CFM = 1,
        CMS = 2,
        LGSV = 3,
        STAT = 4,
        AIS = 5,
        CSV = 6,
        CPXY = 7,
        MCS = 8,
        AUX = 9,
        VCS = 10,
        IMS = 11,
        RTP = 12,
        DTR = 13,
        DPS = 14,
        PDS = 15,
        CIS = 16,
        APS = 17,
        IVVR = 18,
        ADMIS = 19,
        VMS = 20,
        MS = 21,
        ADAPTER = 22,
        ALS = 30,
        ADM = 31,
        LCS = 32,
        WIS = 33,
        ACOM = 40,
        ACOM_APP = 40,
        TP = 41,
        PINGPONG = 42,
        DEMO_ORE = 43,
        STS = 44,
        STSC = 45,
        RTR = 46,
        EPS = 47,
        FRAMEWORK_APP = 48,
        ENUMERATOR_APP = 49,
        IPC_APP_DEF = 50,
        IPC_APP_MON = 51,
        /// <summary>A desktop application that may take any address.</summary>
        AnyApp = 60
    }
}
