/*
 * Converts a line-based script that uses keywords such as def, case, when, then, else and end into
 * brace-style code that declares variables with var, one construct at a time from the front of an
 * input list. Each converter reads the head of lines, removes what it consumed and appends
 * finished text to outLines, so lines works as a queue and outLines as the growing result. Several
 * helpers instead rewrite the head line and push it back to the front of lines, so the caller's
 * next check sees the rewritten text. A shared ScriptVariables set records declared names so each
 * var declaration is emitted once. Methods wrapped in try/catch log and notify their start and
 * end, and log, notify and rethrow any exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using FormConversion.Shared.Contracts;
using FormConversion.Shared.Profiler;
using FormConversion.Shared.ScriptConverter;

namespace FormConversion.Converter.Scripts
{
    /// <summary>
    /// The purpose of this class is to convert a block of code that may refect one statement.
    /// </summary>
    public static partial class BlockConverter
    {
        #region Methods

        #region Public
        /// <summary>
        /// Replaces a whole function block whose first line is a def of federal_tax taking
        /// taxable_income with the prebuilt StaticCode.DefFederalTax text, and returns true only
        /// when that replacement happened. An empty list or a first line that does not match leaves
        /// both lists untouched and returns false.
        /// </summary>
        public static bool Check_DefFederalTax(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool changeApply = false;
            LoggerUtility.LogInfo($"Starting BlockConverter.Check_DefFederalTax()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.Check_DefFederalTax()");
            try
            {
                if (lines.Any())
                {
                    // Anchored at both ends, so the def line may carry only leading and trailing
                    // whitespace besides the signature, e.g. "  def federal_tax(taxable_income)  "
                    // matches.
                    Regex defRegex = new Regex("^(\\s*)(def)(\\s*)(federal_tax)(\\(taxable_income\\))(\\s*)$");
                    string firstLine = lines.First.Value;
                    if (defRegex.IsMatch(firstLine))
                    {
                        LinkedList<string> blockCode = GetBlockCode(lines);

                        // Only the block's line count is used here: that many lines are dropped
                        // from the head of lines. If the count exceeded the remaining lines,
                        // RemoveFirst would throw InvalidOperationException, which the catch below
                        // logs and rethrows.
                        for (int i = 1; i <= blockCode.Count; i++)
                        {
                            lines.RemoveFirst();
                        }

                        char[] separator = new char[] { '\n' };
                        // Each piece of the static text gets its own "\n". If the static text ends
                        // with a newline, the last piece is empty and becomes a lone "\n".
                        string[] outlines = StaticCode.DefFederalTax.Split(separator);

                        foreach (string line in outlines)
                        {
                            outLines.AddLast(line + "\n");
                        }

                        changeApply = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DefFederalTax");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DefFederalTax");
                throw;
            }

            LoggerUtility.LogInfo($"Ending BlockConverter.Check_DefFederalTax()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.Check_DefFederalTax()");
            return changeApply;
        }

        /// <summary>
        /// Same procedure as Check_DefFederalTax, but it matches a def of federal_decimal and emits
        /// StaticCode.DefFederalDecimal. Returns true only when the block was replaced.
        /// </summary>
        public static bool Check_DefFederalDecimal(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool changeApply = false;
            LoggerUtility.LogInfo($"Starting BlockConverter.Check_DefFederalDecimal()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.Check_DefFederalDecimal()");
            try
            {
                if (lines.Any())
                {
                    Regex defRegex = new Regex("^(\\s*)(def)(\\s*)(federal_decimal)(\\(taxable_income\\))(\\s*)$");
                    string firstLine = lines.First.Value;
                    if (defRegex.IsMatch(firstLine))
                    {
                        LinkedList<string> blockCode = GetBlockCode(lines);

                        for (int i = 1; i <= blockCode.Count; i++)
                        {
                            lines.RemoveFirst();
                        }

                        char[] separator = new char[] { '\n' };
                        string[] outlines = StaticCode.DefFederalDecimal.Split(separator);

                        foreach (string line in outlines)
                        {
                            outLines.AddLast(line + "\n");
                        }

                        changeApply = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DefFederalDecimal");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DefFederalDecimal");
                throw;
            }
            LoggerUtility.LogInfo($"Ending BlockConverter.Check_DefFederalDecimal()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.Check_DefFederalDecimal()");
            return changeApply;
        }
        #endregion

        /// <summary>
        /// Match evaluator that turns a match into a to_c call around the text captured by the
        /// Variables group, e.g. a Variables capture of "x, 2" gives ".to_c(x, 2)".
        /// </summary>
        private static string ToCMatchEvaluator(Match match)
        {
            string result = match.Value;
            if (match.Groups["Variables"].Value != null)
            {
                result = ".to_c(" + match.Groups["Variables"].Value + ")";
            }
            else
            {
                result = ".to_c()";
            }
            return result;
        }

        /// <summary>
        /// Rewrites two-number index ranges on box names into substr calls, e.g. "t = box12_3[0,
        /// 5]" becomes "t = box12_3.substr(0,5)". Every occurrence on the line is rewritten; blank
        /// lines and lines without a match are returned unchanged.
        /// </summary>
        private static string Check_BoxSubstr(string line)
        {
            LoggerUtility.LogInfo($"Starting BlockConverter.Check_BoxSubstr()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.Check_BoxSubstr()");
            try
            {
                // Box must be "box", a digit from 1 to 9, any further digits, "_" and digits.
                // Start and End accept digits and hyphens, so negative bounds such as [-3,2] are
                // matched. Whitespace is allowed only around the comma.
                Regex boxSubstrRegex = new Regex("(?<Box>box[1-9][0-9]*_[0-9]+)(\\[)(?<Start>[0-9\\-]+)(\\s*)(,)(\\s*)(?<End>[0-9\\-]+)(\\])");
                if (line.Trim().Length > 0 && boxSubstrRegex.IsMatch(line))
                {
                    line = boxSubstrRegex.Replace(line, SubStrMatchEvaluator);
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_BoxSubstr");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_BoxSubstr");
                throw;
            }

            LoggerUtility.LogInfo($"Ending BlockConverter.Check_BoxSubstr()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.Check_BoxSubstr()");
            return line;
        }

        #region Private
        /// <summary>
        /// Builds "&lt;Box&gt;.substr(&lt;Start&gt;,&lt;End&gt;)" from the named groups. Whitespace
        /// around the comma is dropped because only the group texts are used.
        /// </summary>
        private static string SubStrMatchEvaluator(Match match)
        {
            LoggerUtility.LogInfo($"Starting BlockConverter.SubStrMatchEvaluator()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.SubStrMatchEvaluator()");
            string result;
            try
            {
                result = $"{match.Groups["Box"]}.substr({match.Groups["Start"]},{match.Groups["End"]})";
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.SubStrMatchEvaluator");
                NotificationUtility.NotifyException(ex, "BlockConverter.SubStrMatchEvaluator");
                throw;
            }

            LoggerUtility.LogInfo($"Ending BlockConverter.SubStrMatchEvaluator()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.SubStrMatchEvaluator()");
            return result;
        }

        /// <summary>
        /// Returns true when the count of '[' equals the count of ']' anywhere in the line, e.g.
        /// "a[b[1]]" gives 2 - 2 = 0 and true, while "a[1" gives 1 and false. Only the net count is
        /// checked, so order and quoting are not considered.
        /// </summary>
        private static bool SquareBracketsBalance(string replacedline)
        {
            int balance = 0;
            char[] linechararray = replacedline.ToCharArray();
            foreach (char ch in linechararray)
            {
                if (ch == '[')
                {
                    balance += 1;
                }
                else if (ch == ']')
                {
                    balance -= 1;
                }
            }
            return (balance == 0);
        }

        /// <summary>
        /// Rewrites a whole line of the form "(var =~ /re/ ? a : b)," into "((re).exec(var) ? a :
        /// b),". Lines that do not match the full pattern are returned unchanged.
        /// </summary>
        private static string Check_TernaryRegex(string replacedline)
        {
            LoggerUtility.LogInfo($"Starting BlockConverter.Check_TernaryRegex()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.Check_TernaryRegex()");
            try
            {
                // The pattern is anchored and must start with "(" and end with "),", so any
                // leading indentation prevents a match. TrueValue is greedy, so the true and false
                // parts are split at the last colon before the closing "),".
                Regex ternaryRegex = new Regex("^(\\((?<Variable>.*[^=~])(\\s*)(=~)(\\s*)(?<Regex>/.*/)(\\s*)(\\?)(\\s*)(?<TrueValue>.*)(:)(?<FalseValue>.*)(\\))(,))$");

                if (replacedline.Trim().Length > 0 && ternaryRegex.IsMatch(replacedline))
                {
                    // Because the pattern spans the whole line, replacing the line with one group
                    // reference returns just that group's text. The same trick extracts each of
                    // the four parts below.
                    string regex = ternaryRegex.Replace(replacedline, "${Regex}");
                    regex = SubstituteRegexString(regex);
                    string variable = ternaryRegex.Replace(replacedline, "${Variable}");
                    string trueValue = ternaryRegex.Replace(replacedline, "${TrueValue}");
                    string falseValue = ternaryRegex.Replace(replacedline, "${FalseValue}");

                    // String substitution runs before the $N rewrite, so
                    // Check_ConditionSubstitution sees the already substituted values.
                    trueValue = Check_StringSubstitution(trueValue);
                    falseValue = Check_StringSubstitution(falseValue);

                    // The same exec call text serves as the condition and as the base for any
                    // "($N)" group references found in the two branch values.
                    string execCall = $"({regex}).exec({variable})";

                    trueValue = Check_ConditionSubstitution(trueValue, execCall);
                    falseValue = Check_ConditionSubstitution(falseValue, execCall);
                    replacedline = $"({execCall} ? {trueValue} : {falseValue}),";
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_TernaryRegex");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_TernaryRegex");
                throw;
            }

            LoggerUtility.LogInfo($"Ending BlockConverter.Check_TernaryRegex()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.Check_TernaryRegex()");
            return replacedline;
        }

        /// <summary>
        /// Rewrites a "$N" reference written in parentheses into an index on cond, e.g. value
        /// "fmt($1)" with cond "X" becomes "fmt(X[1])". Values with no "($N)" are returned
        /// unchanged.
        /// </summary>
        private static string Check_ConditionSubstitution(string value, string cond)
        {
            LoggerUtility.LogInfo($"Starting BlockConverter.Check_ConditionSubstitution()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.Check_ConditionSubstitution()");
            try
            {
                // Number matches a single character, a digit or '+', and requires the literal "("
                // and ")" around "$N". With the greedy leading group, the last such reference on
                // the line supplies the number.
                Regex reMatchNumber = new Regex("(.*)(\\()(\\$)(?<Number>[0-9+])(\\))(.*)");
                if (reMatchNumber.IsMatch(value))
                {
                    // The pattern covers the whole value, so replacing it with the group reference
                    // leaves only the captured number text.
                    string num = reMatchNumber.Replace(value, "${Number}");
                    string indexedMatch = $"{cond}[{num}]";

                    // Plain string replacement, so every occurrence of that "$N" text in the value
                    // is rewritten, including ones not inside parentheses.
                    value = value.Replace("$" + num, indexedMatch);
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_ConditionSubstitution");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_ConditionSubstitution");
                throw;
            }

            LoggerUtility.LogInfo($"Ending BlockConverter.Check_ConditionSubstitution()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.Check_ConditionSubstitution()");
            return value;
        }


        /// <summary>
        /// Match evaluator that turns a scan call ending in a regex literal into a global match
        /// call, e.g. "s.scan(/\d+/)" becomes "s.match(/\d+/g)". Matches that do not end with "/)"
        /// are returned unchanged.
        /// </summary>
        private static string ScanReplace(Match match)
        {
            string result = match.Value;
            if (match.Value.EndsWith("/)"))
            {
                result = match.Value.Substring(0, match.Value.Length - 1) + "g)";
                result = result.Replace(".scan", ".match");
            }
            return result;
        }

        /// <summary>
        /// Wraps the matched text in double quotes, e.g. box1_2 becomes "box1_2".
        /// </summary>
        private static string BoxMatchQuoter(Match match)
        {
            return "\"" + match.Value + "\"";
        }

        /// <summary>
        /// Replaces a fixed-length source block with StaticCode.DfValListIndividualCode. A null or
        /// empty list produces no output and consumes nothing.
        /// </summary>
        private static void GenerateDfValListIndividualCode(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames)
        {
            LoggerUtility.LogInfo($"Starting BlockConverter.GenerateDfValListIndividualCode()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.GenerateDfValListIndividualCode()");
            try
            {

                if (lines != null && lines.Any())
                {
                    int counter;
                    // The recognized block is taken to be exactly 94 lines. With fewer lines,
                    // RemoveFirst throws partway through, leaving lines partly consumed before the
                    // catch logs and rethrows.
                    for (counter = 1; counter <= 94; counter++)
                    {
                        lines.RemoveFirst();
                    }

                    // Each helper variable the static code relies on is declared once per
                    // ScriptVariables set. The declarations are appended before the static code,
                    // so they precede it in outLines.
                    if (!variableNames.Contains("tmp"))
                    {
                        variableNames.Add("tmp", true, true);
                        outLines.AddLast("var tmp;\n");
                    }

                    if (!variableNames.Contains("tmpEval"))
                    {
                        variableNames.Add("tmpEval", true, true);
                        outLines.AddLast("var tmpEval;\n");
                    }

                    if (!variableNames.Contains("addr"))
                    {
                        variableNames.Add("addr", true, true);
                        outLines.AddLast("var addr;\n");
                    }

                    if (!variableNames.Contains("city"))
                    {
                        variableNames.Add("city", true, true);
                        outLines.AddLast("var city;\n");
                    }

                    if (!variableNames.Contains("state"))
                    {
                        variableNames.Add("state", true, true);
                        outLines.AddLast("var state;\n");
                    }

                    if (!variableNames.Contains("zip"))
                    {
                        variableNames.Add("zip", true, true);
                        outLines.AddLast("var zip;\n");
                    }

                    if (!variableNames.Contains("fein"))
                    {
                        variableNames.Add("fein", true, true);
                        outLines.AddLast("var fein;\n");
                    }

                    if (!variableNames.Contains("ssn"))
                    {
                        variableNames.Add("ssn", true, true);
                        outLines.AddLast("var ssn;\n");
                    }

                    char[] separator = new char[] { '\n' };
                    string[] outlines = StaticCode.DfValListIndividualCode.Split(separator);

                    foreach (string line in outlines)
                    {
                        outLines.AddLast(line + "\n");
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.GenerateDfValListIndividualCode");
                NotificationUtility.NotifyException(ex, "BlockConverter.GenerateDfValListIndividualCode");
                throw;
            }

            LoggerUtility.LogInfo($"Ending BlockConverter.GenerateDfValListIndividualCode()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.GenerateDfValListIndividualCode()");
        }

        /// <summary>
        /// Same procedure as GenerateDfValListIndividualCode for a 63-line block. It declares
        /// acct_id, tmp and tmpEval when they are missing, then emits
        /// StaticCode.DfValListEntityCode.
        /// </summary>
        private static void GenerateDfValListEntityCode(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames)
        {
            LoggerUtility.LogInfo($"Starting BlockConverter.GenerateDfValListEntityCode()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.GenerateDfValListEntityCode()");
            try
            {

                if (lines != null && lines.Any())
                {
                    int counter;
                    for (counter = 1; counter <= 63; counter++)
                    {
                        lines.RemoveFirst();
                    }

                    if (!variableNames.Contains("acct_id"))
                    {
                        variableNames.Add("acct_id", true, true);
                        outLines.AddLast("var acct_id;\n");
                    }

                    if (!variableNames.Contains("tmp"))
                    {
                        variableNames.Add("tmp", true, true);
                        outLines.AddLast("var tmp;\n");
                    }

                    if (!variableNames.Contains("tmpEval"))
                    {
                        variableNames.Add("tmpEval", true, true);
                        outLines.AddLast("var tmpEval;\n");
                    }

                    char[] separator = new char[] { '\n' };
                    string[] outlines = StaticCode.DfValListEntityCode.Split(separator);

                    foreach (string line in outlines)
                    {
                        outLines.AddLast(line + "\n");
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.GenerateDfValListEntityCode");
                NotificationUtility.NotifyException(ex, "BlockConverter.GenerateDfValListEntityCode");
                throw;
            }

            LoggerUtility.LogInfo($"Ending BlockConverter.GenerateDfValListEntityCode()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.GenerateDfValListEntityCode()");
        }

        /// <summary>
        /// Same procedure for the preparer block, declaring only tmpEval before emitting
        /// StaticCode.DfValListPreparerCode.
        /// </summary>
        private static void GenerateDfValListPreparerCode(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames)
        {
            LoggerUtility.LogInfo($"Starting BlockConverter.GenerateDfValListPreparerCode()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.GenerateDfValListPreparerCode()");
            try
            {

                if (lines != null && lines.Any())
                {
                    int counter;
                    // The counter runs from 1 to 58, so 58 lines are removed here.
                    for (counter = 1; counter < 59; counter++)
                    {
                        lines.RemoveFirst();
                    }

                    if (!variableNames.Contains("tmpEval"))
                    {
                        variableNames.Add("tmpEval", true, true);
                        outLines.AddLast("var tmpEval;\n");
                    }

                    char[] separator = new char[] { '\n' };
                    string[] outlines = StaticCode.DfValListPreparerCode.Split(separator);

                    foreach (string line in outlines)
                    {
                        outLines.AddLast(line + "\n");
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.GenerateDfValListPreparerCode");
                NotificationUtility.NotifyException(ex, "BlockConverter.GenerateDfValListPreparerCode");
                throw;
            }

            LoggerUtility.LogInfo($"Ending BlockConverter.GenerateDfValListPreparerCode()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.GenerateDfValListPreparerCode()");
        }

        /// <summary>
        /// Turns a line that continues an assignment with an operator into a full statement on
        /// assignVar. For example, with assignVar "tot" and a line whose Operator is "+" and Value
        /// is "5", it emits "tot = tot + 5;". Text outside the regex match stays in place, and no
        /// newline is appended.
        /// </summary>
        private static string Convert_RegEndOperator(LinkedList<string> lines, LinkedList<string> outLines, Regex regEndOperator, string line, string assignVar)
        {
            lines.RemoveFirst();
            string combineline = $"{assignVar} = {assignVar} " + regEndOperator.Replace(line, "${Operator} ${Value};");
            // A bare to_f at the end of the statement becomes a call, e.g. "x.to_f;" becomes
            // "x.to_f();".
            combineline = combineline.Replace("to_f;", "to_f();");
            outLines.AddLast(combineline);
            return combineline;
        }

        /// <summary>
        /// Emits "v = v.substring(start,end);" from the StartIndex and EndIndex groups, without a
        /// trailing newline. Both groups are read before the head line is removed, though the
        /// method uses only the line argument.
        /// </summary>
        private static string Convert_RegEndSubstring(LinkedList<string> lines, LinkedList<string> outLines, Regex regEndSubstring, string line, string assignVar)
        {
            string combineline;
            string startIndex = regEndSubstring.Replace(line, "${StartIndex}");
            string endIndex = regEndSubstring.Replace(line, "${EndIndex}");
            lines.RemoveFirst();
            combineline = $"{assignVar} = {assignVar}.substring({startIndex},{endIndex});";
            outLines.AddLast(combineline);
            return combineline;
        }

        /// <summary>
        /// Emits "v = v.&lt;Extra&gt;;" followed by a newline, applying the captured method tail to
        /// assignVar.
        /// </summary>
        private static string Convert_RegEndAlt(LinkedList<string> lines, LinkedList<string> outLines, Regex regEndAlt, string line, string assignVar)
        {
            string combineline;
            string extra = regEndAlt.Replace(line, "${Extra}");
            lines.RemoveFirst();
            combineline = $"{assignVar} = {assignVar}.{extra};\n";
            outLines.AddLast(combineline);
            return combineline;
        }

        /// <summary>
        /// Emits the else branch of a case assignment. When openBraceFlag shows that an earlier
        /// when branch left its brace open, it closes that brace first with "} else" and clears the
        /// flag for the caller through ref.
        /// </summary>
        private static string Convert_RegElse(LinkedList<string> lines, LinkedList<string> outLines, Regex regElse, string line, string assignVar, ref bool openBraceFlag)
        {
            string combineline;
            string tmpstr;
            if (openBraceFlag)
            {
                // The doubled braces make ${Value} reach Regex.Replace literally, where it is read
                // as a reference to the Value group.
                tmpstr = $"\t}} else {{ {assignVar} = ${{Value}}; }}\n";
                openBraceFlag = false;
            }
            else
            {
                tmpstr = $"\telse {{ {assignVar} = ${{Value}}; }}\n";
            }
            combineline = regElse.Replace(line, tmpstr);
            outLines.AddLast(combineline);
            lines.RemoveFirst();
            return combineline;
        }

        /// <summary>
        /// Emits an open-ended branch header "&lt;keyword&gt; (&lt;Condition&gt;) {" that leaves
        /// its brace open. The keyword comes from ifelseif. This method does not set any flag, so
        /// the caller must record that a brace is open.
        /// </summary>
        private static string Convert_RegWhen(LinkedList<string> lines, LinkedList<string> outLines, Regex regWhen, string line, string ifelseif)
        {
            string combineline;
            string tmpstr = $"\t{ifelseif} (${{Condition}}) {{\n";
            combineline = regWhen.Replace(line, tmpstr);
            outLines.AddLast(combineline);
            lines.RemoveFirst();
            return combineline;
        }

        /// <summary>
        /// Emits a complete one-line branch that assigns Value to assignVar and closes its own
        /// brace.
        /// </summary>
        private static string Convert_RegWhenColon(LinkedList<string> lines, LinkedList<string> outLines, Regex regWhenColon, string line, string assignVar, string ifelseif)
        {
            string combineline;
            string tmpstr = $"\t{ifelseif} (${{Condition}}) {{ {assignVar} = ${{Value}}; }}\n";
            combineline = regWhenColon.Replace(line, tmpstr);
            outLines.AddLast(combineline);
            lines.RemoveFirst();
            return combineline;
        }

        /// <summary>
        /// Produces the same one-line branch as Convert_RegWhenColon but returns the text through
        /// newline. It sets openBraceFlag to false because the braces are already closed on this
        /// line.
        /// </summary>
        private static void Convert_RegWhenThen(LinkedList<string> lines, LinkedList<string> outLines, Regex regWhenThen, string line, string assignVar, out bool openBraceFlag, out string newline, string ifelseif)
        {
            string tmpstr = $"\t{ifelseif} (${{Condition}}) {{ {assignVar} = ${{Value}}; }}\n";
            newline = regWhenThen.Replace(line, tmpstr);
            outLines.AddLast(newline);
            lines.RemoveFirst();
            openBraceFlag = false;
        }



        /// <summary>
        /// Finds the variable a case statement assigns to, declares it once with var, and always
        /// consumes the head line. It returns an empty string when caseNoAssignReg matches or when
        /// neither assigning pattern matches, and then nothing is declared.
        /// </summary>
        private static string Convert_CaseReg(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames, Regex caseReg, Regex caseAltReg, Regex caseNoAssignReg, string line)
        {

            string condvar = string.Empty;
            // The non-assigning form is tested first, so a line matching it never yields a
            // variable even if caseReg would also match.
            Match caseNoAssignMatch = caseNoAssignReg.Match(line);
            if (!caseNoAssignMatch.Success)
            {
                Match caseMatch = caseReg.Match(line);
                if (caseMatch.Success)
                {
                    condvar = caseReg.Replace(line, "${Variable}").Trim();
                }
                else
                {
                    Match caseAltMatch = caseAltReg.Match(line);
                    if (caseAltMatch.Success)
                    {
                        condvar = caseAltReg.Replace(line, "${Variable}").Trim();
                    }
                }
            }

            if (condvar.Length > 0)
            {
                if (!variableNames.Contains(condvar))
                {
                    variableNames.Add(condvar, true, true);
                    outLines.AddLast($"var {condvar};\n");
                }
            }

            lines.RemoveFirst();
            return condvar;
        }

        /// <summary>
        /// Handles a case that tests a value by storing that value in a variable literally named
        /// condvar. It then replaces the head with "condvar = case" so the following pass treats
        /// the block as a case assigning to condvar, and it returns that new head line.
        /// </summary>
        private static string Convert_CaseCondReg(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames, Regex caseCondReg, Regex caseVarReg, string line)
        {
            string condition;
            // When caseCondReg fails, caseVarReg supplies the Variable group. If caseVarReg also
            // fails, Replace returns the line unchanged and the whole trimmed line is used.
            condition = caseCondReg.Match(line).Success ? caseCondReg.Replace(line, "${Condition}").Trim() : caseVarReg.Replace(line, "${Variable}").Trim();

            string linecombine;
            // The first use declares condvar with var, and later uses only reassign it.
            if (!variableNames.Contains("condvar"))
            {
                linecombine = $"var condvar = {condition};\n";
                variableNames.Add("condvar", true, true);
            }
            else
            {
                linecombine = $"condvar = {condition};\n";
            }

            lines.RemoveFirst();
            lines.AddFirst("condvar = case\n");
            outLines.AddLast(linecombine);
            line = lines.First.Value;
            return line;
        }

        /// <summary>
        /// Returns true when some occurrence of substring has an odd number of quote characters
        /// before it and an odd number after it, i.e. it sits between quotes. For example, in x =
        /// "a or b", the substring "or" has one quote before and one after. Single and double
        /// quotes are counted together, and escapes are not recognized.
        /// </summary>
        private static bool StringInString(string line, string substring)
        {
            bool found = false;
            bool done = false;
            int pos = 0;

            while (!done)
            {
                pos = line.IndexOf(substring, pos);
                if (pos >= 0)
                {
                    int quotes = 0;
                    int restquotes = 0;
                    for (int i = 0; i < pos; i++)
                    {
                        if ((line[i] == '\"') || (line[i] == '\''))
                        {
                            quotes++;
                        }
                    }

                    for (int i = pos + substring.Length; i < line.Length; i++)
                    {
                        if ((line[i] == '\"') || (line[i] == '\''))
                        {
                            restquotes++;
                        }
                    }

                    if (((quotes % 2) == 1) && ((restquotes % 2) == 1))
                    {
                        found = true;
                    }
                    // Searching resumes after the current occurrence, so overlapping occurrences
                    // are skipped.
                    pos += substring.Length;
                }
                else
                {
                    done = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Consumes the head line and emits it with "end" rewritten to "}" and a newline added. The
        /// return value has no newline.
        /// </summary>
        private static string End_Replace(LinkedList<string> lines, LinkedList<string> outLines, string line)
        {
            lines.RemoveFirst();

            line = line.Replace("end", "}");
            outLines.AddLast(line + "\n");
            return line;
        }

        /// <summary>
        /// Handles an else with a statement on the same line: it closes the previous branch, opens
        /// the else block and emits the Statement group on its own line after AddSemiColon.
        /// </summary>
        private static void Else2_Replace(LinkedList<string> lines, LinkedList<string> outLines, Regex elseReg2, string line)
        {
            lines.RemoveFirst();

            outLines.AddLast("} else {\n");

            string stringstatement = elseReg2.Match(line).Groups["Statement"].Value;

            outLines.AddLast(AddSemiColon(stringstatement) + "\n");
        }

        /// <summary>
        /// Closes the previous branch and opens an else block; the consumed line's content is not
        /// used.
        /// </summary>
        private static void Else_Replace(LinkedList<string> lines, LinkedList<string> outLines)
        {
            lines.RemoveFirst();

            outLines.AddLast("} else {\n");
        }

        /// <summary>
        /// Joins the head line with the next line, trimmed and separated by a space, and puts the
        /// joined text back at the head for another pass. Nothing is written to outLines. It needs
        /// at least two lines, because lines.First is read after the first removal.
        /// </summary>
        private static string ElseIf2_Replace(LinkedList<string> lines, string line)
        {
            lines.RemoveFirst();

            line = line + " " + lines.First.Value.Trim();

            lines.RemoveFirst();
            lines.AddFirst(line);

            return line;
        }

        /// <summary>
        /// Emits "} else if (&lt;Condition&gt;) {", closing the previous branch, and AddSemiColon
        /// is applied to the replacement template before it is used. The and/or rewrites act on the
        /// whole emitted line and only on all-lowercase or all-uppercase words surrounded by
        /// spaces, so "Or" is kept.
        /// </summary>
        private static void ElseIf_Replace(LinkedList<string> lines, LinkedList<string> outLines, Regex elseIfReg, string line)
        {
            lines.RemoveFirst();

            string stringelseif = elseIfReg.Replace(line, AddSemiColon("} else if (${Condition}) {"));
            stringelseif = stringelseif.Replace(" or ", " || ");
            stringelseif = stringelseif.Replace(" and ", " && ");

            stringelseif = stringelseif.Replace(" OR ", " || ");
            stringelseif = stringelseif.Replace(" AND ", " && ");
            outLines.AddLast(stringelseif + "\n");
        }

        /// <summary>
        /// Like ElseIf_Replace, but it also emits the Statement group from the same line as the
        /// first line of the new branch.
        /// </summary>
        private static void ElseIfThen_Replace(LinkedList<string> lines, LinkedList<string> outLines, Regex elseIfThenReg, string line)
        {
            lines.RemoveFirst();

            string stringelseif = elseIfThenReg.Replace(line, AddSemiColon("} else if (${Condition}) {"));
            stringelseif = stringelseif.Replace(" or ", " || ");
            stringelseif = stringelseif.Replace(" and ", " && ");

            stringelseif = stringelseif.Replace(" OR ", " || ");
            stringelseif = stringelseif.Replace(" AND ", " && ");
            outLines.AddLast(stringelseif + "\n");
            string statement = elseIfThenReg.Match(line).Groups["Statement"].Value;
            outLines.AddLast(AddSemiColon(statement) + "\n");
        }

        /// <summary>
        /// Colon form of ElseIfThen_Replace: the condition header is emitted first, then the
        /// Statement group with AddSemiColon.
        /// </summary>
        private static void ElseIfDots_Replace(LinkedList<string> lines, LinkedList<string> outLines, Regex elseIfDotsReg, string line)
        {
            lines.RemoveFirst();

            string stringelseif = elseIfDotsReg.Replace(line, AddSemiColon("} else if (${Condition}) {"));
            stringelseif = stringelseif.Replace(" or ", " || ");
            stringelseif = stringelseif.Replace(" and ", " && ");

            stringelseif = stringelseif.Replace(" OR ", " || ");
            stringelseif = stringelseif.Replace(" AND ", " && ");
            outLines.AddLast(stringelseif + "\n");
            string statement = elseIfDotsReg.Match(line).Groups["Statement"].Value;
            outLines.AddLast(AddSemiColon(statement) + "\n");
        }

        /// <summary>
        /// Rewrites "$1" to "$9" references through RegexMatchEvaluator and puts the rewritten line
        /// back at the head. Only one digit is matched, so "$0" is left alone and "$12" is read as
        /// "$1" followed by "2". A line with no such reference leaves lines untouched.
        /// </summary>
        private static string MatchIndex_Test(LinkedList<string> lines, string line)
        {
            Regex matchRegex = new Regex(@"(\$(?<MatchIndex>[1-9]))");
            if (matchRegex.Match(line).Success)
            {
                line = matchRegex.Replace(line, RegexMatchEvaluator);
                lines.RemoveFirst();
                lines.AddFirst(line);
            }

            return line;
        }

        /// <summary>
        /// Runs a fixed chain of line rewrites over lines. Each check sees the result of the ones
        /// before it, so reordering the calls can change the output. Only the assignment and
        /// ternary-regex checks also receive outLines and variableNames, and only Check_ThenCurLine
        /// receives numericFields.
        /// </summary>
        private static void StaticChecks(LinkedList<string> lines, LinkedList<string> outLines, FieldEntry[] numericFields, ScriptVariables variableNames)
        {
            Check_Unless(lines);
            Check_AssignmentLine(lines, outLines, variableNames);
            Check_AssignValueIfLine(lines);
            Check_LogicalOperatorsLine(lines);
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
            Check_StripLine(lines);
            Check_IncludeLine(lines);
            Check_ToFLine(lines);
            Check_ToILine(lines);
            Check_DeleteLine(lines);
            Check_ArrayIndexesLine(lines);
            Check_UpcaseLine(lines);
            Check_NotEmptyCall(lines);
            Check_CountNotEmptyBoxesCall(lines);
            Check_NameBlockCall(lines);
            Check_LobNontaxAmountCall(lines);
            Check_HashLine(lines);
            Check_AssignTernaryRegexLine(lines, outLines, variableNames);
            Check_AppendLine(lines);
        }

        /// <summary>
        /// Applies text-level operator and method rewrites, then parenthesizes everything after the
        /// first space. For example, "if a and b" becomes "if a &amp;&amp; b", spacepos is 2, and
        /// the result is "if (a &amp;&amp; b)".
        /// </summary>
        private static string Substitutions(string line)
        {
            line = line.Replace(" or ", " || ");
            line = line.Replace(" and ", " && ");

            line = line.Replace(" OR ", " || ");
            line = line.Replace(" AND ", " && ");

            line = line.Replace(".strip", ".trim()");
            line = line.Replace(".to_i)", ".to_i())");
            line = line.Replace("if(", "if (");

            // The position is taken on the trimmed text and inserted into the trimmed text, so
            // leading indentation is dropped. A line without a space is returned untrimmed.
            int spacepos = line.Trim().IndexOf(' ');
            if (spacepos >= 0)
            {
                line = line.Trim().Insert(spacepos + 1, "(");
                line = line.Trim() + ")";
            }

            return line;
        }

        /// <summary>
        /// Splits a one-line "if ... then ..." into separate lines at the head of lines so the
        /// ordinary if handling can process them. It needs a non-empty list, since
        /// lines.First.Value is read directly.
        /// </summary>
        private static void IfThen_Test(LinkedList<string> lines)
        {
            Regex ifRegex = new Regex(@"^\s*(?<If>if)\s*(?<Condition>[\(]?.*[\)]?)(\s)+(then)(\s)+(?<Statement>.*)$");
            // The balancing groups require a condition that starts with "(" and has matched
            // parentheses. This pattern is tried first because ifRegex would also match such a
            // line and keep the trailing end inside its statement.
            Regex ifMultiLineRegex = new Regex(@"^\s*(?<If>if)\s*(?<Condition>[\(](?:[^()]|(?<open>\()|(?<-open>\)))*(?(open)(?!))[\)]?)(\s)+(then)(\s)+(?<Statement>.*)(\s*)(end)(\s*)$");

            string line = lines.First.Value;

            if (ifMultiLineRegex.IsMatch(line))
            {
                string ifCondition = ifMultiLineRegex.Replace(line, "${Condition}");
                string ifMlStatement = ifMultiLineRegex.Replace(line, "${Statement}");
                lines.RemoveFirst();
                // AddFirst puts each line in front of the previous one, so they are added in
                // reverse. For example, "if (a > 1) then x = 2 end" leaves "if ((a > 1))", "\tx =
                // 2 " and "end" at the head.
                lines.AddFirst("end");
                lines.AddFirst(String.Format("\t{0}", ifMlStatement));
                lines.AddFirst(String.Format("if ({0})", ifCondition));
            }
            else if (ifRegex.Match(line).Success)
            {
                string ifCondition = ifRegex.Replace(line, "${Condition}");
                string ifStatement = ifRegex.Replace(line, "${Statement}");
                lines.RemoveFirst();
                lines.AddFirst(String.Format("\t{0}", ifStatement));
                lines.AddFirst(String.Format("if ({0})", ifCondition));
            }
        }

        /// <summary>
        /// Splits "if (cond): statement" into "if (cond)" and a tab-indented statement line at the
        /// head of lines, e.g. "if (x &gt; 0): y = 1" gives "if (x &gt; 0)" and "\ty = 1". Lines
        /// that do not match are left in place, and the list must not be empty.
        /// </summary>
        private static void IfDots_Test(LinkedList<string> lines)
        {
            Regex ifDotsRegex = new Regex(@"^\s*if\s*\(\s*(?<Condition>.*)\s*\)\s*:\s*(?<Statement>.+)\s*$");

            string line = lines.First.Value;

            if (ifDotsRegex.Match(line).Success)
            {
                string ifCondition = ifDotsRegex.Replace(line, "${Condition}");
                string ifStatement = ifDotsRegex.Replace(line, "${Statement}");
                lines.RemoveFirst();
                lines.AddFirst(String.Format("\t{0}", ifStatement));
                lines.AddFirst(String.Format("if ({0})", ifCondition));
            }
        }
        #endregion
        #endregion
    }
}
