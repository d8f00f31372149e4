using System.Reflection;
using BELLALIN.Types.Transports.Common;

namespace BELLALIN.IPC.Adaptors
{
    public partial class OutgoingContractAdaptor
    {
        /// <summary>
        /// Flattens the value of propInfo on data as a pattern item; a value that is not message
        /// data throws like a null item.
        /// </summary>
        private void AppendPatternItemData(IMsgData data, PropertyInfo propInfo, ref FieldsContainerMessage fcm)
        {
            AppendPatternItemData(propInfo.GetValue(data, null) as IMsgData, ref fcm);
        }
    }
}
