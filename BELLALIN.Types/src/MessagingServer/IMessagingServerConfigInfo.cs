/*
 * Supplies messaging server settings: int size limits for attachments, emails, voicemails and
 * callbacks, plus the server address.
 */
namespace BELLALIN.Types.MessagingServer
{
	public interface IMessagingServerConfigInfo
	{
		int LoadMessagingServerMaxAttachmentSize();
		int LoadMessagingServerMaxEmailSize();
		int LoadMessagingServerMaxVoicemailSize();
		int LoadMessagingServerMaxCallbackSize();
		string GetMessagingServerAddress();
	} // End of IMessagingServerConfigInfo interface
}
