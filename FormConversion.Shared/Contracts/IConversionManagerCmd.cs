/*
 * Runs a single conversion from an input file name to an output file name, with a flag for
 * cleanup.
 */
using FormConversion.Shared.Handlers;

namespace FormConversion.Shared.Contracts
{
    public interface IConversionManagerCmd
    {
        event StatusChangeHandler StatusChange;
        string GetWorkingPath();
        bool Run(string inputFileName, string outputFileName, bool cleanupFlag);
        void Dispose();
    }
}
