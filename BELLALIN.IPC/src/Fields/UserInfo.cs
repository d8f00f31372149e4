/*
 * Holds an application's connection details and converts them to and from a fixed-size binary
 * record. Serialize copies the properties into UserInfoLayout and passes it to
 * Utils.SerializeLayout at the caller's offset. DeSerialize reads a layout from the start of src
 * and copies it back into the private fields. The record size is Marshal.SizeOf of the layout,
 * computed once for the type.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;

namespace BELLALIN.IPC.Fields
{
    internal class UserInfo
    {
        #region Layout
        private static int _serializedSize = Marshal.SizeOf(typeof(UserInfoLayout));

        [Serializable]
        public struct UserInfoLayout
        {
            /// <summary>
            /// Fixed at 160 bytes, room for 80 UTF-16 code units; the field comments give widths,
            /// and Marshal.SizeOf also counts any padding between fields.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 80 * 2)]
            public byte[] wcsApplication; //160.

            public long instance; //8.
            public uint ipaddress; //4.
            public short port; //2.
            public int httpMessage; //4.
            public int bEncryption; //4.
        }
        #endregion

        public string WcsApplication
        {
            get { return _wcsApplication; }
            set { _wcsApplication = value; }
        }
        public long Instance
        {
            get { return _instance; }
            set { _instance = value; }
        }
        public IPAddress Ipaddress
        {
            get { return _ipaddress; }
            set { _ipaddress = value; }
        }
        public short Port
        {
            get { return _port; }
            set { _port = value; }
        }
        public HttpStat HttpStatus
        {
            get { return _httpStatus; }
            set { _httpStatus = value; }
        }
        public bool Encryption
        {
            get { return _encryption; }
            set { _encryption = value; }
        }

        #region Public Methods
        /// <summary>
        /// Ipaddress and WcsApplication must be set first. Only the first four address bytes are
        /// read by BitConverter. A name longer than 80 characters does not fit the buffer, and
        /// GetBytes throws ArgumentException.
        /// </summary>
        public int Serialize(byte[] dst, ref int offset)
        {
            UserInfoLayout layout = new UserInfoLayout();

            layout.bEncryption = _encryption? 1 : 0;
            layout.instance = _instance;
            layout.httpMessage = _httpStatus == HttpStat.HTTP_YES ? 0 : 1;
            layout.port = _port;
            layout.ipaddress = BitConverter.ToUInt32(_ipaddress.GetAddressBytes(),0);

            //copying unicode string
            layout.wcsApplication = new byte[80*2];
            // Unused trailing bytes stay zero, which DeSerialize treats as the end of the name.
            Encoding.Unicode.GetBytes(WcsApplication,0, WcsApplication.Length, layout.wcsApplication, 0);

            return Utils.SerializeLayout(dst, ref offset, layout);
        }
        public int SerializedSize
        {
            get { return _serializedSize; }
        }
        /// <summary>
        /// Always reads from offset 0 of src, wherever the record sat when written, and returns the
        /// fixed record size; a shorter buffer throws ArgumentException.
        /// </summary>
        public int DeSerialize(byte[] src)
        {
            // check buffer size before proceeding
            if (src.Length < SerializedSize)
            {
                throw new ArgumentException("length of the buffer is not enough");
            }

            UserInfoLayout layout = new UserInfoLayout();
            int discard = 0;
            Utils.DeSerializeLayout(src, ref discard, ref layout);
            // Only exactly 1 reads back as true; 0 or any other value gives false.
            _encryption = layout.bEncryption == 1;
            _instance = layout.instance;
            // Read back as written: 0 is HTTP_YES, any other value HTTP_NO.
            _httpStatus = layout.httpMessage == 0 ? HttpStat.HTTP_YES : HttpStat.HTTP_NO;
            _port = layout.port;
            _ipaddress = new IPAddress(layout.ipaddress);
            _wcsApplication = Encoding.Unicode.GetString(layout.wcsApplication);

            // The 160 bytes decode to 80 characters. For example, "App" was written as 6 bytes
            // plus zeros, so it decodes to "App" followed by 77 NULs and is cut back to "App".
            int termIndex = _wcsApplication.IndexOf('\0');

            // Modify the string length if null is found in string
            if (termIndex >= 0)
            {
                _wcsApplication = _wcsApplication.Remove(termIndex);
            }
            return _serializedSize;
        }
        #endregion

        #region Private Fields
        private string _wcsApplication;
        private long _instance;
        private IPAddress _ipaddress;
        private short _port;
        private HttpStat _httpStatus;
        private bool _encryption;
        #endregion
    }
}
