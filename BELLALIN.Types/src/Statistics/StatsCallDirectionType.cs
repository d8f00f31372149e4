/*
 * Call direction kinds for statistics, numbered 0 to 9, with InvalidType set apart at -1.
 */
namespace BELLALIN.Types.Statistics
{
	public enum StatsCallDirectionType
	{
		CallOut = 0,
		CallIn = 1,
		CallAgentToAgent = 2,
		CallBridgedCall = 3,
		CallbackRequest = 4,
		CallbackResponse = 5,
		CallOutTypePDS = 6,
		CallOutTypePPDS = 7,
		CallOutTypeElsbeth = 8,
		na = 9,
		InvalidType = -1
	}
}
