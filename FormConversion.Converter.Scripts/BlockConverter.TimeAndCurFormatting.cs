using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using FormConversion.Shared.Contracts;

namespace FormConversion.Converter.Scripts
{
    public static partial class BlockConverter
    {
        /// <summary>
        /// SF does not like calling a Time.blah() method without using an instance ... so encapsulate it
        /// </summary>
        /// <param name="lines"></param>
        public static void Check_TimeCall(ref LinkedList<string> lines)
        {
            const string methodName = "BlockConverter.Check_TimeCall";

            LoggerUtility.LogInfo("Starting " + methodName + "()");
            NotificationUtility.NotifyInfo("Starting " + methodName + "()");

            try
            {
                if (lines != null)
                {
                    LinkedList<string> newLines = new LinkedList<string>();
                    foreach (string line in lines)
                    {
                        string newLine = line;
                        // Find any Time.NOW
                        if ((line.Contains("Time.now") || line.Contains("Time.gm") || line.Contains("Time.mktime")) && !new Regex("^(?<Hash>[\\s]*[#])").Match(line).Success)
                        {
                            // Replace just that call
                            const string timeOld = "Time";
                            const string timeNew = "SFForms.Utilities.Time";
                            // Only a "Time" that starts the call and is not already qualified is
                            // swapped; other names on the line are left as they are.
                            newLine = Regex.Replace(line, @"(?<![\w.])" + timeOld + @"(?=\.(now|gm|mktime))", timeNew);
                        }
                        // Add the line back to our new lines
                        newLines.AddLast(newLine);
                    }
                    // overwrite the lines with the new lines
                    lines = newLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, methodName);
                NotificationUtility.NotifyException(ex, methodName);

                // The bare throw rethrows after logging and keeps the original stack trace. The
                // caller's list reference has not been replaced at this point.
                throw;
            }

            LoggerUtility.LogInfo("Ending " + methodName + "()");
            NotificationUtility.NotifyInfo("Ending " + methodName + "()");

            return;
        }

        /// <summary>
        /// SF does not like calling a Time.blah() method without using an instance ... so encapsulate it
        /// </summary>
        /// <param name="lines"></param>
        public static void Check_TimeCallPlusMinusSeconds(ref LinkedList<string> lines)
        {
            const string methodName = "BlockConverter.Check_TimeCallPlusMinusSeconds";

            LoggerUtility.LogInfo("Starting " + methodName + "()");
            NotificationUtility.NotifyInfo("Starting " + methodName + "()");

            try
            {
                if (lines != null)
                {
                    // Matches a Time.gm(...) or Time.mktime(...) call followed by "+ N" or "- N"
                    // with whole-number N. The greedy ".*" runs to the last ")" that is still
                    // followed by the sign and digits.
                    Regex re = new Regex(@"Time\.(gm|mktime)\(.*\)\s*(\+|-)\s*[0-9]+");

                    LinkedList<string> newLines = new LinkedList<string>();
                    foreach (string line in lines)
                    {
                        string newLine = line;
                        // Find any Time.gm() etc.
                        if (re.Match(line).Success)
                        {
                            // find the start of the regex match
                            string matchedText = re.Match(line).Value;
                            // The regex value is searched for again with IndexOf. The scan
                            // therefore starts at the first place that exact text appears on the
                            // line, which is the start of the "Time." call.
                            int matchStartIndex = line.IndexOf(matchedText, StringComparison.Ordinal);

                            // loop within match collection to find the end of the brackets context
                            int bracketDepth = 0;
                            bool inBracket = false;
                            int finalIndex = 0;
                            // Walks forward from "Time." and counts bracket depth. It stops on the
                            // ")" that brings the depth back to zero after the first "(". For
                            // nested calls such as Time.gm(a(b),c), this is the outer closing
                            // bracket, not the first ")".
                            for (int i = matchStartIndex; i < line.Length; i++)
                            {
                                char c = line[i];
                                // If the brackets never balance, finalIndex is left on the last
                                // character of the line. The split below then puts only that
                                // character into secondHalf.
                                finalIndex = i;
                                if (c.Equals('('))
                                {
                                    inBracket = true;
                                    bracketDepth++;
                                }
                                else if (c.Equals(')'))
                                {
                                    bracketDepth--;
                                }
                                // Remove the last )
                                if (inBracket && bracketDepth == 0) { break; }
                            }

                            // Split the first and second part
                            string firstHalf = line.Remove(finalIndex);
                            // secondHalf starts with the closing ")". For "t = Time.gm(2020,1,1) +
                            // 60", firstHalf is "t = Time.gm(2020,1,1" and secondHalf is ") + 60".
                            string secondHalf = line.Substring(finalIndex);

                            // Replace contents in secondHalf if ") + number"
                            Regex re2 = new Regex(@"^\)\s*(?<Symbol>(\+|-))\s*(?<Value>[0-9]+)");
                            // Only rewrites when the closing bracket is directly followed by the
                            // sign and digits. Otherwise the line is kept unchanged.
                            if (re2.Match(secondHalf).Success)
                            {
                                Match lastmatch = re2.Match(secondHalf);
                                // A "+" becomes an unsigned value and a "-" keeps its sign. So ")
                                // - 60" becomes ").set('second',-60)" and ") + 60" becomes
                                // ").set('second',60)".
                                string timeScalarSymbol = lastmatch.Groups["Symbol"].Value.Equals("+") ? string.Empty : "-";
                                string timeScalarValue = lastmatch.Groups["Value"].Value;

                                // The regex is anchored to the start of secondHalf, so only the
                                // scalar right after the call is turned into a setter. Anything
                                // after the digits is kept as it was.
                                secondHalf = re2.Replace(secondHalf, string.Format(").set('second',{0}{1})", timeScalarSymbol, timeScalarValue));

                                // Recombined things
                                newLine = firstHalf + secondHalf;
                            }
                        }
                        // Add the line back to our new lines
                        newLines.AddLast(newLine);
                    }
                    // overwrite the lines with the new lines
                    lines = newLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, methodName);
                NotificationUtility.NotifyException(ex, methodName);

                throw;
            }

            LoggerUtility.LogInfo("Ending " + methodName + "()");
            NotificationUtility.NotifyInfo("Ending " + methodName + "()");

            return;
        }

