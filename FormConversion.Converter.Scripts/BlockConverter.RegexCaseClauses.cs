/*
 * Turns the case/when and regex-match clauses of a source script into JavaScript lines. Each
 * converter reads the current input line, which is the first node of lines, appends generated text
 * to outLines, and usually consumes that line with RemoveFirst. The shared state is a few values:
 * variableNames records whether myReg and myMatches were already declared, so only the first use
 * emits var. matchBraceCount counts if-blocks left open, and a later clause closes one of them
 * before it opens its own. multipleWhenFlag makes the first branch of a chain an if and every
 * later branch an else if.
 */
namespace FormConversion.Converter.Scripts
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    using Shared;
    using Shared.Contracts;

    public static partial class BlockConverter
    {
        /// <summary>
        /// Builds one branch of an if/else-if chain from condition, which is rewritten in place
        /// through ref, and leaves its block open for a later clause to close. lines must not be
        /// empty, because RemoveFirst throws on an empty list.
        /// </summary>
        private static void Convert_RegexRegElse(LinkedList<string> lines, LinkedList<string> outLines, string variable, ref bool multipleWhenFlag, ref int matchBraceCount, ref string condition)
        {
            var fixedValueReg = new Regex("^\\s*(\"[a-zA-Z0-9.]+\"|'[a-zA-Z0-9.]+'|[0-9]+(\\.[0-9]+)?)\\s*$");
            var parenthesesFixedValueReg = new Regex("^\\s*\\(\\s*(\"[a-zA-Z0-9.]+\"|'[a-zA-Z0-9.]+'|[0-9]+(\\.[0-9]+)?)\\s*\\)\\s*$");
            var multipleFixedValueReg = new Regex("(\\()(?<StartValue>([0-9]+([.][0-9]+)?|\"[0-9]+([.][0-9]+)?\"|'[0-9]+([.][0-9]+)?'))\\s*(?<Dots>\\.{2,3})\\s*(?<EndValue>([0-9]+([.][0-9]+)?|\"[0-9]+([.][0-9]+)?\"|'[0-9]+([.][0-9]+)?'))(\\))");

            // Without a subject variable the condition is emitted exactly as given.
            if (!string.IsNullOrWhiteSpace(variable))
            {
                // A range in parentheses becomes a bounds test on variable. With variable x,
                // "(1..5)" gives "x >= 1 && x <= 5" and "(1...5)" gives "x >= 1 && x < 5".
                if (multipleFixedValueReg.Match(condition).Success)
                {
                    // Replace substitutes only the matched span, so any text outside the
                    // parentheses stays on both startValue and endValue.
                    var startValue = multipleFixedValueReg.Replace(condition, "${StartValue}");
                    var endValue = multipleFixedValueReg.Replace(condition, "${EndValue}");
                    int dotsCount = multipleFixedValueReg.Match(condition).Groups["Dots"].Value.Count(o => o == '.');
                    if (dotsCount == 2)
                    {
                        condition = $"{variable} >= {startValue} && {variable} <= {endValue}";
                    } 
                    else if (dotsCount == 3)
                    {
                        condition = $"{variable} >= {startValue} && {variable} < {endValue}";
                    }
                } 
                else if (fixedValueReg.Match(condition).Success || parenthesesFixedValueReg.Match(condition).Success)
                {
                    // A bare literal becomes a strict equality. With variable x, "'A'" gives "x
                    // === 'A'" and "(5)" gives "x === (5)".
                    condition = $"{variable} === {condition}";
                }
            }

            // The flag is shared across calls through ref. The first call emits if and sets it,
            // and every later call emits else if.
            if (multipleWhenFlag)
            {
                string ifClause = $"else if ({condition}) {{\n";
                outLines.AddLast(ifClause);
                // The brace stays open here. It is counted so the next when clause can close it.
                matchBraceCount++;
            }
            else
            {
                multipleWhenFlag = true;
                string ifClause = $"if ({condition}) {{\n";
                outLines.AddLast(ifClause);
                matchBraceCount++;
            }

            lines.RemoveFirst();
        }

        /// <summary>
        /// Opens an if-block that tests a regex match and returns the raised brace count. The
        /// caller has to store the returned value, because the count is passed by value.
        /// </summary>
        private static int Convert_RegexReg(LinkedList<string> lines, LinkedList<string> outLines, string variable, ScriptVariables variableNames, int matchBraceCount, string condition)
        {
            // Balanced groups let Variable hold nested parentheses. "(f(a) =~ /ab+/)" gives
            // Variable "f(a)" and Regex "/ab+/", which produces "if ((myMatches =
            // /ab+/.exec(f(a))) != null) {".
            var regexVariableReg = new Regex("(\\((?<Variable>(?:[^()]|(?<open>\\()|(?<-open>\\)))*(?(open)(?!)))(\\s+)(=~)(\\s+)(?<Regex>\\/.*?[^/]\\/)\\))");
            if (regexVariableReg.Match(condition).Success)
            {
                // This path assigns myMatches inside the condition without emitting a declaration,
                // yet registers the name, so later converters treat it as already known.
                if (!variableNames.Contains("myMatches"))
                {
                    variableNames.Add("myMatches", false, false);
                }

                string output = regexVariableReg.Replace(condition, "if ((myMatches = ${Regex}.exec(${Variable})) != null) {\n");
                outLines.AddLast(output);
                matchBraceCount++;

                lines.RemoveFirst();
            }
            else
            {
                string output;
                // The first use declares myReg with var. Every later use only reassigns it, which
                // avoids a second declaration in the generated script.
                if (!variableNames.Contains("myReg"))
                {
                    output = $"var myReg = {condition};\n";
                    variableNames.Add("myReg", true, true);
                }
                else
                {
                    output = $"myReg = {condition};\n";
                }

                outLines.AddLast(output);

                if (!variableNames.Contains("myMatches"))
                {
                    output = $"var myMatches = myReg.exec({variable});\n";
                    variableNames.Add("myMatches", true, true);
                }
                else
                {
                    output = $"myMatches = myReg.exec({variable});\n";
                }

                outLines.AddLast(output);
                // The generated code tests both null and length, so the block runs only when exec
                // produced at least one entry.
                outLines.AddLast("if (myMatches != null && myMatches.length > 0) {\n");
                matchBraceCount++;

                lines.RemoveFirst();
            }

            return matchBraceCount;
        }

        /// <summary>
        /// Converts one when clause, emitting a complete if or else if block for each
        /// Condition/Value capture pair and closing each block right away. It always returns true.
        /// values must hold at least as many captures as conditions, because it is indexed by the
        /// same counter.
        /// </summary>
        private static bool Convert_CaseWhenClauseReg(LinkedList<string> lines, LinkedList<string> outLines, string variable, ScriptVariables variableNames,  Regex caseWhenClauseReg, Regex caseMatchAltPrint, ref int matchBraceCount, int counter, string line)
        {
            var matchResult = true;

            // Closes the block left open by an earlier regex or else-branch converter before the
            // chain continues.
            if (matchBraceCount > 0)
            {
                matchBraceCount--;
                outLines.AddLast("}\n");
            }

            MatchCollection matches = caseWhenClauseReg.Matches(line);
            for (int matchCounter = 0; matchCounter < matches.Count; matchCounter++)
            {
                CaptureCollection conditions = matches[matchCounter].Groups["Condition"].Captures;
                CaptureCollection values = matches[matchCounter].Groups["Value"].Captures;
                var multipleFixedValueReg = new Regex("(\\()(?<StartValue>[0-9]+([.][0-9]+)?)\\s*(?<Dots>\\.{2,3})\\s*(?<EndValue>[0-9]+([.][0-9]+)?)(\\))");
                // This pattern requires the subject to start with a lowercase letter. Anything
                // else that ends in "=~ /.../)" falls through to regexDoScriptVariableReg below.
                var regexVariableReg = new Regex("^(\\()(?<Variable>[a-z][a-zA-Z0-9_.()/\\[\\]\"^-]+)(\\s*)(=~)(\\s*)(?<Regex>/(.*)/)(\\))$");
                var regexDoScriptVariableReg = new Regex("^(\\()(?<Variable>.*[^=~])(\\s*)(=~)(\\s*)(?<Regex>/(.*)/)(\\))$");

                for (var counterCondition = 0; counterCondition < conditions.Count; counterCondition++)
                {
                    var condition = conditions[counterCondition].Value;
                    var value = values[counterCondition].Value;
                    // Only the first condition of the first clause of the case, counter 0, opens
                    // with if. Every other condition and clause continues the chain.
                    var whenClause = counter == 0 && matchCounter == 0 && counterCondition == 0 ? "if" : "else if";

                    if (multipleFixedValueReg.Match(condition).Success)
                    {
                        var startValue = multipleFixedValueReg.Replace(condition, "${StartValue}");
                        var endValue = multipleFixedValueReg.Replace(condition, "${EndValue}");
                        int dotsCount = multipleFixedValueReg.Match(condition).Groups["Dots"].Value.Count(o => o == '.');
                        var conditionLine = string.Empty;
                        if (dotsCount == 2)
                        {
                            conditionLine = $"{whenClause} ({variable} >= {startValue} && {variable} <= {endValue}) {{\n";
                        }
                        else if (dotsCount == 3)
                        {
                            conditionLine = $"{whenClause} ({variable} >= {startValue} && {variable} < {endValue}) {{\n";
                        }

                        outLines.AddLast(conditionLine);
                    }
                    else if (regexVariableReg.Match(condition).Success)
                    {
                        var matchedVariable = regexVariableReg.Replace(condition, "${Variable}");
                        var regexLiteral = regexVariableReg.Replace(condition, "${Regex}");
                        // The subject is converted to a string before matching. For "(name =~
                        // /^A/)" the branch condition is "name.toString().match(...)", with the
                        // literal passed through SubstituteRegexString.
                        var regex = $"{matchedVariable}.toString().match({SubstituteRegexString(regexLiteral)})";
                        var conditionLine = $"{whenClause} ({regex}) {{\n";
                        string outputLine;
                        if (!variableNames.Contains("myMatches"))
                        {
                            // The match result is stored again inside the block, so the value
                            // assignment that follows can refer to myMatches.
                            outputLine = $"myMatches = {regex};\n";
                            variableNames.Add("myMatches", true, false);
                        }
                        else
                        {
                            outputLine = $"myMatches = {regex};\n";
                        }

                        outLines.AddLast(conditionLine);
                        outLines.AddLast(outputLine);
                    }
                    else if (regexDoScriptVariableReg.IsMatch(condition))
                    {
                        var matchedVariable = regexDoScriptVariableReg.Replace(condition, "${Variable}").Trim();
                        var regexLiteral = regexDoScriptVariableReg.Replace(condition, "${Regex}").Trim();
                        var regex = $"{matchedVariable}.toString().match({SubstituteRegexString(regexLiteral)})";
                        var conditionLine = $"{whenClause} ({regex}) {{\n";
                        string outputLine;
                        if (!variableNames.Contains("myMatches"))
                        {
                            outputLine = $"var myMatches = {regex};\n";
                            variableNames.Add("myMatches", true, true);
                        }
                        else
                        {
                            outputLine = $"myMatches = {regex};\n";
                        }

                        outLines.AddLast(conditionLine);
                        outLines.AddLast(outputLine);
                    }
                    else
                    {
                        // A condition of any other form is copied as the test unchanged.
                        outLines.AddLast($"{whenClause} ({condition}) {{\n");
                    }

                    // A value that is already an assignment, such as "total = a + b", is emitted
                    // as it stands. Otherwise it is assigned to variable: value "5" with variable
                    // x gives "x = 5;" followed by the closing brace.
                    var assignmentReg = new Regex("^([a-z][a-zA-Z0-9._]+)\\s*=\\s*.+\\s*$");
                    var arrayIndexReg = new Regex("(\\$(?<Idx>[0-9]+))");

                    if (arrayIndexReg.Match(value).Success)
                    {
                        // Capture references in the value move from 1-based to 0-based: "$1 + $2"
                        // becomes "myMatches[0] + myMatches[1]".
                        value = ReplaceRegexVariable(arrayIndexReg, value);
                    }

                    // A print-style value becomes a storage setter, and the block is closed on the
                    // next line.
                    if (caseMatchAltPrint.Match(value).Success)
                    {
                        var printValue = caseMatchAltPrint.Replace(value, "${Value}").Trim();
                        value = ReplacePrintEntityValue(caseMatchAltPrint, value, printValue);
                        outLines.AddLast($"{value}\n}}\n");
                    }
                    else if (assignmentReg.Match(value).Success || string.IsNullOrWhiteSpace(variable))
                    {
                        outLines.AddLast($"{value};\n}}\n");
                    }
                    else
                    {
                        outLines.AddLast($"{variable} = {value};\n}}\n");
                    }
                }
            }

            lines.RemoveFirst();
            return matchResult;
        }

        /// <summary>
        /// Closes any pending block, then splits the line into its Condition and Print parts. Only
        /// a Condition that regexReg accepts is converted, through Convert_Regex. Otherwise the
        /// input line is not consumed here. The decremented count is returned for the caller to
        /// store.
        /// </summary>
        private static int Convert_CaseAltWhenRegexPrintClauseReg(LinkedList<string> lines, LinkedList<string> outLines, string variable, ScriptVariables variableNames,  Regex caseAltWhenRegexPrintClauseReg, Regex caseStringReg, Regex caseMatchAltPrint, Regex caseStringSubReg, Regex regexReg, int matchBraceCount, string line)
        {
            if (matchBraceCount > 0)
            {
                matchBraceCount--;
                outLines.AddLast("}\n");
            }

            // Replacing the whole line with a group reference yields that group's text, plus any
            // part of the line outside the match.
            string regex = caseAltWhenRegexPrintClauseReg.Replace(line, "${Condition}").Trim();
            string print = caseAltWhenRegexPrintClauseReg.Replace(line, "${Print}");

            if (regexReg.Match(regex).Success)
            {
                Convert_Regex(lines, outLines, variable, variableNames, caseStringReg, caseMatchAltPrint, caseStringSubReg, regex, print);
            }

            return matchBraceCount;
        }

        /// <summary>
        /// Dispatches on the printed value. A string literal goes to Convert_CaseStringReg, a
        /// capture reference goes to Convert_CaseMatchVarReg, and anything else becomes a plain
        /// setter.
        /// </summary>
        private static void Convert_CaseMatchAltPrint(LinkedList<string> lines, LinkedList<string> outLines, Regex caseMatchVarReg, Regex caseStringReg, Regex caseMatchAltPrint, Regex caseStringSubReg, string line)
        {
            string value = caseMatchAltPrint.Replace(line, "${Value}").Trim();
            if (caseStringReg.Match(value).Success)
            {
                value = Convert_CaseStringReg(lines, outLines, caseStringReg, caseMatchAltPrint, caseStringSubReg, line, value);
            }
            else if (caseMatchVarReg.Match(value).Success)
            {
                value = Convert_CaseMatchVarReg(lines, outLines, caseMatchVarReg, caseMatchAltPrint, line, value);
            }
            else
            {
                var newLine = ReplacePrintEntityValue(caseMatchAltPrint, line, value);
                outLines.AddLast(newLine);
                lines.RemoveFirst();
            }
        }

        /// <summary>
        /// Emits the regex and exec assignments and a guarded block for one regex clause, then
        /// closes that block at once. The print part is either converted inline or inserted as the
        /// second input line.
        /// </summary>
        private static void Convert_Regex(LinkedList<string> lines, LinkedList<string> outLines, string variable, ScriptVariables variableNames,  Regex caseStringReg, Regex caseMatchAltPrint, Regex caseStringSubReg, string reg, string print)
        {
            string output;
            if (!variableNames.Contains("myReg"))
            {
                output = $"var myReg = {reg};\n";
                variableNames.Add("myReg", true, true);
            }
            else
            {
                output = $"myReg = {reg};\n";
            }

            outLines.AddLast(output);

            if (!variableNames.Contains("myMatches"))
            {
                output = $"var myMatches = myReg.exec({variable});\n";
                variableNames.Add("myMatches", true, true);
            }
            else
            {
                output = $"myMatches = myReg.exec({variable});\n";
            }

            outLines.AddLast(output);
            outLines.AddLast("if (myMatches != null && myMatches.length > 0) {\n");

            if (caseMatchAltPrint.Match(print).Success)
            {
                string value = caseMatchAltPrint.Replace(print, "${Value}").Trim();
                if (caseStringReg.Match(value).Success)
                {
                    string stringContent = caseStringReg.Replace(value, "${String}");
                    if (caseStringSubReg.Match(stringContent).Success)
                    {
                        // Each caseStringSubReg match inside the literal becomes a concatenation
                        // with myMatches at its Number group. The number is used as is and is not
                        // shifted down by one as ReplaceRegexVariable does.
                        value = "\"" + caseStringSubReg.Replace(stringContent, "\" + myMatches[${Number}] + \"") + "\"";
                        output = ReplacePrintEntityValue(caseMatchAltPrint, print, value);
                        outLines.AddLast(output);
                    }
                    else
                    {
                        output = ReplacePrintEntityValue(caseMatchAltPrint, print, value);
                        outLines.AddLast(output);
                    }
                }
                else
                {
                    // Print text that is not a string setter goes back into lines after the
                    // current line. Once RemoveFirst runs it becomes the next line to convert, and
                    // it is converted after the closing brace below has already been emitted.
                    lines.AddAfter(lines.First, print);
                }
            }
            else
            {
                lines.AddAfter(lines.First, print);
            }

            outLines.AddLast("}\n");
            lines.RemoveFirst();
        }

        private static string Convert_CaseMatchVarReg(LinkedList<string> lines, LinkedList<string> outLines, Regex caseMatchVarReg, Regex caseMatchAltPrint, string line, string value)
        {
            // Every capture reference in the value is rewritten to myMatches at its Number group
            // before the setter is built.
            value = caseMatchVarReg.Replace(value, "myMatches[${Number}]");
            var newLine = ReplacePrintEntityValue(caseMatchAltPrint, line, value);
            outLines.AddLast(newLine);
            lines.RemoveFirst();
            return value;
        }

        /// <summary>
        /// Rewrites a string literal's capture references into concatenations. It emits the setter
        /// and consumes the line only when at least one reference exists. In every case it returns
        /// the value, rewritten or unchanged.
        /// </summary>
        private static string Convert_CaseStringReg(LinkedList<string> lines, LinkedList<string> outLines, Regex caseStringReg, Regex caseMatchAltPrint, Regex caseStringSubReg, string line, string value)
        {
            var aux = caseStringReg.Replace(value, "${String}");
            if (caseStringSubReg.Match(aux).Success)
            {
                value = "\"" + caseStringSubReg.Replace(aux, "\" + myMatches[${Number}] + \"") + "\"";
                aux = ReplacePrintEntityValue(caseMatchAltPrint, line, value);
                outLines.AddLast(aux);
                lines.RemoveFirst();
            }

            return value;
        }

        private static void Convert_CaseMatchPrint(LinkedList<string> lines, LinkedList<string> outLines, Regex caseMatchVarReg, Regex caseMatchPrint, string line)
        {
            // The Condition and Variable groups are taken separately, so references can be
            // rewritten in each before the guarded setter is built.
            string condition = caseMatchPrint.Replace(line, "${Condition}").Trim();
            string variable = caseMatchPrint.Replace(line, "${Variable}").Trim();
            if (caseMatchVarReg.Match(condition).Success)
            {
                condition = caseMatchVarReg.Replace(condition, "myMatches[${Number}]");
            }

            if (caseMatchVarReg.Match(variable).Success)
            {
                variable = caseMatchVarReg.Replace(variable, "myMatches[${Number}]");
            }

            var newLine = ReplacePrintEntityValueIfCondition(caseMatchPrint, line, variable, condition);
            outLines.AddLast(newLine);
            lines.RemoveFirst();
        }

        private static string ReplacePrintEntityValue(Regex printRegex, string line, string value)
        {
            // Inside the interpolated string, "${{Entity}}" produces the literal "${Entity}",
            // which Regex.Replace then fills with the Entity group. Entity Total and value x give
            // SFForms.StorageManager.setValue(formInstanceId, "Total", x);. Because value becomes
            // part of the replacement pattern, any $ sequences in it are read as substitutions.
            return printRegex.Replace(line, $"SFForms.StorageManager.setValue(formInstanceId, \"${{Entity}}\", {value});\n");
        }

        private static string ReplacePrintEntityValueIfCondition(Regex printRegex, string line, string value, string condition)
        {
            // Same setter as ReplacePrintEntityValue, but wrapped in an if on condition and
            // followed by "};".
            return printRegex.Replace(line, $"if ({condition}) {{\nSFForms.StorageManager.setValue(formInstanceId, \"${{Entity}}\", {value});\n}};\n");
        }

        /// <summary>
        /// Replaces each match's text, wherever it occurs in value, with myMatches at the Idx group
        /// minus one. When nothing matches, the input is returned unchanged. int.Parse throws if
        /// Idx holds no number.
        /// </summary>
        private static string ReplaceRegexVariable(Regex valueRegex, string value)
        {
            var newValue = value;
            if (valueRegex.Matches(value).Count > 0)
            {
                foreach (Match match in valueRegex.Matches(value))
                {
                    var index = match.Groups["Idx"].Value;
                    value = value.Replace(match.ToString(), $"myMatches[{int.Parse(index) - 1}]");
                }

                newValue = value;
            }

            return newValue;
        }

        /// <summary>
        /// Turns the first ArrayIndex capture into a substring call, for example "[0,3]" into
        /// ".toString().substr(0,3)". It returns an empty string when there is no capture. Any
        /// exception is logged, notified and rethrown.
        /// </summary>
        private static string ArrayIndexEvaluator(Match match)
        {
            string result = string.Empty;

            LoggerUtility.LogInfo("Starting BlockConverter.ArrayIndexEvaluator()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.ArrayIndexEvaluator()");
            try
            {
                var arrayValues = match.Groups["ArrayIndex"].Captures;
                if (arrayValues.Count > 0)
                {
                    result = arrayValues[0].Value.Replace("[", ".toString().substr(");
                    result = result.Replace("]", ")");
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.ArrayIndexEvaluator");
                NotificationUtility.NotifyException(ex, "BlockConverter.ArrayIndexEvaluator");
                throw;
            }

            LoggerUtility.LogDebug("Result = {0}", string.IsNullOrEmpty(result) ? "<empty>" : result);
            NotificationUtility.NotifyDebug("Result = {0}", string.IsNullOrEmpty(result) ? "<empty>" : result);
            LoggerUtility.LogInfo("Ending BlockConverter.ArrayIndexEvaluator()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.ArrayIndexEvaluator()");
            return result;
        }

        /// <summary>
        /// Starts from the whole matched text and replaces every occurrence of each DeleteString
        /// capture, in capture order, with its SubstituteDeleteRegexString form. It returns an
        /// empty string when the group captured nothing. Any exception is logged, notified and
        /// rethrown.
        /// </summary>
        private static string DeleteEvaluator(Match match)
        {
            string result = string.Empty;

            LoggerUtility.LogInfo("Starting BlockConverter.DeleteEvaluator()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.DeleteEvaluator()");
            try
            {
                var deleteStrings = match.Groups["DeleteString"].Captures;
                if (deleteStrings.Count > 0)
                {
                    // result starts from match.Value and each DeleteString capture is
                    // substituted in turn.
                    result = match.Value;
                    for (int i = 0; i < deleteStrings.Count; i++)
                    {
                        result = result.Replace(deleteStrings[i].Value, SubstituteDeleteRegexString(deleteStrings[i].Value));
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.DeleteEvaluator");
                NotificationUtility.NotifyException(ex, "BlockConverter.DeleteEvaluator");
                throw;
            }

            LoggerUtility.LogDebug("Result = {0}", string.IsNullOrEmpty(result) ? "<empty>" : result);
            NotificationUtility.NotifyDebug("Result = {0}", string.IsNullOrEmpty(result) ? "<empty>" : result);
            LoggerUtility.LogInfo("Ending BlockConverter.DeleteEvaluator()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.DeleteEvaluator()");
            return result;
        }
    }
}
