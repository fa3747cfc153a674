/*
 * Reads a package file whose contents are looked up per form entry: the file name is set, the
 * package opened, then files listed, checked or fetched as in-memory streams.
 */
using System.Collections.Generic;
using System.IO;
using FormConversion.Shared.PackageFile;

namespace FormConversion.Shared.Contracts
{
    public interface IReadOnlyPackage
    {
        string WorkingPath { get; set; }
        void SetPackageFile(string fileName);
        string GetPackageFile();
        PackageFileType GetPackageType();
        bool IsOpen();
        bool Open();
        void Close();
        List<string> GetFileList(IFormFileEntry formEntry);
        MemoryStream GetFile(string filename, IFormFileEntry formEntry);
        bool FileExists(string filename, IFormFileEntry formEntry);
        void Dispose();
    }
}
