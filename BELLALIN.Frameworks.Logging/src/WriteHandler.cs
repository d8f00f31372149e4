/*
 * Delegate type for a callback that receives one log message string.
 */
namespace BELLALIN.Frameworks.Logging
{
	public delegate void WriteHandler(string message);
}
