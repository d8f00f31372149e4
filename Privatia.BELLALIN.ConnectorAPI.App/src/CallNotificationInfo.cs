/*
 * Describes a call sent to an agent: its id, type, direction, routing flags, agent name, message,
 * state and a list of caller id/value pairs. GetCallerItemVal looks up one caller value by its id,
 * and ToString builds a one-line summary for logging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Privatia.BELLALIN.ConnectorAPI.App
{

    public class CallNotificationInfo : TouchPointEventData
    {
        public string CallId { get; set; }
        public string Type { get; set; }
        public string Direction { get; set; }
        public bool IsTransfer { get; set; }
        public bool IsMonitoredCall { get; set; }
        public bool IsDirectInwardDial { get; set; }
        public bool IsPreview { get; set; }
        public bool IsClosedPreview { get; set; }
        public bool IsPredictive { get; set; }
        public bool IsAgentToAgent { get; set; }
        public bool AgentAutoPickUp { get; set; }
        public bool AgentAlternateDelivery { get; set; }
        public string AgentName { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Ordered id/value pairs; lookups by id return the first matching entry.
        /// </summary>
        public List<CallerData> Caller { get; set; }
        public bool IsPreviewCallDialed { get; set; }

        public CallState State { get; set; }

        /// <summary>
        /// Returns the Value of the first CallerData whose Id equals the argument, compared
        /// case-sensitively. With no match, FirstOrDefault yields null, and reading Value from it
        /// throws; the catch turns that into an empty string. The same happens when Caller is null
        /// or an item before the match has a null Id. A match whose Value is null returns null, not
        /// an empty string.
        /// </summary>
        public string GetCallerItemVal(string Id)
        {
            try
            {
                return Caller.FirstOrDefault(item => item.Id.Equals(Id)).Value;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Includes every scalar field except Message, and leaves out the Caller list. The output
        /// ends with "State = X. ", e.g. "State = Ringing. ".
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("CallId = {0}, ", CallId);
            stringBuilder.AppendFormat("Type = {0}, ", Type);
            stringBuilder.AppendFormat("Direction = {0}, ", Direction);
            stringBuilder.AppendFormat("IsTransfer = {0}, ", IsTransfer);
            stringBuilder.AppendFormat("IsMonitoredCall = {0}, ", IsMonitoredCall);
            stringBuilder.AppendFormat("IsDirectInwardDial = {0}, ", IsDirectInwardDial);
            stringBuilder.AppendFormat("IsPreview = {0}, ", IsPreview);
            stringBuilder.AppendFormat("IsClosedPreview = {0}, ", IsClosedPreview);
            stringBuilder.AppendFormat("IsPreviewCallDialed = {0}, ", IsPreviewCallDialed);
            stringBuilder.AppendFormat("IsPredictive = {0}, ", IsPredictive);
            stringBuilder.AppendFormat("IsAgentToAgent = {0}, ", IsAgentToAgent);
            stringBuilder.AppendFormat("AgentAutoPickUp = {0}, ", AgentAutoPickUp);
            stringBuilder.AppendFormat("AgentAlternateDelivery = {0}, ", AgentAlternateDelivery);
            stringBuilder.AppendFormat("AgentName = {0}, ", AgentName);
            stringBuilder.AppendFormat("State = {0}. ", State);
            return stringBuilder.ToString();
        }

    }

    public class CallerData
    {
        public string Id { get; set; }
        public string Value { get; set; }

        public CallerData(string id, string value)
        {
            Id = id;
            Value = value;
        }
    }
}
