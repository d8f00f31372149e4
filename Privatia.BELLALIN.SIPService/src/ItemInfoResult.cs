/*
 * Adds a typed Info payload to CommandResult. Both error constructors set IsSuccessful to false.
 * The two-argument form leaves Info at default(T), for example null for reference types.
 */
using System;
using System.Runtime.Serialization;

namespace Privatia.BELLALIN.SIPService
{
    [DataContract]
    public class ItemInfoResult<T> : CommandResult
    {
        [DataMember(Order = 0)]
        public T Info;

        public ItemInfoResult() : base() { }

        public ItemInfoResult(int errorCode, String errorDescription) :
            base(errorCode, errorDescription)
        {
            this.Info = default(T);
        }

        /// <summary>
        /// Even though Info is supplied here, the result is still a failure, because the base
        /// constructor clears IsSuccessful.
        /// </summary>
        public ItemInfoResult(int errorCode, String errorDescription, T info) :
            base(errorCode, errorDescription)
        {
            this.Info = info;
        }
    }
}