        /// <summary>
        /// prawnPDF does not like : "  n1 = "#{Answers[0,52]} #{Answers[1,52]}" if true ... known bug in converter
        /// </summary>
        /// <param name="lines"></param>
        public static void Check_HashAssignmentEndingWithIf(ref LinkedList<string> lines)
        {
            const string methodName = "BlockConverter.Check_HashAssignmentEndingWithIf";

            LoggerUtility.LogInfo("Starting " + methodName + "()");
            NotificationUtility.NotifyInfo("Starting " + methodName + "()");

            try
            {
                if (lines != null)
                {
                    // Applies only when the whole right-hand side is a quoted run of #{name[d,d]}
                    // items with single-digit indices, followed by "if (cond)". The condition may
                    // not contain nested brackets.
                    Regex re = new Regex(@"(?<Variable>[a-zA-Z0-9_]+\.*[a-zA-Z_]*)\s*=\s*(?<Content>""\s*(#{[a-zA-Z0-9_]+\[[0-9],[0-9]\]}\s*)+"")\s*if\s*\((?<Condition>[^()]+)\)");
                    LinkedList<string> newLines = new LinkedList<string>();
                    foreach (string line in lines)
                    {
                        string newLine = line;
                        Match matchIf = re.Match(line);
                        if (matchIf.Success)
                        {
                            // Replace the re.Match with match.groups[?]
                            string variable = matchIf.Groups["Variable"].Captures[0].Value;
                            string interpolatedString = matchIf.Groups["Content"].Captures[0].Value;
                            string condition = matchIf.Groups["Condition"].Captures[0].Value;

                            // Replace the line with a new one 
                            newLine = string.Format("{0} = ({1}) ? {2} : null", variable, condition, interpolatedString);
                        }
                        // Save it
                        newLines.AddLast(newLine);
                    }
                    lines = newLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, methodName);
                NotificationUtility.NotifyException(ex, methodName);

                throw;
            }

            LoggerUtility.LogInfo("Ending " + methodName + "()");
            NotificationUtility.NotifyInfo("Ending " + methodName + "()");

            return;
        }

        /// <summary>
        /// Replace any instances of $VAR.abs with $VAR.abs()
        ///  ie. "    retakeFromCommunityBankChecked = (previousCommunity.abs > 1000) ? 1 : 0" => " + (previousCommunity.abs() > 1000) ? 1 : 0"
        /// </summary>
        /// <param name="lines"></param>
        public static void Check_AbsLine(ref LinkedList<string> lines)
        {
            const string methodName = "BlockConverter.Check_AbsLine";

            LoggerUtility.LogInfo("Starting " + methodName + "()");
            NotificationUtility.NotifyInfo("Starting " + methodName + "()");

            try
            {
                if (lines != null)
                {
                    const string checkForString = ".abs";
                    LinkedList<string> newLines = new LinkedList<string>();
                    foreach (string line in lines)
                    {
                        // Check that this is a particular case
                        string newLine = line;
                        if (line.Contains(checkForString))
                        {
                            // replace instances of .abs with .abs()
                            const string replacementString = ".abs()";
                            // Each ".abs" that is not already called and is not part of a longer
                            // name gets the brackets added.
                            newLine = Regex.Replace(line, Regex.Escape(checkForString) + @"(?![\w(])", replacementString);
                        }

                        // Save it
                        newLines.AddLast(newLine);
                    }
                    lines = newLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, methodName);
                NotificationUtility.NotifyException(ex, methodName);

                throw;
            }

            LoggerUtility.LogInfo("Ending " + methodName + "()");
            NotificationUtility.NotifyInfo("Ending " + methodName + "()");

            return;
        }

