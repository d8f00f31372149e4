/*
 * Holds a uint as an immutable value type with value equality, so two instances are equal exactly
 * when their stored numbers match. Explicit casts move it to and from int and uint, and no range
 * check is done on either side.
 */
using System;

namespace BELLALIN.Types
{
    /// <summary>
    /// Wraps internally in a uint, representing and IDENTITY/SERIAL
    /// database ID.
    /// </summary>
    public struct DatabaseID : IEquatable<DatabaseID>
    {
        /// <summary>
        /// A default(DatabaseID) holds zero, since a struct can be created without running this
        /// constructor.
        /// </summary>
        private readonly uint id;

        public DatabaseID(uint id)
        {
            this.id = id;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return obj is DatabaseID && Equals((DatabaseID)obj);
        }

        public override int GetHashCode()
        {
            // The cast keeps the bits, so ids above int.MaxValue hash negative, e.g. 3000000000
            // hashes to -1294967296.
            return (int)id;
        }

        public bool Equals(DatabaseID other)
        {
            return (this.id == other.id);
        }

        public static bool operator ==(DatabaseID left, DatabaseID right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(DatabaseID left, DatabaseID right)
        {
            return !(left.Equals(right));
        }

        public static explicit operator DatabaseID(int integer)
        {
            // In an unchecked context a negative int wraps: -1 becomes 4294967295, and casting
            // that back to int returns -1.
            return new DatabaseID((uint)integer);
        }

        public static explicit operator int(DatabaseID dbID)
        {
            return (int)dbID.id;
        }

        public static explicit operator DatabaseID(uint integer)
        {
            return new DatabaseID(integer);
        }

        public static explicit operator uint(DatabaseID dbID)
        {
            return dbID.id;
        }

        public override string ToString()
        {
            return id.ToString();
        }
    }
}
