/*
 * Marks a property with one column name, kept in Name; at most one per property, fixed at
 * construction.
 */
using System;

namespace BELLALIN.Types
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple=false)]
    public class ColumnNameAttribute : Attribute
    {
        public ColumnNameAttribute(String name)
        {
            Name = name;
        }

        public String Name
        {
            get;
            private set;
        }
    }
}
