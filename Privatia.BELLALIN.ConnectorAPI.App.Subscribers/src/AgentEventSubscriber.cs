/*
 * Subscribes callbacks to agent events on the hub opened in Open, keyed by event name. The
 * state-change methods act only while IsConnected.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Privatia.BELLALIN.ConnectorAPI.App.Subscribers
{
	public class AgentEventSubscriber : BaseConnector
	{
		public override void Open(string baseURL)
		{
			base.Open( baseURL );
			rtfClient.Connect(GetURL("AgentEventHub"), null);
		}

		public void ReceiveAgentStateChange(Action<AgentStateChangeData> handler)
		{
			if (IsConnected)
			{
				rtfClient.Subscribe<AgentStateChangeData>("AgentStateChange", handler);
			}
		}

		public void IgnoreAgentStateChange()
		{
			if (IsConnected)
			{
				rtfClient.Unsubscribe("AgentStateChange");
			}
		}

		/// <summary>
		/// The enum member's name from ToString is the key, and no IsConnected check is made here.
		/// </summary>
		public void ReceiveAgentEvent<T>(AgentEventType eventType, Action<T> handler)
		{
			rtfClient.Subscribe<T>(eventType.ToString(), handler);
		}

		public void IgnoreAgentEvent(AgentEventType eventType)
		{
			rtfClient.Unsubscribe(eventType.ToString());
		}

	}
}
