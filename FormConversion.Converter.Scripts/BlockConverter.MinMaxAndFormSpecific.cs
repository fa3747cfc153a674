/*
 * Rewrites lists of script lines, one string per line, from a Ruby-like source form toward
 * TypeScript-style output. The void methods that take the list by ref scan every line, build a new
 * list and then swap it in for the caller, leaving null or empty input untouched. The Check_Def
 * methods and Check_CaseLineInConcatenation look only at the head of the list: on a recognised
 * line they remove the consumed source lines, and the def checks append a ready-made replacement
 * to outLines and return true. Check_MinMaxCall rewrites the head line in place. Every method logs
 * and notifies on entry and exit; on an exception it logs, notifies and rethrows, so no exit entry
 * is written for a failed call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using FormConversion.Shared.ScriptConverter;
using FormConversion.Shared.Contracts;

namespace FormConversion.Converter.Scripts
{
    public static partial class BlockConverter
    {

        #region BLOCK REFACTORING MEMBERS

        /// <summary>
        /// Rewrites 'boxN_M = if (cond) : ''' headers that open either an else block or a $CUR %
        /// case block. blockState is 0 outside any block, 1 after a header, 2 in a '(box - case'
        /// block, 3 in a '[(box - case' block that ends with a max, and 4 in an else block. Lines
        /// that match no transition are copied unchanged.
        /// </summary>
        public static void RefactorIfElseCurCase(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.RefactorIfElseCurCase()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.RefactorIfElseCurCase()");

            try
            {
                // Null or empty input is left as it is, and the ref variable is not reassigned.
                if (lines != null && lines.Any())
                {
                    LinkedList<string> tempLines = new LinkedList<string>();
                    
                    // Anchored at the start of the line with no leading whitespace allowed.
                    // Example: "box3_1 = if (a > b) : ''" gives Box 'box3_1' and Condition 'a >
                    // b'.
                    Regex startblock = new Regex(@"^(?<Box>box[1-9][0-9]*_[0-9]+)(\s*)(=)(\s*)(if)(\s*)(\()(?<Condition>.*)(\))(\s*)(:)(\s*)(?<EmptyString>\'\')(\s*)$");
                    // Box may carry dotted members, e.g. '$CUR % (box2_1.to_f - case' captures
                    // 'box2_1.to_f'. The fixed variant below differs only in accepting '[' or '[('
                    // before the box.
                    Regex CaseCur = new Regex(@"^(\s*)(\$CUR \% )(\()(?<Box>box[1-9][0-9]*_[0-9]+(\.[a-zA-Z0-9_\(\)]+)*)(\s*)(\- case)(\s*)$");
                    Regex CaseCurFixed = new Regex(@"^(\s*)(\$CUR \% )(\[\(?)(?<Box>box[1-9][0-9]*_[0-9]+(\.[a-zA-Z0-9_\(\)]+)*)(\s*)(\- case)(\s*)$");
                    // Content must be wrapped in parentheses, e.g. 'else (x)' keeps '(x)' as
                    // Content.
                    Regex ElseBlock = new Regex(@"^(\s*)(?<Else>else)(\s*)(?<Content>\((.*)+\))(\s*)$");


                    int blockState = 0;
                    // boxAssigned and boxCaseCur carry names from the header and the case line to
                    // the closing line, and they are cleared whenever the state returns to 0.
                    string boxAssigned = string.Empty;
                    string boxCaseCur = string.Empty;


                    foreach (string line in lines)
                    {
                        // outLine defaults to the input line, so lines outside a block, or not
                        // matching a transition, pass through unchanged.
                        string outLine = line;

                        // The header is tested first, so a new header restarts the state at 1 even
                        // in the middle of another block.
                        if (startblock.Match(line).Success)
                        {
                            // Because the match is anchored over the whole line, replacing it with
                            // a single group yields just that group, here the box name.
                            boxAssigned = startblock.Replace(line, "${Box}");

                            // The header keeps the condition but drops the ": ''" tail, e.g.
                            // 'box3_1 = if (a > b)'.
                            string headerLine = startblock.Replace(line, "${Box} = if (${Condition})");
                            tempLines.AddLast(headerLine);

                            // The header line becomes two output lines: the condition line added
                            // above, then '' as this line's own output.
                            outLine = "''";
                            blockState = 1;
                        }
                        else if (blockState == 1 && ElseBlock.Match(line).Success)
                        {
                            // Example: 'else (x)' becomes 'else' followed by '(x)'; state 4 then
                            // waits for a line whose trimmed text is 'end'.
                            tempLines.AddLast("else");
                            outLine = ElseBlock.Replace(line, "${Content}");

                            blockState = 4;
                        }
                        else if (blockState == 1 && CaseCur.Match(line).Success)
                        {
                            // The case line becomes '<header box> = (case'; the box from the case
                            // line is kept for the closing subtraction.
                            outLine = string.Format("{0} = (case", boxAssigned);
                            boxCaseCur = CaseCur.Replace(line, "${Box}");

                            blockState = 2;
                        }
                        else if (blockState == 1 && CaseCurFixed.Match(line).Success)
                        {
                            outLine = string.Format("{0} = (case", boxAssigned);
                            boxCaseCur = CaseCurFixed.Replace(line, "${Box}");

                            blockState = 3;
                        }
                        else if (blockState == 2 && line.Trim() == "end)")
                        {
                            // Trace with header box3_1 and case box box2_1: 'end)' becomes 'end)',
                            // 'box2_1 - box3_1', then 'box3_1.fixed(precision)' as this line's own
                            // output.
                            tempLines.AddLast("end)");
                            tempLines.AddLast(string.Format("{0} - {1}", boxCaseCur, boxAssigned));
                            outLine = string.Format("{0}.fixed(precision)", boxAssigned);

                            blockState = 0;
                            boxAssigned = string.Empty;
                            boxCaseCur = string.Empty;
                        }
                        else if (blockState == 3)
                        {
                            // In state 3 every line that is not a new header enters this branch,
                            // so no else or case transition is tested until a closing line is
                            // seen. Both closing forms, with or without the ')', emit the same
                            // three lines as state 2 and then '[box3_1, 0.0].max'.
                            if ((line.Trim() == "end), 0.0].max") || (line.Trim() == "end, 0.0].max"))
                            {
                                tempLines.AddLast("end)");
                                tempLines.AddLast(string.Format("{0} - {1}", boxCaseCur, boxAssigned));
                                tempLines.AddLast(string.Format("{0}.fixed(precision)", boxAssigned));

                                outLine = string.Format("[{0}, 0.0].max", boxAssigned);
                                blockState = 0;
                                boxAssigned = string.Empty;
                                boxCaseCur = string.Empty;
                            }
                        }
                        else if (blockState == 4 && line.Trim() == "end")
                        {
                            // The 'end' line itself is still copied by the shared AddLast below.
                            blockState = 0;
                            boxAssigned = string.Empty;
                            boxCaseCur = string.Empty;
                        }


                        // Every input line yields exactly one line here, after any extra lines the
                        // branches above added.
                        tempLines.AddLast(outLine);
                    }

                    // The original list is emptied before the ref parameter is pointed at the new
                    // list, so any other reference to the original list sees it empty while the
                    // caller's variable sees the rewritten lines.
                    lines.Clear();
                    lines = tempLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.RefactorIfElseCurCase");
                NotificationUtility.NotifyException(ex, "BlockConverter.RefactorIfElseCurCase");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.RefactorIfElseCurCase()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.RefactorIfElseCurCase()");
        }

        /// <summary>
        /// Adds call parentheses to '.succ' members, e.g. 'n = d.succ, x' becomes 'n = d.succ(),
        /// x'.
        /// </summary>
        public static void Check_SuccLine(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_SuccLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_SuccLine()");

            try
            {
                if (lines != null && lines.Any())
                {
                    LinkedList<string> tempLines = new LinkedList<string>();

                    // '.succ' must be followed by one of '.', ')', '}', space or comma, so a
                    // '.succ' at the very end of a line, or one already followed by '(', does not
                    // make the line qualify.
                    Regex succLineRegex = new Regex(@"(\.succ[.)} ,])");

                    foreach (string line in lines)
                    {
                        string tempLine = line;

                        if (succLineRegex.Match(line).Success)
                        {
                            // Once the line qualifies, plain string replacement rewrites every
                            // '.succ' on it, not only the occurrence that matched.
                            tempLine = line.Replace(".succ", ".succ()");
                        }

                        tempLines.AddLast(tempLine);
                    }

                    lines.Clear();
                    lines = tempLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_SuccLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_SuccLine");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_SuccLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_SuccLine()");
        }

        /// <summary>
        /// Renames every '.index(' call to '.indexOf(' on every line; lines without it are copied
        /// as they are.
        /// </summary>
        public static void Check_ReplaceIndexCall(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_ReplaceIndexCall()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ReplaceIndexCall()");

            try
            {
                if (lines != null && lines.Any())
                {
                    LinkedList<string> tempLines = new LinkedList<string>();
                    
                    foreach (string line in lines)
                    {
                        string tempLine = line.Replace(".index(", ".indexOf(");
                        tempLines.AddLast(tempLine);
                    }

                    lines.Clear();
                    lines = tempLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_ReplaceIndexCall");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_ReplaceIndexCall");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_ReplaceIndexCall()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ReplaceIndexCall()");
        }

        /// <summary>
        /// Finds the literal text 'amap_8(cd_data[x,1])' and replaces each occurrence with whatever
        /// CdDataReplace returns for that match; other lines are copied unchanged.
        /// </summary>
        public static void Check_CdDataSubString(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_CdDataSubString()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_CdDataSubString()");

            try
            {
                if (lines != null && lines.Any())
                {
                    LinkedList<string> tempLines = new LinkedList<string>();
                    
                    // The brackets, parentheses and comma are escaped, so only that exact spelling
                    // with no spaces matches.
                    Regex sub_x1 = new Regex(@"(amap_8\(cd_data\[x,1\]\))");

                    foreach (string line in lines)
                    {
                        string tempLine = line;

                        if (sub_x1.Match(line).Success)
                        {
                            tempLine = sub_x1.Replace(line, new MatchEvaluator(CdDataReplace));
                        }

                        tempLines.AddLast(tempLine);
                    }

                    lines.Clear();
                    lines = tempLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_CdDataSubString");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_CdDataSubString");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_CdDataSubString()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_CdDataSubString()");
        }

        /// <summary>
        /// Looks only at the first line and drops it when it is a bare 'boxN_M += case' line, e.g.
        /// '  box5_2 += case'. outLines is not written, and the returned flag is false whether or
        /// not a line was removed. Log entries use the name Check_CaseInConcatenation.
        /// </summary>
        public static bool Check_CaseLineInConcatenation(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool changeApply = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_CaseInConcatenation()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_CaseInConcatenation()");

            try
            {
                // Whitespace is required on both sides of '+=', so 'box5_2+=case' is kept.
                Regex caseRegex = new Regex(@"^(\s*)(?<Box>box[1-9][0-9]*_[0-9]+)(\s+)(\+=)(\s+)(case)(\s*)$");

                if (lines.Any())
                {
                    string line = lines.First.Value;

                    if (caseRegex.Match(line).Success)
                    {

                        lines.RemoveFirst();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_CaseInConcatenation");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_CaseInConcatenation");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_CaseInConcatenation()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_CaseInConcatenation()");

            return changeApply;
        }

        /// <summary>
        /// Turns a self-assignment of a replace call, 'boxN_M = boxN_M.replace(args)rest', into
        /// 'boxN_M = (args)rest'; assignments between two different boxes are copied unchanged.
        /// </summary>
        public static void RefactorSelfReplace(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.RefactorSelfReplace()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.RefactorSelfReplace()");

            try
            {
                // Parameters uses .NET balancing groups: each '(' pushes onto open, each ')' pops
                // it, and (?(open)(?!)) fails unless all are closed, so 'box2_0.replace(f(1),
                // 'a')' captures the whole '(f(1), 'a')'. Extra takes the rest of the line,
                // trailing whitespace included.
                Regex startblock = new Regex(@"^(\s*)(?<AssignBox>box[1-9][0-9]*_[0-9]+)(\s*)(=)(\s*)(?<Box>box[1-9][0-9]*_[0-9]+)(?<Replace>\.replace)(?<Parameters>\((?:[^()]|(?<open>\()|(?<-open>\)))*(?(open)(?!))\))(?<Extra>.*)(\s*)$");

                if (lines.Any())
                {
                    LinkedList<string> tempLines = new LinkedList<string>();
                    
                    foreach (string line in lines)
                    {
                        string tempLine = line;

                        if (startblock.Match(line).Success)
                        {
                            string box2 = startblock.Replace(line, "${AssignBox}");     // Should be something like "box2_0"
                            string box1 = startblock.Replace(line, "${Box}");           // Should be something like "box1_0"

                            // Example: 'box2_0 = box2_0.replace(x).strip' becomes 'box2_0 =
                            // (x).strip'.
                            if (box2 == box1)
                            {
                                // The whole match, leading whitespace included, is replaced, so
                                // indentation is dropped from rewritten lines.
                                tempLine = startblock.Replace(line, "${Box} = ${Parameters}${Extra}");
                            }
                        }

                        tempLines.AddLast(tempLine);
                    }

                    lines.Clear();
                    lines = tempLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.RefactorSelfReplace");
                NotificationUtility.NotifyException(ex, "BlockConverter.RefactorSelfReplace");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.RefactorSelfReplace()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.RefactorSelfReplace()");
        }

        /// <summary>
        /// Handles a heredoc-and-eval pattern: 'codeN = &lt;&lt;ENDOFSTRINGN', the body lines, the
        /// 'ENDOFSTRINGN' marker and 'eval(codeN)'. The opening, marker and eval lines are kept but
        /// prefixed with '#', and each body line goes through CheckForStringSubstitutionLine.
        /// Separately, 'A.upto(B) do |i|' loop headers get '{', and an 'end' directly after an eval
        /// line can become '}'.
        /// </summary>
        public static void RefactorEndOfStringEval(ref LinkedList<string> lines)
        {

            LoggerUtility.LogInfo("Starting BlockConverter.RefactorEndOfStringEval()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.RefactorEndOfStringEval()");

            try
            {

                // Only a single digit from 1 to 9 is accepted in the code variable and marker
                // names.
                Regex code1 = new Regex(@"^(\s*)(?<Variable>code[1-9])(\s*)(=)(\s*)(?<Operator>\<\<)(?<Marker>ENDOFSTRING[1-9])(\s*)$");
                Regex end1 = new Regex(@"^(\s*)(?<Marker>ENDOFSTRING[1-9])(\s*)$");
                Regex eval1 = new Regex(@"^(\s*)(eval\()(?<Variable>code[1-9])(\))(\s*)$");
                // Matches loop headers such as '1.upto(5) do |i|' with nothing but whitespace
                // around them.
                Regex for1 = new Regex(@"^(\s*)(?<Upto>[0-9]+\.upto\([0-9]+\))(\s+)(do)(\s+)(\|i\|)(\s*)$");

                // replacing is true between the opening line and the eval line; ending is true
                // only for the single line after the eval line.
                bool replacing = false;
                bool ending = false;
                string codeVar = string.Empty;
                string markerVar = string.Empty;
                
                if (lines.Any())
                {
                    LinkedList<string> tempLines = new LinkedList<string>();

                    // forLoop is set by the first loop header and never cleared, so it stays true
                    // for the rest of the list.
                    bool forLoop = false;

                    foreach (string line in lines)
                    {
                        string tempLine = line;

                        if (for1.Match(tempLine).Success)
                        {
                            forLoop = true;
                            // Only ' do ' with exactly one space on each side is replaced; the
                            // regex also accepts other whitespace, in which case the line passes
                            // through unchanged apart from setting forLoop.
                            tempLine = tempLine.Replace(" do ", " { ");
                        }
                        else if (code1.Match(tempLine).Success)
                        {
                            // Skip this one...
                            codeVar = code1.Replace(tempLine, "${Variable}");
                            // The variable and marker names are kept so the later marker and eval
                            // lines can be checked against them.
                            markerVar = code1.Replace(tempLine, "${Marker}");
                            tempLine = "#" + tempLine;
                            replacing = true;

                        }
                        else if (end1.Match(tempLine).Success)
                        {
                            // This branch comes before the replacing branch, so the marker line
                            // ends the body and is not passed to the substitution check.
                            string marker = end1.Replace(tempLine, "${Marker}");
                            if (marker.Trim() != markerVar.Trim())
                            {
                                // A marker that differs from the opening one, e.g. ENDOFSTRING2
                                // after ENDOFSTRING1, aborts the whole pass through the catch
                                // below. A marker with no earlier opening line also fails, since
                                // markerVar is then empty.
                                throw new Exception(string.Format("Mismatched ENDOFSTRING eval problem: {0} != {1}",markerVar, marker));
                            }
                            tempLine = "#" + tempLine;

                        }
                        else if (eval1.Match(line).Success)
                        {
                            // As with the marker, an eval of a different variable, or one with no
                            // earlier opening line, throws.
                            string codeVal = eval1.Replace(tempLine, "${Variable}");
                            if (codeVal.Trim() != codeVar.Trim())
                            {
                                throw new Exception(string.Format("Mismatched eval() problem: {0} != {1}",codeVar, codeVal));
                            }

                            // Skip this one...
                            tempLine = "#" + tempLine;


                            // With the names cleared, a second marker or eval line without a new
                            // opening line will throw.
                            codeVar = string.Empty;
                            markerVar = string.Empty;
                            replacing = false;
                            ending = true;

                        }
                        else if (replacing)
                        {
                            // Body lines are copied after CheckForStringSubstitutionLine has
                            // rewritten them.
                            tempLine = CheckForStringSubstitutionLine(tempLine);
                        }
                        else if (ending)
                        {
                            // The line after the eval is examined once: it becomes '}' only when
                            // its trimmed text is 'end' and a loop header has been seen, and
                            // ending is reset either way.
                            if (tempLine.Trim() == "end" & forLoop)
                            {
                                tempLine = "}";
                            }

                            ending = false;
                        }

                        tempLines.AddLast(tempLine);
                    }

                    lines.Clear();
                    lines = tempLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.RefactorEndOfStringEval");
                NotificationUtility.NotifyException(ex, "BlockConverter.RefactorEndOfStringEval");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.RefactorEndOfStringEval()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.RefactorEndOfStringEval()");
        }

        /// <summary>
        /// Applies fixed rewrites to three exact lines, compared after trimming. The first two
        /// replace the entire line, dropping its indentation; the third edits only the bracket
        /// text, so the rest of the line, indentation included, stays. Log entries use the name
        /// FormSpecificRefactor.
        /// </summary>
        public static void RefactorFormSpecific(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.FormSpecificRefactor()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.FormSpecificRefactor()");

            try
            {
                if (lines.Any())
                {
                    LinkedList<string> tempLines = new LinkedList<string>();

                    foreach (string line in lines)
                    {
                        string tempLine = line;

                        if (tempLine.Trim() == "#{aff_num_list[i]}.replace('')")
                        {
                            tempLine = "aff_num_list[i] = aff_num_list[i].replace(/.*/, '')";
                        }
                      else if (tempLine.Trim() == "print aff_num_list[i], #{aff_num_list[i]}")
                        {
                            tempLine = "SFForms.StorageManager.setValue(formInstanceId, aff_num_list[i], eval(aff_num_list[i]));";
                        }

                        // This is a separate if, so it is tested even after one of the first two
                        // rewrites; the edit turns the comparison inside the min list into a
                        // two-element list.
                        if (tempLine.Trim() == "box29_2 = '%0.0f' % [box29_1.to_f < 300.0].min")
                        {
                            tempLine = tempLine.Replace("[box29_1.to_f < 300.0]", "[box29_1.to_f, 300.0]");
                        }


                        tempLines.AddLast(tempLine);
                    }

                    lines.Clear();
                    lines = tempLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.FormSpecificRefactor");
                NotificationUtility.NotifyException(ex, "BlockConverter.FormSpecificRefactor");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.FormSpecificRefactor()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.FormSpecificRefactor()");
        }


        #endregion BLOCK REFACTORING MEMBERS

        #region DEF STATEMENT MEMBERS

        /// <summary>
        /// Replaces a 'def print_box' definition at the head of lines with fixed text from
        /// StaticCode: DefPrintBox1 for the (str, offset, limit, box_prefix) signature and
        /// DefPrintBox2 for the one with an added start parameter. Returns true when a definition
        /// was replaced.
        /// </summary>
        public static bool Check_DefPrintBox(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool changeApply = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_DefPrintBox()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DefPrintBox()");

            try
            {


                Regex startblock = new Regex(@"^(\s*)(def)(\s+)(print_box)(\()(str,)(\s*)(offset,)(\s*)(limit,)(\s*)(box_prefix)(\))(\s*)$");

                Regex startblockTwo = new Regex(@"^(\s*)(def)(\s+)(print_box)(\()(str,)(\s*)(start,)(\s*)(offset,)(\s*)(limit,)(\s*)(box_prefix)(\))(\s*)$");

                // Unlike the other def checks, this reads First without testing for an empty list,
                // so lines must hold at least one line.
                string line = lines.First.Value;
                
                if (startblock.IsMatch(line))
                {
                    // Lines are removed up to the first line whose trimmed text is 'end', which is
                    // removed after the loop; if the list empties first, First is null and reading
                    // Value throws.
                    while (line.Trim() != "end")
                    {
                        lines.RemoveFirst();
                        line = lines.First.Value;
                    }

                    lines.RemoveFirst();

                    // Each piece of the split text gets its newline back, so a trailing newline in
                    // the source text yields a final entry holding only a newline.
                    foreach (var l in StaticCode.DefPrintBox1.Split('\n'))
                    {
                        outLines.AddLast(l + "\n");
                    }

                    changeApply = true;
                }
                else if (startblockTwo.IsMatch(line))
                {

                    while (line.Trim() != "end")
                    {
                        lines.RemoveFirst();
                        line = lines.First.Value;
                    }

                    lines.RemoveFirst();

                    foreach (var l in StaticCode.DefPrintBox2.Split('\n'))
                    {
                        outLines.AddLast(l + "\n");
                    }

                    changeApply = true;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DefPrintBox");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DefPrintBox");

                throw;

            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_DefPrintBox()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DefPrintBox()");

            return changeApply;
        }

        /// <summary>
        /// Replaces a 'def min(a,b)' definition at the head of lines with a TypeScript min function
        /// and returns true when it did so.
        /// </summary>
        public static bool Check_DefMin(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool changeApply = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_DefMin()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DefMin()");

            try
            { 
                if (lines.Any())
                {
                    // The parameter list must be written exactly '(a,b)' with no spaces.
                    Regex minDef = new Regex(@"^(\s*)(def)(\s+)(min)(\(a,b\))(\s*)$");

                    string line = lines.First.Value;

                    int count = 0;

                    if (minDef.IsMatch(line))
                    {
                        // The helper is treated as two "end"-terminated blocks: one inner and the
                        // def itself. Lines are removed until the second "end" has been removed,
                        // and the loop then reads the following line, or an empty string when no
                        // line is left.
                        while (count < 2)
                        {
                            if (line.Trim() == "end")
                            {
                                count = count + 1;
                            }
                            // If the list runs out before the second 'end', line becomes empty and
                            // the next RemoveFirst on the empty list throws
                            // InvalidOperationException, which the catch logs and rethrows.
                            lines.RemoveFirst();

                            line = lines.Any() ? lines.First.Value : string.Empty;
                        }

                        // The emitted function compares a.to_f() with b.to_f() and returns the
                        // smaller one; on a tie it returns b.to_f().
                        outLines.AddLast("function min(a: number, b: number): number {\n");
                        outLines.AddLast("     if (a.to_f() < b.to_f()) { return a.to_f(); }\n");
                        outLines.AddLast("     else { return b.to_f(); }\n");
                        outLines.AddLast("}\n");
                        outLines.AddLast("\n");

                        changeApply = true;
                    }
                }

            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DefMin");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DefMin");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_DefMin()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DefMin()");

            return changeApply;
        }

        /// <summary>
        /// Replaces a 'def day_suffix(day)' definition at the head of lines with a TypeScript
        /// day_suffix function; like Check_DefMin it consumes lines through the second 'end' and
        /// returns true when it did so.
        /// </summary>
        public static bool Check_DefDaySuffix(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool changeApply = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_DefDaySuffix()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DefDaySuffix()");

            try
            { 
                if (lines.Any())
                {
                    string line = lines.First.Value;

                    Regex dayDef = new Regex(@"^(\s*)(def)(\s+)(day_suffix\(day\))(\s*)$");

                    if (dayDef.IsMatch(line))
                    {
                        int count = 0;

                        while (count < 2)
                        {
                            if (line.Trim() == "end")
                            {
                                count = count + 1;
                            }
                            lines.RemoveFirst();

                            line = lines.Any() ? lines.First.Value : string.Empty;
                        }

                        // The emitted switch gives 'st' for 1, 21 and 31, 'nd' for 2 and 22, 'rd'
                        // for 3 and 23, and 'th' otherwise; for a day whose to_i() is 22 it
                        // returns '22nd', and for 11 it returns '11th'.
                        outLines.AddLast("function day_suffix(day: string): string {\n");
                        outLines.AddLast("    var dy = day.to_i();\n");
                        outLines.AddLast("    var suffix = 'th';\n");
                        outLines.AddLast("    switch (dy) {\n");
                        outLines.AddLast("        case 1:\n");
                        outLines.AddLast("        case 21:\n");
                        outLines.AddLast("        case 31:\n");
                        outLines.AddLast("            suffix = 'st';\n");
                        outLines.AddLast("            break;\n");
                        outLines.AddLast("        case 2:\n");
                        outLines.AddLast("        case 22:\n");
                        outLines.AddLast("            suffix = 'nd';\n");
                        outLines.AddLast("            break;\n");
                        outLines.AddLast("        case 3:\n");
                        outLines.AddLast("        case 23:\n");
                        outLines.AddLast("            suffix = 'rd';\n");
                        outLines.AddLast("            break;\n");
                        outLines.AddLast("    }\n");
                        outLines.AddLast("    return dy.toString() + suffix;\n");
                        outLines.AddLast("}\n");
                        outLines.AddLast("\n");

                        changeApply = true;
                    }
                }

            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DefDaySuffix");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DefDaySuffix");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_DefDaySuffix()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DefDaySuffix()");

            return changeApply;
        }

        /// <summary>
        /// Replaces a 'def min_max(function, *values)' definition at the head of lines with a
        /// TypeScript min_max that takes the choice and an array of values.
        /// </summary>
        public static bool Check_DefMinMax(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool changeApply = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_DefMinMax()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DefMinMax()");

            try
            { 
                if (lines.Any())
                {
                    // The signature must match exactly, including the single space after the
                    // comma.
                    Regex minMaxDef = new Regex(@"^(\s*)(def)(\s+)(min_max\(function, \*values\))(\s*)$");

                    string line = lines.First.Value;

                    if (minMaxDef.IsMatch(line))
                    {
                        int count = 0;

                        // This helper is expected to close three blocks, so three "end" lines are
                        // consumed. When nothing follows the last "end", line becomes empty.
                        while (count < 3)
                        {
                            if (line.Trim() == "end")
                            {
                                count = count + 1;
                            }
                            lines.RemoveFirst();

                            line = lines.Any() ? lines.First.Value : string.Empty;
                        }

                        // The emitted function upper-cases the choice, returns 0.0 for an empty
                        // array or a choice other than MIN or MAX, and otherwise scans from
                        // values[0]; with to_f() values 3, 7 and 5, 'max' gives 7 and 'min' gives
                        // 3.
                        outLines.AddLast("function min_max(choice: string, values: any): number {\n");
                        outLines.AddLast("   choice = choice.toUpperCase();\n");
                        outLines.AddLast("   var result: number = 0.0;\n");
                        outLines.AddLast("\n");
                        outLines.AddLast("   if ((values.length > 0) && ((choice == 'MIN') || (choice == 'MAX'))) {\n");
                        outLines.AddLast("      result = values[0].to_f();\n");
                        outLines.AddLast("      if (choice == 'MIN') {\n");
                        outLines.AddLast("            for (var x = 1; x < values.length; x++) {\n");
                        outLines.AddLast("                if (values[x].to_f() < result) {\n");
                        outLines.AddLast("                    result = values[x].to_f();\n");
                        outLines.AddLast("                }\n");
                        outLines.AddLast("            }\n");
                        outLines.AddLast("        } else if (choice =='MAX') {\n");
                        outLines.AddLast("            for (var x = 1; x < values.length; x++) {\n");
                        outLines.AddLast("                if (values[x].to_f() > result) {\n");
                        outLines.AddLast("                    result = values[x].to_f();\n");
                        outLines.AddLast("                }\n");
                        outLines.AddLast("            }\n");
                        outLines.AddLast("        }\n");
                        outLines.AddLast("    }\n");
                        outLines.AddLast("\n");
                        outLines.AddLast("   return result;\n");
                        outLines.AddLast("}\n");
                        outLines.AddLast("\n");

                        changeApply = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DefMinMax");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DefMinMax");

                throw;
            }


            LoggerUtility.LogInfo("Ending BlockConverter.Check_DefMinMax()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DefMinMax()");

            return changeApply;
        }

        /// <summary>
        /// Rewrites min_max calls on the first line only, handing each match to MinMaxCall; the
        /// rewritten line is put back at the front, so its position in the list is kept.
        /// </summary>
        public static void Check_MinMaxCall(LinkedList<string> lines)
        {

            LoggerUtility.LogInfo("Starting BlockConverter.Check_MinMaxCall()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_MinMaxCall()");

            try
            {
                if (lines.Any())
                {
                    // Matches e.g. min_max('MAX', box1_0,box2_0); the Array group allows no spaces
                    // after its commas, and MAX or MIN must be upper case.
                    Regex minMaxCallRegex = new Regex(@"(min_max)(\(\')(MAX|MIN)(\'\,)(\s*)(?<Array>(box[1-9][0-9]*_[0-9]+,?)+)(\))");

                    string line = lines.First.Value;

                    if (minMaxCallRegex.IsMatch(line))
                    {
                        line = minMaxCallRegex.Replace(line, new MatchEvaluator(MinMaxCall));

                        lines.RemoveFirst();
                        lines.AddFirst(line);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_MinMaxCall");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_MinMaxCall");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_MinMaxCall()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_MinMaxCall()");
        }

        /// <summary>
        /// Replaces a 'def fed5500_cd(a)' definition at the head of lines with the text of
        /// StaticCode.Fed5500_Cd and returns true when it did so.
        /// </summary>
        public static bool Check_DefFed5500Cd(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool changeApply = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_DefFed5500Cd()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DefFed5500Cd()");

            try
            { 
                if (lines.Any())
                {
                    Regex fed5500Def = new Regex(@"^(\s*)(def)(\s+)(fed5500_cd)(\s*)(\(a\))(\s*)$");
                   
                    string line = lines.First.Value;
                    
                    if (fed5500Def.IsMatch(line))
                    {


                        // GetBlockCode is given the list without anything removed; only the count
                        // of lines it returns is used, and that many lines are then removed from
                        // the front.
                        LinkedList<string> blockLines = GetBlockCode(lines);

                        for (int iX = 1; iX <= blockLines.Count; iX++)
                        {
                            lines.RemoveFirst();   
                        }
                     

                        // As in Check_DefPrintBox, each split piece gets its newline back before
                        // it is appended.
                        foreach (var l in StaticCode.Fed5500_Cd.Split('\n'))
                        {
                            outLines.AddLast(l + "\n");
                        }

                        changeApply = true;
                    }
                }

            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DefFed5500Cd");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DefFed5500Cd");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_DefFed5500Cd()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DefFed5500Cd()");

            return changeApply;
        }

        #endregion DEF STATEMENT MEMBERS

    }
}
