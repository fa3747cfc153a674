/*
 * Exception type thrown by the PdfWrapperCs methods, which keep the failing call's exception as
 * InnerException.
 */
using System;

namespace STFWrapperCS
{
    public class StfWrapperException : Exception
    {
        public StfWrapperException()
            : base()
        {
        }

        public StfWrapperException(String message) : base(message)
        {
        }
        public StfWrapperException(String message, Exception inner) : base(message, inner) { }
    }
}
