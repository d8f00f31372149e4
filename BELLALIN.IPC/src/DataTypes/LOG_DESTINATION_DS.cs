namespace BELLALIN.IPC.DataTypes
{
    /// <summary>
    /// [under_construction] Default 0 - LOG_TO_ALL
    /// </summary>
    public enum LOG_DESTINATION_DS
    {
        /// <summary>
        /// The default value 0 sends to both landlord and tenant where each exists.
        /// </summary>
        LOG_TO_ALL = 0, //log to both landlord (if exists) and tenant (if exists)
        LOG_TO_TENANT = 1,
        LOG_TO_LANDLORD = 2, //log to landlord only if exists
        LOG_TO_LANDLORDANDTENANT = 3, // if landlord exists log to landlord otherwise to tenant
        LOG_TO_TENANT_RECORDING = 4,
    }
}
