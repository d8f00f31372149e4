/*
 * Defines an exception type whose only constructor takes a message.
 */
using System;

namespace BELLALIN.Types.Common
{
    public class ConversionException : Exception
    {
        public ConversionException(string message) : base(message) { }
    }
}
