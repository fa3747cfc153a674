/*
 * Turns a text line such as I12_3,"1,200" into an entry with a kind, a field name that always
 * starts with "box" and a cleaned value. It also checks whether a value reads as an unsigned
 * number.
 */
using System;
using System.Text.RegularExpressions;

namespace FormConversion.Shared.DataGenerator
{
    public static class CustomValueEntryUtility
    {
        public static CustomValueEntry ParseEntry(string line)
        {
            // A line must start with a type letter, may carry a literal "box", then a field id of
            // digits not starting with 0, an underscore and more digits, then a comma. Everything
            // after that comma is taken as the value.
            Regex finder = new Regex("^(?<Type>[Oo|Ii])(?<Box>box)?(?<Field>[1-9]+[0-9]*_[0-9]+)(,)(?<Value>.*)$");
            CustomValueEntry cvEntry = null;
            string entryline = line.Trim();

            // Blank or non-matching lines return null rather than an empty entry.
            if (entryline.Length > 0 && finder.Match(entryline).Success)
            {
                // Each Replace rewrites the whole matched line to one group, so "ibox12_3,5"
                // yields "I", "box12_3" and "5"; lines with or without "box" give the same field
                // name.
                var type = finder.Replace(entryline, "${Type}").ToUpper();
                var fieldname = finder.Replace(entryline, "box${Field}");
                var fieldvalue = finder.Replace(entryline, "${Value}");

                // clean up the value
                if (fieldvalue.Trim().Length > 1 && fieldvalue.Trim().StartsWith("\"") && fieldvalue.Trim().EndsWith("\""))
                {
                    fieldvalue = fieldvalue.Trim();
                    fieldvalue = fieldvalue.Substring(1);
                    fieldvalue = fieldvalue.Substring(0, fieldvalue.Length - 1);
                    fieldvalue = fieldvalue.Replace(",", string.Empty);
                }

                cvEntry = new CustomValueEntry();
                switch (type)
                {
                    case "I":
                        cvEntry.FieldType = CustomTestDataValueType.Input;
                        break;
                    case "O":
                        cvEntry.FieldType = CustomTestDataValueType.Output;
                        break;
                    default:
                        break;

                }
                cvEntry.FieldName = fieldname;
                cvEntry.FieldValue = fieldvalue;
            }

            return cvEntry;
        }

        /// <summary>
        /// Accepts digits, optionally followed by dots and more digits, with whitespace allowed at
        /// both ends: " 12.5 " passes, while "-3", ".5" and "" do not.
        /// </summary>
        public static bool IsNumeric(string cventryFieldValue)
        {
            var status = false;
            Regex finder = new Regex(@"^(\s*)([0-9]+)(\.)*([0-9]*)(\s*)$");
            if (finder.Match(cventryFieldValue).Success)
            {
                status = true;
            }

            return status;
        }
    }
}
