/*
 * Finds marker comments in JavaScript text and changes plain assignments to listed fields so they
 * write to prefixed override variables instead. The find methods return indices that callers can
 * use to splice text in. AddOverrides handles each field on its own.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace FormConversion.QA.Validator
{
    public static class JavaScript
    {
        public static int FindCalculationsPosition(string strJava)
        {
            return strJava.IndexOf("// ***** Calculations *****", StringComparison.CurrentCultureIgnoreCase);
        }
        /// <summary>
        /// Returns -1 and a length of 0 when the marker is missing. Otherwise length lets callers
        /// skip past the marker.
        /// </summary>
        public static int FindFieldDataPosition(string strJava, out int length)
        {
            length = 0;
            int position = strJava.IndexOf("// ***** Field Data *****", StringComparison.CurrentCultureIgnoreCase);

            if (position >= 0)
            {
                length = ("// ***** Field Data *****").Length;
            }

            return position;
        }
        public static int FindProfileClassesPosition(string strJava, out int length)
        {
            int position = strJava.IndexOf("// ***** Profile Classes ***** ", StringComparison.CurrentCultureIgnoreCase);
            
            if(position >= 0)
            {
                length = ("// ***** Profile Classes ***** ").Length;
            }
            else
            {
                // A missing marker gives the last character's index with a length of 0, not -1.
                position = strJava.Length - 1;
                length = 0;
            }

            return position;
        }
        public static string AddOverrides(string content, List<string> fieldList)
        {
            foreach (string fieldName in fieldList)
            {
                if (fieldName.Trim().Length > 0)
                {
                    // The lookbehind keeps "subTotal" from matching the field "Total". Whitespace
                    // must come after "=", so "Total == 1" never matches.
                    Regex assignment = new Regex(string.Format("(\\s*)(?<![\\w$])(?<FieldName>{0})(\\s+)(=)(\\s+)", fieldName), RegexOptions.Multiline);

                    if (assignment.Match(content).Success)
                    {
                        // Each matching field puts its own declaration first, so later fields end
                        // up above earlier ones.
                        content = string.Format("var _override_{0};\n", fieldName) + content;
                        content = assignment.Replace(content, "$1 _override_${FieldName} = ");
                    }
                }
            }

            return content;
        }
    }
}
