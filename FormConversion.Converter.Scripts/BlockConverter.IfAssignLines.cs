/*
 * Recognises one-line conditional constructs at the head of a queue of script lines and turns them
 * into JavaScript-style text, or into simpler multi-line forms for other handlers. Every method
 * looks only at the first node of lines. The bool-returning methods write generated text to
 * outLines and report through their result whether they handled the head. Check_AssignIfCurLine
 * and Check_AssignValueIfLine instead rewrite the head of lines in place into an if / assignment /
 * end triple. ScriptVariables records which names already have a var declaration, so each name,
 * including the shared helpers myReg and myMatches, is declared once and only reassigned
 * afterwards. Check_IfAssignLine walks a whole block body, running the line rewriters on each
 * head, tracking nested if levels and recursing for nested conditional assignments.
 */
using System;
using System.Collections.Generic;

namespace FormConversion.Converter.Scripts
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using FormConversion.Shared.Contracts;
    using FormConversion.Shared.Profiler;
    using System.Text.RegularExpressions;
    public static partial class BlockConverter
    {
        /// <summary>
        /// Handles the start of a case construct. The head may first go through
        /// Convert_CaseCondReg, and the line it returns is then tested against the three
        /// assignment-style case patterns. The body is converted only when one of those matches,
        /// and the result comes solely from Check_CaseContent, so status stays false when no
        /// pattern fits.
        /// </summary>
        public static bool Check_CaseLine(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames, FieldEntry[] numericFields)
        {
            bool status = false;
            LoggerUtility.LogInfo(string.Format("Starting {0}()", "BlockConverter.Check_CaseLine"));
            NotificationUtility.NotifyInfo(string.Format("Starting {0}()", "BlockConverter.Check_CaseLine"));
            try
            {
                // Null lists or an empty input queue skip all work and return false.
                if (lines != null && outLines != null && lines.Count > 0)
                {
                    // Matches 'name = (case' anywhere in the line; the pattern is not anchored, so
                    // text around it does not stop a match.
                    Regex caseReg = new Regex(@"(?<Variable>[a-zA-Z][a-zA-Z0-9_]*)\s*=\s*\(\s*case"); 
                    // Matches a line holding only 'name = case', with optional surrounding
                    // whitespace.
                    Regex caseReg2 = new Regex(@"^(\s)*(?<Variable>[a-zA-Z][a-zA-Z0-9_]*)(\s)*=(\s)*case(\s)*$");
                    // Matches a bare 'case' line with nothing else on it.
                    Regex caseReg3 = new Regex(@"^(\s*)(?<Case>case)(\s*)$");
                    // Matches 'case (...)', capturing everything between the first opening and the
                    // final closing parenthesis as Condition.
                    Regex caseCondReg = new Regex(@"^(\s*)(?<Case>case)(\s*)(\()(?<Condition>.*)(\s*)(\))$");
                    // Matches 'case' followed by one identifier made only of letters and
                    // underscores, so names containing digits do not match here.
                    Regex caseCondVariableReg = new Regex(@"^\s*case\s*(?<Variable>[a-zA-Z_]+)\s*$");
                    // Uses .NET balancing groups (open / -open), so the parentheses after each box
                    // member access must be balanced for the match to succeed.
                    Regex caseCondBoxReg = new Regex(@"^(\s*)(case)(\s*)(?<BoxCondition>(box[1-9][0-9]*_[0-9]+)(\.[a-zA-Z_]+(?:[^()]|(?<open>\()|(?<-open>\)))*(?(open)(?!)))*)(\s*)$");
                    // Only the head line is tested here.
                    string line = lines.First.Value;
                    if (caseCondReg.Match(line).Success || caseCondVariableReg.Match(line).Success)
                    {
                        // The returned string replaces line, so the assignment-style checks below
                        // test the converted text rather than the original head.
                        line = Convert_CaseCondReg(lines, outLines, variableNames, caseCondReg, caseCondVariableReg, line);
                    }
                    if (caseReg.Match(line).Success || caseReg2.Match(line).Success || caseReg3.Match(line).Success)
                    {
                        string cond1;
                        // cond1 is whatever Convert_CaseReg extracts; it is passed on to
                        // Check_CaseContent together with the same lists and variable tracker.
                        cond1 = Convert_CaseReg(lines, outLines, variableNames, caseReg, caseReg2, caseReg3, line);
                        status = Check_CaseContent(lines, outLines, cond1, variableNames, numericFields);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported to both sinks and then rethrown unchanged, so callers
                // still see the failure.
                LoggerUtility.LogException(ex, "BlockConverter.Check_CaseLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_CaseLine");
                throw;
            }
            LoggerUtility.LogDebug("Status = {0}", status);
            NotificationUtility.NotifyDebug("Status = {0}", status);
            LoggerUtility.LogInfo(string.Format("Ending {0}()", "BlockConverter.Check_CaseLine"));
            NotificationUtility.NotifyInfo(string.Format("Ending {0}()", "BlockConverter.Check_CaseLine"));
            return status;
        }
        /// <summary>
        /// Converts a one-line print with a regex condition into a declaration, an exec call and a
        /// guarded assignment of the chosen capture group. Returns true and removes the head line
        /// only when the whole line matches.
        /// </summary>
        public static bool Check_IfPrintRegexLine(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames)
        {
            bool status = false;
            LoggerUtility.LogInfo(string.Format("Starting {0}()", "BlockConverter.Check_IfPrintRegexLine"));
            NotificationUtility.NotifyInfo(string.Format("Starting {0}()", "BlockConverter.Check_IfPrintRegexLine"));
            try
            {
                if (lines != null && outLines != null && lines.Count > 0)
                {
                    // Anchored at both ends, so the whole line must fit. The quoted name becomes
                    // Variable, the single digit after $ becomes SubVariable, and CondLeft accepts
                    // only lowercase letters and dots. The Regex group read below comes from the
                    // regexRegex fragment spliced in here.
                    Regex printIfRegReg = new Regex(@"^(\W)*(?<Print>print)(\W)+(\'(?<Variable>.*)\',)(\W)*(\$(?<SubVariable>[0-9]))(\W)+(?<If>if)(\W)+(\()(?<CondLeft>[a-z.]+)(\W)+(?<Operator>\=\~)(\W)+" + regexRegex + @"(\))(\W)*$");
                    string line = lines.First.Value;
                    // Because the pattern spans the entire line, each Replace below with a single
                    // group reference returns just that group's text; this is how every field is
                    // extracted.
                    if (printIfRegReg.Match(line).Success)
                    {
                        //print 'result', $1 if (form.field =~ /^[0-9]{9}$/)
                        string line2;
                        // print1 if ({exp})
                        string printVariable = printIfRegReg.Replace(line, "${Variable}").Trim();
                        // Regex rule inside an if match e.g. result, $0 if (form.add3.field =~ /^[0-9]{9}$/)
                        string regexTest = printIfRegReg.Replace(line, "${Regex}").Trim();
                        // The result is written verbatim as the right-hand side of the myReg
                        // assignment.
                        regexTest = SubstituteRegexString(regexTest);
                        // Left side of condition e.g. form.add3.field
                        string matchAttribute = printIfRegReg.Replace(line, "${CondLeft}").Trim();
                        // $[0-9]
                        string matchedSubVariable = printIfRegReg.Replace(line, "${SubVariable}").Trim();
                        // The target variable gets its var declaration only the first time
                        // ScriptVariables sees it.
                        if (!variableNames.Contains(printVariable))
                        {
                            // var original_phone_number;
                            line2 = string.Format("var {0};\n", printVariable);
                            outLines.AddLast(line2);
                            variableNames.Add(printVariable, true, true);
                        }
                        // myReg and myMatches are helper names shared by every generated snippet.
                        // The first use declares them with var and later uses only reassign them,
                        // so repeated conversions in one script do not redeclare them.
                        if (!variableNames.Contains("myReg"))
                        {
                            // var myReg = ...
                            line2 = string.Format("var myReg = {0};\n", regexTest);
                            variableNames.Add("myReg", true, true);
                        }
                        else
                        {
                            // myReg = ...
                            line2 = string.Format("myReg = {0};\n", regexTest);
                        }
                        outLines.AddLast(line2);
                        if (!variableNames.Contains("myMatches"))
                        {
                            // var myMatches = myReg.exec(form.add3.field);
                            line2 = string.Format("var myMatches = myReg.exec({0});\n", matchAttribute);
                            variableNames.Add("myMatches", true, true);
                        }
                        else
                        {
                            // myMatches = myReg.exec(form.add3.field);
                            line2 = string.Format("myMatches = myReg.exec({0});\n", matchAttribute);
                        }
                        // The capture is read only when exec found a match, so a non-matching
                        // field leaves the target variable untouched.
                        outLines.AddLast(line2);
                        // if (myMatches != null && myMatches.length > 0) {\n
                        outLines.AddLast("if (myMatches != null && myMatches.length > 0) {\n");
                        // original_phone_number = myMatches[0];
                        line2 = string.Format("   {0} = myMatches[{1}];\n", printVariable, matchedSubVariable);
                        // Worked example: print 'result', $1 if (form.field =~ /x/) emits var
                        // result;, the myReg assignment, myMatches = myReg.exec(form.field);, the
                        // if header, '   result = myMatches[1];' and the closing brace.
                        outLines.AddLast(line2);
                        // }\n
                        outLines.AddLast("}\n");
                        // The input line is consumed only on this success path; when the pattern
                        // fails, lines and outLines are left as they were.
                        lines.RemoveFirst();
                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_IfPrintRegexLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_IfPrintRegexLine");
                throw;
            }
            LoggerUtility.LogInfo(string.Format("Ending {0}()", "BlockConverter.Check_IfPrintRegexLine"));
            NotificationUtility.NotifyInfo(string.Format("Ending {0}()", "BlockConverter.Check_IfPrintRegexLine"));
            return status;
        }
        /// <summary>
        /// Converts 'name = "text" if (left =~ /re/)' or 'name = (expr) if (left =~ /re/)' into
        /// code that stores left in name, runs the regex over name and, on a match, assigns the
        /// right-hand value with $N or #{$N} references turned into myMatches[N]. Returns true and
        /// consumes the head only when both the line shape and the =~ condition match.
        /// </summary>
        public static bool Check_IfAssignRegexLine(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames)
        {
            bool status = false;
            LoggerUtility.LogInfo(string.Format("Starting {0}()", "BlockConverter.Check_IfAssignRegexLine"));
            NotificationUtility.NotifyInfo(string.Format("Starting {0}()", "BlockConverter.Check_IfAssignRegexLine"));
            try
            {
                if (lines != null && outLines != null && lines.Count > 0)
                {
                    // quoted: the right-hand side is a double-quoted string, and the condition
                    // must sit inside parentheses at the end of the line. The variable name allows
                    // letters only, so a leading $ prevents a match.
                    Regex quoted = new Regex(@"^(\s*)(?<Variable>[a-zA-Z]+)(\s*)(=)(\s*)(?<String>"".*"")(\s+)(if)(\s*)(\((?<Condition>.*)\))(\s*)$");
                    // calculated: the same shape, but the right-hand side is a parenthesised
                    // expression.
                    Regex calculated = new Regex(@"^(\s*)(?<Variable>[a-zA-Z]+)(\s*)(=)(\s*)(?<String>\(.*\))(\s+)(if)(\s*)(\((?<Condition>.*)\))(\s*)$");
                    // Applied to the extracted condition text: Value is everything before ' =~ ',
                    // and the Regex group comes from regexRegex, which must end the condition.
                    Regex regexReg = new Regex(@"^(?<Value>.*)(\s+)(=~)(\s+)" + regexRegex + "$");
                    // #{$N} interpolation inside a string, with N from 1 to 9.
                    Regex regexMatchReg = new Regex(@"((#{\$)(?<Number>[1-9])(}))");
                    // Bare $N reference, with N from 1 to 9.
                    Regex regexMatchReg2 = new Regex(@"((\$)(?<Number>[1-9]))");
                    // Strips one pair of surrounding double quotes, keeping the inner text as
                    // String.
                    Regex regexMatchReg3 = new Regex(@"^(\"")(?<String>.*)(\"")$");
                    string line = lines.First.Value;
                    //$keytaxesPaid = "yes" if form.keytaxespaid =~ /^P$/
                    //$cothkibnulp = ( LEFT form.unlship ) if form.totconhkibnul =~ /^-([0-9].[0-9]{2})$/
                    if (quoted.Match(line).Success || calculated.Match(line).Success)
                    {
                        string variableName = String.Empty;
                        string stringValue = String.Empty;
                        string conditionValue = String.Empty;
                        // Both shapes span the whole line, so each Replace returns only the named
                        // group.
                        if (quoted.Match(line).Success)
                        {
                            variableName = quoted.Replace(line, "${Variable}").Trim();
                            stringValue = quoted.Replace(line, "${String}").Trim();
                            conditionValue = quoted.Replace(line, "${Condition}").Trim();
                        }
                        else if (calculated.Match(line).Success)
                        {
                            variableName = calculated.Replace(line, "${Variable}").Trim();
                            stringValue = calculated.Replace(line, "${String}").Trim();
                            conditionValue = calculated.Replace(line, "${Condition}").Trim();
                        }
                        // If the condition is not a =~ regex test, nothing is emitted, the head
                        // stays in lines and status remains false.
                        if (regexReg.Match(conditionValue).Success)
                        {
                            string line2;
                            //if (cond =~ /^U$/)
                            // cond === form.totconhkibnul
                            string cond = regexReg.Replace(conditionValue, "${Value}").Trim();
                            // Regex rule inside an if match e.g. if (form.fld =~ /^U$/)
                            string regexTest = regexReg.Replace(conditionValue, "${Regex}").Trim();
                            // Used verbatim as the right side of the myReg assignment.
                            regexTest = SubstituteRegexString(regexTest);
                            // Declared only on first sight, as tracked through ScriptVariables.
                            if (!variableNames.Contains(variableName))
                            {
                                line2 = string.Format("var {0};", variableName);
                                outLines.AddLast(line2);
                                variableNames.Add(variableName, true, true);
                            }
                            //$cothkibnulp = ( LEFT form.unlship )
                            line2 = string.Format("{0} = {1};\n", variableName, cond);
                            // The variable first receives the tested value, so exec below runs on
                            // it; when the regex does not match, the variable keeps that value.
                            // Example: paid = "yes" if (form.status =~ /^P$/) yields paid =
                            // form.status;, then myMatches = myReg.exec(paid);, and inside the if
                            // block paid = "yes";.
                            outLines.AddLast(line2);
                            // myReg and myMatches follow the same declare-once, reassign-later
                            // rule as in Check_IfPrintRegexLine.
                            if (!variableNames.Contains("myReg"))
                            {
                                // var myReg = ...
                                line2 = string.Format("var myReg = {0};\n", regexTest);
                                variableNames.Add("myReg", true, true);
                            }
                            else
                            {
                                // myReg = ...
                                line2 = string.Format("myReg = {0};\n", regexTest);
                            }
                            outLines.AddLast(line2);
                            if (!variableNames.Contains("myMatches"))
                            {
                                // var myMatches = myReg.exec(form.add3.field);
                                line2 = string.Format("var myMatches = myReg.exec({0});\n", variableName);
                                variableNames.Add("myMatches", true, true);
                            }
                            else
                            {
                                // myMatches = myReg.exec(form.add3.field);
                                line2 = string.Format("myMatches = myReg.exec({0});\n", variableName);
                            }
                            outLines.AddLast(line2);
                            // if (myMatches != null && myMatches.length > 0) {\n
                            outLines.AddLast("if (myMatches != null && myMatches.length > 0) {\n");
                            // The interpolation case is checked before bare $N because both
                            // patterns match #{$1}. Example: "A#{$1}B" loses its quotes to
                            // A#{$1}B, becomes A" + myMatches[1] + "B, and is rewrapped as "A" +
                            // myMatches[1] + "B".
                            if (regexMatchReg.Match(stringValue).Success)
                            {
                                // "#{$1}"
                                // " + myMatches[1] + "
                                string line_value = regexMatchReg3.Replace(stringValue, "${String}");
                                line_value = "\"" + regexMatchReg.Replace(line_value, "\" + myMatches[${Number}] + \"") + "\"";
                                line2 = string.Format("   {0} = {1};\n", variableName, line_value);
                            }
                            // Right value is a match e.g. $cothkibnulp = $1
                            else if (regexMatchReg2.Match(stringValue).Success)
                            {
                                // "#{$1}"
                                // " + myMatches[1] + "
                                string line_value = regexMatchReg3.Replace(stringValue, "${String}");
                                // Each bare $N becomes myMatches[N]. A quoted value has its quotes
                                // stripped first, so "$1" ends up as myMatches[1], while (LEFT $1)
                                // becomes (LEFT myMatches[1]).
                                line_value = regexMatchReg2.Replace(line_value, "myMatches[${Number}]");
                                line2 = string.Format("   {0} = {1};\n", variableName, line_value);
                            }
                            else
                            {
                                // With no match reference, the right-hand side is copied
                                // unchanged, quotes or parentheses included.
                                line2 = string.Format("   {0} = {1};\n", variableName, stringValue);
                            }
                            outLines.AddLast(line2);
                            outLines.AddLast("}\n");
                            // The head is consumed only here, after all output for it has been
                            // queued.
                            lines.RemoveFirst();
                            status = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_IfAssignRegexLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_IfAssignRegexLine");
                throw;
            }
            LoggerUtility.LogInfo(string.Format("Ending {0}()", "BlockConverter.Check_IfAssignRegexLine"));
            NotificationUtility.NotifyInfo(string.Format("Ending {0}()", "BlockConverter.Check_IfAssignRegexLine"));
       
            return status;
        }
        /// <summary>
        /// Rewrites a head line such as 'tax = $CUR % 2 if x &gt; 0' in place into 'if (x &gt; 0)',
        /// '\ttax = (2).fixed(precision)' and 'end'. Nothing goes to outLines; later handlers see
        /// the rewritten head.
        /// </summary>
        public static void Check_AssignIfCurLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo(string.Format("Starting {0}()", "BlockConverter.CheckAssignIfCurLine"));
            NotificationUtility.NotifyInfo(string.Format("Starting {0}()", "BlockConverter.CheckAssignIfCurLine"));
            try
            {
                if (lines != null && lines.Count > 0)
                {
                    // $CUR and % must be separated by exactly one whitespace character, and the
                    // value must be an integer literal. The variable is any run of non-whitespace
                    // at the very start of the line.
                    Regex reg = new Regex(@"^(?<Variable>\S+)(\s*)(=)(\s*)(\$CUR\s\%)(\s*)(?<Value>[0-9]+)(\s*)(if)(\s*)(?<Condition>.*)$");
                    string line = lines.First.Value;
                    if (reg.Match(line).Success)
                    {
                        // The three AddFirst calls run in reverse, so the final order at the head
                        // is if, assignment, end.
                        lines.RemoveFirst();
                        lines.AddFirst("end\n");
                        lines.AddFirst(reg.Replace(line, "\t${Variable} = (${Value}).fixed(precision)\n"));
                        lines.AddFirst(reg.Replace(line, "if (${Condition})\n"));
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_AssignIfCurLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_AssignIfCurLine");
                throw;
            }
            LoggerUtility.LogInfo(string.Format("Ending {0}()", "BlockConverter.CheckAssignIfCurLine"));
            NotificationUtility.NotifyInfo(string.Format("Ending {0}()", "BlockConverter.CheckAssignIfCurLine"));
        }
        /// <summary>
        /// Splits a postfix conditional assignment at the head of lines, in place, into an 'if
        /// (...)' line, an indented assignment and an 'end' line, so block handlers can process it.
        /// Nothing is returned; a head that fits none of the patterns is left as is.
        /// </summary>
        public static void Check_AssignValueIfLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo(string.Format("Starting {0}()", "BlockConverter.Check_AssignValueIfLine"));
            NotificationUtility.NotifyInfo(string.Format("Starting {0}()", "BlockConverter.Check_AssignValueIfLine"));
            // Indentation is raised here and lowered both on the normal path and in the catch
            // block before rethrowing, so the logger's tab level stays balanced.
            LoggerUtility.TabIn();
            try
            {
                if (lines != null && lines.Count > 0)
                {
                    // Plain assignment: the value may not start with whitespace or '(' and the
                    // condition must be parenthesised. Example: docfee = total if (a > 1) gives
                    // the lines 'if ((a > 1))', '\tdocfee = total ' (Value keeps the space before
                    // 'if') and 'end'.
                    Regex assignReg = new Regex(@"^(\s*)(?<Variable>[a-zA-Z]+)(\s*)=(\s*)(?<Value>[^\s\(].*)(if)(\s+)(?<Condition>\(.*[^\s]\))(\s*)$");
                    // Box variables named box<N>_<M>; here the condition needs no parentheses and
                    // is wrapped in them when rewritten. Example: box1_2 = 5 if x > 0 gives 'if (x
                    // > 0)', '\tbox1_2 = 5' and 'end'.
                    Regex assignRegBox = new Regex(@"^(\s*)(?<Variable>box[1-9][0-9]*_[0-9]+)(\s*)=(\s*)(?<Value>.*[^\s*(\$CUR)])(\s+)(if)(\s+)(?<Condition>.*)$");
                    // Parenthesised value: the lazy Value stops at the first ')' that is followed
                    // by whitespace and 'if'. Condition keeps its own 'if (' text, so the header
                    // line below is that text unchanged.
                    Regex assignRegString = new Regex(@"^(\s*)(?<Variable>[a-zA-Z]+)(\s*)=(\s*)(?<Value>\(.*?\))(\s+)(?<Condition>if\s+\(.*\))(\s*)$");
                    //$preemptpaid = $formavgdailyspendpaid if $paymentprincipletxt =~ /PAID.{0,5}0\.0[0-9]{2}/i
                    //$docfeepaid  = (LEFT $actualdocfeepaid) if $paymentprincipletxt =~ /PAID.{0,5}[0-9]*\.[0-9]{2}/i
                    string line = lines.First.Value;
                    // The patterns run only when StringInString returns false for ' if ' on this
                    // line.
                    if (!StringInString(line, " if "))
                    {
                        // Patterns are tried in this order, and only the first match rewrites the
                        // head.
                        if (assignReg.Match(line).Success)
                        {
                            lines.RemoveFirst();
                            // As in Check_AssignIfCurLine, the lines are pushed in reverse so the
                            // head reads header, assignment, end.
                            lines.AddFirst("end");
                            string line2 = assignReg.Replace(line, "\t${Variable} = ${Value}");
                            lines.AddFirst(line2);
                            line2 = assignReg.Replace(line, "if (${Condition})");
                            lines.AddFirst(line2);
                        }
                        else if (assignRegBox.Match(line).Success)
                        {
                            lines.RemoveFirst();
                            lines.AddFirst("end");
                            string line2 = assignRegBox.Replace(line, "\t${Variable} = ${Value}");
                            lines.AddFirst(line2);
                            line2 = assignRegBox.Replace(line, "if (${Condition})");
                            lines.AddFirst(line2);
                        }
                        else if (assignRegString.Match(line).Success)
                        {
                            // For the parenthesised form the assignment line is indented with a
                            // single space instead of a tab, and the header is the captured 'if
                            // (...)' text itself.
                            lines.RemoveFirst();
                            lines.AddFirst("end");
                            string line2 = assignRegString.Replace(line, " ${Variable} = ${Value}");
                            lines.AddFirst(line2);
                            line2 = assignRegString.Replace(line, "${Condition}");
                            lines.AddFirst(line2);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_AssignValueIfLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_AssignValueIfLine");
                LoggerUtility.TabOut();
                throw;
            }
            LoggerUtility.LogInfo(string.Format("Ending {0}()", "BlockConverter.Check_AssignValueIfLine"));
            NotificationUtility.NotifyInfo(string.Format("Ending {0}()", "BlockConverter.Check_AssignValueIfLine"));
            LoggerUtility.TabOut();
        }
        /// <summary>
        /// Converts conditional assignments at the head of lines into brace-style if statements in
        /// outLines. A 'v = if (c)' header opens a block whose body is consumed line by line until
        /// its matching end. The single-line forms 'v = if (c) then x' and 'v = x if (c)' each
        /// become one 'if (c) { v = x; }' line. Returns true when it produced output.
        /// </summary>
        public static bool Check_IfAssignLine(LinkedList<string> lines, LinkedList<string> outLines, FieldEntry[] numericFields, ScriptVariables variableNames)
        {
            bool status = false;
            LoggerUtility.LogInfo(string.Format("Starting {0}()", "BlockConverter.Check_IfAssignLine"));
            NotificationUtility.NotifyInfo(string.Format("Starting {0}()", "BlockConverter.Check_IfAssignLine"));
            try
            {
                if (lines != null && outLines != null && lines.Count > 0)
                {
                    // A head that is only a single-quoted string assignment is excluded from every
                    // branch, so such lines return false untouched.
                    Regex asigIfLineReg = new Regex(@"^(\s*)(?<Variable>.*?[^\s])(\s*)(=)(\s*)(?<StringValue>'.*?')(\s*)$");
                    // Block header: a name, '=', an optional '(' and 'if (cond)' ending the line.
                    // The pattern is not anchored at the start, so Replace keeps any text before
                    // the name.
                    Regex ifBlockReg = new Regex(@"(?<Variable>[a-zA-Z_]+[0-9]*[_]*[0-9]*)\s*=\s*(\()?\s*if\s*\((?<Condition>.*)\s*\)\s*$");
                    // Any line starting with 'if (' ... ')', used inside the body to detect nested
                    // plain if blocks.
                    Regex ifAnyStartReg = new Regex(@"^\s*(if\s*[\(].*[\)])");
                    // Postfix form 'v = x if cond'. The Condition group uses .NET balancing
                    // groups, so its parentheses must be balanced, and the outer pair is kept in
                    // the capture.
                    Regex assigIfLineReg = new Regex(@"(?<Variable>[a-zA-Z]?[a-zA-Z0-9_]*)(\s)*=(\s)*(?<Value>(')?\S+.*?(')?)(\s)+(if)(\s)*(?<Condition>(?:[^()]|(?<open>\()|(?<-open>\)))*(?(open)(?!)))(\s)*$");
                    // Form with 'then' or ':' after the parenthesised condition; '+=' is accepted
                    // as the operator too, and the Variable group stops before it.
                    Regex assignIfThenReg = new Regex(@"(?<Variable>[a-zA-Z]?[a-zA-Z0-9_]*)(\s)*(=|\+=)(\s)*(if)(\s)*(\()(?<Condition>.*)(\))(\s)*(:|then)(\s)*(?<Value>\S+)(\s)*$");
                    // Fallback postfix form that takes everything inside the final parentheses as
                    // Condition without requiring balance, and leaves the outer pair out.
                    Regex assigIfLineReg2 = new Regex(@"(?<Variable>[a-zA-Z]?[a-zA-Z0-9_]*)(\s)*=(\s)*(?<Value>\S+.*?[^\s])(\s)*(if)(\s)*(\()(?<Condition>.*)(\))(\s)*$");
                    // Body markers: a bare else, else followed by 0 or 0.0, else followed by a
                    // single-quoted string, elsif with a condition, and elsif ... then <number>.
                    Regex elsePattern = new Regex(@"\s*(?<Else>else)\s*$");
                    Regex elseCeroPattern = new Regex(@"(\s*)(?<Else>else)(\s*)(0|0.0)$");
                    Regex elseStringPattern = new Regex(@"(\s*)(?<Else>else)(\s*)(?<String>\'(?:[^\']|(?<open>\')|(?<-open>\'))*(?(open)(?!))\')$");
                    Regex elsifPattern = new Regex(@"((?<ElseIf>(elsif))\s*(?<Condition>([\(]?.*[\)]?)))\s*$");
                    Regex elseif = new Regex(@"((?<ElseIf>(elsif))(\s*)(?<Condition>([\(]?.*[\)]?)))(\s*)(then)(\s+)(?<Number>[0-9.]+)$");
                    // ifpostThen rejects any line containing 'if' later followed by 'then', and
                    // aifpostThen rejects any '= ( if' opening. This keeps the single-line
                    // branches off lines meant for the other forms.
                    Regex ifpostThen = new Regex(@"if.*then.*");
                    Regex aifpostThen = new Regex(@"=(\s)*(\()(\s)*if");
                    // Counts plain 'if (...)' blocks opened inside the current body; an end seen
                    // while it is 0 closes the body itself.
                    int stackIf = 0;
                    string toCheck = lines.First.Value;
                    if (!asigIfLineReg.Match(toCheck).Success)
                    {
                        // Example: total = if (a > 1) emits 'if (a > 1) {' and remembers total as
                        // vartoCheck1. Bare values, else 0 and else '...' lines in the body are
                        // then assigned to that name.
                        if (ifBlockReg.Match(toCheck).Success && !ifpostThen.Match(toCheck).Success)
                        {
                            string vartoCheck1 = ifBlockReg.Replace(toCheck, "${Variable}").Trim();
                            toCheck = ifBlockReg.Replace(toCheck, "if (${Condition}) {\n");
                            lines.RemoveFirst();
                            outLines.AddLast(toCheck);
                            // Loop flag, set by the outermost end or when the input runs out.
                            bool compruebaTermino = false;
                            while (!compruebaTermino)
                            {
                                // Blank and comment lines go to their own handlers first; when one
                                // of them handles the head, the loop starts over.
                                if (!Check_BlankLine(lines, outLines))
                                {
                                    if (!Check_CommentLine(lines, outLines))
                                    {
                                        //$trxn293dateshort = &LEFT_TRIM($year2digits)$trxn293date[1..2]$trxn293date[4..5]
                                        //$trxn293dateshort = $dayTrimmed+$monthTrimmed+$year2digits;
                                        Check_AssignmentLine(lines, outLines, variableNames);
                                        // These calls run in sequence on the same head, so each
                                        // one sees whatever the previous one left there; changing
                                        // their order changes what later ones match.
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
                                        // The head is classified by the chain below only when
                                        // neither the regex handler nor the case handler consumes
                                        // it.
                                        if (!Check_RegexLine(lines, outLines) && !Check_CaseSimpleAssignLine(lines, outLines, variableNames))
                                        {
                                            if (lines.Count > 0)
                                            {
                                                toCheck = lines.First.Value;
                                                if (ifBlockReg.Match(toCheck).Success)
                                                {
                                                    // A nested "v = if (...)" is handed to
                                                    // Check_IfAssignLine, which consumes it up to its
                                                    // own end. It does not touch stackIf.
                                                    Check_IfAssignLine(lines, outLines, numericFields, variableNames);
                                                }
                                                else if (ifAnyStartReg.Match(toCheck).Success)
                                                {
                                                    // A plain nested if is copied with ' {' appended and
                                                    // raises the nesting count.
                                                    stackIf++;
                                                    toCheck = toCheck + " {\n";
                                                    lines.RemoveFirst();
                                                    outLines.AddLast(toCheck);
                                                }
                                                else if (toCheck.Trim().StartsWith("end", StringComparison.CurrentCultureIgnoreCase))
                                                {
                                                    // Any head whose trimmed text begins with 'end', in
                                                    // any letter case, is treated as a closing line and
                                                    // becomes '}'.
                                                    lines.RemoveFirst();
                                                    string line_to_check_ouput = "}\n";
                                                    outLines.AddLast(line_to_check_ouput);
                                                    // Example: with one nested if open, the first end
                                                    // gives '}' and drops stackIf to 0; the next end
                                                    // closes the outer block and stops the loop.
                                                    if (stackIf == 0)
                                                    {
                                                        compruebaTermino = true;
                                                    }
                                                    stackIf--;
                                                }
                                                else if (elsePattern.Match(toCheck).Success)
                                                {
                                                    lines.RemoveFirst();
                                                    string line_to_check_ouput = "} else {\n";
                                                    outLines.AddLast(line_to_check_ouput);
                                                }
                                                else if (elseCeroPattern.Match(toCheck).Success)
                                                {
                                                    // else 0 both switches the branch and assigns 0 to
                                                    // the block's variable, e.g. '} else {' then 'total
                                                    // = 0;'.
                                                    lines.RemoveFirst();
                                                    string line_to_check_ouput = "} else {\n";
                                                    outLines.AddLast(line_to_check_ouput);
                                                    // = 0;
                                                    line_to_check_ouput = vartoCheck1 + " = 0;\n";
                                                    outLines.AddLast(line_to_check_ouput);
                                                }
                                                else if (elseStringPattern.Match(toCheck).Success)
                                                {
                                                    lines.RemoveFirst();
                                                    string line_to_check_ouput = "} else {\n";
                                                    outLines.AddLast(line_to_check_ouput);
                                                    // The quoted string is copied with its single
                                                    // quotes, so else 'N/A' yields total = 'N/A';.
                                                    line_to_check_ouput = elseStringPattern.Replace(toCheck, "${String}");
                                                    outLines.AddLast(string.Format("{0} = {1};\n", vartoCheck1, line_to_check_ouput));
                                                }
                                                else if (elseif.Match(toCheck).Success)
                                                {
                                                    // This is checked before the plain elsif pattern,
                                                    // which would also match these lines. Example: elsif
                                                    // (b) then 2 with block variable total gives '} else
                                                    // if ((b) ) { total = 2;', because Condition keeps
                                                    // its parentheses and the space before then.
                                                    lines.RemoveFirst();
                                                    string line_ouput = elseif.Replace(toCheck, "${Condition}");
                                                    // The ' and ' / ' or ' replacement runs only when
                                                    // StringInString returns false for that word.
                                                    if (!StringInString(line_ouput, " and "))
                                                    {
                                                        line_ouput = line_ouput.Replace(" and ", " && ");
                                                    }
                                                    if (!StringInString(line_ouput, " or "))
                                                    {
                                                        line_ouput = line_ouput.Replace(" or ", " || ");
                                                    }
                                                    string line2_ouput = elseif.Replace(toCheck, string.Format("}} else if ({0}) {{ {1} = ${{Number}};\n", line_ouput, vartoCheck1));
                                                    outLines.AddLast(line2_ouput);
                                                }
                                                else if (elsifPattern.Match(toCheck).Success)
                                                {
                                                    // Plain elsif opens an else-if branch without
                                                    // assigning anything.
                                                    lines.RemoveFirst();
                                                    string line_ouput = elsifPattern.Replace(toCheck, "${Condition}");
                                                    if (!StringInString(line_ouput, " and "))
                                                    {
                                                        line_ouput = line_ouput.Replace(" and ", " && ");
                                                    }
                                                    if (!StringInString(line_ouput, " or "))
                                                    {
                                                        line_ouput = line_ouput.Replace(" or ", " || ");
                                                    }
                                                    string line2_ouput = elsifPattern.Replace(toCheck, string.Format("}} else if ({0}) {{\n", line_ouput));
                                                    outLines.AddLast(line2_ouput);
                                                }
                                                else if (toCheck.Trim().Length > 0)
                                                {
                                                    // Any other non-blank line is taken as the branch
                                                    // value: with a block variable it becomes 'total =
                                                    // <line>;', otherwise the line itself gets a
                                                    // semicolon.
                                                    lines.RemoveFirst();
                                                    if (vartoCheck1.Trim().Length > 0)
                                                    {
                                                        outLines.AddLast(vartoCheck1 + " = " + toCheck.Trim() + ";\n");
                                                    }
                                                    else
                                                    {
                                                        outLines.AddLast(toCheck + ";\n");
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Running out of input ends the loop even if no end
                                                // was found.
                                                compruebaTermino = true;
                                            }
                                        }
                                    }
                                }
                            }
                            // status is set once the loop ends, whether it ended at the closing
                            // end or by running out of lines.
                            status = true;
                        }
                        //A = V if Cond
                        else if (assignIfThenReg.Match(toCheck).Success)
                        {
                            // The head is removed before peeking so the next line can be
                            // inspected; it is put back at the front if this branch declines.
                            lines.RemoveFirst();
                            // The one-line form is used only when the next line does not start
                            // with 'elsif' or 'else' (case-sensitive). Example: total = if (a > 1)
                            // then 5 gives 'if (a > 1) { total = 5; }'.
                            if (lines.Count == 0 || (!lines.First.Value.Trim().StartsWith("elsif") && !lines.First.Value.Trim().StartsWith("else")))
                            {
                                string cond1 = assignIfThenReg.Replace(toCheck, "${Condition}");
                                string val1 = assignIfThenReg.Replace(toCheck, "${Value}");
                                string var1 = assignIfThenReg.Replace(toCheck, "${Variable}");
                                string newLine = string.Format("if ({0}) {{ {1} = {2}; }}\n", cond1.Trim(), var1.Trim(), val1.Trim());
                                // Consumes the "end" that closes the one-line "x = if (c) then v".
                                if (lines.Count > 0)
                                {
                                    lines.RemoveFirst();
                                }
                                outLines.AddLast(newLine);
                                status = true;
                            }
                            else
                            {
                                // Restoring the head leaves lines as they were, and status stays
                                // false.
                                lines.AddFirst(toCheck);
                            }
                        }
                        else if (assigIfLineReg.Match(toCheck).Success && !ifpostThen.Match(toCheck).Success && !aifpostThen.Match(toCheck).Success)
                        {
                            // Example: total = 5 if (a > 1) gives 'if ((a > 1)) { total = 5; }';
                            // the doubled parentheses come from Condition keeping its own pair.
                            string cond1 = assigIfLineReg.Replace(toCheck, "${Condition}");
                            string val1 = assigIfLineReg.Replace(toCheck, "${Value}");
                            string var1 = assigIfLineReg.Replace(toCheck, "${Variable}");
                            string newLine = string.Format("if ({0}) {{ {1} = {2}; }}\n", cond1.Trim(), var1.Trim(), val1.Trim());
                            lines.RemoveFirst();
                            outLines.AddLast(newLine);
                            status = true;
                        }
                        else if (assigIfLineReg2.Match(toCheck).Success && !ifpostThen.Match(toCheck).Success && !aifpostThen.Match(toCheck).Success)
                        {
                            // Reached only when the balanced-parenthesis form fails. Condition
                            // here excludes the outer pair, so the generated if gets a single set
                            // of parentheses.
                            string cond1 = assigIfLineReg2.Replace(toCheck, "${Condition}");
                            string val1 = assigIfLineReg2.Replace(toCheck, "${Value}");
                            string var1 = assigIfLineReg2.Replace(toCheck, "${Variable}");
                            string newLine = string.Format("if ({0}) {{ {1} = {2}; }}\n", cond1.Trim(), var1.Trim(), val1.Trim());
                            lines.RemoveFirst();
                            outLines.AddLast(newLine);
                            status = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_IfAssignLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_IfAssignLine");
                throw;
            }
            LoggerUtility.LogDebug("Status = {0}", status);
            NotificationUtility.NotifyDebug("Status = {0}", status);
            LoggerUtility.LogInfo(string.Format("Ending {0}()", "BlockConverter.Check_IfAssignLine"));
            NotificationUtility.NotifyInfo(string.Format("Ending {0}()", "BlockConverter.Check_IfAssignLine"));
            return status;
        }
    }
}
