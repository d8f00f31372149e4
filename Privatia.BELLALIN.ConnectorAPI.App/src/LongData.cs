/*
 * Single-value payload wrappers for long, int, bool and string, so a bare value can travel as a
 * TouchPointEventObject and print as "Value : x,".
 */
namespace Privatia.BELLALIN.ConnectorAPI.App
{
    public class LongData : TouchPointEventObject
    {
        public long Value { get; set; }
    }

    public class IntData : TouchPointEventObject
    {
        public int Value { get; set; }
    }


    public class BoolData: TouchPointEventObject
    {
        public bool Value { get; set; }
    }

    public class StringData : TouchPointEventObject
    {
        public string Value { get; set; }
    }

}
