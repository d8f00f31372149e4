/*
 * Exposes a value as object, or typed as T through the generic interface.
 */
namespace BELLALIN.IPC.Fields
{
    public interface IAccessibleByValue
    {
        object Value { get; }
    }
    public interface IAccessibleByValue<T> : IAccessibleByValue
    {
        /// <summary>
        /// Hides the base object Value, so an implementing class must provide both getters.
        /// </summary>
        new T Value { get; }
    }
}
