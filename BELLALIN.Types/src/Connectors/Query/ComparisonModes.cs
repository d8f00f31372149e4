/*
 * Chooses whether query comparisons ignore case (0) or match it (1).
 */
namespace BELLALIN.Types.Connectors.Query
{
	public enum ComparisonModes
	{
		CaseInsensitive = 0,
		CaseSensitive = 1
	}
}
