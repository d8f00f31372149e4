namespace BELLALIN.Types.Parameters
{
	public enum ParameterScope
	{
		/// <summary>
		/// UnSpecified is 0, so an unset scope is neither Public nor Private.
		/// </summary>
		UnSpecified = 0,
		Public = 1,
		Private = 2,
		Internal = 3
	} // End of ParameterScope enumeration
}
