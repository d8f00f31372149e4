/*
 * Numbers three agent modes from 0: inbound, outbound and blended.
 */
namespace BELLALIN.Types.Campaign
{
	public enum AgentModeBellalin
	{
		Inbound = 0,
		Outbound = 1,
		Blended = 2
	}
}