        /// <summary>
        /// '$CUR' has custom cents logic that is insufficated in a string.fixedString call ... remove that behaviour and add a precision term
        /// ie. "section2_p51612237_1 && $CUR % 50" => "section2_p51612237_1 && (50).fixedString(precision)"
        /// ie. "pyramid.findByTFN($CUR % 350021749)"    => "pyramid.findByTFN((350021749).fixedString(precision))"
        /// </summary>
        /// <param name="lines"></param>
        public static void Check_CurFixedValueLine(ref LinkedList<string> lines)
        {
            const string methodName = "BlockConverter.Check_CurFixedValueLine";

            LoggerUtility.LogInfo("Starting " + methodName + "()");
            NotificationUtility.NotifyInfo("Starting " + methodName + "()");

            try
            {
                if (lines != null)
                {
                    // eg [ $CUR % 50 ] => [ (50).fixedString(precision) ]
                    Regex isValue = new Regex(@"^(?<Pre>.*)(?<CUR>\$CUR\s+%\s+)(?<Number>[0-9]+(\.)?[0-9]*)(\s)*(?<Post>.*)$");
                    LinkedList<string> newLines = new LinkedList<string>();

                    foreach (string line in lines)
                    {
                        string newLine = line;
                        // respond to the above case of a fixed value
                        if (isValue.Match(line).Success)
                        {
                            newLine = isValue.Replace(line, "${Pre}(${Number}).fixedString(precision)${Post}");
                            // For example, "$CUR % 50 if ok" would otherwise become
                            // "(50).fixedString(precision)if ok".
                            newLine = newLine.Replace(")if", ") if");
                        }
                        // append the new lines
                        newLines.AddLast(newLine);
                    }

                    // store the new lines
                    lines = newLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, methodName);
                NotificationUtility.NotifyException(ex, methodName);

                throw;
            }

            LoggerUtility.LogInfo("Ending " + methodName + "()");
            NotificationUtility.NotifyInfo("Ending " + methodName + "()");

            return;
        }

        /// <summary>
        /// SF Primatives do not have an .eql?(something) call ... respond to ".eql? (\w)+" 
        /// ie. ".eql? 10.00" => " == 10.00"
        /// </summary>
        /// <param name="lines"></param>
        public static void Check_EqlMethod(ref LinkedList<string> lines)
        {
            const string methodName = "BlockConverter.Check_EqlMethod";

            LoggerUtility.LogInfo("Starting " + methodName + "()");
            NotificationUtility.NotifyInfo("Starting " + methodName + "()");

            try
            {
                const string eqlString = ".eql?";
                LinkedList<string> newLines = new LinkedList<string>();

                foreach (string line in lines)
                {
                    string newLine = line;
                    if (line.Contains(eqlString))
                    {
                        // We should now replace and keep the rest of the line
                        const string equalCheckString = " == ";
                        // The surrounding spaces are added whatever spacing was there before.
                        // "x.eql? 10.00" becomes "x ==  10.00", which has two spaces before the
                        // value.
                        newLine = line.Replace(eqlString, equalCheckString);
                    }
                    // append the new lines
                    newLines.AddLast(newLine);
                }

                // store the new lines
                lines = newLines;
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, methodName);
                NotificationUtility.NotifyException(ex, methodName);

                throw;
            }

            LoggerUtility.LogInfo("Ending " + methodName + "()");
            NotificationUtility.NotifyInfo("Ending " + methodName + "()");

            return;
        }

