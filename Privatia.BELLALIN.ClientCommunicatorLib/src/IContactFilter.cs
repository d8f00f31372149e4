namespace Privatia.BELLALIN.ClientCommunicatorLib
{
    /// <summary>
    /// An interface that can be implemented to return a page of the contacts. A communicator
    /// may have many contacts. This filter is used to return the subset to display in UI.
    /// </summary>
    public interface IContactFilter
    {
        /// <summary>
        /// Called to filter contacts for display purposes
        /// </summary>
        /// <param name="contacts">The set of contacts that exist in total</param>
        ContactList Filter(ContactList contacts);

        /// <summary>
        /// Called to determine if a contact belongs to a page
        /// </summary>
        /// <param name="aContact">The contact to test</param>
        /// <returns>True if the contact belongs on the current page</returns>
        bool IsContactOnPage(Contact aContact);
    }
}
