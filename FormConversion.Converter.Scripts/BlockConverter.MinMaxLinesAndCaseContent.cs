/*
 * Rewrites multi-line script fragments into JavaScript-style lines held in LinkedList<string>
 * collections. Statements spread over several lines are wrapped in an immediately invoked function
 * that assigns to result variables, bracketed and square-bracketed statements are cut out by
 * finding their matching closing bracket, and array .min/.max suffixes become Math calls. Other
 * helpers pick a name-block variant by regex, copy an if/case block up to its closing end, and
 * turn #{...} interpolation into string concatenation. Check_CaseContent converts a case body by
 * repeatedly handing the head of the input list to the first helper that recognises it; the
 * Convert_ helpers shown append output and remove that head line, and share an int matchBraceCount
 * that counts output braces still open. Several methods log and notify on entry and exit and
 * rethrow after logging an exception, while the two Find methods log and return the line
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using FormConversion.Shared.Profiler;

namespace FormConversion.Converter.Scripts
{
    public static partial class BlockConverter
    {
        #region FieldNames

        /// <summary>
        /// Expects the first line to match startRegex and the last to match endRegex, and turns a
        /// two-valued statement split by a comma across lines into a function that builds result1
        /// and result2 and returns them in the original assignment. Example with Content groups "a
        /// +", "b, c" and "+ d": result1 gets "a +" and "b", result2 gets " c" and "+ d".
        /// </summary>
        private static LinkedList<string> ConvertNonClosedMinMaxLines(LinkedList<string> lines, Regex startRegex, Regex endRegex)
        {
            LinkedList<string> convertedLines = new LinkedList<string>();
            LinkedList<string> preprocessedLines = new LinkedList<string>();
            LinkedList<string> firstResult = new LinkedList<string>();
            LinkedList<string> secondResult = new LinkedList<string>();
            // Built from the raw first and last lines before preprocessing, so the assignment
            // prefix and trailing text survive even though only the Content groups are kept below.
            string returnStatement = $"{startRegex.Match(lines.First.Value).Groups["Assignement"]}result1,result2{endRegex.Match(lines.Last.Value).Groups["EndAssignement"]}";

            foreach (string line in lines)
            {
                if (startRegex.Match(line).Success)
                {
                    // A line matching both regexes is treated as a start line, because the start
                    // check comes first.
                    preprocessedLines.AddLast(startRegex.Match(line).Groups["Content"].Value);
                }
                else if (endRegex.Match(line).Success)
                {
                    preprocessedLines.AddLast(endRegex.Match(line).Groups["Content"].Value);
                }
                else
                {
                    preprocessedLines.AddLast(line);
                }
            }

            // Flips to true at the first comma line and never back, so every later comma-free line
            // belongs to the second value.
            bool isSecondResult = false;
            foreach (string line in preprocessedLines)
            {
                if (line.Contains(','))
                {
                    // The limit of 2 splits at the first comma only; any further commas stay
                    // inside the second part.
                    string[] splittedLine = line.Split(new[] { ',' }, 2);
                    if (!string.IsNullOrWhiteSpace(splittedLine[0]))
                    {
                        firstResult.AddLast(splittedLine[0]);
                    }
                    // A comma at the end of a line adds nothing to the second list but still
                    // switches later lines over to it.
                    if (!string.IsNullOrWhiteSpace(splittedLine[1]))
                    {
                        // AddFirst puts the text after the comma ahead of anything already in the
                        // second list, so it becomes the line that receives the "result2 = "
                        // prefix below.
                        secondResult.AddFirst(splittedLine[1]);
                    }
                    isSecondResult = true;
                }
                else if (!isSecondResult)
                {
                    firstResult.AddLast(line);
                }
                else
                {
                    secondResult.AddLast(line);
                }
            }

            // The first collected line becomes "result1 = ..." and a declaration is pushed in
            // front; an empty list gets neither.
            if (firstResult.Any())
            {
                string resultAssignement = $"result1 = {firstResult.First.Value}";
                firstResult.RemoveFirst();
                firstResult.AddFirst(resultAssignement);
                firstResult.AddFirst("var result1;");
            }

            if (secondResult.Any())
            {
                string resultAssignement = $"result2 = {secondResult.First.Value}";
                secondResult.RemoveFirst();
                secondResult.AddFirst(resultAssignement);
                // The result2 declaration goes onto the first list, not the second, so both
                // declarations come out at the top of the function body, result2 before result1.
                firstResult.AddFirst("var result2;");
            }

            // Output order is the opening wrapper, all first-value lines, all second-value lines,
            // the combined return assignment, then the closing invocation.
            convertedLines.AddFirst("(function() {");
            foreach (string line in firstResult)
            {
                convertedLines.AddLast(line);
            }
            foreach (string line in secondResult)
            {
                convertedLines.AddLast(line);
            }
            convertedLines.AddLast(returnStatement);
            convertedLines.AddLast("})();");

            return convertedLines;
        }

        /// <summary>
        /// Returns true only when the line matches startRegex and has more '(' than ')'; then the
        /// ref count is set to that surplus, otherwise it is left untouched. Example: "x = round((a
        /// + b" has two opens and no closes, so it returns true with a count of 2.
        /// </summary>
        private static bool IsOpenedParenthesesStartLine(string line, Regex startRegex,ref int openedParenthesesCount)
        {
            int leftParanthesisCount = line.Count(x => x.Equals('('));
            int rightParanthesisCount = line.Count(x => x.Equals(')'));

            if (startRegex.Match(line).Success
                && leftParanthesisCount> rightParanthesisCount)
            {
                openedParenthesesCount = leftParanthesisCount - rightParanthesisCount;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rewrites a statement whose parentheses stay open across lines into "result = (...)"
        /// inside a function, moving whatever follows the closing parenthesis on the last line into
        /// the final assignment. Example with Content "a + (b", middle line "+ c)" and last line "*
        /// d) + 1": the body is "result = (a + (b", "+ c)", "* d)" and the final line is the
        /// assignment prefix followed by "result) + 1".
        /// </summary>
        private static LinkedList<string> ConvertOpenedParenthesesLines(LinkedList<string> lines, Regex startRegex)
        {
            LinkedList<string> convertedLines = new LinkedList<string>();
            LinkedList<string> processedLines = new LinkedList<string>();
            string firstLine = lines.First.Value;
            string lastLine = lines.Last.Value;
            string assignment = startRegex.Match(firstLine).Groups["Assignement"].Value;
            string returnPartInFirstLine = startRegex.Match(firstLine).Groups["Content"].Value;

            processedLines.AddFirst(returnPartInFirstLine);

            // Starts one above the net opens in the Content group; in the example above this gives
            // 1 + 1 - 0 = 2, the middle line brings it to 1, and the ')' after "* d" brings it to
            // 0.
            int parenthesesCount = 1+ returnPartInFirstLine.Count(x => x.Equals('(')) - returnPartInFirstLine.Count(x => x.Equals(')'));

            // Only the lines between the first and the last feed the running parenthesis count and
            // are copied unchanged.
            foreach (string line in lines.Where(x=>!x.Equals(firstLine) && !x.Equals(lastLine)))
            {
                parenthesesCount = parenthesesCount
                    + line.Count(x => x.Equals('(')) - line.Count(x => x.Equals(')'));
                processedLines.AddLast(line);

            }

            string newReturnPart = string.Empty;
            string lastPart = string.Empty;
            bool isReturnPart = true;

            // Walks the last line character by character to find where the parenthesis count first
            // drops to zero.
            foreach (var item in lastLine)
            {
                if (item.Equals('('))
                {
                    parenthesesCount++;
                }
                else if (item.Equals(')'))
                {
                    parenthesesCount--;
                }

                // The check follows the count update, so the ')' that reaches zero goes into
                // lastPart; once false, isReturnPart stays false for the rest of the line.
                if (parenthesesCount == 0)
                {
                    isReturnPart = false;
                }

                if (isReturnPart)
                {
                    newReturnPart += item.ToString();
                }
                else
                {
                    lastPart += item.ToString();
                }
            }

            processedLines.AddLast(newReturnPart);

            if (processedLines.Any())
            {
                // The opening "(" added here balances the ")" appended to the last line, so the
                // collected text is parenthesised as a whole.
                processedLines.First.Value = $"result = ({processedLines.First.Value}";
                processedLines.Last.Value = $"{processedLines.Last.Value})";
                processedLines.AddFirst("var result;");
            }


            convertedLines.AddFirst("(function() {");


            foreach (string line in processedLines)
            {
                convertedLines.AddLast(line);
            }
            // lastPart begins with the parenthesis that closed the count, so it is appended
            // directly after "result".
            convertedLines.AddLast($"{assignment}result{lastPart}");
            convertedLines.AddLast("})();");

            return convertedLines;
        }

        /// <summary>
        /// Finds pattern in the line and returns the text between the first '(' after it and its
        /// matching ')', with the out string set to the pattern-through-')' span for the caller to
        /// replace. Example: line "x = max(a, (b))+1" with pattern "max" returns "a, (b)" and sets
        /// substringToReplace to "max(a, (b))".
        /// </summary>
        private static string FindStatementWithinBrackets(string line, string pattern, out string substringToReplace, out bool statementFound)
        {
            try
            {
                string variableAssignment = line;
                statementFound = false;

                // Ordinal comparison, so the pattern is matched character for character with no
                // culture rules.
                int startIndex = line.IndexOf(pattern, StringComparison.Ordinal);
                if (startIndex >= 0)
                {
                    string sourcePart = line.Substring(startIndex);
                    substringToReplace = sourcePart;

                    int sourcePartLastCharIndex = sourcePart.Length - 1;
                    int withinBracketsFirstCharIndex = sourcePart.IndexOf("(", StringComparison.Ordinal);
                    // If sourcePart has no '(', GetLastBracketIndex indexes position -1 and
                    // throws, which lands in the catch below and returns the line unchanged.
                    int withinBracketsLastCharIndex = GetLastBracketIndex(sourcePart, '(');

                    // GetLastBracketIndex returns 0 when the brackets never balance, which is
                    // normally below the '(' position, so an unclosed bracket leaves
                    // statementFound false and returns the whole line.
                    if (withinBracketsLastCharIndex >= withinBracketsFirstCharIndex)
                    {
                        // When the matching ')' is the last character, the whole tail from the
                        // pattern onward is what gets replaced.
                        substringToReplace = sourcePartLastCharIndex == withinBracketsLastCharIndex ? sourcePart : sourcePart.Remove(withinBracketsLastCharIndex + 1);
                        // The substring starts just after '(' and the Remove drops everything from
                        // the matching ')' on; the Remove index is shifted by the skipped prefix
                        // length.
                        variableAssignment =
                            sourcePart.Substring(withinBracketsFirstCharIndex + 1)
                                .Remove(withinBracketsLastCharIndex - (withinBracketsFirstCharIndex + 1));
                        statementFound = true;
                    }
                    return variableAssignment;
                }

                // A pattern absent from the line yields the line itself, an empty replacement span
                // and statementFound false.
                substringToReplace = String.Empty;
                return line;

            }
            catch (Exception ex)
            {
                //Log the exception
                LoggerUtility.LogException(ex, "BlockConverter.FindStatementWithinBrackets");
                //Show the message box
                NotificationUtility.NotifyException(ex, "BlockConverter.FindStatementWithinBrackets");
                // Any exception is logged and reported, then swallowed: the caller gets the
                // original line and statementFound false.
                substringToReplace = String.Empty;
                statementFound = false;
                return line;
            }
        }

        /// <summary>
        /// Same idea for square brackets, but the returned text keeps the brackets and can extend
        /// past ']' to take a trailing .min/.max suffix. Example: pattern "[" in "y = [a,
        /// b].max.abs + 1" returns "[a, b].max.abs" for both the result and the replacement span.
        /// </summary>
        private static string FindStatementWithinSquareBrackets(string line, string pattern, out string substringToReplace, out bool statementFound)
        {
            try
            {
                // A missing pattern makes IndexOf return -1 and Substring throw, which the catch
                // turns into the unchanged line with statementFound false.
                string sourcePart = line.Substring(line.IndexOf(pattern, StringComparison.Ordinal));

                int sourcePartLastCharIndex = sourcePart.Length - 1;
                int withinSquareBracketsFirstCharIndex = sourcePart.IndexOf("[", StringComparison.Ordinal);
                int withinSquareBracketsLastCharIndex = GetLastBracketIndex(sourcePart, '[');

                // The extra lengths 4, 8 and 10 are the lengths of ".min", ".min.abs" and
                // ".min.round" (and their .max forms), so the end index moves onto the suffix's
                // last character; in the example ']' is at 5 and ".max.abs" moves the end to 13.
                int withinBracketsLastCharIndex = sourcePart.Contains("].min") || sourcePart.Contains("].max") ? withinSquareBracketsLastCharIndex + 4 : withinSquareBracketsLastCharIndex;
                // Each following check overwrites the previous result, so the longest suffix found
                // wins; the tests look anywhere in sourcePart, not only right after the matching
                // ']'.
                withinBracketsLastCharIndex = sourcePart.Contains("].min.abs") || sourcePart.Contains("].max.abs") ? withinSquareBracketsLastCharIndex + 8 : withinBracketsLastCharIndex;
                withinBracketsLastCharIndex = sourcePart.Contains("].min.round") || sourcePart.Contains("].max.round") ? withinSquareBracketsLastCharIndex + 10 : withinBracketsLastCharIndex;

                substringToReplace = sourcePartLastCharIndex == withinBracketsLastCharIndex ? sourcePart : sourcePart.Remove(withinBracketsLastCharIndex + 1);
                // The returned text starts at '[', and its Remove index is offset by the '['
                // position so it ends on the same character as substringToReplace.
                var variableAssignment = sourcePartLastCharIndex == withinBracketsLastCharIndex ? sourcePart.Substring(withinSquareBracketsFirstCharIndex) : sourcePart.Substring(withinSquareBracketsFirstCharIndex).Remove(withinBracketsLastCharIndex + 1 - withinSquareBracketsFirstCharIndex);

                // Without an exception this always reports success, whether or not a closing
                // bracket was found.
                statementFound = true;
                return variableAssignment;

            }
            catch (Exception ex)
            {
                //Log the exception
                LoggerUtility.LogException(ex, "BlockConverter.FindStatementWithinSquareBrackets");
                //Show the message box
                NotificationUtility.NotifyException(ex, "BlockConverter.FindStatementWithinSquareBrackets");
                substringToReplace = string.Empty;
                statementFound = false;
                return line;
            }
        }

        /// <summary>
        /// Scans from the first bracketSymbol, counting opens and closes, and returns the index
        /// where the count first returns to zero. Example: "f(a(b))c" with '(' starts at 1, counts
        /// 1, 2, 1, 0 and returns 6.
        /// </summary>
        private static int GetLastBracketIndex(string line, char bracketSymbol)
        {
            // Stays 0 when the brackets never balance, which callers compare against the opening
            // index.
            int lastBracketIndex = 0;
            int unclosedBracketsCount = 0;
            // Any symbol other than '(' is paired with ']'.
            char closeBracketsSymbol = bracketSymbol == '(' ? ')' : ']';

            // Starting at IndexOf means an absent opening bracket gives -1 and an
            // IndexOutOfRangeException on the first read.
            for (int charIndex = line.IndexOf(bracketSymbol); charIndex < line.Length; charIndex++)
            {
                char character = line[charIndex];
                if (character.Equals(bracketSymbol))
                {
                    unclosedBracketsCount++;
                }
                if (character.Equals(closeBracketsSymbol))
                {
                    unclosedBracketsCount--;
                }
                if (unclosedBracketsCount == 0)
                {
                    lastBracketIndex = charIndex;
                    break;
                }
            }

            return lastBracketIndex;
        }

        /// <summary>
        /// Rewrites array .min/.max expressions into Math calls, recursing until the
        /// caller-supplied regexes no longer find a nested, repeated or floor form. Group meanings
        /// come from the regexes passed in: arrayReg group 1 is used as the argument and group 2 as
        /// the Math method name.
        /// </summary>
        private static string GetArrayMinMaxReplacedLine(string line, Regex arrayReg, Regex nestedArrayReg, Regex arrayFloor)
        {
            // Lines where arrayReg finds nothing come back unchanged at the bottom.
            if (arrayReg.Match(line).Success)
            {
                // The nested expression found by group 1 is converted on its own first, written
                // back into the line, and the whole line is converted again so the outer
                // expression is handled next.
                if (nestedArrayReg.Match(line).Success)
                {
                    string nestedArray = nestedArrayReg.Match(line).Groups[1].Value;
                    string replacedNestedArrayLine = GetArrayMinMaxReplacedLine(nestedArray, arrayReg, nestedArrayReg, arrayFloor);
                    return GetArrayMinMaxReplacedLine(line.Replace(nestedArray, replacedNestedArrayLine), arrayReg, nestedArrayReg, arrayFloor);
                }

                // With more than one .min/.max in the line, each piece is converted separately,
                // since the single-match replacements below would only handle one.
                if (Regex.Matches(line, @"\]\.min|\]\.max").Count > 1)
                {
                    string[] lines = SplitLineByMinMax(line);
                    string convertedLine = string.Empty;

                    foreach (string item in lines)
                    {
                        // SplitLineByMinMax pieces concatenate back to the original line, so
                        // joining the converted pieces rebuilds the full line.
                        convertedLine = convertedLine + GetArrayMinMaxReplacedLine(item, arrayReg, nestedArrayReg, arrayFloor);
                    }

                    return convertedLine;
                }

                // The floor form nests two Math calls, group 3 outside group 2, around the group 1
                // expression.
                if (arrayFloor.IsMatch(line))
                {
                    string matchedExpression = arrayFloor.Match(line).Groups[0].Value;
                    string expression = arrayFloor.Match(line).Groups[1].Value;
                    string secondMethod = arrayFloor.Match(line).Groups[2].Value;
                    string method = arrayFloor.Match(line).Groups[3].Value;

                    // string.Replace substitutes every occurrence of the matched text in the line,
                    // not only the first.
                    return line.Replace(matchedExpression, $"Math.{method}(Math.{secondMethod}({expression}))");
                }

                string value = arrayReg.Match(line).Groups[0].Value;
                string array = arrayReg.Match(line).Groups[1].Value;
                string function = arrayReg.Match(line).Groups[2].Value;

                // Example, assuming arrayReg captures "[a, b]" and "max" from "[a, b].max": the
                // result is "Math.max([a, b])".
                return line.Replace(value, $"Math.{function}({array})");
            }

            return line;
        }

        /// <summary>
        /// Cuts the line just after each "].min" or "].max", keeping the delimiter at the end of
        /// its piece. Example: "[a].min + [b].max" splits into "[a].min", " + [b].max" and an empty
        /// final piece.
        /// </summary>
        private static string[] SplitLineByMinMax(string line)
        {
            List<string> splittedLine = new List<string>();

            // The capturing group makes Regex.Split keep each delimiter as its own element, so
            // text and delimiters alternate in the array.
            var lines = Regex.Split(line, @"(\]\.min|\]\.max)");

            for (int i = 0; i < lines.Length; i = i + 2)
            {
                // Each text element is joined with the delimiter after it; a trailing element
                // without a delimiter is added alone, which can be an empty string.
                string lineToAdd = (i + 1) < lines.Length ? lines[i] + lines[i + 1] : lines[i];
                splittedLine.Add(lineToAdd);
            }

            return splittedLine.ToArray();
        }

        #endregion
        #region Nameblocks
        /// <summary>
        /// Returns SpouseIfJoint or Spouse for the first line in the block that matches the joint
        /// or plain spouse-name pattern, and Default when no line matches; the loop stops at the
        /// first hit.
        /// </summary>
        private static NameBlockVersions GetNameBlockVersion(LinkedList<string> nameblock)
        {
            NameBlockVersions returnValue = NameBlockVersions.Default;
            LoggerUtility.LogInfo("Starting BlockConverter.GetNameBlockVersion()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GetNameBlockVersion()");
            try
            {
                // The plain pattern is anchored at both ends with nothing after spouse_suffix, so
                // a line carrying the "unless" clause can only match the joint pattern below.
                Regex usr2_join_check_regex = new Regex(@"^(\s*)(address1)(\s*)(=)(\s*)(profile.spouse_first_name)(\s*)(\+)(\s*)(' ')(\s*)(\+)(\s*)(profile.spouse_middle_initial)(\s*)(\+)(\s*)(' ')(\s*)(\+)(\s*)(profile.spouse_last_name)(\s*)(\+)(\s*)(' ')(\s*)(\+)(\s*)(profile.spouse_suffix)(\s*)$");
                Regex usr2_join_check_regex_2 = new Regex(@"^(\s*)(address1)(\s*)(=)(\s*)(profile.spouse_first_name)(\s*)(\+)(\s*)(' ')(\s*)(\+)(\s*)(profile.spouse_middle_initial)(\s*)(\+)(\s*)(' ')(\s*)(\+)(\s*)(profile.spouse_last_name)(\s*)(\+)(\s*)(' ')(\s*)(\+)(\s*)(profile.spouse_suffix unless profile.married_joint.strip.(empty\?|trim\(\).isEmpty\(\)))(\s*)$");

                // The block reaches this after Check_EmptyLine, which has turned ".empty?" into
                // ".trim().isEmpty()", so the joint pattern takes either spelling.
                foreach (string line in nameblock)
                {
                    // The joint pattern is tested first on each line; the Default checks always
                    // hold here because the loop breaks as soon as the value changes.
                    if (returnValue == NameBlockVersions.Default && usr2_join_check_regex_2.Match(line).Success)
                    {
                        returnValue = NameBlockVersions.SpouseIfJoint;
                        break;
                    }
                    else if (returnValue == NameBlockVersions.Default && usr2_join_check_regex.Match(line).Success)
                    {
                        returnValue = NameBlockVersions.Spouse;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                //Log the exception
                LoggerUtility.LogException(ex, "BlockConverter.GetNameBlockVersion");
                //Show the message box
                NotificationUtility.NotifyException(ex, "BlockConverter.GetNameBlockVersion");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.GetNameBlockVersion()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GetNameBlockVersion()");
            return returnValue;
        }
        #endregion
        #region General
        /// <summary>
        /// Copies lines from the start of the list through the "end" that closes the block,
        /// counting nested "case " lines. Example: "x = case y", "when 1 then 2", "end" keeps the
        /// count at 1 until "end" drops it to 0, so three lines are returned.
        /// </summary>
        private static LinkedList<string> GetLobNontaxAmount(LinkedList<string> lines)
        {
            LinkedList<string> returnValue = new LinkedList<string>();
            LoggerUtility.LogInfo("Starting BlockConverter.GetLobNontaxAmount()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GetLobNontaxAmount()");
            try
            {
                bool done = false;
                // Starting at 1 stands for the block already opened by the first line; a first
                // line that itself begins with "case " raises it to 2 and then needs two "end"
                // lines.
                int matchCount = 1;
                LinkedList<string>.Enumerator enumerator = lines.GetEnumerator();
                // get to the '$ | case' statement
                enumerator.MoveNext();
                while (!done)
                {
                    // For an empty list the first MoveNext fails and Current is null, so the loop
                    // ends at once with an empty result.
                    string line = enumerator.Current;
                    // MoveNext reports false once the enumerator has passed the last node, so a
                    // block without its closing "end" stops at the end of the list.
                    if (line != null)
                    {
                        if (line.Trim().StartsWith("case "))
                        {
                            matchCount++;
                        }
                        // The closing line is added before the stop check, so the returned block
                        // includes its own "end".
                        if (line.Trim().StartsWith("end"))
                        {
                            matchCount--;
                        }
                        returnValue.AddLast(line);
                        if (matchCount <= 0)
                        {
                            done = true;
                        }
                        // Running out of lines also stops the loop, returning everything collected
                        // even without a closing "end".
                        if (!enumerator.MoveNext())
                        {
                            done = true;
                        }
                    }
                    else
                    {
                        done = true;
                    }
                }
                enumerator.Dispose();
            }
            catch (Exception ex)
            {
                //Log the exception
                LoggerUtility.LogException(ex, "BlockConverter.GetLobNontaxAmount");
                //Show the message box
                NotificationUtility.NotifyException(ex, "BlockConverter.GetLobNontaxAmount");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.GetLobNontaxAmount()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GetLobNontaxAmount()");
            return returnValue;
        }
        /// <summary>
        /// Same collection as GetLobNontaxAmount, but lines starting with "if " also open a level.
        /// Example: "if a", "x = 1", "end", "end" counts 2, 1, 0, so all four lines are returned,
        /// ending at the block's own "end".
        /// </summary>
        private static LinkedList<string> GetNameBlockCode(LinkedList<string> lines)
        {
            LinkedList<string> returnValue = new LinkedList<string>();
            LoggerUtility.LogInfo("Starting BlockConverter.GetNameBlockCode()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GetNameBlockCode()");
            try
            {
                bool done = false;
                int matchCount = 1;
                LinkedList<string>.Enumerator enumerator = lines.GetEnumerator();
                enumerator.MoveNext();
                while (!done)
                {
                    string line = enumerator.Current;
                    if (line != null)
                    {
                        // An "if " line and a "case " line each add one, so every such opener
                        // needs its own "end".
                        if (line.Trim().StartsWith("if "))
                        {
                            matchCount++;
                        }
                        if (line.Trim().StartsWith("case "))
                        {
                            matchCount++;
                        }
                        if (line.Trim().StartsWith("end"))
                        {
                            matchCount--;
                        }
                        returnValue.AddLast(line);
                        if (matchCount <= 0)
                        {
                            done = true;
                        }
                        if (!enumerator.MoveNext())
                        {
                            done = true;
                        }
                    }
                    else
                    {
                        done = true;
                    }
                }
                enumerator.Dispose();
            }
            catch (Exception ex)
            {
                //Log the exception
                LoggerUtility.LogException(ex, "BlockConverter.GetNameBlockCode");
                //Show the message box
                NotificationUtility.NotifyException(ex, "BlockConverter.GetNameBlockCode");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.GetNameBlockCode()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GetNameBlockCode()");
            return returnValue;
        }
        /// <summary>
        /// Turns each #{expr} into a break out of the surrounding double-quoted string. Example:
        /// "\"Hello #{name}!\"" becomes "\"Hello \" + (name) + \"!\"".
        /// </summary>
        private static string Check_StringSubstitution(string given)
        {
            string returnValue = given;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_StringSubstitution()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_StringSubstitution()");
            try
            {
                // The Parameter group runs up to the first '}', so the expression itself cannot
                // contain a closing brace.
                Regex interpolationReg = new Regex("(#{(?<Parameter>[^}]*)})");
                if (interpolationReg.Match(given).Success)
                {
                    // Parentheses keep the inserted expression grouped when it is concatenated
                    // with the surrounding strings.
                    returnValue = interpolationReg.Replace(given, "\" + (${Parameter}) + \"");
                }
            }
            catch (Exception ex)
            {
                //Log the exception
                LoggerUtility.LogException(ex, "BlockConverter.Check_StringSubstitution");
                //Show the message box
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_StringSubstitution");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_StringSubstitution()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_StringSubstitution()");
            return returnValue;
        }
        /// <summary>
        /// Converts the lines of a case body, writing into outLines, until an end line is handled;
        /// returns true only when that end is reached, and false when the loop guard stops it.
        /// </summary>
        private static bool Check_CaseContent(LinkedList<string> lines, LinkedList<string> outLines, string variable, ScriptVariables variableNames, FieldEntry[] numberFields)
        {
            bool returnValue = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_CaseContent()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_CaseContent()");
            try
            {
                // "when condition: value" form; the condition is either parenthesised or runs up
                // to the first colon.
                Regex whenIfElseReg = new Regex(@"(?<IfStat>(?<When>when\s+(?<Condition>\(.*\)|[^:]*)\s*:)\s+(?<Value>.*))+\s*");
                // Matches any "when" followed by anything, so it must be tested after the more
                // specific when forms.
                Regex regularWhenReg = new Regex(@"(?<IfStat>(?<When>when\s+(?<Condition>(\()?.*(\))?)))");
                // A parenthesised /regex/ condition followed by a print statement; it is tested
                // before whenIfElseReg, which would also accept this line.
                Regex regularWhenPrintRegex = new Regex(@"(?<IfStat>(?<When>when\s+(\()(?<Condition>\/.*\/)(\))))(\s*)(:)(\s*)(?<Print>(print).*)(\s*)$");
                Regex whenElseReg = new Regex(@"(?<Else>else)\s+(?<Value>.*)");
                Regex elseReg = new Regex(@"^(\s*)(?<Else>else)(\s*)$");
                // $1 to $9 match references, which Convert_CatchAll rewrites as myMatches[n].
                Regex caseMatchVarReg = new Regex(@"((?<Dollar>\$)(?<Number>[1-9]))");
                Regex stringReg = new Regex(@"^(\"")(?<String>.*)(\"")$");
                Regex printIfReg = new Regex(@"^(\s*)(print)(\s+)('(?<Entity>.*)')(,)(\s+)(?<Variable>.*)(\s+)(?<If>if)(\s+)(?<Condition>.*)");
                Regex printReg = new Regex(@"^(\s*)(print)(\s+)('(?<Entity>.*)')(,)(\s+)(?<Value>.*)$");
                Regex caseMatchAltVarReg = new Regex(@"((#{\$)(?<Number>[1-9])(}))");
                // An end followed by ')' and more text; the [^_] keeps names ending in "_end" from
                // matching.
                Regex endContentReg1 = new Regex(@"\s*[^_]end\s*\)(?<EndContent>.*)");
                // Also matches a bare "end" with empty content, which is why endReg is tested
                // before it.
                Regex endContentReg2 = new Regex(@"^\s*end\s*(?<EndContent>.*)$");
                Regex endReg = new Regex(@"^(\s*)(?<End>end)(\s*)$");
                Regex regexPatternReg = new Regex(@"(\/.*\/)");
                bool regWhenProcessed = false;
                // Number of braces written to outLines and not yet closed; the when, else, case
                // and end branches each close one when it is positive.
                int matchBraceCount = 0;
                // Counts only passes that reach the main rewrite branch, so other branches do not
                // count toward the guard below.
                int loopCounter = -1;
                bool done = false; // make sure that when done we dont come back here!!!
                while (!done)
                {
                    // These checks short-circuit: the first one that returns true ends the pass
                    // and the loop looks at the new head line.
                    if (!Check_CommentLine(lines, outLines) && !Check_BlankLine(lines, outLines) && !Check_IfLine(lines, outLines, numberFields, variableNames) && !Check_IfAssignThenLine(lines, outLines, numberFields, variableNames) && !Check_IfAssignLine(lines, outLines, numberFields, variableNames))
                    {
                        // A new case line closes the brace left open by the previous branch.
                        if (Check_CaseLine(lines, outLines, variableNames, numberFields))
                        {
                            if (matchBraceCount > 0)
                            {
                                matchBraceCount--;
                                outLines.AddLast("}\n");
                            }
                        }
                        else if (!Check_CaseAssignLine(lines, outLines, variableNames))
                        {
                            // These four run on the head line regardless of their results, before
                            // the regex-line check.
                            Check_StripLine(lines);
                            Check_IncludeLine(lines);
                            Check_HashLine(lines);
                            Check_DeleteLine(lines);
                            if (!Check_RegexLine(lines, outLines))
                            {
                                loopCounter++;
                                Check_AssignmentLine(lines, outLines, variableNames);
                                Check_LogicalOperatorsLine(lines);
                                Check_ToFLine(lines);
                                Check_ToILine(lines);
                                Check_ThenCurLine(lines, numberFields);
                                if (!Check_IfPrintRegexLine(lines, outLines, variableNames))
                                {
                                    // If the list runs out before an end line, First is null, and
                                    // the exception is logged, reported and rethrown.
                                    string line = lines.First.Value;

                                    // The branches below are tried in order and only the first
                                    // match applies; print-if precedes plain print because
                                    // printReg would also accept a print-if line.
                                    line = Check_ReplaceCall(line);

                                    // now check the rest
                                    if (printIfReg.Match(line).Success)
                                    {
                                        Convert_CaseMatchPrint(lines, outLines, caseMatchVarReg, printIfReg, line);
                                    }
                                    else if (printReg.Match(line).Success)
                                    {
                                        Convert_CaseMatchAltPrint(lines, outLines, caseMatchVarReg, stringReg, printReg, caseMatchAltVarReg, line);
                                    }
                                    else if (regularWhenPrintRegex.Match(line).Success)
                                    {
                                        matchBraceCount = Convert_CaseAltWhenRegexPrintClauseReg(lines, outLines, variable, variableNames, regularWhenPrintRegex, stringReg, printReg, caseMatchAltVarReg, regexPatternReg, matchBraceCount, line);
                                    }
                                    else if (whenIfElseReg.Match(line).Success)
                                    {
                                        // Returns a flag that the regular when branch passes on to
                                        // Convert_RegexRegElse by reference.
                                        regWhenProcessed = Convert_CaseWhenClauseReg(lines, outLines, variable, variableNames, whenIfElseReg, printReg, ref matchBraceCount, loopCounter, line);
                                    }
                                    else if (regularWhenReg.Match(line).Success)
                                    {
                                        // A new when closes the previous when's block before its
                                        // own output starts.
                                        if (matchBraceCount > 0)
                                        {
                                            matchBraceCount--;
                                            outLines.AddLast("}\n");
                                        }
                                        // Replace keeps any text before "when" and substitutes the
                                        // rest with the Condition group, so "when 1, 2" becomes
                                        // "1, 2" after trimming.
                                        string condition = regularWhenReg.Replace(line, "${Condition}").Trim();

                                        // A condition containing a /.../ literal takes the
                                        // regex-match path; any other goes to
                                        // Convert_RegexRegElse.
                                        if (regexPatternReg.Match(condition).Success)
                                        {
                                            matchBraceCount = Convert_RegexReg(lines, outLines, variable, variableNames, matchBraceCount, condition);
                                        }
                                        else
                                        {
                                            Convert_RegexRegElse(lines, outLines, variable, ref regWhenProcessed, ref matchBraceCount, ref condition);
                                        }
                                    }
                                    else if (whenElseReg.Match(line).Success)
                                    {
                                        matchBraceCount = Convert_CaseElseClauseReg(lines, outLines, variable, whenElseReg, line, matchBraceCount);
                                    }
                                    else if (elseReg.Match(line).Success)
                                    {
                                        matchBraceCount = Convert_CaseAltElseClauseReg(lines, outLines, matchBraceCount);
                                    }
                                    else if (endReg.Match(line.Trim()).Success)
                                    {
                                        // A bare end closes one pending brace, marks the content
                                        // as processed and stops the loop.
                                        matchBraceCount = Convert_CaseOnlyEndReg(lines, outLines, out returnValue, matchBraceCount, out done);
                                    }
                                    else if (endContentReg1.Match(line).Success || endContentReg2.Match(line).Success)
                                    {
                                        // Closes one open brace before the end's trailing content
                                        // is applied to the variable.
                                        if (matchBraceCount > 0)
                                        {
                                            matchBraceCount--;
                                            outLines.AddLast("}\n");
                                        }
                                        Convert_CaseEndReg(lines, outLines, variable, endContentReg1.Match(line).Success ? endContentReg1 : endContentReg2, line);
                                        returnValue = true;
                                        done = true; // make sure that when done we dont come back here!!!
                                    }
                                    else
                                    {
                                        line = Convert_CatchAll(lines, outLines, variable, caseMatchVarReg, line);
                                    }
                                }
                                // After 150 counted passes the loop stops with an error logged and
                                // reported but no exception, and the method returns false.
                                if (loopCounter > 150)
                                {
                                    LoggerUtility.LogError("Check_CaseContent - Infinite loop exception.");
                                    NotificationUtility.NotifyError("Check_CaseContent - Infinite loop exception.");
                                    done = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //Log the exception
                LoggerUtility.LogException(ex, "BlockConverter.Check_CaseContent");
                //Show the message box
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_CaseContent");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_CaseContent()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_CaseContent()");
            return returnValue;
        }

        /// <summary>
        /// Rewrites the exact text ".replace('')" into a two-argument replace with a
        /// match-everything regex; every other replace call is left as is.
        /// </summary>
        private static string Check_ReplaceCall(string line)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_ReplaceCall()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ReplaceCall()");
            try
            {
                line = line.Replace(".replace('')", ".replace(/.*/, '')");
            }
            catch (Exception ex)
            {
                //Log the exception
                LoggerUtility.LogException(ex, "BlockConverter.Check_ReplaceCall");
                //Show the message box
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_ReplaceCall");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_ReplaceCall()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ReplaceCall()");
            return line;
        }
        /// <summary>
        /// Fallback for a head line no other rule claimed: emits it as a statement with a semicolon
        /// and removes it from the input.
        /// </summary>
        private static string Convert_CatchAll(LinkedList<string> lines, LinkedList<string> outLines, string variable, Regex caseMatchVarReg, string line)
        {
            if (caseMatchVarReg.Match(line).Success)
            {
                // Example: "$2" becomes "myMatches[2]"; that is not a plain literal, so it is
                // emitted as "myMatches[2];".
                line = caseMatchVarReg.Replace(line, "myMatches[${Number}]");
            }
            // A bare quoted word or number becomes the case value. Example: variable "total" and
            // line "'abc'" give "total = 'abc';".
            Regex onlyValueReg = new Regex(@"^\s*(""[a-zA-Z0-9.]+""|'[a-zA-Z0-9.]+'|[0-9]+(\.[0-9]+)?)\s*$");
            if (onlyValueReg.Match(line).Success)
            {
                line = $"{variable} = {line}";
            }

            // A whole-line parenthesised expression is assigned too, but only if the character
            // before the final ')' is not another ')', so "(a + b)" is assigned and "(f(x))" is
            // not.
            Regex bracketedValueReg = new Regex(@"^(\s*)(\(.*?[^\)]\))$");
            if (bracketedValueReg.Match(line).Success)
            {
                line = $"{variable} = {line}";
            }
            outLines.AddLast($"{line};\n");
            lines.RemoveFirst();
            return line;
        }
        /// <summary>
        /// Applies the text after an end to the case variable by appending it directly. Example:
        /// "end.to_s" with variable x gives "x = x.to_s;".
        /// </summary>
        private static void Convert_CaseEndReg(LinkedList<string> lines, LinkedList<string> outLines, string variable, Regex caseEndReg, string line)
        {
            MatchCollection matches = caseEndReg.Matches(line);
            for (int cIdx = 0; cIdx < matches.Count; cIdx++)
            {
                CaptureCollection captures = matches[cIdx].Groups["EndContent"].Captures;
                for (int idxC = 0; idxC < captures.Count; idxC++)
                {
                    string value = captures[idxC].Value;
                    // The captured text is appended without a separator, so it must begin with its
                    // own operator or member access.
                    outLines.AddLast($"{variable} = {variable}{value};\n");
                }
            }
            lines.RemoveFirst();
        }
        /// <summary>
        /// Closes one pending brace, or writes a blank line when none is open; braces beyond the
        /// first stay open. Sets both out flags to true.
        /// </summary>
        private static int Convert_CaseOnlyEndReg(LinkedList<string> lines, LinkedList<string> outLines, out bool status, int matchBraceCount, out bool done)
        {
            if (matchBraceCount > 0)
            {
                matchBraceCount--;
                outLines.AddLast("}\n");
            }
            else
            {
                outLines.AddLast("\n");
            }
            lines.RemoveFirst();
            status = true; // we processed when
            done = true; // make sure that when done we dont come back here!!!
            return matchBraceCount;
        }
        /// <summary>
        /// Handles a bare else: chains " else {" onto a block the output has already closed,
        /// otherwise closes the open one with "} else {".
        /// </summary>
        private static int Convert_CaseAltElseClauseReg(LinkedList<string> lines, LinkedList<string> outLines, int matchBraceCount)
        {
            // Reads the last output line, so outLines must not be empty here.
            if (outLines.Last.Value.Trim().EndsWith("}"))
            {
                outLines.AddLast(" else {\n");
            }
            else
            {
                outLines.AddLast("} else {\n");
            }
            // The else block's own brace stays open, so the count grows by one for the next when
            // or end to close.
            matchBraceCount++;
            lines.RemoveFirst();
            return matchBraceCount;
        }
        /// <summary>
        /// Handles "else value": closes one pending brace, then writes a complete else block
        /// assigning the value to the case variable. Example: variable x and line "else 0" give
        /// "else {\nx = 0;\n}\n".
        /// </summary>
        private static int Convert_CaseElseClauseReg(LinkedList<string> lines, LinkedList<string> outLines, string variable, Regex caseElseClauseReg, string line, int matchBraceCount)
        {
            if (matchBraceCount > 0)
            {
                outLines.AddLast("}\n");
                matchBraceCount--;
            }
            MatchCollection matches = caseElseClauseReg.Matches(line);
            for (int cIdx = 0; cIdx < matches.Count; cIdx++)
            {
                CaptureCollection captures = matches[cIdx].Groups["Value"].Captures;
                for (int idxC = 0; idxC < captures.Count; idxC++)
                {
                    string value = captures[idxC].Value;
                    if (variable.Trim().Length > 0)
                    {
                        // The block is closed in the same output line, so the brace count is not
                        // increased.
                        outLines.AddLast($"else {{\n{variable} = {value};\n}}\n");
                    }
                    else
                    {
                        // With a blank variable the value is written as a statement of its own.
                        outLines.AddLast("else {\n" + value + ";\n}\n");
                    }
                }
            }
            lines.RemoveFirst();
            return matchBraceCount;
        }
        #endregion
    }
}
