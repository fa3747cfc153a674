/*
 * Rewrites lines of Ruby-style form scripts into JavaScript-style text, one construct at a time.
 * There are two calling shapes. The ref methods build a new list line by line and point the
 * caller's variable at it. The list-pair methods look only at the head of lines, remove what they
 * consume, append output to outLines, and return true when they handled a construct. Each step
 * writes start and end messages to both the logger and the notifier. A failure is logged, notified
 * and rethrown, so the end messages appear only on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using FormConversion.Shared.Contracts;

namespace FormConversion.Converter.Scripts
{
    public static partial class BlockConverter
    {
        #region Public Static Method(s)

        /// <summary>
        /// Turns ".to_s" into ".toString()" on every line. A null list is left as it is; otherwise
        /// the caller's variable ends up pointing at a new list.
        /// </summary>
        public static void Check_ToSLine(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_ToSLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ToSLine()");

            // The whitespace before the number is part of the match but is left out of the
            // replacement, so that space disappears from the output.
            Regex toDecimalRegex = new Regex(@"(\s)(?<Number>[0-9]+)(.to_s)");

            try
            {
                if (lines != null)
                {
                    LinkedList<string> newLines = new LinkedList<string>();

                    foreach (string line in lines)
                    {
                        string newLine = line;

                        if (line.Contains(".to_s"))
                        {
                            // If the number form appears anywhere on the line, only the regex
                            // replacement runs. Example: "x = 12.to_s" gives "x =(12).toString()".
                            // Other lines get a plain text swap: "a.to_s" gives "a.toString()".
                            newLine = toDecimalRegex.Match(line).Success ? toDecimalRegex.Replace(newLine, "(${Number}).toString()") : newLine.Replace(".to_s", ".toString()");
                        }

                        newLines.AddLast(newLine);
                    }

                    // Because the parameter is ref, this reassignment is what the caller sees; the
                    // original list object itself is not changed.
                    lines = newLines;
                }
            }
            catch (Exception e)
            {
                LoggerUtility.LogException(e, "BlockConverter.Check_ToSLine");
                NotificationUtility.NotifyException(e, "BlockConverter.Check_ToSLine");
                // Rethrowing keeps the original exception for the caller, and the closing log and
                // notify lines below are skipped.
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_ToSLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ToSLine()");
        }

        /// <summary>
        /// Finds the compute_due_date definition and brackets its body with "function ... {" and
        /// "}". Every line in the list is trimmed, inside the block or not, so indentation is lost
        /// throughout.
        /// </summary>
        public static void Check_ComputeDueDateDef(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_ComputeDueDateDef()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ComputeDueDateDef()");

            try
            {
                if (lines != null)
                {
                    // Only a definition with exactly these four parameter names, in this order,
                    // starts a conversion; spacing around the names may vary.
                    Regex reg = new Regex(@"def\s*compute_due_date\(\s*id\s*,\s*mon_end\s*,\s*year_end\s*,\s*coupon\s*\)");

                    // countDef is the open-block depth: the def opens at 1, each if or case adds
                    // one, and each end takes one away.
                    bool isConvert = false;
                    int countDef = 0;
                    // "if" counts only at the start of the line or right after "=" or "(". A
                    // trailing modifier such as "x = 1 if y", which has no matching end, is
                    // therefore not counted, and neither is "elsif".
                    Regex ifRegex = new Regex(@"(^|[=(]\s*)if(\(|\s)");
                    Regex caseRegex = new Regex(@"(^|\s|[^A-Za-z_])case(\(|\s)");
                    // A preceding underscore does not count as a word boundary, so "year_end" in
                    // the definition line is not read as a closing end.
                    Regex endRegex = new Regex(@"(^|\s|[^A-Za-z_])end(\s|$)");

                    LinkedList<string> newLines = new LinkedList<string>();
                    foreach (string current in lines)
                    {
                        // Trimming first lets the anchored patterns and the "#" comment test work
                        // on indented lines.
                        string line = current.Trim();
                        if (reg.Match(line).Success)
                        {
                            countDef++;
                            isConvert = true;
                            // The replacement header is checked below like any other line; it
                            // contains no if, case or end, so the depth stays at 1.
                            line = "function compute_due_date(id, mon_end, year_end, coupon) {\n";
                        }

                        if (isConvert)
                        {
                            // Lines starting with "#" are comments and do not change the depth.
                            if (!line.StartsWith("#"))
                            {
                                if (ifRegex.Match(line).Success)
                                {
                                    countDef++;
                                }

                                if (caseRegex.Match(line).Success)
                                {
                                    countDef++;
                                }

                                if (endRegex.Match(line).Success)
                                {
                                    countDef--;
                                }
                            }

                            // When depth returns to 0, the whole line holding the matching end
                            // becomes "}". Inner ends keep their text. Example: def(1), "if a"(2),
                            // "end"(1), "end"(0) → "}".
                            if (countDef == 0)
                            {
                                isConvert = false;
                                line = "}\n";
                            }
                        }

                        newLines.AddLast(line);
                    }

                    lines = newLines;
                }
            }
            catch (Exception e)
            {
                LoggerUtility.LogException(e, "BlockConverter.Check_ComputeDueDateDef");
                NotificationUtility.NotifyException(e, "BlockConverter.Check_ComputeDueDateDef");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_ComputeDueDateDef()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ComputeDueDateDef()");
        }

        /// <summary>
        /// Rewrites multi-line if blocks. A block whose last line is "end unless cond" gets wrapped
        /// in an outer negated if. In other blocks, "end[n, m]" lines become a plain end. A null
        /// list throws here, and the exception is logged and rethrown.
        /// </summary>
        public static void Check_IfEndUnless(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_IfEndUnless()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_IfEndUnless()");

            try
            {
                LinkedList<string> newLines = new LinkedList<string>();
                // LinkedList enumerators are structs, so the one passed by ref below is the same
                // enumerator this loop keeps using. Any advance made inside GetIfBlock is seen
                // here.
                LinkedList<string>.Enumerator enumerator = lines.GetEnumerator();

                // Captures everything after "end unless" as the condition, e.g. "end unless done"
                // gives "done".
                Regex unlessLogicRegex = new Regex(@"^(\s*)(end)(\s+)(unless)(\s+)(?<Condition>.*)(\s*)$");
                // Matches a line that is only "end[digits, digits]", in any letter case, such as
                // "END[0, 3]".
                Regex substringRegex = new Regex(@"^(\s*)([eE][nN][dD])(\[)(?<Substring>[0-9]+,\s*[0-9]+)(\])(\s*)$");

                while (enumerator.MoveNext())
                {
                    string line = enumerator.Current;
                    // One-line forms that both start with "if" and end with "end" are copied as
                    // they are and never collected.
                    if (line.Trim().StartsWith("if") && !line.Trim().EndsWith("end"))
                    {
                        // Only the items GetIfBlock returns are written for this block. An empty
                        // list writes nothing for it.
                        List<string> ifBlockList = GetIfBlock(ref enumerator);
                        if (ifBlockList.Count > 0)
                        {
                            if (unlessLogicRegex.Match(ifBlockList.Last()).Success)
                            {
                                string condition = unlessLogicRegex.Replace(ifBlockList.Last(), @"${Condition}");
                                // The unless line is removed so that the rest of the block can be
                                // nested inside the new outer condition.
                                ifBlockList.Remove(ifBlockList.Last());

                                // Example: ["if a", "x = 1", "end unless b"] gives "if (!(b))", "
                                // if a", "   x = 1", "   end", "end".
                                string beginUnlessLogic = $"if (!({condition}))\n";
                                newLines.AddLast(beginUnlessLogic);

                                foreach (string ifBlockItem in ifBlockList)
                                {
                                    newLines.AddLast("   " + ifBlockItem);
                                }

                                newLines.AddLast("   end\n");
                                newLines.AddLast("end\n");
                            }
                            else
                            {
                                foreach (string ifBlockItem in ifBlockList)
                                {
                                    // The substring index is dropped entirely; "end[0, 3]" is
                                    // written as "end".
                                    if (substringRegex.Match(ifBlockItem).Success)
                                    {
                                        newLines.AddLast("end\n");
                                    }
                                    else
                                    {
                                        newLines.AddLast(ifBlockItem);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        newLines.AddLast(line);
                    }
                }

                // Clearing empties the original list object for anyone else holding it, before the
                // caller's variable is pointed at the new list.
                lines.Clear();
                lines = newLines;
            }
            catch (Exception e)
            {
                LoggerUtility.LogException(e, "BlockConverter.Check_IfEndUnless");
                NotificationUtility.NotifyException(e, "BlockConverter.Check_IfEndUnless");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_IfEndUnless()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_IfEndUnless()");
        }

        /// <summary>
        /// Rewrites a whole-line Ruby "defined?(...).nil? == true" test into a JavaScript
        /// undefined-or-null check. Other lines are copied unchanged.
        /// </summary>
        public static void Check_DefinedNilTrue(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_NilTrue()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_NilTrue()");

            try
            {
                if (lines != null)
                {
                    LinkedList<string> newLines = new LinkedList<string>();

                    // Matches "if (defined?(foo)).nil? == true" with any spacing. The content must
                    // end in a character other than ")" so that it stops before the closing "))".
                    Regex definedRegex = new Regex(@"^(\s*)(if)(\s*)(\()(defined\?)(\()(?<Content>.*?[^\)])(\)\))(.nil\?)(\s*)(==)(\s*)(true)(\s*)$");

                    foreach (string line in lines)
                    {
                        string newLine = line;
                        if (definedRegex.Match(line).Success)
                        {
                            // The replacement covers the whole line, leading whitespace included.
                            // Example: "  if (defined?(foo)).nil? == true" gives "if (typeof foo
                            // == 'undefined' || foo == null)".
                            newLine = definedRegex.Replace(line, "if (typeof ${Content} == 'undefined' || ${Content} == null)");
                        }

                        newLines.AddLast(newLine);
                    }

                    lines = newLines;
                }
            }
            catch (Exception e)
            {
                LoggerUtility.LogException(e, "BlockConverter.Check_NilTrue");
                NotificationUtility.NotifyException(e, "BlockConverter.Check_NilTrue");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_NilTrue()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_NilTrue()");
        }

        /// <summary>
        /// Drops the "$" sigil from every use of $MAX_CID_CHECK, comment lines included. A null or
        /// empty list leaves the caller's variable unchanged.
        /// </summary>
        public static void Check_MaxCidUsage(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_MaxCidUsage()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_MaxCidUsage()");

            try
            {
                if (lines != null && lines.Any())
                {
                    string oldVariable = "$MAX_CID_CHECK";
                    string newVariable = "MAX_CID_CHECK";

                    LinkedList<string> newLines = new LinkedList<string>();
                    foreach (string item in lines)
                    {
                        string newLine = item;
                        if (item.Contains(oldVariable))
                        {
                            newLine = item.Replace(oldVariable, newVariable);
                        }

                        newLines.AddLast(newLine);
                    }

                    lines = newLines;
                }
            }
            catch (Exception e)
            {
                LoggerUtility.LogException(e, "BlockConverter.Check_MaxCidUsage");
                NotificationUtility.NotifyException(e, "BlockConverter.Check_MaxCidUsage");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_MaxCidUsage()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_MaxCidUsage()");
        }

        /// <summary>
        /// Turns the declaration "$MAX_CID_CHECK = &lt;digits&gt;" into "var MAX_CID_CHECK =
        /// &lt;digits&gt;;". Returns true for any non-empty list, whether or not a declaration was
        /// found.
        /// </summary>
        public static bool Check_MaxCidCheckDeclaration(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_MaxCidCheckDeclaration()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_MaxCidCheckDeclaration()");

            bool isSucess = false;
            try
            {
                if (lines != null && lines.Any())
                {
                    LinkedList<string> newLines = new LinkedList<string>();
                    // Anchored at both ends, so only a line with no leading whitespace matches.
                    // Example: "$MAX_CID_CHECK = 5" gives "var MAX_CID_CHECK = 5;".
                    Regex regex = new Regex(@"^\$(?<Variable>(MAX_CID_CHECK))\s*=\s*(?<Value>[0-9]+)$");

                    foreach (string item in lines)
                    {
                        string newLine = item;
                        if (regex.Match(item).Success)
                        {
                            newLine = regex.Replace(item, "var ${Variable} = ${Value};\n");
                        }

                        newLines.AddLast(newLine);
                    }

                    // Clearing empties the original list object for any other holder before the
                    // caller's variable is replaced.
                    lines.Clear();
                    lines = newLines;
                    isSucess = true;
                }
            }
            catch (Exception e)
            {
                LoggerUtility.LogException(e, "BlockConverter.Check_MaxCidCheckDeclaration");
                NotificationUtility.NotifyException(e, "BlockConverter.Check_MaxCidCheckDeclaration");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_MaxCidCheckDeclaration()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_MaxCidCheckDeclaration()");

            return isSucess;
        }

        /// <summary>
        /// Converts a "name = (case" block into an if / else-if chain that assigns name. The block
        /// is consumed from the head of lines, and the result goes to outLines. If the head line
        /// does not match, nothing is consumed and false is returned.
        /// </summary>
        public static bool Check_CaseSimpleAssignLine(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames)
        {
            bool isSuccess = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_CaseSimpleAssignLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_CaseSimpleAssignLine()");
            try
            {
                if (lines != null && lines.Any())
                {
                    // The name may also contain "^" and ",". The line must end right after "case",
                    // e.g. "total = (case".
                    Regex assignVarRegex = new Regex(@"^(\s*)(?<AssignVariable>[a-zA-Z0-9_^,]+)(\s*)(=)(\s*)(\()(case)(\s*)$");
                    // The condition must be in parentheses and end before a ")", e.g. "when (a >
                    // 1) then 5".
                    Regex whenThenRegex = new Regex(@"^(\s*)(when)(\s*)(\()(?<Condition>.*?[^\)])(\))(\s*)(then)(\s*)(?<Value>.*)(\s*)$");
                    // Handles "when (cond): value", which is tested only after the "then" form
                    // fails.
                    Regex whenColonRegex = new Regex(@"^(\s*)(when)(\s*)(\()(?<Condition>.*)(\))(\s*)(:)(\s*)(?<Value>.*)(\s*)$");
                    // A bare "when (cond)" line: its value comes from the body lines that follow,
                    // which the fallback branch below assigns.
                    Regex whenRegex = new Regex(@"^(\s*)(when)(\s+)(\()(?<Condition>.*)(\))(\s*)$");
                    Regex elseRegex = new Regex(@"^(\s*)(else)(\s*)(?<Value>.*?)(\s*)$");
                    // Plain "end" or "end)" in any letter case; anything after the parenthesis
                    // goes to the next three patterns instead.
                    Regex endRegex = new Regex(@"^(\s*)([Ee][Nn][Dd])(\s*)(\)?)(\s*)$");
                    // "end)" followed by a method call, e.g. "end).round(2)" gives Extra
                    // "round(2)".
                    Regex endAltRegex = new Regex(@"^(\s*)([Ee][Nn][Dd])(\))(\.)(?<Extra>.*?[^\s])(\s*)$");
                    // "end)" followed by a substring index with no spaces, e.g. "end)[0,3]".
                    Regex endSubstringRegex = new Regex(@"^(\s*)([Ee][Nn][Dd])(\))(\[)(?<StartIndex>[0-9]+)(,)(?<EndIndex>[0-9]+)(\])(\s*)$");
                    // "end" followed by an arithmetic tail and a final ")", e.g. "end * 100)". The
                    // class also accepts "|" as the operator.
                    Regex endOperatorRegex = new Regex(@"^(\s*)([Ee][Nn][Dd])(\s*)(?<Operator>[*|+|\-|/])(\s*)(?<Value>.*)(\))(\s*)$");

                    string line = lines.First.Value;
                    // The hashed text is used only for matching and naming; the list still holds
                    // the original head until it is removed.
                    line = Check_HashLine(line);

                    if (assignVarRegex.Match(line).Success)
                    {
                        string variableName = assignVarRegex.Replace(line, @"${AssignVariable}");
                        // The variable is declared only the first time; for known names only the
                        // assignments are written.
                        if (!variableNames.Contains(variableName))
                        {
                            variableNames.Add(variableName, true, true);
                            outLines.AddLast($"var {variableName};\n");
                        }

                        lines.RemoveFirst();

                        bool isFirst = true;
                        bool isElseIf = false;
                        bool isBreak = false;

                        // The loop has no count limit; it ends only at one of the end forms. If
                        // lines runs out first, reading First.Value fails, and the exception is
                        // logged and rethrown.
                        while (!isBreak)
                        {
                            // The remaining lines go through these normalizers again before each
                            // head line is read.
                            Check_LogicalOperatorsLine(lines);
                            Check_StripLine(lines);
                            Check_PrintLine(lines);
                            Check_ToFLine(lines);
                            Check_DeleteLine(lines);

                            line = lines.First.Value;
                            line = Check_HashLine(line);
                            string outLine;
                            // The first branch opens with "if " and later ones with "else if".
                            // After a bare when, "} " is put in front to close the brace that when
                            // left open.
                            string ifElement = isFirst ? "if " : "else if";
                            ifElement = isElseIf ? "} " + ifElement : ifElement;
                            if (isFirst)
                            {
                                isFirst = false;
                            }

                            // Order matters: a "then" or ":" form would also match the bare-when
                            // pattern if that pattern were tested first.
                            if (whenThenRegex.Match(line).Success)
                            {
                                Convert_RegWhenThen(lines, outLines, whenThenRegex, line, variableName, out isElseIf, out outLine, ifElement);
                            }
                            else if (whenColonRegex.Match(line).Success)
                            {
                                outLine = Convert_RegWhenColon(lines, outLines, whenColonRegex, line, variableName, ifElement);
                                isElseIf = false;
                            }
                            else if (whenRegex.Match(line).Success)
                            {
                                outLine = Convert_RegWhen(lines, outLines, whenRegex, line, ifElement);
                                // A bare when leaves its brace open, which the next branch or the
                                // end closes.
                                isElseIf = true;
                            }
                            else if (elseRegex.Match(line).Success)
                            {
                                outLine = Convert_RegElse(lines, outLines, elseRegex, line, variableName, ref isElseIf);
                            }
                            else if (endAltRegex.Match(line).Success)
                            {
                                // Each end form first closes a brace that is still open from a
                                // bare when, then writes its own ending.
                                if (isElseIf)
                                {
                                    outLines.AddLast("}\n");
                                }

                                // Only an end form sets isSuccess, so the method returns true only
                                // when the block was closed.
                                outLine = Convert_RegEndAlt(lines, outLines, endAltRegex, line, variableName);
                                isBreak = true;
                                isSuccess = true;
                            }
                            else if (endSubstringRegex.Match(line).Success)
                            {
                                if (isElseIf)
                                {
                                    outLines.AddLast("}\n");
                                }

                                outLine = Convert_RegEndSubstring(lines, outLines, endSubstringRegex, line, variableName);
                                isBreak = true;
                                isSuccess = true;
                            }
                            else if (endRegex.Match(line).Success)
                            {
                                // A plain "end" or "end)" only closes the block. The only output
                                // written here is the brace left open by a bare "when".
                                if (isElseIf)
                                {
                                    outLines.AddLast("}\n");
                                }

                                lines.RemoveFirst();
                                isBreak = true;
                                isSuccess = true;
                            }
                            else if (endOperatorRegex.Match(line).Success)
                            {
                                if (isElseIf)
                                {
                                    outLines.AddLast("}\n");
                                }

                                outLine = Convert_RegEndOperator(lines, outLines, endOperatorRegex, line, variableName);
                                isBreak = true;
                                isSuccess = true;
                            }
                            else
                            {
                                // Body lines that are already setValue calls are written as
                                // statements, and blank lines are dropped. Neither is turned into
                                // an assignment.
                                if (line.Trim().StartsWith("SFForms.StorageManager.setValue") || string.IsNullOrWhiteSpace(line))
                                {
                                    if (!string.IsNullOrWhiteSpace(line))
                                    {
                                        outLine = $"\t{line};\n";
                                        outLines.AddLast(outLine);
                                    }

                                    lines.RemoveFirst();
                                }
                                else
                                {
                                    // Any other body line is taken as the value: after "when (a >
                                    // 1)", the line "5" gives "\ttotal = 5;".
                                    outLine = $"\t{variableName} = {line};\n";
                                    outLines.AddLast(outLine);
                                    lines.RemoveFirst();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LoggerUtility.LogException(e, "BlockConverter.Check_CaseSimpleAssignLine");
                NotificationUtility.NotifyException(e, "BlockConverter.Check_CaseSimpleAssignLine");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_CaseSimpleAssignLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_CaseSimpleAssignLine()");

            return isSuccess;
        }

        /// <summary>
        /// Turns a "class String" block into "//" comment lines, from the class line through its
        /// matching end. Returns true once the block is closed.
        /// </summary>
        public static bool Check_ClassString(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool isSuccess = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_ClassString()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ClassString()");
            try
            {
                if (lines != null && lines.Any())
                {
                    // Only a line that is exactly "class String", apart from surrounding
                    // whitespace, starts the block.
                    Regex classStrRegex = new Regex(@"^(\s*)(class)(\s+)(String)(\s*)$");
                    Regex defRegex = new Regex(@"^(\s*)(def)(\s+)");
                    Regex endRegex = new Regex(@"^(\s*)([Ee][Nn][Dd])(\s*)$");

                    string line = lines.First.Value;

                    if (classStrRegex.Match(line).Success)
                    {
                        outLines.AddLast("// " + line + "\n");
                        lines.RemoveFirst();
                        // If the class line was the last line, First is null here, and the
                        // exception is logged and rethrown.
                        line = lines.First.Value;

                        // Depth starts at 1 for the class. Only def lines open a level, so an end
                        // closing any other kind of block also counts down.
                        int countDef = 1;
                        bool isBreak = false;

                        while (!isBreak)
                        {
                            if (defRegex.Match(line).Success)
                            {
                                countDef++;
                            }
                            else if (endRegex.Match(line).Success)
                            {
                                countDef--;
                            }

                            // Every line in the block is written, including the final end, with
                            // "// " in front and a newline after.
                            outLines.AddLast("// " + line + "\n");
                            lines.RemoveFirst();
                            // The head is read again right after each removal. It is null when
                            // the closing end was the last line, and the loop then ends.
                            line = lines.First?.Value;

                            if (countDef == 0)
                            {
                                isBreak = true;
                                isSuccess = true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LoggerUtility.LogException(e, "BlockConverter.Check_ClassString");
                NotificationUtility.NotifyException(e, "BlockConverter.Check_ClassString");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_ClassString()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ClassString()");

            return isSuccess;
        }

        /// <summary>
        /// Rewrites ".to_c" calls, with or without "!" and an argument list, through
        /// ToCMatchEvaluator. Lines starting with "#" are skipped, and a null list is left
        /// unchanged.
        /// </summary>
        public static void Check_ToCLine(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_ToCLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ToCLine()");

            try
            {
                if (lines != null)
                {
                    // The open / -open balancing groups track nested parentheses, and the
                    // conditional fails any match where one is left open. Example: ".to_c(a(b),
                    // c)" captures Variables "a(b), c".
                    Regex toCRegex = new Regex(@"(\.to_c(!)?(\((?<Variables>(?:[^()]|(?<open>\()|(?<-open>\)))*(?(open)(?!)))\))?)");
                    LinkedList<string> newLines = new LinkedList<string>();

                    foreach (string line in lines)
                    {
                        string newLine = line;
                        if (!line.Trim().StartsWith("#") && toCRegex.IsMatch(line))
                        {
                            newLine = toCRegex.Replace(line, ToCMatchEvaluator);
                        }

                        newLines.AddLast(newLine);
                    }

                    lines = newLines;
                }
            }
            catch (Exception e)
            {
                LoggerUtility.LogException(e, "BlockConverter.Check_ToCLine");
                NotificationUtility.NotifyException(e, "BlockConverter.Check_ToCLine");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_ToCLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ToCLine()");
        }

        /// <summary>
        /// Replaces the single-line blank_list.each block that has the known eval body with a
        /// JavaScript for loop over blank_list. Returns true only when that loop was written.
        /// </summary>
        public static bool Check_BlankList(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool isSuccess = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_BlankList()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_BlankList()");

            try
            {
                if (lines != null && lines.Any())
                {
                    string line = lines.First.Value;
                    // The match is on the start of the trimmed head line, so text after the block
                    // opener decides the next steps.
                    if (line.Trim().StartsWith("blank_list.each do |x|"))
                    {
                        int result = 0;

                        // Only one-line blocks ending in " end" are consumed. A multi-line opener
                        // stays in lines, and false is returned.
                        if (line.Trim().EndsWith(" end"))
                        {
                            // The body must match this exact text; any other one-line body leaves
                            // result at 0.
                            if (line.Contains("eval(\"#{x}.trim().isEmpty() ? #{x} : #{x}.delete(' ').to_f == 0.0 ? '' : #{x}\") end"))
                            {
                                result = 1;
                            }

                            // The one-line block is removed even when its body is not the known
                            // one. Nothing is written for it then, and the method returns false.
                            lines.RemoveFirst();
                        }

                        if (result > 0)
                        {
                            LinkedList<string> beginConverted = new LinkedList<string>();
                            // The loop reads each field named in blank_list. An empty value is
                            // written back as it is. A value that converts to 0.0 after spaces are
                            // removed is blanked. Any other value is written back unchanged.
                            beginConverted.AddLast("for (var idx = 0; idx < blank_list.length; idx++)\n");
                            beginConverted.AddLast("{\n");
                            beginConverted.AddLast("    var value = SFForms.StorageManager.getValue(formInstanceId, blank_list[idx]);\n");
                            if (result == 1)
                            {
                                beginConverted.AddLast("    if (value.isEmpty()) {\n");
                                beginConverted.AddLast("        SFForms.StorageManager.setValue(formInstanceId, blank_list[idx], value);\n");
                                beginConverted.AddLast("    }\n");
                                beginConverted.AddLast("    else {\n");
                                beginConverted.AddLast("        if (value.delete(/ /g).to_f() == 0.0) {\n");
                                beginConverted.AddLast("            SFForms.StorageManager.setValue(formInstanceId, blank_list[idx], '');\n");
                                beginConverted.AddLast("        }\n");
                                beginConverted.AddLast("        else {\n");
                                beginConverted.AddLast("            SFForms.StorageManager.setValue(formInstanceId, blank_list[idx], value);\n");
                                beginConverted.AddLast("        }");
                                beginConverted.AddLast("    }\n");
                            }

                            beginConverted.AddLast("}\n");

                            foreach (string current in beginConverted)
                            {
                                outLines.AddLast(current);
                            }

                            isSuccess = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LoggerUtility.LogException(e, "BlockConverter.Check_BlankList");
                NotificationUtility.NotifyException(e, "BlockConverter.Check_BlankList");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_BlankList()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_BlankList()");

            return isSuccess;
        }

        /// <summary>
        /// Turns a one-line "country_hash = {...}" literal into a JavaScript array of Key/Value
        /// objects, declaring the variable the first time.
        /// </summary>
        public static bool Check_CountryHash(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames)
        {
            bool isSuccess = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_CountryHash()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_CountryHash()");

            try
            {
                Regex reg = new Regex(@"^(\s*)(country_hash)(\s*)(=)");
                if (lines != null && lines.Any())
                {
                    string line = lines.First.Value;

                    if (reg.Match(line).Success)
                    {
                        string outLine;

                        // The first occurrence registers the name and declares it with var; later
                        // ones only reassign it.
                        if (!variableNames.Contains("country_hash"))
                        {
                            variableNames.Add("country_hash", true, true);
                            outLine = "var country_hash = [";
                        }
                        else
                        {
                            outLine = "country_hash = [";
                        }

                        // The trailing "}" is cut off, then everything up to and including "{" is
                        // dropped. The "{" position is taken from the trimmed text, so indented
                        // lines are handled too.
                        string realLine = line.Trim().Substring(0, line.Trim().Length - 1).Substring(line.Trim().IndexOf('{') + 1).Trim();
                        // Entries are split only where a closing quote, a comma and an opening
                        // quote meet with no spaces, so entries joined by ", " stay together. Any
                        // "|" inside an entry also splits it.
                        realLine = realLine.Replace("\",\"", "\"|\"");
                        string[] lineArr = realLine.Split('|');
                        foreach (string item in lineArr)
                        {
                            // An item without "=>" yields a single part, and reading part [1] then
                            // throws; the exception is logged and rethrown. Keys and values are
                            // not trimmed.
                            string[] keyValueArr = item.Split(new string[] { "=>" }, StringSplitOptions.RemoveEmptyEntries);
                            // Example: {"US"=>"USA","CA"=>"Canada"} builds [{Key:"US",
                            // Value:"USA"}, {Key:"CA", Value:"Canada"}, which is then finished
                            // below.
                            outLine += $"{{Key:{keyValueArr[0]}, Value:{keyValueArr[1]}}}, ";
                        }

                        if (outLine.Trim().EndsWith(","))
                        {
                            // Trimming and dropping the last character removes the ", " left by
                            // the final entry before "];" is added.
                            outLine = outLine.Trim().Substring(0, outLine.Trim().Length - 1);
                        }

                        outLine += "];";

                        lines.RemoveFirst();

                        outLines.AddLast(outLine);
                        isSuccess = true;
                    }
                }
            }
            catch (Exception e)
            {
                LoggerUtility.LogException(e, "BlockConverter.Check_CountryHash");
                NotificationUtility.NotifyException(e, "BlockConverter.Check_CountryHash");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_CountryHash()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_CountryHash()");

            return isSuccess;
        }

        /// <summary>
        /// Turns a one-line "mon_hash = {...}" literal into a series of JavaScript index
        /// assignments, declaring the array the first time.
        /// </summary>
        public static bool Check_MonthHash(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames)
        {
            bool isSuccess = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_MonthHash()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_MonthHash()");

            try
            {
                Regex monthHashRegex = new Regex(@"^(\s*)(mon_hash)(\s*)(=)");
                if (lines != null && lines.Any())
                {
                    string line = lines.First.Value;

                    if (monthHashRegex.Match(line).Success)
                    {
                        string outLine;

                        if (!variableNames.Contains("mon_hash"))
                        {
                            variableNames.Add("mon_hash", true, true);
                            // The declaration is written only when the name is new; later literals
                            // add assignments to the existing array.
                            outLine = "var mon_hash = new Array();\n";
                            outLines.AddLast(outLine);
                        }

                        string realLine = line.Trim().Substring(0, line.Trim().Length - 1).Substring(line.Trim().IndexOf('{') + 1).Trim();
                        // Entries are separated at ", '", so the keys must be single-quoted
                        // strings. Example: "'Jan' => 1, 'Feb' => 2" splits into two items.
                        realLine = realLine.Replace(", '", "|'");
                        string[] lineArr = realLine.Split('|');
                        foreach (string item in lineArr)
                        {
                            string[] keyValueArr = item.Split(new string[] { "=>" }, StringSplitOptions.RemoveEmptyEntries);
                            // Both sides are trimmed: "'Jan' => 1" gives "mon_hash['Jan'] = 1;".
                            outLine = $"mon_hash[{keyValueArr[0].Trim()}] = {keyValueArr[1].Trim()};\n";
                            outLines.AddLast(outLine);
                        }

                        lines.RemoveFirst();

                        isSuccess = true;
                    }
                }
            }
            catch (Exception e)
            {
                LoggerUtility.LogException(e, "BlockConverter.Check_MonthHash");
                NotificationUtility.NotifyException(e, "BlockConverter.Check_MonthHash");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_MonthHash()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_MonthHash()");

            return isSuccess;
        }

        /// <summary>
        /// Drops the "?" from ".has_key?" on every line that does not start with "#". A null or
        /// empty list leaves the caller's variable unchanged.
        /// </summary>
        public static void Check_HasKey(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_HasKey()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_HasKey()");

            try
            {
                if (lines != null && lines.Any())
                {
                    LinkedList<string> newLines = new LinkedList<string>();
                    foreach (string line in lines)
                    {
                        string newLine = line;
                        // The comment test runs on the trimmed line, so indented "#" lines are
                        // also left as they are.
                        if (line.Contains(".has_key?") && !line.Trim().StartsWith("#"))
                        {
                            newLine = newLine.Replace(".has_key?", ".has_key");
                        }

                        newLines.AddLast(newLine);
                    }

                    lines = newLines;
                }
            }
            catch (Exception e)
            {
                LoggerUtility.LogException(e, "BlockConverter.Check_HasKey");
                NotificationUtility.NotifyException(e, "BlockConverter.Check_HasKey");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_HasKey()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_HasKey()");
        }

        #endregion
    }
}
