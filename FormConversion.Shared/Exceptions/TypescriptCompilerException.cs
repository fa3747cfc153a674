using System;

namespace FormConversion.Shared.Exceptions
{
    [Serializable]
    public class TypescriptCompilerException : Exception
    {
        /// <summary>
        /// Exception for errors from the TypeScript compiler step. Message text from each
        /// text-taking constructor is preceded by this header and a newline, including formatted
        /// messages.
        /// </summary>
        private const string ExceptionName = "Typescript Compiler Exception:\n";

        public TypescriptCompilerException() { }

        public TypescriptCompilerException(string message) : base(ExceptionName + message) { }

        public TypescriptCompilerException(string message, Exception inner) : base(ExceptionName + message, inner) { }

        public TypescriptCompilerException(string format, params object[] args) : base(ExceptionName + string.Format(format, args)) { }
    }
}
