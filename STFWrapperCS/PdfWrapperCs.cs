/*
 * Exposes the native PDF routines of a wrapped PDFWrapper object to managed callers that pass
 * ordinary strings. Each public method turns its string arguments into zero-terminated sbyte
 * arrays with HelperClass.ToSByteArray and pins them with fixed so their addresses stay valid. It
 * then calls the matching native method and, where it checks the wrapper's error state, writes
 * each line of GetLogs to the debug output. Any exception raised along the way is rethrown as an
 * StfWrapperException that holds the original. Getters copy the returned native buffer into a
 * managed string before the pinned block ends.
 */
using System;
using STFWrapper;
using System.IO;
using System.Diagnostics;

namespace STFWrapperCS
{
    /// <summary>
    /// Wrapper Class to Wrap STFWrapper Class
    /// </summary>
    public class PdfWrapperCs : IDisposable
    {
        /// <summary>
        /// Private Members
        /// </summary>
        private PDFWrapper pdfWrapper;
        
        
        /// <summary>
        /// Constructor
        /// </summary>
        public PdfWrapperCs()
        {
            // One native wrapper is created per object and shared by every method, so its error
            // flag and logs reflect whichever call ran last on this instance.
            pdfWrapper = new PDFWrapper();
        }


        /// <summary>
        /// Disposable methods
        /// </summary>
        public void Dispose()
        {
            // Releases the native wrapper first, then tells the garbage collector not to run a
            // finalizer for this object.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Method calls DuplicatePage in the STFWrapper DLL
        /// </summary>
        /// <param name="pdfFile">pdf file to duplicate page from</param>
        /// <param name="printFile">output file</param>
        /// <param name="pageNum">page number to duplicate</param>
        /// <returns>true for successful processing</returns>
        public bool DuplicatePage(String pdfFile, String printFile, int pageNum)
        {
            // Stays false when the copied file is not found, so the native call is skipped and
            // false is returned.
            bool ret = false;
            try
            {
                // The native routine works on the output file in place, so the source is copied to
                // printFile first. File.Copy without an overwrite flag throws when printFile
                // already exists, and that exception is wrapped and rethrown below.
                File.Copy(pdfFile, printFile);

                if (File.Exists(printFile))
                {
                    // Only the output path is handed to native code; the source path is not needed
                    // after the copy.
                    sbyte[] printFileBytes = HelperClass.ToSByteArray(printFile);

                    unsafe
                    {
                        // Pinning keeps the garbage collector from moving the array while native
                        // code reads through p, so the pointer is only valid inside this block.
                        fixed (sbyte* p = &printFileBytes[0])
                        {
                            // pageNum is passed through unchanged; no range check is made on the
                            // managed side.
                            ret = pdfWrapper.DuplicatePage(p, pageNum);

                            if(pdfWrapper.IsError()) {
                                // The log text is split on CRLF with empty entries dropped, so a
                                // log of "a\r\n\r\nb\r\n" produces two debug lines, "a" and "b".
                                String[] logs = pdfWrapper.GetLogs().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                                foreach(String s in logs) {
                                    Debug.WriteLine(s);
                                }
                            }

                            // When the native call fails, the copied output is removed so a
                            // half-processed file is not left at printFile.
                            if (!ret && File.Exists(printFile))
                            {
                                File.Delete(printFile);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Wrapping keeps the original exception, including a copy failure, available as
                // InnerException.
                throw new StfWrapperException("Exception on call to PdfWrapperCs.DuplicatePage.", ex);
            }
            return ret;
        }


        /// <summary>
        /// Method calls STFWrapper.ExportTemplate method
        /// </summary>
        /// <remarks>This method creates a template from a final (or wet) signed document.</remarks>
        /// <param name="docFile">Final Document File.</param>
        /// <param name="xmlFile">XML File</param>
        /// <param name="rubyFile">Ruby File</param>
        /// <param name="outFile">Output File</param>
        /// <param name="ignoreBarcodes">Set true to Ignore Barcodes</param>
        /// <param name="ignoreNonEditable">Set true to ignore non-editable fields.</param>
        /// <param name="ignoreCalcs">Set true to Ignore Calculations.</param>
        /// <returns>true for successful processing.</returns>
        public bool ExportTemplate(String docFile, String xmlFile, String rubyFile, String outFile, bool ignoreBarcodes, bool ignoreNonEditable, bool ignoreCalcs)
        {
            // These three conversions run before the try block, so they are not wrapped. A null
            // path becomes an array holding only the terminator, not a null pointer.
            sbyte[] docFileBytes = HelperClass.ToSByteArray(docFile);
            sbyte[] xmlFileBytes = HelperClass.ToSByteArray(xmlFile);
            sbyte[] outFileBytes = HelperClass.ToSByteArray(outFile);

            bool retVal = false;

            try
            {
                unsafe
                {
                    fixed (sbyte* d = &docFileBytes[0])
                    {
                        fixed (sbyte* x = &xmlFileBytes[0])
                        {
                            fixed (sbyte* o = &outFileBytes[0])
                            {
                                // A null rubyFile reaches native code as a null pointer, while an
                                // empty string reaches it as a pointer to a lone zero byte, so the
                                // two cases differ on the native side.
                                if (rubyFile != null)
                                {
                                    sbyte[] rubyFileBytes = HelperClass.ToSByteArray(rubyFile);

                                    // The ruby array is pinned only inside this branch because it
                                    // exists only when rubyFile is not null.
                                    fixed (sbyte* r = &rubyFileBytes[0])
                                    {
                                        retVal = pdfWrapper.ExportTemplate(d, x, r, o, ignoreBarcodes, ignoreNonEditable, ignoreCalcs);

                                        // Here only the native error flag triggers log output; a
                                        // false result with the flag clear writes nothing.
                                        if (pdfWrapper.IsError())
                                        {
                                            String[] logs = pdfWrapper.GetLogs().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                                            foreach (String s in logs)
                                            {
                                                Debug.WriteLine(s);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // The same call is made with the ruby pointer set to null,
                                    // while the outer fixed blocks still pin the document, xml and
                                    // output paths.
                                    retVal = pdfWrapper.ExportTemplate(d, x, null, o, ignoreBarcodes, ignoreNonEditable, ignoreCalcs);

                                    if (pdfWrapper.IsError())
                                    {
                                        String[] logs = pdfWrapper.GetLogs().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                                        foreach (String s in logs)
                                        {
                                            Debug.WriteLine(s);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new StfWrapperException("Exception encountered on call to PdfWrapperCs.ExportTemplate.", ex);
            }
            return retVal;
        }


        /// <summary>
        /// Method calls STFWrapper.Export method
        /// </summary>
        /// <remarks>This method exports a document from a template.</remarks>
        /// <param name="pdfFile">PDF File</param>
        /// <param name="xmlFile">XML File</param>
        /// <param name="rubyFile">Ruby File (for transforms)</param>
        /// <param name="outFile">Output file.</param>
        /// <param name="watermark">Watermark in xml format.</param>
        /// <param name="overlay">Overlay document onto template.</param>
        /// <param name="dropout">Dropout template</param>
        /// <param name="embedfont">Embed Fonts</param>
        /// <returns>true for successful processing.</returns>
        public bool Export(string pdfFile, string xmlFile, string rubyFile, string outFile, string watermark, bool overlay, bool dropout, bool embedfont)
        {
            // As in ExportTemplate, the three required paths are converted before the try block.
            // The optional ruby file and watermark are converted only when they are not null.
            sbyte[] pdfFileBytes = HelperClass.ToSByteArray(pdfFile);
            sbyte[] xmlFileBytes = HelperClass.ToSByteArray(xmlFile);
            sbyte[] outFileBytes = HelperClass.ToSByteArray(outFile);

            bool retVal = false;

            try
            {
                unsafe
                {
                    fixed (sbyte* p = &pdfFileBytes[0])
                    {
                        fixed (sbyte* x = &xmlFileBytes[0])
                        {
                            fixed (sbyte* o = &outFileBytes[0])
                            {
                                // The two optional strings give four branches, one for each
                                // combination of ruby file and watermark being present or null.
                                // Each branch passes null for any input that is missing.
                                if (rubyFile != null)
                                {
                                    sbyte[] rubyFileBytes = HelperClass.ToSByteArray(rubyFile);

                                    fixed (sbyte* r = &rubyFileBytes[0])
                                    {
                                        // The watermark text goes through ToSByteArray's ASCII
                                        // encoding like the paths, so any character outside ASCII
                                        // reaches native code as '?'.
                                        if (watermark != null)
                                        {
                                            sbyte[] watermarkBytes = HelperClass.ToSByteArray(watermark);

                                            fixed (sbyte* wt = &watermarkBytes[0])
                                            {
                                                // The pointers are passed in the order source, xml,
                                                // ruby, output, watermark, followed by the three
                                                // flags.
                                                retVal = pdfWrapper.Export(p, x, r, o, wt, overlay, dropout, embedfont);

                                                // Logs are written when the error flag is set or
                                                // when the call returns false, so a failed export
                                                // dumps its logs even if the flag is clear.
                                                if (pdfWrapper.IsError() || !retVal)
                                                {
                                                    String[] logs = pdfWrapper.GetLogs().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                                                    foreach (String s in logs)
                                                    {
                                                        Debug.WriteLine(s);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Ruby file present, watermark null.
                                            retVal = pdfWrapper.Export(p, x, r, o, null, overlay, dropout, embedfont);

                                            if (pdfWrapper.IsError() || !retVal)
                                            {
                                                String[] logs = pdfWrapper.GetLogs().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                                                foreach (String s in logs)
                                                {
                                                    Debug.WriteLine(s);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (watermark != null)
                                    {
                                        sbyte[] watermarkBytes = HelperClass.ToSByteArray(watermark);

                                        fixed (sbyte* wt = &watermarkBytes[0])
                                        {

                                            // Ruby file null, watermark present.
                                            retVal = pdfWrapper.Export(p, x, null, o, wt, overlay, dropout, embedfont);

                                            if (pdfWrapper.IsError() || !retVal)
                                            {
                                                String[] logs = pdfWrapper.GetLogs().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                                                foreach (String s in logs)
                                                {
                                                    Debug.WriteLine(s);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Neither optional input is given, so both the ruby and
                                        // watermark pointers are null.
                                        retVal = pdfWrapper.Export(p, x, null, o, null, overlay, dropout, embedfont);

                                        if (pdfWrapper.IsError() || !retVal)
                                        {
                                            String[] logs = pdfWrapper.GetLogs().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                                            foreach (String s in logs)
                                            {
                                                Debug.WriteLine(s);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The fully qualified name refers to the same StfWrapperException type that the
                // other methods throw.
                throw new STFWrapperCS.StfWrapperException("Exception encountered on call to PdfWrapperCs.Export.", ex);
            }

            return retVal;
        }


        /// <summary>
        /// Method sets a value in the catalog of the document.
        /// </summary>
        /// <param name="pdfFile">Source PDF File</param>
        /// <param name="key">Key.</param>
        /// <param name="value">New Value</param>
        /// <returns>true for sucessful processing.</returns>
        public bool SetCatalogValue(string pdfFile, string key, string value)
        {
            bool retVal = false;

            try
            {
                // Here the conversions sit inside the try block, so a failure while converting is
                // wrapped just like a failure in the native call.
                sbyte[] pdfFileBytes = HelperClass.ToSByteArray(pdfFile);
                sbyte[] keyBytes = HelperClass.ToSByteArray(key);


                unsafe
                {
                    fixed (sbyte* p = &pdfFileBytes[0])
                    {
                        fixed (sbyte* k = &keyBytes[0])
                        {
                            // A null value is passed as a null pointer, while an empty string
                            // becomes a pointer to a single zero byte; the native side decides
                            // what each one means.
                            if (value != null)
                            {
                                sbyte[] valueBytes = HelperClass.ToSByteArray(value);

                                fixed (sbyte* v = &valueBytes[0])
                                {
                                    retVal = pdfWrapper.SetCatalogValue(p, k, v);

                                    if (pdfWrapper.IsError())
                                    {
                                        String[] logs = pdfWrapper.GetLogs().Split(new String[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                                        foreach(String s in logs) {
                                            Debug.WriteLine(s);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The same call is made with the value pointer set to null.
                                retVal = pdfWrapper.SetCatalogValue(p, k, null);

                                if (pdfWrapper.IsError())
                                {
                                    String[] logs = pdfWrapper.GetLogs().Split(new String[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                                    foreach (String s in logs)
                                    {
                                        Debug.WriteLine(s);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new StfWrapperException("Exception encountered on call to PdfWrapperCs.SetCatalogValue.", ex);
            }

            return retVal;
        }


        /// <summary>
        /// Method sets a value in the Information dictionary of the document.
        /// </summary>
        /// <param name="pdfFile">Source PDF File</param>
        /// <param name="key">Key</param>
        /// <param name="value">New Value</param>
        /// <returns>true for sucessful processing.</returns>
        public bool SetInformationValue(string pdfFile, string key, string value)
        {
            bool retVal = false;
            try
            {
                sbyte[] pdfFileBytes = HelperClass.ToSByteArray(pdfFile);
                sbyte[] keyBytes = HelperClass.ToSByteArray(key);


                unsafe
                {
                    fixed (sbyte* p = &pdfFileBytes[0])
                    {
                        fixed (sbyte* k = &keyBytes[0])
                        {
                            if (value != null)
                            {
                                sbyte[] valueBytes = HelperClass.ToSByteArray(value);

                                fixed (sbyte* v = &valueBytes[0])
                                {
                                    retVal = pdfWrapper.SetInformationValue(p, k, v);

                                    if (pdfWrapper.IsError())
                                    {
                                        String[] logs = pdfWrapper.GetLogs().Split(new String[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                                        foreach (String s in logs)
                                        {
                                            Debug.WriteLine(s);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                retVal = pdfWrapper.SetInformationValue(p, k, null);

                                if (pdfWrapper.IsError())
                                {
                                    String[] logs = pdfWrapper.GetLogs().Split(new String[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                                    foreach (String s in logs)
                                    {
                                        Debug.WriteLine(s);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new StfWrapperException("Exception encountered on call to PdfWrapperCs.SetInformationValue.", ex);
            }

            return retVal;
        }


        /// <summary>
        /// Method returns value from the catalog of the document.
        /// </summary>
        /// <param name="pdfFile">Source PDF File</param>
        /// <param name="key">Key</param>
        /// <returns>Value for that key.</returns>
        public string GetCatalogValue(string pdfFile, string key)
        {
            // This value is returned unchanged when the native call gives no data, so a missing
            // key and an empty value both come back as String.Empty.
            String retVal = String.Empty;
            try
            {
                sbyte[] pdfFileBytes = HelperClass.ToSByteArray(pdfFile);
                sbyte[] keyBytes = HelperClass.ToSByteArray(key);

                unsafe
                {
                    fixed (sbyte* p = &pdfFileBytes[0])
                    {
                        fixed (sbyte* k = &keyBytes[0])
                        {
                            // The native call fills this through the pointer &length. It is then
                            // used as the number of bytes to copy from the returned buffer.
                            int length;
                            // Taking &length needs no pinning because length is a local variable,
                            // not a field of a movable object.
                            sbyte* value = pdfWrapper.GetCatalogValue(p, k, &length);
                            // Both checks guard the copy: a null pointer or a length of zero skips
                            // it and leaves String.Empty.
                            if ((value != null) && (length > 0))
                            {
                                // Copies exactly length bytes and decodes them with
                                // Encoding.Default; for buffer bytes "ABC" and length 3, the
                                // result is "ABC".
                                retVal = HelperClass.ConvertToString(value, length);
                            }
                            // The error check comes after the copy, so a value already read is
                            // still returned when the flag is set; the flag only adds debug
                            // output.
                            if (pdfWrapper.IsError())
                            {
                                String[] logs = pdfWrapper.GetLogs().Split(new String[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (String s in logs)
                                {
                                    Debug.WriteLine(s);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new StfWrapperException("Exception encountered on call to PdfWrapperCs.GetCatalogValue.", ex);
            }

            return retVal;
        }


        /// <summary>
        /// Method retrieves value from the Information dictionary of the document.
        /// </summary>
        /// <param name="pdfFile">Source PDF File</param>
        /// <param name="keyString">Key</param>
        /// <returns>Value for key.</returns>
        public string GetInformationValue(string pdfFile, string keyString)
        {
            // Follows the same flow as GetCatalogValue but calls the information dictionary
            // routine, and returns String.Empty when no data comes back.
            String retVal = String.Empty;
            try
            {
                sbyte[] pdfFileBytes = HelperClass.ToSByteArray(pdfFile);
                sbyte[] keyBytes = HelperClass.ToSByteArray(keyString);

                unsafe
                {
                    fixed (sbyte* p = &pdfFileBytes[0])
                    {
                        fixed (sbyte* k = &keyBytes[0])
                        {
                            int length;
                            // The native call writes length, and only the first length bytes of
                            // the returned buffer are read.
                            sbyte* value = pdfWrapper.GetInformationValue(p, k, &length);
                            if ((value != null) && (length > 0))
                            {
                                retVal = HelperClass.ConvertToString(value, length);
                            }
                            if (pdfWrapper.IsError())
                            {
                                String[] logs = pdfWrapper.GetLogs().Split(new String[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (String s in logs)
                                {
                                    Debug.WriteLine(s);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new StfWrapperException("Exception encountered on call to PdfWrapperCs.GetInformationValue.", ex);
            }

            return retVal;

        }


        /// <summary>
        /// Method retrieves the mask for a regular expression.
        /// </summary>
        /// <param name="regex">Regular Expression used for masking values.</param>
        /// <returns>masking for use in xml files to mask values from display to the user - typically for passwords.</returns>
        public string GetRegexMask(string regex)
        {
            // length starts at 0 so it holds a defined value even if the native call leaves it
            // untouched.
            String retValue = String.Empty;
            int length = 0;

            try
            {
                sbyte[] regexBytes = HelperClass.ToSByteArray(regex);

                unsafe
                {
                    fixed (sbyte* r = &regexBytes[0])
                    {
                        // The mask buffer comes from native code, and it is read only within this
                        // pinned block.
                        sbyte* value = pdfWrapper.GetRegexMask(r, &length);

                        // The extra test on the first byte treats a buffer that begins with the
                        // terminator as empty, so String.Empty comes back even when length is
                        // positive.
                        if ((value != null) && (value[0] != 0) && (length > 0))
                        {
                            retValue = HelperClass.ConvertToString(value, length);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                throw new StfWrapperException("Exception encountered on call to PdfWrapperCs.GetRegexMask.", ex);
            }

            return retValue;
        }


        /// <summary>
        /// Internal Dispose method.
        /// </summary>
        /// <param name="disposing">true to dispose class</param>
        private void Dispose(bool disposing)
        {
            // Only the disposing path releases the native wrapper; with false, nothing is done.
            if (disposing)
            {
                // dispose STFWrapper
                this.pdfWrapper.Dispose();
            }
        }
    }
}
