/*
 * Message payload carrying an integer error code and a text message.
 */
using BELLALIN.Types.Transports.Common;

namespace BELLALIN.Types.ServerConnection
{
    public class SendResultData : IMsgData
    {
        public int ErrorCode { get; set; }
        public string Message { get; set; }
    }
}
