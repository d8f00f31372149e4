/*
 * Pairs a Lync contact with a client-side contact record built from it, and keeps that record's
 * presence in step with Lync. The constructor copies the address, display name and activity, then
 * adds endpoints in the order of the preferred endpoint names, using a directory lookup for the
 * name "line", and finally fills in the group names. While it is attached to the contact's
 * information-changed event, an activity change updates the stored presence and raises
 * ActivityChanged; Remove detaches that handler. Errors are reported through the static
 * RaiseContactLogMessage delegate, which LyncPlugin.Initialise sets.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Text;
using LyncModel = Microsoft.Lync.Model;
using Clc = Privatia.BELLALIN.ClientCommunicatorLib;

namespace Privatia.BELLALIN.ClientLyncLib
{
    class ContactWrapper
    {
        internal delegate void ContactLogMessage(string level, string message);
        /// <summary>
        /// Shared by every wrapper; it receives a level such as "Warning" and the message text.
        /// </summary>
        public static ContactLogMessage RaiseContactLogMessage { get; set; }

        internal delegate void ActivityChangedEventHandler(object sender, EventArgs e);
        internal event ActivityChangedEventHandler ActivityChanged;

        internal LyncModel.Contact LyncContact { get; private set; }
        internal Clc.Contact ClientContact { get; private set; }

        public override string ToString()
        {
            // Gives "DisplayName: Activity", or only the Uri when Lync throws
            // ItemNotFoundException for either value.
            string result = string.Empty;

            try
            {
                result = LyncContact.GetContactInformation(LyncModel.ContactInformationType.DisplayName).ToString() + ": " +
                LyncContact.GetContactInformation(LyncModel.ContactInformationType.Activity).ToString();
            }
            catch (LyncModel.ItemNotFoundException)
            {
                result = LyncContact.Uri.ToString();
            }

            return result;
        }

        internal ContactWrapper(LyncModel.Contact contact, string[] preferredEndpoints)
        {
            LyncContact = contact;
            // Attached before any data is read so that no activity change is missed; Remove
            // detaches it again.
            LyncContact.ContactInformationChanged += Contact_ContactInformationChanged;

            ClientContact = new Clc.Contact();
            // If any of the three reads fails, the fields set before the failure keep their values
            // and presence becomes "PresenceUnknown".
            try
            {
                ClientContact.SIPAddress = LyncContact.Uri;
                ClientContact.DisplayName = LyncContact.GetContactInformation(LyncModel.ContactInformationType.DisplayName).ToString();
                ClientContact.Presence = LyncContact.GetContactInformation(LyncModel.ContactInformationType.Activity).ToString();
            }
            catch (Exception ex)
            {
                ClientContact.Presence = "PresenceUnknown";
                RaiseContactLogMessage("Warning", string.Format("Error creating contact for {0} with address {1}: {2}", ClientContact.DisplayName, ClientContact.SIPAddress, ex.ToString()));
            }

            // Read outside the try block, so a failure here propagates out of the constructor.
            var endpoints = (List<object>)LyncContact.GetContactInformation(LyncModel.ContactInformationType.ContactEndpoints);
            // With no preferred names, the client contact gets no endpoints. Otherwise endpoints
            // follow the list order, so "line|WorkPhone" adds the directory line first and then
            // the work phone.
            if (preferredEndpoints != null && preferredEndpoints.Length > 0)
            {
                foreach (var preferred in preferredEndpoints)
                {
                    var lowerCPreferred = preferred.ToLower();
                    // The name is lowercased first, so "Line" and "LINE" also take the directory
                    // path.
                    if (lowerCPreferred == "line")
                    {
                        try
                        {
                            //Attempt to look up line number.
                            using (DirectorySearcher ds = new DirectorySearcher())
                            {
                                ds.PropertiesToLoad.Add("msRTCSIP-Line");
                                // The address is escaped so that characters such as parentheses
                                // cannot change the filter.
                                ds.Filter = string.Format("(&(objectclass=user)(msRTCSIP-PrimaryUserAddress={0}))", EscapeLdapFilterValue(LyncContact.Uri));
                                SearchResult sr = ds.FindOne();
                                if (sr != null)
                                {
                                    using (DirectoryEntry entry = sr.GetDirectoryEntry())
                                    {
                                        if (entry.Properties.Contains("msRTCSIP-Line"))
                                        {
                                            var line = entry.Properties["msRTCSIP-Line"].Value.ToString();
                                            // The line value serves as both the display name and
                                            // the Uri, with the type "Line".
                                            ClientContact.Endpoints.Add(new Clc.CommunicatorEndpoint(line, line, "Line"));
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // Any directory failure is logged and this preferred entry is skipped;
                            // the loop goes on to the next name.
                            RaiseContactLogMessage("Warning", string.Format("Could not retrieve required Line URI for {0}, {1}", ClientContact.DisplayName, ClientContact.SIPAddress));
                        }
                    }
                    else
                    {
                        // Compares against the lowercased endpoint type name, so "workphone"
                        // matches WorkPhone; only the first endpoint of that type is added.
                        var endpoint = endpoints.FirstOrDefault(item => ((LyncModel.ContactEndpoint)item).Type.ToString().ToLower() == lowerCPreferred);
                        if (endpoint != null)
                        {
                            var lynceEndpoint = (LyncModel.ContactEndpoint)endpoint;
                            ClientContact.Endpoints.Add(new Clc.CommunicatorEndpoint(lynceEndpoint.DisplayName, lynceEndpoint.Uri, lynceEndpoint.Type.ToString()));
                        }
                    }
                }
            }

            UpdateGroups();
        }

        /// <summary>
        /// Replaces backslash, asterisk, both parentheses and NUL with a backslash plus two hex
        /// digits, so "a*b" becomes "a\2ab". Null is returned unchanged.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (value == null)
            {
                return null;
            }

            var sb = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\5c"); break;
                    case '*': sb.Append("\\2a"); break;
                    case '(': sb.Append("\\28"); break;
                    case ')': sb.Append("\\29"); break;
                    case '\0': sb.Append("\\00"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        internal void Remove()
        {
            LyncContact.ContactInformationChanged -= Contact_ContactInformationChanged;
        }

        /// <summary>
        /// Always leaves Groups non-null: the custom group names, or an empty list when there are
        /// none or reading them throws.
        /// </summary>
        internal void UpdateGroups()
        {
            try
            {
                if (LyncContact.CustomGroups != null)
                {
                    ClientContact.Groups = GetGroups(LyncContact.CustomGroups);
                }
                else
                {
                    ClientContact.Groups = new List<string>();
                }
            }
            catch (Exception)
            {
                ClientContact.Groups = new List<string>();
            }
        }

        private List<string> GetGroups(LyncModel.Group.GroupCollection groupCollection)
        {
            var result = new List<string>();

            if (groupCollection != null)
            {
                foreach (var group in groupCollection)
                {
                    result.Add(group.Name);
                }
            }

            return result;
        }

        /// <summary>
        /// Only an Activity change that differs from the stored presence goes further. When nothing
        /// listens to ActivityChanged the stored presence is not updated, so the next change is
        /// compared against the older value.
        /// </summary>
        private void Contact_ContactInformationChanged(object sender, LyncModel.ContactInformationChangedEventArgs e)
        {
            try
            {
                if (e.ChangedContactInformation.Contains(LyncModel.ContactInformationType.Activity))
                {
                    var newPresence = LyncContact.GetContactInformation(LyncModel.ContactInformationType.Activity).ToString();
                    if (ClientContact.Presence != newPresence)
                    {
                        if (ActivityChanged != null)
                        {
                            ClientContact.Presence = newPresence;
                            // Raised with null event args; listeners read the new value from
                            // ClientContact.
                            ActivityChanged(this, null);
                        }
                    }
                }
            }
            catch (LyncModel.NotSignedInException)
            {
                // notification may still be open to be called
                return;
            }
        }
    }
}
