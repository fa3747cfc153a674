/*
 * Rewrites script text held as a LinkedList of lines, with each public method acting as a separate
 * pass over the list. The methods that take the list by ref build a new list line by line and
 * rebind the caller's variable to it. Some of them track a scope across lines, carrying state such
 * as a box name or a variable from an opening line to later lines. The three bool methods look
 * only at the head line, remove what they recognise and report whether they did, so a caller can
 * test and consume one head line per call. Every method logs and notifies its start and end, and
 * on an exception logs it, notifies it and rethrows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace FormConversion.Converter.Scripts
{
    public static partial class BlockConverter
    {
        #region M e t h o d s
        #region [Public]
        #region [Check_CurCaseAssignLine]
        /// <summary>
        /// Strips the "$CUR % " prefix from a box's case assignment and, after the block's closing
        /// end, appends a line that applies it to the box again. For example, "box2_1 = $CUR % case
        /// (k)", its branches and "end" become "box2_1 = case (k)", the same branches, "end" and
        /// then "box2_1 = $CUR % box2_1".
        /// </summary>
        public static void Check_CurCaseAssignLine(ref LinkedList<string> lines)
        {
            // The end messages below are reached only on success, because the catch rethrows
            // before them.
            LoggerUtility.LogInfo("Starting BlockConverter.Check_CurCaseAssignLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_CurCaseAssignLine()");

            try
            {
                // An empty list is returned untouched. A null list makes Any throw
                // ArgumentNullException, which the catch logs and rethrows.
                if (lines.Any())
                {
                    // The two patterns can never both match: this one needs a parenthesised
                    // condition after case, and the next one needs case to end the line. Both
                    // require the box name to be "box", a number with no leading zero, "_" and
                    // digits, followed by exactly "$CUR % case".
                    var assignCaseRegex2 = new Regex(@"^(?<Spacers>\s*)(?<AssignBox>box[1-9][0-9]*_[0-9]+)(\s*)(=)(\s*)(\$CUR % )(case)(\s*)(\()(?<Condition>.*)(\))(\s*)$");
                    var assignCaseRegex = new Regex(@"^(?<Spacers>\s*)(?<AssignBox>box[1-9][0-9]*_[0-9]+)(\s*)(=)(\s*)(\$CUR % )(case)(\s*)$");

                    var result = new LinkedList<string>();
                    string assignBox = string.Empty;
                    // isEvaluationScope and assignBox carry the opening line's state forward. The
                    // first later line whose trimmed text is exactly "end" closes the scope, so an
                    // inner block's end also closes it.
                    bool isEvaluationScope = false;

                    foreach (var tempLine in lines)
                    {
                        var line = tempLine;

                        if (assignCaseRegex2.Match(line).Success)
                        {
                            isEvaluationScope = true;
                            // The pattern is anchored at both ends, so Replace swaps the whole
                            // line for the group and leaves just the box name, for example
                            // "box12_3".
                            assignBox = assignCaseRegex2.Replace(line, "${AssignBox}");
                            // Spacers keeps the original indentation, and the greedy Condition
                            // runs to the last closing parenthesis on the line.
                            line = assignCaseRegex2.Replace(line, "${Spacers}${AssignBox} = case (${Condition})");
                        }
                        else if (assignCaseRegex.Match(line).Success)
                        {
                            isEvaluationScope = true;
                            assignBox = assignCaseRegex.Replace(line, "${AssignBox}");
                            line = assignCaseRegex.Replace(line, "${Spacers}${AssignBox} = case");
                        }
                        else if (isEvaluationScope && line.Trim() == "end")
                        {
                            isEvaluationScope = false;
                            // The end line is added here, and the shared AddLast below adds the
                            // follow-up assignment right after it, without indentation.
                            result.AddLast(line);
                            line = string.Format("{0} = $CUR % {1}", assignBox, assignBox);
                        }

                        result.AddLast(line);
                    }

                    // Clear empties the caller's original list object, so any other reference to
                    // it sees an empty list; the assignment then points the caller's variable at
                    // the new list.
                    lines.Clear();
                    lines = result;
                }
            }
            catch (Exception exception)
            {
                // The exception is logged and notified under the method's name, and "throw;"
                // rethrows it with its original stack trace.
                LoggerUtility.LogException(exception, "BlockConverter.Check_CurCaseAssignLine");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_CurCaseAssignLine");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_CurCaseAssignLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_CurCaseAssignLine()");
        }
        #endregion
        #region [Check_ContinueKeyword]
        /// <summary>
        /// Renames every identifier that contains "continue" by appending "_var" to it. An empty
        /// list is returned untouched.
        /// </summary>
        public static void Check_ContinueKeyword(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_ContinueKeyword()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ContinueKeyword()");

            try
            {
                if (lines.Any())
                {
                    // The pattern takes the whole run of word characters around "continue", so
                    // "continue" becomes "continue_var" and "do_continue2" becomes
                    // "do_continue2_var". Replace renames every such word on the line.
                    var keywordRegex = new Regex(@"(?<Keyword>(\w)*continue(\w)*)");

                    var result = new LinkedList<string>();

                    foreach (string tempLine in lines)
                    {
                        string line = tempLine;

                        if (keywordRegex.Match(line).Success)
                        {
                            line = keywordRegex.Replace(line, "${Keyword}_var");
                        }

                        result.AddLast(line);
                    }

                    lines.Clear();
                    lines = result;
                }
            }
            catch (Exception exception)
            {
                LoggerUtility.LogException(exception, "BlockConverter.Check_ContinueKeyword");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_ContinueKeyword");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_ContinueKeyword()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ContinueKeyword()");
        }
        #endregion
        #region [Check_CurIfAssignLine]
        /// <summary>
        /// Strips "$CUR % " from a box's if assignment, rewrites "): " as ") then " up to the
        /// closing end, and then appends the "$CUR %" reassignment. For example, "box1_4 = $CUR %
        /// if (a &gt; 0): 1", "elsif (a &lt; 0): 2" and "end" become "box1_4 = if (a &gt; 0) then
        /// 1", "elsif (a &lt; 0) then 2", "end" and "box1_4 = $CUR % box1_4".
        /// </summary>
        public static void Check_CurIfAssignLine(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_CurIfAssignLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_CurIfAssignLine()");

            try
            {
                if (lines.Any())
                {
                    // "if " must be followed by a space. Extra keeps the rest of the line, so both
                    // the condition and the value remain on it.
                    var assignIfRegex = new Regex(@"^(?<Spacers>\s*)(?<AssignBox>box[1-9][0-9]*_[0-9]+)(\s*)(=)(\s*)(\$CUR % )(if )(?<Extra>.*)$");

                    var result = new LinkedList<string>();
                    string assignBox = string.Empty;
                    bool isEvaluationScope = false;

                    foreach (var tempLine in lines)
                    {
                        var line = tempLine;

                        if (assignIfRegex.Match(line).Success)
                        {
                            isEvaluationScope = true;
                            assignBox = assignIfRegex.Replace(line, "${AssignBox}");
                            line = assignIfRegex.Replace(line, "${Spacers}${AssignBox} = if ${Extra}");
                            // The opening line goes through this branch and not through the
                            // in-scope branch below, so its own colon is converted here. Only the
                            // exact text "): " is matched, so a colon at the end of a line is left
                            // as it is.
                            line = line.Replace("): ", ") then ");
                        }
                        else if (isEvaluationScope && line.Trim() == "end")
                        {
                            isEvaluationScope = false;
                            result.AddLast(line);
                            // assignBox still holds the name captured from the opening line, which
                            // is why the follow-up line can be built once the scope has already
                            // been switched off.
                            line = string.Format("{0} = $CUR % {1}", assignBox, assignBox);
                        }
                        else if (isEvaluationScope)
                        {
                            // Every line between the opening line and the first end is rewritten,
                            // including lines inside nested blocks.
                            line = line.Replace("): ", ") then ");
                        }

                        result.AddLast(line);
                    }

                    lines.Clear();
                    lines = result;
                }
            }
            catch (Exception exception)
            {
                LoggerUtility.LogException(exception, "BlockConverter.Check_CurIfAssignLine");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_CurIfAssignLine");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_CurIfAssignLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_CurIfAssignLine()");
        }
        #endregion
        #region [Check_FloatFormattingCaseAssignLine]
        /// <summary>
        /// Does the same as the $CUR case pass, but for a float format prefix. The format text is
        /// removed from the case line and reapplied to the box after end. For example, "box3_1 =
        /// '%0.2f' % case" and "end" become "box3_1 = case", "end" and "box3_1 = '%0.2f' %
        /// box3_1".
        /// </summary>
        public static void Check_FloatFormattingCaseAssignLine(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_FloatFormattingCaseAssignLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_FloatFormattingCaseAssignLine()");

            try
            {
                if (lines.Any())
                {
                    // Formatting captures the quoted spec with "%0." and digits followed by "f",
                    // together with the trailing "% ", for example "'%0.2f' % ". The two patterns
                    // can never both match, for the same reason as in the $CUR case pass.
                    var assignCaseRegex2 = new Regex(@"^(?<Spacers>\s*)(?<AssignBox>box[1-9][0-9]*_[0-9]+)(\s*)(=)(\s*)(?<Formatting>'\%0\.[0-9]+f' % )(\s)*(case)(\s)*(?<Condition>\(.*\))(\s)*$");
                    var assignCaseRegex = new Regex(@"^(?<Spacers>\s*)(?<AssignBox>box[1-9][0-9]*_[0-9]+)(\s*)(=)(\s*)(?<Formatting>'\%0\.[0-9]+f' % )(\s)*(case)(\s)*$");

                    var result = new LinkedList<string>();
                    string assignBox = string.Empty, format = string.Empty;
                    bool isEvaluationScope = false;

                    foreach (var tempLine in lines)
                    {
                        var line = tempLine;

                        if (assignCaseRegex2.Match(line).Success)
                        {
                            isEvaluationScope = true;
                            assignBox = assignCaseRegex2.Replace(line, "${AssignBox}");
                            // The anchored Replace trick is used a second time on the original
                            // line to keep the format text for the closing assignment.
                            format = assignCaseRegex2.Replace(line, "${Formatting}");
                            line = assignCaseRegex2.Replace(line, "${Spacers}${AssignBox} = case (${Condition})");
                        }
                        else if (assignCaseRegex.Match(line).Success)
                        {
                            isEvaluationScope = true;
                            assignBox = assignCaseRegex.Replace(line, "${AssignBox}");
                            format = assignCaseRegex.Replace(line, "${Formatting}");
                            line = assignCaseRegex.Replace(line, "${Spacers}${AssignBox} = case");
                        }
                        else if (isEvaluationScope && line.Trim() == "end")
                        {
                            isEvaluationScope = false;
                            result.AddLast(line);
                            // format already ends with a space and the format string adds another,
                            // so the output reads "box3_1 = '%0.2f' %  box3_1" with two spaces
                            // before the name.
                            line = string.Format("{0} = {1} {2}", assignBox, format, assignBox);
                        }

                        result.AddLast(line);
                    }

                    lines.Clear();
                    lines = result;
                }
            }
            catch (Exception exception)
            {
                LoggerUtility.LogException(exception, "BlockConverter.Check_FloatFormattingCaseAssignLine");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_FloatFormattingCaseAssignLine");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_FloatFormattingCaseAssignLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_FloatFormattingCaseAssignLine()");
        }
        #endregion
        #region [Check_MessageBoxRequireWin32APIStatement]
        /// <summary>
        /// Looks only at the head line. If it holds a require of 'Win32API', the line is removed
        /// and true is returned; otherwise the list is left unchanged and false is returned.
        /// </summary>
        public static bool Check_MessageBoxRequireWin32APIStatement(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool hasDeclaration = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_MessageBoxRequireWin32APIStatement()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_MessageBoxRequireWin32APIStatement()");

            try
            {
                // With "?.", a null list compares as null > 0, which is false, so both a null list
                // and an empty list return false without throwing.
                if (lines?.Count > 0)
                {
                    // The pattern is not anchored and allows any whitespace, or none, after
                    // require, so a head line with other text around the statement also matches.
                    var requireWin32APIStatementRegex = new Regex(@"require\s*'Win32API'");
                    string line = lines.First.Value;
                    // A blank or whitespace-only head line gives false, even if the statement
                    // appears further down.
                    if ((line.Trim().Length > 0) && (requireWin32APIStatementRegex.Match(line).Success))
                    {
                        lines.RemoveFirst();
                        hasDeclaration = true;
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerUtility.LogException(exception, "BlockConverter.Check_MessageBoxRequireWin32APIStatement");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_MessageBoxRequireWin32APIStatement");
                throw;
            }

            LoggerUtility.LogDebug("Status : {0}", hasDeclaration);
            NotificationUtility.NotifyDebug("Status : {0}", hasDeclaration);

            LoggerUtility.LogInfo("Ending BlockConverter.Check_MessageBoxRequireWin32APIStatement()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_MessageBoxRequireWin32APIStatement()");

            return hasDeclaration;
        }
        #endregion
        #region [Check_MessageBoxDef]
        /// <summary>
        /// Looks only at the head line. If it opens a messageBox definition, the definition is
        /// dropped from the front of the list and true is returned.
        /// </summary>
        public static bool Check_MessageBoxDef(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool hasDeclaration = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_MessageBoxDef()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_MessageBoxDef()");

            try
            {
                if (lines?.Count > 0)
                {
                    // The pattern is not anchored, and "def" may be followed by any whitespace, or
                    // none, before messageBox.
                    var messageBoxDefRegex = new Regex(@"def\s*messageBox");
                    string line = lines.First.Value;
                    if ((line.Trim().Length > 0) && (messageBoxDefRegex.Match(line).Success))
                    {
                        // Lines are removed by count: as many head lines go as the list from
                        // GetMessageBoxBlockCode holds. If that count exceeds the remaining lines,
                        // RemoveFirst throws InvalidOperationException, which is logged and
                        // rethrown.
                        LinkedList<string> messageBoxBlockCode = GetMessageBoxBlockCode(lines);
                        for (int i = 0; i < messageBoxBlockCode.Count; i++)
                        {
                            lines.RemoveFirst();
                        }

                        hasDeclaration = true;
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerUtility.LogException(exception, "BlockConverter.Check_MessageBoxDef");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_MessageBoxDef");
                throw;
            }

            LoggerUtility.LogDebug("Status : {0}", hasDeclaration);
            NotificationUtility.NotifyDebug("Status : {0}", hasDeclaration);

            LoggerUtility.LogInfo("Ending BlockConverter.Check_MessageBoxDef()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_MessageBoxDef()");

            return hasDeclaration;
        }
        #endregion
        #region [Check_MessageBoxVariablesDeclaration]
        /// <summary>
        /// Turns a head line that assigns a message-box constant into a var declaration added to
        /// outLines, then removes that head line. For example, "  $MB_OK = 12" becomes "var MB_OK =
        /// 12;\n".
        /// </summary>
        public static bool Check_MessageBoxVariablesDeclaration(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool hasDeclaration = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_MessageBoxVariablesDeclaration()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_MessageBoxVariablesDeclaration()");

            try
            {
                if (lines?.Count > 0)
                {
                    // Each pattern is anchored at both ends and Value accepts decimal digits only,
                    // so a trailing comment, a sign or a non-digit value fails the match and
                    // leaves the head in place.
                    var mbRegex = new Regex(@"^\$(?<Variable>MB_(OKCANCEL|OK|ABORTRETRYIGNORE|YESNOCANCEL|YESNO|RETRYCANCEL))\s*=\s*(?<Value>[0-9]+)$");
                    var mbRegex2 = new Regex(@"^\$(?<Variable>MB_ICON(HAND|QUESTION|EXCLAMATION|ASTERISK))\s*=\s*(?<Value>[0-9]+)$");
                    var mbRegex3 = new Regex(@"^\$(?<Variable>MB_DEFBUTTON[1-3])\s*=\s*(?<Value>[0-9]+)$");
                    var mbRegex4 = new Regex(@"^\$(?<Variable>ID(OK|CANCEL|ABORT|RETRY|IGNORE|YES|NO))\s*=\s*(?<Value>[0-9]+)$");

                    // Trimming first lets indented lines, and lines with trailing whitespace,
                    // satisfy the anchored patterns.
                    string line = lines.First.Value.Trim();
                    if (line.Length > 0)
                    {
                        var m1 = mbRegex.Match(line);
                        var m2 = mbRegex2.Match(line);
                        var m3 = mbRegex3.Match(line);
                        var m4 = mbRegex4.Match(line);

                        // The four name families start with different prefixes, so at most one
                        // match succeeds and the chain writes one declaration.
                        if (m1.Success || m2.Success || m3.Success || m4.Success)
                        {
                            if (m1.Success)
                            {
                                outLines.AddLast(string.Format("var {0} = {1};\n", m1.Groups["Variable"].Value, m1.Groups["Value"].Value));
                            }
                            else if (m2.Success)
                            {
                                outLines.AddLast(string.Format("var {0} = {1};\n", m2.Groups["Variable"].Value, m2.Groups["Value"].Value));
                            }
                            else if (m3.Success)
                            {
                                outLines.AddLast(string.Format("var {0} = {1};\n", m3.Groups["Variable"].Value, m3.Groups["Value"].Value));
                            }
                            else if (m4.Success)
                            {
                                outLines.AddLast(string.Format("var {0} = {1};\n", m4.Groups["Variable"].Value, m4.Groups["Value"].Value));
                            }

                            // The head is removed only after a declaration has been written, so a
                            // line that does not match stays for other checks.
                            lines.RemoveFirst();
                            hasDeclaration = true;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerUtility.LogException(exception, "BlockConverter.Check_MessageBoxVariablesDeclaration");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_MessageBoxVariablesDeclaration");
                throw;
            }

            LoggerUtility.LogDebug("Status : {0}", hasDeclaration);
            NotificationUtility.NotifyDebug("Status : {0}", hasDeclaration);

            LoggerUtility.LogInfo("Ending BlockConverter.Check_MessageBoxVariablesDeclaration()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_MessageBoxVariablesDeclaration()");

            return hasDeclaration;
        }
        #endregion
        #region [Check_MessageBoxCall]
        /// <summary>
        /// Rewrites script message-box calls as SFForms.Utilities.MessageBox calls, comments out
        /// the Win32API handle line, and splits a call with a trailing if into an if block. A null
        /// list is left alone.
        /// </summary>
        public static void Check_MessageBoxCall(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_MessageBoxCall()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_MessageBoxCall()");

            try
            {
                if (lines != null)
                {
                    // [^()]+ admits no parentheses and needs at least one character, so calls with
                    // nested parentheses or no arguments fall through to the later branches.
                    var messageBoxRegex = new Regex(@"messageBox\((?<Parameters>[^()]+)\)");
                    // OKCANCEL and YESNOCANCEL come before OK and YESNO because nothing follows
                    // the name in this pattern. With the shorter name first, "$MB_OKCANCEL" would
                    // match as "$MB_OK".
                    var messageBoxRegex1 = new Regex(@"\$(?<Param>MB_(OKCANCEL|OK|ABORTRETRYIGNORE|YESNOCANCEL|YESNO|RETRYCANCEL))");
                    var messageBoxRegex2 = new Regex(@"\$(?<Param>MB_ICON(HAND|QUESTION|EXCLAMATION|ASTERISK))");
                    var messageBoxRegex3 = new Regex(@"\$(?<Param>MB_DEFBUTTON[1-3])");
                    var messageBoxRegex4 = new Regex(@"\$(?<Param>ID(OK|CANCEL|ABORT|RETRY|IGNORE|YES|NO))");
                    // These are .NET balancing groups: each "(" pushes onto open, each ")" pops
                    // it, and (?(open)(?!)) fails if any remain open. MessageBox and IfStatement
                    // therefore each span balanced parentheses, and the whole line must be a call,
                    // whitespace and an if with a parenthesised condition.
                    var messageBoxRegex5 = new Regex(@"^(\s*)(?<MessageBox>(messageBox\()(?:[^()]|(?<open>\()|(?<-open>\)))*(?(open)(?!))(\)))(\s+)(?<IfStatement>(if)(\s+)(\(((?:[^()]|(?<open>\()|(?<-open>\)))*(?(open)(?!)))\)))(\s*)$");

                    var result = new LinkedList<string>();

                    foreach (var tempLine in lines)
                    {
                        string line = tempLine;
                        Match messageBoxMatch = messageBoxRegex.Match(tempLine);

                        // Lines starting with def are skipped, so the definition line is not
                        // renamed.
                        if (messageBoxMatch.Success && !tempLine.Trim().StartsWith("def"))
                        {
                            var parameters = messageBoxMatch.Groups["Parameters"].Value;

                            var match1 = messageBoxRegex1.Match(parameters);
                            var match2 = messageBoxRegex2.Match(parameters);
                            var match3 = messageBoxRegex3.Match(parameters);
                            var match4 = messageBoxRegex4.Match(parameters);

                            // Only the first family in this order that matches is rewritten, and
                            // string.Replace drops the "$" from every copy of that exact text. For
                            // example, "messageBox('Hi', 'T', $MB_OK)" becomes
                            // "SFForms.Utilities.MessageBox('Hi', 'T', MB_OK)".
                            if (match1.Success)
                            {
                                line = tempLine.Replace(match1.Value, match1.Groups["Param"].Value);
                            }
                            else if (match2.Success)
                            {
                                line = tempLine.Replace(match2.Value, match2.Groups["Param"].Value);
                            }
                            else if (match3.Success)
                            {
                                line = tempLine.Replace(match3.Value, match3.Groups["Param"].Value);
                            }
                            else if (match4.Success)
                            {
                                line = tempLine.Replace(match4.Value, match4.Groups["Param"].Value);
                            }

                            // Every "messageBox" on the line is renamed, not only the matched
                            // call.
                            line = line.Replace("messageBox", "SFForms.Utilities.MessageBox");
                        }
                        else if (tempLine.Trim().StartsWith("mb = Win32API.new(\"user32\", \"MessageBox\","))
                        {
                            line = "// " + tempLine;
                        }
                        else if (tempLine.Trim().StartsWith("mb.Call("))
                        {
                            // The pattern needs 0 as the first argument, two single-quoted strings
                            // and a numeric style. The output drops the indentation and the
                            // captured Style and always passes 48, so "mb.Call(0, 'Saved', 'Info',
                            // 3)" becomes "SFForms.Utilities.MessageBox('Saved', 'Info', 48)".
                            // Lines that fail the pattern are kept unchanged.
                            var mbCall = new Regex(@"^(\s*)(mb.Call)(\(0,)(\s*)(?<Message>'.*?')(,\s*)(?<Title>'.*?')(,\s*)(?<Style>[0-9]+)(\))(\s*)$");
                            if (mbCall.Match(tempLine).Success)
                            {
                                line = mbCall.Replace(tempLine, "SFForms.Utilities.MessageBox(${Message}, ${Title}, 48)");
                            }
                        }
                        else if (messageBoxRegex5.Match(tempLine).Success)
                        {
                            // This branch emits three entries. "  messageBox(fmt(a), 'T',
                            // $MB_ICONEXCLAMATION) if (x > 0)" gives "if (x > 0)\n",
                            // "\tSFForms.Utilities.MessageBox(fmt(a), 'T', MB_ICONEXCLAMATION)"
                            // and "end". The if entry has no indentation and carries its own
                            // newline.
                            string statement1 = messageBoxRegex5.Replace(tempLine, "${IfStatement}\n");
                            result.AddLast(statement1);

                            string statement2 = messageBoxRegex5.Replace(tempLine, "\t${MessageBox}");
                            // Only $MB_ICONEXCLAMATION loses its "$" in this branch; any other
                            // constant keeps it.
                            statement2 = statement2.Replace("$MB_ICONEXCLAMATION", "MB_ICONEXCLAMATION");
                            statement2 = statement2.Replace("messageBox(", "SFForms.Utilities.MessageBox(");
                            result.AddLast(statement2);

                            // The shared AddLast below adds this "end", which closes the if block.
                            line = "end";
                        }

                        result.AddLast(line);
                    }

                    // Unlike the case and if passes, the original list is not cleared, so the old
                    // list object keeps its lines.
                    lines = result;
                }
            }
            catch (Exception exception)
            {
                LoggerUtility.LogException(exception, "BlockConverter.Check_MessageBoxCall");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_MessageBoxCall");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_MessageBoxCall()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_MessageBoxCall()");
        }
        #endregion
        #region [Check_ConcatenationLine]
        /// <summary>
        /// Turns multi-line "&lt;&lt;" concatenations into an assignment followed by "+=" lines,
        /// until a line holding "*EOD*\r" in quotes closes the scope. Every line is trimmed, so
        /// indentation is lost in the output.
        /// </summary>
        public static void Check_ConcatenationLine(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_ConcatenationLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ConcatenationLine()");

            try
            {
                if (lines != null)
                {
                    // A start needs a name that begins with a lowercase letter and is at least two
                    // characters long, then "=", a double-quoted literal and "<<". An end symbol
                    // is "<<", "+" or "<<" followed by a quoted backslash-r at the end of the
                    // line.
                    var startIndicatorRegex = new Regex(@"(?<Variable>[a-z][a-zA-Z0-9_.]+)\s*=\s*""[^""]*""\s*<<");
                    var endIndicatorRegex = new Regex(@"^.+(?<EndSymbol><<|\+|<<\s*""\\r"")\s*$");
                    var specialEndIndicatorRegex = new Regex("\"\\*EOD\\*\\\\r\"");

                    // The scope flag and the variable name carry over from the start line to each
                    // following line until the closing marker appears.
                    bool isConcatenationScope = false;
                    string variable = string.Empty;

                    // The cleanup takes the list by ref and runs first, so the loop walks the list
                    // it leaves behind.
                    CleanConcatenationLineSpecialStatments(ref lines);
                    var result = new LinkedList<string>();

                    foreach (var tempLine in lines)
                    {
                        var line = tempLine.Trim();

                        //If the concatenation line is a special case, convert it
                        if (IsSpecialConcatLineConversion(line))
                        {
                            // Special lines outside a scope are only trimmed.
                            if(isConcatenationScope)
                            {
                                line = Convert_SpecialConcatLine(line, variable);
                            }
                        }
                        //Process normal assignment/concatenation line
                        else
                        {
                            //Start of concatenation
                            var m = startIndicatorRegex.Match(line);
                            if (m.Success)
                            {
                                isConcatenationScope = true;
                                variable = m.Groups["Variable"].Value;
                                // Every "<<" on the start line is removed, so 'body = "A" <<'
                                // becomes 'body = "A" ', keeping its trailing space. A start line
                                // inside an open scope restarts the scope with the new variable.
                                line = line.Replace("<<", string.Empty);
                            }
                            //Middle concatenation
                            else if (isConcatenationScope)
                            {
                                // A line without an end symbol only gets the "+=" prefix, and any
                                // "<<" inside it is kept.
                                if (endIndicatorRegex.Match(line).Success)
                                {
                                    // For 'name << "\r"', only the third alternative fits at the
                                    // end of the line, so EndSymbol is '<< "\r"'. Nothing is
                                    // removed, and the Replace below gives 'name + "\r"'.
                                    string endSymbol = endIndicatorRegex.Match(line).Groups["EndSymbol"].Value;

                                    if (endSymbol.Equals("<<") || endSymbol.Equals("+"))
                                    {
                                        // Remove cuts everything from the last occurrence of the
                                        // symbol to the end of the line. For example, "a << b <<"
                                        // becomes "a << b ", and the Replace below turns it into
                                        // "a + b ".
                                        line = line.Remove(line.LastIndexOf(endSymbol, StringComparison.Ordinal));
                                    }

                                    line = line.Replace("<<", "+");
                                }

                                // With variable "body", the line becomes "body += a + b ".
                                line = string.Format("{0} += {1}", variable, line);

                                // The check runs after the prefix has been added, so the closing
                                // line itself is emitted as 'body += "*EOD*\r"', and only the
                                // lines after it are out of scope.
                                if (specialEndIndicatorRegex.Match(line).Success)
                                {
                                    isConcatenationScope = false;
                                    variable = string.Empty;
                                }
                            }
                        }

                        result.AddLast(line);
                    }

                    // The caller's variable is rebound to the new list without clearing the old
                    // one.
                    lines = result;
                }
            }
            catch (Exception exception)
            {
                LoggerUtility.LogException(exception, "BlockConverter.Check_ConcatenationLine");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_ConcatenationLine");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_ConcatenationLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ConcatenationLine()");
        }
        #endregion
        #endregion
        #endregion
    }
}
