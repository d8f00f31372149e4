/*
 * Relates folder roles, media streams and item types through two hand-written tables keyed by
 * folder role. The static constructor inverts them into stream-to-roles and item-type-to-roles
 * maps before any method runs. The extension methods answer lookups in either direction, convert
 * between MediaType and MediaStreamTypes, and classify roles as queue, deleted, rejected or
 * archive-related. Lookup methods return the stored HashSet instances for specific keys and build
 * new sets only for the catch-all inputs, so callers share the table contents.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using BELLALIN.Types.Connectors.Enums;

namespace BELLALIN.Types.Connectors
{
    using ItemTypeToFolderRoles = Dictionary<ItemTypes, HashSet<FolderRole>>;
    using MediaStreamStore = Dictionary<FolderRole, MediaStreamTypes>;
    using FolderRoleItemTypes = Dictionary<FolderRole, HashSet<ItemTypes>>;
    using MediaStreamToFolderRoles = Dictionary<MediaStreamTypes, HashSet<FolderRole>>;

    /// <summary>
    /// Static lookup tables linking folder roles, media streams and item types. The reverse maps
    /// are built once from the forward tables.
    /// </summary>
    public static class ConnectorExtensions
    {
        /// <summary>
        /// Each folder role belongs to exactly one media stream. A role added here also has to be
        /// added to FolderRolesItemTypes, or the two lookups will disagree.
        /// </summary>
        private static MediaStreamStore FolderMediaStore { get; set; } =
            new MediaStreamStore
            {
                { FolderRole.DeferredEmails, MediaStreamTypes.MEDIASTREAM_EMAIL },
                { FolderRole.DeletedEmails, MediaStreamTypes.MEDIASTREAM_EMAIL },
                { FolderRole.Drafts, MediaStreamTypes.MEDIASTREAM_EMAIL },
                { FolderRole.NotReplied, MediaStreamTypes.MEDIASTREAM_EMAIL },
                { FolderRole.Outbox, MediaStreamTypes.MEDIASTREAM_EMAIL },
                { FolderRole.Public, MediaStreamTypes.MEDIASTREAM_EMAIL },
                { FolderRole.RejectedEmails, MediaStreamTypes.MEDIASTREAM_EMAIL },
                { FolderRole.Replied, MediaStreamTypes.MEDIASTREAM_EMAIL },
                { FolderRole.SentItems, MediaStreamTypes.MEDIASTREAM_EMAIL },
                { FolderRole.DeferredVoiceMails, MediaStreamTypes.MEDIASTREAM_VOICEMAIL },
                { FolderRole.DeletedVoiceMails, MediaStreamTypes.MEDIASTREAM_VOICEMAIL },
                { FolderRole.RejectedVoiceMails, MediaStreamTypes.MEDIASTREAM_VOICEMAIL },
                { FolderRole.Voicemail, MediaStreamTypes.MEDIASTREAM_VOICEMAIL },
                { FolderRole.ArchivedVoiceMails, MediaStreamTypes.MEDIASTREAM_VOICEMAIL },
                { FolderRole.DeletedCallbacks, MediaStreamTypes.MEDIASTREAM_CALLBACK },
                { FolderRole.RejectedCallbacks, MediaStreamTypes.MEDIASTREAM_CALLBACK },
                { FolderRole.Callback, MediaStreamTypes.MEDIASTREAM_CALLBACK }
            };

        /// <summary>
        /// DeletedEmails and Public hold items of several media, so the item-type lookup can return
        /// roles from another stream.
        /// </summary>
        private static FolderRoleItemTypes FolderRolesItemTypes { get; set; } =
            new FolderRoleItemTypes
            {
                { FolderRole.DeferredEmails, new HashSet<ItemTypes>{ItemTypes.IncomingEmail } },
                { FolderRole.DeletedEmails, new HashSet<ItemTypes>{ItemTypes.IncomingEmail,ItemTypes.OutgoingEmail,ItemTypes.Callback,ItemTypes.Voicemail,ItemTypes.Reply,ItemTypes.Forward} },
                { FolderRole.Drafts, new HashSet<ItemTypes>{ItemTypes.OutgoingEmail,ItemTypes.Reply,ItemTypes.Forward} },
                { FolderRole.NotReplied, new HashSet<ItemTypes>{ItemTypes.IncomingEmail } },
                { FolderRole.Outbox, new HashSet<ItemTypes>{ItemTypes.OutgoingEmail,ItemTypes.Reply,ItemTypes.Forward} },
                { FolderRole.Public, new HashSet<ItemTypes>{ItemTypes.Callback,ItemTypes.Voicemail,ItemTypes.IncomingEmail} },
                { FolderRole.RejectedEmails, new HashSet<ItemTypes>{ItemTypes.IncomingEmail} },
                { FolderRole.Replied, new HashSet<ItemTypes>{ItemTypes.IncomingEmail} },
                { FolderRole.SentItems, new HashSet<ItemTypes>{ItemTypes.OutgoingEmail,ItemTypes.Reply,ItemTypes.Forward} },
                { FolderRole.DeferredVoiceMails, new HashSet<ItemTypes>{ItemTypes.Voicemail} },
                { FolderRole.DeletedVoiceMails, new HashSet<ItemTypes>{ItemTypes.Voicemail} },
                { FolderRole.RejectedVoiceMails, new HashSet<ItemTypes>{ItemTypes.Voicemail} },
                { FolderRole.Voicemail, new HashSet<ItemTypes>{ItemTypes.Voicemail} },
                { FolderRole.ArchivedVoiceMails, new HashSet<ItemTypes>{ItemTypes.Voicemail} },
                { FolderRole.DeletedCallbacks, new HashSet<ItemTypes>{ItemTypes.Callback} },
                { FolderRole.RejectedCallbacks, new HashSet<ItemTypes>{ItemTypes.Callback} },
                { FolderRole.Callback, new HashSet<ItemTypes>{ItemTypes.Callback} }
            };

        /// <summary>
        /// Filled by the static constructor. It must be declared after FolderMediaStore, because
        /// static initializers run in text order before the constructor body.
        /// </summary>
        private static MediaStreamToFolderRoles FolderRolesStore { get; set; } = new MediaStreamToFolderRoles();

        /// <summary>
        /// Reverse of FolderRolesItemTypes, filled by the static constructor. Like
        /// FolderRolesStore, it must be initialized before the constructor body runs. For example,
        /// the Voicemail item type ends up with seven roles: DeletedEmails, Public and the five
        /// voicemail roles.
        /// </summary>
        private static ItemTypeToFolderRoles ItemTypesFolderRoles { get; set; } = new ItemTypeToFolderRoles();

        /// <summary>
        /// Builds media stream to roles and item type to roles. A role lands in every set matching
        /// its item types, so one role can appear under several item types.
        /// </summary>
        static ConnectorExtensions()
        {
            // Recalculate reverse-lookup dictionary MediaStreamStore
            FolderMediaStore.ForEach(elementInDict =>
                                     {
                                         // Each entry pairs one role with its single stream, so
                                         // every role is added to exactly one stream set.
                                         var folderRole = elementInDict.Key;
                                         var mediaStreamType = elementInDict.Value;

                                         HashSet<FolderRole> typesSet;
                                         // The first role seen for a stream creates its set, and
                                         // later roles of that stream are added to the same set.
                                         // With the table above, EMAIL ends with 9 roles,
                                         // VOICEMAIL with 5 and CALLBACK with 3.
                                         if (!FolderRolesStore.ContainsKey(mediaStreamType))
                                         {
                                             typesSet = new HashSet<FolderRole>();
                                             FolderRolesStore[mediaStreamType] = typesSet;
                                         }
                                         else
                                         {
                                             typesSet = FolderRolesStore[mediaStreamType];
                                         }

                                         // Dictionary keys are unique, so no role is added twice
                                         // to the same stream set.
                                         typesSet.Add(folderRole);
                                     });

            // This second pass reads only FolderRolesItemTypes, so its result does not depend on
            // the first pass.
            FolderRolesItemTypes.ForEach(
                elementInDict =>
                {
                    var folderRole = elementInDict.Key;
                    HashSet<FolderRole> typesSet;
                    // One role fans out to every item type it lists. DeletedEmails alone adds
                    // itself to six item-type sets.
                    foreach (var itemType in elementInDict.Value)
                    {
                        if (!ItemTypesFolderRoles.ContainsKey(itemType))
                        {
                            typesSet = new HashSet<FolderRole>();
                            ItemTypesFolderRoles[itemType] = typesSet;
                        }
                        else
                        {
                            typesSet = ItemTypesFolderRoles[itemType];
                        }

                        // Public and DeletedEmails are added to the Callback and Voicemail
                        // item-type sets, which is how the cross-stream results described on
                        // FolderRolesItemTypes arise.
                        typesSet.Add(folderRole);
                    }
                });

        }

        /// <summary>
        /// The conversion runs first, so a MediaType other than Callback, Email or Voicemail throws
        /// InvalidCastException, not the ArgumentOutOfRangeException below.
        /// </summary>
        public static HashSet<FolderRole> GetFolderRolesList(this MediaType mt)
            => GetFolderRolesList(ToMediaStreamType(mt));

        public static HashSet<FolderRole> GetFolderRolesList(this MediaStreamTypes mediaType)
        {
            // NO_MEDIASTREAM means all roles and returns a new set. Other streams return the
            // shared stored set, which callers must not modify.
            if (mediaType == MediaStreamTypes.NO_MEDIASTREAM)
            {
                // Builds a fresh set on each call, so the caller may change it freely. With the
                // current table, it holds all 17 roles.
                var allFolderRolesSet = new HashSet<FolderRole>();
                foreach (var key in FolderMediaStore.Keys)
                {
                    allFolderRolesSet.Add(key);
                }
                return allFolderRolesSet;
            }
            else if (FolderRolesStore.ContainsKey(mediaType))
            {
                // This is the live set from FolderRolesStore. Adding to or removing from it
                // changes what every later call returns for this stream.
                return FolderRolesStore[mediaType];
            }
            // Reached for any stream that has no roles in FolderMediaStore.
            throw new ArgumentOutOfRangeException("Cannot find Media: " + mediaType.AsString());
        }

        /// <summary>
        /// A role missing from FolderMediaStore throws ArgumentException in GetMediaStreamType
        /// before any conversion. For example, Public resolves to MEDIASTREAM_EMAIL and then to
        /// Email.
        /// </summary>
        public static MediaType GetMediaType(this FolderRole folderRole)
           => folderRole.GetMediaStreamType().ToMediaType();

        public static MediaStreamTypes GetMediaStreamType(this FolderRole folderRole)
        {
            // Every role that appears in FolderMediaStore has exactly one stream, so the lookup is
            // total for those roles.
            if (FolderMediaStore.ContainsKey(folderRole))
            {
                return FolderMediaStore[folderRole];
            }
            else
            {
                throw new ArgumentException($"Unknown Folder Role: {folderRole}");
            }
        }

        /// <summary>
        /// Only the three concrete streams convert. Any other value, such as NO_MEDIASTREAM,
        /// throws.
        /// </summary>
        public static MediaType ToMediaType(this MediaStreamTypes mst) =>
            mst == MediaStreamTypes.MEDIASTREAM_CALLBACK ? MediaType.Callback :
            mst == MediaStreamTypes.MEDIASTREAM_EMAIL ? MediaType.Email :
            mst == MediaStreamTypes.MEDIASTREAM_VOICEMAIL ? MediaType.Voicemail :
            throw new InvalidCastException("Cannot convert given Media Stream Type: " + mst.AsString());

        /// <summary>
        /// Inverse of ToMediaType for the three shared values. Converting one way and then back
        /// returns the starting value.
        /// </summary>
        public static MediaStreamTypes ToMediaStreamType(this MediaType mt) =>
            mt == MediaType.Callback ? MediaStreamTypes.MEDIASTREAM_CALLBACK :
            mt == MediaType.Email ? MediaStreamTypes.MEDIASTREAM_EMAIL :
            mt == MediaType.Voicemail ? MediaStreamTypes.MEDIASTREAM_VOICEMAIL :
            throw new InvalidCastException("Cannot convert given Media Type: " + mt.AsString());

        /// <summary>
        /// For example, ItemTypes.Callback returns DeletedEmails, Public, DeletedCallbacks,
        /// RejectedCallbacks and Callback, which mixes roles from the email and callback streams.
        /// </summary>
        public static HashSet<FolderRole> GetItemTypeFolderRolesList(this ItemTypes itemType)
        {
            // Unknown means all roles, returned as a new set. Known types return the shared stored
            // set.
            if (itemType == ItemTypes.Unknown)
            {
                var allFolderRolesSet = new HashSet<FolderRole>();
                // Takes its keys from FolderRolesItemTypes rather than FolderMediaStore. Both
                // tables currently list the same 17 roles, so the result matches the all-roles set
                // of GetFolderRolesList.
                foreach (var key in FolderRolesItemTypes.Keys)
                {
                    allFolderRolesSet.Add(key);
                }
                return allFolderRolesSet;
            }
            else if (ItemTypesFolderRoles.ContainsKey(itemType))
            {
                return ItemTypesFolderRoles[itemType];
            }
            // Reached for an item type that no role lists. Unknown never gets here because of the
            // branch above.
            throw new ArgumentOutOfRangeException($"Cannot find ItemType: {itemType}");
        }


        /// <summary>
        /// Returns the set stored in the forward table, not a copy. Changes to it would not reach
        /// ItemTypesFolderRoles, which was built once in the static constructor.
        /// </summary>
        public static HashSet<ItemTypes> GetFolderRoleItemTypesList(this FolderRole folderRole)
        {
            if (FolderRolesItemTypes.ContainsKey(folderRole))
            {
                // The returned set is the same instance that the static constructor read from, so
                // mutating it makes the two directions of the lookup disagree.
                return FolderRolesItemTypes[folderRole];
            }
            else
            {
                throw new ArgumentException($"Unknown Folder Role: {folderRole}");
            }
        }

        /// <summary>
        /// The three inbound queue folders: Public for email, Voicemail and Callback.
        /// </summary>
        public static bool IsACDFolder(this FolderRole folderRole)
           => (folderRole == FolderRole.Public
            || folderRole == FolderRole.Voicemail
            || folderRole == FolderRole.Callback);

        /// <summary>
        /// Each stream has exactly one deleted role. The check is independent of the tables, so it
        /// does not look at item types.
        /// </summary>
        public static bool IsDeletedFolder(this FolderRole folderRole)
          => (folderRole == FolderRole.DeletedEmails
           || folderRole == FolderRole.DeletedVoiceMails
           || folderRole == FolderRole.DeletedCallbacks);

        /// <summary>
        /// Like IsDeletedFolder, this matches one role per stream.
        /// </summary>
        public static bool IsRejectedFolder(this FolderRole folderRole)
            => (folderRole == FolderRole.RejectedEmails
             || folderRole == FolderRole.RejectedVoiceMails
             || folderRole == FolderRole.RejectedCallbacks);

        /// <summary>
        /// Defined only for the three ACD folders. Public maps to NotReplied and Callback maps to
        /// DeletedCallbacks, because no archived callback role appears here.
        /// </summary>
        public static FolderRole DefaultSystemFolderForArchive(this FolderRole sourceFolderRole)
        {
            // This maps an inbound queue folder to the folder its items go to on archive. Any
            // non-ACD role, including a deleted or rejected one, throws.
            switch (sourceFolderRole)
            {
                case FolderRole.Public:
                    return FolderRole.NotReplied;
                case FolderRole.Voicemail:
                    return FolderRole.ArchivedVoiceMails;
                case FolderRole.Callback:
                    return FolderRole.DeletedCallbacks;
                default:
                    throw new ArgumentException($"ConnectorExtensions::DefaultArchiveFolder - Unexpected folder role {sourceFolderRole}");
            }
        }
        /// <summary>
        /// True for every role not listed, including roles outside the tables.
        /// </summary>
        public static bool IsPartOfArchiveMSR(this FolderRole role)
        {
            // The roles that return false are the three queue folders, both outgoing-email staging
            // folders and the two deferred folders. The table has no deferred callback role. Every
            // other role, such as SentItems, Replied, the deleted and rejected roles and
            // ArchivedVoiceMails, returns true.
            switch (role)
            {
                case FolderRole.Public:
                case FolderRole.Voicemail:
                case FolderRole.Callback:
                case FolderRole.Outbox:
                case FolderRole.Drafts:
                case FolderRole.DeferredEmails:
                case FolderRole.DeferredVoiceMails:
                    return false;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Reply and Forward count as email. Unknown throws.
        /// </summary>
        public static MediaType GetMediaType(this ItemTypes itemType)
        {
            // This classifies by the item itself, not by its folder. A Voicemail item in
            // DeletedEmails gives Voicemail here, while the folder's GetMediaType gives Email.
            switch (itemType)
            {
                case ItemTypes.Callback:
                    return MediaType.Callback;
                case ItemTypes.IncomingEmail:
                case ItemTypes.OutgoingEmail:
                case ItemTypes.Reply:
                case ItemTypes.Forward:
                    return MediaType.Email;
                case ItemTypes.Voicemail:
                    return MediaType.Voicemail;
                default:
                    // Unknown and any value not listed above throw. This differs from
                    // GetItemTypeFolderRolesList, where Unknown means all roles.
                    throw new ArgumentOutOfRangeException(nameof(itemType));
            }
        }
    }
}
