/*
 * Rewrites script lines by regular-expression substitution. Printf-style float and integer format
 * expressions become fixedString, complexFixedString or to_i calls, and certain function
 * definitions are swapped for fixed template text. The formatting and array min/max passes take
 * the list by ref, build a new list line by line and reassign the caller's variable, leaving the
 * original list object untouched. The assignment, lob_nontax_amount and amap checks look only at
 * the first line of the list, change that list in place by removing lines from its front, and the
 * def checks append template lines to a separate output list. Every method logs and notifies its
 * start and end; on an exception it logs, notifies and rethrows, so the end messages are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using FormConversion.Shared;
using FormConversion.Shared.Contracts;
using FormConversion.Shared.Profiler;
using FormConversion.Shared.ScriptConverter;


namespace FormConversion.Converter.Scripts
{
    public static partial class BlockConverter
    {
        #region Integer Calc Code

        /// <summary>
        /// Converts '%0.Nf' % expr formatters into (expr).fixedString(N). Each line takes at most
        /// one of three branches: a parenthesized operand, a square-bracketed operand, or a general
        /// operand matched by regex. Only the general branch loops, so it alone can convert several
        /// formatters on one line. A line that takes the first or second branch gets no
        /// general-branch conversion for any other formatter it holds.
        /// </summary>
        public static void Check_FloatFormattingLine(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_FloatFormattingLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_FloatFormattingLine()");

            try
            {
                #region Regex

                // These two patterns only detect an operand opening with '(' or '[' and capture a
                // single precision digit. The operand's extent is left to the bracket-scanning
                // helpers called below, not to the regex.
                Regex lenientStringFormatterRegex = new Regex(@"'%0\.([0-9])f' % \(");
                Regex lenientStringIndexedFormatterRegex = new Regex(@"'%0\.([0-9])f' % \[");

                // Operand patterns, from simplest to most nested. Plain variable: name characters
                // with an optional two-number slice like [0,-1] and more name characters after it.
                // Function: a name followed by one flat argument list. Call params: an argument
                // list containing one level of inner parentheses, e.g. max(a, abs(b)). Unlike the
                // two lenient patterns, these accept multi-digit precision.
                Regex floatFormattingRegEx = new Regex(@"'\%0\.(?<Precision>[0-9]+)f'\s*%\s*(?<Variable>([a-zA-Z0-9_\.]+)(\[-?[0-9],-?[0-9]\])?([a-zA-Z0-9_\.]+)?)");
                Regex floatFormattingRegExFunction = new Regex(@"'\%0\.(?<Precision>[0-9]+)f'\s*%\s*(?<Function>([a-zA-Z0-9_\.]+)(\([^()]*\))(\[-?[0-9],-?[0-9]\])?([a-zA-Z0-9_\.]+(\([^()]*\))?)?)");
                Regex floatFormattingRegExFunctionCallParams = new Regex(@"'\%0\.(?<Precision>[0-9]+)f'\s*%\s*(?<Function>([a-zA-Z0-9_\.]+)(\([^()]*([^()]*\([^()]*\)[^()]*)+[^()]*\))(\[-?[0-9],-?[0-9]\])?([a-zA-Z0-9_\.]+(\([^()]*\))?)?)");
                #endregion Regex

                // A null list is left as it is, with no error and no reassignment.
                if (lines != null)
                {
                    LinkedList<string> outLines = new LinkedList<string>();

                    foreach (var line in lines)
                    {
                        var outLine = line;

                        // The parenthesized form is checked first because the general variable
                        // pattern cannot start at '(' and would not convert it.
                        if (lenientStringFormatterRegex.Match(line).Success)
                        {
                            // For '%0.2f' % (a+b), precision is "2" and the search string rebuilt
                            // below is exactly '%0.2f' % (, which the helper uses to locate the
                            // operand.
                            string precision = lenientStringFormatterRegex.Match(line).Groups[1].ToString();
                            string searchString = string.Format("'%0.{0}f' % (", precision);

                            string replaceItem;
                            bool encounteredNoError;
                            // The helper returns the operand as statement and the full text to
                            // overwrite as replaceItem. The bool reports whether the bracket scan
                            // succeeded.
                            string statement = FindStatementWithinBrackets(line, searchString, out replaceItem, out encounteredNoError);

                            if (encounteredNoError)
                            {
                                // When the operand appears wrapped in parentheses and directly
                                // followed by .abs, .round or .ceil, that suffix joins both the
                                // statement and the replaced text. The fixedString call then wraps
                                // the method's result. Only the first suffix found, in the order
                                // abs, round, ceil, is taken. For a statement a-b on a line
                                // holding (a-b).abs, the output is ((a-b).abs).fixedString(2).
                                if (line.Contains("(" + statement + ").abs"))
                                {
                                    statement = "(" + statement + ").abs";
                                    replaceItem += ".abs";
                                }
                                else if (line.Contains("(" + statement + ").round"))
                                {
                                    statement = "(" + statement + ").round";
                                    replaceItem += ".round";
                                }
                                else if (line.Contains("(" + statement + ").ceil"))
                                {
                                    statement = "(" + statement + ").ceil";
                                    replaceItem += ".ceil";
                                }

                                // string.Replace changes every occurrence of replaceItem in the
                                // line, not just the first, so identical formatters elsewhere on
                                // the line are converted too.
                                outLine = line.Replace(replaceItem, string.Format("({0}).fixedString({1})", statement, precision));
                            }
                            else
                            {
                                // On a failed bracket scan the line is passed through unchanged.
                                LoggerUtility.LogError("Could not replace line: {0}", line);
                                NotificationUtility.NotifyInfo("Could not replace line: {0}", line);
                            }
                        }
                        else if (lenientStringIndexedFormatterRegex.Match(line).Success)
                        {
                            string precision = lenientStringIndexedFormatterRegex.Match(line).Groups[1].ToString();
                            string searchString = string.Format("'%0.{0}f' % [", precision);

                            string replaceItem;
                            bool encounteredNoError;
                            // Same flow as the parenthesized branch, but the operand is scanned
                            // between square brackets. No .abs/.round/.ceil suffix is considered
                            // here.
                            string statement = FindStatementWithinSquareBrackets(line, searchString, out replaceItem, out encounteredNoError);

                            if (encounteredNoError)
                            {
                                outLine = line.Replace(replaceItem, string.Format("({0}).fixedString({1})", statement, precision));
                            }
                            else
                            {
                                LoggerUtility.LogError("Could not replace line: {0}", line);
                                NotificationUtility.NotifyInfo("Could not replace line: {0}", line);
                            }
                        }
                        else if (floatFormattingRegEx.Match(line).Success)
                        {
                            // A captured operand equal to one of these words is treated as not a
                            // value to format, and stops the loop.
                            string[] phraseArr = { "if", "case" };

                            // Each pass replaces text that begins with a formatter with text that
                            // holds one fewer formatter, so the count drops and the loop ends. The
                            // if/case test applies only to the leftmost plain-variable match of
                            // the current line.
                            while (floatFormattingRegEx.Match(outLine).Success && !phraseArr.Contains(floatFormattingRegEx.Match(outLine).Groups["Variable"].Value))
                            {
                                // All three patterns are matched afresh against the partly
                                // converted line. Each yields its leftmost match, which may belong
                                // to a different formatter than the others' matches.
                                var regexMatch = floatFormattingRegEx.Match(outLine);
                                var regexFunctionMatch = floatFormattingRegExFunction.Match(outLine);
                                var regexCallSafeMatch = floatFormattingRegExFunctionCallParams.Match(outLine);

                                string precision = regexMatch.Groups["Precision"].Value;
                                string replaceItem;
                                string replaceContent;

                                // The most nested pattern wins because simpler ones cut the
                                // operand short. For '%0.2f' % max(a, abs(b)), the plain pattern
                                // would capture only max and give (max).fixedString(2)(a, abs(b)).
                                // This one yields (max(a, abs(b))).fixedString(2).
                                if (regexCallSafeMatch.Success)
                                {
                                    replaceItem = regexCallSafeMatch.Value;
                                    replaceContent = regexCallSafeMatch.Groups["Function"].Value;
                                    // Precision is taken from the winning match, since it may
                                    // cover a later formatter than regexMatch.
                                    precision = regexCallSafeMatch.Groups["Precision"].Value;
                                }
                                else if (regexFunctionMatch.Success)
                                {
                                    replaceItem = regexFunctionMatch.Value;
                                    replaceContent = regexFunctionMatch.Groups["Function"].Value;
                                    precision = regexFunctionMatch.Groups["Precision"].Value;
                                }
                                else
                                {
                                    // Fallback for a plain operand. Its precision was already read
                                    // from regexMatch above.
                                    replaceItem = regexMatch.Value;
                                    replaceContent = regexMatch.Groups["Variable"].Value;
                                }

                                // Example: '%0.3f' % total.amount becomes
                                // (total.amount).fixedString(3).
                                outLine = outLine.Replace(replaceItem, string.Format("({0}).fixedString({1})", replaceContent, precision));
                            }
                        }

                        // Every input line yields exactly one output line, in the same order,
                        // whether changed or not.
                        outLines.AddLast(outLine);
                    }
                    // Reassigning the ref parameter hands the caller the new list. The old list
                    // object keeps its original lines.
                    lines = outLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_FloatFormattingLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_FloatFormattingLine");

                // A bare throw keeps the original stack trace after the failure has been logged
                // and notified.
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_FloatFormattingLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_FloatFormattingLine()");
        }

        /// <summary>
        /// Converts width-and-precision float formatters such as '%8.2f' % x into
        /// (x).complexFixedString(2,'8'). Precision is passed as a number and width as a quoted
        /// string. All parenthesized operands are converted first, then all others, each by
        /// repeated rematching of the line until no match is left.
        /// </summary>
        public static void Check_FloatFormattingLine_Ver2(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_FloatFormattingLine_Ver2()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_FloatFormattingLine_Ver2()");

            try
            {
                #region Regex

                // The Length alternation takes one non-zero digit or two to three digits, so
                // '%0.2f' never matches and this method leaves it alone. For '%10.2f', [1-9] first
                // takes "1", the '.' check then fails on "0", and backtracking retries with "10".
                // Content is a flat parenthesized expression, an optional lowercase method suffix
                // with optional flat arguments, and an optional two-number slice.
                Regex lenientStringFormatterRegex = new Regex(@"'\%(?<Length>[1-9]|[0-9]{2,3})\.(?<Precision>[0-9]+)f'\s*%\s*(?<Content>\([^()]*\)(\.[a-z][a-zA-Z_]+(\([^()]*\))?)?(\[-?[0-9],-?[0-9]\])?)");
                // Same as above, but the parentheses may hold one level of inner parentheses, e.g.
                // (a*(b+c)). The flat pattern cannot match that.
                Regex lenientStringFormatterRegexRecursiveFunction = new Regex(@"'\%(?<Length>[1-9]|[0-9]{2,3})\.(?<Precision>[0-9]+)f'\s*%\s*(?<Content>\([^()]*([^()]*\([^()]*\)[^()]*)+[^()]*\)(\.[a-z][a-zA-Z_]+(\([^()]*\))?)?(\[-?[0-9],-?[0-9]\])?)");

                Regex floatFormattingRegEx = new Regex(@"'\%(?<Length>[1-9]|[0-9]{2,3})\.(?<Precision>[0-9]+)f'\s*%\s*(?<Variable>([a-zA-Z0-9_\.]+)(\[-?[0-9],-?[0-9]\])?([a-zA-Z0-9_\.]+)?)");
                Regex floatFormattingRegExFunction = new Regex(@"'\%(?<Length>[1-9]|[0-9]{2,3})\.(?<Precision>[0-9]+)f'\s*%\s*(?<FunctionCall>([a-zA-Z0-9_\.]+)(\([^()]*\))(\[-?[0-9],-?[0-9]\])?([a-zA-Z0-9_\.]+(\([^()]*\))?)?)");
                Regex floatFormattingRegExFunctionCallParams = new Regex(@"'\%(?<Length>[1-9]|[0-9]{2,3})\.(?<Precision>[0-9]+)f'\s*%\s*(?<FunctionCall>([a-zA-Z0-9_\.]+)(\([^()]*([^()]*\([^()]*\)[^()]*)+[^()]*\))(\[-?[0-9],-?[0-9]\])?([a-zA-Z0-9_\.]+(\([^()]*\))?)?)");
                // Like the call-params pattern, but the argument list may nest two levels deep,
                // e.g. f(a, g(h(b))).
                Regex floatFormattingRegExRecursiveFunctionCallParams = new Regex(@"'\%(?<Length>[1-9]|[0-9]{2,3})\.(?<Precision>[0-9]+)f'\s*%\s*(?<FunctionCall>([a-zA-Z0-9_\.]+)(\([^()]*([^()]*\(([^()]*\([^()]*\)[^()]*)+\)[^()]*)+[^()]*\))(\[-?[0-9],-?[0-9]\])?([a-zA-Z0-9_\.]+(\([^()]*\))?)?)");
                #endregion Regex

                if (lines != null)
                {
                    LinkedList<string> outLines = new LinkedList<string>();

                    foreach (var line in lines)
                    {
                        var outLine = line;

                        // Example: '%8.2f' % (a+b).round becomes
                        // ((a+b).round).complexFixedString(2,'8'). The captured content keeps its
                        // own parentheses, so the output wraps it twice.
                        while (lenientStringFormatterRegex.Match(outLine).Success)
                        {
                            string replaceItem = lenientStringFormatterRegex.Match(outLine).Value;
                            string length = lenientStringFormatterRegex.Match(outLine).Groups["Length"].Value;
                            string precision = lenientStringFormatterRegex.Match(outLine).Groups["Precision"].Value;
                            string replaceContent = lenientStringFormatterRegex.Match(outLine).Groups["Content"].Value;

                            outLine = outLine.Replace(replaceItem, string.Format("({0}).complexFixedString({1},'{2}')",replaceContent,precision,length));
                        }

                        // Runs after the flat loop. Any parenthesized operand still carrying a
                        // formatter here has nested parentheses.
                        while (lenientStringFormatterRegexRecursiveFunction.Match(outLine).Success)
                        {
                            string replaceItem = lenientStringFormatterRegexRecursiveFunction.Match(outLine).Value;
                            string length = lenientStringFormatterRegexRecursiveFunction.Match(outLine).Groups["Length"].Value;
                            string precision = lenientStringFormatterRegexRecursiveFunction.Match(outLine).Groups["Precision"].Value;
                            string replaceContent = lenientStringFormatterRegexRecursiveFunction.Match(outLine).Groups["Content"].Value;

                            outLine = outLine.Replace(replaceItem, string.Format("({0}).complexFixedString({1},'{2}')", replaceContent, precision, length));
                        }
                        

                        string[] phraseArr = { "if", "case" };

                        // The if/case exclusion is checked once, on entry. The do-while below
                        // repeats on the plain pattern match alone.
                        if (floatFormattingRegEx.Match(outLine).Success && !phraseArr.Contains(floatFormattingRegEx.Match(outLine).Groups["Variable"].Value))
                        {
                            do
                            {
                                var regexMatch = floatFormattingRegEx.Match(outLine);
                                var regexFunctionMatch = floatFormattingRegExFunction.Match(outLine);
                                // Uses the one-level nested-arguments match if it succeeds,
                                // otherwise the two-level one, which may also fail. Either way the
                                // result's Success decides the first branch below.
                                var regexFunctionSafeMatch = floatFormattingRegExFunctionCallParams.Match(outLine).Success ? floatFormattingRegExFunctionCallParams.Match(outLine) : floatFormattingRegExRecursiveFunctionCallParams.Match(outLine);

                                string precision = regexMatch.Groups["Precision"].Value;
                                // Precision and width come from whichever pattern supplies the
                                // replaced text, since a function pattern may match a later
                                // formatter than the plain variable match.
                                string length = regexMatch.Groups["Length"].Value;

                                string replaceItem;
                                string replaceContent;
                                
                                if (regexFunctionSafeMatch.Success)
                                {
                                    replaceItem = regexFunctionSafeMatch.Value;
                                    replaceContent = regexFunctionSafeMatch.Groups["FunctionCall"].Value;
                                    precision = regexFunctionSafeMatch.Groups["Precision"].Value;
                                    length = regexFunctionSafeMatch.Groups["Length"].Value;
                                }
                                else if (regexFunctionMatch.Success)
                                {
                                    replaceItem = regexFunctionMatch.Value;
                                    replaceContent = regexFunctionMatch.Groups["FunctionCall"].Value;
                                    precision = regexFunctionMatch.Groups["Precision"].Value;
                                    length = regexFunctionMatch.Groups["Length"].Value;
                                }
                                else
                                {
                                    replaceItem = regexMatch.Value;
                                    replaceContent = regexMatch.Groups["Variable"].Value;
                                }

                                // Example: '%6.1f' % rate becomes
                                // (rate).complexFixedString(1,'6').
                                outLine = outLine.Replace(replaceItem, string.Format("({0}).complexFixedString({1},'{2}')", replaceContent, precision,length));
                            } while (floatFormattingRegEx.Match(outLine).Success);
                        }

                        outLines.AddLast(outLine);
                    }
                    lines = outLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_FloatFormattingLine_Ver2");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_FloatFormattingLine_Ver2");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_FloatFormattingLine_Ver2()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_FloatFormattingLine_Ver2()");
        }

        /// <summary>
        /// Converts integer formatters. '%Ni' % x becomes (x).to_i.complexFixedString(0,'N'), and
        /// '%i' % x with no width becomes (x).to_i.toString(). Forms with a dot, such as '%5.2i',
        /// pass their precision instead of 0. Passes run in a fixed order: flat parenthesized,
        /// dotted parenthesized, nested parenthesized, general operands, then array min/max
        /// literals. Each pass repeats until its pattern no longer matches the line.
        /// </summary>
        public static void Check_IntegerFormattingLine(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_IntegerFormattingLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_IntegerFormattingLine()");

            try
            {
                #region Regex

                // Length may be empty, which selects the toString form. The method-suffix group
                // may repeat, so (x).abs.round is taken whole.
                Regex lenientStringFormatterRegex = new Regex(@"'\%(?<Length>[0-9]*)i'\s*%\s*(?<Content>\([^()]*\)(\.[a-z][a-zA-Z_]+(\([^()]*\))?)*(\[-?[0-9],-?[0-9]\])?)");
                Regex lenientStringFormatterRegexRecursiveFunction = new Regex(@"'\%(?<Length>[0-9]*)i'\s*%\s*(?<Content>\([^()]*([^()]*\([^()]*\)[^()]*)+[^()]*\)(\.[a-z][a-zA-Z_]+(\([^()]*\))?)?(\[-?[0-9],-?[0-9]\])?)");

                Regex integerFormattingRegEx = new Regex(@"'\%(?<Length>[0-9]*)i'\s*%\s*(?<Variable>([a-zA-Z0-9_\.]+)(\[-?[0-9],-?[0-9]\])?([a-zA-Z0-9_\.]+)?)");
                Regex integerFormattingRegExFunction = new Regex(@"'\%(?<Length>[0-9]*)i'\s*%\s*(?<FunctionCall>([a-zA-Z0-9_\.]+)(\([^()]*\))(\[-?[0-9],-?[0-9]\])?([a-zA-Z0-9_\.]+(\([^()]*\))?)?)");
                Regex integerFormattingRegExFunctionCallParams = new Regex(@"'\%(?<Length>[0-9]*)i'\s*%\s*(?<FunctionCall>([a-zA-Z0-9_\.]+)(\([^()]*([^()]*\([^()]*\)[^()]*)+[^()]*\))(\[-?[0-9],-?[0-9]\])?([a-zA-Z0-9_\.]+(\([^()]*\))?)?)");
                // Handles an operand that is an array literal followed by .min or .max. No other
                // operand pattern can start at '['. At least one whitespace character must follow
                // the second %, and the greedy .* reaches the last ].min or ].max on the line.
                Regex integerFormattingRegExSpecialArrayMinMax = new Regex(@"'\%(?<Length>[0-9]*)i'\s*%\s+(?<ArrayFunction>\[.*\]\.(min|max))");
                // Covers a variable followed by one numeric index, e.g. vals[2]. The plain pattern
                // only accepts a two-number bracket with a comma, so it would capture vals and
                // leave [2] outside the conversion.
                Regex integerFormattingRegExIndexedVariables = new Regex(@"('\%)(?<Length>[0-9]*)(i'\s*%\s*)(?<Variable>([a-zA-Z0-9_\.]+)(\[-?[0-9],-?[0-9]\])?([a-zA-Z0-9_\.]+)?(\[)(?<Index>[0-9]+)(\]))");
                // .NET balancing groups: each ( pushes onto open and each ) pops it, and
                // (?(open)(?!)) fails the match if any ( is left unclosed. Content is therefore a
                // balanced parenthesized expression of any depth. Width and Precision may each be
                // empty.
                Regex lenientStringFormatterRegexPrecDelim = new Regex(@"'\%(?<Length>(?<Width>[0-9]*)(\.)((?<Precision>[0-9]+)*))i'\s*%\s*(?<Content>\((?:[^()]|(?<open>\()|(?<-open>\)))*(?(open)(?!))\))");


                #endregion Regex

                if (lines != null)
                {
                    LinkedList<string> outLines = new LinkedList<string>();

                    foreach (var line in lines)
                    {
                        var outLine = line;

                        // Example: '%4i' % (a+b) becomes ((a+b)).to_i.complexFixedString(0,'4'),
                        // and '%i' % (a+b) becomes ((a+b)).to_i.toString().
                        while (lenientStringFormatterRegex.Match(outLine).Success)
                        {
                            string replaceItem = lenientStringFormatterRegex.Match(outLine).Value;
                            string replaceContent = lenientStringFormatterRegex.Match(outLine).Groups["Content"].Value;
                            string length = lenientStringFormatterRegex.Match(outLine).Groups["Length"].Value;
                            var newString = string.Format("({0}).to_i.complexFixedString(0,'{1}')", replaceContent, length);
                            if (string.IsNullOrEmpty(length)) newString = string.Format("({0}).to_i.toString()",replaceContent);
                            outLine = outLine.Replace(replaceItem, newString);
                        }
                        // The flat loop above cannot match a dotted length, since its Length group
                        // holds digits only. Example: '%5.2i' % (a*(b+c)) has width 5 and
                        // precision 2, giving ((a*(b+c))).to_i.complexFixedString(2,'5').
                        while (lenientStringFormatterRegexPrecDelim.IsMatch(outLine))
                        {
                            string replaceItem = lenientStringFormatterRegexPrecDelim.Match(outLine).Value;
                            string replaceContent = lenientStringFormatterRegexPrecDelim.Match(outLine).Groups["Content"].Value;
                            string width = lenientStringFormatterRegexPrecDelim.Match(outLine).Groups["Width"].Value;
                            var precision = lenientStringFormatterRegexPrecDelim.Match(outLine).Groups["Precision"].Value;
                            var newString = string.Format("({0}).to_i.complexFixedString({1},'{2}')", replaceContent,precision, width);
                            // With no width, as in '%.2i' % (a), the precision is dropped and the
                            // toString form is used.
                            if (string.IsNullOrEmpty(width)) newString = string.Format("({0}).to_i.toString()", replaceContent);
                            outLine = outLine.Replace(replaceItem, newString);
                        }

                        // Catches undotted formatters whose parenthesized operand has one level of
                        // nesting, which the flat loop could not match.
                        while (lenientStringFormatterRegexRecursiveFunction.Match(outLine).Success)
                        {
                            string replaceItem = lenientStringFormatterRegexRecursiveFunction.Match(outLine).Value;
                            string replaceContent = lenientStringFormatterRegexRecursiveFunction.Match(outLine).Groups["Content"].Value;
                            string length = lenientStringFormatterRegexRecursiveFunction.Match(outLine).Groups["Length"].Value;
                            var newString = string.Format("({0}).to_i.complexFixedString(0,'{1}')", replaceContent, length);
                            if (string.IsNullOrEmpty(length)) newString = string.Format("({0}).to_i.toString()", replaceContent);
                            outLine = outLine.Replace(replaceItem, newString);
                        }


                        string[] phraseArr = { "if", "case" };

                        while (integerFormattingRegEx.Match(outLine).Success && !phraseArr.Contains(integerFormattingRegEx.Match(outLine).Groups["Variable"].Value))
                        {
                            var regexMatch = integerFormattingRegEx.Match(outLine);
                            var regexFunctionMatch = integerFormattingRegExFunction.Match(outLine);
                            var regexSafeFunctionMatch = integerFormattingRegExFunctionCallParams.Match(outLine);
                            var indexedVariableMatch = integerFormattingRegExIndexedVariables.Match(outLine);

                            string replaceItem;
                            string replaceContent;
                            // The width is read from whichever pattern supplied the replaced
                            // text.
                            string length;

                            // Preference runs from nested-argument call to flat call, then indexed
                            // variable, then plain variable. Each later pattern would capture too
                            // little of an operand the earlier one fits. Every branch reads the
                            // replaced text, operand and width from the same match.
                            if (regexSafeFunctionMatch.Success)
                            {
                                replaceItem = regexSafeFunctionMatch.Value;
                                replaceContent = regexSafeFunctionMatch.Groups["FunctionCall"].Value;
                                length = regexSafeFunctionMatch.Groups["Length"].Value;
                            }
                            else if (regexFunctionMatch.Success)
                            {
                                replaceItem = regexFunctionMatch.Value;
                                replaceContent = regexFunctionMatch.Groups["FunctionCall"].Value;
                                length = regexFunctionMatch.Groups["Length"].Value;
                            }
                            else if (indexedVariableMatch.Success)
                            {
                                replaceItem = indexedVariableMatch.Value;
                                replaceContent = indexedVariableMatch.Groups["Variable"].Value;
                                length = indexedVariableMatch.Groups["Length"].Value;
                            }
                            else
                            {
                                replaceItem = regexMatch.Value;
                                replaceContent = regexMatch.Groups["Variable"].Value;
                                length = regexMatch.Groups["Length"].Value;
                            }
                            // Example: '%3i' % vals[2] takes the indexed branch and becomes
                            // (vals[2]).to_i.complexFixedString(0,'3').
                            var newString = string.Format("({0}).to_i.complexFixedString(0,'{1}')", replaceContent, length);
                            if (string.IsNullOrEmpty(length)) newString = string.Format("({0}).to_i.toString()", replaceContent);

                            outLine = outLine.Replace(replaceItem, newString);
                        }

                        // Example: '%i' % [a, b].max becomes ([a, b].max).to_i.toString(). The
                        // general loop above never consumes this form, because its patterns cannot
                        // start at '['.
                        while (integerFormattingRegExSpecialArrayMinMax.Match(outLine).Success)
                        {
                            string replaceItem = integerFormattingRegExSpecialArrayMinMax.Match(outLine).Value;
                            string replaceContent = integerFormattingRegExSpecialArrayMinMax.Match(outLine).Groups["ArrayFunction"].Value;
                            string length = integerFormattingRegExSpecialArrayMinMax.Match(outLine).Groups["Length"].Value;
                            var newString = string.Format("({0}).to_i.complexFixedString(0,'{1}')", replaceContent, length);
                            if (string.IsNullOrEmpty(length)) newString = string.Format("({0}).to_i.toString()", replaceContent);
                            outLine = outLine.Replace(replaceItem, newString);
                        }

                        outLines.AddLast(outLine);
                    }
                    lines = outLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_IntegerFormattingLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_IntegerFormattingLine");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_IntegerFormattingLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_IntegerFormattingLine()");
        }

        #endregion Integer Calc Code

        #region Array Min Max Code

        /// <summary>
        /// Replaces Array min/max invalid syntax calls with new syntax
        /// </summary>
        /// <param name="lines"></param>
        public static void Check_ArrayMinMaxLine(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_ArrayMinMaxLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ArrayMinMaxLine()");

            try
            {
                if (lines != null)
                {
                    LinkedList<string> outLines = new LinkedList<string>();

                    foreach (var line in lines)
                    {
                        // The patterns are rebuilt for every line. The greedy .+ spans from the
                        // first [ to the last ].min or ].max, so [a, b].max is taken whole.
                        Regex arrayMinMaxRegex = new Regex(@"\[(.+)\]\.(min|max)"); 
                        Regex roundingReqRegex = new Regex(@"\[(.+)\]\.(min|max)\.(floor)"); // Line would need a rounding operation if this is true 
                        Regex arrayMinMaxRecursiveRegex = new Regex(@"\[(.*\[.+\]\.(min|max).*)\]\.(min|max)"); // Line would contain an arraymin/arraymax inside the array min/max call. 

                        // The line is rewritten entirely by GetArrayMinMaxReplacedLine, which
                        // receives the plain, nested and floor patterns in that argument order.
                        // Its result becomes the output line.
                        string outLine = GetArrayMinMaxReplacedLine(line, arrayMinMaxRegex, arrayMinMaxRecursiveRegex, roundingReqRegex);

                        outLines.AddLast(outLine);
                    }

                    lines = outLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_ArrayMinMaxLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_ArrayMinMaxLine");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_ArrayMinMaxLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ArrayMinMaxLine()");
        }

        #endregion Array Min Max Code

        #region Numeric Ver2 Code

        /// <summary>
        /// Looks only at the first line of the list, and acts only when it assigns to a box
        /// variable listed in numericFields. The list is changed in place; no new list is returned.
        /// </summary>
        public static void Check_AssignType(LinkedList<string> lines, FieldEntry[] numericFields)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_AssignType()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_AssignType()");

            try
            {
                // A null or empty list skips all work.
                if (lines?.Count > 0)
                {
                    // The variable must be box, a digit 1-9, further digits, an underscore and
                    // digits, e.g. box12_3. The calculation runs to the end of the line.
                    Regex assignTypeRegex = new Regex(@"(\s*)(?<Variable>box[1-9][0-9]*_[0-9]+)(\s*)=(\s*)(?<Calculation>.*)$");
                    string line = lines.First.Value;
                    if (line.Trim().Length > 0 && assignTypeRegex.Match(line).Success)
                    {
                        
                        // Replacing the whole match with the Variable group leaves only the name
                        // plus any text ahead of the match. A line such as if box1_2 = 3 therefore
                        // yields "if box1_2", which no field name equals.
                        var variable = assignTypeRegex.Replace(line, "${Variable}").Trim();

                        Predicate<FieldEntry> isPredicateEntry = entryField => entryField.Name == variable;

                        // The lookup requires an exact, case-sensitive Name match. Array.FindIndex
                        // throws ArgumentNullException if numericFields is null; that exception is
                        // logged and rethrown.
                        var existingField = Array.FindIndex(numericFields, isPredicateEntry);
                        if (existingField != -1)
                        {
                            // Removing the first node and adding the new line back at the front
                            // keeps the rewritten line in the first position.
                            lines.RemoveFirst();
                            // Examples: box3_1 = '' becomes box3_1 = 0.0. box3_1 = amount.trim()
                            // becomes box3_1 = (amount.trim()).to_f(). A calculation ending in any
                            // other closing parenthesis gets the same to_f wrapping.
                            if (assignTypeRegex.Replace(line, "${Calculation}").Trim() == "''")
                            {
                                line = assignTypeRegex.Replace(line, "${Variable} = 0.0");
                            }
                            else if (line.Trim().EndsWith(".trim()"))
                            {
                                line = assignTypeRegex.Replace(line, "${Variable} = (${Calculation}).to_f()");
                            }
                            else if(line.Trim().EndsWith(")"))
                            {
                                line = assignTypeRegex.Replace(line, "${Variable} = (${Calculation}).to_f()");
                            }
                            else
                            {
                                // Leaves the calculation as is but drops leading indentation and
                                // collapses the spacing around = to single spaces.
                                line = assignTypeRegex.Replace(line, "${Variable} = ${Calculation}");
                            }
                            lines.AddFirst(line);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_AssignType");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_AssignType");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_AssignType()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_AssignType()");
        }

        #endregion Numeric Ver2 Code

        #region LobNontaxAmount Code

        /// <summary>
        /// Checks for existence of def lob_nontax_amount code and replaces with a more suitable function when necessary 
        /// </summary>
        /// <param name="lines"></param>
        /// <param name="outLines"></param>
        public static bool Check_DefLobNontaxAmount(LinkedList<string> lines, LinkedList<string> outLines)
        {
            // Stays false unless a def block is found and replaced, telling the caller whether
            // lines were consumed.
            bool status = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_DefLobNontaxAmount()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DefLobNontaxAmount()");

            try
            {
                if (lines?.Count > 0)
                {
                    // Matches a def of lob_nontax_amount with an argument list on the first line,
                    // e.g. def lob_nontax_amount(a, b).
                    Regex defLobNontaxAmountRegex =
                        new Regex(@"(?<Def>def)\s*(?<LobNontaxAmount>lob_nontax_amount)\s*(\()(?<Content>.*)(\))");
                    string line = lines.First.Value;
                    if (line.Trim().Length > 0 && defLobNontaxAmountRegex.Match(line).Success)
                    {
                        // The count of lines GetLobNontaxAmount returns is the count removed from
                        // the front of lines. The input then resumes after the replaced block.
                        var defBlockCode = GetLobNontaxAmount(lines);

                        for (int i = 0; i < defBlockCode.Count; i++)
                        {
                            lines.RemoveFirst();
                        }

                        // Splitting on '\n' strips the newlines, so one is appended to every
                        // piece, any empty piece included.
                        var defLobDefBlock = StaticCode.LobNontaxAmountDefault.Split('\n');
                        foreach (var outLine in defLobDefBlock)
                        {
                            outLines.AddLast(outLine + '\n');
                        }


                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DefLobNontaxAmount");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DefLobNontaxAmount");

                throw;
            }

            LoggerUtility.LogDebug("Status : {0}", status);
            NotificationUtility.NotifyDebug("Status : {0}", status);

            LoggerUtility.LogInfo("Ending BlockConverter.Check_DefLobNontaxAmount()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DefLobNontaxAmount()");

            return status;
        }

        /// <summary>
        /// Normalizes a lob_nontax_amount call on the first line so no whitespace stands between the name and its arguments
        /// </summary>
        /// <param name="lines"></param>
        public static void Check_LobNontaxAmountCall(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_LobNontaxAmountCall()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_LobNontaxAmountCall()");

            try
            {
                if (lines?.Count > 0)
                {
                    // Example: x = lob_nontax_amount (a, b) becomes x = lob_nontax_amount(a, b).
                    // The greedy Content runs to the last ')' on the line; text before the name
                    // and after that ')' is kept.
                    string line = lines.First.Value;
                    Regex lobNontaxAmountCallRegex = new Regex(@"(?<LobNontaxAmount>lob_nontax_amount)\s*(\()(?<Content>.*)(\))");
                    if (lobNontaxAmountCallRegex.Match(line).Success)
                    {
                        line = lobNontaxAmountCallRegex.Replace(line,
                            "${LobNontaxAmount}(${Content})");
                        lines.RemoveFirst();
                        lines.AddFirst(line);
                    }
                }
            }
            catch (Exception Ex)
            {
                LoggerUtility.LogException(Ex, "BlockConverter.Check_LobNontaxAmountCall");
                NotificationUtility.NotifyException(Ex, "BlockConverter.Check_LobNontaxAmountCall");

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_LobNontaxAmountCall()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_LobNontaxAmountCall()");
        }

        #endregion LobNontaxAmount Code

        #region Amap Code

        /// <summary>
        /// Replaces a def amap(a) block that starts on the first line with StaticCode.AmapBlock,
        /// and returns true if it did. A line holding def amap_1(a) does not contain def amap(a),
        /// so it is left to Check_DefAmap1Block.
        /// </summary>
        public static bool Check_DefAmapBlock(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool status = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_DefAmapBlock()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DefAmapBlock()");

            try
            {
                if (lines?.Count > 0)
                {
                    string line = lines.First.Value;
                    if (line.Trim().Length > 0 && line.Contains("def amap(a)"))
                    {
                        // GetAmapBlockCode supplies the block's lines, and exactly that many are
                        // removed from the front of lines.
                        var defBlockCode = GetAmapBlockCode(lines);

                        for (int i = 0; i < defBlockCode.Count; i++)
                        {
                            lines.RemoveFirst();
                        }

                        var replacementLines = StaticCode.AmapBlock.Split('\n');
                        foreach (var outLine in replacementLines)
                        {
                            outLines.AddLast(outLine + '\n');
                        }


                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DefAmapBlock");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DefAmapBlock");

                throw;
            }

            LoggerUtility.LogDebug("Status : {0}", status);
            NotificationUtility.NotifyDebug("Status : {0}", status);

            LoggerUtility.LogInfo("Ending BlockConverter.Check_DefAmapBlock()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DefAmapBlock()");

            return status;
        }

        /// <summary>
        /// Same flow as Check_DefAmapBlock for def amap_1(a). The replacement template is chosen by
        /// what the removed block contains.
        /// </summary>
        public static bool Check_DefAmap1Block(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool status = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_DefAmap1Block()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DefAmap1Block()");

            try
            {
                if (lines?.Count > 0)
                {
                    string line = lines.First.Value;
                    if (line.Trim().Length > 0 && line.Contains("def amap_1(a)"))
                    {
                        var defBlockCode = GetAmapBlockCode(lines);

                        for (int i = 0; i < defBlockCode.Count; i++)
                        {
                            lines.RemoveFirst();
                        }

                        // Starts with the default template, which is kept only if the original
                        // block maps "&" to 36.
                        string[] replacementLines = StaticCode.Amap1BlockDefault.Split('\n');

                        // Matches a line like when ("&") : 36, with any whitespace around the
                        // parentheses and colon. The doubled quotes in the verbatim string stand
                        // for one quote character.
                        Regex ampersandRefRegEx = new Regex(@"when\s+\(\s*""&""\s*\)\s*:\s*36");
                        if (!defBlockCode.Any(x => ampersandRefRegEx.Match(x).Success))
                        {
                            // If no removed line holds that mapping, the template without the
                            // ampersand entry is used instead.
                            replacementLines = StaticCode.Amap1BlockWithoutAmpersandRef.Split('\n');
                        }
                        foreach (var outLine in replacementLines)
                        {
                            outLines.AddLast(outLine + '\n');
                        }

                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DefAmap1Block");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DefAmap1Block");

                throw;
            }

            LoggerUtility.LogDebug("Status : {0}", status);
            NotificationUtility.NotifyDebug("Status : {0}", status);

            LoggerUtility.LogInfo("Ending BlockConverter.Check_DefAmap1Block()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DefAmap1Block()");

            return status;
        }
        #endregion Amap Code

    }
}