        /// <summary>
        /// '$CUR' has no 'true zero' - make $CUR % 0.00/0.0/0 true zero and support precision change
        ///  ie. "if ($BUDGETFOD % 50) === $CUR % 0.0" => "if ($BUDGETFOD % 50) === (0).fixedString(precision) " 
        /// </summary>
        /// <param name="lines"></param>
        public static void Check_CurZeroLine(ref LinkedList<string> lines)
        {
            const string methodName = "BlockConverter.Check_CurZeroLine";

            LoggerUtility.LogInfo("Starting " + methodName + "()");
            NotificationUtility.NotifyInfo("Starting " + methodName + "()");

            try
            {
                if (lines != null)
                {
                    LinkedList<string> newLines = new LinkedList<string>();

                    // simply match ($CUR % 0) cases and replace without matching one group
                    const string matchStringOneDecimal = "$CUR % 0.0";
                    const string matchStringTwoDecimals = "$CUR % 0.00";
                    const string matchStringNoDecimals = "$CUR % 0 ";

                    foreach (string line in lines)
                    {
                        string newLine = line;
                        // respond to the above case of zero

                        if (line.Contains(matchStringOneDecimal) || line.Contains(matchStringTwoDecimals) || line.Contains(matchStringNoDecimals))
                        {
                            // Each replacement below starts again from the original line, not from
                            // newLine. When several patterns are present, only the result of the
                            // last one that matches is kept.
                            if (Regex.IsMatch(line, Regex.Escape(matchStringOneDecimal) + "(?![0-9])"))
                            {
                                string replaceString = "(0).fixedString(precision) ";
                                newLine = Regex.Replace(line, Regex.Escape(matchStringOneDecimal) + "(?![0-9])", replaceString);
                            }
                            if (Regex.IsMatch(line, Regex.Escape(matchStringTwoDecimals) + "(?![0-9])"))
                            {
                                string replaceString = "(0).fixedString(precision) ";
                                newLine = Regex.Replace(line, Regex.Escape(matchStringTwoDecimals) + "(?![0-9])", replaceString);
                            }
                            if (line.Contains(matchStringNoDecimals))
                            {
                                string replaceString = "(0).fixedString(precision) ";
                                newLine = line.Replace(matchStringNoDecimals, replaceString);
                            }
                        }
                        // append the new lines
                        newLines.AddLast(newLine);
                    }

                    // store the new lines
                    lines = newLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, methodName);
                NotificationUtility.NotifyException(ex, methodName);

                throw;
            }

            LoggerUtility.LogInfo("Ending " + methodName + "()");
            NotificationUtility.NotifyInfo("Ending " + methodName + "()");

            return;
        }

