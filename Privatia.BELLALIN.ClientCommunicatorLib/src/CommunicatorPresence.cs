/*
 * Wraps one presence string so it can be passed to ICommunicator.SetPresence unchanged.
 */
namespace Privatia.BELLALIN.ClientCommunicatorLib
{
    public class CommunicatorPresence
    {
        public string Presence
        {
            get; set;
        }

        public CommunicatorPresence(string presence)
        {
            Presence = presence;
        }
    }
}
