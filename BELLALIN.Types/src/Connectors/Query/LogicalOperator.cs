/*
 * Selects how query conditions combine: And is 0, Or is 1.
 */
namespace BELLALIN.Types.Connectors.Query
{
	public enum LogicalOperator
	{
		And = 0,
		Or = 1
	}
}
