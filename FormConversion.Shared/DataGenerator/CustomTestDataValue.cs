/*
 * Holds one named test value with its kind and a default flag. Two instances compare equal on
 * their trimmed name and their kind only, so the stored value and the default flag play no part.
 */
using System;

namespace FormConversion.Shared.DataGenerator
{
    [Serializable]
    public class CustomTestDataValue : IEquatable<CustomTestDataValue>    
    {
        private string _name = string.Empty;
        private string _value = string.Empty;
        private CustomTestDataValueType _valuetype = CustomTestDataValueType.Input;
        private bool _defaultvalue = true;

        public CustomTestDataValue()
        { }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public CustomTestDataValueType Valuetype
        {
            get { return _valuetype; }
            set { _valuetype = value; }
        }

        public bool DefaultValue
        {
            get { return _defaultvalue; }
            set { _defaultvalue = value; }
        }

        /// <summary>
        /// Names are trimmed before comparing, so " Total" and "Total" of the same kind match,
        /// while the same name with Input on one side and Output on the other does not; null never
        /// matches.
        /// </summary>
        public bool Equals(CustomTestDataValue other)
        {
            var status = false;

            if (other != null)
            {
                if (Name.Trim() == other.Name.Trim() && Valuetype == other.Valuetype)
                {
                    status = true;
                }
            }

            return status;
        }
    }
}
