/*
 * Helpers for converting Ruby definition blocks into JavaScript. Most block getters copy lines
 * from the start of a list until a running count of opening keywords against "end" lines falls to
 * zero; the two do-block getters do the same but remove the lines they take from the caller's
 * list. The version checks scan a collected block for fixed text templates and return a code. The
 * MatchEvaluator callbacks rewrite single regex matches, and RefactorRubyIntegerDivision swaps the
 * caller's list for a rewritten copy through its ref parameter. Most methods log their start and
 * end to LoggerUtility and NotificationUtility, and those with a try block log and rethrow any
 * exception.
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
        #region Regex Groups

        // This group denotes regular expressions. Note that the group is surrounded by brackets.
        private static string regexRegex = @"(?<Regex>(/)(.*)(/))";

        #endregion

        #region Ruby to Javscript Block Replacement

        /// <summary>
        /// Copies lines from the front of the list until "if" and "case" openers are balanced by
        /// "end" lines. The count starts at 1, so one unmatched "end" closes the block. Example:
        /// "case a", "when 1", "end", "end" moves the count 1→2→2→1→0, so all four lines are
        /// returned. The line that reaches zero is included and every line after it is left out. If
        /// the count never reaches zero, the whole list is returned. The input list is not
        /// modified.
        /// </summary>
        private static LinkedList<string> GetAmapBlockCode(LinkedList<string> lines)
        {
            #region Logging
            LoggerUtility.LogInfo("Starting BlockConverter.GetAmapBlockCode()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GetAmapBlockCode()");
            #endregion
            //Set the return object as a variable that will be returned at the end of the method
            var returnObject = new LinkedList<string>();            

            try
            {
                // Set after the closing line is added and checked at the top of the next pass, so
                // the line that closes the block is kept before the loop stops.
                var findMatch = false;
                var amapElementsCount = 1;
                foreach (var line in lines)
                {
                    //Break out once we have reached the end of the case block
                    if (findMatch)
                    {
                        break;
                    }
                    // The tests are plain prefixes on the trimmed line, so indentation does not
                    // matter. A line can raise and lower the count in the same pass.
                    if (line.Trim().StartsWith(@"if"))
                    {
                        amapElementsCount++;
                    }
                    if (line.Trim().StartsWith(@"case"))
                    {
                        amapElementsCount++;
                    }
                    if (line.Trim().StartsWith(@"end"))
                    {
                        amapElementsCount--;
                    }
                    
                    // The line is added before the count is tested, which is why the closing "end"
                    // belongs to the result.
                    returnObject.AddLast(line);
                    if (amapElementsCount <= 0)
                    {
                        findMatch = true;                        
                    }
                }
            }
            catch (Exception ex)
            {
                //Log any exception that may have occurred
                LoggerUtility.LogException(ex, "BlockConverter.GetAmapBlockCode");
                NotificationUtility.NotifyException(ex, "BlockConverter.GetAmapBlockCode");
                //Rethrow the exception so the caller can catch it if they need to
                throw;
            }
            #region Logging
            LoggerUtility.LogInfo("Ending BlockConverter.GetAmapBlockCode()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GetAmapBlockCode()");
            #endregion
            return returnObject;
        }

        /// <summary>
        /// Returns Default when the block holds either of two Ruby digit-to-number snippets, and
        /// DigitsMustReturnZero otherwise. The input block is only read.
        /// </summary>
        private static Amap6BlockVersions GetAmap6BlockVersion(LinkedList<string> amp6Block)
        {
            #region Logging
            LoggerUtility.LogInfo("Starting BlockConverter.GetAmap6BlockVersion()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GetAmap6BlockVersion()");
            #endregion
            //Set the return object as a variable that will be returned at the end of the method
            var returnObject = Amap6BlockVersions.Default;
            try
            {
                // The patterns are written without spaces because each line has its spaces removed
                // before comparison. For example, 'when ("0".."9") : a.to_i' becomes
                // 'when("0".."9"):a.to_i' and matches. Only space characters are removed, so a tab
                // inside the snippet prevents a match.
                var pattern1 = @"when(""0""..""9""):a.to_i";
                var pattern2 = @"if(a[0]>47)and(a[0]<58)thena[0]-48";
                var pattern1matches = amp6Block.Any(line => line.Replace(" ", string.Empty).Contains(pattern1));
                var pattern2matches = amp6Block.Any(line => line.Replace(" ", string.Empty).Contains(pattern2));
                // Either pattern alone is enough to keep the Default version.
                var containsAMapBlock = pattern1matches || pattern2matches;

                if (!containsAMapBlock)
                {
                    returnObject = Amap6BlockVersions.DigitsMustReturnZero;
                }                
            }
            catch (Exception ex)
            {
                //Log any exception that may have occurred
                LoggerUtility.LogException(ex, "BlockConverter.GetAmap6BlockVersion");
                NotificationUtility.NotifyException(ex, "BlockConverter.GetAmap6BlockVersion");
                //Rethrow the exception so the caller can catch it if they need to
                throw;
            }
            #region Logging
            LoggerUtility.LogInfo("Ending BlockConverter.GetAmap6BlockVersion()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GetAmap6BlockVersion()");
            #endregion
            return returnObject;
        }

        /// <summary>
        /// MatchEvaluator that turns a Ruby range test into a JavaScript comparison. It reads the
        /// Variable, StartValue, EndValue and Dots groups. Two dots give an inclusive upper bound
        /// and three dots give an exclusive one. Example: Variable "x", StartValue "1", EndValue
        /// "5" and Dots "..." produce "(x &gt;= 1 &amp;&amp; x &lt; 5)". Any other dot count
        /// returns the matched text unchanged.
        /// </summary>
        private static string RangeMatch3Evaluator(Match match)
        {
            #region Logging
            LoggerUtility.LogInfo("Starting BlockConverter.RangeMatch3Evaluator()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.RangeMatch3Evaluator()");
            #endregion
            string returnObject = match.Value;
            string startRangeValue = match.Groups["StartValue"].Value;
            string endRangeValue = match.Groups["EndValue"].Value;
            string variable = match.Groups["Variable"].Value;
            // LINQ Count over the string counts its characters, which is the number of dots
            // captured.
            int dots = match.Groups["Dots"].Value.Count();

            if (dots == 2)
            {
                // Replacing the whole value within itself yields exactly the new expression.
                returnObject = returnObject.Replace(returnObject, $"({variable} >= {startRangeValue} && {variable} <= {endRangeValue})");
            }
            else if (dots == 3)
            {
                returnObject = returnObject.Replace(returnObject, $"({variable} >= {startRangeValue} && {variable} < {endRangeValue})");
            }

            #region Logging
            LoggerUtility.LogInfo("Ending BlockConverter.RangeMatch3Evaluator()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.RangeMatch3Evaluator()");
            #endregion
            return returnObject;
        }

        /// <summary>
        /// Same conversion as RangeMatch3Evaluator: two dots give "&lt;=", three give "&lt;", and
        /// any other count leaves the match unchanged. Its log messages use the name
        /// RangeMatchEvaluator.
        /// </summary>
        private static string RangeMatch1Evaluator(Match match)
        {
            #region Logging
            LoggerUtility.LogInfo("Starting BlockConverter.RangeMatchEvaluator()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.RangeMatchEvaluator()");
            #endregion
            string returnObject = match.Value;
            string startRangeValue = match.Groups["StartValue"].Value;
            string endRangeValue = match.Groups["EndValue"].Value;
            string variable = match.Groups["Variable"].Value;
            int dots = match.Groups["Dots"].Value.Count();

            if (dots == 2)
            {
                returnObject = returnObject.Replace(returnObject, $"({variable} >= {startRangeValue} && {variable} <= {endRangeValue})");
            }
            else if (dots == 3)
            {
                returnObject = returnObject.Replace(returnObject, $"({variable} >= {startRangeValue} && {variable} < {endRangeValue})");
            }

            #region Logging
            LoggerUtility.LogInfo("Ending BlockConverter.RangeMatchEvaluator()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.RangeMatchEvaluator()");
            #endregion
            return returnObject;
        }

        /// <summary>
        /// Collects one block like GetAmapBlockCode, with two differences in counting. An "if" line
        /// that also ends with "end" is a one-line conditional and does not open a level. A line
        /// containing " case " anywhere opens a level, so "rate = case income" counts as an opener
        /// even though it starts with an assignment. The count starts at 1 and the line that brings
        /// it to zero is the last one returned.
        /// </summary>
        private static LinkedList<string> GetComputeTaxBlockCode(LinkedList<string> lines)
        {
            #region Logging
            LoggerUtility.LogInfo("Starting BlockConverter.GetComputeTaxBlockCode()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GetComputeTaxBlockCode()");
            #endregion
            //Set the return object as a variable that will be returned at the end of the method
            var returnObject = new LinkedList<string>();

            try
            {
                var findMatch = false;
                var blockDepth = 1;
                foreach (var line in lines)
                {
                    //Break out once we have reached the end of the case block
                    if (findMatch)
                    {
                        break;
                    }
                    // A line such as "if a then b end" starts with "if" and ends with "end". It is
                    // neither counted as an opener nor as a closer, because it does not start with
                    // "end".
                    if (line.Trim().StartsWith(@"if") && !line.Trim().EndsWith("end"))
                    {
                        blockDepth++;
                    }
                    // Only the " case " test runs on the untrimmed line, and the spaces on both
                    // sides stop it from matching words that merely contain "case".
                    if (line.Trim().StartsWith(@"case") || line.Contains(" case "))
                    {
                        blockDepth++;
                    }
                    if (line.Trim().StartsWith(@"end"))
                    {
                        blockDepth--;
                    }

                    returnObject.AddLast(line);
                    if (blockDepth <= 0)
                    {
                        findMatch = true;
                    }
                }
            }
            catch (Exception ex)
            {
                //Log any exception that may have occurred
                LoggerUtility.LogException(ex, "BlockConverter.GetComputeTaxBlockCode");
                NotificationUtility.NotifyException(ex, "BlockConverter.GetComputeTaxBlockCode");
                //Rethrow the exception so the caller can catch it if they need to
                throw;
            }
            #region Logging
            LoggerUtility.LogInfo("Ending BlockConverter.GetComputeTaxBlockCode()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GetComputeTaxBlockCode()");
            #endregion
            return returnObject;
        }

        /// <summary>
        /// Tests only the first line against the given regex. When it matches, the method sets the
        /// out flag and copies lines up to and including the first line whose trimmed text is
        /// exactly "end". Nested blocks are not tracked, so an inner "end" stops the copy. When it
        /// does not match, the result is empty and the flag stays false. The list must contain at
        /// least one line, because First is null on an empty LinkedList.
        /// </summary>
        private static LinkedList<string> ComputeTaxDef_GetCaseStatement(LinkedList<string> lines, Regex caseStatementRegex, out bool caseStatementFound)
        {
            //Outlined as a variable so that it can be returned
            var returnObject = new LinkedList<string>();

            //Outlined as a variable so it can be returned
            caseStatementFound = false;
            
            var matchFound = caseStatementRegex.Match(lines.First.Value);
            if (matchFound.Success)
            {
                caseStatementFound = true;
                // ElementAt walks the linked list from its head on every call, so the cost grows
                // with the square of the block length.
                for (var count = 0; count < lines.Count; count++)
                {
                    var line = lines.ElementAt(count);
                    returnObject.AddLast(line);
                    // Only a line that is exactly "end" after trimming stops the copy. A line such
                    // as "end;" is copied and the scan continues.
                    if (line.Trim().Equals(@"end"))
                    {
                        break;
                    }
                }
            }
            return returnObject;
        }

        /// <summary>
        /// Rewrites the when/else branches of a Ruby case statement into a JavaScript if / else if
        /// / else chain that compares caseCondition against numeric ranges. Each branch emits a
        /// header, one body statement and a closing brace. The body is the text after ":" or "then"
        /// on the when line, or else the next line. A body that is an assignment "name = ..." is
        /// kept as written and the name is remembered. Any other body is assigned to
        /// computeTaxResult. After the loop, a declaration is added at the front and a return
        /// statement at the end.
        /// </summary>
        private static LinkedList<string> ComputeTaxDef_ConvertCaseStatement(LinkedList<string> lines, string caseCondition)
        {
            //Set the return object as a variable that will be returned at the end of the method
            var returnObject = new LinkedList<string>();

            // Captures the identifier on the left of an "=". Whether a body is a variable
            // assignment or a bare value to return is decided by this match.
            var variableAssignmentRegex = new Regex(@"\s*(?<Variable>[a-zA-Z_0-9]+)\s*=\s*.+");
            // Matches a when branch with a parenthesised numeric range. Example: "when (0..9525)
            // then income * 0.1" gives LowestValue "0", Dots "..", BiggestValue "9525", Then
            // "then" and Operation "income * 0.1". The bounds may contain decimal parts such as
            // "0.5".
            var whenStatementRegex = new Regex(@"(?<When>\s*when\s*\((?<LowestValue>[0-9]+(\.[0-9]+)*)(?<Dots>\.\.+)(?<BiggestValue>[0-9]+(\.[0-9]+)*)\)\s*(?<Equal>:)*(?<Then>then)*\s*(?<Operation>.*))");
            var elseStatementRegex = new Regex(@"else\s*(?<ElseOperation>.*)");
            var assignToReturnValue = false;
            var assignToVariable = false;
            var returnOrAssignVariable = string.Empty;
            // Lines are visited by index through ElementAt, which keeps the neighbouring line
            // reachable as nextline.
            for (var count = 0; count < lines.Count; count++)
            {                
                var line = lines.ElementAt(count);
                // ElementAtOrDefault returns null past the last line, and the coalesce turns that
                // into an empty string so that Match and TrimEnd receive a non-null value.
                var nextline = lines.ElementAtOrDefault(count + 1) ?? string.Empty;
                var whenMatch = whenStatementRegex.Match(line);
                // Both patterns are tested on every line and neither is anchored, so a single line
                // can emit both a when branch and an else branch.
                var elseMatch = elseStatementRegex.Match(line);
                if (whenMatch.Success)
                {
                    var lowestValue = whenMatch.Groups["LowestValue"].Value;
                    var biggestValue = whenMatch.Groups["BiggestValue"].Value;
                    var dots = whenMatch.Groups["Dots"].Value.Count();
                    // The first header emitted starts with "if", and every later branch becomes
                    // "else if". Trace with caseCondition "income": "when (0..100) then 0" gives
                    // "if(income>=0 && income<=100) {", "computeTaxResult = 0;", "}". A following
                    // "when (100...200) : rate = 2" gives "else if(income>=100 && income<200) {",
                    // "rate = 2;", "}".
                    var ifCheck = returnObject.Any(x => x.StartsWith(@"if")) ? "else if" : "if";
                    if (dots == 2)
                    {
                        returnObject.AddLast(ifCheck + $"({caseCondition}>={lowestValue} && {caseCondition}<={biggestValue})" + " {");
                    }
                    else if (dots == 3)
                    {
                        returnObject.AddLast(ifCheck + $"({caseCondition}>={lowestValue} && {caseCondition}<{biggestValue})" + " {");
                    }
                    string thisIfCondition;
                    // A ":" or "then" on the when line means the operation is inline. Without
                    // either, the body is taken from the following line.
                    if (!string.IsNullOrWhiteSpace(whenMatch.Groups["Equal"].Value) || !string.IsNullOrWhiteSpace(whenMatch.Groups["Then"].Value))
                    {                        
                        var operation = whenMatch.Groups["Operation"].Value;
                        var operationMatch = variableAssignmentRegex.Match(operation);
                        // An inline assignment is emitted as written with a trailing semicolon.
                        // The variable it assigns becomes the candidate to declare and return.
                        if (operationMatch.Success)
                        {
                            assignToVariable = true;
                            returnOrAssignVariable = operationMatch.Groups["Variable"].Value;
                            thisIfCondition = $"{operation.TrimEnd()};";
                        }
                        else
                        {
                            assignToReturnValue = true;
                            thisIfCondition = $"computeTaxResult = {operation.TrimEnd()};";
                        }
                    }
                    else
                    {
                        // The next line is used as the body but is not skipped. On its own pass it
                        // emits nothing unless it matches the when or else pattern.
                        var nextLineMatch = variableAssignmentRegex.Match(nextline);
                        if (nextLineMatch.Success)
                        {
                            assignToVariable = true;
                            returnOrAssignVariable = nextLineMatch.Groups["Variable"].Value;
                            thisIfCondition = $"{nextline.TrimEnd()};";
                        }
                        else
                        {
                            assignToReturnValue = true;
                            thisIfCondition = $"computeTaxResult = {nextline.TrimEnd()};";

                        }
                    }                    
                    returnObject.AddLast(thisIfCondition);
                    returnObject.AddLast(@"}");
                }
                // The else branch follows the same rules as a when branch: the inline text after
                // "else" is used, or the next line when that text is blank.
                if (elseMatch.Success)
                {
                    returnObject.AddLast("else {");
                    string thisElseCondition;
                    var elseOperation = elseMatch.Groups["ElseOperation"].Value;                    
                    if (!string.IsNullOrWhiteSpace(elseOperation))
                    {
                        var operationMatch = variableAssignmentRegex.Match(elseOperation);
                        if (operationMatch.Success)
                        {
                            assignToVariable = true;
                            returnOrAssignVariable = operationMatch.Groups["Variable"].Value;
                            thisElseCondition = $"{elseOperation.TrimEnd()};";
                        }
                        else
                        {
                            assignToReturnValue = true;
                            thisElseCondition = $"computeTaxResult = {elseOperation.TrimEnd()};";
                        }
                    }
                    else
                    {
                        var nextLineMatch = variableAssignmentRegex.Match(nextline);
                        if (nextLineMatch.Success)
                        {
                            assignToVariable = true;
                            returnOrAssignVariable = nextLineMatch.Groups["Variable"].Value;
                            thisElseCondition = $"{nextline.TrimEnd()};";
                        }
                        else
                        {
                            assignToReturnValue = true;                            
                            thisElseCondition = $"computeTaxResult = {nextline.TrimEnd()};";

                        }
                    }
                    returnObject.AddLast(thisElseCondition);
                    returnObject.AddLast(@"}");
                }
            }
            // computeTaxResult wins whenever any branch used it, even if other branches assigned a
            // named variable. Otherwise the last variable name seen is declared and returned. If
            // no branch was found, no declaration or return is added.
            if (assignToReturnValue)
            {
                returnObject.AddFirst("var computeTaxResult;");
                returnObject.AddLast("return computeTaxResult;");
            }
            else if (assignToVariable)
            {
                returnObject.AddFirst($"var {returnOrAssignVariable};");
                returnObject.AddLast($"return {returnOrAssignVariable};");
            }
            return returnObject;
        }

        /// <summary>
        /// Collects a block like GetAmapBlockCode but counts only "if" lines as openers. "case"
        /// lines do not change the count.
        /// </summary>
        private static LinkedList<string> GetIsLeapYearBlockCode(LinkedList<string> lines)
        {
            #region Logging
            LoggerUtility.LogInfo("Starting BlockConverter.GetIsLeapYearBlockCode()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GetIsLeapYearBlockCode()");
            #endregion
            //Set the return object as a variable that will be returned at the end of the method
            var returnObject = new LinkedList<string>();

            try
            {
                var findMatch = false;
                var blockDepth = 1;
                foreach (var line in lines)
                {
                    //Break out once we have reached the end of the case block
                    if (findMatch)
                    {
                        break;
                    }
                    // The count starts at 1. For example, "if y % 4 == 0", "true", "end", "end"
                    // moves it 1→2→2→1→0, and all four lines are returned.
                    if (line.Trim().StartsWith(@"if"))
                    {
                        blockDepth++;
                    }
                    if (line.Trim().StartsWith(@"end"))
                    {
                        blockDepth--;
                    }

                    returnObject.AddLast(line);
                    if (blockDepth <= 0)
                    {
                        findMatch = true;
                    }
                }
            }
            catch (Exception ex)
            {
                //Log any exception that may have occurred
                LoggerUtility.LogException(ex, "BlockConverter.GetIsLeapYearBlockCode");
                NotificationUtility.NotifyException(ex, "BlockConverter.GetIsLeapYearBlockCode");
                //Rethrow the exception so the caller can catch it if they need to
                throw;
            }
            #region Logging
            LoggerUtility.LogInfo("Ending BlockConverter.GetIsLeapYearBlockCode()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GetIsLeapYearBlockCode()");
            #endregion
            return returnObject;
        }

        /// <summary>
        /// No opener is counted here. The result is every line up to and including the first line
        /// whose trimmed text starts with "end", or the whole list if there is no such line.
        /// </summary>
        private static LinkedList<string> GetMakeFloatBlockCode(LinkedList<string> lines)
        {
            #region Logging
            LoggerUtility.LogInfo("Starting BlockConverter.GetMakeFloatBlockCode()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GetMakeFloatBlockCode()");
            #endregion
            //Set the return object as a variable that will be returned at the end of the method
            var returnObject = new LinkedList<string>();

            try
            {
                var findMatch = false;
                var blockDepth = 1;
                foreach (var line in lines)
                {
                    //Break out once we have reached the end of the case block
                    if (findMatch)
                    {
                        break;
                    }
                    if (line.Trim().StartsWith(@"end"))
                    {
                        blockDepth--;
                    }

                    returnObject.AddLast(line);
                    if (blockDepth <= 0)
                    {
                        findMatch = true;
                    }
                }
            }
            catch (Exception ex)
            {
                //Log any exception that may have occurred
                LoggerUtility.LogException(ex, "BlockConverter.GetMakeFloatBlockCode");
                NotificationUtility.NotifyException(ex, "BlockConverter.GetMakeFloatBlockCode");
                //Rethrow the exception so the caller can catch it if they need to
                throw;
            }
            #region Logging
            LoggerUtility.LogInfo("Ending BlockConverter.GetMakeFloatBlockCode()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GetMakeFloatBlockCode()");
            #endregion
            return returnObject;
        }

        /// <summary>
        /// Returns 1 when any line of the block contains one of three literal templates, and 0
        /// otherwise. The "#{x}" text is compared literally, because these are not C# interpolated
        /// strings. The loop keeps scanning after a hit, but the result cannot change back to 0.
        /// </summary>
        private static int CheckGreenListVersion(List<string> doblock)
        {
            #region Logging
            LoggerUtility.LogInfo("Starting BlockConverter.CheckGreenListVersion()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.CheckGreenListVersion()");
           
            #endregion
            //Set the return object as a variable that will be returned at the end of the method
            int returnObject = 0;

            try
            {
                string template3_0 = "#{x}.to_c! if (!#{x}.trim().isEmpty())";
                string templateBMA_3_0 = "\"#{x}\".to_c()! if (!\"#{x}\".trim().isEmpty())";
                string templatePullForm = "\"#{x}\".to_c() if (!\"#{x}\".trim().isEmpty())";

                foreach (var line in doblock) //Searching in block for to_c
                {
                    if (line.Contains(template3_0) || line.Contains(templateBMA_3_0) || line.Contains(templatePullForm))
                    {
                        returnObject = 1;
                    }
                }
            }
            catch (Exception ex)
            {
                //Log any exception that may have occurred
                LoggerUtility.LogException(ex, "BlockConverter.CheckGreenListVersion");
                NotificationUtility.NotifyException(ex, "BlockConverter.CheckGreenListVersion");
                //Rethrow the exception so the caller can catch it if they need to
                throw;
            }
            #region Logging
            LoggerUtility.LogInfo("Ending BlockConverter.CheckGreenListVersion()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.CheckGreenListVersion()");
            #endregion
            return returnObject;
        }
        /// <summary>
        /// Removes a do block from the front of the caller's list and returns it, so the caller's
        /// list is shortened by the lines taken. The count starts at 1. It rises on lines beginning
        /// "if(" or "if (" and falls on lines that are only "end" in any letter case. Example:
        /// "x.each do", "if (a)", "b", "end", "end", "rest" moves the count 1→1→2→2→1→0. The first
        /// five lines are returned and "rest" stays in the list. An empty list fails at
        /// First.Value.
        /// </summary>
        private static List<string> GetGreenListDoBlock(LinkedList<string> lines)
        {
            #region Logging
            LoggerUtility.LogInfo("Starting BlockConverter.GetGreenListDoBlock()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GetGreenListDoBlock()");
            #endregion

            var returnObject = new List<string>();

            // Anchored at both ends, so only a line made of "end" and whitespace counts. "end;"
            // and "end # note" do not close a level.
            var endRegex = new Regex(@"^(\s*)([eE][nN][dD])(\s*)$");
            var ifRegex = new Regex(@"^(\s*)(if)(\s*)(\()");

            try
            {
                var ifCount = 1;
                var endFound = false;
                var line = lines.First.Value;

                while (!endFound)
                {
                    if (ifRegex.Match(line).Success)
                    {
                        ifCount = ifCount + 1;
                    }
                    if (endRegex.Match(line).Success)
                    {
                        ifCount = ifCount - 1;
                    }

                    returnObject.Add(line);
                    // The line is removed from the caller's list as it is taken, so the caller's
                    // list is shortened in place.
                    lines.RemoveFirst();
                    line = string.Empty;

                    if (lines.Count > 0)
                    {
                        line = lines.First.Value;
                    }

                    // The loop stops when the block balances or when the list runs out. An
                    // unbalanced block therefore consumes every remaining line.
                    if (ifCount == 0 || lines.Count == 0)
                    {
                        endFound = true;
                    }
                }
            }
            catch (Exception ex)
            {
                //Log any exception that may have occurred
                LoggerUtility.LogException(ex, "BlockConverter.GetGreenListDoBlock");
                NotificationUtility.NotifyException(ex, "BlockConverter.GetGreenListDoBlock");
                //Rethrow the exception so the caller can catch it if they need to
                throw;
            }
            #region Logging
            LoggerUtility.LogInfo("Ending BlockConverter.GetGreenListDoBlock()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GetGreenListDoBlock()");
            #endregion
            return returnObject;
        }

        /// <summary>
        /// Scans a do block for fixed templates and returns a code of 5, 3, 7 or 9, or 0 if nothing
        /// matches. Within one line, the if/else chain takes the first template that matches in
        /// that order. Across lines the result is overwritten, so the last matching line decides.
        /// Example: a first line containing roundOnlyAMAP8 sets 5, and a later line containing
        /// TemplateNoAMap changes the result to 7.
        /// </summary>
        private static int CheckBlueListVersion(List<string> doblock)
        {
            #region Logging
            LoggerUtility.LogInfo("Starting BlockConverter.CheckBlueListVersion()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.CheckBlueListVersion()");
            
            #endregion
            //Set the return object as a variable that will be returned at the end of the method
            int returnObject = 0;

            try
            {
                string roundOnlyAMAP8 = "#{x}.replace('%0.2f' % #{x}.to_f.round)";
                string toCurrencyAMAP8 = "#{x}.replace(#{x}.to_f.round.to_s";
                string toCurrencyAMAP8Dot = "#{x}.replace(#{x}.to_f.round.toString() + '.')";
                string toCurrencyAMAP8OnlyDot = ".to_f.round.toString() + '.')";
                string TemplateNoAMap = "#{x}.to_c! if (!#{x}.trim().isEmpty())";
                string TemplateNoAMapBMA = "\"#{x}\".to_c()! if (!\"#{x}\".trim().isEmpty())";
                string roundOnlyNoAMAP8 = "#{x}.replace(#{x}.to_f.round.toString())";

                foreach (var line in doblock) //Searching in block for replace and to_c
                {
                    // The order of these tests decides the code when one line contains more than
                    // one template.
                    if (line.Contains(roundOnlyAMAP8))
                    {
                        returnObject = 5;
                    }
                    else if (line.Contains(toCurrencyAMAP8) || line.Contains(toCurrencyAMAP8Dot) || line.Contains(toCurrencyAMAP8OnlyDot))
                    {
                        returnObject = 3;
                    }
                    else if (line.Contains(TemplateNoAMap) || line.Contains(TemplateNoAMapBMA))
                    {
                        returnObject = 7;
                    }
                    else if (line.Contains(roundOnlyNoAMAP8))
                    {
                        returnObject = 9;
                    }
                }
            }
            catch (Exception ex)
            {
                //Log any exception that may have occurred
                LoggerUtility.LogException(ex, "BlockConverter.CheckBlueListVersion");
                NotificationUtility.NotifyException(ex, "BlockConverter.CheckBlueListVersion");
                //Rethrow the exception so the caller can catch it if they need to
                throw;
            }
            #region Logging
            LoggerUtility.LogInfo("Ending BlockConverter.CheckBlueListVersion()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.CheckBlueListVersion()");
            #endregion
            return returnObject;
        }

        /// <summary>
        /// Same consumption as GetGreenListDoBlock. Lines are removed from the front of the
        /// caller's list until the if/end count drops from 1 to 0 or the list is empty. An empty
        /// list fails at First.Value.
        /// </summary>
        private static List<string> GetBlueListDoBlock(LinkedList<string> lines)
        {
            #region Logging
            LoggerUtility.LogInfo("Starting BlockConverter.GetBlueListDoBlock()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GetBlueListDoBlock()");
            #endregion

            var returnObject = new List<string>();

            var endRegex = new Regex(@"^(\s*)([eE][nN][dD])(\s*)$");
            var ifRegex = new Regex(@"^(\s*)(if)(\s*)(\()");

            try
            {
                var ifCount = 1;
                var endFound = false;
                var line = lines.First.Value;

                while (!endFound)
                {
                    if (ifRegex.Match(line).Success)
                    {
                        ifCount = ifCount + 1;
                    }
                    if (endRegex.Match(line).Success)
                    {
                        ifCount = ifCount - 1;
                    }

                    returnObject.Add(line);
                    lines.RemoveFirst();
                    line = string.Empty;

                    if (lines.Count > 0)
                    {
                        line = lines.First.Value;
                    }

                    if (ifCount == 0 || lines.Count == 0)
                    {
                        endFound = true;
                    }
                }
            }
            catch (Exception ex)
            {
                //Log any exception that may have occurred
                LoggerUtility.LogException(ex, "BlockConverter.GetBlueListDoBlock");
                NotificationUtility.NotifyException(ex, "BlockConverter.GetBlueListDoBlock");
                //Rethrow the exception so the caller can catch it if they need to
                throw;
            }
            #region Logging
            LoggerUtility.LogInfo("Ending BlockConverter.GetBlueListDoBlock()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GetBlueListDoBlock()");
            #endregion
            return returnObject;
        }

        /// <summary>
        /// Only "end" lines change the count. The block ends at the first line whose trimmed text
        /// starts with "end", and that line is included. If there is no such line, the whole list
        /// is returned.
        /// </summary>
        private static LinkedList<string> GetProcessIdBlockCode(LinkedList<string> lines)
        {
            #region Logging
            LoggerUtility.LogInfo("Starting BlockConverter.GetProcessIdBlockCode()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GetProcessIdBlockCode()");
            #endregion
            //Set the return object as a variable that will be returned at the end of the method
            var returnObject = new LinkedList<string>();

            try
            {
                var findMatch = false;
                var blockDepth = 1;
                foreach (var line in lines)
                {
                    //Break out once we have reached the end of the case block
                    if (findMatch)
                    {
                        break;
                    }
                    if (line.Trim().StartsWith(@"end"))
                    {
                        blockDepth--;
                    }

                    returnObject.AddLast(line);
                    if (blockDepth <= 0)
                    {
                        findMatch = true;
                    }
                }
            }
            catch (Exception ex)
            {
                //Log any exception that may have occurred
                LoggerUtility.LogException(ex, "BlockConverter.GetProcessIdBlockCode");
                NotificationUtility.NotifyException(ex, "BlockConverter.GetProcessIdBlockCode");
                //Rethrow the exception so the caller can catch it if they need to
                throw;
            }
            #region Logging
            LoggerUtility.LogInfo("Ending BlockConverter.GetProcessIdBlockCode()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GetProcessIdBlockCode()");
            #endregion
            return returnObject;
        }

        /// <summary>
        /// Only "case" lines open a level here. For example, "case f", "when 1", "end", "end" moves
        /// the count 1→2→2→1→0, and the four lines are returned.
        /// </summary>
        private static LinkedList<string> GetFieldFormatterBlockCode(LinkedList<string> lines)
        {
            #region Logging
            LoggerUtility.LogInfo("Starting BlockConverter.GetFieldFormatterBlockCode()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GetFieldFormatterBlockCode()");
            #endregion
            //Set the return object as a variable that will be returned at the end of the method
            var returnObject = new LinkedList<string>();

            try
            {
                var findMatch = false;
                var formatterElementsCount = 1;
                foreach (var line in lines)
                {
                    //Break out once we have reached the end of the case block
                    if (findMatch)
                    {
                        break;
                    }
                    if (line.Trim().StartsWith(@"case"))
                    {
                        formatterElementsCount++;
                    }
                    if (line.Trim().StartsWith(@"end"))
                    {
                        formatterElementsCount--;
                    }

                    returnObject.AddLast(line);
                    if (formatterElementsCount <= 0)
                    {
                        findMatch = true;
                    }
                }
            }
            catch (Exception ex)
            {
                //Log any exception that may have occurred
                LoggerUtility.LogException(ex, "BlockConverter.GetFieldFormatterBlockCode");
                NotificationUtility.NotifyException(ex, "BlockConverter.GetFieldFormatterBlockCode");
                //Rethrow the exception so the caller can catch it if they need to
                throw;
            }
            #region Logging
            LoggerUtility.LogInfo("Ending BlockConverter.GetFieldFormatterBlockCode()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GetFieldFormatterBlockCode()");
            #endregion
            return returnObject;
        }

        /// <summary>
        /// MatchEvaluator that ignores the match and replaces every hit with the same fixed call
        /// text.
        /// </summary>
        private static string CdDataReplace(Match match)
        {
            return "amap_8(cd_data[x])";
        }

        /// <summary>
        /// Wraps each "#{...}" Ruby interpolation in double quotes unless a quote already sits
        /// right before or right after it. Example: "x = #{a}.to_f" gives PreCh " ", StringSub
        /// "#{a}" and PostCh ".", producing 'x = "#{a}".to_f'. The pattern needs one character
        /// before the "#", so an interpolation at the very start of a line is not matched. At the
        /// end of a line, PostCh is empty and quotes are still added.
        /// </summary>
        private static string CheckForStringSubstitutionLine(string replacedline)
        {
            #region Logging
            LoggerUtility.LogInfo("Starting BlockConverter.CheckForStringSubstitutionLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.CheckForStringSubstitutionLine()");
            
            #endregion
            string returnObject = replacedline;

            try
            {
                // The balancing groups push an "open" capture for each "{" and pop one for each
                // "}". The conditional (?(open)(?!)) fails if any brace is left open, so nested
                // braces stay inside one StringSub.
                Regex stringSubRegex = new Regex(@"(?<CodeBlock>(?<PreCh>.)(?<StringSub>\#\{(?:[^\{\}]|(?<open>\{)|(?<-open>\}))*(?(open)(?!))\})(?<PostCh>.|$))");
                if (stringSubRegex.Match(returnObject).Success)
                {
                    returnObject = stringSubRegex.Replace(returnObject, StringSubMatch);
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.CheckForStringSubstitutionLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.CheckForStringSubstitutionLine");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.CheckForStringSubstitutionLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.CheckForStringSubstitutionLine()");
            return returnObject;
        }
        private static string StringSubMatch(Match match)
        {
            string returnObject = match.Value;
            // Quotes are added only when neither neighbour is a double quote. This keeps an
            // already quoted '"#{a}"' unchanged.
            if ((match.Groups["PreCh"].Value != @"""") && (match.Groups["PostCh"].Value != @""""))
            {
                // PreCh and PostCh were consumed by the match, so they are written back around the
                // quoted substitution.
                returnObject = match.Groups["PreCh"].Value + "\"" + match.Groups["StringSub"].Value + "\"" + match.Groups["PostCh"].Value;
            }
            return returnObject;
        }

        /// <summary>
        /// MatchEvaluator that writes numbered groups 1 to 5 back in order, then the Array group
        /// inside square brackets, then group 7. Group 6 is not written out by number.
        /// </summary>
        private static string MinMaxCall(Match match)
        {
            return match.Groups[1].Value + match.Groups[2].Value + match.Groups[3].Value + match.Groups[4].Value + match.Groups[5].Value + "[" + match.Groups["Array"].Value + "]" + match.Groups[7].Value;
        }

        /// <summary>
        /// Wraps each "boxN_M.to_i / boxN_M.to_i" division in Math.floor. Example: "t = box1_2.to_i
        /// / box3_4.to_i" becomes "t = Math.floor(box1_2.to_i / box3_4.to_i)". Box numbers must
        /// start with a digit from 1 to 9, so "box0_1" is not matched. Lines without a match are
        /// copied unchanged. An empty input gives an empty new list.
        /// </summary>
        public static void RefactorRubyIntegerDivision(ref LinkedList<string> lines)
        {
            #region Logging
            LoggerUtility.LogInfo("Starting BlockConverter.RefactorRubyIntegerDivision()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.RefactorRubyIntegerDivision()");
            
            #endregion

            var returnObject = new LinkedList<string>();

            try
            {
                // With no lines, the loop is skipped and the caller still receives the new, empty
                // list.
                if (lines.Any())
                {
                    var integerDiviersionRegex = new Regex(@"(box[1-9][0-9]*_[0-9]+\.to_i\s*\/\s*box[1-9][0-9]*_[0-9]+\.to_i)");
                    foreach (var line in lines)
                    {
                        string newLine = line;
                        if (integerDiviersionRegex.IsMatch(newLine))
                        {
                            newLine = integerDiviersionRegex.Replace(newLine, EvaluateIntegerDivision);
                        }

                        returnObject.AddLast(newLine);
                    }
                }
            }
            catch (Exception ex)
            {
                //Log any exception that may have occurred

                LoggerUtility.LogException(ex, "BlockConverter.RefactorRubyIntegerDivision");
                NotificationUtility.NotifyException(ex, "BlockConverter.RefactorRubyIntegerDivision");
                //Rethrow the exception so the caller can catch it if they need to
                throw;
            }
            #region Logging
            LoggerUtility.LogInfo("Ending BlockConverter.RefactorRubyIntegerDivision()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.RefactorRubyIntegerDivision()");
            #endregion

            // The caller's variable is pointed at the new list, and the old list object is left
            // unchanged. If an exception was thrown, this assignment never runs, so the caller
            // keeps the original list.
            lines = returnObject;
        }

        /// <summary>
        /// A Match converts to its matched text in the interpolation, so the whole division
        /// expression goes inside Math.floor.
        /// </summary>
        private static string EvaluateIntegerDivision(Match match)
        {
            return $"Math.floor({match})";
        }
        #endregion
    }
}
