using System;
using BELLALIN.Types;

namespace BELLALIN.IPC
{
    /// <summary>
    /// An application address (type and instance) or a TCP address (host and port). Two addresses
    /// are equal when their kind and identity match; the connection counter is not kept.
    /// </summary>
    public class IPCAddress
    {
        public AddrType AddrType { get; private set; }
        public ApplicationTypes AppType { get; private set; }
        public long InstanceId { get; private set; }
        public string Hostname { get; private set; }
        public int Port { get; private set; }

        /// <summary>
        /// Only the type is set; the instance is picked from the directory.
        /// </summary>
        public bool IsDefaultAppAddress
        {
            get { return AddrType == AddrType.APP_ADDR && InstanceId == -1; }
        }

        /// <summary>
        /// The service name sent in the handshake; the peer maps it back to AppType.
        /// </summary>
        public string FriendlyName
        {
            get { return ApplicationTypesHandler.GetServiceNameByApplicationType(AppType); }
        }

        public IPCAddress(string hostname, int port)
        {
            AddrType = AddrType.TCP_ADDR;
            AppType = ApplicationTypes.UNKNOWN_APP;
            InstanceId = -1;
            Hostname = hostname;
            Port = port;
        }

        public IPCAddress(ApplicationTypes appType, long instanceId)
            : this(appType, instanceId, -1) { }

        public IPCAddress(ApplicationTypes appType, long instanceId, int counter)
        {
            AddrType = AddrType.APP_ADDR;
            AppType = appType;
            InstanceId = instanceId;
        }

        /// <summary>
        /// "&lt;AppType&gt;,&lt;InstanceId&gt;" (type by name or number) gives an application
        /// address, "host:port" a TCP address.
        /// </summary>
        public IPCAddress(string address)
        {
            string[] parts = address.Split(',');
            ApplicationTypes appType;
            long instanceId;
            int port;
            if (parts.Length == 2 && Enum.TryParse(parts[0].Trim(), out appType) && long.TryParse(parts[1].Trim(), out instanceId))
            {
                AddrType = AddrType.APP_ADDR;
                AppType = appType;
                InstanceId = instanceId;
                return;
            }

            int colon = address.LastIndexOf(':');
            if (colon > 0 && int.TryParse(address.Substring(colon + 1), out port))
            {
                AddrType = AddrType.TCP_ADDR;
                AppType = ApplicationTypes.UNKNOWN_APP;
                InstanceId = -1;
                Hostname = address.Substring(0, colon);
                Port = port;
                return;
            }

            throw new FormatException("Not an IPC address: " + address);
        }

        public override bool Equals(object obj)
        {
            IPCAddress other = obj as IPCAddress;
            if (ReferenceEquals(other, null) || other.AddrType != AddrType)
                return false;
            if (AddrType == AddrType.APP_ADDR)
                return other.AppType == AppType && other.InstanceId == InstanceId;
            return string.Equals(other.Hostname, Hostname, StringComparison.OrdinalIgnoreCase) && other.Port == Port;
        }

        public override int GetHashCode()
        {
            if (AddrType == AddrType.APP_ADDR)
                return ((int)AppType << 24) ^ InstanceId.GetHashCode();
            return (Hostname ?? "").ToLowerInvariant().GetHashCode() ^ Port;
        }

        public static bool operator ==(IPCAddress a, IPCAddress b)
        {
            if (ReferenceEquals(a, null))
                return ReferenceEquals(b, null);
            return a.Equals(b);
        }

        public static bool operator !=(IPCAddress a, IPCAddress b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            if (AddrType == AddrType.APP_ADDR)
                return AppType + "," + InstanceId;
            return Hostname + ":" + Port;
        }
    }
}
