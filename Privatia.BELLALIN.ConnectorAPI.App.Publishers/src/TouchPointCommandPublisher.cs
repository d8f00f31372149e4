/*
 * Wraps an event name and context in TouchPointEventData and publishes it as NewTouchPointCommand
 * over the client that Open connects to TouchPointEventHub.
 */
namespace Privatia.BELLALIN.ConnectorAPI.App.Publishers
{
  public class TouchPointCommandPublisher : BaseConnector
  {
    public override void Open(string baseURL)
    {
      base.Open(baseURL);
      rtfClient.Connect(GetURL("/TouchPointEventHub"));
    }
    public void Publish<T>(string eventName, string eventContext, T data)
    {
      TouchPointEventData eventData = new TouchPointEventData(eventName, eventContext);
      // Any payload type is stored as the event object.
      eventData.EventObject = data;
      rtfClient.Publish<TouchPointEventData>("NewTouchPointCommand", eventData);
    }
    public void Publish(string eventName, string eventContext)
    {
      TouchPointEventData eventData = new TouchPointEventData(eventName, eventContext);
      // Without a payload, a new TouchPointEventObject is attached so EventObject is still set,
      // under the same message name.
      eventData.EventObject = new TouchPointEventObject();
      rtfClient.Publish<TouchPointEventData>("NewTouchPointCommand", eventData);
    }
  }
}