        /// <summary>
        /// SF does not have ability to take string.fixedString('2') for fomulas [ FRAC((50 - 2)/2) / FRAC((50 - 2)/2 * 50) ]
        /// '$CUR' has no 'true zero' - make $CUR % 0.00/0.0/0 true zero and support precision change
        /// ie. "$CUR % (100000 - $BUDGETAOD))" ===> "(100000 - $BUDGETAOD)).fixedString(precision)"
        ///     "$CUR % -[2,000.00].min" =>  "-(2000).round(precision)"
        ///     "$CUR % (0.075 * (100000 - BUDGETFOD / BUDGETADV / (a + b) * c / (a / b * c))).round" => "(0.075 * (100000 - BUDGETFOD / BUDGETADV / (a + b) * c / (a / b * c))).round.round(precision)"
        ///     "if ($CUR % month_3_expenses.abs < 0.01" => "(month_3_expenses.abs).fixedString(precision) < (0.01).fixedString(precision)"
        /// </summary>
        /// <param name="lines"></param>
        public static void Check_CurStatementLine(ref LinkedList<string> lines)
        {
            const string methodName = "BlockConverter.Check_CurStatementLine";

            LoggerUtility.LogInfo("Starting " + methodName + "()");
            NotificationUtility.NotifyInfo("Starting " + methodName + "()");

            try
            {
                if (lines != null)
                {
                    LinkedList<string> newLines = new LinkedList<string>();

                    // Find instance of CUR logic
                    const string matchString = @"$CUR % (";
                    // Matches "$CUR % (" with any run of spaces around the "%". The evaluator
                    // below rewrites it to single spaces so the literal matchString test that
                    // follows can find it.
                    const string matchLens = @"(\$CUR)(?<Space1>\s+)(%)(?<Space2>\s+)(\()";
                    Regex matchLensRegex = new Regex(matchLens);
                    const string matchArrayString = @"\$\s*CUR\s*%\s*(?<Content>\[(?<ArrayContent>.*)\](?<ArrayFunction>(\.min|\.max)?))";
                    Regex matchArrayRegex = new Regex(matchArrayString);
                    const string matchNegativeString = @"$CUR % -(";
                    const string matchArrayNegativeString = @"$CUR % -[";

                    foreach (string line in lines)
                    {
                        string newLine = line;
                        // We should also respond immedaitley to ...
                        if (matchLensRegex.IsMatch(line))
                        {
                            // This runs first so that later steps only ever see the normalised
                            // "$CUR % (" form. For example, "$CUR  %   (a+b)" becomes "$CUR %
                            // (a+b)".
                            newLine = matchLensRegex.Replace(line, CurBracketPatternEvaluator);
                        }

                        // 1 - ensure paranthesis in the right context
                        if (newLine.Contains(matchString))
                        {
                            string finalString;
                            bool foundMatch;
                            // field holds the bracketed expression and finalString holds the text
                            // to be replaced, both as given back by the helper. The branches below
                            // only act when foundMatch is true.
                            string field = FindStatementWithinBrackets(newLine, matchString, out finalString, out foundMatch);
                            if (foundMatch)
                            {
                                // These checks look at the untouched input line. When the
                                // bracketed expression is directly followed by .abs, .round or
                                // .ceil, that suffix is pulled into both the field and the
                                // replaced text, so the method call is kept inside the fixedString
                                // wrap. Only the first suffix found is handled.
                                if (line.Contains("(" + field + ").abs"))
                                {
                                    field = "(" + field + ").abs";
                                    finalString += ".abs";
                                }
                                else if (line.Contains("(" + field + ").round"))
                                {
                                    field = "(" + field + ").round";
                                    finalString += ".round";
                                }
                                else if (line.Contains("(" + field + ").ceil"))
                                {
                                    field = "(" + field + ").ceil";
                                    finalString += ".ceil";
                                }

                                // Should test for ceil, abs etc...
                                newLine = newLine.Replace(finalString, string.Format("({0}).fixedString(precision)", field));

                                // Should test again
                                field = FindStatementWithinBrackets(newLine, matchString, out finalString, out foundMatch);
                                if (foundMatch)
                                {
                                    newLine = newLine.Replace(finalString, string.Format("({0}).fixedString(precision)", field));
                                }
                            }
                        }
                        else if (matchArrayRegex.Match(line).Success)
                        {
                            // Content keeps the square brackets and the .min or .max call when one
                            // is present. ArrayContent holds only the inside of the brackets.
                            bool isMinMax = !string.IsNullOrEmpty(matchArrayRegex.Match(line).Groups["ArrayFunction"].Value);
                            string field = matchArrayRegex.Match(line).Value;
                            string fieldInternal;
                            // match min and max now
                            if (isMinMax)
                            {
                                // With .min or .max, the whole bracketed array plus its function
                                // goes inside the wrap. For example, "$CUR % [a, b].max" becomes
                                // "([a, b].max).fixedString(precision)".
                                fieldInternal = matchArrayRegex.Match(line).Groups["Content"].Value;
                            }
                            else
                            {
                                // push arrays
                                const char toCharGoAround = '[';
                                // take to the end
                                const char fromCharGoAround = ']';

                                // For each till we have the same
                                while (field.Count(x => x.Equals(toCharGoAround)) != field.Count(x => x.Equals(fromCharGoAround)))
                                {
                                    field = field.Remove(field.LastIndexOf(']'));
                                    field = matchArrayRegex.Match(field).Value;
                                }
                                fieldInternal = matchArrayRegex.Match(field).Groups["ArrayContent"].Value;
                            }

                            // replace with a match 
                            newLine = line.Replace(field, string.Format("({0}).fixedString(precision)", fieldInternal));
                        }
                        else if (newLine.Contains(matchNegativeString))
                        {
                            string finalString;
                            bool foundMatch;
                            string field = FindStatementWithinBrackets(newLine, matchNegativeString, out finalString, out foundMatch);
                            if (foundMatch)
                            {
                                // The minus sign is kept inside the wrap. For example, "$CUR %
                                // -(a+b)" becomes "(-(a+b)).fixedString(precision)".
                                newLine = newLine.Replace(finalString, string.Format("(-({0})).fixedString(precision)", field));
                            }
                            else
                            {
                                LoggerUtility.LogError("Could not replace line: {0}", line);
                                NotificationUtility.NotifyInfo("Could not replace line: {0}", line);
                            }
                        }
                        else if (newLine.Contains(matchArrayNegativeString))
                        {
                            string finalString;
                            bool foundMatch;
                            string foundContents = FindStatementWithinSquareBrackets(newLine, matchArrayNegativeString, out finalString, out foundMatch);
                            if (foundMatch)
                            {
                                newLine = newLine.Replace(finalString, string.Format("(-{0}).fixedString(precision)", foundContents));
                            }
                            else
                            {
                                LoggerUtility.LogError("Could not replace line: {0}", line);
                                NotificationUtility.NotifyInfo("Could not replace line: {0}", line);
                            }
                        }

                        newLines.AddLast(newLine);
                    }

                    // store the new lines
                    lines = newLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, methodName);
                NotificationUtility.NotifyException(ex, methodName);

                throw;
            }

            LoggerUtility.LogInfo("Ending " + methodName + "()");
            NotificationUtility.NotifyInfo("Ending " + methodName + "()");

            return;
        }

        /// <summary>
        /// The match text is ignored and the same normalised prefix is always returned, whatever
        /// spacing the input had.
        /// </summary>
        private static string CurBracketPatternEvaluator(Match match)
        {
            // prep for pattern matching now ... careful now
            return "$CUR % (";
        }

