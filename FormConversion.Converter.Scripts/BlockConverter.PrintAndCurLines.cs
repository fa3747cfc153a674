/*
 * Rewrites the first line of a script held in a LinkedList<string> into target-language
 * statements, with one family of patterns per method. Each method looks only at lines.First. On a
 * match it either puts replacement lines at the front of the list, in order, so the caller meets
 * them next, or, for the methods that take outLines, moves a commented-out copy to outLines and
 * returns true. A null or empty list is left untouched. Every method logs and notifies its start
 * and end, and on an exception it logs, notifies and rethrows.
 */
using FormConversion.Shared.Profiler;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace FormConversion.Converter.Scripts
{
    public static partial class BlockConverter
    {
        #region Print

        /// <summary>
        /// Tries six patterns in turn and applies only the first that matches, so their order
        /// decides the output. The quoted-entity forms come first because they strip the single
        /// quotes and re-emit the entity in double quotes, while the later forms copy the entity
        /// text verbatim. The conditional forms are tried before NormalLineRegex, which would
        /// otherwise take the whole "value if cond" as the value.
        /// </summary>
        public static void Check_PrintLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_PrintLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_PrintLine()");

            try
            {
                if (lines != null && lines.Count > 0)
                {
                    // A single-quoted entity, then a plain name made of letters (or letters and
                    // quotes), with an optional fixed index such as [2,3] that has no spaces, then
                    // "if". Example: print 'Total', box if x > 0 gives Entity Total, Variable box
                    // and Condition "x > 0".
                    Regex IfLineRegexVariable = new Regex(@"^\s*(print)\s+('(?<Entity>.*)'),\s+(?<Variable>([a-zA-Z]+|['a-zA-Z]+)(?<ArrayIndex>\[[0-9]+,[0-9]+\])?)\s+(?<If>if)\s+(?<Condition>.*)");
                    // Matches the case where both the value and the condition are the literal $1.
                    // The replacement tests myMatches and stores its first group (myMatches[1], exec
                    // holding the whole match at 0) instead, so no $1 is left in the output.
                    Regex IfLineRegexRegexVariable = new Regex(@"^\s*(print)\s+('(?<Entity>.*)'),\s+(?<RegexMatch>\$1)\s+(?<If>if)\s+(?<RegexMatchCondition>\$1)\s*$");
                    // Has the same shape as IfLineRegexVariable but takes any value text. It must
                    // come after the $1 case, which it would also match. Variable is greedy, so
                    // the split falls on the last whitespace-bounded "if": print 'A', x if y if z
                    // gives Variable "x if y" and Condition "z".
                    Regex IfLineRegexArbitraryVariable = new Regex(@"^\s*(print)\s+('(?<Entity>.*)'),\s+(?<Variable>.*)\s+(?<If>if)\s+(?<Condition>.*)");
                    // Entity and Value are lazy, so the split falls on the first comma and, after
                    // that, the first whole word "if". A condition containing "if" stays whole, but
                    // a value containing the word "if" is cut short.
                    Regex IfLineRegex = new Regex(@"^\s*(print)\s+(?<Entity>.*?)(,)\s+(?<Value>.*?[^\s])(\s*)\b(if)\b(\s*)(?<Condition>.*?[^\s])(\s*)$");
                    // Mirrors IfLineRegex with "unless" in place of "if". "unless" has no
                    // word-boundary check here, so the first occurrence after the comma, even
                    // inside a word, ends the value.
                    Regex IfNotLineRegex = new Regex(@"^\s*(print)\s+(?<Entity>.*?)(,)\s+(?<Value>.*?[^\s])(\s*)(unless)(\s*)(?<Condition>.*?[^\s])(\s*)$");
                    // Matches any remaining print line with a comma. The value runs to the end of
                    // the line, so a trailing "if" or "unless" would land in it, which is why this
                    // pattern is tried last.
                    Regex NormalLineRegex = new Regex(@"^\s*(print)\s+(?<Entity>.*?)(,)\s+(?<Value>.*)(\s*)$");

                    // Only the head of the list is examined. Later lines are untouched until the
                    // caller brings them to the front.
                    string Line = lines.First.Value;

                    if (IfLineRegexVariable.Match(Line).Success)
                    {
                        // The pattern starts at ^ and Condition runs to the end of the line, so
                        // the replacement stands in for the whole line. With the example above the
                        // result is "if (x > 0)", a tab-indented setValue(formInstanceId, "Total",
                        // box) line, and "end".
                        string otherLines = IfLineRegexVariable.Replace(Line, "if (${Condition})\n\tSFForms.StorageManager.setValue(formInstanceId, \"${Entity}\", ${Variable})\nend\n");

                        lines.RemoveFirst();
                        // RemoveEmptyEntries drops the empty piece after the final newline, so
                        // only the real lines are inserted.
                        string[] moreLines = otherLines.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                        if (moreLines.Length > 0)
                        {
                            // The pieces are pushed in reverse because each AddFirst goes in front
                            // of the previous one. Pushing "end" first leaves "if", the body and
                            // "end" in reading order.
                            for (int i = moreLines.Length - 1; i >= 0; i--)
                            {
                                lines.AddFirst(moreLines[i]);
                            }

                            // An empty line is placed in front of the generated block, so the list
                            // now starts with "" and the caller's next look at lines.First sees
                            // that blank line rather than the "if".
                            lines.AddFirst(string.Empty);
                        }
                    }
                    else if (IfLineRegexRegexVariable.Match(Line).Success)
                    {
                        string otherLines = IfLineRegexRegexVariable.Replace(Line, "if (myMatches != null && myMatches.length > 0)\n\tSFForms.StorageManager.setValue(formInstanceId, \"${Entity}\", myMatches[1])\nend\n");

                        lines.RemoveFirst();
                        string[] moreLines = otherLines.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                        if (moreLines.Length > 0)
                        {
                            for (int i = moreLines.Length - 1; i >= 0; i--)
                            {
                                lines.AddFirst(moreLines[i]);
                            }

                            lines.AddFirst(string.Empty);
                        }
                    }
                    else if (IfLineRegexArbitraryVariable.Match(Line).Success)
                    {
                        // Entity comes from inside single quotes and is re-emitted in double
                        // quotes. Variable and Condition are copied as written.
                        string otherLines = IfLineRegexArbitraryVariable.Replace(Line, "if (${Condition})\n\tSFForms.StorageManager.setValue(formInstanceId, \"${Entity}\", ${Variable})\nend\n");

                        lines.RemoveFirst();
                        string[] moreLines = otherLines.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                        if (moreLines.Length > 0)
                        {
                            for (int i = moreLines.Length - 1; i >= 0; i--)
                            {
                                lines.AddFirst(moreLines[i]);
                            }

                            lines.AddFirst(string.Empty);
                        }
                    }
                    else if (IfLineRegex.Match(Line).Success)
                    {
                        // Entity is copied exactly as captured, quotes included. For example,
                        // print "A", v if c becomes if (c), setValue(formInstanceId, "A", v), end.
                        string otherLines = IfLineRegex.Replace(Line, "if (${Condition})\n\tSFForms.StorageManager.setValue(formInstanceId, ${Entity}, ${Value})\nend\n");

                        lines.RemoveFirst();
                        string[] moreLines = otherLines.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                        if (moreLines.Length > 0)
                        {
                            for (int i = moreLines.Length - 1; i >= 0; i--)
                            {
                                lines.AddFirst(moreLines[i]);
                            }

                            lines.AddFirst(string.Empty);
                        }
                    }
                    else if (IfNotLineRegex.Match(Line).Success)
                    {
                        // IfNotLineRegex is anchored with ^ and $, so replacing the whole match
                        // with one group yields just that group's text. The three calls pull out
                        // the parts separately.
                        string condition = IfNotLineRegex.Replace(Line, "${Condition}");
                        string entity = IfNotLineRegex.Replace(Line, "${Entity}");
                        string value = IfNotLineRegex.Replace(Line, "${Value}");

                        // The condition is negated and wrapped in an extra pair of parentheses, so
                        // unless a or b becomes if (!(a or b)) and the negation covers the whole
                        // expression.
                        string otherLines = string.Format("if (!({0}))\n\tSFForms.StorageManager.setValue(formInstanceId, {1}, {2})\nend\n",
                            condition, entity, value);

                        lines.RemoveFirst();
                        string[] moreLines = otherLines.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                        if (moreLines.Length > 0)
                        {
                            for (int i = moreLines.Length - 1; i >= 0; i--)
                            {
                                lines.AddFirst(moreLines[i]);
                            }

                            lines.AddFirst(string.Empty);
                        }
                    }
                    else if (NormalLineRegex.Match(Line).Success)
                    {
                        // No condition, so the output is a single setValue line. The blank line
                        // pushed below still goes in front of it.
                        string otherLines = NormalLineRegex.Replace(Line, "SFForms.StorageManager.setValue(formInstanceId, ${Entity}, ${Value})\n");

                        lines.RemoveFirst();
                        string[] moreLines = otherLines.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                        if (moreLines.Length > 0)
                        {
                            for (int i = moreLines.Length - 1; i >= 0; i--)
                            {
                                lines.AddFirst(moreLines[i]);
                            }

                            lines.AddFirst(string.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // throw; rethrows the same exception with its stack trace after it has been logged
                // and notified. Every method in this class handles failures the same way.
                LoggerUtility.LogException(ex, "BlockConverter.Check_PrintLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_PrintLine");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_PrintLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_PrintLine()");
        }

        #endregion

        #region Round

        /// <summary>
        /// Adds empty parentheses to a bare .round call. A .round already followed by "(" is left
        /// alone, because the pattern requires its next character not to be "(", or the end of the
        /// line.
        /// </summary>
        public static void Check_IntRoundLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_IntRoundLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_IntRoundLine()");

            try
            {
                if (lines != null && lines.Count > 0)
                {
                    // The dot before round is escaped, so only a literal .round matches. Extra is
                    // a repeated group, so the replacement copies only its last capture.
                    Regex RoundLineRegex = new Regex(@"(?<Round>\.round)(?<Extra>[^(].*)*$");

                    string Line = lines.First.Value;
                    if (RoundLineRegex.Match(Line).Success)
                    {
                        lines.RemoveFirst();
                        // Only the matched part is replaced, so the text before .round stays.
                        // Extra runs to the end of the line, so only the first eligible .round is
                        // changed. For example, x = y.round + z.round gives x = y.round() +
                        // z.round.
                        lines.AddFirst(RoundLineRegex.Replace(Line, @".round()${Extra}"));
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_IntRoundLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_IntRoundLine");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_IntRoundLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_IntRoundLine()");
        }

        #endregion

        #region Int Precision

        /// <summary>
        /// Replaces an integer-format assignment with a to_i conversion of the formatted
        /// expression. The digits of the %Ni format are dropped from the output.
        /// </summary>
        public static void Check_IntPrecisionLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_IntPrecisionLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_IntPrecisionLine()");

            try
            {
                if (lines != null && lines.Count > 0)
                {
                    // Variable is greedy and the pattern is not anchored at the start, so Variable
                    // takes everything up to the last "=" before the quoted format, leading
                    // whitespace included. For example, x='%3i' % y+1 becomes x = (y+1).to_i.
                    Regex IntPrecisionLineRegex = new Regex(@"(?<Variable>.*)\s*(?<Equal>=)\s*('\%(?<Precision>[0-9]+)i'\s+\%)\s*(?<Statement>.*)");

                    string Line = lines.First.Value;
                    if (IntPrecisionLineRegex.Match(Line).Success)
                    {
                        lines.RemoveFirst();
                        lines.AddFirst(IntPrecisionLineRegex.Replace(Line, @"${Variable} = (${Statement}).to_i"));
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_IntPrecisionLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_IntPrecisionLine");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_IntPrecisionLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_IntPrecisionLine()");
        }

        #endregion

        #region Embedded If Precision Statements

        /// <summary>
        /// Handles a parenthesised inline conditional whose false branch is a %N.Mf format. The
        /// line is trimmed before matching, so the list gets the trimmed text back.
        /// </summary>
        public static void Check_EmbeddedFalsePrecisionLine2(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_EmbeddedFalsePrecisionLine2()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_EmbeddedFalsePrecisionLine2()");

            try
            {
                if (lines != null && lines.Count > 0)
                {
                    // Precision keeps the whole width.decimals text, so (c ? a : '%5.2f' % b)
                    // becomes (c ? a : (b).format("5.2")). Condition is greedy and ends at the
                    // last "?" before the format. FalseValue ends at the last ")" on the line.
                    // Text outside the match is kept as it is.
                    Regex EmbeddedIf2PrecisionFalse_Regex = new Regex(@"\((?<Condition>.*)\?\s*(?<TrueValue>.*)\s*:\s*(?<Format>'\%(?<Precision>[0-9]+[.0-9]*)f')\s*\%\s*(?<FalseValue>.*)\)");

                    // The leading and trailing whitespace of the original line is lost even when
                    // the pattern matches.
                    string Line = lines.First.Value.Trim();
                    if (EmbeddedIf2PrecisionFalse_Regex.Match(Line).Success)
                    {
                        // Only the conditional expression is rewritten in place. Any assignment or
                        // other text around it on the line stays unchanged.
                        Line = EmbeddedIf2PrecisionFalse_Regex.Replace(Line, @"(${Condition} ? ${TrueValue} : (${FalseValue}).format(""${Precision}""))");
                        lines.RemoveFirst();
                        lines.AddFirst(Line);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_EmbeddedFalsePrecisionLine2");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_EmbeddedFalsePrecisionLine2");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_EmbeddedFalsePrecisionLine2()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_EmbeddedFalsePrecisionLine2()");
        }

        /// <summary>
        /// Splits an assignment to a boxN_M name, whose value is an inline conditional with a %W.Pf
        /// false branch, into an if/else block. The block assigns the true value as written and the
        /// false value passed through fixed with the decimal count P. The width W is not carried
        /// into the output.
        /// </summary>
        public static void Check_EmbeddedFalsePrecisionLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_EmbeddedFalsePrecisionLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_EmbeddedFalsePrecisionLine()");

            try
            {
                if (lines != null && lines.Count > 0)
                {
                    // The form with parentheses around the conditional. The box name must start
                    // with a digit from 1 to 9, so box0_1 does not match, and the line must end
                    // right after the closing ")".
                    Regex EmbeddedIfBlockPrecisionFalse_Regex = new Regex(@"\s*(?<Variable>box[1-9][0-9]*_[0-9]+)\s*=\s*\((?<Condition>.*)\?\s*(?<TrueValue>.*):\s*(?<Format>'\%(?<Width>[0-9]+)[.](?<Precision>[0-9]+)f')\s*\%\s*(?<FalseValue>.*)\)\s*$");
                    // The same form without the outer parentheses. It would also accept the
                    // bracketed form, leaving "(" in Condition and ")" in FalseValue, which is why
                    // the bracketed pattern is tested first in the branch below.
                    Regex EmbeddedIfBlockPrecisionFalse2_Regex = new Regex(@"\s*(?<Variable>box[1-9][0-9]*_[0-9]+)\s*=\s*(?<Condition>.*)\?\s*(?<TrueValue>.*):\s*(?<Format>'\%(?<Width>[0-9]+)[.](?<Precision>[0-9]+)f')\s*\%\s*(?<FalseValue>.*)\s*$");

                    string Line = lines.First.Value.Trim();
                    if (EmbeddedIfBlockPrecisionFalse_Regex.Match(Line).Success || EmbeddedIfBlockPrecisionFalse2_Regex.Match(Line).Success)
                    {
                        string Variable = string.Empty;
                        string Condition = string.Empty;
                        string TrueValue = string.Empty;
                        string FalseValue = string.Empty;
                        string Precision = string.Empty;

                        // The bracketed pattern wins when both match, so the parentheses are not
                        // carried into the output.
                        if (EmbeddedIfBlockPrecisionFalse_Regex.Match(Line).Success)
                        {
                            // Each Replace with a single-group template returns that group plus
                            // any text outside the match. The line has already been trimmed and
                            // the match runs to $, so only text before the box name could remain.
                            // Trim removes the space that the lazy \s* gaps leave in the captures.
                            Variable = EmbeddedIfBlockPrecisionFalse_Regex.Replace(Line, @"${Variable}").Trim();
                            Condition = EmbeddedIfBlockPrecisionFalse_Regex.Replace(Line, @"${Condition}").Trim();
                            TrueValue = EmbeddedIfBlockPrecisionFalse_Regex.Replace(Line, @"${TrueValue}").Trim();
                            FalseValue = EmbeddedIfBlockPrecisionFalse_Regex.Replace(Line, @"${FalseValue}").Trim();
                            Precision = EmbeddedIfBlockPrecisionFalse_Regex.Replace(Line, @"${Precision}").Trim();
                        }
                        else if (EmbeddedIfBlockPrecisionFalse2_Regex.Match(Line).Success)
                        {
                            Variable = EmbeddedIfBlockPrecisionFalse2_Regex.Replace(Line, @"${Variable}").Trim();
                            Condition = EmbeddedIfBlockPrecisionFalse2_Regex.Replace(Line, @"${Condition}").Trim();
                            TrueValue = EmbeddedIfBlockPrecisionFalse2_Regex.Replace(Line, @"${TrueValue}").Trim();
                            FalseValue = EmbeddedIfBlockPrecisionFalse2_Regex.Replace(Line, @"${FalseValue}").Trim();
                            Precision = EmbeddedIfBlockPrecisionFalse2_Regex.Replace(Line, @"${Precision}").Trim();
                        }

                        // The original line is removed before the five new lines are added at the
                        // front.
                        lines.RemoveFirst();

                        if (Variable.Trim().Length > 0)
                        {
                            // The lines are added from last to first. Example: box1_2 = (c ? a :
                            // '%5.2f' % b) produces "if (c)", "box1_2 = a", "else", "box1_2 =
                            // (b).fixed(2)", "end", in that order.
                            lines.AddFirst(@"end");

                            Line = string.Format(@"{0} = ({1}).fixed({2})", Variable, FalseValue, Precision);
                            lines.AddFirst(Line);

                            lines.AddFirst(@"else");

                            Line = string.Format(@"{0} = {1}", Variable, TrueValue);
                            lines.AddFirst(Line);

                            Line = string.Format(@"if ({0})", Condition);
                            lines.AddFirst(Line);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_EmbeddedFalsePrecisionLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_EmbeddedFalsePrecisionLine");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_EmbeddedFalsePrecisionLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_EmbeddedFalsePrecisionLine()");
        }

        /// <summary>
        /// The true-branch counterpart of Check_EmbeddedFalsePrecisionLine2. The format sits right
        /// after "?", so (c ? '%4.1f' % a : b) becomes (c ? (a).format("4.1") : b).
        /// </summary>
        public static void Check_EmbeddedTruePrecisionLine2(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_EmbeddedTruePrecisionLine2()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_EmbeddedTruePrecisionLine2()");

            try
            {
                if (lines != null && lines.Count > 0)
                {
                    // TrueValue is greedy, so the split between the branches falls on the last
                    // colon before the closing ")". A colon inside the false value would move text
                    // into the true value.
                    Regex EmbeddedIf2PrecisionTrue_Regex = new Regex(@"\((?<Condition>.*)\?\s*(?<Format>'\%(?<Precision>[0-9]+[.0-9]*)f')\s*\%\s*(?<TrueValue>.*)\s*:\s*(?<FalseValue>.*)\)");

                    string Line = lines.First.Value.Trim();
                    if (EmbeddedIf2PrecisionTrue_Regex.Match(Line).Success)
                    {
                        Line = EmbeddedIf2PrecisionTrue_Regex.Replace(Line, @"(${Condition} ? (${TrueValue}).format(""${Precision}"") : ${FalseValue})");
                        lines.RemoveFirst();
                        lines.AddFirst(Line);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_EmbeddedTruePrecisionLine2");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_EmbeddedTruePrecisionLine2");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_EmbeddedTruePrecisionLine2()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_EmbeddedTruePrecisionLine2()");
        }

        /// <summary>
        /// The true-branch counterpart of Check_EmbeddedFalsePrecisionLine. Only the parenthesised
        /// form is recognised, and the true value is the one passed through fixed with the decimal
        /// count.
        /// </summary>
        public static void Check_EmbeddedTruePrecisionLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_EmbeddedTruePrecisionLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_EmbeddedTruePrecisionLine()");

            try
            {
                if (lines != null && lines.Count > 0)
                {
                    // Requires the whole conditional in parentheses ending the line, and a boxN_M
                    // name with N starting from 1 to 9. Condition ends at the last "?" before the
                    // format, and TrueValue at the last colon.
                    Regex EmbeddedIfBlockPrecisionTrue_Regex = new Regex(@"\s*(?<Variable>box[1-9][0-9]*_[0-9]+)\s*=\s*\((?<Condition>.*)\?\s*(?<Format>'\%(?<Width>[0-9]+)[.](?<Precision>[0-9]+)f')\s*\%\s*(?<TrueValue>.*)\s*:\s*(?<FalseValue>.*)\)$");

                    string Line = lines.First.Value.Trim();
                    if (EmbeddedIfBlockPrecisionTrue_Regex.Match(Line).Success)
                    {
                        string Variable = EmbeddedIfBlockPrecisionTrue_Regex.Replace(Line, @"${Variable}").Trim();
                        string Condition = EmbeddedIfBlockPrecisionTrue_Regex.Replace(Line, @"${Condition}").Trim();
                        string TrueValue = EmbeddedIfBlockPrecisionTrue_Regex.Replace(Line, @"${TrueValue}").Trim();
                        string FalseValue = EmbeddedIfBlockPrecisionTrue_Regex.Replace(Line, @"${FalseValue}").Trim();
                        string Precision = EmbeddedIfBlockPrecisionTrue_Regex.Replace(Line, @"${Precision}").Trim();

                        lines.RemoveFirst();

                        // Added in reverse, so box1_1 = (c ? '%5.2f' % a : b) reads "if (c)",
                        // "box1_1 = (a).fixed(2)", "else", "box1_1 = b", "end".
                        lines.AddFirst(@"end");

                        Line = string.Format(@"{0} = {1}", Variable, FalseValue);
                        lines.AddFirst(Line);

                        lines.AddFirst(@"else");

                        Line = string.Format(@"{0} = ({1}).fixed({2})", Variable, TrueValue, Precision);
                        lines.AddFirst(Line);

                        Line = string.Format(@"if ({0})", Condition);
                        lines.AddFirst(Line);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_EmbeddedTruePrecisionLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_EmbeddedTruePrecisionLine");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_EmbeddedTruePrecisionLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_EmbeddedTruePrecisionLine()");
        }

        #endregion

        #region Current Precision

        /// <summary>
        /// Rewrites a currency format following "then" into a call to fixed with the identifier
        /// precision, which is written into the output as a plain name.
        /// </summary>
        public static void Check_ThenCurLine(LinkedList<string> lines, FieldEntry[] numericFields)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_ThenCurLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ThenCurLine()");

            try
            {
                if (lines != null && lines.Count > 0)
                {
                    // Prefix is greedy, so the last "then" that is directly followed by $CUR % is
                    // the split point. Statement runs to the end of the line.
                    Regex ThenLineRegex = new Regex(@"^(?<Prefix>.*)\s*(then)\s*(?<CurFormat>\$CUR\s*\%)\s*(?<Statement>.*)");

                    string Line = lines.First.Value;
                    if (ThenLineRegex.Match(Line).Success)
                    {
                        lines.RemoveFirst();
                        // Example: if a then $CUR % b+c becomes "if a  then
                        // (b+c).fixed(precision)". Prefix keeps the space before "then", and the
                        // template adds another one.
                        lines.AddFirst(ThenLineRegex.Replace(Line, @"${Prefix} then (${Statement}).fixed(precision)"));
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_ThenCurLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_ThenCurLine");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_ThenCurLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ThenCurLine()");
        }

        /// <summary>
        /// Rewrites "else $CUR % expr" the same way as the then form. Lines that are not rewritten
        /// but still hold a '%N.Mf' % format are reported at debug level and left unchanged.
        /// </summary>
        public static void Check_ElseCurLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_ElseCurLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ElseCurLine()");

            try
            {
                if (lines != null && lines.Count > 0)
                {
                    // Not anchored, so only the text from "else" onward is replaced, and anything
                    // before it on the line stays.
                    Regex ElseLineRegex = new Regex(@"(else)\s*(?<CurFormat>\$CUR\s*\%)\s*(?<Statement>.*)");

                    string Line = lines.First.Value;
                    if (ElseLineRegex.Match(Line).Success)
                    {
                        lines.RemoveFirst();
                        lines.AddFirst(ElseLineRegex.Replace(Line, @"else (${Statement}).fixed(precision)"));
                    }
                    else
                    {
                        // Used only for reporting. It finds a quoted float format followed by
                        // whitespace and %, which the rewriting methods in this class may not have
                        // handled.
                        Regex GenericPercent = new Regex(@"('\%(?<Precision>[0-9][.0-9]*)f'\s+\%)");
                        if (GenericPercent.Match(Line).Success)
                        {
                            LoggerUtility.LogDebug("Unmatched precision line : {0}", Line);
                            NotificationUtility.NotifyDebug("Unmatched precision line : {0}", Line);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_ElseCurLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_ElseCurLine");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_ElseCurLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ElseCurLine()");
        }

        /// <summary>
        /// Rewrites an assignment from $CUR % into a call to fixed with the identifier precision. A
        /// parenthesised value is tried first and a bare integer second. Any other line holding a
        /// float format is reported at debug level and left as it is.
        /// </summary>
        public static void Check_CurAltLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_CurAltLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_CurAltLine()");

            try
            {
                if (lines != null && lines.Count > 0)
                {
                    // Statement uses .NET balancing groups: open records each "(" and -open
                    // removes one at each ")". The (?(open)(?!)) test fails if any remain, so
                    // Statement is the balanced content of the first bracket. Example:
                    // t=$CUR%(a*(b+c))+(d) gives t = (a*(b+c)).fixed(precision)+(d), and the text
                    // after the bracket is kept.
                    Regex CurLineRegex = new Regex(@"(?<Variable>.*)(\s*)(?<Equal>=)(\s*)(?<CurFormat>\$CUR\s*\%)(\s*)(\()(?<Statement>(?:[^()]|(?<open>\()|(?<-open>\)))*(?(open)(?!)))(\))");
                    // Only a whole-line integer value matches. The leading \s* takes the
                    // indentation before Variable does, and the template leaves it out, so t =
                    // $CUR % 5 with indentation becomes an unindented t  = (5).fixed(precision).
                    Regex CurLineRegex2 = new Regex(@"^(\s*)(?<Variable>.*)(\s*)(?<Equal>=)(\s*)(?<CurFormat>\$CUR\s*\%)(\s*)(?<Value>[0-9]+)(\s*)$");

                    string Line = lines.First.Value;
                    if (CurLineRegex.Match(Line).Success)
                    {
                        lines.RemoveFirst();
                        lines.AddFirst(CurLineRegex.Replace(Line, @"${Variable} = (${Statement}).fixed(precision)"));
                    }
                    else if (CurLineRegex2.Match(Line).Success)
                    {
                        lines.RemoveFirst();
                        lines.AddFirst(CurLineRegex2.Replace(Line, @"${Variable} = (${Value}).fixed(precision)"));
                    }
                    else
                    {
                        Regex GenericPercent = new Regex(@"('\%(?<Precision>[0-9][.0-9]*)f'\s+\%)");
                        if (GenericPercent.Match(Line).Success)
                        {
                            LoggerUtility.LogDebug("Unmatched precision line : {0}", Line);
                            NotificationUtility.NotifyDebug("Unmatched precision line : {0}", Line);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_CurAltLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_CurAltLine");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_CurAltLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_CurAltLine()");
        }

        /// <summary>
        /// Moves a $CUR assignment line out of the input list into outLines as a comment. It
        /// returns true only when the line was consumed, so the caller can tell whether the head of
        /// lines changed. If outLines is null it returns false and leaves the line where it is.
        /// </summary>
        public static bool Check_CurLine(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool status = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_CurLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_CurLine()");

            try
            {
                if (lines != null && outLines != null && lines.Count > 0)
                {
                    // Matches $CUR = anywhere on the line, with or without spaces around "=". The
                    // % form used by Check_CurAltLine has no "=" right after $CUR, so it is not
                    // caught here.
                    Regex CurDiscardFormatRegex = new Regex(@"\$CUR\s*=\s*");

                    string Line = lines.First.Value;
                    if (CurDiscardFormatRegex.Match(Line).Success)
                    {
                        lines.RemoveFirst();

                        // Prefixed with // instead of dropped, so the setting stays visible in the
                        // converted output. The newline ends the comment, so the next
                        // converted line is not glued into it.
                        Line = "//" + Line + "\n";

                        // The line goes to the end of outLines, not back into lines, so no later
                        // rewrite in this class sees it.
                        outLines.AddLast(Line);

                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_CurLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_CurLine");
                throw;
            }

            LoggerUtility.LogDebug("Status = {0}", status);
            NotificationUtility.NotifyDebug("Status = {0}", status);

            LoggerUtility.LogInfo("Ending BlockConverter.Check_CurLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_CurLine()");

            return status;
        }

        /// <summary>
        /// Works like Check_CurLine for lines that assign $SAFE. It removes the head line, appends
        /// it commented out to outLines, and returns true only when it matched.
        /// </summary>
        public static bool Check_SAFELine(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool status = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_SAFELine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_SAFELine()");

            try
            {
                if (lines != null && outLines != null && lines.Count > 0)
                {
                    Regex SafeDiscardFormatRegex = new Regex(@"\$SAFE\s*=\s*");

                    string Line = lines.First.Value;
                    if (SafeDiscardFormatRegex.Match(Line).Success)
                    {
                        lines.RemoveFirst();

                        // Commented out with a closing newline, in the same way and for the same
                        // reason as the $CUR line above.
                        Line = "//" + Line + "\n";

                        outLines.AddLast(Line);

                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_SAFELine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_SAFELine");
                throw;
            }

            LoggerUtility.LogDebug("Status = {0}", status);
            NotificationUtility.NotifyDebug("Status = {0}", status);

            LoggerUtility.LogInfo("Ending BlockConverter.Check_SAFELine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_SAFELine()");

            return status;
        }

        #endregion

        #region Global

        /// <summary>
        /// Comments out a line mentioning the Perl-style globals $, or $\ and moves it to outLines.
        /// Both cases give the same output, and the method returns true only when the head line was
        /// moved.
        /// </summary>
        public static bool Check_GlobalLine(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool status = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_GlobalLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_GlobalLine()");

            try
            {
                if (lines != null && outLines != null && lines.Count > 0)
                {
                    string Line = lines.First.Value;
                    // A plain substring test, so $, anywhere on the line, including inside a
                    // string literal, triggers it.
                    if (Line.Contains("$,"))
                    {
                        lines.RemoveFirst();
                        Line = "//" + Line + "\n";

                        outLines.AddLast(Line);

                        status = true;
                    }
                    else if (Line.Contains("$\\"))
                    {
                        // In C# "$\\" is a dollar sign followed by one backslash.
                        lines.RemoveFirst();
                        Line = "//" + Line + "\n";

                        outLines.AddLast(Line);

                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_GlobalLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_GlobalLine");
                throw;
            }

            LoggerUtility.LogDebug("Status = {0}", status);
            NotificationUtility.NotifyDebug("Status = {0}", status);

            LoggerUtility.LogInfo("Ending BlockConverter.Check_GlobalLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_GlobalLine()");

            return status;
        }

        #endregion

        #region ArrayForEach

        /// <summary>
        /// Rewrites a one-line var.each do |x| expr end into a forEach callback spread over several
        /// lines. The callback parameter is x, matching the block variable, so expr is copied
        /// unchanged.
        /// </summary>
        public static void Check_ArrayForEach(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_ArrayForEach()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ArrayForEach()");

            try
            {
                if (lines != null && lines.Count > 0)
                {
                    // Anchored at both ends, so indentation before the variable stops a match. The
                    // block variable must be exactly x. Expression is greedy and stops before the
                    // last whitespace-and-end, so items.each do |x| puts x end yields Expression
                    // "puts x".
                    Regex ForLineRegex1 = new Regex(@"^(?<Variable>\w+)(?<Each>\.each)(\s+do\s+\|x\|\s+)(?<Expression>.*)(\s+end)$");

                    string Line = lines.First.Value;
                    if (ForLineRegex1.Match(Line).Success)
                    {
                        // The template has no trailing newline, so Split gives exactly four
                        // pieces: "items.forEach( function(x) {", the expression, "}" and ")". An
                        // empty expression still yields an empty middle line.
                        string[] moreLines = ForLineRegex1.Replace(Line, "${Variable}.forEach( function(x) {\n${Expression}\n}\n)").Split(new char[] { '\n' });

                        lines.RemoveFirst();

                        // Pushed in reverse to keep reading order. Unlike Check_PrintLine, no
                        // blank line is placed before the block.
                        for (int i = moreLines.Length - 1; i >= 0; i--)
                        {
                            lines.AddFirst(moreLines[i]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_ArrayForEach");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_ArrayForEach");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_ArrayForEach()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ArrayForEach()");
        }

        #endregion
    }
}
