namespace Privatia.BELLALIN.ClientCommunicatorLib
{
    /// <summary>
    /// Represents contact list item (an individual contact or a group).
    /// </summary>
    public class ContactPage
    {
        /// <summary>
        ///  Unique ID for this contact page
        /// </summary>
        public string Id
        {
            // Every property has a private setter and the class has no constructor that sets them,
            // so a page always has a null Id, Title and Contacts list and both
            // flags false.
            get; private set;
        }

        /// <summary>
        /// A display name suitable to be shown in an application when selecting what contact page to display.
        /// </summary>
        public string Title
        {
            get; private set;
        }

        /// <summary>
        /// Indicates if there are any previous contacts without displaying them
        /// </summary>
        public bool PreviousItemsExist
        {
            // Together with the next flag, this tells the UI whether paging controls are needed
            // without loading the neighbouring contacts.
            get; private set;
        }

        /// <summary>
        /// Indicates if there any following contacts without displaying them.
        /// </summary>
        public bool FollowingItemsExist
        {
            get; private set;
        }

        /// <summary>
        /// A list of Contacts which may form a page depending on the filter.
        /// </summary>
        public ContactList Contacts { get; private set; }
    }
}
