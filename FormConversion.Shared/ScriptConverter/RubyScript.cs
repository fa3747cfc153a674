/*
 * Cuts a Ruby script held in a MemoryStream into sections by comment markers, and lists the box
 * field names each section mentions. In order, the sections are: the text before "# ***** Profile
 * Classes *****", the profile block up to "# ***** Field Data *****", the field data up to "#
 * ***** Calculations *****", and the calculations, which run to the end with an end-of-dataflow
 * marker expected inside them. Public methods decode the stream, locate markers through the
 * Find*Position helpers, slice a substring and drop "\r". Private scanners then split on "\n" and
 * regex-match names such as box3_12. No state is shared except the two static utility properties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using FormConversion.Shared.Contracts;

namespace FormConversion.Shared.ScriptConverter
{
    /// <summary>
    /// Every member is static and works only on what is passed in. The stream is decoded again on
    /// each call, and MemoryStream.ToArray reads the whole buffer whatever the Position is, so one
    /// stream can be handed to several methods in any order without rewinding.
    /// </summary>
    public static class RubyScript
    {
        /// <summary>
        /// AnsiToUtf8 needs code page 1252, which .NET offers only once this provider is registered.
        /// </summary>
        static RubyScript()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// Most methods log through this property without a null check, so it must be assigned
        /// before the first such call or those methods throw NullReferenceException.
        /// </summary>
        public static ILoggerUtility LoggerUtility { get; set; }
        /// <summary>
        /// Receives a notification for every log message. Like LoggerUtility, it must be set before
        /// use, and on an exception both receive the report before the rethrow.
        /// </summary>
        public static INotificationUtility NotificationUtility { get; set; }

        /// <summary>
        /// Returns the text from the Field Data marker, included, up to but not including the
        /// Calculations marker, with "\r" removed. For "# ***** Field Data *****\r\nx = 1\r\n#
        /// ***** Calculations *****" it returns "# ***** Field Data *****\nx = 1\n". A null stream
        /// yields an empty string.
        /// </summary>
        public static string GetFieldDataCode(MemoryStream memstreamRb)
        {
            var result = string.Empty;

            LoggerUtility.LogInfo("Starting RubyScript.GetFieldDataCode()");
            NotificationUtility.NotifyInfo("Starting RubyScript.GetFieldDataCode()");

            try
            {
                if (memstreamRb != null)
                {
                    var strRuby = AnsiToUtf8(memstreamRb);
                    int length;
                    // The returned index points at the '#' of the marker and the slice starts
                    // there, so the marker line is part of the result; the out length is not
                    // needed for that.
                    var startIndex = FindFieldDataPosition(strRuby, out length);
                    var endIndex = FindCalculationsPosition(strRuby);
                    // A missing marker, or a Calculations marker at or before the Field Data
                    // marker, leaves the result empty.
                    if (startIndex >= 0 && endIndex > startIndex)
                    {
                        // The length is the distance between the two markers, so the slice stops
                        // just before the Calculations marker's '#'.
                        result = strRuby.Substring(startIndex, endIndex - startIndex);
                    }

                    // The "\r" removal only runs when the slice holds some non-whitespace text; a
                    // slice of blanks is returned as it is.
                    if (result.Trim().Length > 0)
                    {
                        // Dropping every carriage return turns CRLF line ends into LF, so lines
                        // later split on "\n" carry no trailing "\r" into the regex matches.
                        result = result.Replace("\r", string.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(GetFieldDataCode));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(GetFieldDataCode));
                // throw; rethrows the same exception with its original stack after it has been
                // logged and notified. Every try block in this class ends this way, so callers
                // still see the failure.
                throw;
            }
            // The debug message carries the whole slice, which can be the full section text.
            LoggerUtility.LogDebug("Result = {0}", result);
            NotificationUtility.NotifyDebug("Result = {0}", result);
            LoggerUtility.LogInfo("Ending RubyScript.GetFieldDataCode()");
            NotificationUtility.NotifyInfo("Ending RubyScript.GetFieldDataCode()");

            return result;
        }

        /// <summary>
        /// Returns the profile block with "\r" removed. This method has no catch block, so an
        /// exception from decoding or slicing reaches the caller without the log-and-notify step
        /// the other methods add.
        /// </summary>
        public static string GetProfileCode(MemoryStream memstreamRb)
        {
            var result = string.Empty;

            LoggerUtility.LogInfo("Starting RubyScript.GetProfileCode()");
            NotificationUtility.NotifyInfo("Starting RubyScript.GetProfileCode()");

            if (memstreamRb != null)
            {
                var strRuby = AnsiToUtf8(memstreamRb);
                // The profile block runs from the Profile Classes marker, included, to the Field
                // Data marker. If either is missing, or the Field Data marker comes first, the
                // result is empty.
                var startIndex = FindProfileClassesPosition(strRuby);
                if (startIndex >= 0)
                {
                    int length;
                    var endIndex = FindFieldDataPosition(strRuby, out length);
                    if (endIndex >= startIndex)
                    {
                        if (startIndex != endIndex)
                        {
                            result = strRuby.Substring(startIndex, endIndex - startIndex);
                        }

                        if (result.Trim().Length > 0)
                        {
                            result = result.Replace("\r", string.Empty);
                        }
                    }
                }
            }
            LoggerUtility.LogDebug("Result = {0}", result);
            NotificationUtility.NotifyDebug("Result = {0}", result);
            LoggerUtility.LogInfo("Ending RubyScript.GetProfileCode()");
            NotificationUtility.NotifyInfo("Ending RubyScript.GetProfileCode()");

            return result;
        }

        /// <summary>
        /// Returns everything before the Profile Classes marker, with "\r" removed. If the marker
        /// is missing the result is empty rather than the whole script, and a marker at index 0
        /// also gives an empty slice.
        /// </summary>
        public static string GetCodeFixesCode(MemoryStream memstreamRb)
        {
            var result = string.Empty;

            LoggerUtility.LogInfo("Starting RubyScript.GetCodeFixesCode()");
            NotificationUtility.NotifyInfo("Starting RubyScript.GetCodeFixesCode()");

            try
            {
                if (memstreamRb != null)
                {
                    var strRuby = AnsiToUtf8(memstreamRb);
                    var profilePosition = FindProfileClassesPosition(strRuby);
                    if (profilePosition >= 0)
                    {
                        // The length equals the marker's index, so the marker line itself is not
                        // included.
                        result = strRuby.Substring(0, profilePosition);
                        if (result.Trim().Length > 0)
                        {
                            result = result.Replace("\r", string.Empty);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(GetCodeFixesCode));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(GetCodeFixesCode));
                throw;
            }
            LoggerUtility.LogDebug("Result = {0}", result);
            NotificationUtility.NotifyDebug("Result = {0}", result);
            LoggerUtility.LogInfo("Ending RubyScript.GetCodeFixesCode()");
            NotificationUtility.NotifyInfo("Ending RubyScript.GetCodeFixesCode()");

            return result;
        }

        /// <summary>
        /// Returns the text from the Calculations marker, included, to the end of the script.
        /// Several scanners below read only this slice, so without the marker they all see no lines
        /// and return empty lists.
        /// </summary>
        public static string GetCalculationsCode(MemoryStream memstreamRb)
        {
            var result = string.Empty;

            LoggerUtility.LogInfo("Starting RubyScript.GetCalculationsCode()");
            NotificationUtility.NotifyInfo("Starting RubyScript.GetCalculationsCode()");

            try
            {
                if (memstreamRb != null)
                {
                    var strRuby = AnsiToUtf8(memstreamRb);
                    var startIndex = FindCalculationsPosition(strRuby);
                    if (startIndex >= 0)
                    {
                        var endIndex = strRuby.Length;
                        if (startIndex != endIndex)
                        {
                            result = strRuby.Substring(startIndex, endIndex - startIndex);
                        }

                        if (result.Trim().Length > 0)
                        {
                            result = result.Replace("\r", string.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(GetCalculationsCode));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(GetCalculationsCode));
                throw;
            }
            LoggerUtility.LogDebug("Result = {0}", result);
            NotificationUtility.NotifyDebug("Result = {0}", result);
            LoggerUtility.LogInfo("Ending RubyScript.GetCalculationsCode()");
            NotificationUtility.NotifyInfo("Ending RubyScript.GetCalculationsCode()");

            return result;
        }

        /// <summary>
        /// Joins two scans. The first collects every box name mentioned between the Calculations
        /// marker and the end-of-dataflow marker. The second adds the boxes after the
        /// end-of-dataflow marker whose assignment looks like text. A null stream yields an empty
        /// list, because both slicing helpers return empty strings.
        /// </summary>
        public static List<string> FindTextFields(MemoryStream memRuby)
        {
            var result = new List<string>();

            LoggerUtility.LogInfo("Starting RubyScript.FindTextFields()");
            NotificationUtility.NotifyInfo("Starting RubyScript.FindTextFields()");

            try
            {
                    result = FindTextFields(GetCalculationToEndOfDataFlowCode(memRuby));
                    // The second call copies the first list and appends only names it lacks, so
                    // earlier entries keep their order and are not repeated.
                    result = FindCalculatedTextFields(GetEndOfDataFlowCode(memRuby), result);
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(FindTextFields));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(FindTextFields));
                throw;
            }

            LoggerUtility.LogInfo("Ending RubyScript.FindTextFields()");
            NotificationUtility.NotifyInfo("Ending RubyScript.FindTextFields()");

            return result;
        }

        /// <summary>
        /// Lists, in first-seen order and without repeats, every box assigned with '=' at the start
        /// of a line in the calculations section.
        /// </summary>
        public static List<string> FindCalculatedFields(MemoryStream memRuby)
        {
            var result = new List<string>();

            LoggerUtility.LogInfo("Starting RubyScript.FindCalculatedFields()");
            NotificationUtility.NotifyInfo("Starting RubyScript.FindCalculatedFields()");

            try
            {

                result = FindCalculatedFields(GetCalculationsCode(memRuby));

            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(FindCalculatedFields));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(FindCalculatedFields));
                throw;
            }
            // string.Join flattens the list for the debug message; an empty list logs an empty
            // string.
            LoggerUtility.LogDebug("Result = {0}", string.Join(", ", result.ToArray()));
            NotificationUtility.NotifyDebug("Result = {0}", string.Join(", ", result.ToArray()));
            LoggerUtility.LogInfo("Ending RubyScript.FindCalculatedFields()");
            NotificationUtility.NotifyInfo("Ending RubyScript.FindCalculatedFields()");

            return result;
        }

        /// <summary>
        /// Returns the boxes after the end-of-dataflow marker that appear on a blue_list line or
        /// are used with .to_f, .to_i or check_digit, as decided by the private overload. A missing
        /// marker or a null stream gives an empty list.
        /// </summary>
        public static List<string> FindNumericFields(MemoryStream memRuby)
        {
            var result = new List<string>();

            LoggerUtility.LogInfo("Starting RubyScript.FindNumericFields()");
            NotificationUtility.NotifyInfo("Starting RubyScript.FindNumericFields()");

            try
            {
                    result = FindNumericFields(GetEndOfDataFlowCode(memRuby));
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(FindNumericFields));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(FindNumericFields));
                throw;
            }

            LoggerUtility.LogInfo("Ending RubyScript.FindNumericFields()");
            NotificationUtility.NotifyInfo("Ending RubyScript.FindNumericFields()");

            return result;
        }

        /// <summary>
        /// Returns each distinct box name found after the end-of-dataflow marker, comment lines
        /// included, in first-seen order.
        /// </summary>
        public static List<string> FindEndOfDataflowFields(MemoryStream memRuby)
        {
            var result = new List<string>();

            LoggerUtility.LogInfo("Starting RubyScript.FindEndOfDataflowFields()");
            NotificationUtility.NotifyInfo("Starting RubyScript.FindEndOfDataflowFields()");

            try
            {
                    result = FindEndOfDataflowFields(GetEndOfDataFlowCode(memRuby));
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(FindEndOfDataflowFields));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(FindEndOfDataflowFields));
                throw;
            }

            LoggerUtility.LogInfo("Ending RubyScript.FindEndOfDataflowFields()");
            NotificationUtility.NotifyInfo("Ending RubyScript.FindEndOfDataflowFields()");

            return result;
        }

        /// <summary>
        /// Reads the precision digits from the first line that assigns a format pattern to $CUR, so
        /// "$CUR = '%10.2f'" gives 2. Returns 0 when the stream is null or blank, when no line
        /// matches, or when the captured text does not parse.
        /// </summary>
        public static int FindPrecision(MemoryStream memRuby)
        {
            var result = 0;

            LoggerUtility.LogInfo("Starting RubyScript.FindPrecision()");
            NotificationUtility.NotifyInfo("Starting RubyScript.FindPrecision()");

            try
            {
                if (memRuby != null)
                {
                    // The bytes are decoded as UTF-8 directly and "\r" is left in place, so a CRLF
                    // line still ends in "\r" when it is matched below.
                    var strRuby = Encoding.UTF8.GetString(memRuby.ToArray());
                    if (strRuby.Trim().Length > 0)
                    {
                        // The pattern is anchored at the line start. After '%' it needs one or
                        // more digits, any single character (the '.' is not escaped), the PREC
                        // digits, and at least one letter a to f before the closing quote. A
                        // '%.2f' with no width digits does not match.
                        var precisionRegex = new Regex(@"^\s*(?<Cur>\$CUR)\s*=\s*'\%[0-9]+.(?<PREC>[0-9]+)[a-f]+'");
                        var curList =
                            strRuby.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var line in curList)
                        {
                            var lineMatch = precisionRegex.Match(line);
                            if (lineMatch.Success)
                            {
                                // Replace swaps only the matched span for the PREC group and keeps
                                // the rest of the line. "$CUR = '%10.2f'\r" becomes "2\r", which
                                // Trim reduces to "2". Any other text after the closing quote
                                // stays attached and makes the parse fail.
                                var strPrecision = precisionRegex.Replace(line, "${PREC}").Trim();
                                int precision;
                                if (int.TryParse(strPrecision, out precision))
                                {
                                    result = precision;
                                    break;
                                }
                                // The first matching line decides the result either way: a failed
                                // parse logs an error and stops the scan with the result still 0.
                                LoggerUtility.LogError(@"int.TryParse Failed on : {0}", strPrecision);
                                NotificationUtility.NotifyError(@"int.TryParse Failed on : {0}", strPrecision);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(FindPrecision));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(FindPrecision));
                throw;
            }
            LoggerUtility.LogDebug("Precision = {0}", result);
            NotificationUtility.NotifyDebug("Precision = {0}", result);
            LoggerUtility.LogInfo("Ending RubyScript.FindPrecision()");
            NotificationUtility.NotifyInfo("Ending RubyScript.FindPrecision()");

            return result;
        }

        /// <summary>
        /// Returns one list per bracketed group on each "chk_list = [...]" line of the calculations
        /// section. For chk_list = [["box1_1","box1_2"],["box2_1"]] the result is [[box1_1,
        /// box1_2], [box2_1]]. Several chk_list lines add their groups in line order.
        /// </summary>
        public static List<List<string>> FindCheckListControlFields(MemoryStream memstreamRb)
        {
            var result = new List<List<string>>();

            LoggerUtility.LogInfo("Starting RubyScript.FindCheckListControlFields()");
            NotificationUtility.NotifyInfo("Starting RubyScript.FindCheckListControlFields()");

            try
            {
                if (memstreamRb != null)
                {
                    // TheList is greedy and runs to the last ']' on the line, so the match strips
                    // only the outermost pair of brackets.
                    var regex = new Regex(@"(\s*chk_list\s*=\s*\[)(?<TheList>.*)(\]\s*)");
                    var strCalculations = GetCalculationsCode(memstreamRb);
                    var linesCalculations =
                        strCalculations.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var line in linesCalculations)
                    {
                        var lineMatch = regex.Match(line);
                        if (lineMatch.Success)
                        {
                            var theList = regex.Replace(line, "${TheList}").Trim();
                            // Marking each "],[" boundary with '|' lets Split cut between groups,
                            // while the commas inside a group stay for the later split on ','.
                            var setList = theList.Replace("],[", "]|[").Replace("][","],[").Split(new char[]{'|'}, StringSplitOptions.RemoveEmptyEntries);
                            foreach (var box in setList)
                            {
                                // Brackets and double quotes are dropped but spaces are not
                                // trimmed, so ["a", "b"] yields "a" and " b".
                                var box2 = box.Replace("[", string.Empty).Replace("]", string.Empty).Replace("\"", string.Empty);
                                result.Add(new List<string>(box2.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(FindCheckListControlFields));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(FindCheckListControlFields));
                throw;
            }

            LoggerUtility.LogInfo("Ending RubyScript.FindCheckListControlFields()");
            NotificationUtility.NotifyInfo("Ending RubyScript.FindCheckListControlFields()");

            return result;
        }

        /// <summary>
        /// Returns each distinct box assigned from state_list in the calculations section, so "
        /// box4_2 = state_list[1]" gives box4_2.
        /// </summary>
        public static List<string> FindCheckListControlHiddenFields(MemoryStream memstreamRb)
        {
            var result = new List<string>();

            LoggerUtility.LogInfo("Starting RubyScript.FindCheckListControlHiddenFields()");
            NotificationUtility.NotifyInfo("Starting RubyScript.FindCheckListControlHiddenFields()");

            try
            {
                if (memstreamRb != null)
                {
                    var regex = new Regex(@"\s*(?<Box>box[1-9][0-9]*_[0-9]+)\s*=\s*state_list.*$");
                    var strCalculations = GetCalculationsCode(memstreamRb);
                    var linesCalculations =
                        strCalculations.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var line in linesCalculations)
                    {
                        var lineMatch = regex.Match(line);
                        if (lineMatch.Success)
                        {
                            // Replace keeps any text before the match, so only a line where the
                            // box is the first non-blank text yields a bare name. The Contains
                            // check below keeps the list free of repeats in first-seen order.
                            var strResult = regex.Replace(line, "${Box}");
                            if (!result.Contains(strResult))
                            {
                                result.Add(strResult);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(FindCheckListControlHiddenFields));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(FindCheckListControlHiddenFields));
                throw;
            }

            LoggerUtility.LogInfo("Ending RubyScript.FindCheckListControlHiddenFields()");
            NotificationUtility.NotifyInfo("Ending RubyScript.FindCheckListControlHiddenFields()");

            return result;
        }

        /// <summary>
        /// Decodes the whole buffer as code page 1252 and re-encodes it through UTF-8 bytes. This
        /// gives the same string as decoding with 1252 directly. Encoding.GetEncoding uses
        /// replacement fallbacks, so odd bytes do not throw. A null stream throws, which is why the
        /// callers shown test for null first.
        /// </summary>
        public static string AnsiToUtf8(MemoryStream memstreamRb)
        {
            var ansi = Encoding.GetEncoding(1252);
            var ansiBytes = memstreamRb.ToArray();
            var utf8Bytes = Encoding.Convert(ansi, Encoding.UTF8, ansiBytes);
            return Encoding.UTF8.GetString(utf8Bytes);
        }

        /// <summary>
        /// Returns the class names built with .new in the calculations section that pass
        /// IsValidProfileClassName, in line order with repeats kept. For "ind = Individual.new" the
        /// name is Individual. A null stream gives an empty list, because GetCalculationsCode
        /// returns an empty string for it.
        /// </summary>
        public static List<string> GetProfileClassNames(MemoryStream memstreamRb)
        {
            var result = new List<string>();

            LoggerUtility.LogInfo("Starting RubyScript.GetProfileClassNames()");
            NotificationUtility.NotifyInfo("Starting RubyScript.GetProfileClassNames()");

            try
            {
                var profileRegex = new Regex(@"(?<Variable>.*)\s*(?<Equal>=)\s*(?<ClassName>[a-zA-Z0-9]+)(?<NewCall>\.new)");
                var strCalculations = GetCalculationsCode(memstreamRb);
                var linesCalculations = strCalculations.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var line in linesCalculations)
                {
                    var lineMatch = profileRegex.Match(line);
                    if (lineMatch.Success)
                    {
                        // Replace swaps the matched span for the ClassName group, and Trim removes
                        // surrounding blanks before the case-insensitive name check.
                        var strClassName = profileRegex.Replace(line, "${ClassName}").Trim();
                        if (IsValidProfileClassName(strClassName))
                        {
                            result.Add(strClassName);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(GetProfileClassNames));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(GetProfileClassNames));
                throw;
            }

            LoggerUtility.LogInfo("Ending RubyScript.GetProfileClassNames()");
            NotificationUtility.NotifyInfo("Ending RubyScript.GetProfileClassNames()");

            return result;
        }

        /// <summary>
        /// Returns the index of the first "# ***** Calculations *****", using a culture-aware,
        /// case-insensitive comparison, or -1. The index points at the '#', so slices that start
        /// here keep the marker line.
        /// </summary>
        public static int FindCalculationsPosition(string strRuby)
        {
            return strRuby.IndexOf("# ***** Calculations *****", StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Returns the marker's index, or -1 when it is missing. length is set to 24, the marker's
        /// character count, when the marker is found, and stays 0 otherwise.
        /// </summary>
        public static int FindFieldDataPosition(string strRuby, out int length)
        {
            length = 0;
            var startIndex = strRuby.IndexOf("# ***** Field Data *****", StringComparison.CurrentCultureIgnoreCase);
            if (startIndex >= 0)
            {
                length = 24;
            }
            return startIndex;
        }

        /// <summary>
        /// Adds the prefix _override_ to each listed field's assignments, one field at a time over
        /// the whole content. For "  box1_2 = 5" and field box1_2 the line becomes "
        /// _override_box1_2 = 5": the captured leading blanks plus one extra space. Blank names are
        /// skipped, and an assignment changes only when whitespace stands on both sides of '='.
        /// </summary>
        public static string AddOverrides(string content, List<string> fieldList)
        {
            LoggerUtility.LogInfo("Starting RubyScript.AddOverrides()");
            NotificationUtility.NotifyInfo("Starting RubyScript.AddOverrides()");
            try
            {
                foreach (var fldText in fieldList)
                {
                    if (fldText.Trim().Length > 0)
                    {
                        // The field text goes into the pattern as is, so it is read as regex
                        // syntax. A name listed twice is applied twice: since \s* may match
                        // nothing, the second pass finds box1_2 inside _override_box1_2 and adds
                        // the prefix again.
                        var regex = new Regex(@"(\s*)(?<FieldName>" + fldText + @")(\s+)(=)(\s+)");
                        if (regex.Match(content).Success)
                        {
                            content = regex.Replace(content, @"$1 _override_${FieldName} = ");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(AddOverrides));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(AddOverrides));
                throw;
            }

            LoggerUtility.LogInfo("Ending RubyScript.AddOverrides()");
            NotificationUtility.NotifyInfo("Ending RubyScript.AddOverrides()");

            return content;
        }

        /// <summary>
        /// Returns true when "NO CALCS" appears nowhere in the script and at least one line from
        /// the end-of-dataflow marker onward does not start with '#'. Every marker begins with '#',
        /// so the marker line never counts. A null stream, a missing marker, or only comment lines
        /// after it give false.
        /// </summary>
        public static bool CheckForCalculations(MemoryStream memstreamRb)
        {
            var result = false;

            LoggerUtility.LogInfo("Starting RubyScript.CheckForCalculations()");
            NotificationUtility.NotifyInfo("Starting RubyScript.CheckForCalculations()");

            try
            {
                if (memstreamRb != null)
                {
                    var strRuby = Encoding.UTF8.GetString(memstreamRb.ToArray());
                    // The search is case-insensitive and covers the whole script, so "no calcs"
                    // inside any comment or string also makes the answer false.
                    var noCalcIndex = strRuby.IndexOf("NO CALCS", StringComparison.CurrentCultureIgnoreCase);
                    if (noCalcIndex < 0)
                    {
                        // Only the text from the end-of-dataflow marker onward is examined; code
                        // above it has no effect on the answer.
                        int startingPointIndex = FindEndOfDataflowPosition(strRuby);

                        if (startingPointIndex >= 0)
                        {
                            var endOfData = strRuby.Substring(startingPointIndex);
                            var lines = endOfData.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (var line in lines)
                            {
                                if (!line.Trim().StartsWith("#"))
                                {
                                    result = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(CheckForCalculations));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(CheckForCalculations));
                throw;
            }
            LoggerUtility.LogInfo("Ending RubyScript.CheckForCalculations()");
            NotificationUtility.NotifyInfo("Ending RubyScript.CheckForCalculations()");

            return result;
        }

        /// <summary>
        /// True when any end-of-dataflow marker occurs anywhere in the line, not only at its start.
        /// It logs through FindEndOfDataflowPosition, so both utility properties must be set.
        /// </summary>
        public static bool IsEndOfDataflowLine(string line)
        {
            var pos = FindEndOfDataflowPosition(line);
            return pos >= 0;
        }

        /// <summary>
        /// Leading blanks are ignored, so an indented '#' line counts as a comment, while a code
        /// line with a trailing '#' comment does not.
        /// </summary>
        public static bool IsCommentLine(string line)
        {
            return line.Trim().StartsWith("#");
        }

        /// <summary>
        /// Splits a line at its end-of-dataflow marker into the text before it and the marker
        /// onward. For "x = 1 # End of Dataflow" (marker at 6) it returns "x = 1" and "# End of
        /// Dataflow". The first part stops at pos - 1, which drops the one character just before
        /// the marker. A marker at index 0, or no marker, gives an empty list.
        /// </summary>
        public static List<string> SplitEndOfDataflowLine(string line)
        {
            var result = new List<string>();

            LoggerUtility.LogInfo("Starting RubyScript.SplitEndOfDataflowLine()");
            NotificationUtility.NotifyInfo("Starting RubyScript.SplitEndOfDataflowLine()");

            try
            {
                var pos = FindEndOfDataflowPosition(line);
                if (pos > 0)
                {
                    result.Add(line.Substring(0, pos - 1));
                    result.Add(line.Substring(pos, line.Length - pos));
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(SplitEndOfDataflowLine));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(SplitEndOfDataflowLine));
                throw;
            }

            LoggerUtility.LogInfo("Ending RubyScript.SplitEndOfDataflowLine()");
            NotificationUtility.NotifyInfo("Ending RubyScript.SplitEndOfDataflowLine()");

            return result;
        }

        /// <summary>
        /// Uses the same culture-aware, case-insensitive search as the other marker finders, and
        /// returns -1 when the marker is missing.
        /// </summary>
        public static int FindProfileClassesPosition(string strRuby)
        {
            return strRuby.IndexOf("# ***** Profile Classes *****", StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Lists each distinct box or cid name used on non-comment lines of the calculations
        /// section, in first-seen order.
        /// </summary>
        public static List<string> FindFields(MemoryStream memstreamRb)
        {
            var result = new List<string>();

            LoggerUtility.LogInfo("Starting RubyScript.FindFields()");
            NotificationUtility.NotifyInfo("Starting RubyScript.FindFields()");

            try
            {
                result = FindFieldNames(GetCalculationsCode(memstreamRb));
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(FindFields));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(FindFields));
                throw;
            }
            LoggerUtility.LogInfo("Ending RubyScript.FindFields()");
            NotificationUtility.NotifyInfo("Ending RubyScript.FindFields()");

            return result;
        }

        /// <summary>
        /// Trims and lowercases before comparing, so Individual and INDIVIDUAL both pass; only the
        /// six listed names are accepted.
        /// </summary>
        private static bool IsValidProfileClassName(string className)
        {
            var result = false;
            className = className.Trim().ToLower();
            if (className == "entity" || className == "individual" || className == "preparer" || className == "fiduciary"
                || className == "fcc" || className == "ixvenor")
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Starts from a copy of textList, treating null as empty, then appends each box whose
        /// assignment looks like text. A line counts when its right side calls .strip or .delete on
        /// a box, calls neither .to_f nor .to_i on a box, and has no "? 0 : 1". It also counts when
        /// it formats with "$CUR % " or a "'%N.Nf' % " pattern. "box5_1 = box2_1.strip" adds
        /// box5_1, while "box5_2 = box2_1.strip + box3_1.to_f" adds nothing.
        /// </summary>
        private static List<string> FindCalculatedTextFields(string strLines, List<string> textList)
        {
            LoggerUtility.LogInfo("Starting RubyScript.FindCalculatedTextFields()");
            NotificationUtility.NotifyInfo("Starting RubyScript.FindCalculatedTextFields()");

            var fieldsList = new List<string>();
            try
            {
                var strippedRegex = new Regex(@"(?<Box>box[1-9][0-9]*_[.0-9]+).strip");
                var deleteRegex = new Regex(@"(?<Box>box[1-9][0-9]*_[.0-9]+).delete");
                var toFloatDateRegex = new Regex(@"(?<Box>box[1-9][0-9]*_[.0-9]+).to_f");
                var toIntDateRegex = new Regex(@"(?<Box>box[1-9][0-9]*_[.0-9]+).to_i");
                // The Box group allows dots after the underscore and need not start the line. The
                // tests below run on the line with the box and its '=' replaced by the right-hand
                // side.
                var calcFldRegex = new Regex(@"(?<Box>box[1-9][0-9]*_[.0-9]+)(\s*(?<Equal>=)\s*)(?<Content>.*)$");
                var ifdboxRegex = new Regex(@"(\?\s*0\s*:\s*1)");
                var dateRegex = new Regex(@"(\$CUR % )(.*)$");
                var toFloatCurrencyRegex = new Regex(@"('%[0-9]+.[0-9]f' % )(.*)$");
                var linesCalculations =
                    strLines.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                if (textList != null)
                {
                    foreach (var fldText in textList)
                    {
                        fieldsList.Add(fldText);
                    }
                }
                foreach (var line in linesCalculations)
                {
                    var lineMatch = calcFldRegex.Match(line);
                    if (lineMatch.Success)
                    {
                        var boxNumber = lineMatch.Groups["Box"].Value;
                        var calcFldLine = calcFldRegex.Replace(line, "${Content}");
                        // The "? 0 : 1" test matches a literal question mark, then 0, a colon and
                        // 1, with any spacing between them.
                        if (((strippedRegex.Match(calcFldLine).Success
                              || deleteRegex.Match(calcFldLine).Success)
                             && !toFloatDateRegex.Match(calcFldLine).Success
                             && !toIntDateRegex.Match(calcFldLine).Success
                             && !ifdboxRegex.Match(calcFldLine).Success)
                            || dateRegex.Match(calcFldLine).Success
                            || toFloatCurrencyRegex.Match(calcFldLine).Success)
                        {
                            if (!fieldsList.Contains(boxNumber))
                            {
                                fieldsList.Add(boxNumber);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(FindCalculatedTextFields));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(FindCalculatedTextFields));
                throw;
            }
            LoggerUtility.LogDebug("FldList = {0}", string.Join(", ", fieldsList.ToArray()));
            NotificationUtility.NotifyDebug("FldList = {0}", string.Join(", ", fieldsList.ToArray()));
            LoggerUtility.LogInfo("Ending RubyScript.FindCalculatedTextFields()");
            NotificationUtility.NotifyInfo("Ending RubyScript.FindCalculatedTextFields()");

            return fieldsList;
        }

        private static List<string> FindCalcControlledFields(string strCalculations)
        {
            LoggerUtility.LogInfo("Starting RubyScript.FindCalcControlledFields()");
            NotificationUtility.NotifyInfo("Starting RubyScript.FindCalcControlledFields()");

            var fieldsList = new List<string>();

            LoggerUtility.LogDebug("FldList = {0}", string.Join(", ", fieldsList.ToArray()));
            NotificationUtility.NotifyDebug("FldList = {0}", string.Join(", ", fieldsList.ToArray()));
            LoggerUtility.LogInfo("Ending RubyScript.FindCalcControlledFields()");
            NotificationUtility.NotifyInfo("Ending RubyScript.FindCalcControlledFields()");

            return fieldsList;
        }

        private static List<string> FindCalculatedFields(string strCalculations)
        {
            LoggerUtility.LogInfo("Starting RubyScript.FindCalculatedFields()");
            NotificationUtility.NotifyInfo("Starting RubyScript.FindCalculatedFields()");
            var fieldsList = new List<string>();
            try
            {
                var calcFldRegex = new Regex(@"^\s*(?<Box>box[1-9][0-9]*_[0-9]+)\s*=\s*(.*)+");
                var linesCalculations =
                    strCalculations.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var line in linesCalculations)
                {
                    var lineMatch = calcFldRegex.Match(line);
                    if (lineMatch.Success)
                    {
                        var boxNumber = calcFldRegex.Replace(line, "${Box}").Trim();
                        if (!fieldsList.Contains(boxNumber))
                        {
                            fieldsList.Add(boxNumber);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(FindCalculatedFields));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(FindCalculatedFields));
                throw;
            }
            LoggerUtility.LogDebug("FldList = {0}", string.Join(", ", fieldsList.ToArray()));
            NotificationUtility.NotifyDebug("FldList = {0}", string.Join(", ", fieldsList.ToArray()));

            LoggerUtility.LogInfo("Ending RubyScript.FindCalculatedFields()");
            NotificationUtility.NotifyInfo("Ending RubyScript.FindCalculatedFields()");

            return fieldsList;
        }

        /// <summary>
        /// Applies two rules to each line. Every box on a line starting with "blue_list =" is
        /// added. A box on a non-comment line used as "box += check_digit(", "box.to_f" or
        /// "box.to_i" is added, unless the same line also assigns that box a "'%...' %" format, in
        /// which case it is removed. So "box1_2 = '%.2f' % box1_2.to_f" leaves box1_2 out.
        /// </summary>
        private static List<string> FindNumericFields(string strEndOfData)
        {
            LoggerUtility.LogInfo("Starting RubyScript.FindNumericFields()");
            NotificationUtility.NotifyInfo("Starting RubyScript.FindNumericFields()");

            var fieldsList = new List<string>();

            try
            {
                var calcFldRegex = new Regex(@"(?<Box>box[1-9][0-9]*_[0-9]+)");
                var linesForCollection = strEndOfData.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var line in linesForCollection)
                {
                    // Trim allows indentation, but the text must read exactly "blue_list =", with
                    // one space before '='.
                    if (line.Trim().StartsWith("blue_list ="))
                    {
                        if (calcFldRegex.IsMatch(line))
                        {
                            foreach (Match match in calcFldRegex.Matches(line))
                            {
                                if (!fieldsList.Contains(match.Value))
                                {
                                    fieldsList.Add(match.Value);
                                }
                            }
                        }
                    }

                    if (calcFldRegex.Match(line).Success)
                    {
                        foreach (Match calcFldMatch in calcFldRegex.Matches(line))
                        {
                            // These patterns are rebuilt for every match. The box name holds only
                            // letters, digits and '_', so it adds no regex syntax, but the '.'
                            // before to_f and to_i matches any character.
                            var checkDigitRegex = new Regex(calcFldMatch.Value + @"\s*\+=\s*check_digit\(");
                            var checkToFloatRegex = new Regex(calcFldMatch.Value + ".to_f");
                            var checkToIntRegex = new Regex(calcFldMatch.Value + ".to_i");
                            var checkNumberPercentDRegex = new Regex(calcFldMatch.Value + @"(\s*)(=)(\s*)('%[0-9fi.]+')(\s*)(%)");
                            if (checkDigitRegex.Match(line).Success
                                || checkToFloatRegex.Match(line).Success
                                || checkToIntRegex.Match(line).Success
                            )
                            {
                                if (!line.Trim().StartsWith("#"))
                                {
                                    if (!checkNumberPercentDRegex.Match(line).Success)
                                    {
                                        if (!fieldsList.Contains(calcFldMatch.Value))
                                        {
                                            fieldsList.Add(calcFldMatch.Value);
                                        }
                                    }
                                    else
                                    {
                                        // The list is shared across all lines, so this removal
                                        // also undoes an add made on an earlier line or by the
                                        // blue_list rule above.
                                        fieldsList.Remove(calcFldMatch.Value);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(FindNumericFields));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(FindNumericFields));
                throw;
            }

            LoggerUtility.LogInfo("Ending RubyScript.FindNumericFields()");
            NotificationUtility.NotifyInfo("Ending RubyScript.FindNumericFields()");

            return fieldsList;
        }

        /// <summary>
        /// Adds every box name found anywhere in the text, comment lines included, once each in
        /// first-seen order. The first digit after "box" must be 1 to 9, so box0_1 is never
        /// collected.
        /// </summary>
        private static List<string> FindEndOfDataflowFields(string strRuby)
        {
            LoggerUtility.LogInfo("Starting RubyScript.FindEndOfDataflowFields()");
            NotificationUtility.NotifyInfo("Starting RubyScript.FindEndOfDataflowFields()");

            var fieldList = new List<string>();
            try
            {
                var calcFldRegex = new Regex(@"(?<Box>box[1-9][0-9]*_[0-9]+)");
                var linesForCollection = strRuby.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var line in linesForCollection)
                {
                    if (calcFldRegex.Match(line).Success)
                    {
                        foreach (Match calcFldMatch in calcFldRegex.Matches(line))
                        {
                            if (!fieldList.Contains(calcFldMatch.Value))
                            {
                                fieldList.Add(calcFldMatch.Value);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(FindEndOfDataflowFields));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(FindEndOfDataflowFields));
                throw;
            }
            LoggerUtility.LogInfo("Ending RubyScript.FindEndOfDataflowFields()");
            NotificationUtility.NotifyInfo("Ending RubyScript.FindEndOfDataflowFields()");

            return fieldList;
        }

        /// <summary>
        /// Lists each distinct box mentioned in the text, comment lines included. An optional
        /// trailing dot is part of the capture, so "box1_2.strip" yields "box1_2.", which Contains
        /// treats as different from "box1_2".
        /// </summary>
        private static List<string> FindTextFields(string strLines)
        {
            LoggerUtility.LogInfo("Starting RubyScript.FindTextFields()");
            NotificationUtility.NotifyInfo("Starting RubyScript.FindTextFields()");

            var fieldList = new List<string>();
            try
            {
                var calcFldRegex = new Regex(@"(?<Box>box[1-9][0-9]*_[0-9]+[.]?)");
                var linesForCollection = strLines.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var line in linesForCollection)
                {
                    if (calcFldRegex.Match(line).Success)
                    {
                        foreach (Match match in calcFldRegex.Matches(line))
                        {
                            var boxGroup = match.Groups["Box"];
                            // Box is not quantified, so each match carries exactly one capture and
                            // the inner loop runs once per match.
                            var boxCaptures = boxGroup.Captures;
                            if (boxCaptures.Count > 0)
                            {
                                for (var cnt = 0; cnt < boxCaptures.Count; cnt++)
                                {
                                    if (!fieldList.Contains(boxCaptures[cnt].Value))
                                    {
                                        fieldList.Add(boxCaptures[cnt].Value);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(FindTextFields));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(FindTextFields));
                throw;
            }
            LoggerUtility.LogDebug("FldList = {0}", string.Join(", ", fieldList.ToArray()));
            NotificationUtility.NotifyDebug("FldList = {0}", string.Join(", ", fieldList.ToArray()));
            LoggerUtility.LogInfo("Ending RubyScript.FindTextFields()");
            NotificationUtility.NotifyInfo("Ending RubyScript.FindTextFields()");

            return fieldList;
        }

        /// <summary>
        /// Returns the text from the Calculations marker, included, to the end-of-dataflow marker,
        /// excluded, with "\r" removed. It is empty when either marker is missing or the
        /// end-of-dataflow marker does not come after the Calculations marker. The end position
        /// follows FindEndOfDataflowPosition's marker order, not the nearest marker.
        /// </summary>
        private static string GetCalculationToEndOfDataFlowCode(MemoryStream memstreamRb)
        {
            var result = string.Empty;

            LoggerUtility.LogInfo("Starting RubyScript.GetCalculationToEndOfDataFlowCode()");
            NotificationUtility.NotifyInfo("Starting RubyScript.GetCalculationToEndOfDataFlowCode()");

            try
            {
                if (memstreamRb != null)
                {
                    var strRuby = AnsiToUtf8(memstreamRb);
                    var startIndex = FindCalculationsPosition(strRuby);
                    if (startIndex >= 0)
                    {
                        var endIndex = FindEndOfDataflowPosition(strRuby);
                        if (startIndex != endIndex && endIndex > startIndex)
                        {
                            result = strRuby.Substring(startIndex, endIndex - startIndex);
                        }

                        if (result.Trim().Length > 0)
                        {
                            result = result.Replace("\r", string.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(GetCalculationToEndOfDataFlowCode));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(GetCalculationToEndOfDataFlowCode));
                throw;
            }
            LoggerUtility.LogDebug("Result = {0}", result);
            NotificationUtility.NotifyDebug("Result = {0}", result);
            LoggerUtility.LogInfo("Ending RubyScript.GetCalculationToEndOfDataFlowCode()");
            NotificationUtility.NotifyInfo("Ending RubyScript.GetCalculationToEndOfDataFlowCode()");

            return result;
        }

        /// <summary>
        /// Returns the text from the end-of-dataflow marker, included, to the end of the script,
        /// with "\r" removed. It is empty when no marker is found or the stream is null.
        /// </summary>
        private static string GetEndOfDataFlowCode(MemoryStream memstreamRb)
        {
            var result = string.Empty;

            LoggerUtility.LogInfo("Starting RubyScript.GetEndOfDataFlowCode()");
            NotificationUtility.NotifyInfo("Starting RubyScript.GetEndOfDataFlowCode()");

            try
            {
                if (memstreamRb != null)
                {
                    var strRuby = AnsiToUtf8(memstreamRb);
                    var startIndex = FindEndOfDataflowPosition(strRuby);
                    if (startIndex >= 0)
                    {
                        var endIndex = strRuby.Length;
                        if (startIndex != endIndex)
                        {
                            result = strRuby.Substring(startIndex, endIndex - startIndex);
                        }

                        if (result.Trim().Length > 0)
                        {
                            result = result.Replace("\r", string.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(GetEndOfDataFlowCode));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(GetEndOfDataFlowCode));
                throw;
            }
            LoggerUtility.LogDebug("Result = {0}", result);
            NotificationUtility.NotifyDebug("Result = {0}", result);
            LoggerUtility.LogInfo("Ending RubyScript.GetEndOfDataFlowCode()");
            NotificationUtility.NotifyInfo("Ending RubyScript.GetEndOfDataFlowCode()");

            return result;
        }

        /// <summary>
        /// Tries the markers in list order and returns the first index found, which is not always
        /// the smallest. If "#End Dataflow" is at 100 and "# End of Dataflow" at 500, the result is
        /// 500, because that marker is tried first. The comparison is case-insensitive.
        /// </summary>
        private static int FindEndOfDataflowPosition(string strRuby)
        {
            var result = -1;
            LoggerUtility.LogInfo("Starting RubyScript.FindEndOfDataflowPosition()");
            NotificationUtility.NotifyInfo("Starting RubyScript.FindEndOfDataflowPosition()");

            try
            {
                foreach (var matchStr in new[]
                {
                    "# End of Dataflow",
                    "#End of Dataflow",
                    "#End Dataflow",
                    "# End Dataflow",
                    "# End of Data Flow",
                    "#Data flow end",
                    "#end dataflow",
                    "#~ End of dataflow",
                    "#No Dataflow",
                    "# No Dataflow"
                })
                {
                    // result is overwritten on each attempt, so it ends as -1 when the loop
                    // finishes without a hit.
                    result = strRuby.IndexOf(matchStr, StringComparison.CurrentCultureIgnoreCase);
                    if (result >= 0)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(FindEndOfDataflowPosition));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(FindEndOfDataflowPosition));
                throw;

            }

            LoggerUtility.LogInfo("Ending RubyScript.FindEndOfDataflowPosition()");
            NotificationUtility.NotifyInfo("Ending RubyScript.FindEndOfDataflowPosition()");
            return result;
        }

        /// <summary>
        /// Lists each distinct box or cid name in lines that do not start with '#' after leading
        /// blanks, in first-seen order. A trailing comment on a code line is still scanned.
        /// </summary>
        private static List<string> FindFieldNames(string strCalculations)
        {
            LoggerUtility.LogInfo("Starting RubyScript.FindFieldNames()");
            NotificationUtility.NotifyInfo("Starting RubyScript.FindFieldNames()");

            var fieldsList = new List<string>();
            try
            {
                // The first digit after the prefix must be 1 to 9, so box0_1 and cid0_1 are not
                // matched, while box10_2 is kept whole.
                var calcFldRegex = new Regex(@"(?<Box>(box|cid)[1-9][0-9]*_[0-9]+)");
                var linesForCollection = strCalculations.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var line in linesForCollection)
                {
                    if (!line.Trim().StartsWith("#"))
                    {
                        if (calcFldRegex.Match(line).Success)
                        {
                            foreach (Match match in calcFldRegex.Matches(line))
                            {
                                if (!fieldsList.Contains(match.Value))
                                {
                                    fieldsList.Add(match.Value);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(RubyScript) + "." + nameof(FindFieldNames));
                NotificationUtility.NotifyException(ex, nameof(RubyScript) + "." + nameof(FindFieldNames));
                throw;
            }
            LoggerUtility.LogInfo("Ending RubyScript.FindFieldNames()");
            NotificationUtility.NotifyInfo("Ending RubyScript.FindFieldNames()");

            return fieldsList;
        }
    }
}
