namespace Privatia.BELLALIN.ClientServices.AppControl
{
    /// <summary>
    /// An application that ClientServiceStartup runs as a service or in the foreground.
    /// </summary>
    public interface IClientServicesApp
    {
        string Name { get; }

        void Start();

        void Stop();
    }
}
