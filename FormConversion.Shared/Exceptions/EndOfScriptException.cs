using System;

namespace FormConversion.Shared.Exceptions
{
    [Serializable]
    public class EndOfScriptException : Exception
    {
        /// <summary>
        /// Exception for reaching the end of a script. Each constructor that takes text prepends
        /// this header, and the format overload formats the arguments before adding it.
        /// </summary>
        private const string ExceptionName = "EndOfScriptException Exception:\n";

        public EndOfScriptException() { }

        public EndOfScriptException(string message) : base(ExceptionName + message) { }

        public EndOfScriptException(string message, Exception inner) : base(ExceptionName + message, inner) { }

        public EndOfScriptException(string format, params object[] args) : base(ExceptionName + string.Format(format, args)) { }
    }
}
