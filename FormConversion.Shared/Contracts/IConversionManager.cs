/*
 * Drives a batch conversion that reads a read-only input package and writes a read-write output
 * package, taking requests as objects, doc set ids or doc sets, and reporting progress through
 * status and metrics events.
 */
using FormConversion.Shared.Handlers;

namespace FormConversion.Shared.Contracts
{
    public interface IConversionManager
    {
        event StatusChangeHandler StatusChange;
        event MetricsChangeHandler MetricsChange;

        IReadWritePackage OutPackage
        {
            get;
            set;
        }

        IReadOnlyPackage InPackage
        {
            get;
            set;
        }

        /// <summary>
        /// Settable by the caller, which gives outside code a way to ask a running conversion to
        /// stop.
        /// </summary>
        bool RequestAbort
        {
            get;
            set;
        }

        bool Run();

        void Dispose();
        void AddConversionRequest(IFormConversionRequest request);
        void AddConversionRequestDocSetId(string getSingleRequestDocSetId);
        void AddConversionRequestDocSet(string getSingleRequestDocSet);
    }
}
