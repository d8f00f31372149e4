/*
 * A key/value pair used for optional caller parameters. It has value equality and clones with
 * fresh string copies. A separate comparer treats two pairs as equal by Key alone, so collections
 * can hold one entry per key.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BELLALIN.Types
{
    public class CallerOptionalParameterBase : ICloneable
    {
        [XmlIgnore]
        public virtual string Key { get; set; }
        [XmlIgnore]
        public virtual string Value { get; set; }

        public CallerOptionalParameterBase() { }
        protected CallerOptionalParameterBase(CallerOptionalParameterBase src)
        {
            // Empty strings are not copied, so an empty Key or Value in the source stays null in
            // the copy.
            if (!String.IsNullOrEmpty(src.Key))
                this.Key = String.Copy(src.Key);

            if (!String.IsNullOrEmpty(src.Value))
                this.Value = String.Copy(src.Value);
        }

        public override string ToString()
        {
            return Key + ":" + Value;
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // The runtime types must match exactly, so a subclass instance never equals a base
            // instance, even with the same key and value.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            CallerOptionalParameterBase m = (CallerOptionalParameterBase)obj;
            return (String.Compare(this.Key, m.Key) == 0) &&
                   (String.Compare(this.Value, m.Value) == 0);
        }

        public virtual object Clone()
        {
            return new CallerOptionalParameterBase(this);
        }
    }

    public class IsCallerOptionalParameterBaseHasSameKeyComparer : IEqualityComparer<CallerOptionalParameterBase>
    {
        public bool Equals(CallerOptionalParameterBase x, CallerOptionalParameterBase y)
        {
            // Two nulls count as equal; one null against a non-null counts as unequal.
            if (x == null || y == null)
                return x == y;

            return String.Compare(x.Key, y.Key) == 0;
        }

        public int GetHashCode(CallerOptionalParameterBase x)
        {
            // A null Key hashes like an empty one, so both land in the same bucket and Equals
            // decides between them.
            return (x.Key ?? String.Empty).GetHashCode();
        }
    }
}
