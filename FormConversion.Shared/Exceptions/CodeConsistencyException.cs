/*
 * Exception raised for code consistency failures. Every constructor that takes message text puts a
 * fixed header line before it, while the parameterless one keeps the base default message.
 */
using System;

namespace FormConversion.Shared.Exceptions
{
    [Serializable]
    public class CodeConsistencyException : Exception
    {
        private const string ExceptionName = "Code Consistency Exception:\n";

        public CodeConsistencyException() { }

        public CodeConsistencyException(string message) : base(ExceptionName + message) { }

        public CodeConsistencyException(string message, Exception inner) : base(ExceptionName + message, inner) { }

        public CodeConsistencyException(string format, params object[] args) : base(ExceptionName + string.Format(format, args)) { }
    }
}
