/*
 * A server host and port pair, printed in the form [host:port].
 */
namespace BELLALIN.Types
{
    public class NetworkAddress
    {
        public string ServerAddress { get; set; }
        public int ServerPort { get; set; }

        public override string ToString()
        {
            return string.Format("[{0}:{1}]", ServerAddress, ServerPort);
        }
    }
}
