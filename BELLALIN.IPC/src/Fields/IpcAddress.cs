/*
 * Sends an IPC address as a fixed binary struct inside a USER_DEFINED field. AddressFieldLayout
 * overlays its members: offset 8 is read as application type, IP address or socket, so which
 * meaning holds depends on addressType. Only application addresses and a null address can be
 * encoded. Reading back rebuilds an IPCAddress from the application type and instance id, or from
 * IP and port for other address types.
 */
using System;
using System.Runtime.InteropServices;
using System.Net;
using System.Xml.Linq;
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public struct AddressFieldLayout
    {
        [FieldOffset(0)]
        public Int32 addressType;

        [FieldOffset(4)]
        public Int32 httpStat;

        [FieldOffset(8)]
        public Int32 applicationType;

        [FieldOffset(16)]
        public Int64 instanceId;

        [FieldOffset(8)]
        public Int32 ipAddr;

        [FieldOffset(12)]
        public Int32 port;

        [FieldOffset(8)]
        public Int32 socket;

        public AddressFieldLayout(IPCAddress addr)
        {
            // A null address is encoded as an application address with all ids set to -1.
            if (addr == null) //CloseConnection
            {
                ipAddr = -1;
                port = -1;
                socket = -1;

                addressType = (int)AddrType.APP_ADDR;

                httpStat = 1; /* NOT_RHTTP */

                // applicationType shares offset 8 with ipAddr and socket and is written after
                // them, so its value is what the struct holds there.
                applicationType = -1;
                instanceId = -1;
            }
            else if (addr.AddrType == AddrType.APP_ADDR)
            {
                ipAddr = -1;
                port = -1;
                socket = -1;

                addressType = (int)addr.AddrType;

                httpStat = 1; /* NOT_RHTTP */

                applicationType = (int)addr.AppType;
                instanceId = addr.InstanceId;
            }
            else
            {
                // Any other address type cannot be encoded here and throws.
                throw new System.NotSupportedException("AppAddr:" + addr.AddrType + " not supported");
            }
        }
    }

    public class AddressField : ValueField<AddressFieldLayout>
    {
        private IPCAddress ipcAddress_;
        public IPCAddress IpcAddress { get { this.CheckLazy(); return ipcAddress_; } }

        public AddressField(FID fid, IPCAddress ipcAddress)
            : base(fid, RepresentationType.USER_DEFINED, new AddressFieldLayout(ipcAddress))
        {
            this.ipcAddress_ = ipcAddress;
        }

        /// <summary>
        /// The base call fills Value first; ipcAddress_ is then rebuilt from it.
        /// </summary>
        protected override void InitValueFromBuffer()
        {
            base.InitValueFromBuffer();
            if (Value.addressType == (int)AddrType.APP_ADDR)
            {

                ipcAddress_ = new IPCAddress((ApplicationTypes)Value.applicationType, Value.instanceId);
            }
            else
            {
                try
                {
                    // For non-application addresses the 32-bit IP is turned into text. Any failure
                    // falls back to an application address with type and instance -1.
                    ipcAddress_ = new IPCAddress((new IPAddress((uint)Value.ipAddr)).ToString(), Value.port);
                }
                catch
                {
                    ipcAddress_ = new IPCAddress((ApplicationTypes)(-1), -1);
                }
            }
        }

        public override string ToString()
        {
            return base.ToString() + ", ipcAddress_:" + ipcAddress_?.ToString();
        }

        public override XElement GetXML()
        {
            var elem = base.GetXML();
            elem.SetValue(this.ipcAddress_);
            return elem;
        }
    }
}
