/*
 * Identifies the addressing-entry notification message type as a type-wide key, optionally
 * carrying the entries a notification reported. Its Equals ignores the list, so every instance
 * matches every other, and InternalMessageHandlerCollection can register only one handler for
 * these notifications.
 */
using BELLALIN.IPC.DataTypes;
using BELLALIN.Types;

namespace BELLALIN.IPC.Common
{
    internal class AddressingNotificationIdentifier : MesssageBasedIdentifier
    {
        #region C'tor
        public AddressingNotificationIdentifier()
            : base(MessageTypes.CFS_ADDRESSING_ENTRY_NOTIFICATION)
        {
            AddressingEntryInfoList = null;
        }

        public AddressingNotificationIdentifier(AddressingEntryInfoList adInfoList)
            : base(MessageTypes.CFS_ADDRESSING_ENTRY_NOTIFICATION)
        {
            AddressingEntryInfoList = adInfoList;
        }

        public AddressingEntryInfoList AddressingEntryInfoList { get; }
        #endregion

        #region Overrides
        protected override bool Equals(ReceivedMessageIdentifier other)
        {
            // A plain ReceivedMessageIdentifier of the same type does not match, because
            // ReceivedMessageIdentifier.Equals passes the comparison back here with itself as
            // other.
            if (!(other is AddressingNotificationIdentifier))
            {
                return false;
            }

            // For Addressing Notification, all Notification messages would be considered 
            // as Eqaul and processed in Addressing notification object
            return MessageType == other.MessageType;
        }

        public override string ToString()
        {
            if (Sender != null)
            {
                return base.ToString();
            }

            // Entries are joined with no separator, e.g. [msgType: T][[DBAppType: A - InstanceID:
            // 1 - Active: True]]. An empty but non-null list gives "[msgType: T][]", and a Sender,
            // once set, takes precedence with the base format.
            if (AddressingEntryInfoList != null)
            {
                return string.Format("[msgType: {0}][{1}]", MessageType, string.Join("", AddressingEntryInfoList));
            }

            return string.Format("[msgType: {0}][AddressingEntryInfoList is Empty]", MessageType);
        }
        #endregion
    }
}
