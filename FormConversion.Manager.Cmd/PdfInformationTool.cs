/*
 * Satisfies IPdfInformationTool with methods that do no work: each call returns a new, empty
 * collection regardless of its arguments, and Dispose releases nothing.
 */
using System;
using System.Collections.Generic;
using FormConversion.Shared.Contracts;

namespace FormConversion.Manager.Cmd
{
    /// <summary>
    /// This placeholder implementation always returns empty results and owns no resources.
    /// </summary>
    public class PdfInformationTool : IPdfInformationTool
    {
        public Dictionary<string, string> Execute(IProfileData profileData, 
            string pdfFile, string xmlfile = "", IFormFileEntry formEntry = null)
        {
            // The profile data, paths and form entry are ignored, so a null pdfFile or profileData
            // causes no error.
            return new Dictionary<string, string>();
        }

        public List<string> GetWordList(string inputPath)
        {
            return new List<string>();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
        }
    }
}
