// Stand-in for the conversation manager of the Lync desktop client
// (Microsoft.Lync.Model.Conversation), as the Lync plug-in (006) uses it: the number of open
// conversations is "Conversations" in LyncClient.json; see LyncClient.cs.
using System;

namespace Microsoft.Lync.Model.Conversation
{
    public class ConversationManagerEventArgs : EventArgs
    {
    }

    public class ConversationManager
    {
        public event EventHandler<ConversationManagerEventArgs> ConversationAdded;
        public event EventHandler<ConversationManagerEventArgs> ConversationRemoved;

        internal void Update(int previousCount, int count)
        {
            for (int i = previousCount; i < count; i++)
            {
                if (ConversationAdded != null)
                {
                    ConversationAdded(this, new ConversationManagerEventArgs());
                }
            }
            for (int i = count; i < previousCount; i++)
            {
                if (ConversationRemoved != null)
                {
                    ConversationRemoved(this, new ConversationManagerEventArgs());
                }
            }
        }
    }
}
