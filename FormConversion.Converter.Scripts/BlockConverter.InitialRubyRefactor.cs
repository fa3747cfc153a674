/*
 * Rewrites Ruby-style script lines held in a LinkedList<string> into a JavaScript-like form
 * through a series of independent text passes. Each ref pass walks the input once and builds a new
 * list. It then calls Clear() on the caller's list and points the ref at the new one, so any other
 * reference to the old list object ends up empty, and callers must keep the reassigned reference.
 * Passes do nothing on a null or empty list, and most match one line at a time with regular
 * expressions; InitialRubyRefactor, RefactorMultilineArrayDefinition and Check_IfAssignCurLine
 * carry state across lines to join or split statements. Check_ComputeYearDef instead consumes
 * lines from the front of its input and appends converted text to a separate output list. Every
 * pass logs and notifies its start and end; on an exception it logs, notifies and rethrows, and
 * the end messages are skipped.
 */
using FormConversion.Shared.Contracts;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System;

namespace FormConversion.Converter.Scripts
{
    public static partial class BlockConverter
    {
        /// <summary>
        /// Each line is first space-collapsed by RemoveExtraSpaces, so the literal and regex
        /// matches below see single-spaced text. The first matching branch of the if/else chain
        /// wins, so a line is rewritten by at most one rule; lines that match nothing are kept as
        /// their space-collapsed copies.
        /// </summary>
        public static void InitialRubyRefactor(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo($"Starting BlockConverter.InitialRubyRefactor()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.InitialRubyRefactor()");
            try
            {
                if (lines != null && lines.Any())
                {
                    var tmpLines = new LinkedList<string>();
                    // Set by a line ending in '='; the next line that reaches the concat branch is
                    // appended to it. Officer, index, val and unless lines are tested earlier, so
                    // they neither clear this flag nor get joined.
                    bool concatNextLine = false;
                    // Exact single-spaced text of an inline officer assignment, which Contains
                    // must find character for character after space collapsing; the three strings
                    // differ only in the officer number.
                    string successfulOfficer1TopPart = "tmp = \"#{ixvenor.succ_officer1_name} #{ixvenor.succ_officer1_title} #{$1 if (ixvenor.succ_officer1_ssn_ein.strip =~ /^(\\d{3}-\\d\\d-\\d{4})$/)}\".squeeze(' ').strip";
                    string successfulOfficer2TopPart = "tmp = \"#{ixvenor.succ_officer2_name} #{ixvenor.succ_officer2_title} #{$1 if (ixvenor.succ_officer2_ssn_ein.strip =~ /^(\\d{3}-\\d\\d-\\d{4})$/)}\".squeeze(' ').strip";
                    string successfulOfficer3TopPart = "tmp = \"#{ixvenor.succ_officer3_name} #{ixvenor.succ_officer3_title} #{$1 if (ixvenor.succ_officer3_ssn_ein.strip =~ /^(\\d{3}-\\d\\d-\\d{4})$/)}\".squeeze(' ').strip";
                    // Matches an assignment inside an if, for example ' if (index =
                    // end_date_array.index(box3_2))'. The branch below splits it into ' index =
                    // end_date_array[box3_2]' followed by ' if (index)', both keeping the captured
                    // leading spacing.
                    Regex indexLineRegex = new Regex(@"^(?<Spacing>\s*)(?<LineStart>if\s*\()(?<IndexPart>index = end_date_array)(\.)(?<IndexCall>index)(\()(?<Box>box[1-9][0-9]*_[0-9]+)(\))(?<LineEnd>\)\s*)$");
                    // Matches an assignment whose right side opens with an inline val subtraction,
                    // e.g. " box5_1 = ((val = (box2_1 + '0' * 6)[0,6].to_i - (box2_2 + '0' *
                    // 6)[0,6].to_i) > 0 ? val : 0)". The two replacements below hoist that val
                    // assignment onto its own line and leave ' box5_1 = ((val) > 0 ? val : 0)'.
                    // ValPart needs single spaces exactly, which RemoveExtraSpaces provides.
                    Regex valLineRegex = new Regex(@"^(?<Spacing>\s*)(?<LineStart>box[1-9][0-9]*_[0-9]+\s*=\s*\(\()(?<ValPart>val = \(box[1-9][0-9]*_[0-9]+ \+ \'0\' \* 6\)\[0,6\].to_i - \(box[1-9][0-9]*_[0-9]+ \+ \'0\' \* 6\)\[0,6\].to_i)(?<LineEnd>.*)$");
                    // Matches a trailing 'unless ([a,b].include?(tmp.length))' with two
                    // single-digit lengths. The branch below turns 'print x unless
                    // ([4,9].include?(tmp.length))' into 'if (tmp.length != 4 and tmp.length !=
                    // 9)', '   print x' and 'end'; the if line carries no indentation.
                    Regex tmpLineRegex = new Regex(@"^(?<LineStart>.*)(\s)(?<Unless>unless \()(\[)(?<Item1>[0-9])(,)(?<Item2>[0-9])(\])(?<Condition>\.include\?\(tmp.length\))(\))(\s*)$");

                    foreach (string line in lines)
                    {
                        string tmpLine = RemoveExtraSpaces(line);

                        if (tmpLine.Contains(successfulOfficer1TopPart) || tmpLine.Contains(successfulOfficer2TopPart) || tmpLine.Contains(successfulOfficer3TopPart))
                        {
                            // The whole line is replaced by a fixed five-line if/else: tmp gets
                            // the SSN capture only when the pattern matched, and just name and
                            // title otherwise. Indentation and any other text on the source line
                            // are not carried over.
                            if (tmpLine.Contains(successfulOfficer1TopPart))
                            {
                                tmpLines.AddLast("if (ixvenor.succ_officer1_ssn_ein.strip =~ /^(\\d{3}-\\d\\d-\\d{4})$/)");
                                tmpLines.AddLast("   tmp = \"#{ixvenor.succ_officer1_name} #{ixvenor.succ_officer1_title} #{$1}\".squeeze(' ').strip");
                                tmpLines.AddLast("else");
                                tmpLines.AddLast("   tmp = \"#{ixvenor.succ_officer1_name} #{ixvenor.succ_officer1_title}\".squeeze(' ').strip");
                                tmpLines.AddLast("end");
                            }
                            else if (tmpLine.Contains(successfulOfficer2TopPart))
                            {
                                tmpLines.AddLast("if (ixvenor.succ_officer2_ssn_ein.strip =~ /^(\\d{3}-\\d\\d-\\d{4})$/)");
                                tmpLines.AddLast("   tmp = \"#{ixvenor.succ_officer2_name} #{ixvenor.succ_officer2_title} #{$1}\".squeeze(' ').strip");
                                tmpLines.AddLast("else");
                                tmpLines.AddLast("   tmp = \"#{ixvenor.succ_officer2_name} #{ixvenor.succ_officer2_title}\".squeeze(' ').strip");
                                tmpLines.AddLast("end");
                            }
                            else if (tmpLine.Contains(successfulOfficer3TopPart))
                            {
                                tmpLines.AddLast("if (ixvenor.succ_officer3_ssn_ein.strip =~ /^(\\d{3}-\\d\\d-\\d{4})$/)");
                                tmpLines.AddLast("   tmp = \"#{ixvenor.succ_officer3_name} #{ixvenor.succ_officer3_title} #{$1}\".squeeze(' ').strip");
                                tmpLines.AddLast("else");
                                tmpLines.AddLast("   tmp = \"#{ixvenor.succ_officer3_name} #{ixvenor.succ_officer3_title}\".squeeze(' ').strip");
                                tmpLines.AddLast("end");
                            }

                        }
                        else if (indexLineRegex.Match(tmpLine).Success)
                        {
                            var tmpLine0 = indexLineRegex.Replace(tmpLine, "${Spacing}${IndexPart}[${Box}]");
                            tmpLines.AddLast(tmpLine0);

                            tmpLine0 = indexLineRegex.Replace(tmpLine, "${Spacing}${LineStart}index${LineEnd}");
                            tmpLines.AddLast(tmpLine0);
                        }
                        else if (valLineRegex.Match(tmpLine).Success)
                        {
                            var tmpLine0 = valLineRegex.Replace(tmpLine, "${Spacing}${ValPart}");
                            tmpLines.AddLast(tmpLine0);

                            tmpLine0 = valLineRegex.Replace(tmpLine, "${Spacing}${LineStart}val${LineEnd}");
                            tmpLines.AddLast(tmpLine0);
                        }
                        else if (tmpLineRegex.Match(tmpLine).Success)
                        {
                            var tmpLine0 = tmpLineRegex.Replace(tmpLine, "if (tmp.length != ${Item1} and tmp.length != ${Item2})");
                            tmpLines.AddLast(tmpLine0);

                            tmpLine0 = tmpLineRegex.Replace(tmpLine, "   ${LineStart}");
                            tmpLines.AddLast(tmpLine0);

                            tmpLines.AddLast("end");
                        }
                        else if (tmpLine.Trim().EndsWith("=") && !concatNextLine)
                        {
                            concatNextLine = true;
                            tmpLines.AddLast(tmpLine);
                        }
                        else if (concatNextLine)
                        {
                            // The join targets whatever is last in tmpLines. That is normally the
                            // held '=' line, but if an officer, index, val or unless line came in
                            // between, it is the last line that branch emitted.
                            var tmpLine0 = tmpLines.Last.Value;
                            tmpLines.RemoveLast();
                            tmpLine0 += " " + tmpLine.Trim();
                            tmpLines.AddLast(tmpLine0);
                            concatNextLine = false;
                        }
                        else if (tmpLine.Trim() == ")")
                        {
                            var tmpLine0 = tmpLines.Last.Value;
                            tmpLines.RemoveLast();
                            tmpLine0 = tmpLine0.Trim() + ")";
                            tmpLines.AddLast(tmpLine0);
                        }
                        else if (tmpLine.Trim().StartsWith("df_val_list = ["))
                        {
                            // The box token pattern used across these passes is 'box', a number
                            // without a leading zero, '_' and digits.
                            Regex boxRegex = new Regex(@"box[1-9][0-9]*_[0-9]+");
                            if (boxRegex.Match(tmpLine).Success)
                            {
                                // Each box token in the df_val_list literal is replaced by the
                                // string BoxMatchQuoter returns for that match; Regex.Replace with
                                // an evaluator rewrites every match on the line.
                                var tmpLine0 = boxRegex.Replace(tmpLine, BoxMatchQuoter);
                                tmpLines.AddLast(tmpLine0);
                            }
                            else
                            {
                                tmpLines.AddLast(tmpLine);
                            }
                        }
                        else
                        {
                            tmpLines.AddLast(tmpLine);
                        }
                    }

                    lines.Clear();
                    lines = tmpLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, $"BlockConverter.InitialRubyRefactor");
                NotificationUtility.NotifyException(ex, $"BlockConverter.InitialRubyRefactor");
                throw;
            }
            LoggerUtility.LogInfo($"Ending BlockConverter.InitialRubyRefactor()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.InitialRubyRefactor()");
        }

