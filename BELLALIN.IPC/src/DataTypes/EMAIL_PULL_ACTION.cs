/*
 * Names the source an e-mail is pulled from: public folder, defer or ARM.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum EMAIL_PULL_ACTION
    {
        PULL_FROM_PUBLIC_FOLDER = 0,
        PULL_FROM_DEFER = 1,
        PULL_FROM_ARM = 2
    }
}
