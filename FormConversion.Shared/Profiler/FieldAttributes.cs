/*
 * Builds the script text for a fieldAttributes object. It holds one attribute entry per
 * FieldEntry, written in list order, with each entry's value, validation, display, precision and
 * font settings as quoted strings. A find function follows that looks entries up by name. The
 * javascriptVersion flag only changes the signature of find: typed for TypeScript when false and
 * untyped when true. find fills a name-keyed lookup table the first time it is called and reuses
 * it on later calls.
 */
using System.Collections.Generic;
using System.Text;

using FormConversion.Shared.Profiles;

namespace FormConversion.Shared.Profiler
{
    public static class FieldAttributes
    {
        public static string GenerateFieldAttributesArray(List<FieldEntry> fields, bool javascriptVersion = false)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine();
            sb.AppendLine("            // attribute values for form fields");
            sb.AppendLine("            var fieldAttributes = {");
            sb.AppendLine("               lookup: SFForms.Attribute[1] = null,");
            // The field count goes into the generated array type, so with three fields this line
            // reads attributes: SFForms.Attribute[3] = [.
            sb.AppendLine(string.Format("               attributes: SFForms.Attribute[{0}] = [", fields.Count));

            // Each entry becomes one line ending in a comma, the last entry included; an empty
            // list gives an empty array.
            foreach (FieldEntry entry in fields)
            {
                sb.Append("                  { ");
                sb.Append("name:'" + entry.Name + "', ");
                sb.Append(string.Format("fieldType:'{0}', ", entry.FieldType));
                // A null Data value becomes an empty string. Backslashes, apostrophes and the line
                // breaks that join multi-line Data are escaped, so the value stays one script string.
                sb.Append("initialValue:'" + LiteralBuilder.Escape(entry.Data, false) + "', ");
                sb.Append(string.Format("calculated: '{0}', ", entry.CalculatedField));
                sb.Append(string.Format("required: '{0}', ", entry.Required));
                // Newlines become spaces and apostrophes become &apos;, so the description stays a
                // one-line, single-quoted script string.
                sb.Append("description:'" + entry.Description.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Replace("'", "&apos;") + "', ");
                // A page number of zero is written as an empty string and any other as its digits,
                // so 4 becomes '4'.
                sb.Append("instructionPage: '" + (entry.InstructionPageNumber == 0 ? string.Empty : entry.InstructionPageNumber.ToString()) + "', ");

                // Only the initial value, the regex and the description get apostrophe escaping; the
                // other values are written as they stand.
                sb.Append("regex:'" + EscapeSpecialCharacters(entry.Regex) + "', ");
                // These values are joined by string concatenation, so a null one becomes an empty
                // quoted string.
                sb.Append("mask:'" + entry.RegexMask + "', ");
                sb.Append("justification:'" + entry.DisplayInfo.Justification + "', ");
                sb.Append("link:'" + entry.DisplayInfo.Link + "', ");
                sb.Append("insertCommas:'" + entry.DisplayInfo.InsertCommas + "', ");
                sb.Append("negativesInParenthesis:'" + entry.DisplayInfo.NegativesInParenthesis + "', ");
                sb.Append("verticalAlignment:'" + entry.DisplayInfo.VerticalAlignment + "', ");
                sb.Append(string.Format("multiline:'{0}', ", entry.DisplayInfo.MultiLine));
                sb.Append(string.Format("visible:'{0}', ", entry.DisplayInfo.Visible));
                sb.Append(string.Format("editable:'{0}', ", entry.DisplayInfo.Editable));

                sb.Append(string.Format("precisionType:'{0}', ", entry.PrecisionInformation.Type));
                sb.Append("precisionPrecision:'" + entry.PrecisionInformation.Precision + "', ");
                sb.Append("precisionWidth:'" + entry.PrecisionInformation.Width + "', ");

                sb.Append("fontName:'" + entry.DisplayInfo.FontInfo.Name + "', ");
                sb.Append("fontStyle:'" + entry.DisplayInfo.FontInfo.Style + "', ");
                sb.Append("fontCase:'" + entry.DisplayInfo.FontInfo.FontCase + "', ");
                sb.Append(string.Format("fontLocked:'{0}', ", entry.DisplayInfo.FontInfo.Locked));
                sb.Append(string.Format("fontSize:'{0}'", entry.DisplayInfo.FontInfo.Size));

                sb.AppendLine("},");
            }

            sb.AppendLine("               ],");
            sb.AppendLine();

            // Only the two opening lines of find differ between the versions; the body below is
            // shared.
            if (javascriptVersion)
            {
                sb.AppendLine("               find: function (id) {");
                sb.AppendLine("                  var result = null;");
            }
            else
            {
                sb.AppendLine("               find: function (id: string): SFForms.Attribute {");
                sb.AppendLine("                  var result: SFForms.Attribute = null;");
            }

            // The lookup is built once, on the first find call, and maps each name to its entry;
            // if two entries share a name, the later one wins.
            sb.AppendLine("                  if (this.attributes !== null) {");
            sb.AppendLine("                     if (this.lookup === null) {");
            sb.AppendLine("                        this.lookup = {};");
            sb.AppendLine("                        for (var i = 0; i < this.attributes.length; i++) {");
            sb.AppendLine("                           this.lookup[this.attributes[i].name] = this.attributes[i];");
            sb.AppendLine("                        }");
            sb.AppendLine("                     }");
            sb.AppendLine("                  }");
            sb.AppendLine();
            // An unknown id returns null instead of undefined.
            sb.AppendLine("                  result = this.lookup[id] === undefined ? null : this.lookup[id];");
            sb.AppendLine("                  return result;");
            sb.AppendLine("               }");
            sb.AppendLine("            };");
            sb.AppendLine();

            // The text starts with a blank line and ends with one after the closing brace of the
            // object.
            return sb.ToString();
        }

        /// <summary>
        /// Escape apostrophes in a regex so it can sit inside a quoted script string.
        /// </summary>
        private static string EscapeSpecialCharacters(string regex)
        {
            // A null or empty regex is returned unchanged, and the caller's concatenation turns a
            // null into an empty regex:'' value.
            string result = regex;

            if (!string.IsNullOrEmpty(regex))
            {
                result = result.Replace("'", "&apos;");
            }

            return result;
        }
    }
}
