/*
 * Rewrites lines of a Ruby-style form script into JavaScript-style output, one leading line at a
 * time, and records facts about fields and variables along the way. Most methods look only at the
 * first node of a LinkedList<string> of pending lines. Some rewrite that node in place
 * (RemoveFirst then AddFirst) so that whichever check runs next sees the new text. The
 * bool-returning ones consume the line instead, moving converted text into outLines and returning
 * true. Check_FieldCopyLine and Check_AssignmentLine only update ProfileData or ScriptVariables.
 * Every method logs and notifies its start and end, and logs and rethrows failures, except
 * Check_CheckListControl, which returns false.
 */
using FormConversion.Shared.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using FormConversion.Shared.Profiler;

namespace FormConversion.Converter.Scripts
{
    public static partial class BlockConverter
    {
        /// <summary>
        /// Handles a plain field-to-field copy such as "box3_12 = box4_2": the left field takes on
        /// the right field's precision Type, Precision and Width, so later conversion of the left
        /// box formats it the same way. Any other line, including one with extra tokens around the
        /// two box names, leaves profileData untouched.
        /// </summary>
        public static void Check_FieldCopyLine(string line, ProfileData profileData)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_FieldCopyLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_FieldCopyLine()");
            try
            {
                // Anchored at both ends and whitespace-tolerant. Box names must start "box", then
                // a number with no leading zero, an underscore and digits, so "box0_1" or "box1"
                // never match.
                Regex entityRegex = new Regex($@"^(\s*)(?<Entity1>box[1-9][0-9]*_[0-9]+)(\s*)(=)(\s*)(?<Entity2>box[1-9][0-9]*_[0-9]+)(\s*)$");
                if (entityRegex.Match(line).Success)
                {
                    // Because the pattern spans the whole line, Replace with a single group
                    // reference returns just that group's text. For "  box3_12 = box4_2" this
                    // yields "box3_12" and "box4_2".
                    var entity1 = entityRegex.Replace(line, "${Entity1}").Trim();
                    var entity2 = entityRegex.Replace(line, "${Entity2}").Trim();

                    var entity1FieldEntry = profileData.Find(entity1);
                    var entity2FieldEntry = profileData.Find(entity2);
                    // Both names must resolve; if either is unknown to profileData, nothing is
                    // copied and no error is raised.
                    if (entity1FieldEntry != null && entity2FieldEntry != null)
                    {
                        entity1FieldEntry.PrecisionInformation.Type = entity2FieldEntry.PrecisionInformation.Type;
                        entity1FieldEntry.PrecisionInformation.Precision = entity2FieldEntry.PrecisionInformation.Precision;
                        entity1FieldEntry.PrecisionInformation.Width = entity2FieldEntry.PrecisionInformation.Width;
                    }
                }
            }
            catch (Exception exception)
            {
                // The exception is logged and notified, then rethrown unchanged, so the "Ending"
                // messages appear only when the method succeeds. The same pattern is used by every
                // method here except Check_CheckListControl.
                LoggerUtility.LogException(exception, "BlockConverter.Check_FieldCopyLine");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_FieldCopyLine");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_FieldCopyLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_FieldCopyLine()");
        }

