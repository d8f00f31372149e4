/*
 * An attribute, allowed once per class, that tags a class with a MessageTypes value set at
 * construction.
 */
using System;

namespace BELLALIN.Types
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class MessageTypeAttribute : System.Attribute
    {
        public MessageTypes MessageType { get; private set; }
        public MessageTypeAttribute(MessageTypes msgType)
        {
            MessageType = msgType;
        }
    }
}
