/*
 * Selects query sort order; Ascending is 0, the default value.
 */
namespace BELLALIN.Types.Connectors.Query
{
	public enum SortDirection
	{
		Ascending = 0,
		Descending = 1
	}
}
