using BELLALIN.Types.CFS;

namespace BELLALIN.Types.Campaign
{
    /// <summary>
    /// defines possible dispositionCode, that might be sent to SCP.
    /// </summary>
    public enum ElsbethDispositionCode
    {
        /// <summary>
        /// NormalClearing is 0, so an unset disposition reads as a normal clearing.
        /// </summary>
        NormalClearing = 0,
        BridgingFailed = 1,
        Lost = 2,
        Canceled = 3,
        Busy = 4,
        NoAnswer = 5,
        AnsweringMachine = 6,
        Fax = 7,
        NoInterest = 8,
        WrongNumber = 9,
        PSTNFailure = 10,
        TelcoOverload = 11,
        Drop = 12
    }
}
