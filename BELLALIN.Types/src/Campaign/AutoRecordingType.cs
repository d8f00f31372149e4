namespace BELLALIN.Types.Campaign
{
	public enum AutoRecordingType
	{
		/// <summary>
		/// Off is 0, so an unset recording type means recording is disabled.
		/// </summary>
		Off                              = 0,     // Auto Recording is disabled
		MixedMode                        = 1,     // MIXED
		AutoRecordingInOneWay            = 2,     // ONE WAY RECORDING
		AutoRecordingIsInStereoMode      = 3      // TWO WAY RECORDING
	}
}
