/*
 * VMP detection status codes, starting at 1, so 0 has no named value.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum VMP_DETECTION_STATUS
    {
        LivePersonDetected = 1,
        AnsweringMachineDetected = 2,
        StartVMPDetection = 3,
        VMPDetected = 4,
        VMPDetectionCanceled = 5
    }
}
