namespace BELLALIN.IPC
{
    /// <summary>
    /// Serialize and DeSerialize both advance offset past the bytes they handle, so calls can be
    /// chained over one buffer.
    /// </summary>
    internal interface ISerializableData
    {
        /// <summary>
        ///  Serialize an instance and return number of bytes written.
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="offset"></param>
        /// <returns>Number of bytes written.</returns>
        int Serialize(byte[] dest, ref int offset);

        /// <summary>
        /// Get the length of a serialized instance.
        /// </summary>
        int SerializedSize { get; }

        /// <summary>
        /// Deserialize instance from dest[offset] 
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="offset"></param>
        int DeSerialize(byte[] dest, ref int offset);
    }
}
