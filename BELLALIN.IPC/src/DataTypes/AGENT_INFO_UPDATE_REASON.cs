/*
 * Gives why agent information was updated: initial login or configuration change.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum AGENT_INFO_UPDATE_REASON
    {
        INITIAL_LOGIN = 0,
        CONFIGURATION_CHANGE = 1,
    }
}
