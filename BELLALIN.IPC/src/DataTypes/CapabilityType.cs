/*
 * Marks a capability as audio, video or data, numbered 0 to 2.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum CapabilityType
    {
        capTypeAudio = 0,
        capTypeVideo = 1,
        capTypeData = 2,
    }
}