        /// <summary>
        /// SF assume $CUR will do the magic to work out what to cents to display, it worked indeteminatley with turnedintos and appeared to work
        /// We also CHANGE the conventions of fixedString with string.fixedString(? == 'f|F|float|Float which will overcome notes below)  precision)
        ///  respond to ($CUR % VARIABLE) - variations of which don't work if we don't do this AND respond to rules on fixedString
        /// </summary>
        /// <param name="lines"></param>
        public static void Check_CurVariableLine(ref LinkedList<string> lines)
        {
            const string methodName = "BlockConverter.Check_CurVariableLine";

            LoggerUtility.LogInfo("Starting " + methodName + "()");
            NotificationUtility.NotifyInfo("Starting " + methodName + "()");

            try
            {
                if (lines != null)
                {
                    // The variable must be at least two characters long: a letter, then one or
                    // more letters, digits, "_" or ".". It may also have trailing [n] indices, as
                    // in "RESULT_3B[2]".
                    Regex variableMatch = new Regex(@"\$CUR\s*%\s*(?<Variable>[a-zA-Z][a-zA-Z0-9_\.]+(\[[0-9]+\])*)");
                    // $CUR % (1 + (MANUALDEBT2 / TURNEDDEBT3)) ==> "(1 + (MANUALDEBT2 / TURNEDDEBT3)).fixedString(2))"
                    Regex functionMatch = new Regex(@"\$CUR\s*%\s*(?<Function>([a-zA-Z][a-zA-Z0-9_\.]+)\([^\(\)]+\))");
                    LinkedList<string> newLines = new LinkedList<string>();

                    foreach (string line in lines)
                    {
                        string newLine = line;
                        // Gotta be careful here ... want to make sure we exclude fairly specific stuff
                        Match variableResult = variableMatch.Match(line);
                        Match functionResult = functionMatch.Match(line);

                        // Because the match engine is GREEDY (ie. fails to match down to interior)
                        // 1) [Important] Where there is no function 
                        // 2) [Important] have to not eat things like 'if' 'case '
                        string[] reservedWords = new[] { "if", "case" };

                        // If the variable is success and is NOT containing one of the above words to ignore
                        //{TEST}
                        //    Template = String > String  Comment: $CUR % 0.00
                        //    Template = String > String  Comment: $CUR % (HOLIDAY - TOTALBREAK)
                        //    Template = String > String  Comment: $CUR % ((CURRENTWORKINGDAYS * 365.25/12) - ((RESULTANT_HD + RESULTANT_WD)/12))
                        //    Template = String > String  Comment: $CUR % (SHARES_FUND_1 + SHARES_FUND_2 + SHARES_FUND_3 + SHARES_FUND_4 + SHARES_FUND_5 + SHARES_FUND_6 + SHARES_FUND_7 + SHARES_FUND_8 + SHARES_FUND_9 + SHARES_FUND_10 + SHARES_FUND_11 + SHARES_FUND_12 + SHARES_FUND_13 + SHARES_FUND_14 + SHARES_FUND_15 + SHARES_FUND_16 + SHARES_FUND_17 + SHARES_FUND_18)
                        //    Template = String > String  Comment: $CUR % (BILLSOTHERDEBT + BILLSPCOMPANY + BILLSPSELF + BILLSMALLPAY1 + BILLSMALLPAY2 + BILLSLOANSLOW1 + BILLSLOANSLOW2 + BILLSLOANSHIGH1 + BILLSLOANSHIGH2 + BILLSLOANSSEC + BILLSMORTGAGE)
                        //    Template = String > String  Comment: $CUR % (RESULT_3B[0] + RESULT_3B[1] + RESULT_3B[2] + RESULT_3B[3] + RESULT_3B[4] + RESULT_3B[5] + RESULT_3B[6] + RESULT_3B[7] + RESULT_3B[8] + RESULT_3B[9] + RESULT_3B[10] + RESULT_3B[11] + RESULT_3B[12] + RESULT_3B[13] + RESULT_3B[14] + RESULT_3B[15] + RESULT_3B[16])
                        //    Template = String > String  Comment: $CUR % (BILLSPSELF[11] + MANUALDEBT1PAY + TURNEDDEBT1PAY + MANUALDEBT2PAY + TURNEDDEBT2PAY + MANUALDEBT3PAY + TURNEDDEBT3PAY)
                        //    Template = String > String  Comment: $CUR % CCDEBT.sum
                        if (variableResult.Success && !reservedWords.Contains(variableResult.Groups["Variable"].Value))
                        {
                            // Prefer the function match where there is one, otherwise the plain variable
                            string curvalue = functionResult.Success ? functionResult.Value : variableResult.Value;
                            string variable = functionResult.Success ? functionResult.Groups["Function"].Value : variableResult.Groups["Variable"].Value;
                            // Replaces every copy of the matched text on the line. For example, "x
                            // = $CUR % CCDEBT.sum" becomes "x =
                            // (CCDEBT.sum).fixedString(precision)".
                            newLine = line.Replace(curvalue, string.Format("({0}).fixedString(precision)", variable));
                        }

                        // append the new lines
                        newLines.AddLast(newLine);
                    }

                    // store the new lines
                    lines = newLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, methodName);
                NotificationUtility.NotifyException(ex, methodName);

                throw;
            }

            LoggerUtility.LogInfo("Ending " + methodName + "()");
            NotificationUtility.NotifyInfo("Ending " + methodName + "()");

            return;
        }

