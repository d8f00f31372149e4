/*
 * Publishes agent commands through the inherited real-time client once Open has connected it to
 * AgentCommandHub; each send does nothing unless IsConnected.
 */
namespace Privatia.BELLALIN.ConnectorAPI.App.Publishers
{
  public class AgentCommandPublisher : BaseConnector
  {

    public override void Open(string baseURL)
    {
      base.Open(baseURL);
      rtfClient.Connect(GetURL("AgentCommandHub"));
    }
    public void GoAvailable()
    {
      if (IsConnected)
      {
        rtfClient.Publish<GoAvailableData>("GoAvailable", new GoAvailableData());
      }
    }
    
    public void SendAgentCommand(AgentCommandType commandType, BaseCommandData data)
    {
      if (IsConnected) {
          // The command enum's name becomes the published message name.
          rtfClient.Publish<BaseCommandData>(commandType.ToString(), data);
      }
    }

  }
}
