/*
 * Declares CDN access: loading a named catalog, listing its levels, copying files from the CDN,
 * extracting a level, and reading a level file's form entries with checks on what a destination
 * holds for each entry.
 */
using System.Collections.Generic;
using FormConversion.Shared.Cdn.CatalogXmlFile;

namespace FormConversion.Shared.Contracts {
    public interface ICdnAccessManager {
        string CatalogName { get; set; }

        bool LoadCatalog(string fname);

        /// <summary>
        /// Returns the level type from the imported CatalogXmlFile namespace, not the LevelXmlFile
        /// type of the same name.
        /// </summary>
        List<level> GetLevelList();

        /// <summary>
        /// Success comes back as the bool and the explanatory text through message.
        /// </summary>
        bool RetrieveFromCdn(string source, string destination, out string message);

        string ExtractLevel(string fname, string path);

        List<IFormFileEntry> GetFormFileList(string @file);

        bool FormRbPresent(string destination, IFormFileEntry formEntry);

        bool FormXmlPresent(string destination, IFormFileEntry formEntry);

        int FormPageCount(string destination, IFormFileEntry formEntry);

        void Dispose();
    }
}
