using System;

namespace FormConversion.Shared.Exceptions
{
    [Serializable]
    public class UnknownFieldTypeException : Exception
    {
        /// <summary>
        /// Exception for a field type the code does not recognise. Constructors that take text
        /// prefix this header, and the format variant substitutes its arguments before the prefix.
        /// </summary>
        private const string ExceptionName = "UnknownFieldType Exception:\n";

        public UnknownFieldTypeException() { }

        public UnknownFieldTypeException(string message) : base(ExceptionName + message) { }

        public UnknownFieldTypeException(string message, Exception inner) : base(ExceptionName + message, inner) { }

        public UnknownFieldTypeException(string format, params object[] args) : base(ExceptionName + string.Format(format, args)) { }
    }
}
