using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace STFWrapperCS
{
    /// <summary>
    /// Helper Class containing Various Functions
    /// </summary>
    public static class HelperClass
    {
        /// <summary>
        /// Compares two binary files to see if they are the same.
        /// </summary>
        /// <param name="file1">first file to compare.</param>
        /// <param name="file2">second file to compare</param>
        /// <returns>true if the two files are the same.</returns>
        public static bool FileCompare(string file1, string file2)
        {
            // Identical path strings count as the same file without opening either one, so a
            // missing path compared with itself still returns true.
            if (file1 == file2)
            {
                return true;
            }
            
            int file1byte, file2byte;
            // Both streams are opened before any check, so a missing or locked file throws here
            // and nothing is closed for the caller.
            FileStream fs1 = new FileStream(file1, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            FileStream fs2 = new FileStream(file2, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);


            // Check the file sizes. If they are not the same, the files are not the same.
            if (fs1.Length != fs2.Length)
            {
                fs1.Close();
                fs2.Close();
                
                // Return false to indicate files are different
                return false;
            }

            // Read and compare a byte from each file until either a
            // non-matching set of bytes is found or until the end of
            // file1 is reached.
            do
            {
                // Read one byte from each file.
                file1byte = fs1.ReadByte();
                // ReadByte returns -1 at end of stream; because the lengths already match, both
                // streams reach -1 together when all bytes agree.
                file2byte = fs2.ReadByte();
            }
            while ((file1byte == file2byte) && (file1byte != -1));

            // Close the files.
            fs1.Close();
            // The difference is zero only when the loop stopped on matching -1 values, that is at
            // the end of two equal files.
            fs2.Close();

            // Return the success of the comparison. "file1byte" is 
            // equal to "file2byte" at this point only if the files are 
            // the same.
            return ((file1byte - file2byte) == 0);
        }


        /// <summary>
        /// Convenience Method to convert string to a sbyte[]. Creates 0 terminated list.
        /// </summary>
        /// <remarks>This method will create an array holding only 0 if the provided string is null or empty.</remarks>
        /// <param name="text">Text to be converted.</param>
        /// <returns>0 terminated string byte array.</returns>
        public static unsafe sbyte[] ToSByteArray(string text)
        {
            sbyte[] retBytes = null;

            if (!String.IsNullOrEmpty(text))
            {
                // ASCII encoding turns any character above 127 into '?', so non-ASCII paths or
                // values reach the native side altered. The appended "\0" gives the terminating
                // zero, e.g. "ab" becomes 97, 98, 0.
                retBytes = Array.ConvertAll<byte, sbyte>(Encoding.ASCII.GetBytes(text + "\0"), Convert.ToSByte);
            }
            else
            {
                // A one-element array holding 0 is returned even for null, so callers can always
                // pin element 0 and pass a valid empty string.
                retBytes = new sbyte[1];
                retBytes[0] = 0;
            }
            return retBytes;
        }


        /// <summary>
        /// Converts an sbyte array to a string.
        /// </summary>
        /// <param name="pointer">pointer to the array of sbytes.</param>
        /// <param name="length">length of the array.</param>
        /// <returns>the converted string.</returns>
        public unsafe static string ConvertToString(sbyte* pointer, int length)
        {
            byte[] returnBytes = new byte[length];

            // Exactly length bytes are copied and no terminator is looked for, so length must not
            // exceed the native buffer.
            Marshal.Copy(new IntPtr(pointer), returnBytes, 0, length);

            // Decoding uses the system ANSI code page, unlike ToSByteArray, which encodes as
            // ASCII.
            return Encoding.Default.GetString(returnBytes);
        }
    }
}
