namespace BELLALIN.Types
{
    /// <summary>
    /// Detailed enumeration of lines, that should play system prompts.
    /// </summary>
    public enum PlaybackAudioLineTypes
    {
        /// <summary>
        /// Play prompt by using media source, that is receiving audio from calling party.
        /// </summary>
        Inbound = 0,
        /// <summary>
        /// Play prompt by using media source, that is transmitting audio to calling party.
        /// </summary>
        Outbound = 1,
        /// <summary>
        /// Play prompt by using media source, that is receiving and transmitting audio to the calling party.
        /// </summary>
        Bidirectional = 2,
    }
}
