/*
 * Holds one script variable's name and two flags, and can be compared directly with a name string
 * using case-sensitive ordinal equality.
 */
using System;

namespace FormConversion.Converter.Scripts
{
    public class ScriptVariable : IEquatable<string>
    {
        public string Name { get; set; }

        public bool Declared { get; set; }

        public bool Local { get; set; }

        public bool Equals(string otherName)
        {
            // A null argument never matches, even when Name is itself null.
            if (otherName == null)
            {
                return false;
            }

            return this.Name == otherName;
        }
    }
}
