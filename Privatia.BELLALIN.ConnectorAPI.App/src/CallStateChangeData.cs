/*
 * A call event that carries a CallState; both constructors name it after
 * CallEventType.CallStateChange, i.e. "CallStateChange".
 */
namespace Privatia.BELLALIN.ConnectorAPI.App
{
    public class CallStateChangeData : CallEventData
    {
        public CallState State { get; set; }
        
        /// <summary>
        /// State starts as Undefined unless the other constructor is given an initial value.
        /// </summary>
        public CallStateChangeData() : base(CallEventType.CallStateChange.ToString())
        {
            State = CallState.Undefined;
        }

        public CallStateChangeData(CallState initialState) : base(CallEventType.CallStateChange.ToString())
        {
            this.State = initialState;
        }
    }
}
