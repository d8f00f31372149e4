/*
 * Holds the error message texts and the numeric codes that go into CommandResult. Code 0 (OK) is
 * the success value that CommandResult's default constructor sets.
 */
namespace Privatia.BELLALIN.SIPService
{
    public class Constants
    {
        public const string SipNotInitialized = "PJSIPWrapper is not initialized.";
        public const string NoAudioDevicesExists = "There are no audio devices connected to the computer";
        public const string SetDevicesFailed = "Sip failed on setting audio devices";
    }

    public class ErrorCodeTypes
    {
        public const int OK = 0;
        public const int SipNotInitialized = 1;
        public const int NoAudioDevicesExists = 2;
        /// <summary>
        /// No message text in Constants pairs with this code.
        /// </summary>
        public const int MissingCertificate = 3;
    }
}
