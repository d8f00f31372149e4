/*
 * Where the privacy policy comes from; UNKNOWN is -1, leaving FROM_OTHER_LEG as the zero default.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum PRIVACY_POLICY_TYPE
    {
        PRIVACY_POLICY_TYPE_UNKNOWN = -1,
        PRIVACY_POLICY_TYPE_FROM_OTHER_LEG = 0,
        PRIVACY_POLICY_TYPE_ANONYMOUS = 1,
        PRIVACY_POLICY_TYPE_FROM_TENANT = 2,
        PRIVACY_POLICY_TYPE_FROM_ANI = 3
    }
}
