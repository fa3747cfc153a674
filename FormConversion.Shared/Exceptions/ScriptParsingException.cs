using System;

namespace FormConversion.Shared.Exceptions
{
    [Serializable]
    public class ScriptParsingException : Exception
    {
        /// <summary>
        /// Exception for script parsing errors. Messages get this header line in front, with the
        /// format overload applying string.Format to the arguments first.
        /// </summary>
        private const string ExceptionName = "ScriptParsing Exception:\n";

        public ScriptParsingException() { }

        public ScriptParsingException(string message) : base(ExceptionName + message) { }

        public ScriptParsingException(string message, Exception inner) : base(ExceptionName + message, inner) { }

        public ScriptParsingException(string format, params object[] args) : base(ExceptionName + string.Format(format, args)) { }
    }
}
