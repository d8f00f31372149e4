using BELLALIN.Types;
using BELLALIN.Types.CFS;

namespace BELLALIN.IPC
{
    public static class DBApplicationTypes
    {
        /// <summary>
        /// The database numbers the application types as ApplicationTypes does (dbCFM = CFM = 1
        /// ...); a number with no application type gives INVALID.
        /// </summary>
        public static ApplicationTypes ConvertFromDBAppType(DBApplicationType dbAppType)
        {
            if (dbAppType == DBApplicationType.dbINVALID || !System.Enum.IsDefined(typeof(ApplicationTypes), (int)dbAppType))
                return ApplicationTypes.INVALID;
            return (ApplicationTypes)(int)dbAppType;
        }
    }
}
