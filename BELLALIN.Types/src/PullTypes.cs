namespace BELLALIN.Types
{
    /// <summary>
    /// Types of folderof originattion for emails and voicemails.
    /// </summary>
    public enum PullTypes
    {
        /// <summary>
        /// Item was not pulled. It could be deffer for next agents, becaused first agent made "lock" on it.
        /// </summary>
        NotPulled = 0,

        /// <summary>
        /// Itm was pulled from deferred folder.
        /// </summary>
        FromDeferFolder = 1,

        /// <summary>
        /// Item was pulled from unmanaged folder.
        /// </summary>
        UnmanagedFromAcdFolder = 2,

        /// <summary>
        /// Item was pulled from managed folder.
        /// </summary>
        ManagedFromAcdFolder = 3,

        /// <summary>
        /// Item was pulled from, rejected folder.
        /// </summary>
        FromRejectedFolder = 4,

        /// <summary>
        /// Item was pulled from archived folder.
        /// </summary>
        FromArchivedFolder = 5,

        /// <summary>
        /// Item was pulled from sent folder.
        /// </summary>
        FromSentFolder = 6,

        /// <summary>
        /// Item was pulled from outbox folder.
        /// </summary>
        FromOutboxFolder = 7,

        /// <summary>
        /// Item was pulled from drafts folder.
        /// </summary>
        FromDraftsFolder = 8
    }
}
