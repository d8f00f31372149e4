/*
 * Exposes an agent's read-only identifiers, team list, tenant and first and last names.
 */
using System;

namespace BELLALIN.Types.Agents
{
	public interface IAgentProperties
	{
		long     ConfigId  { get; }
		uint     GroupId   { get; }
		uint[]   Teams     { get; }
		uint     Tenant    { get; }
		String   FirstName { get; }
		String   LastName  { get; }

	} // End of IAgentProperties interface
}
