/*
 * Converts Ruby-style conditional blocks held in a line list into brace-delimited JavaScript-style
 * text, one block per call. Each block converter reads the head of lines, appends its output to
 * outLines and removes what it has consumed, and reports with its bool result whether it took a
 * construct, so a caller drives the list by trying converters in turn. Check_IfLine,
 * Check_IfLineRegex and Check_IfAssignThenLine call one another for nested ifs, and the inner call
 * consumes its block before the enclosing loop resumes. variableNames is shared across calls, so
 * temporaries such as tmp1, tmp2 and myMatches are registered only once. Helpers such as
 * Check_ArrayMinLine and Check_ToILine only rewrite the head line in place for these loops.
 */
using FormConversion.Shared.Contracts;
using FormConversion.Shared.Profiler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace FormConversion.Converter.Scripts
{
    public static partial class BlockConverter
    {
        /// <summary>
        /// Handles a head line that assigns an if-expression to a variable, such as total = if (a
        /// &gt; 1) then 5. It emits a braced if that does the assignment inside, then consumes the
        /// following lines up to the closing end. It returns false, with neither list touched, when
        /// a list is null, lines is empty or the head fits none of the four header patterns.
        /// </summary>
        public static bool Check_IfAssignThenLine(LinkedList<string> lines, LinkedList<string> outLines, FieldEntry[] numericFields, ScriptVariables variableNames)
        {
            var retval = false;

            // Start and end messages go both to the log and to notifications; when an exception is
            // rethrown the end messages are skipped.
            LoggerUtility.LogInfo("Starting BlockConverter.Check_IfAssignThenLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_IfAssignThenLine()");

            try
            {
                if ((lines != null) && (outLines != null))
                {
                    if (lines.Count > 0)
                    {
                        // Example total = if (a > 1) then 5 gives Variable total, Assign =,
                        // Condition a > 1 and Result 5. Condition is greedy, so it runs to the
                        // last ) that is followed by then, and Assign also takes += as a compound
                        // operator.
                        var assignThenWithParensRegex = new Regex(@"(?<Variable>[a-zA-Z_]+[0-9]*[_]*[0-9]*)(\s*)(?<Assign>[=+]+)(\s*)(if)(\s*)(\()" +
                                                                  "(?<Condition>.*)" +
                                                                  @"(\s*)(\))" +
                                                                  @"(\s*)(then)" +
                                                                  @"(\s*)(?<Result>.*)$");
                        // Same shape with a colon in place of then, as in total = if (a > 1): 5.
                        var ifAssignColonRegex = new Regex(@"(?<Variable>[a-zA-Z_]+[0-9]*[_]*[0-9]*)(\s*)(?<Assign>[=+]+)(\s*)(if)(\s*)(\()" +
                                                           "(?<Condition>.*)" +
                                                           @"(\s*)(\))" +
                                                           @"(\s*)(:)" +
                                                           @"(\s*)(?<Result>.*)$");
                        // Allows an opening parenthesis before if, as in total = (if (a > 1) then
                        // 5. An end) line, matched by endRegex2 below, is the form that carries
                        // the matching closing parenthesis.
                        var assignThenWithOpenParenRegex = new Regex(@"(?<Variable>[a-zA-Z_]+[0-9]*[_]*[0-9]*)(\s*)(?<Assign>[=+]+)(\s*)(\()" +
                                                                     @"(\s*)(if)(\s*)(\()" +
                                                                     "(?<Condition>.*)" +
                                                                     @"(\s*)(\))" +
                                                                     @"(\s*)(then)" +
                                                                     @"(\s*)(?<Result>.*)$");
                        // Opening parenthesis but no parentheses around the condition, as in total
                        // = (if a > 1 then 5. Condition must end on a non-space character, so
                        // blanks before then stay out of it.
                        var assignThenWithOpenParenNoClosingParenRegex = new Regex(@"(?<Variable>[a-zA-Z_]+[0-9]*[_]*[0-9]*)(\s*)(?<Assign>[=+]+)(\s*)(\()" +
                                                                                   @"(\s*)(if)(\s*)" +
                                                                                   @"(?<Condition>.*[^\s])" +
                                                                                   @"(\s*)(then)" +
                                                                                   @"(\s*)(?<Result>.*)$");
                        // Loosest else form: it finds else anywhere in the line and captures
                        // everything after it, which is why it is tested after the two anchored
                        // else patterns.
                        var elseCodeRegex = new Regex(@"\s*(?<Else>else)\s*(?<Result>.*)");
                        // For else 0 end).round(2), Result holds the else value and Modifiers
                        // holds what follows end), here .round(2).
                        var elseRegex1 = new Regex(@"^(\s*)(else)(\s*)(?<Result>.*)(\s*)(end)(\))(?<Modifiers>.*)$");
                        // An else with a plain end and nothing after it. The anchors keep it apart
                        // from the end) form above.
                        var elseRegex2 = new Regex(@"^(\s*)(else)(\s*)(?<Result>.*)(\s*)(end)(\s*)$");
                        // Matches elsif <condition> then <result>. The optional parentheses inside
                        // Condition let both elsif (a) then 1 and elsif a then 1 fit.
                        var elseifRegex = new Regex(@"((?<ElseIf>(elsif))\s*(?<Condition>([\(]?.*[\)]?)))\s*then\s*(?<Result>.*)");
                        // Only the head line is inspected. Nothing is removed unless one of the
                        // four header patterns matches.
                        var line = lines.First.Value;

                        // The four patterns are tried in the same order below, so a line that fits
                        // several is rewritten by the first one that matches.
                        if (assignThenWithParensRegex.Match(line).Success || assignThenWithOpenParenRegex.Match(line).Success || assignThenWithOpenParenNoClosingParenRegex.Match(line).Success || ifAssignColonRegex.Match(line).Success)
                        {
                            var variable = string.Empty;
                            var assign = string.Empty;

                            // Each branch keeps the variable and operator for the else lines, then
                            // rewrites the header. total += if (a > 1) then 5 gives variable
                            // total, assign += and the line if (a > 1) { total += 5; } followed by
                            // a newline.
                            if (assignThenWithParensRegex.Match(line).Success)
                            {
                                // Replace keeps any text in front of the match, because Variable
                                // is not anchored to the line start, so Trim removes leading
                                // indentation from the captured name.
                                variable = assignThenWithParensRegex.Replace(line, "${Variable}").Trim();
                                assign = assignThenWithParensRegex.Match(line).Groups["Assign"].Value;
                                line = assignThenWithParensRegex.Replace(line, "if (${Condition}) { ${Variable} ${Assign} ${Result}; }\n");
                            }
                            else if (assignThenWithOpenParenRegex.Match(line).Success)
                            {
                                variable = assignThenWithOpenParenRegex.Replace(line, "${Variable}").Trim();
                                assign = assignThenWithOpenParenRegex.Match(line).Groups["Assign"].Value;
                                line = assignThenWithOpenParenRegex.Replace(line, "if (${Condition}) { ${Variable} ${Assign} ${Result}; }\n");
                            }
                            else if (assignThenWithOpenParenNoClosingParenRegex.Match(line).Success)
                            {
                                variable = assignThenWithOpenParenNoClosingParenRegex.Replace(line, "${Variable}").Trim();
                                assign = assignThenWithOpenParenNoClosingParenRegex.Match(line).Groups["Assign"].Value;
                                line = assignThenWithOpenParenNoClosingParenRegex.Replace(line, "if (${Condition}) { ${Variable} ${Assign} ${Result}; }\n");
                            }
                            else if (ifAssignColonRegex.Match(line).Success)
                            {
                                variable = ifAssignColonRegex.Replace(line, "${Variable}").Trim();
                                assign = ifAssignColonRegex.Match(line).Groups["Assign"].Value;
                                line = ifAssignColonRegex.Replace(line, "if (${Condition}) { ${Variable} ${Assign} ${Result}; }\n");
                            }

                            // The header is consumed before the loop, so the first pass starts on
                            // the first body line.
                            lines.RemoveFirst();
                            outLines.AddLast(line);

                            // loopCount counts consecutive passes in which neither list changed
                            // size. The past* values hold the sizes seen at the last change.
                            var loopEnded = false;
                            var loopCount = 0;
                            var pastLineCount = 0U;
                            var pastOutLineCount = 0U;
                            while (!loopEnded)
                            {
                                // Any change in either list size counts as progress and resets the
                                // counter. Both stored sizes start at zero, and outLines already
                                // holds the header, so the first pass always resets.
                                if ((pastLineCount != lines.Count) || (pastOutLineCount != outLines.Count))
                                {
                                    pastLineCount = (uint)lines.Count;
                                    pastOutLineCount = (uint)outLines.Count;
                                    loopCount = 0;
                                }
                                else
                                {
                                    loopCount++;
                                }

                                // After 51 passes without a size change the loop gives up. This is
                                // what ends it when no branch consumes the head line, for example
                                // a line starting with end that fits neither end pattern.
                                if (loopCount > 50)
                                {
                                    LoggerUtility.LogError("BlockConverter.Check_IfAssignThenLine() - Infinite loop encountered");
                                    NotificationUtility.NotifyError("BlockConverter.Check_IfAssignThenLine() - Infinite loop encountered");
                                    break;
                                }

                                // Note: Order is important; Some of these specific checks may get caught by more general ones
                                if (Check_BlankLine(lines, outLines) ||
                                    Check_CommentLine(lines, outLines))
                                {
                                    // A true result from either check restarts the pass before any
                                    // of the rewrites below run.
                                    continue;
                                }

                                // These calls work on the head of lines and their results are
                                // ignored; Check_ArrayMinLine and Check_ToILine, defined below,
                                // show the rewrite-in-place pattern. Because any of them may
                                // change or consume the head, the line is read again after the
                                // chain.
                                Check_AssignmentLine(lines, outLines, variableNames);
                                Check_ArrayMaxLine(lines);
                                Check_ArrayMinLine(lines);
                                Check_CurAltLine(lines);
                                Check_ElseCurLine(lines);
                                Check_ThenCurLine(lines, numericFields);
                                Check_IntRoundLine(lines);
                                Check_IntPrecisionLine(lines);
                                Check_EmbeddedTruePrecisionLine(lines);
                                Check_EmbeddedTruePrecisionLine2(lines);
                                Check_EmbeddedFalsePrecisionLine(lines);
                                Check_EmbeddedFalsePrecisionLine2(lines);
                                Check_PrintLine(lines);
                                Check_AltPrintLine(lines);
                                Check_FillerLine(lines);
                                Check_HashLine(lines);
                                Check_StripLine(lines);
                                Check_IncludeLine(lines);
                                Check_ToFLine(lines);
                                Check_ToILine(lines);
                                Check_FilterCharsLine(lines);
                                Check_DeleteLine(lines);
                                Check_ArrayIndexesLine(lines);
                                Check_UpcaseLine(lines);
                                Check_NotEmptyCall(lines);
                                Check_CountNotEmptyBoxesCall(lines);
                                Check_NameBlockCall(lines);

                                // If Check_RegexLine reports that it handled the head, the pass
                                // restarts.
                                if (Check_RegexLine(lines, outLines))
                                {
                                    continue;
                                }

                                // Running out of input also ends the block, and no closing line is
                                // emitted in that case.
                                if (lines.Count <= 0) 
                                {
                                    loopEnded = true;
                                    continue;
                                }

                                line = lines.First.Value;
                                // A nested conditional assignment is delegated to Check_IfAssignThenLine,
                                // which consumes that line and its own block.
                                if (assignThenWithParensRegex.Match(line).Success)
                                {
                                    // The nested call's result is ignored. Only the first header
                                    // pattern is tested here, and the outer variable and assign
                                    // stay in force for the else lines that follow.
                                    Check_IfAssignThenLine(lines, outLines, numericFields, variableNames);
                                }
                                else if (line.Trim().StartsWith("end", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    // A bare end closes the block and adds only an empty line to
                                    // the output.
                                    var endRegex1 = new Regex(@"^(\s*)(end)(\s*)$");
                                    // Matches end) followed by zero or more method calls, such as
                                    // end).round(2). The open/-open balancing groups let each
                                    // argument list hold nested parentheses, and (?(open)(?!))
                                    // rejects unbalanced ones.
                                    var endRegex2 = new Regex(@"^(\s*)(end)(\s*)(\))(?<Extra>(\.[a-zA-Z_]+\(((?:[^()]|(?<open>\()|(?<-open>\)))*(?(open)(?!)))\))*)(\s*)$");

                                    if (endRegex1.IsMatch(line))
                                    {
                                        lines.RemoveFirst();
                                        outLines.AddLast("\n");

                                        loopEnded = true;
                                    }
                                    else if (endRegex2.IsMatch(line))
                                    {
                                        // With variable total, the line end).round(2) gives Extra
                                        // .round(2), and the emitted line is total =
                                        // total.round(2);. A bare end) gives an empty Extra and
                                        // adds nothing.
                                        var extra = endRegex2.Replace(line, "${Extra}");

                                        lines.RemoveFirst();
                                        if (extra.Trim().Length > 0)
                                        {
                                            var tmp = $"{variable} = {variable}{extra};\n";
                                            outLines.AddLast(tmp);
                                        }

                                        loopEnded = true;
                                    }
                                }
                                else if (elseRegex1.Match(line).Success)
                                {
                                    lines.RemoveFirst();
                                    // The doubled braces escape the interpolated string. The
                                    // literal "${Result}" is left for Regex.Replace to substitute.
                                    // This branch uses the captured assign operator.
                                    var tmp = $"else {{ {variable} {assign} ${{Result}}; }}\n";
                                    // Replace fills ${Result} from the else line, so an else
                                    // branch assigning that value to the header variable is
                                    // emitted.
                                    tmp = elseRegex1.Replace(line, tmp);
                                    outLines.AddLast(tmp);
                                    // The second template applies Modifiers to the variable
                                    // afterwards. For end).round(2) it adds total =
                                    // total.round(2);, and with nothing after end) it still adds
                                    // total = total;.
                                    tmp = $"{variable} = {variable}${{Modifiers}};\n";
                                    tmp = elseRegex1.Replace(line, tmp);
                                    outLines.AddLast(tmp);

                                    // An else that carries end on the same line closes the whole
                                    // block.
                                    loopEnded = true;
                                }
                                else if (elseRegex2.Match(line).Success)
                                {
                                    lines.RemoveFirst();
                                    // Same as the branch above, minus the modifiers line.
                                    var tmp = $"else {{ {variable} {assign} ${{Result}}; }}\n";
                                    tmp = elseRegex2.Replace(line, tmp);
                                    outLines.AddLast(tmp);

                                    loopEnded = true;
                                }
                                else if (elseCodeRegex.Match(line).Success)
                                {
                                    lines.RemoveFirst();

                                    var result = elseCodeRegex.Match(line).Groups["Result"].Value.Trim();
                                    // A trailing " end" is cut from the result using an ordinal
                                    // search. This branch does not set loopEnded, so the block
                                    // stays open for a later end line.
                                    if (result.EndsWith(" end"))
                                    {
                                        result = result.Remove(result.LastIndexOf(" end", StringComparison.Ordinal));
                                    }

                                    var tmp = $"else {{{variable} {assign} {result};}}";
                                    // Replace swaps only the matched else portion for the built
                                    // branch, so any text before else on the line stays in front
                                    // of it.
                                    tmp = elseCodeRegex.Replace(line, tmp);
                                    outLines.AddLast(tmp + "\n");
                                }
                                else if (elseifRegex.Match(line).Success)
                                {
                                    lines.RemoveFirst();

                                    // elsif a > 1 and b then 3 after a total header becomes an
                                    // else if whose condition reads a > 1 && b and whose body
                                    // assigns 3 to total.
                                    var tmp = $"else if (${{Condition}}) {{{variable} {assign} ${{Result}};}}";
                                    tmp = elseifRegex.Replace(line, tmp);
                                    // The and/or swap runs over the whole output line, result
                                    // included, and needs a space on each side of the word.
                                    tmp = tmp.Replace(" and ", " && ").Replace(" or ", " || ");
                                    outLines.AddLast(tmp + "\n");
                                }
                                else if (line.Trim().Length > 0)
                                {
                                    // Any other nonblank line passes through as a statement with a
                                    // semicolon. A whitespace-only head that reaches this point is
                                    // not consumed.
                                    lines.RemoveFirst();
                                    outLines.AddLast(line + ";\n");
                                }
                            }

                            // A guard break leaves loopCount at 51, so the method returns false
                            // even though the header and part of the block are already in
                            // outLines.
                            if (loopCount < 50)
                            {
                                retval = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and notified, then rethrown with throw; so the caller
                // keeps the original stack trace.
                LoggerUtility.LogException(ex, "BlockConverter.Check_IfAssignThenLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_IfAssignThenLine");
                throw;
            }

            // Only this method and Check_IfLine log the status at debug level.
            LoggerUtility.LogDebug("Status = {0}", retval);
            NotificationUtility.NotifyDebug("Status = {0}", retval);

            LoggerUtility.LogInfo("Ending BlockConverter.Check_IfAssignThenLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_IfAssignThenLine()");

            return retval;
        }

        /// <summary>
        /// Converts a single exact shape, an if joining two box-field regex tests with a boolean
        /// operator, into tests on tmp1 and tmp2, then copies the body through to end. It returns
        /// true only after the closing end is emitted. A head of any other shape leaves both lists
        /// untouched.
        /// </summary>
        public static bool Check_IfLineRegexComplex(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames)
        {
            var retval = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_IfLineRegexComplex()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_IfLineRegexComplex()");

            try
            {
                if ((lines != null) && (outLines != null))
                {
                    if (lines.Any())
                    {
                        // if ((box3_905.upcase =~ /^A/) or (box22_42 =~ /B/)) captures Variable1
                        // box3_905.upcase, Regex1 /^A/ with its slashes, Operator or, Variable2
                        // box22_42 and Regex2 /B/. Each lazy (.*?) stops at the first closing
                        // slash, and box must be followed by a nonzero digit.
                        var complexRegexRegex = new Regex(@"^(\s)*(if)(\s)*" +          // "if "
                                                          @"(\(\()" +           // "(("
                                                          @"(?<Variable1>box[1-9][0-9]*_[0-9]+([\.][a-zA-Z\(\)]*)*)" + // "box3_905" or "box3_905.upcase"
                                                          @"(\s)*" +            // " "
                                                          @"(=~)" +             // "=~"
                                                          @"(\s*)" +            // " "
                                                          @"(?<Regex1>" +       // capture regex 1
                                                          @"(/)" +              // "/"
                                                          @"(.*?)" +            // string
                                                          @"(/)" +              // "/"
                                                          @")" +                // end capture regex 1
                                                          @"(\))" +             // ")"
                                                          @"(\s)*" +            // " "
                                                          @"(?<Operator>\|\||&&|or|and|OR|AND)" +    // "||"/"or"/"OR"/"and"/"AND"/"&&"
                                                          @"(\s*)" +            // " "
                                                          @"(\()" +             // "("
                                                          @"(?<Variable2>box[1-9][0-9]*_[0-9]+([\.][a-zA-Z\(\)]*)*)" + // "box22_42" or "box22_42.upcase"
                                                          @"(\s)*" +            // " "
                                                          @"(=~)" +             // "=~"
                                                          @"(\s*)" +            // " "
                                                          @"(?<Regex2>" +       // capture regex 2
                                                          @"(/)" +              // "/"
                                                          @"(.*?)" +            // string
                                                          @"(/)" +              // "/"
                                                          @")" +                // end capture regex 2
                                                          @"(\)\))" +           // "))"
                                                          @"(\s*)" +            // " "
                                                          @"$"
                            );

                        var line = lines.First.Value;

                        if (complexRegexRegex.Match(line).Success)
                        {
                            // The pattern is anchored at both ends, so each Replace returns
                            // exactly the named group. This reads the groups without keeping a
                            // Match object.
                            var tempVariable1 = complexRegexRegex.Replace(line, "${Variable1}").Trim();
                            var tempVariable2 = complexRegexRegex.Replace(line, "${Variable2}").Trim();
                            var regex1 = complexRegexRegex.Replace(line, "${Regex1}").Trim();
                            var regex2 = complexRegexRegex.Replace(line, "${Regex2}").Trim();
                            var boolOperator = complexRegexRegex.Replace(line, "${Operator}").Trim();

                            // tmp1 is declared with var on first use and registered in
                            // variableNames, so later complex ifs in the same script only reassign
                            // it. tmp2 below follows the same rule.
                            if (!variableNames.Contains("tmp1"))
                            {
                                variableNames.Add("tmp1", true, true);
                                outLines.AddLast($"var tmp1 = {tempVariable1};\n");
                            }
                            else
                            {
                                outLines.AddLast($"tmp1 = {tempVariable1};\n");
                            }

                            if (!variableNames.Contains("tmp2"))
                            {
                                variableNames.Add("tmp2", true, true);
                                outLines.AddLast($"var tmp2 = {tempVariable2};\n");
                            }
                            else
                            {
                                outLines.AddLast($"tmp2 = {tempVariable2};\n");
                            }

                            lines.RemoveFirst();
                            // The operator is lowercased and or/and are mapped to ||/&&, while the
                            // symbolic forms pass through unchanged. The example above emits if
                            // (tmp1.toString().match(/^A/) != null || tmp2.toString().match(/B/)
                            // != null) {.
                            var tmp = $"if (tmp1.toString().match({regex1}) != null {boolOperator.ToLowerInvariant().Replace("or", "||").Replace("and", "&&")} tmp2.toString().match({regex2}) != null) {{\n";
                            outLines.AddLast(tmp);

                            // Process the contents of the IF statement
                            var loopEnded = false;
                            while (!loopEnded)
                            {
                                if (Check_CommentLine(lines, outLines))
                                {
                                    // A comment line taken by Check_CommentLine simply starts
                                    // another pass.
                                    ;
                                }
                                else
                                {
                                    // These run on the head before it is read.
                                    // Check_AssignmentLine also receives outLines, so the line
                                    // read next may sit further along than the one at the start of
                                    // the pass.
                                    Check_AssignmentLine(lines, outLines, variableNames);
                                    Check_AltPrintLine(lines);

                                    line = lines.First.Value;
                                    // The substituted text is what gets emitted. The list head
                                    // itself is not rewritten; it is removed in each branch below.
                                    line = Check_StringSubstitution(line);
                                    line = Check_BoxSubstr(line);
                                    // Only a bare else is recognised here. An else followed by
                                    // code goes to the generic branch.
                                    if (line.Trim() == "else")
                                    {
                                        outLines.AddLast("} else {\n");
                                        lines.RemoveFirst();
                                    }
                                    else if (line.Trim().StartsWith("end", StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        // Any line starting with end, in any letter case, closes
                                        // the block. This is the only path that sets the result to
                                        // true.
                                        outLines.AddLast("}\n");
                                        lines.RemoveFirst();
                                        loopEnded = true;
                                        retval = true;
                                    }
                                    else
                                    {
                                        // Nonblank lines that do not end in } get a semicolon.
                                        // Blank lines and lines ending in } get only a newline.
                                        if (!string.IsNullOrWhiteSpace(line) && !line.Trim().EndsWith("}"))
                                        {
                                            line += ";\n";
                                        }
                                        else
                                        {
                                            line += "\n";
                                        }

                                        outLines.AddLast(line);
                                        lines.RemoveFirst();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Same log, notify and rethrow handling as the other converters.
                LoggerUtility.LogException(ex, "BlockConverter.Check_IfLineRegexComplex");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_IfLineRegexComplex");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_IfLineRegexComplex()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_IfLineRegexComplex()");

            return retval;
        }

        /// <summary>
        /// Converts an if that tests a field against a /regex/ into a JavaScript-style exec test
        /// that stores the match in myMatches. It then processes the body, which may contain nested
        /// loops, ifs and case assignments, until a lone end. It returns true only once that end is
        /// emitted.
        /// </summary>
        public static bool Check_IfLineRegex(LinkedList<string> lines, LinkedList<string> outLines, FieldEntry[] numericFields, ScriptVariables variableNames)
        {
            var retval = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_IfLineRegex()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_IfLineRegex()");

            try
            {
                if ((lines != null) && (outLines != null))
                {
                    if (lines.Any())
                    {
                        // First form: if (boxN_M =~ ...), with the regex part supplied by the
                        // shared regexRegex pattern. No other piece of this pattern defines a
                        // group named Regex, so the ${Regex} read below depends on regexRegex
                        // providing it.
                        var ifRegexRegex = new Regex(@"^(\s)*(if)(\s)*(\()" +       // "if ("
                                                     @"(?<Variable>box[1-9][0-9]*[_][0-9]+)" + // "box3_905"
                                                     @"(\s)*" +            // " "
                                                     @"(=~)" +             // "=~"
                                                     @"(\s*)" +            // " "
                                                     regexRegex +
                                                     @"(\))" +             // ")"
                                                     @"(\s)*"              // " "
                        );

                        // Looser form: any variable text and any number of parentheses on each
                        // side, as in if ((box22_42 =~ /x/)). The regex body is greedy, so it runs
                        // to the last slash on the line.
                        var ifRegexRegex2 = new Regex(@"^(\s)*(if)(\s)*" + // "if "
                                                      @"(\(*)" + // "(("
                                                      @"(?<Variable>.*[^\s])" + // "box22_42"
                                                      @"(\s)*" + // " "
                                                      @"(=~)" + // "=~"
                                                      @"(\s*)" + // " "
                                                      @"(?<Regex>" + // capture regex
                                                      @"(/)" + // "/"
                                                      @"(.*)" + // string
                                                      @"(/)" + // "/"
                                                      @")" + // end capture regex
                                                      @"(\)*)" + // "))"
                                                      @"(\s)*" + // " "
                                                      @"$"
                        );

                        // Finds (subject =~ /re/) inside an elsif condition. The balancing groups
                        // let the subject contain balanced parentheses, =~ needs whitespace on
                        // both sides, and the regex needs at least one character between its
                        // slashes that does not end in a slash.
                        var ifRegexWithinParenRegex = new Regex(@"(\((?<Variable>(?:[^()]|(?<open>\()|(?<-open>\)))*(?(open)(?!)))(\s+)(=~)(\s+)(?<Regex>\/.*?[^/]\/)\))");

                        var line = lines.First.Value;

                        if (ifRegexRegex.Match(line).Success || ifRegexRegex2.Match(line).Success)
                        {
                            var variable = string.Empty;
                            var regex = string.Empty;

                            // When both forms match, the first one is used.
                            if (ifRegexRegex.Match(line).Success)
                            {
                                variable = ifRegexRegex.Replace(line, "${Variable}");
                                regex = ifRegexRegex.Replace(line, "${Regex}");
                            }
                            else if (ifRegexRegex2.Match(line).Success)
                            {
                                variable = ifRegexRegex2.Replace(line, "${Variable}");
                                regex = ifRegexRegex2.Replace(line, "${Regex}");
                            }

                            // The text returned by SubstituteRegexString is what gets placed in
                            // the exec call.
                            regex = SubstituteRegexString(regex);
                            lines.RemoveFirst();

                            // myMatches is registered only once per variableNames. The emitted
                            // test assigns it without var.
                            if (!variableNames.Contains("myMatches"))
                            {
                                variableNames.Add("myMatches", false, false);
                            }

                            // if (box3_905 =~ R) yields if ((myMatches = S.exec(box3_905)) !=
                            // null) {, where S is the text returned for R. This opening line is
                            // added without a trailing newline.
                            var tmp = $"if ((myMatches = {regex}.exec({variable})) != null) {{";
                            outLines.AddLast(tmp);

                            // Matches $1 to $9 only, so $10 is read as $1 followed by 0.
                            var matchTestRegex = new Regex(@"(\$(?<MatchIndex>[1-9]))");

                            var elseCodeRegex = new Regex(@"\s*(?<Else>else)\s*");
                            var elsifCodeRegex = new Regex(@"^(\s*)(?<Else>elsif)(\s*)(?<Condition>.*)(\s*)$");
                            var endCodeRegex = new Regex(@"^\s*[eE][nN][dD]\s*$");

                            var loopEnded = false;
                            while (!loopEnded)
                            {
                                line = lines.First.Value;
                                line = Check_StringSubstitution(line);

                                if (matchTestRegex.Match(line).Success)
                                {
                                    // The rewritten text replaces the head, so the checks that
                                    // follow see it.
                                    line = matchTestRegex.Replace(line, RegexMatchEvaluator);
                                    lines.RemoveFirst();
                                    lines.AddFirst(line);
                                }

                                Check_ArrayIndexesLine(lines);

                                // A true result from RefactorAssignWithCase means the head was
                                // split into a tmpcase block plus the rewritten assignment, so the
                                // pass restarts on the new head.
                                if (Check_CommentLine(lines, outLines) ||
                                     RefactorAssignWithCase(lines, variableNames))
                                {
                                    continue;
                                }

                                Check_AssignmentLine(lines, outLines, variableNames);

                                // Nested blocks go to the matching converter, which consumes its
                                // own lines. Check_IfLine and this method can call each other and
                                // themselves, so nesting depth follows the script.
                                if (Check_UptoLoop(lines, outLines, variableNames) ||
                                     Check_DoLoopSimple(lines, outLines, variableNames) ||
                                     Check_DoLoop(lines, outLines, variableNames) ||
                                     Check_DoLoopWithBoxSubstitution(lines, outLines, variableNames) ||
                                     Check_IfLine(lines, outLines, numericFields, variableNames) ||
                                     Check_IfLineRegex(lines, outLines, numericFields, variableNames) ||
                                     Check_IfAssignLine(lines, outLines, numericFields, variableNames))
                                {
                                    continue;
                                }

                                Check_ToILine(lines);

                                if (Check_CaseAssignLine(lines, outLines, variableNames))
                                {
                                    // When Check_CaseAssignLine takes the head, nothing else runs
                                    // on this pass.
                                    ;

                                }
                                else
                                {
                                    // These rewrite the head line before it is read again below.
                                    CheckPrintLine_Special(lines);
                                    Check_AltPrintLine(lines);
                                    Check_StripLine(lines);
                                    Check_UpcaseLine(lines);

                                    line = lines.First.Value;
                                    line = Check_StringSubstitution(line);

                                    // The else pattern is unanchored and matches else anywhere in
                                    // the line. elsif does not contain that word, so it falls
                                    // through to the next test.
                                    if (elseCodeRegex.Match(line).Success)
                                    {
                                        outLines.AddLast("} else {\n");
                                        lines.RemoveFirst();
                                    }
                                    else if (elsifCodeRegex.Match(line).Success)
                                    {
                                        // elsif (box2_1 =~ /^B/) has condition (box2_1 =~ /^B/),
                                        // which becomes ((myMatches = /^B/.exec(box2_1)) != null)
                                        // and is wrapped as } else if (...) {. The regex text here
                                        // is used as captured.
                                        var condition = elsifCodeRegex.Replace(line, "${Condition}");
                                        if (ifRegexWithinParenRegex.Match(condition).Success)
                                        {
                                            if (!variableNames.Contains("myMatches"))
                                            {
                                                variableNames.Add("myMatches", false, false);
                                            }
                                            condition = ifRegexWithinParenRegex.Replace(condition, "((myMatches = ${Regex}.exec(${Variable})) != null)");
                                        }

                                        line = $"}} else if ({condition}) {{\n";
                                        // Because the swap needs a space on each side of the word,
                                        // names such as order are left untouched.
                                        line = line.Replace(" or ", " || ").Replace(" and ", " && ");
                                        outLines.AddLast(line);
                                        lines.RemoveFirst();
                                    }
                                    else if (endCodeRegex.Match(line).Success)
                                    {
                                        // Only a line that is end on its own, in any letter case,
                                        // closes the block and sets the result.
                                        outLines.AddLast("}\n");
                                        lines.RemoveFirst();
                                        loopEnded = true;
                                        retval = true;
                                    }
                                    else
                                    {
                                        // Every occurrence of .strip in the line becomes .trim().
                                        line = line.Replace(".strip", ".trim()");

                                        // Same semicolon rule as in the complex form.
                                        if (!string.IsNullOrWhiteSpace(line) && !line.Trim().EndsWith("}"))
                                        {
                                            line += ";\n";
                                        }
                                        else
                                        {
                                            line += "\n";
                                        }

                                        outLines.AddLast(line);
                                        lines.RemoveFirst();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_IfLineRegex");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_IfLineRegex");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_IfLineRegex()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_IfLineRegex()");

            return retval;
        }

        /// <summary>
        /// Splits an assignment whose value ends with + case &lt;expr&gt; into a case block that
        /// sets tmpcase, followed by the assignment using tmpcase, by pushing new lines onto the
        /// head of lines. It returns true only when GetCaseBlockFromAssign returns a nonempty
        /// block.
        /// </summary>
        public static bool RefactorAssignWithCase (LinkedList<string> lines, ScriptVariables variableNames)
        {
            var retval = false;

            LoggerUtility.LogInfo("Starting BlockConverter.RefactorAssignWithCase()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.RefactorAssignWithCase()");

            try
            {
                if ((lines != null) && lines.Any())
                {
                    // total = base + case kind gives AssignVariable total (letters only), Content1
                    // base with its trailing space, and Condition kind. Content1 is the shortest
                    // text ending in whitespace that is followed by + and case.
                    var assignWithCaseRegex = new Regex(@"^(\s*)" +             // zero or more spaces at beginning of assignment
                                           @"(?<AssignVariable>[a-zA-Z]+)" +    // variable name
                                           @"(\s*)(=)(\s*)" +                   // "="
                                           @"(?<Content1>.*?\s)" +              // content before "+"
                                           @"(\s*)(\+)(\s*)" +                  // "+"
                                           @"(case)(\s*)" +                     // "case"
                                           @"(?<Condition>.*?[^\s])" +          // case expression
                                           @"(\s*)$"                            // trailing zero or more spaces
                    );

                    var line = lines.First.Value;
                    if (assignWithCaseRegex.Match(line).Success)
                    {
                        // For the example this reads total = base  + tmpcase, since Content1's
                        // trailing space is kept.
                        var tmpLine1 = assignWithCaseRegex.Replace(line, "${AssignVariable} = ${Content1} + tmpcase");
                        var newCaseStmt = assignWithCaseRegex.Replace(line, "${Condition}");

                        // GetCaseBlockFromAssign receives lines before tmpLine1 is pushed.
                        // tmpLine1 goes onto the head whether or not a block comes back.
                        var getCaseBlock = GetCaseBlockFromAssign(lines);
                        lines.AddFirst(tmpLine1);

                        if (getCaseBlock.Count > 0)
                        {
                            // The block's first line is replaced by tmpcase = case kind in the
                            // example, so the case now assigns to tmpcase.
                            var tmpLine2 = $"tmpcase = case {newCaseStmt}";
                            getCaseBlock.RemoveFirst();
                            getCaseBlock.AddFirst(tmpLine2);
                            // Pushing from the block's last element to its first keeps the block
                            // in order ahead of tmpLine1. The head then reads tmpcase = case kind,
                            // the rest of the block, then the rewritten total line.
                            while (getCaseBlock.Count > 0)
                            {
                                lines.AddFirst(getCaseBlock.Last.Value);
                                getCaseBlock.RemoveLast();
                            }

                            retval = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.RefactorAssignWithCase");
                NotificationUtility.NotifyException(ex, "BlockConverter.RefactorAssignWithCase");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.RefactorAssignWithCase()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.RefactorAssignWithCase()");

            return retval;
        }

        /// <summary>
        /// Converts a general if block. The header gets an opening brace, and the body is processed
        /// line by line, with nested constructs handed to their own converters, until a lone end or
        /// the end of input. It returns false only when, after IfDots_Test and IfThen_Test have
        /// run, the head does not start with if.
        /// </summary>
        public static bool Check_IfLine(LinkedList<string> lines, LinkedList<string> outLines, FieldEntry[] numericFields, ScriptVariables variableNames)
        {
            var retval = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_IfLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_IfLine()");

            try
            {
                if ((lines != null) && (outLines != null))
                {
                    if (lines.Count > 0)
                    {
                        // Any head starting with if fits, with or without parentheses, and the
                        // greedy .* makes the match span the rest of the line.
                        var ifRegex = new Regex(@"^\s*(if\s*[\(]?.*[\)]?)");
                        // Detects a conditional assignment header in the body, such as x = if (a)
                        // then 1 or x = (if (a) then 1, so it can be handed to
                        // Check_IfAssignThenLine.
                        var assignThenRegex = new Regex(@"(?<Variable>[a-zA-Z]+[0-9]*[_]*[0-9]*)" +
                                                                    @"\s*" +
                                                                    @"(?<Assign>[=+]+)" +
                                                                    @"\s*" +
                                                                    @"((\()(\s*))?if" +
                                                                    @"\s*" +
                                                                    @"\(" +
                                                                    @"(?<Condition>.*)" +
                                                                    @"\s*" +
                                                                    @"\)" +
                                                                    @"\s*" +
                                                                    "(then)" +
                                                                    @"\s*" +
                                                                    @"(?<Value>.*)" +
                                                                    @"$");
                        // else followed by a statement on the same line, as in else x = 1. It is
                        // tested before the bare else pattern, which would also match it.
                        var elseStatementRegex = new Regex(@"^\s*else\s*(?<Statement>(\s?[^\s]\s?)+)\s*$");
                        var elseCodeRegex = new Regex(@"\s*(?<Else>else)\s*");
                        // elsif (cond): stmt form; the next pattern is the elsif cond then stmt
                        // form, followed by any elsif with a condition and a lone elsif.
                        var elseifDotsRegex = new Regex(@"^\s*elsif\s*\(\s*(?<Condition>.*)\s*\)\s*:\s*(?<Statement>.+)\s*$");
                        var elseifThenRegex = new Regex(@"^\s*elsif(?<Condition>.*)then(?<Statement>.+)\s*$");
                        var elseifRegex = new Regex(@"((?<ElseIf>(elsif))\s*(?<Condition>(.*)))");
                        var elsifCodeRegex2 = new Regex(@"^(\s*)(?<ElsIf>elsif)(\s*)$");
                        var line = lines.First.Value;
                        // IfDots_Test and IfThen_Test receive the list and may change its head, so
                        // the head is read again after each of them.
                        IfDots_Test(lines);
                        line = lines.First.Value;
                        IfThen_Test(lines);
                        line = lines.First.Value;
                        if (ifRegex.Match(line).Success)
                        {
                            Check_ArrayIndexesLine(lines);
                            line = Substitutions(line);
                            // $& is the whole match, so the header gains " {" at its end: if (a >
                            // 1) becomes if (a > 1) { plus a newline.
                            line = ifRegex.Replace(line, "$& {") + "\n";
                            // MatchIndex_Test receives both the list and the header text, and the
                            // text it returns is what gets emitted.
                            line = MatchIndex_Test(lines, line);
                            lines.RemoveFirst();
                            outLines.AddLast(line);

                            var loopEnded = false;
                            while (!loopEnded)
                            {
                                // Note: Order is important; Some of these specific checks may get caught by more general ones
                                if (Check_BlankLine(lines, outLines) || Check_CommentLine(lines, outLines))
                                {
                                    continue;
                                }

                                // StaticChecks and Check_MinMaxCall run on every pass whose head
                                // is not taken by the blank or comment check.
                                StaticChecks(lines, outLines, numericFields, variableNames);
                                Check_MinMaxCall(lines);
                                #region Sched12
                                // Each check in this chain is tried in turn. Once one reports that
                                // it handled the head, the pass ends and the loop starts again, so
                                // chain order decides which converter gets a line that several
                                // could take.
                                if (Check_Sched12CodeArray(lines, outLines))
                                {
                                }
                                #endregion

                                #region Sched11
                                else if (Check_Sched11CodeArray(lines, outLines))
                                {
                                }
                                #endregion

                                #region Sched21
                                else if (Check_UptoLoop(lines, outLines, variableNames))
                                {

                                }
                                else if (Check_RegexLine(lines, outLines))
                                {

                                }
                                else if (Check_CaseLine(lines, outLines, variableNames, numericFields))
                                {

                                }
                                else if (Check_UptoLoop(lines, outLines, variableNames))
                                {
                                    // Check_UptoLoop is already tried earlier in the chain with
                                    // the same arguments. This message appears only if this second
                                    // call returns true.
                                    Console.WriteLine("Called second Check_UptoLoop.");
                                }
                                else if (Check_CaseAssignLine(lines, outLines, variableNames))
                                {

                                }
                                else if (Check_IfAssignLine(lines, outLines, numericFields, variableNames))
                                {

                                }
                                else if (Check_IfLineRegex(lines, outLines, numericFields, variableNames))
                                {

                                }
                                else
                                {
                                    // With no check matching and no lines left, the loop ends.
                                    if (lines.Count > 0)
                                    {
                                        line = lines.First.Value;
                                        line = MatchIndex_Test(lines, line);
                                        // The text MatchIndex_Test returned is overwritten by a
                                        // fresh read of the head, so only its effect on lines
                                        // carries forward.
                                        line = lines.First.Value;

                                        if (ifRegex.Match(line).Success)
                                        {
                                            // A nested if recurses into this method, and the inner
                                            // call consumes its own block.
                                            Check_IfLine(lines, outLines, numericFields, variableNames);
                                        }
                                        else if (assignThenRegex.Match(line).Success)
                                        {
                                            Check_IfAssignThenLine(lines, outLines, numericFields, variableNames);
                                        }
                                        else if (line.Trim() == "end")
                                        {
                                            // Only a line that is exactly end after trimming,
                                            // compared case-sensitively, closes the block here.
                                            // End_Replace produces the output for it.
                                            line = End_Replace(lines, outLines, line);
                                            loopEnded = true;
                                        }
                                        else if (elseStatementRegex.Match(line).Success)
                                        {
                                            // Tested before the bare else pattern, because that
                                            // pattern matches any line containing else.
                                            Else2_Replace(lines, outLines, elseStatementRegex, line);
                                        }
                                        else if (elseCodeRegex.Match(line).Success)
                                        {
                                            Else_Replace(lines, outLines);
                                        }
                                        else if (elsifCodeRegex2.Match(line.Trim()).Success) // A stand alone "elsif"
                                        {
                                            // A lone elsif line. ElseIf2_Replace gets only the
                                            // list and the line text, not outLines.
                                            line = ElseIf2_Replace(lines, line);
                                        }
                                        else if (elseifDotsRegex.Match(line).Success)
                                        {
                                            // The three elsif forms run from most to least
                                            // specific: colon form, then then form, then any
                                            // elsif.
                                            ElseIfDots_Replace(lines, outLines, elseifDotsRegex, line);
                                        }
                                        else if (elseifThenRegex.Match(line).Success)
                                        {
                                            ElseIfThen_Replace(lines, outLines, elseifThenRegex, line);
                                        }
                                        else if (elseifRegex.Match(line).Success)
                                        {
                                            ElseIf_Replace(lines, outLines, elseifRegex, line);
                                        }
                                        else if (line.Trim().Length > 0)
                                        {
                                            lines.RemoveFirst();
                                            // Anything else is emitted as a statement through
                                            // AddSemiColon.
                                            line = AddSemiColon(line);
                                            outLines.AddLast(line + "\n");
                                        }
                                    }
                                    else
                                    {
                                        loopEnded = true;
                                    }
                                }
                                #endregion
                            }

                            // We assume a success once we process (and add) the first line satisfying the if-stmt condition, as there might
                            // not be any "else" blocks.
                            retval = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_IfLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_IfLine");
                throw;
            }

            LoggerUtility.LogDebug("Status = {0}", retval);
            NotificationUtility.NotifyDebug("Status = {0}", retval);

            LoggerUtility.LogInfo("Ending BlockConverter.Check_IfLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_IfLine()");

            return retval;
        }

        /// <summary>
        /// Rewrites a .min call on an array literal in the head line into Math.min.apply, keeping a
        /// leading minus sign.
        /// </summary>
        public static void Check_ArrayMinLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_ArrayMinLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ArrayMinLine()");

            try
            {
                if ((lines != null) && (lines.Count > 0))
                {
                    // x = -[a, b].min becomes x = (-Math.min.apply(null,[a, b])). The Array group
                    // is greedy, so it spans from the first [ to the last ] before min.
                    var arrayMinRegex = new Regex(@"(?<Negate>[-]?)" +              // "-"
                                                  @"(?<Array>\[.*\])" +             // array
                                                  @".min"
                    );

                    var line = lines.First.Value;
                    if (arrayMinRegex.Match(line).Success)
                    {
                        line = arrayMinRegex.Replace(line, "(${Negate}Math.min.apply(null,${Array}))");
                        // The head is replaced in place, because RemoveFirst followed by AddFirst
                        // keeps the line at the front.
                        lines.RemoveFirst();
                        lines.AddFirst(line);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_ArrayMinLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_ArrayMinLine");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_ArrayMinLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ArrayMinLine()");
        }

        /// <summary>
        /// Turns each .to_i in the head line into the call .to_i(), and writes the head back even
        /// when nothing changed.
        /// </summary>
        public static void Check_ToILine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_ToILine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ToILine()");

            try
            {
                if ((lines != null) && (lines.Count > 0))
                {
                    var line = lines.First.Value;
                    // Adding () to every occurrence and then collapsing ()() leaves calls already
                    // written with parentheses unchanged. a.to_i + b.to_i() becomes a.to_i() +
                    // b.to_i()() and then a.to_i() + b.to_i().
                    line = line.Replace(".to_i", ".to_i()");
                    line = line.Replace(".to_i()()", ".to_i()");
                    lines.RemoveFirst();
                    lines.AddFirst(line);
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_ToILine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_ToILine");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_ToILine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ToILine()");
        }

    }
}
