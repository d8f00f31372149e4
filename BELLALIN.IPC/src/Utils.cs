/*
 * Copies fixed-layout structs between byte arrays and unmanaged memory through marshalling.
 * DeSerializeLayout pins either the source array or a zeroed temporary of the struct's size, reads
 * the struct and advances offset by the wire data size. The pin is freed even when reading throws.
 * SerializeLayout pins the destination and writes the struct's full marshalled size.
 */
using System;
using System.Runtime.InteropServices;

namespace BELLALIN.IPC
{
    internal class Utils
    {
        public static int DeSerializeLayout<L>(byte[] src, ref int offset, ref L l) where L : struct
        {
            // Expects the wire value to be exactly the struct's marshalled size.
            return DeSerializeLayout<L>(src, ref offset, Marshal.SizeOf(typeof(L)), ref l);
        }

        public static int DeSerializeLayout<L>(byte[] src, ref int offset, int dataSize, ref L l) where L : struct
        {
            var beginning = offset;
            var readSize = Math.Min(Marshal.SizeOf(typeof(L)), dataSize);
            // Checks only the bytes actually read, the smaller of the struct size and dataSize.
            if (offset < 0 || readSize < 0 || readSize > src.Length - offset)
                throw new IPCParsingException("Data size exceeds buffer length");
            IntPtr dataSrc;
            GCHandle h;
            // A short wire value is copied into a pinned zeroed buffer of the layout's size so the
            // layout reads its missing high bytes as zero; wire values over 8 bytes are not widened.
            if (Marshal.SizeOf(typeof(L)) > dataSize)
            {
                if (dataSize > 8)
                    throw new IPCParsingException("Do not know how to decode");
                h = GCHandle.Alloc(new byte[Marshal.SizeOf(typeof(L))], GCHandleType.Pinned);
                Marshal.Copy(src, offset, h.AddrOfPinnedObject(), dataSize);
                dataSrc = h.AddrOfPinnedObject();
            }
            else
            {
                h = GCHandle.Alloc(src, GCHandleType.Pinned);
                dataSrc = Marshal.UnsafeAddrOfPinnedArrayElement(src, offset);
            }
            try
            {
                l = (L)Marshal.PtrToStructure(dataSrc, typeof(L));
                // Offset moves by dataSize, not by the struct size. With a 24-byte struct and 32
                // bytes of data, 24 bytes are read and offset advances by 32.
                offset += dataSize;
            }
            finally
            {
                h.Free();
            }

            return offset - beginning;
        }

        /// <summary>
        /// The caller must make sure dst has room for the full marshalled size from offset.
        /// </summary>
        public static int SerializeLayout<L>(byte[] dst, ref int offset, L l)
        {
            var beginning = offset;
            var h = GCHandle.Alloc(dst, GCHandleType.Pinned);
            var dataDst = Marshal.UnsafeAddrOfPinnedArrayElement(dst, offset);
            try
            {
                // false: nothing already at the target is freed before the struct is written.
                Marshal.StructureToPtr(l, dataDst, false);
            }
            finally
            {
                h.Free();
            }
            offset += Marshal.SizeOf(typeof(L));
            return offset - beginning;
        }
    }
}
