/*
 * Adds writing a named stream for a form entry and clearing that entry.
 */
using System.IO;

namespace FormConversion.Shared.Contracts
{
    public interface IReadWritePackage : IReadOnlyPackage
    {
        bool PutFile(string filename, MemoryStream stream, IFormFileEntry entry);
        void Clear(IFormFileEntry formEntry);
    }
}