        #region Improved Formatting Methods

        public static void CleanFormattingLine_OpenedArrayMinMaxLines(ref LinkedList<string> lines)
        {
            const string methodName = "BlockConverter.CleanFormattingLine_OpenedArrayMinMaxLines";

            LoggerUtility.LogInfo("Starting " + methodName + "()");
            NotificationUtility.NotifyInfo("Starting " + methodName + "()");

            try
            {
                if (lines != null)
                {
                    // '%0.22f' % ((XXXXX)].min) => box14_9_6 = '%0.21f' % [
                    Regex re = new Regex(@"^(?<Assignement>\s*[a-zA-Z0-9_]+\s*=\s*'%0\.([0-9]+(\.[0-9]+)?)(f|i)'\s*%\s*\[)(?<Content>[^\]]+)$");
                    bool arrayMinMaxOpen = false;
                    LinkedList<string> minMaxLines = new LinkedList<string>();
                    // .min) OR .max)
                    Regex minmaxRegex = new Regex(@"^(?<Content>[^\]]*)(?<EndAssignement>\]\.(min|max)\s*)$");
                    LinkedList<string> newLines = new LinkedList<string>();
                    foreach (string line in lines)
                    {
                        // OK - we match the line
                        // We now have a list of existing closed
                        if (re.Match(line).Success)
                        {
                            arrayMinMaxOpen = true;
                            // From here until the closing line, lines are held back in minMaxLines
                            // rather than passed through. The helper then emits their joined form.
                            minMaxLines.AddLast(line);
                        }
                        else if (arrayMinMaxOpen)
                        {
                            minMaxLines.AddLast(line);
                            if (minmaxRegex.Match(line).Success)
                            {
                                foreach (string minMaxLine in ConvertNonClosedMinMaxLines(minMaxLines, re, minmaxRegex))
                                {
                                    newLines.AddLast(minMaxLine);
                                }
                                arrayMinMaxOpen = false;
                                // Cleared so the next open array starts a new group.
                                minMaxLines.Clear();
                            }
                        }
                        else
                        {
                            newLines.AddLast(line);
                        }
                    }
                    // A group that never closed is kept as it was
                    foreach (string minMaxLine in minMaxLines)
                    {
                        newLines.AddLast(minMaxLine);
                    }
                    lines = newLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, methodName);
                NotificationUtility.NotifyException(ex, methodName);

                throw;
            }

            LoggerUtility.LogInfo("Ending " + methodName + "()");
            NotificationUtility.NotifyInfo("Ending " + methodName + "()");

            return;
        }

        public static void CleanFormattingLine_OpenedParenthesesLines(ref LinkedList<string> lines)
        {
            const string methodName = "BlockConverter.CleanFormattingLine_OpenedParenthesesLines";

            LoggerUtility.LogInfo("Starting " + methodName + "()");
            NotificationUtility.NotifyInfo("Starting " + methodName + "()");

            try
            {
                if (lines != null)
                {
                    Regex re = new Regex(@"^(?<Assignement>\s*[a-zA-Z0-9_]+\s*=\s*'%0\.([0-9]+(\.[0-9]+)?)(f|i)'\s*%\s*\()(?<Content>.*)$");
                    bool parenthesesOpen = false;
                    int openedParenthesesClosingCount = 0;
                    LinkedList<string> parenthesesCountLines = new LinkedList<string>();
                    LinkedList<string> newLines = new LinkedList<string>();

                    foreach (string line in lines)
                    {
                        // OK - we match the line
                        // We now have a list of existing closed
                        if (IsOpenedParenthesesStartLine(line, re, ref openedParenthesesClosingCount))
                        {
                            parenthesesOpen = true;
                            parenthesesCountLines.AddLast(line);
                        }
                        else if (parenthesesOpen)
                        {
                            parenthesesCountLines.AddLast(line);
                            // Counts raw characters, so brackets inside string literals are
                            // counted too.
                            openedParenthesesClosingCount += line.Count(x => x.Equals('(')) - line.Count(x => x.Equals(')'));

                            // This as closed off
                            if (openedParenthesesClosingCount == 0)
                            {
                                foreach (string item in ConvertOpenedParenthesesLines(parenthesesCountLines, re))
                                {
                                    newLines.AddLast(item);
                                }
                                parenthesesOpen = false;
                                parenthesesCountLines.Clear();
                            }
                        }
                        else
                        {
                            newLines.AddLast(line);
                        }
                    }
                    // Lines whose brackets never balanced are kept as they were
                    foreach (string item in parenthesesCountLines)
                    {
                        newLines.AddLast(item);
                    }
                    lines = newLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, methodName);
                NotificationUtility.NotifyException(ex, methodName);

                throw;
            }

            LoggerUtility.LogInfo("Ending " + methodName + "()");
            NotificationUtility.NotifyInfo("Ending " + methodName + "()");

            return;
        }

