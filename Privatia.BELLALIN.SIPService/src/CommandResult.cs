/*
 * Base result contract. The default constructor means success: ErrorCode OK and an empty
 * description. The two-argument constructor marks a failure. ExtensionData keeps unknown members
 * received during deserialization, so they survive a round trip.
 */
using System;
using System.Runtime.Serialization;

namespace Privatia.BELLALIN.SIPService
{
    // Data Contracts
    [DataContract]
    public class CommandResult : IExtensibleDataObject
    {
        [DataMember(Order = 0)]
        public int ErrorCode { get; set; }

        [DataMember(Order = 1)]
        public bool IsSuccessful { get; set; }

        [DataMember(Order = 2)]
        public string ErrorDescription { get; set; }

        /// <summary>
        /// These defaults also run first for the error constructor, which then overwrites all three
        /// values.
        /// </summary>
        public CommandResult()
        {
            this.IsSuccessful = true;
            this.ErrorCode = ErrorCodeTypes.OK;
            this.ErrorDescription = string.Empty;
        }

        /// <summary>
        /// An error result: IsSuccessful is false, with the given code and description.
        /// </summary>
        public CommandResult(int errorCode, String errorDescription) :
            this()
        {
            this.IsSuccessful = false;
            this.ErrorCode = errorCode;
            this.ErrorDescription = errorDescription;
        }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
