/*
 * Converts pieces of a block-structured script, written with forms such as times do |i|,
 * case/when, #{...} interpolation and end, into JavaScript text that stores form values through
 * SFForms.StorageManager.setValue(formInstanceId, ...). Several methods take the remaining input
 * as a LinkedList<string> and inspect or consume lines from its front. Those that generate code
 * append lines ending in "\n" to outLines and record declared names in ScriptVariables, so each
 * var is emitted once. Block extraction counts lines that open an if or case against lines that
 * start with end. Regex back-references $1 to $9 become myMatches[n] or match[n]. Each method with
 * a try block logs a start message to both the logger and notifications, and on failure logs the
 * exception and rethrows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using FormConversion.Shared;
using FormConversion.Shared.Contracts;
using FormConversion.Shared.ScriptConverter;

namespace FormConversion.Converter.Scripts
{
    public static partial class BlockConverter
    {
        #region Call Root Methods

        /// <summary>
        /// Looks at the first three lines. When the first trimmed line is exactly "else" and the
        /// third is exactly "end", the first two become one line "else &lt;then&gt;" at the front,
        /// with the "end" line left behind it. Otherwise the two removed lines go back trimmed, in
        /// their original order. For example "else", "  x = 1", "end" becomes "else x = 1", "end".
        /// With fewer than three lines, First is null, so the resulting exception is logged and
        /// rethrown.
        /// </summary>
        private static string CheckForCaseElsePattern(LinkedList<string> lines)
        {
            // Each step is reported twice, to the log and as a notification. The Ending pair is
            // skipped when an exception escapes, because the catch rethrows.
            LoggerUtility.LogInfo("Starting BlockConverter.CheckForCaseElsePattern()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.CheckForCaseElsePattern()");

            string result;

            try
            {
                var else0 = lines.First.Value.Trim();
                lines.RemoveFirst();
                var then = lines.First.Value.Trim();

                lines.RemoveFirst();
                var end = lines.First.Value.Trim();

                if (else0 == "else" && end == "end")
                {
                    lines.AddFirst(else0 + " " + then);
                }
                else
                {
                    lines.AddFirst(then);
                    // AddFirst pushes to the front, so then is added before else0 to leave else0
                    // first again.
                    lines.AddFirst(else0);
                }

                // The result is whichever line is now at the front: the merged else line, or the
                // restored else0.
                result = lines.First.Value;
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, $"{nameof(BlockConverter)}.{nameof(CheckForCaseElsePattern)}");
                NotificationUtility.NotifyException(ex, $"{nameof(BlockConverter)}.{nameof(CheckForCaseElsePattern)}");

                // throw; rethrows the same exception with its stack trace, after the method name
                // has been logged as the place it passed through.
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.CheckForCaseElsePattern()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.CheckForCaseElsePattern()");

            return result;
        }

        /// <summary>
        /// Tests two fixed loop shapes against the first line only. On a match it consumes that
        /// line, appends an equivalent JavaScript for loop to outLines and returns true. Otherwise
        /// both lists stay unchanged and it returns false.
        /// </summary>
        private static bool Check_DoLoopWithBoxSubstitution(LinkedList<string> lines,
            LinkedList<string> outLines, ScriptVariables variableNames)
        {
            bool wasDoLoopPatternFound = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_DoLoopWithBoxSubstitution()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DoLoopWithBoxSubstitution()");

            try
            {
                // Matches a loop over tmp whose box number depends on its length. For example,
                // tmp.length.times do |i| print "box3_#{(tmp.length < 9 ? 10 : 20) + i}", tmp[i,1]
                // end gives PageNumber 3, Limiter 9, Field1 10 and Field2 20. The character read
                // may also be written tmp.toString().substr(i,1).
                var reg1 = new Regex(@"^(\s*)(tmp.length.times do \|i\| print ""box)(?<PageNumber>[0-9]+)(_#{\(tmp.length \< )(?<Limiter>[0-9]+)( \? )(?<Field1>[0-9]+)( : )(?<Field2>[0-9]+)(\))( \+ i}"", )((tmp\[i,1\]|tmp.toString\(\).substr\(i,1\)) end)(\s*)$");
                // Matches a loop over a myMatches entry with a fixed start field. For example,
                // myMatches[2].length.times do |i| print "box4_" + (5+i) + "", myMatches[2][i,1]
                // end gives MatchesVariable myMatches[2], PageNumber 4, Field 5 and MatchesValue
                // myMatches[2]. The loop bound and the value read are captured separately, so they
                // may name different entries.
                var reg2 = new Regex(@"^(\s*)((?<MatchesVariable>myMatches\[[1-9]\]).length.times do \|i\| print ""box)(?<PageNumber>[0-9]+)(_"")( \+ )(\((?<Field>[0-9]+)\+i\))( \+ )(\"""", )((?<MatchesValue>myMatches\[[0-9]\])(\[i,1\]|.toString\(\).substr\(i,1\)) end)(\s*)$");

                // Null arguments or an empty list count as no match: the method returns false
                // rather than failing. variableNames is only null-checked here.
                if (lines != null && outLines != null && variableNames != null && lines.Any())
                {
                    var line1 = lines.First.Value;
                    if (reg1.Match(line1).Success)
                    {
                        // Both patterns are anchored with ^ and $ and span the whole line, so
                        // replacing the line with one group reference yields just that group's
                        // text, "3" in the example above.
                        var pageNumber = reg1.Replace(line1, "${PageNumber}");
                        var limiter = reg1.Replace(line1, "${Limiter}");
                        var field1 = reg1.Replace(line1, "${Field1}");
                        var field2 = reg1.Replace(line1, "${Field2}");

                        lines.RemoveFirst();

                        // For the reg1 example this emits a loop that writes the i-th character of
                        // tmp into 'box3_' + (10 + i) while tmp.length < 9, and into 'box3_' + (20
                        // + i) otherwise.
                        outLines.AddLast("for (var i = 0; i < tmp.length; i++) {\n");
                        outLines.AddLast($"   if (tmp.length < {limiter}) {{\n");
                        outLines.AddLast($"      SFForms.StorageManager.setValue(formInstanceId, 'box{pageNumber}_' + ({field1} + i).toString(), tmp.substring(i, i+1));\n");
                        outLines.AddLast("   } else {\n");
                        outLines.AddLast($"      SFForms.StorageManager.setValue(formInstanceId, 'box{pageNumber}_' + ({field2} + i).toString(), tmp.substring(i, i+1));\n");
                        outLines.AddLast("   }\n");
                        outLines.AddLast("}\n");

                        wasDoLoopPatternFound = true;
                    }

                    else if (reg2.Match(line1).Success)
                    {
                        var pageNumber = reg2.Replace(line1, "${PageNumber}");
                        var field = reg2.Replace(line1, "${Field}");
                        var matchesVariable = reg2.Replace(line1, "${MatchesVariable}");
                        var matchesValue = reg2.Replace(line1, "${MatchesValue}");

                        lines.RemoveFirst();

                        // For the reg2 example this yields for (var i = 0; i <
                        // myMatches[2].length; i++), with one setValue per character into 'box4_'
                        // + (5 + i).
                        outLines.AddLast($"for (var i = 0; i < {matchesVariable}.length; i++) {{\n");
                        outLines.AddLast($"   SFForms.StorageManager.setValue(formInstanceId, 'box{pageNumber}_' + ({field} + i).toString(), {matchesValue}.substring(i, i+1));\n");
                        outLines.AddLast("}\n");

                        wasDoLoopPatternFound = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex,
                    $"{nameof(BlockConverter)}.{nameof(Check_DoLoopWithBoxSubstitution)}");
                NotificationUtility.NotifyException(ex,
                    $"{nameof(BlockConverter)}.{nameof(Check_DoLoopWithBoxSubstitution)}");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_DoLoopWithBoxSubstitution()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DoLoopWithBoxSubstitution()");

            return wasDoLoopPatternFound;
        }

        /// <summary>
        /// When the first line has the shape name = text + case condition, this consumes it and
        /// keeps consuming until a line whose trimmed text starts with "end". It returns a new
        /// list: "case", then each when/else line prefixed by a tab, then "end". The assigned name,
        /// the text before + and the condition are not carried into the result, and other lines
        /// inside the block are removed and dropped. If the first line does not match, lines is
        /// untouched and the list is empty.
        /// </summary>
        private static LinkedList<string> GetCaseBlockFromAssign(LinkedList<string> lines)
        {
            var caseBlock = new LinkedList<string>();

            LoggerUtility.LogInfo("Starting BlockConverter.GetCaseBlockFromAssign()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GetCaseBlockFromAssign()");

            try
            {
                // For example, "  label = prefix + case kind" gives AssignVariable label, Content1
                // "prefix " and Condition kind. Content1 is lazy but must end in whitespace, and
                // AssignVariable accepts letters only, so a name containing a digit or underscore
                // does not match.
                var caseFromAssignReg = new Regex(@"^(\s*)(?<AssignVariable>[a-zA-Z]+)(\s*)(=)(\s*)(?<Content1>.*?\s)(\s*)(\+)(\s*)(case)(\s*)(?<Condition>.*?[^\s])(\s*)$");

                if (lines != null && lines.Any())
                {
                    var line = lines.First.Value;

                    if (caseFromAssignReg.Match(line).Success)
                    {
                        lines.RemoveFirst();

                        caseBlock.AddLast("case");

                        var caseEnd = false;

                        // The loop stops only on a line starting with "end". If the list runs out
                        // first, lines.First is null and the resulting exception is logged and
                        // rethrown. "when " and "else " need a trailing space to be kept.
                        while (!caseEnd)
                        {
                            line = lines.First.Value;

                            if (line.Trim().StartsWith("when ") || line.Trim().StartsWith("else "))
                            {
                                // The original line keeps its own indentation after the added tab.
                                caseBlock.AddLast("\t" + line);
                            }
                            else if (line.Trim().StartsWith("end"))
                            {
                                caseBlock.AddLast("end");
                                caseEnd = true;
                            }

                            lines.RemoveFirst();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex,
                    $"{nameof(BlockConverter)}.{nameof(GetCaseBlockFromAssign)}");
                NotificationUtility.NotifyException(ex,
                    $"{nameof(BlockConverter)}.{nameof(GetCaseBlockFromAssign)}");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.GetCaseBlockFromAssign()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GetCaseBlockFromAssign()");

            return caseBlock;
        }

        /// <summary>
        /// Rewrites a first line of the form print 'entity', value if condition into a guarded
        /// setValue call in place of that line; any other first line is left as it is. For example,
        /// print 'name', acct if x == $1 becomes if (x == myMatches[1]) {
        /// SFForms.StorageManager.setValue(formInstanceId, "name", acct); }.
        /// </summary>
        private static void CheckPrintLine_Special(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.CheckPrintLine_Special()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.CheckPrintLine_Special()");

            try
            {
                // Careful here, because if you have an "if" statement followed by a
                // "print" statement, that are separated by a substitution algorithm
                // of some sort, things may fail here.

                if (lines != null && lines.Count > 0)
                {
                    // The first pattern allows only a name of letters or quotes, with an optional
                    // [n,m] suffix such as tmp[0,3], as the value. The second is the fallback: it
                    // takes any text up to the last whitespace-delimited if. Neither ends in $,
                    // but Condition's .* runs to the end of the line, so the whole line is
                    // replaced.
                    var specialPrintLineDefaultReg1 = new Regex(@"^\s*(print)\s*('(?<Entity>.*)'),\s+(?<Variable>([a-zA-Z]+|['a-zA-Z]+)(?<ArrayIndex>\[[0-9]+,[0-9]+\])?)\s+(?<If>if)\s+(?<Condition>.*)");
                    var specialPrintLineDefaultReg2 = new Regex(@"^\s*(print)\s*('(?<Entity>.*)'),\s+(?<Variable>.*)\s+(?<If>if)\s+(?<Condition>.*)");

                    var regMatchIndex = new Regex(@"(\$(?<MatchIndex>[1-9]))");

                    var line = lines.First.Value;

                    if (specialPrintLineDefaultReg1.Match(line).Success)
                    {
                        var newLine = specialPrintLineDefaultReg1.Replace(line,
                            "if (${Condition}) { SFForms.StorageManager.setValue(formInstanceId, \"${Entity}\", ${Variable}); }");

                        // Every $1 to $9 in the built line becomes myMatches[n], including any in
                        // the entity text or the value; $0 is not touched.
                        newLine = regMatchIndex.Replace(newLine, RegexMatchEvaluator);

                        lines.RemoveFirst();

                        // RemoveFirst followed by AddFirst swaps the line in place, so the
                        // rewritten text is the next line a caller reads from lines.
                        lines.AddFirst(newLine);
                    }
                    else if (specialPrintLineDefaultReg2.Match(line).Success)
                    {
                        var newLine = specialPrintLineDefaultReg2.Replace(line,
                            "if (${Condition}) { SFForms.StorageManager.setValue(formInstanceId, \"${Entity}\", ${Variable}); }");

                        newLine = regMatchIndex.Replace(newLine, RegexMatchEvaluator);

                        lines.RemoveFirst();

                        lines.AddFirst(newLine);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex,
                    $"{nameof(BlockConverter)}.{nameof(CheckPrintLine_Special)}");
                NotificationUtility.NotifyException(ex,
                    $"{nameof(BlockConverter)}.{nameof(CheckPrintLine_Special)}");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.CheckPrintLine_Special()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.CheckPrintLine_Special()");
        }

        /// <summary>
        /// Serves as the MatchEvaluator for regMatchIndex in CheckPrintLine_Special. It reads the
        /// named MatchIndex group, which that pattern defines.
        /// </summary>
        private static string RegexMatchEvaluator(Match match)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.RegexMatchEvaluator()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.RegexMatchEvaluator()");

            string res;

            try
            {
                // Like ReplaceMatchEvaluator, this keeps the digit as it is: "$3" becomes
                // myMatches[3].
                var matchIndex = match.Groups["MatchIndex"].Value;

                res = string.Format("myMatches[{0}]", matchIndex);
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex,
                    $"{nameof(BlockConverter)}.{nameof(RegexMatchEvaluator)}");
                NotificationUtility.NotifyException(ex,
                    $"{nameof(BlockConverter)}.{nameof(RegexMatchEvaluator)}");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.RegexMatchEvaluator()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.RegexMatchEvaluator()");

            return res;
        }

        /// <summary>
        /// Wraps every occurrence of match in parentheses, then turns each #{...} interpolation
        /// into concatenation: it closes the quote, adds the parenthesised content and reopens the
        /// quote. With temp "box_#{n}" and match n, the first step gives "box_#{(n)}" and the loop
        /// gives "box_"+((n))+"". string.Replace is ordinal and also hits match inside longer
        /// words, so abc in abcd becomes (abc)d.
        /// </summary>
        private static string ReplaceMatch(string temp, string match)
        {
            temp = temp.Replace(match, string.Format("({0})", match));

            var reg1 = new Regex(@"#{(?<ParameterContent>[^{}]*)}");

            // Each pass takes the first brace-free #{...} and replaces every copy of that exact
            // text, so repeated interpolations go at once. Each pass removes at least one #{,
            // which ends the loop. An outer #{a#{b}c} becomes brace-free once its inner part is
            // converted, so it is finished in this same loop.
            while (reg1.Match(temp).Success)
            {
                var somematch = reg1.Match(temp).Value;
                var parameterContent = reg1.Match(temp).Groups["ParameterContent"].Value;

                temp = temp.Replace(somematch, string.Format("\"+({0})+\"", parameterContent));
            }

            // This second pass handles one nested level whose inner braces are not an
            // interpolation, e.g. #{h{k}} becomes "+(h{k})+". Deeper nesting, or more than one
            // inner pair, is left as it is.
            var reg2 = new Regex(@"#{(?<ParameterContent>([^{}]*){([^{}]*)}([^{}]*))}");

            while (reg2.Match(temp).Success)
            {
                var somematch = reg2.Match(temp).Value;
                var parameterContent = reg2.Match(temp).Groups["ParameterContent"].Value;

                temp = temp.Replace(somematch, string.Format("\"+({0})+\"", parameterContent));
            }

            return temp;
        }

        /// <summary>
        /// Splits match on double quotes and rewraps each piece in quotes. It keeps the pieces that
        /// hashesStringReg matches and whose { and } counts are equal. For print "a#{x}b", y the
        /// candidates are "print ", "a#{x}b" and ", y", so the text between quoted strings is
        /// tested as well. The HashSet drops repeated strings, and its order is not guaranteed.
        /// </summary>
        private static HashSet<string> FindHashOccurrences(string match, Regex hashesStringReg)
        {
            var occurrences = new HashSet<string>();

            var split = match.Split('\"');

            foreach (var element in split)
            {
                var testString = new StringBuilder().Append('\"').Append(element).Append('\"').ToString();

                if (hashesStringReg.Match(testString).Success)
                {
                    // Braces are counted over the whole quoted piece, so a piece with unbalanced
                    // braces is skipped even when the pattern matched.
                    if (testString.Count(x => x.Equals('{')) == testString.Count(x => x.Equals('}')))
                    {
                        occurrences.Add(testString);
                    }
                }
            }

            return occurrences;
        }

        /// <summary>
        /// Turns each $1 to $9 in variable into myMatches[n], and returns variable itself when none
        /// occurs. Only one digit is read, so $12 gives myMatches[1]2, and $0 stays as it is.
        /// </summary>
        private static string ReplaceMatches(string variable)
        {
            string res = variable;

            LoggerUtility.LogInfo("Starting BlockConverter.ReplaceMatches()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.ReplaceMatches()");

            try
            {
                //  AND REPLACE THE MATCHES FOR $1, $2 ETC
                var matchReplacements = new Regex(@"(\$)(?<Index>[1-9])");
                if (matchReplacements.Match(variable).Success)
                {
                    res = matchReplacements.Replace(variable, ReplaceMatchEvaluator);
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, $"{nameof(BlockConverter)}.{nameof(ReplaceMatches)}");
                NotificationUtility.NotifyException(ex, $"{nameof(BlockConverter)}.{nameof(ReplaceMatches)}");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.ReplaceMatches()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.ReplaceMatches()");

            return res;
        }

        /// <summary>
        /// Groups[2] is the Index group. Because the group is named, it is numbered after the
        /// unnamed (\$) group, so 2 reaches it. "$3" becomes myMatches[3]: the array comes from
        /// exec, which holds the whole match at 0 and group n at n.
        /// </summary>
        private static string ReplaceMatchEvaluator(Match match)
        {
            var value = int.Parse(match.Groups[2].Value);

            return $"myMatches[{value}]";
        }



        /// <summary>
        /// Finds the first " or " in condition and walks outward from it. parts["pre"] gets the
        /// text back to the nearest unmatched (, and parts["post"] the text forward to the nearest
        /// unmatched ). Returns true when " or " is present; otherwise it returns false and leaves
        /// parts untouched. Only the first " or " is split, so for a or b or c the post part is " b
        /// or c".
        /// </summary>
        private static bool ParseMultipartOrCondition(string condition, Dictionary<string, string> parts)
        {
            bool hasOrCondition = false;

            LoggerUtility.LogInfo("Starting BlockConverter.ParseMultipartOrCondition()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.ParseMultipartOrCondition()");

            try
            {
                if (condition.Contains(" or "))
                {
                    //  Im quite sure this can be done with a regex, but I dont know regex,
                    //   so a dirty algorithm it is.
                    var stop = false;

                    // Contains and IndexOf are both ordinal, so the index is found whenever this
                    // branch runs. actualIndex points at the space before "or".
                    var actualIndex = condition.IndexOf(" or ", StringComparison.Ordinal);

                    if (actualIndex >= 0)
                    {
                        var pre = string.Empty;

                        // The while body runs once, since stop is set after the scan whether or
                        // not it broke early. Walking left, a ) raises depth and a ( lowers it, so
                        // a ( that closes nothing ends the scan. For (a == 1 or b == 2) this
                        // collects "a == 1 ", keeping the trailing space.
                        while (!stop)
                        {
                            var depth = 0;
                            for (var x = actualIndex; x >= 0; x--)
                            {
                                if (condition[x] == ')')
                                {
                                    depth++;
                                }
                                if (condition[x] == '(')
                                {
                                    depth--;
                                }
                                if (depth < 0)
                                {
                                    stop = true;
                                    break;
                                }
                                pre = condition[x] + pre;
                            }

                            stop = true;
                        }

                        // Dictionary.Add throws when "pre" or "post" is already present, so a
                        // dictionary reused across calls must be cleared first. The exception is
                        // logged and rethrown.
                        parts.Add("pre", pre);

                        var post = string.Empty;
                        stop = false;

                        while (!stop)
                        {
                            var depth = 0;
                            // actualIndex + 3 is the space after "or", so post starts with that
                            // space; here ( raises depth and ) lowers it. For (a == 1 or b == 2)
                            // post is " b == 2". Without enclosing parentheses, both scans run to
                            // the ends of the string.
                            for (var x = actualIndex + 3; x < condition.Length; x++)
                            {
                                if (condition[x] == '(')
                                {
                                    depth++;
                                }

                                if (condition[x] == ')')
                                {
                                    depth--;
                                }

                                if (depth < 0)
                                {
                                    stop = true;
                                    break;
                                }

                                post += condition[x];
                            }

                            stop = true;
                        }

                        parts.Add("post", post);

                        hasOrCondition = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, $"{nameof(BlockConverter)}.{nameof(ParseMultipartOrCondition)}");
                NotificationUtility.NotifyException(ex, $"{nameof(BlockConverter)}.{nameof(ParseMultipartOrCondition)}");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.ParseMultipartOrCondition()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.ParseMultipartOrCondition()");

            return hasOrCondition;
        }



        /// <summary>
        /// Builds an if/else replacement from condReg1's TrueValue and FalseValue groups and
        /// applies it to line, using its Variable and AssignSymbol groups as the target, so
        /// condReg1 is expected to define all four names. With Variable x, AssignSymbol =,
        /// TrueValue $2 and FalseValue nil, the result is if (match) { x = match[2]; } else{ x =
        /// nil; }, spread over several lines.
        /// </summary>
        private static string GetsCheckRegexCondReg1ReplacedLine(string line, Regex condReg1)
        {
            var replacementString = string.Empty;

            // Replace with a single group reference returns the line with the matched span swapped
            // for that group, which is just the group text when condReg1 spans the whole line.
            var lineTrueValueReplace = condReg1.Replace(line, "${TrueValue}");
            var lineFalseValueReplace = condReg1.Replace(line, "${FalseValue}");

            var arrayIndexersRegex = new Regex(@"(\$(?<Idx>[0-9]+))");

            if (arrayIndexersRegex.Match(lineTrueValueReplace).Success)
            {
                var tempStr = lineTrueValueReplace;

                // A value may hold more than one index to replace
                if (arrayIndexersRegex.Matches(lineTrueValueReplace).Count > 1)
                {
                    foreach (Match indexMatch in arrayIndexersRegex.Matches(lineTrueValueReplace))
                    {
                        var idx = indexMatch.Groups["Idx"].Value;
                        // When there are two or more indexes, each keeps its own number ("$2"
                        // becomes match[2]). A lone index also keeps its own number.
                        tempStr = tempStr.Replace(indexMatch.ToString(), string.Format("match[{0}]", idx));
                    }
                }
                else
                {
                    // A single occurrence keeps its own number, so "$2" becomes match[2].
                    tempStr = tempStr.Replace(arrayIndexersRegex.Match(lineTrueValueReplace).Value,
                        string.Format("match[{0}]", arrayIndexersRegex.Match(lineTrueValueReplace).Groups["Idx"].Value));
                }

                // The doubled braces are string.Format escapes. The template keeps ${Variable} and
                // ${AssignSymbol} as tokens for the final condReg1.Replace, while {0} and {1}
                // receive the true and false values directly.
                replacementString =
                    string.Format(
                        "if (match) {{\n${{Variable}} ${{AssignSymbol}} {0};\n}}\nelse{{\n${{Variable}} ${{AssignSymbol}} {1};\n}}\n",
                        tempStr, lineFalseValueReplace);
            }
            else
            {
                replacementString = string.Format(
                    "if (match) {{\n${{Variable}} ${{AssignSymbol}} {0};\n}}\nelse{{\n${{Variable}} ${{AssignSymbol}} {1};\n}}\n",
                    lineTrueValueReplace, lineFalseValueReplace);
            }

            return condReg1.Replace(line, replacementString);
        }

        /// <summary>
        /// Moves the caller's enumerator, passed by ref, to the first non-comment line that opens
        /// an if, either if ... or name = if .... It then collects lines until the count of open
        /// blocks drops back to zero, leaving the enumerator on the block's last line. The list is
        /// empty when Current is null at the start (as before the first MoveNext), when the lines
        /// end before an opener appears, or when the block runs past 300 lines.
        /// </summary>
        private static List<string> GetIfBlock(ref LinkedList<string>.Enumerator enumerator)
        {
            var ifBlockEnd = false;
            var ifBlockLines = new List<string>();
            var blockStack = 0;

            LoggerUtility.LogInfo("Starting BlockConverter.GetIfBlock()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GetIfBlock()");

            try
            {
                // hasLeftSide matches an assignment from an if, e.g. result = if (x); ifReg
                // matches a line that starts with if followed by whitespace or (. The end patterns
                // accept end in any letter case: alone, or followed by unless, <<, +, an index
                // such as end[0], or end). with a chained call. They also accept else '' end ...
                // on one line.
                var hasLeftSide = new Regex(@"^(\s*)([a-zA-Z_]+[a-zA-Z0-9_]*)(\s+)(=)(\s+)(if)(\s|\()");
                var ifReg = new Regex(@"^(\s*)(if)(\s|\()");

                var endReg = new Regex(@"^(\s*)([eE][nN][dD])(\s*)$");
                var endUnlessReg = new Regex(@"^(\s*)([eE][nN][dD])(\s*)(unless)(\s+)");
                var endMultReg = new Regex(@"^(\s*)([eE][nN][dD])(\s+)(<<)");
                var endAddReg = new Regex(@"^(\s*)([eE][nN][dD])(\s+)(\+)");
                var endSingleQuoteChained = new Regex(@"^(\s*)(else)(\s*)('')(\s*)([eE][nN][dD])(\s+)(.*)$");
                var endBracketChained = new Regex(@"^(\s*)([eE][nN][dD])(\[.*?\])(\s*)$");
                var endSingleBracketChained = new Regex(@"^(\s*)([eE][nN][dD])(\)\.)(.*)(\s*)$");
                // These two are not anchored, so a case word anywhere after whitespace, as in x =
                // y + case z, opens a level just like an if does.
                var endCaseFollows = new Regex(@"(\s+)(case[\s|\(])");
                var assignCase = new Regex(@"(\s+)(=)(\s+)(case)");

                if (enumerator.Current != null)
                {
                    while (!ifBlockEnd)
                    {
                        var tmp = enumerator.Current;

                        if (tmp != null && (ifReg.Match(tmp).Success || hasLeftSide.Match(tmp).Success))
                        {
                            if (!tmp.Trim().StartsWith("#"))
                            {
                                while (!ifBlockEnd)
                                {
                                    tmp = enumerator.Current;

                                    if (!tmp.Trim().StartsWith("#"))
                                    {
                                        // The opening line also passes through here, which is what
                                        // raises blockStack to 1. The checks are independent, so x
                                        // = if a + case b opens two levels at once.
                                        if (hasLeftSide.Match(tmp).Success || ifReg.Match(tmp).Success)
                                        {
                                            blockStack++;
                                        }

                                        if (endCaseFollows.Match(tmp).Success || assignCase.Match(tmp).Success)
                                        {
                                            blockStack++;
                                        }

                                        if (endReg.Match(tmp).Success || endUnlessReg.Match(tmp).Success
                                            || endMultReg.Match(tmp).Success || endAddReg.Match(tmp).Success
                                            || endSingleQuoteChained.Match(tmp).Success || endBracketChained.Match(tmp).Success
                                            || endSingleBracketChained.Match(tmp).Success)
                                        {
                                            blockStack--;
                                        }
                                    }

                                    // Comment lines starting with # are collected but never change
                                    // the count.
                                    ifBlockLines.Add(tmp);

                                    // For if a, b = 1, end the count goes 1, 1, 0 and all three
                                    // lines are returned. Stopping without MoveNext leaves the
                                    // enumerator on the closing line.
                                    if (blockStack == 0)
                                        ifBlockEnd = true;
                                    else
                                        enumerator.MoveNext();

                                    // safe-break in case we're stuck in a large segment of lines
                                    // possibly due to an else clause missing
                                    if (ifBlockLines.Count > 300)
                                    {
                                        // The partial block is discarded, so the caller gets an
                                        // empty list rather than a truncated one; the enumerator
                                        // stays where the scan stopped.
                                        ifBlockLines.Clear();
                                        LoggerUtility.LogWarning($"{nameof(BlockConverter)}.{nameof(GetIfBlock)} - Error parsing if block.");
                                        NotificationUtility.NotifyWarning($"{nameof(BlockConverter)}.{nameof(GetIfBlock)} - Error parsing if block.");
                                        ifBlockEnd = true;
                                    }
                                }
                            }
                        }

                        if (!ifBlockEnd)
                        {
                            // Lines before the opener are skipped without being collected. If the
                            // list ends first, the empty list is returned.
                            if (!enumerator.MoveNext())
                                ifBlockEnd = true;
                        }
                    }
                }

                // The return sits inside the try block, so this method logs no Ending message.
                return ifBlockLines;
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, $"{nameof(BlockConverter)}.{nameof(GetIfBlock)}");
                NotificationUtility.NotifyException(ex, $"{nameof(BlockConverter)}.{nameof(GetIfBlock)}");

                throw;
            }
        }

        /// <summary>
        /// Copies lines from the start of lines into a new list until an already opened block
        /// closes, leaving lines itself unchanged. The count starts at 1 for that outer block, so
        /// the line holding its matching end is the last one copied. For x = 1, if y, z, end, end,
        /// w the count goes 1, 2, 2, 1, 0 and the first five lines are returned. Without a closing
        /// end, every line is copied.
        /// </summary>
        private static LinkedList<string> GetBlockCode(LinkedList<string> lines)
        {
            var blockLines = new LinkedList<string>();

            LoggerUtility.LogInfo("Starting BlockConverter.GetBlockCode()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GetBlockCode()");

            try
            {
                var blockEnd = false;
                var blockStack = 1;

                var enumerator = lines.GetEnumerator();
                enumerator.MoveNext();

                while (!blockEnd)
                {
                    var tmp = enumerator.Current;

                    if (tmp != null)
                    {
                        if (!tmp.Trim().StartsWith("#"))
                        {
                            // One-line ifs ending in " end" open no level. StartsWith("end") also
                            // counts forms such as end unless ... as a close.
                            if (tmp.Trim().StartsWith("if") && !tmp.Trim().EndsWith(" end"))
                                blockStack++;
                            if (tmp.Contains(" = if "))
                                blockStack++;

                            if (tmp.Trim().StartsWith("case") || tmp.Contains(" case "))
                                blockStack++;

                            if (tmp.Trim().StartsWith("end"))
                                blockStack--;
                        }

                        blockLines.AddLast(tmp);

                        // The check comes after the line is added, so the closing end is included.
                        // An empty list gives a null Current on the first read, which yields an
                        // empty result.
                        if (blockStack <= 0 || !enumerator.MoveNext())
                            blockEnd = true;
                    }
                    else
                    {
                        blockEnd = true;
                    }
                }

                enumerator.Dispose();
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, $"{nameof(BlockConverter)}.{nameof(GetBlockCode)}");
                NotificationUtility.NotifyException(ex, $"{nameof(BlockConverter)}.{nameof(GetBlockCode)}");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.GetBlockCode()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GetBlockCode()");

            return blockLines;
        }

        #endregion

        #region DF Script - Methods (THESE ARE SPECIAL CASES)

        /// <summary>
        /// Removes a fixed-length section from the front of lines and emits prewritten JavaScript
        /// in its place. The first 18 lines are removed while each is checked for the text when
        /// (4): tmp = (case. If any line contains it, 12 more are removed and
        /// StaticCode.DfListPreparerCode_B is used; otherwise 6 more are removed and
        /// DfListPreparerCode_A is used, so 30 or 24 lines go in all. A shorter list makes the
        /// removal fail, and the exception is logged and rethrown.
        /// </summary>
        private static void GenerateDfListPreparerCode(LinkedList<string> lines, LinkedList<string> outLines,
            ScriptVariables variableNames)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.GenerateDfListPreparerCode()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GenerateDfListPreparerCode()");

            try
            {
                // Remove the original Code of the lines variable
                // These are all special cases

                if (lines != null && lines.Any())
                {
                    var sectionPresentation = 0;

                    // The marker may sit on any of the 18 lines; once seen, sectionPresentation
                    // stays 1.
                    for (var i = 1; i <= 18; i++)
                    {
                        if (lines.First.Value.Contains("when (4): tmp = (case"))
                            sectionPresentation = 1;
                        lines.RemoveFirst();
                    }

                    if (sectionPresentation == 0)
                    {
                        for (var i = 18; i < 24; i++)
                        {
                            lines.RemoveFirst();
                        }
                    }
                    else
                    {
                        for (var i = 18; i < 30; i++)
                        {
                            lines.RemoveFirst();
                        }
                    }

                    // Add the missing variables
                    if (!variableNames.Contains("tmpEval"))
                    {
                        variableNames.Add("tmpEval", true, true);
                        outLines.AddLast("var tmpEval;\n");
                    }

                    // Add the code
                    var codeToPrint = sectionPresentation == 0
                        ? StaticCode.DfListPreparerCode_A
                        : StaticCode.DfListPreparerCode_B;

                    // Each line of the static text is given its "\n" again. A trailing newline in
                    // the text yields a final empty element, and so one extra blank line.
                    foreach (var tmp in codeToPrint.Split('\n'))
                    {
                        outLines.AddLast(tmp + "\n");
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, $"{nameof(BlockConverter)}.{nameof(GenerateDfListPreparerCode)}");
                NotificationUtility.NotifyException(ex, $"{nameof(BlockConverter)}.{nameof(GenerateDfListPreparerCode)}");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.GenerateDfListPreparerCode()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GenerateDfListPreparerCode()");
        }

        /// <summary>
        /// Removes the first 76 lines, whatever they hold. It then declares acct_id, tmp, tmpEval,
        /// addr, city, state and zip, in that order, for each name variableNames does not yet
        /// contain, and appends StaticCode.DfListIndividualCode line by line. A shorter list makes
        /// RemoveFirst throw InvalidOperationException, which is logged and rethrown. Only lines is
        /// null-checked.
        /// </summary>
        private static void GenerateDfListIndividualCode(LinkedList<string> lines, LinkedList<string> outLines,
            ScriptVariables variableNames)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.GenerateDfListIndividualCode()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GenerateDfListIndividualCode()");

            try
            {
                // Remove the original Code of the lines variable
                // These are all special cases
                if (lines != null && lines.Any())
                {
                    for (var i = 1; i <= 76; i++)
                    {
                        lines.RemoveFirst();
                    }

                    // Add the missing variables
                    if (!variableNames.Contains("acct_id"))
                    {
                        variableNames.Add("acct_id", true, true);
                        outLines.AddLast("var acct_id;\n");
                    }

                    if (!variableNames.Contains("tmp"))
                    {
                        variableNames.Add("tmp", true, true);
                        outLines.AddLast("var tmp;\n");
                    }

                    if (!variableNames.Contains("tmpEval"))
                    {
                        variableNames.Add("tmpEval", true, true);
                        outLines.AddLast("var tmpEval;\n");
                    }

                    if (!variableNames.Contains("addr"))
                    {
                        variableNames.Add("addr", true, true);
                        outLines.AddLast("var addr;\n");
                    }

                    if (!variableNames.Contains("city"))
                    {
                        variableNames.Add("city", true, true);
                        outLines.AddLast("var city;\n");
                    }

                    if (!variableNames.Contains("state"))
                    {
                        variableNames.Add("state", true, true);
                        outLines.AddLast("var state;\n");
                    }

                    if (!variableNames.Contains("zip"))
                    {
                        variableNames.Add("zip", true, true);
                        outLines.AddLast("var zip;\n");
                    }

                    foreach (var tmp in StaticCode.DfListIndividualCode.Split('\n'))
                    {
                        outLines.AddLast(tmp + "\n");
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, $"{nameof(BlockConverter)}.{nameof(GenerateDfListIndividualCode)}");
                NotificationUtility.NotifyException(ex, $"{nameof(BlockConverter)}.{nameof(GenerateDfListIndividualCode)}");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.GenerateDfListIndividualCode()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GenerateDfListIndividualCode()");
        }

        /// <summary>
        /// Follows the same steps as GenerateDfListIndividualCode, with a 54-line section and only
        /// acct_id, tmp and tmpEval declared before StaticCode.DfListEntityCode is appended.
        /// </summary>
        private static void GenerateDfListEntityCode(LinkedList<string> lines, LinkedList<string> outLines,
            ScriptVariables variableNames)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.GenerateDfListEntityCode()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GenerateDfListEntityCode()");

            try
            {
                // Remove the original Code of the lines variable
                // These are all special cases

                if (lines != null && lines.Any())
                {
                    for (var i = 1; i <= 54; i++)
                    {
                        lines.RemoveFirst();
                    }

                    // Add the missing variables
                    if (!variableNames.Contains("acct_id"))
                    {
                        variableNames.Add("acct_id", true, true);
                        outLines.AddLast("var acct_id;\n");
                    }

                    if (!variableNames.Contains("tmp"))
                    {
                        variableNames.Add("tmp", true, true);
                        outLines.AddLast("var tmp;\n");
                    }

                    if (!variableNames.Contains("tmpEval"))
                    {
                        variableNames.Add("tmpEval", true, true);
                        outLines.AddLast("var tmpEval;\n");
                    }

                    foreach (var tmp in StaticCode.DfListEntityCode.Split('\n'))
                    {
                        outLines.AddLast(tmp + "\n");
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, $"{nameof(BlockConverter)}.{nameof(GenerateDfListEntityCode)}");
                NotificationUtility.NotifyException(ex, $"{nameof(BlockConverter)}.{nameof(GenerateDfListEntityCode)}");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.GenerateDfListEntityCode()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GenerateDfListEntityCode()");
        }

        #endregion
    }
}