        /// <summary>
        /// Registers the target of a simple assignment on the first pending line as a script
        /// variable, for example "total = a + b" adds "total". The line itself is neither consumed
        /// nor changed, and outLines is only checked for null. Names already present in
        /// variableNames are not added again.
        /// </summary>
        public static void Check_AssignmentLine(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_AssignmentLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_AssignmentLine()");
            try
            {
                if (lines != null && outLines != null && lines.Count > 0)
                {
                    Regex assignmentRegex = new Regex(@"^\s*(?<Variable>[a-zA-Z0-9_]+)\s*(?<Equal>=)\s*(?<Content>.*)");
                    // Recognises an assignment whose right side opens a case expression, such as
                    // "x = case" or "x = (case". Such lines are excluded here, so their targets
                    // are not registered by this method.
                    Regex whenCaseRegex = new Regex(@"^(\W)*(?<Variable>[a-zA-Z0-9_]+)(\W)*(?<Equal>=)(\W)*(\()*(\W)*(?<Case>case)");

                    var line = lines.First.Value;
                    if (!whenCaseRegex.Match(line).Success && assignmentRegex.Match(line).Success)
                    {
                        // The pattern starts at the line's beginning and Content swallows the rest
                        // of the line, so Replace leaves only the variable name. Trim drops any
                        // trailing newline, which ".*" does not consume.
                        var variable = assignmentRegex.Replace(line, "${Variable}").Trim();

                        // The length check guards against registering an empty name. The two flags
                        // passed to Add are stored as given; their meaning is defined by
                        // ScriptVariables.
                        if (!variableNames.Contains(variable) && variable.Length > 0)
                        {
                            variableNames.Add(variable.Trim(), true, false);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerUtility.LogException(exception, "BlockConverter.Check_AssignmentLine");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_AssignmentLine");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_AssignmentLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_AssignmentLine()");
        }

        /// <summary>
        /// Turns the word operators " and " and " or " on the first pending line into " &amp;&amp;
        /// " and " || ", writing the result back into the same list position. For example "if a and
        /// b or c" becomes "if a &amp;&amp; b || c".
        /// </summary>
        public static void Check_LogicalOperatorsLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_LogicalOperatorsLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_LogicalOperatorsLine()");
            try
            {
                if (lines != null && lines.Count > 0)
                {
                    Regex andOrRegex = new Regex(@"\s(and|or)\s");

                    var line = lines.First.Value;
                    // The regex accepts any whitespace around the word, but the rewrite happens
                    // only when StringInString returns false for both " and " and " or ".
                    if (andOrRegex.Match(line).Success && !StringInString(line, " and ") && !StringInString(line, " or "))
                    {
                        // Only occurrences with a literal space on each side are replaced, so
                        // "a\tand b" is left as it was even though the regex matched it.
                        var newLine = line.Replace(" and ", " && ").Replace(" or ", " || ");
                        // Swapping the first node keeps the rewritten text at the head of the
                        // list, where the following checks read it.
                        lines.RemoveFirst();
                        lines.AddFirst(newLine);
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerUtility.LogException(exception, "BlockConverter.Check_LogicalOperatorsLine");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_LogicalOperatorsLine");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_LogicalOperatorsLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_LogicalOperatorsLine()");
        }

        /// <summary>
        /// Converts an object construction "var = ClassName.new" into a call to the profile factory
        /// and consumes the line. It returns true when the line was moved to outLines, and false
        /// with both lists untouched otherwise.
        /// </summary>
        public static bool Check_NewClassLine(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool status = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_NewClassLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_NewClassLine()");
            try
            {
                if (lines != null && outLines != null && lines.Count > 0)
                {
                    // Variable is a greedy ".*", so it includes any indentation and the spaces
                    // before "=". ClassName must be alphanumeric and directly followed by ".new".
                    Regex classNewRegex = new Regex(@"(?<Variable>.*)\s*(?<Equal>=)\s*(?<ClassName>[a-zA-Z0-9]+)(?<NewCall>\.new)");
                    var line = lines.First.Value;
                    if (classNewRegex.Match(line).Success)
                    {
                        // For "obj = Widget.new" the output is "var obj  =
                        // SFForms.Profiles.ProfileFactory.create(\"Widget\");\n", with two spaces
                        // because Variable kept the space before "=". Text after ".new" is not
                        // part of the match, so it stays on the line after the inserted newline.
                        line = classNewRegex.Replace(line, "var ${Variable} ${Equal} SFForms.Profiles.ProfileFactory.create(\"${ClassName}\");\n");

                        // The source line is removed only after the replacement succeeded, so a
                        // failed Replace leaves the input list intact for the rethrown exception.
                        lines.RemoveFirst();
                        outLines.AddLast(line);
                        status = true;
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerUtility.LogException(exception, "BlockConverter.Check_NewClassLine");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_NewClassLine");
                throw;
            }
            LoggerUtility.LogDebug(string.Format("Status = {0}", status));
            NotificationUtility.NotifyDebug(string.Format("Status = {0}", status));
            LoggerUtility.LogInfo("Ending BlockConverter.Check_NewClassLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_NewClassLine()");
            return status;
        }

        /// <summary>
        /// Turns a full-line "#" comment into a "//" comment and consumes it, returning true. A "#"
        /// appearing later in a line is not treated as a comment; that line is left in place and
        /// only logged.
        /// </summary>
        public static bool Check_CommentLine(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool status = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_CommentLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_CommentLine()");
            try
            {
                if (lines != null && outLines != null && lines.Count > 0)
                {
                    Regex hashRegex = new Regex(@"^(?<Hash>[\s]*[#])");
                    var line = lines.First.Value;
                    if (hashRegex.Match(line).Success)
                    {
                        // The match covers the leading whitespace and the first "#", so
                        // indentation is dropped. "   # note" becomes "// note" and gets a newline
                        // appended.
                        line = hashRegex.Replace(line, "//");

                        lines.RemoveFirst();
                        outLines.AddLast(line + "\n");
                        status = true;
                    }
                    else if (line.Contains("#"))
                    {
                        // Lines with an embedded "#", such as inside a string, stay unconsumed for
                        // other checks, and are logged at debug level for inspection.
                        LoggerUtility.LogDebug(string.Format("Line: '{0}'", line));
                        NotificationUtility.NotifyDebug(string.Format("Line: '{0}'", line));
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerUtility.LogException(exception, "BlockConverter.Check_CommentLine");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_CommentLine");
                throw;
            }
            LoggerUtility.LogDebug(string.Format("Status = {0}", status));
            NotificationUtility.NotifyDebug(string.Format("Status = {0}", status));
            LoggerUtility.LogInfo("Ending BlockConverter.Check_CommentLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_CommentLine()");
            return status;
        }

        /// <summary>
        /// Comments out a whole checklist-control block, starting at a "# Checklist Control" header
        /// and ending after the state_list join line once the block's nesting has closed. Every
        /// line in the block goes to outLines prefixed with "// ". It returns true when the block
        /// was fully consumed, and false if the input ran out first or an exception occurred.
        /// </summary>
        public static bool Check_CheckListControl(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool status = false;
            LoggerUtility.LogInfo("Starting BlockConverter.CheckCheckListControl()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.CheckCheckListControl()");
            try
            {
                // Marks the line that assigns the result of state_list.join. Seeing it is one of
                // the two conditions for ending the block.
                Regex stateListRegex = new Regex(@"(=)(\s*)(state_list.join)");
                if (lines != null && outLines != null && lines.Count > 0)
                {
                    var line = lines.First.Value;
                    // Each line is passed through Check_HashLine before testing, and the emitted
                    // text is that result, not the raw source line.
                    line = Check_HashLine(line);
                    // Only these two exact header prefixes start the block. Any other first line
                    // returns false without touching either list.
                    if (line.Trim().StartsWith("# Checklist Control") || line.Trim().StartsWith("#~ # Checklist Control"))
                    {
                        line = "// " + line + "\n";
                        lines.RemoveFirst();
                        outLines.AddLast(line);
                        // Assumes at least one line follows the header. If none does, lines.First
                        // is null, the exception is caught below and the method returns false.
                        line = lines.First.Value;
                        line = Check_HashLine(line);

                        bool done = false;
                        bool foundStateLine = false;
                        // Nesting depth of the block. Each recognised opener adds one and each
                        // line starting with "end" subtracts one. The block may end only when the
                        // depth is zero or less and the state line has been seen.
                        int stackCtr = 0;
                        while (!done)
                        {
                            // The openers are matched by text prefix after trimming. A construct
                            // not listed here that closes with "end" still decrements the counter,
                            // which can end the block early.
                            if (line.Trim().StartsWith("if (defined?"))//Start If
                            {
                                stackCtr++;
                            }

                            if (line.Trim().StartsWith("state_list = if"))//Start else info
                            {
                                stackCtr++;
                            }

                            // A one-line loop that ends with "end" on the same line is not
                            // counted. Its closing "end" is not at the start of the line, so it
                            // never decrements either.
                            if (line.Trim().StartsWith("chk_list.each_index") && !line.Trim().EndsWith("end"))//Start loop
                            {
                                stackCtr++;
                            }

                            if (line.Trim().StartsWith("chk_list_str.each_index") && !line.Trim().EndsWith("end"))//Start loop
                            {
                                stackCtr++;
                            }

                            if (line.Trim().StartsWith("unless (cur_state"))//Start stage control
                            {
                                stackCtr++;
                            }
                            // This test runs on the same line as the opener tests. A trimmed line
                            // starting with "end" always decrements, even when it also starts a
                            // longer word such as "ending".
                            if (line.Trim().StartsWith("end"))
                            {
                                stackCtr--;
                            }

                            // The state line is emitted immediately and the next line is loaded,
                            // so that line is handled in this same iteration. The opener tests at
                            // the top of the loop are not applied to it.
                            if (stateListRegex.Match(line).Success)
                            {
                                foundStateLine = true;
                                line = "// " + line + "\n";
                                lines.RemoveFirst();
                                outLines.AddLast(line);
                                line = lines.First.Value;
                                line = Check_HashLine(line);
                                // A closing "end" right after the state line is counted here,
                                // because the top-of-loop check will not see it before the line is
                                // emitted below.
                                if (line.Trim().StartsWith("end"))
                                {
                                    stackCtr--;
                                }

                                // A print right after the state line gets a "#" prefix, both in
                                // the list and in the local copy, so it is emitted as "// #print
                                // ...".
                                if (line.Trim().StartsWith("print "))
                                {
                                    line = "#" + line;
                                    lines.RemoveFirst();
                                    lines.AddFirst(line);
                                }
                            }

                            // Recognises "chk_list = [...]" literals, either nested
                            // (two-dimensional) or flat (one-dimensional). When the literal spans
                            // several source lines, they are joined and written out as one
                            // commented line.
                            Regex chk_list2dArrayRegex = new Regex(@"^(^\s*)(chk_list\s*=\s*)(?<Array>\[(?<ArrayElements>(\[.*\])+)\])(\s*)$");
                            Regex chk_list1dArrayRegex = new Regex(@"^(^\s*)(chk_list\s*=\s*)(?<ArrayElements>(\[.*\])+)(\s*)$");
                            if (chk_list2dArrayRegex.IsMatch(line))
                            {
                                // "] ]" and "],]" are normalised to "]]" before the end test. For
                                // "chk_list = [['a','b'],['c','d']]" the text already ends in
                                // "]]", so the loop is skipped and "// chk_list =
                                // [['a','b'],['c','d']]" is emitted.
                                var joinedArrayLine = line.Replace("] ]", "]]").Replace("],]", "]]");
                                while (!joinedArrayLine.Trim().EndsWith("]]"))
                                {
                                    lines.RemoveFirst();
                                    line = lines.First.Value.Replace("] ]", "]]").Replace("],]", "]]");
                                    line = Check_HashLine(line);
                                    joinedArrayLine += line;
                                }
                                var tmpLine = "// " + joinedArrayLine;
                                lines.RemoveFirst();
                                outLines.AddLast(tmpLine);
                            }
                            else if (chk_list1dArrayRegex.IsMatch(line))
                            {
                                // Flat arrays normalise "] ]" and "],]" to a single "]". Neither
                                // array branch appends "\n" to the emitted text, unlike the
                                // generic branch below.
                                var joinedArrayLine = line.Replace("] ]", "]").Replace("],]", "]");
                                while (!joinedArrayLine.Trim().EndsWith("]"))
                                {
                                    lines.RemoveFirst();
                                    line = line.Replace("] ]", "]").Replace("],]", "]");
                                    joinedArrayLine += line;
                                }
                                var tmpLine = "// " + joinedArrayLine;
                                lines.RemoveFirst();
                                outLines.AddLast(tmpLine);
                            }
                            else
                            {
                                // Any other line in the block, including openers and "end" lines,
                                // is commented out verbatim with its own newline.
                                line = "// " + line + "\n";
                                lines.RemoveFirst();
                                outLines.AddLast(line);
                            }

                            // Loads the next line for the following iteration. Status becomes true
                            // here and stays true only if the loop later finishes through the done
                            // test.
                            if (lines.Count > 0)
                            {
                                line = lines.First.Value;
                                line = Check_HashLine(line);

                                status = true;
                            }
                            else
                            {
                                // Running out of input before the nesting closes is reported as an
                                // error and ends the loop with status false. The lines already
                                // consumed stay consumed.
                                LoggerUtility.LogError("Could not find the end of the CheckListcontrol code.");
                                NotificationUtility.NotifyError("Could not find the end of the CheckListcontrol code.");
                                status = false;
                                break;
                            }
                            // Both conditions are required: a zero depth before the state line has
                            // appeared keeps the loop going.
                            if (stackCtr <= 0 & foundStateLine)
                            {
                                done = true;
                            }
                        }

                        // The separator is appended whenever the header matched, including after
                        // the input ran out.
                        outLines.AddLast("//#-###################################################################\n");
                    }
                }
            }
            catch (Exception exception)
            {
                // Unlike the other checks, this failure is not rethrown. The caller only sees
                // false, and any lines consumed before the failure are not restored.
                LoggerUtility.LogException(exception, "BlockConverter.Check_CheckListControl");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_CheckListControl");
                status = false;
            }
            LoggerUtility.LogDebug(string.Format("Status = {0}", status));
            NotificationUtility.NotifyDebug(string.Format("Status = {0}", status));
            LoggerUtility.LogInfo("Ending BlockConverter.CheckCheckListControl()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.CheckCheckListControl()");
            return status;
        }

        /// <summary>
        /// Consumes a first line that is empty or whitespace-only and emits a bare newline in its
        /// place, so indentation on blank lines is not carried over. It returns true only in that
        /// case.
        /// </summary>
        public static bool Check_BlankLine(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool status = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_BlankLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_BlankLine()");
            try
            {
                if (lines != null && outLines != null && lines.Count > 0 && lines.First.Value.Trim().Length == 0)
                {
                    lines.RemoveFirst();
                    outLines.AddLast("\n");
                    status = true;
                }
            }
            catch (Exception exception)
            {
                LoggerUtility.LogException(exception, "BlockConverter.Check_BlankLine");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_BlankLine");
                throw;
            }
            LoggerUtility.LogDebug(string.Format("Status = {0}", status));
            NotificationUtility.NotifyDebug(string.Format("Status = {0}", status));
            LoggerUtility.LogInfo("Ending BlockConverter.Check_BlankLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_BlankLine()");
            return status;
        }

        /// <summary>
        /// Converts lines that use a slash-delimited regex into JavaScript-style match calls. Four
        /// line shapes are recognised and tried in order; the first that matches wins. The first
        /// three consume the line and return true. The fourth only rewrites the line in place and
        /// returns false, so the caller's later checks still see it.
        /// </summary>
        public static bool Check_RegexLine(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool status = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_RegexLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_RegexLine()");
            try
            {
                // Converted lines are collected first and moved to outLines only after every step
                // for the shape has succeeded, so a failure part-way leaves outLines unchanged.
                List<string> tmpOutLines = new List<string>();
                if (lines != null && outLines != null && lines.Count > 0)
                {
                    //Line must have pattern /.../ or /.../i to be considered a regex line
                    Regex regexPatternLine = new Regex(@"(?<Pre>.*)" + regexRegex + "(?<Post>.*)");

                    //Pattern that matches assignment of a condition using =~
                    Regex checkRegexCondReg1 = new Regex(@"(?<Variable>[a-z][a-zA-Z0-9_.]+)(\s*(?<AssignSymbol>(\+)?=)\s*\()(?<Condition>[a-z][a-zA-Z0-9_.]+(\((" + "\".*\"" + @"|\/.*\/g)\))?)(\s*=~\s*" + regexRegex + @"\s*)(\?)(\s*)(?<TrueValue>.*)(\s*)(:)(\s*)(?<FalseValue>.*)(\s*)(\))");

                    //Pattern that matches a condition statement like a = $0 if (a =~ /XXX/)
                    Regex checkRegexCondReg2 = new Regex(@"(?<Variable>[a-zA-Z_]+)(\s*(?<Equal>=)\s*)(?<MatchValue>\$[0-9]+)(\s*(?<If>if)\s*)(?<LBracket>\()(?<Condition>.+)(\s*(?<Operator>=~)\s" + regexRegex + ")(?<RBracket>\\))");

                    //Pattern that matches a print box
                    Regex checkRegexCondReg3 = new Regex(@"^(\s*)(when)(\s*)(\()(?<Variable>[a-zA-Z.\(\)]+)(\s*)(=~)(\s*)(" + regexRegex + @")(\s*)(\))(\s*)(:)(\s*)(print)(\s*)(')(?<Box>box[1-9][0-9]*_[0-9]+)(')(\s*)(,)(\s*)(?<VarPlaceholder>\$[1-9])");

                    //Pattern that matches a when logical statement - ie when(XXX)
                    Regex checkRegexCondReg4 = new Regex(@"^(?<Pre>(\s*)(when)(\s*)(\())(" + regexRegex + @")(?<Post>(\))(\s*))$");

                    var line = lines.First.Value;
                    // The gate pattern wraps regexRegex, and every branch below reads a group
                    // named "Regex" that none of the surrounding text defines, so regexRegex must
                    // supply it. If it is missing, Value is an empty string.
                    if (regexPatternLine.Match(line).Success)
                    {
                        if (checkRegexCondReg1.Match(line).Success)
                        {
                            // SubstituteRegexString produces the converted regex text that is used
                            // in every emitted match call for this line.
                            string regexOld = checkRegexCondReg1.Match(line).Groups["Regex"].Value;
                            string regexNew = SubstituteRegexString(regexOld);

                            //Assignment - Break assignment to two lines
                            string conditionLine = checkRegexCondReg1.Replace(line, "var cond = ${Condition};\n");
                            // A conditional assignment such as "res = (fld.val =~ /x/i ? 'Y' :
                            // 'N')" is split into three lines: the tested expression stored in
                            // "cond", the match stored in "match", and the ternary rebuilt by
                            // GetsCheckRegexCondReg1ReplacedLine. The first and third are passed
                            // through CleanRegexLineWithEndingConcatenation.
                            tmpOutLines.Add(CleanRegexLineWithEndingConcatenation(conditionLine));

                            //Regex - Make new line to convert 
                            string regexLine = string.Format("var match = cond.match({0});\n", regexNew);
                            tmpOutLines.Add(regexLine);

                            //Ternary - Make same line substituting condition = ProfileName.getValue()
                            string line1Replaced = GetsCheckRegexCondReg1ReplacedLine(line, checkRegexCondReg1);
                            tmpOutLines.Add(CleanRegexLineWithEndingConcatenation(line1Replaced));

                            if (tmpOutLines.Count > 0)
                            {
                                // The source line is removed only once all three replacement lines
                                // exist, and they are appended in order.
                                lines.RemoveFirst();

                                foreach (string outLine in tmpOutLines)
                                {
                                    outLines.AddLast(outLine);
                                }
                                status = true;
                            }
                        }
                        else if (checkRegexCondReg2.Match(line).Success)
                        {
                            // For "a = $1 if (b =~ /re/)", this first line copies the tested
                            // expression into the target. Condition is greedy, so the output is "a
                            // = b ;" with the space kept.
                            tmpOutLines.Add(checkRegexCondReg2.Replace(line, "${Variable} = ${Condition};\n"));

                            var regexOld = checkRegexCondReg2.Match(line).Groups["Regex"].Value;
                            var regexNew = SubstituteRegexString(regexOld);

                            // The doubled braces survive string.Format as "${Variable}", which
                            // Regex.Replace then fills with the target name. This gives "if
                            // (a.match(NEW)) {\na = a.match(NEW)[0];\n}\n", replacing the value
                            // with the whole match, not group 1. Because regexNew is placed inside
                            // a replacement pattern, any "$" in it is read by Regex.Replace as a
                            // substitution reference.
                            var line2Replaced = string.Format("if (${{Variable}}.match({0})) {{\n${{Variable}} = ${{Variable}}.match({1})[0];\n}}\n", regexNew, regexNew);
                            tmpOutLines.Add(checkRegexCondReg2.Replace(line, line2Replaced));

                            if (tmpOutLines.Count > 0)
                            {
                                lines.RemoveFirst();

                                foreach (string outLine in tmpOutLines)
                                {
                                    outLines.AddLast(outLine);
                                }
                                status = true;
                            }
                        }
                        else if (checkRegexCondReg3.Match(line).Success)
                        {
                            // For "when (x.val =~ /re/) : print 'box2_5', $1", the output stores
                            // the tested value into box2_5 through StorageManager.setValue only
                            // when the regex matches. No newline is appended to this output line.
                            string regexOld = checkRegexCondReg3.Match(line).Groups["Regex"].Value;
                            string regexNew = SubstituteRegexString(regexOld);

                            string lineReplaced = string.Format("if (${{Variable}}.match({0})) {{ SFForms.StorageManager.setValue(formInstanceId, \"${{Box}}\", ${{Variable}}); }}", regexNew);
                            var transformedLine = checkRegexCondReg3.Replace(line, lineReplaced);

                            lines.RemoveFirst();
                            outLines.AddLast(transformedLine);
                            status = true;
                        }
                        else if (checkRegexCondReg4.Match(line).Success)
                        {
                            // A bare "when (/re/)" keeps its Pre and Post text, gets only its
                            // regex converted, and goes back to the head of the list. Status stays
                            // false, so the line is not counted as consumed.
                            lines.RemoveFirst();
                            var regexOld = checkRegexCondReg4.Match(line).Groups["Regex"].Value;
                            var regexNew = SubstituteRegexString(regexOld);

                            var lineReplaced = string.Format("${{Pre}}{0}${{Post}}", regexNew);
                            line = checkRegexCondReg4.Replace(line, lineReplaced);
                            lines.AddFirst(line);
                        }
                        else
                        {
                            // A line that contains a regex but fits none of the four shapes is
                            // left untouched and only logged, and the method returns false.
                            LoggerUtility.LogDebug(string.Format("Error: Can't determine the structure of this line.\n{0}", line));
                            NotificationUtility.NotifyDebug(string.Format("Error: Can't determine the structure of this line.\n{0}", line));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerUtility.LogException(exception, "BlockConverter.Check_RegexLine");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_RegexLine");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_RegexLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_RegexLine()");
            return status;
        }

        /// <summary>
        /// Rewrites a Ruby-style word array "name = %w{a b c}" or "%W{...}" on the first pending
        /// line into a quoted array literal, "name = [\"a\",\"b\",\"c\"]". The line stays at the
        /// head of the list.
        /// </summary>
        public static void Check_WhitespaceStringLiteralArray(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_WhitespaceStringLiteralArray()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_WhitespaceStringLiteralArray()");
            try
            {
                if (lines != null && lines.Count > 0)
                {
                    Regex whiteSpaceStringLiteralFormat = new Regex(@"^(?<Assignment>\w+\s*=\s*)(?<ControlChar>%w|%W)(?<LeftBrace>\{)(?<ArrayContent>.*)(?<RightBrace>\})");

                    var line = lines.First.Value;
                    if (whiteSpaceStringLiteralFormat.Match(line).Success)
                    {
                        var arrayContent = whiteSpaceStringLiteralFormat.Replace(line, "${ArrayContent}");
                        // Each single space becomes a separator, so runs of spaces produce empty
                        // elements: "a  b" gives ["a","","b"]. Tabs are not treated as separators.
                        arrayContent = arrayContent.Trim().Replace(" ", "\",\"");
                        // string.Format turns "${{Assignment}}" into "${Assignment}", which
                        // Regex.Replace then fills with the original "name = " prefix.
                        var lineReplaced = whiteSpaceStringLiteralFormat.Replace(line, string.Format("${{Assignment}}[\"{0}\"]", arrayContent));
                        lines.RemoveFirst();
                        lines.AddFirst(lineReplaced);
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerUtility.LogException(exception, "BlockConverter.Check_WhitespaceStringLiteralArray");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_WhitespaceStringLiteralArray");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_WhitespaceStringLiteralArray()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_WhitespaceStringLiteralArray()");
        }

        /// <summary>
        /// Rewrites two-part bracket indexes like "[2, 5]" or "[i+1, 3]" on the first pending line
        /// using ArrayIndexEvaluator, unless the line mentions name_block. The line keeps its place
        /// at the head of the list.
        /// </summary>
        public static void Check_ArrayIndexesLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_ArrayIndexesLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ArrayIndexesLine()");
            try
            {
                if (lines != null && lines.Count > 0)
                {
                    // The whole pattern is optional, so Match succeeds on every line. The only
                    // real filter is the name_block test, and Replace calls ArrayIndexEvaluator
                    // for every match, including the empty ones between characters.
                    Regex indexLine = new Regex(@"(?<ArrayIndex>\[(?<Indexes>([-]?[0-9]+|[a-z0-9\-\+]+),\s*[0-9]+)\])?");

                    var line = lines.First.Value;
                    if (!line.Contains("name_block") && indexLine.Match(line).Success)
                    {
                        // Lines containing "name_block" are never passed to the evaluator, so
                        // their bracket pairs stay exactly as written.
                        line = indexLine.Replace(line, ArrayIndexEvaluator);
                        lines.RemoveFirst();
                        lines.AddFirst(line);
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerUtility.LogException(exception, "BlockConverter.Check_ArrayIndexesLine");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_ArrayIndexesLine");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_ArrayIndexesLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ArrayIndexesLine()");
        }

        /// <summary>
        /// Rewrites ".delete(...)" calls that take a single quoted string argument on the first
        /// pending line, using DeleteEvaluator to build each replacement. The result stays at the
        /// head of the list.
        /// </summary>
        public static void Check_DeleteLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_DeleteLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DeleteLine()");
            try
            {
                if (lines != null && lines.Count > 0)
                {
                    // DeleteString captures the quoted argument, quotes included. Calls whose
                    // argument is not a quoted literal do not match and are left alone.
                    Regex deleteStringLiteralFormat = new Regex(@"(.delete)((\()(?<DeleteString>['|""][^(""\))|'\))]+['|""])(\)))");

                    var line = lines.First.Value;
                    if (deleteStringLiteralFormat.Match(line).Success)
                    {
                        line = deleteStringLiteralFormat.Replace(line, DeleteEvaluator);

                        lines.RemoveFirst();
                        lines.AddFirst(line);
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerUtility.LogException(exception, "BlockConverter.Check_DeleteLine");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_DeleteLine");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_DeleteLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DeleteLine()");
        }

        /// <summary>
        /// Converts the quoted character list in a "filter_chars = '...'" or "filter_chars =
        /// \"...\"" assignment through SubstituteRegexString. It also ends the statement with ";",
        /// and the line goes back to the head of the list.
        /// </summary>
        public static void Check_FilterCharsLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_FilterCharsLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_FilterCharsLine()");
            try
            {
                if (lines != null && lines.Count > 0)
                {
                    Regex filterCharsLiteralFormat = new Regex("(?<FilterChars>filter_chars)\\s*=\\s*(?<CharList>[\"][^\"]*[\"]|['][^']*['])");

                    var line = lines.First.Value;
                    if (filterCharsLiteralFormat.Match(line).Success)
                    {
                        // Only the first assignment's list is converted, but Replace applies the
                        // converted value to every match on the line. As with the regex branches,
                        // a "$" in the converted text is read as a substitution reference by
                        // Regex.Replace.
                        var charListMatch = filterCharsLiteralFormat.Match(line).Groups["CharList"].Value;
                        charListMatch = SubstituteRegexString(charListMatch);
                        line = filterCharsLiteralFormat.Replace(line, string.Format("${{FilterChars}} = {0};", charListMatch));
                        lines.RemoveFirst();
                        lines.AddFirst(line);
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerUtility.LogException(exception, "BlockConverter.Check_FilterCharsLine");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_FilterCharsLine");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_FilterCharsLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_FilterCharsLine()");
        }

        /// <summary>
        /// Expands an assignment that ends in a trailing "+" and continues into an if/else block,
        /// so that each branch appends to the variable. The rewritten lines go back to the head of
        /// the list. Lines that start with "#", or do not contain " +", are left alone.
        /// </summary>
        public static void Check_AppendLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_AppendLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_AppendLine()");
            try
            {
                if (lines != null && lines.Count > 0)
                {
                    List<string> tmpLines = new List<string>();
                    // Anchored at the end, so the "+" must be the final character apart from a
                    // line break. A trailing space after it fails this match, and the line is then
                    // restored unchanged.
                    Regex assignmentAppendVarRegex = new Regex(@"^(\s*)(?<Variable>[a-zA-z0-9_]+)(\s*)(?<Equal>=)(.*)(?<Plus>\+)$");
                    Regex ifLeadingLine = new Regex(@"^(\s*)(?<If>if)(\s*)(.*)$");
                    Regex endBlock = new Regex(@"^(\s*)(end)(\))(?<Extra>\..*)(\s*)$");

                    var line = lines.First.Value;
                    // The line is taken off the list before any test. Every path below puts it, or
                    // its rewritten form, back at the head.
                    if (!line.Trim().StartsWith("#") && line.Contains(" +"))
                    {
                        lines.RemoveFirst();
                        if (line.Trim().EndsWith(" +"))
                        {
                            if (assignmentAppendVarRegex.Match(line).Success)
                            {
                                // The pattern covers the whole line, so Replace leaves just the
                                // variable name, for example "msg" from "msg = prefix +".
                                var variable = assignmentAppendVarRegex.Replace(line, "${Variable}");
                                var nextLine = lines.First.Value;
                                // The expansion assumes a fixed six-line shape: the assignment,
                                // "if ...", a value, a separator line such as "else", a value, and
                                // a closing line. If fewer lines follow, lines.First becomes null
                                // and the exception is rethrown after being logged.
                                if (ifLeadingLine.Match(nextLine).Success)
                                {
                                    // Cutting at the last "+" drops the dangling concatenation.
                                    // BalanceBrackets then adjusts the remaining text.
                                    var plusSignPos = line.LastIndexOf("+", StringComparison.Ordinal);
                                    line = line.Substring(0, plusSignPos);
                                    line = BalanceBrackets(line);
                                    tmpLines.Add(line);
                                    tmpLines.Add(nextLine);

                                    // Worked case: "msg = prefix +", "if flag", "'a'", "else",
                                    // "'b'", "end).strip" becomes "msg = prefix ", "if flag", "msg
                                    // = msg + 'a'", "else", "msg = msg + 'b'", "end", "msg =
                                    // msg.strip".
                                    lines.RemoveFirst();
                                    line = lines.First.Value;
                                    line = string.Format("{0} = {1} + {2}", variable, variable, line);
                                    tmpLines.Add(line);

                                    lines.RemoveFirst();
                                    line = lines.First.Value;
                                    tmpLines.Add(line);

                                    lines.RemoveFirst();
                                    line = lines.First.Value;
                                    line = string.Format("{0} = {1} + {2}", variable, variable, line);
                                    tmpLines.Add(line);

                                    lines.RemoveFirst();
                                    line = lines.First.Value;
                                    // A closing "end)" followed by a method chain is split into a
                                    // plain "end" and a separate assignment that applies the chain
                                    // to the variable. Any other closing line is kept as it is.
                                    if (endBlock.Match(line).Success)
                                    {
                                        tmpLines.Add("end");
                                        var lineReplaced = string.Format("{0} = {1}${{Extra}}", variable, variable);
                                        line = endBlock.Replace(line, lineReplaced);
                                        tmpLines.Add(line);
                                    }
                                    else
                                    {
                                        tmpLines.Add(line);
                                    }

                                    // This removes the closing line. All six source lines are now
                                    // off the list and exist only in tmpLines.
                                    lines.RemoveFirst();
                                }
                                else
                                {
                                    // When the next line is not an if, the assignment is restored
                                    // untouched through the loop below.
                                    tmpLines.Add(line);
                                }

                                // Adding in reverse order with AddFirst puts tmpLines back at the
                                // head in their original order, so later checks process each
                                // rebuilt line in turn.
                                for (var i = tmpLines.Count - 1; i >= 0; i--)
                                {
                                    lines.AddFirst(tmpLines[i]);
                                }
                            }
                            else
                            {
                                // Restores lines that end in " +" but are not a simple "name = ...
                                // +" assignment.
                                lines.AddFirst(line);
                            }
                        }
                        else
                        {
                            // Restores lines where " +" appears somewhere other than at the end.
                            lines.AddFirst(line);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerUtility.LogException(exception, "BlockConverter.Check_AppendLine");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_AppendLine");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_AppendLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_AppendLine()");
        }

        /// <summary>
        /// Replaces every ".upcase" on the first pending line with ".toUpperCase()" and writes the
        /// result back at the head of the list.
        /// </summary>
        public static void Check_UpcaseLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_UpcaseLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_UpcaseLine()");
            try
            {
                if (lines != null && lines.Count > 0)
                {
                    var line = lines.First.Value;
                    if (line.Contains(".upcase"))
                    {
                        // This is a plain text replacement with no word-boundary check, so
                        // ".upcase!" becomes ".toUpperCase()!" and ".upcased" becomes
                        // ".toUpperCase()d".
                        line = line.Replace(".upcase", ".toUpperCase()");
                        lines.RemoveFirst();
                        lines.AddFirst(line);
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerUtility.LogException(exception, "BlockConverter.Check_UpcaseLine");
                NotificationUtility.NotifyException(exception, "BlockConverter.Check_UpcaseLine");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_UpcaseLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_UpcaseLine()");
        }
    }
}