        /// <summary>
        /// Collapses each run of space characters to one space while copying quoted text verbatim,
        /// so "a   =  'x  y'" becomes "a = 'x  y'"; tabs are not collapsed. Lines with no double
        /// space, and lines whose trimmed text starts with '#', are returned as they are. It is
        /// called once per input line, so its start and end messages appear for every line.
        /// </summary>
        private static string RemoveExtraSpaces(string line)
        {
            string tmpLine = line;
            LoggerUtility.LogInfo($"Starting BlockConverter.RemoveExtraSpaces()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.RemoveExtraSpaces()");
            try
            {
                if (line.Contains("  ") && !line.Trim().StartsWith("#"))
                {
                    tmpLine = string.Empty;
                    Queue<char> charQueue = new Queue<char>(line.ToCharArray());

                    while (charQueue.Count > 0)
                    {
                        char c = charQueue.Dequeue();
                        // A quote opens a segment that is copied up to the next quote of the same
                        // kind. No escape characters are recognised and the other quote kind is
                        // ignored inside it; with no closing quote, the rest of the line is copied
                        // as is.
                        if (c == '\'')
                        {
                            tmpLine += c.ToString();
                            // Precondition: the opening quote is not the last character of the
                            // line. Otherwise the queue is empty here, Dequeue throws
                            // InvalidOperationException, and the catch logs and rethrows it.
                            c = charQueue.Dequeue();
                            while (charQueue.Count > 0 && c != '\'')
                            {
                                tmpLine += c.ToString();
                                c = charQueue.Dequeue();
                            }
                            // Appends the closing quote, or the final character when the loop
                            // stopped because the queue ran out.
                            tmpLine += c.ToString();
                        }
                        else if (c == '\"')
                        {
                            tmpLine += c.ToString();
                            c = charQueue.Dequeue();
                            while (charQueue.Count > 0 && c != '\"')
                            {
                                tmpLine += c.ToString();
                                c = charQueue.Dequeue();
                            }
                            tmpLine += c.ToString();
                        }
                        else if (c == ' ')
                        {
                            // The first space of a run is kept and Peek drains the rest, so a run
                            // of any length shrinks to one space; this includes leading
                            // indentation.
                            tmpLine += c.ToString();
                            while (charQueue.Count > 0 && charQueue.Peek() == ' ')
                            {
                                c = charQueue.Dequeue();
                            }
                        }
                        else
                        {
                            tmpLine += c.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, $"BlockConverter.RemoveExtraSpaces");
                NotificationUtility.NotifyException(ex, $"BlockConverter.RemoveExtraSpaces");
                throw;
            }
            LoggerUtility.LogInfo($"Ending BlockConverter.RemoveExtraSpaces()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.RemoveExtraSpaces()");
            return tmpLine;
        }

        /// <summary>
        /// When the argument is a slash-delimited regex literal, the whole '.scan(/.../)' match is
        /// handed to ScanReplace. Any other '.scan(' text is renamed to '.match(' at every
        /// occurrence in the line.
        /// </summary>
        public static void Check_Scan(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo($"Starting BlockConverter.Check_Scan()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.Check_Scan()");
            // The greedy '.*' spans from the first '/' after '.scan(' to the last '/' that is
            // directly followed by ')', so several slashes on one line land in one match.
            Regex scanRegexRegex = new Regex(@"(\.scan)(\()(?<Regex>\/.*\/)(\))");
            try
            {
                if (lines != null && lines.Any())
                {
                    LinkedList<string> tmpLines = new LinkedList<string>();

                    foreach (string line in lines)
                    {
                        string tmpLine = line;
                        if (scanRegexRegex.Match(tmpLine).Success)
                        {
                            tmpLine = scanRegexRegex.Replace(tmpLine, ScanReplace);
                        }
                        else if (tmpLine.Contains(".scan("))
                        {
                            tmpLine = tmpLine.Replace(".scan(", ".match(");
                        }

                        tmpLines.AddLast(tmpLine);
                    }

                    lines.Clear();
                    lines = tmpLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, $"BlockConverter.Check_Scan");
                NotificationUtility.NotifyException(ex, $"BlockConverter.Check_Scan");
                throw;
            }

            LoggerUtility.LogInfo($"Ending BlockConverter.Check_Scan()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.Check_Scan()");
        }

        /// <summary>
        /// Joins an array literal spread over several lines into one line, starting at a line that
        /// is only 'boxN_M = ['. Any '#' comment lines found inside the literal are moved to a
        /// single line after the joined definition. The opening line is appended as is and becomes
        /// the accumulator. Each later code line pops it, extends it and pushes it back until
        /// SquareBracketsBalance accepts the text.
        /// </summary>
        public static void RefactorMultilineArrayDefinition(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo($"Starting BlockConverter.RefactorMultilineArrayDefinition()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.RefactorMultilineArrayDefinition()");
            try
            {
                if (lines != null && lines.Any())
                {
                    // True while a literal is open; while it is set, a second opening line is
                    // treated as an ordinary continuation.
                    bool refactor = false;
                    // Only 'boxN_M = [' with optional spaces and nothing after the bracket starts
                    // a join.
                    Regex mlArrayDefRegexRegex = new Regex(@"^(\s*)(box[1-9][0-9]*_[0-9]+)(\s*)(=)(\s*)(\[)(\s*)$");

                    LinkedList<string> tempLines = new LinkedList<string>();
                    // Comments met inside the literal are held here until it closes, so they do
                    // not split the joined line.
                    List<string> commentLines = new List<string>();

                    foreach (string line in lines)
                    {
                        string tmpLine = line;
                        if (mlArrayDefRegexRegex.Match(tmpLine).Success && !refactor)
                        {
                            refactor = true;
                        }
                        else if (refactor)
                        {
                            // A comment line is set aside. Popping the accumulator into tmpLine
                            // lets the shared AddLast below push it straight back, so this step
                            // leaves the output unchanged.
                            if (tmpLine.Trim().StartsWith("#"))
                            {
                                commentLines.Add(tmpLine);
                                tmpLine = tempLines.Last.Value;
                                tempLines.RemoveLast();
                            }
                            else
                            {
                                // Lines are concatenated with no separator, so each keeps its own
                                // leading whitespace: 'box3_1 = [', "  'a',", "  'b'", ']' become
                                // "box3_1 = [  'a',  'b']". Each continuation first passes through
                                // Check_TernaryRegex.
                                var oldLine = tempLines.Last.Value;
                                tempLines.RemoveLast();

                                tmpLine = Check_TernaryRegex(tmpLine);
                                tmpLine = oldLine + tmpLine;

                                // Once the brackets balance, the joined line is pushed here and
                                // tmpLine becomes the held comments joined with ', ', which the
                                // shared AddLast emits next; with no comments that is an empty
                                // line. If the input ends first, the partly joined text stays as
                                // the last line.
                                if (SquareBracketsBalance(tmpLine))
                                {
                                    refactor = false;
                                    tempLines.AddLast(tmpLine);
                                    tmpLine = string.Join(", ", commentLines);
                                    commentLines.Clear();
                                }
                            }
                        }

                        tempLines.AddLast(tmpLine);
                    }

                    lines.Clear();
                    lines = tempLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, $"BlockConverter.RefactorMultilineArrayDefinition");
                NotificationUtility.NotifyException(ex, $"BlockConverter.RefactorMultilineArrayDefinition");
                throw;
            }

            LoggerUtility.LogInfo($"Ending BlockConverter.RefactorMultilineArrayDefinition()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.RefactorMultilineArrayDefinition()");
        }

        /// <summary>
        /// Replaces one specific construct, a print loop guarded by an inline case on preparer
        /// identifiers, with fixed lines. The new lines first compute tmp from the case and then
        /// run the loop only if tmp matches the pattern. Every line from the one holding the begin
        /// mark through the one holding the end mark is dropped, and the six fixed lines take the
        /// place of the begin line.
        /// </summary>
        public static void RefactorComplexCaseBlock(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo($"Starting BlockConverter.RefactorComplexCaseBlock()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.RefactorComplexCaseBlock()");
            try
            {
                if (lines != null && lines.Any())
                {
                    bool removeLine = false;
                    // Both marks are found with Contains on the raw line, so their spacing must
                    // match exactly.
                    string beginRemoveLineMark = "$1.length.times do |i| print \"box2_#{85+i}\", $1[i,1] end if (case";
                    string endRemoveLineMark = "end).delete(\"^P0-9\") =~ /^((P|\\d)\\d{8})$/";
                    LinkedList<string> tmpLines = new LinkedList<string>();


                    foreach (string line in lines)
                    {
                        string tmpLine = line;
                        // The begin check sets removeLine before the append below, so the begin
                        // line itself is dropped. The end check runs after the append, so the end
                        // line is dropped too and the line after it is kept. A begin line that
                        // also holds the end mark is replaced on its own, and if no end mark
                        // follows, every remaining line is dropped.
                        if (line.Contains(beginRemoveLineMark))
                        {
                            removeLine = true;

                            tmpLines.AddLast("tmp = (case");
                            tmpLines.AddLast("   when(!preparer.ptin.strip.empty?): preparer.ptin");
                            tmpLines.AddLast("   when(!preparer.fein.strip.empty?): preparer.fein");
                            tmpLines.AddLast("   else preparer.ssn");
                            tmpLines.AddLast("end).delete(/[^P0-9]/g)");
                            tmpLines.AddLast(" $1.length.times do |i| print \"box2_#{85+i}\", $1[i,1] end if (tmp =~ /^((P|\\d)\\d{8})$/)");
                        }

                        if (!removeLine)
                        {
                            tmpLines.AddLast(tmpLine);
                        }

                        if (line.Contains(endRemoveLineMark))
                        {
                            removeLine = false;
                        }
                    }

                    lines.Clear();
                    lines = tmpLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, $"BlockConverter.RefactorComplexCaseBlock");
                NotificationUtility.NotifyException(ex, $"BlockConverter.RefactorComplexCaseBlock");
                throw;
            }

            LoggerUtility.LogInfo($"Ending BlockConverter.RefactorComplexCaseBlock()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.RefactorComplexCaseBlock()");
        }

        /// <summary>
        /// This routine replaces old conditional assingment like:
        /// 
        /// box4_3.replace('&', '')  if ixvenor.report.data.format == "verification"
        /// 
        /// With the new, explicit version:
        /// 
        /// if (ixvenor.report.data.format == "verification")
        ///    box4_3 = box4_3.replace('&', '')
        /// end
        /// </summary>
        public static void RefactorSelfAssignIf(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo($"Starting BlockConverter.RefactorSelfAssignIf()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.RefactorSelfAssignIf()");
            try
            {
                if (lines != null && lines.Any())
                {
                    // Anchored at column 0, so an indented line is left alone. Content ends at the
                    // first ')' that allows optional spaces and 'if' to follow, and the condition
                    // excludes trailing whitespace. The emitted lines carry no indentation beyond
                    // the three spaces on the assignment.
                    Regex assignIfRegex = new Regex(@"^(?<Box>box[1-9][0-9]*_[0-9]+)(?<Content>\.replace\(.*?\))(\s*)(if)(\s*)(?<Condition>.*?)(\s*)$");
                    LinkedList<string> tmpLines = new LinkedList<string>();

                    foreach (string line in lines)
                    {
                        string tmpLine = line;
                        

                        if (assignIfRegex.Match(tmpLine).Success)
                        {
                            tmpLines.AddLast(assignIfRegex.Replace(tmpLine, "if (${Condition})"));
                            tmpLines.AddLast(assignIfRegex.Replace(tmpLine, "   ${Box} = ${Box}${Content}"));
                            // 'end' replaces tmpLine so the shared AddLast emits it and the
                            // original line is not kept.
                            tmpLine = "end";
                        }


                        tmpLines.AddLast(tmpLine);
                    }

                    lines.Clear();
                    lines = tmpLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, $"BlockConverter.RefactorSelfAssignIf");
                NotificationUtility.NotifyException(ex, $"BlockConverter.RefactorSelfAssignIf");
                throw;
            }

            LoggerUtility.LogInfo($"Ending BlockConverter.RefactorSelfAssignIf()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.RefactorSelfAssignIf()");
        }

        /// <summary>
        /// Rewrites only the text '] != nil', with that exact spacing after a closing bracket, as
        /// '] != null'. string.Replace changes every occurrence on the line, and other nil
        /// comparisons stay as they are.
        /// </summary>
        public static void Check_NotNil(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo($"Starting BlockConverter.Check_NotNil()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.Check_NotNil()");
            try
            {
                if (lines != null && lines.Any())
                {
                    string nilMark = "] != nil";
                    LinkedList<string> tmpLines = new LinkedList<string>();

                    foreach (string line in lines)
                    {
                        string tmpLine = line;
                        if (tmpLine.Contains(nilMark))
                        {
                            tmpLine = tmpLine.Replace(nilMark, "] != null");
                        }
                        tmpLines.AddLast(tmpLine);
                    }

                    lines.Clear();
                    lines = tmpLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, $"BlockConverter.Check_NotNil");
                NotificationUtility.NotifyException(ex, $"BlockConverter.Check_NotNil");
                throw;
            }

            LoggerUtility.LogInfo($"Ending BlockConverter.Check_NotNil()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.Check_NotNil()");
        }

        /// <summary>
        /// This pass consumes lines from the front of its input list and appends converted text to
        /// outLines, each piece ending in '\n'. It acts only when the first line is exactly 'def
        /// compute_year(month)' with no indentation. It then returns true once the def's closing
        /// 'end' has been converted; otherwise it returns false and leaves both lists untouched.
        /// </summary>
        public static bool Check_ComputeYearDef(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool refactorReturnValue = false;
            LoggerUtility.LogInfo($"Starting BlockConverter.Check_ComputeYearDef()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.Check_ComputeYearDef()");
            try
            {
                if (lines != null && lines.Any())
                {
                    Regex computeYearMonthStartRegex = new Regex(@"^(def)(\s+)(compute_year\(month\))(\s*)$");
                    // Matches a 'when (N): [...]' arm. The leading \s* is part of the match, so '
                    // when (3): [1, 2]' becomes 'if (month == 3) { return [1, 2]; }' with no
                    // indentation. Array runs to the last ']' before any trailing whitespace.
                    Regex caseWhenRegex = new Regex(@"(\s*)(when)(\s*)(\((?<Month>[0-9]+)\))(\s*)(:)(\s*)(?<Array>\[.*?\])(\s*)$");
                    // The outer Any() check guarantees that First is not null here.
                    var firstLine = lines.First.Value;
                    if (computeYearMonthStartRegex.Match(firstLine).Success)
                    {
                        outLines.AddLast($"function compute_year(month) {{\n");
                        lines.RemoveFirst();
                        bool refactoringComplete = false;
                        // refactorLine is true from 'case (month)' up to its 'end'. first makes
                        // the first arm an 'if' and every later arm an 'else if'.
                        bool refactorLine = false;
                        bool first = true;

                        // Precondition: the def is closed by a bare 'end' outside the case. If the
                        // input runs out first, lines.First is null and the loop throws.
                        while (!refactoringComplete)
                        {
                            firstLine = lines.First.Value;
                            // The case line itself falls into the branch below, matches neither
                            // test and is dropped. The same happens to any line inside the case
                            // that is not a 'when (N): [...]' arm, such as an else clause.
                            if (firstLine.Contains("case (month)"))
                            {
                                refactorLine = true;
                            }

                            if (refactorLine)
                            {
                                // This 'end' closes the case and is dropped; the next bare 'end'
                                // outside the case closes the function.
                                if (firstLine.Trim() == "end")
                                {
                                    refactorLine = false;
                                }
                                else if (caseWhenRegex.Match(firstLine).Success)
                                {
                                    if (first)
                                    {
                                        var tmpLine = caseWhenRegex.Replace(firstLine, $"if (month == ${{Month}}) {{ return ${{Array}}; }}\n");
                                        outLines.AddLast(tmpLine);
                                        first = false;
                                    }
                                    else
                                    {
                                        var tmpLine = caseWhenRegex.Replace(firstLine, $"else if (month == ${{Month}}) {{ return ${{Array}}; }}\n");
                                        outLines.AddLast(tmpLine);
                                    }

                                }
                            }
                            else if (firstLine.Trim() == "end")
                            {
                                // The closing brace is emitted here, and this is the only path
                                // that sets the return value to true.
                                outLines.AddLast("}\n");
                                refactoringComplete = true;
                                refactorReturnValue = true;
                            }
                            else
                            {
                                // Lines outside the case are copied through, and '#' comments get
                                // a '// ' prefix while keeping their '#'.
                                if (firstLine.Trim().StartsWith("#"))
                                {
                                    firstLine = "// " + firstLine;
                                }
                                outLines.AddLast(firstLine + "\n");
                            }

                            // Every examined line is removed, including the closing 'end', so on
                            // return lines holds only what followed the def.
                            lines.RemoveFirst();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, $"BlockConverter.Check_ComputeYearDef");
                NotificationUtility.NotifyException(ex, $"BlockConverter.Check_ComputeYearDef");
                throw;
            }

            LoggerUtility.LogInfo($"Ending BlockConverter.Check_ComputeYearDef()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.Check_ComputeYearDef()");
            return refactorReturnValue;
        }

        public static void Check_AssignmentLineStringArray(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo($"Starting BlockConverter.Check_AssignmentLineStringArray()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.Check_AssignmentLineStringArray()");
            try
            {
                if (lines != null && lines.Any())
                {
                    // Rewrites a two-argument index on a bare identifier as a substr call, so '
                    // box7_2 = name[0, 10]' becomes '  box7_2 = name.substr(0, 10)'. Start ends at
                    // the first comma that lets the rest match, and End runs to the final ']'. A
                    // receiver containing '.' or other punctuation does not match, so such lines
                    // stay.
                    Regex arrayDefRegex = new Regex(@"^(?<Spacer>\s*)(?<Assignee>box[1-9][0-9]*_[0-9]+)(\s*)(=)(\s*)(?<Variable>[a-zA-Z0-9_]+)(\[)(?<Start>.*?[^,])(\s*)(,)(\s*)(?<End>.*?[^\]])(\])(\s*)$");
                    LinkedList<string> tmpLines = new LinkedList<string>();

                    foreach (string line in lines)
                    {
                        string tmpLine = line;
                        if (arrayDefRegex.Match(tmpLine).Success)
                        {
                            tmpLine = arrayDefRegex.Replace(tmpLine, $"${{Spacer}}${{Assignee}} = ${{Variable}}.substr(${{Start}}, ${{End}})");
                        }
                        tmpLines.AddLast(tmpLine);
                    }

                    lines.Clear();
                    lines = tmpLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, $"BlockConverter.Check_AssignmentLineStringArray");
                NotificationUtility.NotifyException(ex, $"BlockConverter.Check_AssignmentLineStringArray");
                throw;
            }

            LoggerUtility.LogInfo($"Ending BlockConverter.Check_AssignmentLineStringArray()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.Check_AssignmentLineStringArray()");
        }

        public static void Check_SelfReplace(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo($"Starting BlockConverter.Check_SelfReplace()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.Check_SelfReplace()");
            try
            {
                if (lines != null && lines.Any())
                {
                    LinkedList<string> tmpLines = new LinkedList<string>();
                    // Only a line that is solely 'boxN_M.replace('')', apart from surrounding
                    // whitespace, becomes 'boxN_M = ""' with its indentation kept; a replace with
                    // any other argument is left alone.
                    Regex selfReplaceRegex = new Regex(@"^(?<Spacing>\s*)(?<Box>box[1-9][0-9]*_[0-9]+)(\.replace\(\'\'\))(\s*)$");

                    foreach (string line in lines)
                    {
                        string tmpLine = line;
                        if (selfReplaceRegex.Match(line).Success)
                        {
                            tmpLine = selfReplaceRegex.Replace(line, $"${{Spacing}}${{Box}} = \"\"");
                        }
                        tmpLines.AddLast(tmpLine);
                    }

                    lines.Clear();
                    lines = tmpLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, $"BlockConverter.Check_SelfReplace");
                NotificationUtility.NotifyException(ex, $"BlockConverter.Check_SelfReplace");
                throw;
            }

            LoggerUtility.LogInfo($"Ending BlockConverter.Check_SelfReplace()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.Check_SelfReplace()");
        }

        /// <summary>
        /// Unwraps a '$CUR %' formatted assignment whose value is a parenthesised if expression. A
        /// line ending in 'then &lt;number&gt;' is split into 'Variable = (IfStatement' and a
        /// tab-indented number line. A line that only opens the expression is emitted as 'Variable
        /// = (IfStatement' and starts paren tracking. The following lines pass through unchanged
        /// until the parentheses close, and then 'Variable = Variable.fixed(precision)' is added
        /// after the closing line.
        /// </summary>
        public static void Check_IfAssignCurLine(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo($"Starting BlockConverter.Check_IfAssignCurLine()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.Check_IfAssignCurLine()");
            try
            {
                if (lines != null && lines.Any())
                {
                    LinkedList<string> tmpLines = new LinkedList<string>();

                    // IfStatement uses a .NET balancing group: (?<open>...) pushes on '(',
                    // (?<-open>...) pops on ')', and (?(open)(?!)) fails while any push remains.
                    // IfStatement therefore holds balanced parentheses only, and the '(' just
                    // before it stays unmatched on the line.
                    Regex ifAssignCurStartLineRegex = new Regex(@"(?<Variable>.*)(\s*)(?<Equal>=)(\s*)(?<CurFormat>\$CUR\s*\%)(\s*)(\()(?<IfStatement>(?:[^()]|(?<open>\()|(?<-open>\)))*(?(open)(?!)))(\s*)$");
                    // This is the start regex plus a trailing 'then <number>'. It is tested first
                    // because the start regex's IfStatement can also absorb text such as 'then 5',
                    // so a one-line form would otherwise be taken as an opening line.
                    Regex ifAssignCurOneLineRegex = new Regex(@"(?<Variable>.*)(\s*)(?<Equal>=)(\s*)(?<CurFormat>\$CUR\s*\%)(\s*)(\()(?<IfStatement>(?:[^()]|(?<open>\()|(?<-open>\)))*(?(open)(?!)))(\s*)(then)(\s*)(?<Number>[0-9.]+)$");

                    bool inCurLine = false;
                    string endCurLine = string.Empty;
                    int parenCount = 0;
                    foreach (string line in lines)
                    {
                        string tmpLine = line;

                        if (ifAssignCurOneLineRegex.Match(line).Success)
                        {
                            // This form sets no tracking state and gets no fixed(precision) line.
                            var tmpLine0 = ifAssignCurOneLineRegex.Replace(line, "${Variable} = (${IfStatement}");
                            tmpLines.AddLast(tmpLine0);
                            tmpLine = ifAssignCurOneLineRegex.Replace(line, $"\t\t${{Number}}");
                        }
                        else if (ifAssignCurStartLineRegex.Match(line).Success)
                        {
                            inCurLine = true;
                            // The count starts at 1 for the unmatched '(' before IfStatement,
                            // which the balanced group leaves open.
                            parenCount = 1;
                            // The fixed(precision) line is built now because Variable is captured
                            // only on this line; it is emitted after the closing line.
                            endCurLine = ifAssignCurStartLineRegex.Replace(line, "${Variable} = ${Variable}.fixed(precision)");
                            tmpLine = ifAssignCurStartLineRegex.Replace(line, "${Variable} = (${IfStatement}");
                        }
                        else if (inCurLine)
                        {
                            // Every '(' and ')' is counted, including any inside quotes. Example:
                            // after the opening line the count is 1, and a line 'x(1))' adds one
                            // and removes two, giving 0 and closing the expression.
                            for (int i = 0; i < tmpLine.Length; i++)
                            {
                                char c = tmpLine[i];
                                if (c == '(')
                                {
                                    parenCount = parenCount + 1;
                                }

                                if (c == ')')
                                {
                                    parenCount = parenCount - 1;
                                }
                            }

                            // The closing line is added here and tmpLine is swapped for the
                            // pending fixed line, so the shared AddLast emits it next. An opening
                            // line met while tracking restarts the count at 1 and replaces the
                            // pending line, while a one-line form leaves the count untouched.
                            if (parenCount <= 0)
                            {
                                tmpLines.AddLast(tmpLine);
                                tmpLine = endCurLine;
                                endCurLine = string.Empty;
                                inCurLine = false;
                            }

                        }
                        tmpLines.AddLast(tmpLine);
                    }

                    lines.Clear();
                    lines = tmpLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, $"BlockConverter.Check_IfAssignCurLine");
                NotificationUtility.NotifyException(ex, $"BlockConverter.Check_IfAssignCurLine");
                throw;
            }

            LoggerUtility.LogInfo($"Ending BlockConverter.Check_IfAssignCurLine()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.Check_IfAssignCurLine()");
        }

        public static void Check_StripTrim(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo($"Starting BlockConverter.Check_StripTrim()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.Check_StripTrim()");
            try
            {
                if (lines != null && lines.Any())
                {
                    LinkedList<string> tmpLines = new LinkedList<string>();

                    foreach (string line in lines)
                    {
                        // Every '.strip.trim()' is collapsed to '.trim()', and lines without it
                        // are copied unchanged.
                        string tmpLine = line.Replace(".strip.trim()", ".trim()");
                        tmpLines.AddLast(tmpLine);
                    }

                    lines.Clear();
                    lines = tmpLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, $"BlockConverter.Check_StripTrim");
                NotificationUtility.NotifyException(ex, $"BlockConverter.Check_StripTrim");
                throw;
            }

            LoggerUtility.LogInfo($"Ending BlockConverter.Check_StripTrim()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.Check_StripTrim()");
        }
    }
}
