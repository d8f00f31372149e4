/*
 * Holds a uint as an immutable value type that compares by its stored number alone. Explicit casts
 * convert to and from int and uint without range checks, and the hash code is that number
 * reinterpreted as int. It is a separate type from DatabaseID even though both store the same kind
 * of number.
 */
using System;

namespace BELLALIN.Types
{
    /// <summary>
    /// Wraps internally in a uint, representing a database ID that is in
    /// a SEQUENCE.
    /// </summary>
    public struct DatabaseSequenceID : IEquatable<DatabaseSequenceID>
    {
        /// <summary>
        /// Zero when the struct is created as default(DatabaseSequenceID) rather than through the
        /// constructor.
        /// </summary>
        private readonly uint id;

        public DatabaseSequenceID(uint id)
        {
            this.id = id;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // A boxed DatabaseID carrying the same number is not equal here, because the type test
            // fails first.
            return obj is DatabaseSequenceID && Equals((DatabaseSequenceID)obj);
        }

        public override int GetHashCode()
        {
            return (int)id;
        }

        public bool Equals(DatabaseSequenceID other)
        {
            return (this.id == other.id);
        }

        public static bool operator ==(DatabaseSequenceID left, DatabaseSequenceID right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(DatabaseSequenceID left, DatabaseSequenceID right)
        {
            return !(left.Equals(right));
        }

        public static explicit operator DatabaseSequenceID(int integer)
        {
            // Unchecked wrapping turns negative input into large ids, e.g. -2 becomes 4294967294.
            return new DatabaseSequenceID((uint)integer);
        }

        public static explicit operator int(DatabaseSequenceID seqID)
        {
            // Ids above int.MaxValue come back negative, e.g. 4294967295 gives -1, matching the
            // hash code.
            return (int)seqID.id;
        }

        public static explicit operator DatabaseSequenceID(uint integer)
        {
            return new DatabaseSequenceID(integer);
        }

        public static explicit operator uint(DatabaseSequenceID seqID)
        {
            return seqID.id;
        }

        public override string ToString()
        {
            return id.ToString();
        }
    }
}
