/*
 * Numbers folder roles from 1, so no member has the value 0 and a default-initialized FolderRole
 * matches none of them.
 */
namespace BELLALIN.Types.Connectors.Enums
{
	/// <summary>
	/// Folder Role types
	/// </summary>
	public enum FolderRole
	{
		Public = 1,
		Replied = 2,
		NotReplied = 3,
		SentItems = 4,
		Voicemail = 5,
		Callback = 6,
		RejectedEmails = 7,
		Outbox = 8,
		Drafts = 9,
		RejectedVoiceMails = 10,
		ArchivedVoiceMails = 11,
		RejectedCallbacks = 12,
		DeferredEmails = 13,
		DeferredVoiceMails = 14,
		DeletedEmails = 15,
		DeletedCallbacks = 16,
		DeletedVoiceMails = 17
	}
}
