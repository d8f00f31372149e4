using LyncModel = Microsoft.Lync.Model;

namespace Privatia.BELLALIN.ClientLyncLib
{
    public partial class LyncPlugin
    {
        /// <summary>
        /// A conversation was added to or removed from the Lync client: the host is told that the
        /// in-call status may have changed.
        /// </summary>
        void ConversationManager_ConversationUpdated(object sender, LyncModel.Conversation.ConversationManagerEventArgs e)
        {
            if (InCallStatusUpdated != null)
            {
                InCallStatusUpdated(this);
            }
        }
    }
}