        /// fix the 'string formatting calls' that have been mucked up by our converter ...
        /// Step 1 - respond to any max min stuff with abs()
        /// eg. "box2_1 = ('%0.3f' % (PAYMENT0 - PAYMENT1))" => "box2_1 = '%0.3f' % (PAYMENT0 - PAYMENT1)"
        /// Step 2 - respond to fixedString brackets
        /// eg. "box8_21 = ('%3.2f' % (((50 - 2)/2 * 50).round, precision)))" => "box8_21 = '%3.2f' % (((50 - 2)/2 * 50).round.fixedString(precision))"
        ///     "box51_1 = ('%20.2f' % ((((19000000 - 2)/2 * 50) / ((50 - 2)/2 * 50)).round, precision))).fixedString(6)" 
        ///     =>"box51_1 = '%20.2f' % ((((19000000 - 2)/2 * 50) / ((50 - 2)/2 * 50)).round, precision)"
        ///  Step 3 - remove dirty asi formatting calls .fixedString(x)
        public static void Check_StringFormattingLine(ref LinkedList<string> lines)
        {
            const string methodName = "BlockConverter.Check_StringFormattingLine";

            LoggerUtility.LogInfo("Starting " + methodName + "()");
            NotificationUtility.NotifyInfo("Starting " + methodName + "()");

            try
            {
                if (lines != null)
                {
                    // Matches the "('%Ns' % (" form. Group 1 holds the width digits, which are
                    // reused below as the fixedString argument.
                    Regex re = new Regex(@"\('%([0-9]+)s' % \(");
                    // Only assignments to names shaped like box<n>_<m>, where n starts at 1, are
                    // matched. The whole rest of the line becomes Content.
                    Regex clean = new Regex(@"^(?<Spacer>\s*)(?<AssignBox>box[1-9][0-9]*_[0-9]+)(\s*)(=)(\s*)('%(?<Precision>[0-9]+)s' % )(?<Content>.*)(\s*)$");
                    LinkedList<string> newLines = new LinkedList<string>();

                    foreach (string line in lines)
                    {
                        string newLine = line;
                        if (re.Match(line).Success)
                        {
                            // get the string precision depend on the precision
                            string stringFormatPrecision = re.Match(line).Groups[1].ToString();

                            string pattern = string.Format("'%{0}s' % (", stringFormatPrecision);
                            string finalString;
                            bool foundMatch;
                            string field = FindStatementWithinBrackets(line, pattern, out finalString, out foundMatch);
                            if (foundMatch)
                            {
                                if (line.Contains("(" + field + ").abs"))
                                {
                                    field = "(" + field + ").abs";
                                    finalString += ".abs";
                                }
                                else if (line.Contains("(" + field + ").round"))
                                {
                                    field = "(" + field + ").round";
                                    finalString += ".round";
                                }
                                else if (line.Contains("(" + field + ").ceil"))
                                {
                                    field = "(" + field + ").ceil";
                                    finalString += ".ceil";
                                }
                                else if (line.Contains("(" + field + ").gsub"))
                                {
                                    field = "(" + field + ").gsub";
                                    finalString += ".gsub";
                                }

                                // Should test for ceil, abs etc...
                                newLine = line.Replace(finalString, string.Format("({0}).fixedString({1})", field, stringFormatPrecision));
                            }
                            else
                            {
                                LoggerUtility.LogError("Could not replace line: {0}", line);
                                NotificationUtility.NotifyInfo("Could not replace line: {0}", line);
                            }
                        }
                        else if (clean.Match(line).Success)
                        {
                            // A newline is appended to the output. For example, "box3_1 = '%2s' %
                            // total" becomes "box3_1 = total.fixedString(2)" followed by a line
                            // break.
                            newLine = clean.Replace(line, "${Spacer}${AssignBox} = ${Content}.fixedString(${Precision})\n");
                        }

                        newLines.AddLast(newLine);
                    }

                    // store the new lines
                    lines = newLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, methodName);
                NotificationUtility.NotifyException(ex, methodName);

                throw;
            }

            LoggerUtility.LogInfo("Ending " + methodName + "()");
            NotificationUtility.NotifyInfo("Ending " + methodName + "()");

            return;
        }
        #endregion
    }
}
