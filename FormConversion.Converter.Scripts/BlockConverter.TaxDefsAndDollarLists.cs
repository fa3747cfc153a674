/*
 * Rewrites recognised blocks of Ruby-like form script into JavaScript-like text, one block per
 * call, taking lines from the front of a shared input list and appending output lines to a shared
 * output list. Most Check_ methods look only at the first input line: if it opens a block they
 * know, they remove that block from the input, append replacement lines that each end in "\n", and
 * return true; otherwise they leave both lists as they are and return false, so a caller can try
 * one check after another on the same lists. Check_ComputeTaxDef converts the body line by line
 * with a list of regexes and records any variables it declares in the shared ScriptVariables. The
 * compute_tax-with-status, is_leap_year and make_float checks throw the body away and emit fixed
 * text from StaticCode instead. Check_Eval rewrites the whole list through its ref parameter.
 * Every method logs and notifies on entry and exit, and on an exception it logs, notifies and
 * rethrows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using FormConversion.Shared;
using FormConversion.Shared.ScriptConverter;
using FormConversion.Shared.Contracts;

namespace FormConversion.Converter.Scripts
{
    public static partial class BlockConverter
    {
        /// <summary>
        /// Converts a "def compute_tax(&lt;param&gt;)" block into a JavaScript function. Each body
        /// line goes through an ordered chain of regexes, and converted lines collect in
        /// resultLines. When the body is done, the function header, a to_f conversion of the
        /// parameter and a closing brace are added around them, and the whole block is copied to
        /// outLines. Variables assigned inside if/else branches are declared once at the top and
        /// added to variableNames, so later conversions can see them.
        /// </summary>
        public static bool Check_ComputeTaxDef(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames)
        {
            bool status = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_ComputeTaxDef()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ComputeTaxDef()");
            try
            {
                // With a null list, lines?.Count is null and "null > 0" is false, so a null or
                // empty list skips the block and the method returns false.
                if (lines?.Count > 0)
                {
                    //Find the COMPUTE_TAX definition
                    var regDef = new Regex(@"def\s+compute_tax\((?<Parameter>[a-zA-Z_]+)\)");
                    var line = lines.First.Value;
                    // Only the first line is tested for the definition. A blank or whitespace-only
                    // first line means there is no match and the method returns false.
                    if (line.Trim().Length > 0)
                    {
                        var match = regDef.Match(line);
                        if (match.Success)
                        {
                            var resultLines = new LinkedList<string>();


                            // One-line guard such as "return 0 if (income < 1000)", giving Value
                            // "0" and Condition "income < 1000". The right-hand side of the
                            // comparison must be a plain number.
                            var regCondition1 = new Regex(@"\s*return\s*(?<Value>([0-9]+(\.[0-9]+)*))\s*if\s*\((?<Condition>[a-zA-Z_0-9]+\s*[<>=]+\s*([0-9]+(\.[0-9]+)*))\)");
                            // Same shape as regCondition1 with "unless". Its output wraps the
                            // condition in "!(...)", so "return 0 unless (a > 50)" becomes "if
                            // (!(a > 50)) return 0;".
                            var regCondition2 = new Regex(@"\s*return\s*(?<Value>([0-9]+(\.[0-9]+)*))\s*unless\s*\((?<Condition>[a-zA-Z_0-9]+\s*[<>=]+\s*([0-9]+(\.[0-9]+)*))\)");
                            // Handles "if (a > 100) then return 5 end", where the returned value
                            // is numeric. The comparison number needs at least two digits because
                            // it is [0-9]+\.*[0-9]+, so 100 or 1.5 match but a single digit 5 does
                            // not.
                            var regConditionThen1 = new Regex(@"\s*if\s*\((?<Condition>[a-zA-Z_0-9]+\s*[<>=]+\s*[0-9]+\.*[0-9]+)\)\s*then\s*return\s*(?<Value>[0-9]+(\.[0-9]+)*)\s*end\s*");
                            // Same as regConditionThen2's numeric sibling, but the value is any
                            // text up to a ")" followed by "end". For example, "if (a > 100) then
                            // return (a * 0.1) end" gives Value "(a * 0.1)". The lazy match grows
                            // past inner ")" until "end" follows.
                            var regConditionThen2 = new Regex(@"(\s*)(if)(\s*)(\()(\s*)(?<Condition>[a-zA-Z_0-9]+\s*[<>=]+\s*[0-9]+\.*[0-9]+)(\s*)(\))(\s*)(then)(\s*)(return)(\s*)(?<Value>.*?\))(\s*)(end)(\s*)");
                            // Matches one fixed shape only, "return Math.max(net_taxable_income *
                            // 0.1, 50) if (net_taxable_income > 1000)". It is anchored at both
                            // ends, with exactly one whitespace character around "if" and a ", "
                            // separator.
                            var regCondition3 = new Regex(@"^(\s*)(return)(\s*)(Math.max\(net_taxable_income \* )(?<Value1>[0-9.]+)(\, )(?<Value2>[0-9.]+)(\))(\s)(if)(\s)(\(net_taxable_income )(?<Operator>[<>=]+)(\s)(?<Value3>[0-9.]+)(\))(\s*)$");
                            //Note: use $  instead of \s* at the end for this!
                            var regConditionIf = new Regex(@"^(\s*)(if)(\s*)(\()(\s*)(?<Condition>[a-zA-Z_0-9]+\s*[<>=]+\s*[0-9]+\.*[0-9]+)(\s*)(\))(\s*)(then)(\s*)(?<Value>.*?\))(\s*)$");
                            //Note: use $  instead of \s* at the end for this!
                            var regConditionElsIf = new Regex(@"^(\s*)(elsif)(\s*)(\()(\s*)(?<Condition>[a-zA-Z_0-9]+\s*[<>=]+\s*[0-9]+\.*[0-9]+)(\s*)(\))(\s*)(then)(\s*)(?<Value>.*)(\s*)$");

                            // A bare "if (cond)" line with no "then". It is paired with the
                            // following line by the branch below, and regElseIfStartLine does the
                            // same for "elsif (cond)".
                            var regIfStartLine = new Regex(@"^(\s*)(if)(\s*)(\()(\s*)(?<Condition>[a-zA-Z_0-9]+\s*[<>=]+\s*[0-9]+\.*[0-9]+)(\s*)(\))(\s*)$");
                            var regElseIfStartLine = new Regex(@"^(\s*)(elsif)(\s*)(\()(\s*)(?<Condition>[a-zA-Z_0-9]+\s*[<>=]+\s*[0-9]+\.*[0-9]+)(\s*)(\))(\s*)$");
                            // Catches "else" with or without trailing text. Because it is tested
                            // after the elsif patterns, an "elsif" line never reaches it.
                            var regElseLastLine = new Regex(@"^(\s*)(else)(\s*)(?<Value>.*)$");
                            // Matches a sum of two ternaries on a, such as "(a > 100 ? 5 : 0) + (a
                            // > 200 ? a * 0.1 : 0)". The line must start with "(" and contain no
                            // leading indentation.
                            var regFourState = new Regex(@"^(\()(a > )(?<Condition1>[0-9]+\.?[0-9]*)(\s*)(\?)(?<Value1a>.*?)(\s*)(:)(\s*)(?<Value1b>.*?)(\))(\s*)(\+)(\s*)(\()(a > )(?<Condition2>[0-9]+\.?[0-9]*)(\s*)(\?)(\s*)(?<Value2a>.*?)(\s*)(:)(\s*)(?<Value2b>.*?)(\))(\s*)$");

                            // Detects a simple assignment "name = ...". The name may contain
                            // letters only, so names with digits or underscores are not declared
                            // by the branches below.
                            var regSimpleVariableNames = new Regex(@"^(\s*)(?<Variable>[a-zA-Z]+)(\s*)(=)(.*)$");
                            // Matches "case x" or "case (x)". Both alternatives use the group name
                            // Condition, so Groups["Condition"] yields the variable whichever form
                            // was written.
                            var regCaseStatement = new Regex(@"\s*case\s*((?<Condition>[a-zA-Z_]+)|\((?<Condition>[a-zA-Z_]+)\))");


                            //Get the whole "compute_tax" method definition
                            var innerLines = GetComputeTaxBlockCode(lines);
                            // The count is taken before the loop, because the loop consumes
                            // innerLines. The same number of lines is removed from the front of
                            // lines after conversion.
                            var removeCount = innerLines.Count;

                            // Each pass tests only the first remaining line, and the first
                            // matching branch wins, so the order of the else-if chain decides how
                            // overlapping patterns are treated. Every branch either removes at
                            // least one line or replaces a line with a merged one that a later
                            // branch removes. That is how the loop reaches the end of innerLines.
                            while (innerLines.Any())
                            {
                                //Peek at the first line
                                var firstline = innerLines.First.Value;

                                bool blnIsCase = false;
                                //regCaseStatement
                                LinkedList<String> cases = ComputeTaxDef_GetCaseStatement(innerLines, regCaseStatement, out blnIsCase);
                                if (blnIsCase)
                                {
                                    // The regex is matched again on the current first line, which
                                    // is the "case" line itself, to get the variable the case
                                    // tests.
                                    string sCaseVariable = regCaseStatement.Match(innerLines.First.Value).Groups["Condition"].Value;
                                    var newLines = ComputeTaxDef_ConvertCaseStatement(cases, sCaseVariable);
                                    foreach (string nl in newLines)
                                    {
                                        resultLines.AddLast(nl);
                                    }
                                    // The number of lines removed equals the number of lines in
                                    // the case statement, so the loop resumes at the line after
                                    // it.
                                    for (int i = 0; i < cases.Count; i++)
                                    {
                                        innerLines.RemoveFirst();
                                    }

                                }
                                else if (regCondition1.Match(firstline).Success)
                                {
                                    //Special rule "return <Value> if (<Condition>)"
                                    var returnValue = regCondition1.Match(firstline).Groups["Value"].Value;
                                    var returnCondition = regCondition1.Match(firstline).Groups["Condition"].Value;

                                    //Add it to the results
                                    resultLines.AddLast($"if ({returnCondition}) return {returnValue};");

                                    //Remove it from the inner lines list
                                    innerLines.RemoveFirst();
                                }
                                else if (regCondition2.Match(firstline).Success)
                                {
                                    //Special rule "return <Value> unless (<Condition>)"
                                    var returnValue = regCondition2.Match(firstline).Groups["Value"].Value;
                                    // Outputs the condition negated, because "unless" returns when
                                    // the condition is false.
                                    var returnCondition = regCondition2.Match(firstline).Groups["Condition"].Value;

                                    //Add it to the results
                                    resultLines.AddLast($"if (!({returnCondition})) return {returnValue};");

                                    //Remove it from the inner lines list
                                    innerLines.RemoveFirst();
                                }
                                else if (regConditionThen1.Match(firstline).Success)
                                {
                                    //Special rule " if (<Condition>) then return <Value> end"
                                    var returnValue = regConditionThen1.Match(firstline).Groups["Value"].Value;
                                    var returnCondition = regConditionThen1.Match(firstline).Groups["Condition"].Value;

                                    //Add it to the results
                                    resultLines.AddLast($"if ({returnCondition}) return {returnValue};");

                                    //Remove it from the inner lines list
                                    innerLines.RemoveFirst();
                                }
                                else if (regConditionThen2.Match(firstline).Success)
                                {
                                    //Special rule " if (<Condition>) then return <Value> end"
                                    var returnValue = regConditionThen2.Match(firstline).Groups["Value"].Value;
                                    // Worked example: "if (a > 100) then return (a * 0.1) end"
                                    // becomes "if (a > 100) return (a * 0.1);". This is also the
                                    // shape that the bare if-line branch rebuilds and puts back
                                    // for the next pass.
                                    var returnCondition = regConditionThen2.Match(firstline).Groups["Condition"].Value;

                                    //Add it to the results
                                    resultLines.AddLast($"if ({returnCondition}) return {returnValue};");

                                    //Remove it from the inner lines list
                                    innerLines.RemoveFirst();
                                }
                                else if (regCondition3.Match(firstline).Success)
                                {
                                    // Replace rewrites the whole anchored line. "return
                                    // Math.max(net_taxable_income * 0.1, 50) if
                                    // (net_taxable_income > 1000)" becomes "if (net_taxable_income
                                    // > 1000) { return Math.max(net_taxable_income * 0.1, 50); }".
                                    var returnLine = regCondition3.Replace(firstline, "if (net_taxable_income ${Operator} ${Value3}) { return Math.max(net_taxable_income * ${Value1}, ${Value2}); }");
                                    //Add it to the results                                    
                                    resultLines.AddLast(returnLine);

                                    //Remove it from the inner lines list
                                    innerLines.RemoveFirst();
                                }
                                else if (regConditionIf.Match(firstline).Success)
                                {
                                    // For "if (a > 100) then a * 0.1)" the output is "if (a > 100)
                                    // { return (a * 0.1)); }". The Value group keeps its own
                                    // closing ")", and the template adds another.
                                    resultLines.AddLast(regConditionIf.Replace(firstline, "if (${Condition}) { return (${Value}); }"));

                                    //Remove it from the inner lines list
                                    innerLines.RemoveFirst();
                                }
                                else if (regIfStartLine.Match(firstline).Success)
                                {
                                    //remove first line, we have to process 2+ lines together
                                    innerLines.RemoveFirst();
                                    // After the if line is removed, the next line is read
                                    // directly, so this branch relies on a line following the bare
                                    // "if (cond)".
                                    if (regSimpleVariableNames.IsMatch(innerLines.First.Value.Trim()))
                                    {
                                        //add variable detection (there's possibly a simple value setting as (if a > x) then y = ... end. We must declare it before this point.
                                        string vname = regSimpleVariableNames.Replace(innerLines.First.Value.Trim(), "${Variable}");
                                        if (!variableNames.Contains(vname))
                                        {
                                            // Declarations go to the front of resultLines. Because
                                            // the header and the parameter line are added in front
                                            // later, the final order is: function header,
                                            // parameter conversion, declarations (most recently
                                            // found first), then the converted body.
                                            resultLines.AddFirst(string.Format("   var {0}: any;", vname));
                                            variableNames.Add(vname, true, true);
                                        }
                                    }
                                    // Example: "if (a > 100)" followed by "y = a * 0.1" is merged
                                    // into "if (a > 100) then return (y = a * 0.1) end". The
                                    // return value is wrapped in parentheses.
                                    string newLine = firstline + " then return (" + innerLines.First.Value.Trim() + ") end";
                                    innerLines.RemoveFirst();
                                    // The merged line replaces the consumed value line at the
                                    // front of innerLines, so it is converted on the next pass.
                                    // Its "return (...) end" shape fits regConditionThen2.
                                    innerLines.AddFirst(newLine);
                                }
                                else if (regElseIfStartLine.Match(firstline).Success)
                                {
                                    //remove first line, we have to process 2+ lines together
                                    innerLines.RemoveFirst();
                                    if (regSimpleVariableNames.IsMatch(innerLines.First.Value.Trim()))
                                    {
                                        //add variable detection (there's possibly a simple value setting as (if a > x) then y = ... end. We must declare it before this point.
                                        string vname = regSimpleVariableNames.Replace(innerLines.First.Value.Trim(), "${Variable}");
                                        if (!variableNames.Contains(vname))
                                        {
                                            resultLines.AddFirst(string.Format("   var {0}: any;", vname));
                                            variableNames.Add(vname, true, true);
                                        }
                                    }
                                    // Same pairing as for a bare if line, with "elsif" spelled as
                                    // "else if". The merged line goes back onto innerLines and is
                                    // converted on the next pass.
                                    string newLine = firstline.Replace("elsif", "else if") + " then return (" + innerLines.First.Value.Trim() + ") end";
                                    innerLines.RemoveFirst();
                                    innerLines.AddFirst(newLine);
                                }
                                else if (regConditionElsIf.Match(firstline).Success)
                                {
                                    //add elsif branch
                                    resultLines.AddLast(regConditionElsIf.Replace(firstline, "else if (${Condition}) { return (${Value}); }"));

                                    //Remove it from the inner lines list
                                    innerLines.RemoveFirst();
                                }
                                else if (regElseLastLine.Match(firstline).Success)
                                {
                                    // The text after "else" on the same line, such as "0" in "else
                                    // 0". It is empty for a bare "else".
                                    var returnLine = regElseLastLine.Match(firstline).Groups["Value"].Value;

                                    //One-liner else commands without a return value
                                    if (returnLine.Trim().Length == 0)
                                    {
                                        //A (expected) return line is missing so let's peek at the next line and grab text from there
                                        //, remove the current line (which is empty) from processing
                                        innerLines.RemoveFirst();
                                        //and take the next line as the returnLine
                                        firstline = innerLines.First.Value;
                                        // For a bare "else", the else line is removed here and the
                                        // value line is removed after the output is written, so
                                        // this case consumes two lines. Like the if branches, it
                                        // relies on a following line.
                                        returnLine = firstline;
                                        //add variable detection (there's possibly a simple value setting as (if a > x) then y = ... else myvalue end. We must declare it before this point.
                                        if (regSimpleVariableNames.IsMatch(firstline))
                                        {
                                            string vname = regSimpleVariableNames.Replace(firstline, "${Variable}");
                                            if (!variableNames.Contains(vname))
                                            {
                                                resultLines.AddFirst(string.Format("   var {0}: any;", vname));
                                                variableNames.Add(vname, true, true);
                                            }
                                        }
                                    }

                                    // For "else 0" the output is "else { return (0); }". The
                                    // doubled braces are literal braces in string.Format.
                                    resultLines.AddLast(string.Format("else {{ return ({0}); }}", returnLine));

                                    //Remove it from the inner lines list
                                    innerLines.RemoveFirst();
                                }
                                else
                                {
                                    // Lines that match no earlier pattern land here. Only the
                                    // two-ternary shape produces output, and every other line is
                                    // consumed without output.
                                    if (regFourState.Match(firstline).Success)
                                    {
                                        // Each Replace call rewrites the whole anchored match with
                                        // one template, so each call yields one output line. For
                                        // the example above, the first line is "   if (a > 100)
                                        // {", the value lines use "a = 5;" and "a = a + (a *
                                        // 0.1);", and the block ends with "return a;".
                                        resultLines.AddLast(regFourState.Replace(firstline, @"   if (a > ${Condition1}) {"));
                                        resultLines.AddLast(regFourState.Replace(firstline, @"      a = ${Value1a};"));
                                        resultLines.AddLast(regFourState.Replace(firstline, @"   } else {"));
                                        resultLines.AddLast(regFourState.Replace(firstline, @"      a = ${Value1b};"));
                                        resultLines.AddLast(regFourState.Replace(firstline, @"   }"));
                                        resultLines.AddLast(regFourState.Replace(firstline, @"   if (a > ${Condition2}) {"));
                                        resultLines.AddLast(regFourState.Replace(firstline, @"      a = a + (${Value2a});"));
                                        resultLines.AddLast(regFourState.Replace(firstline, "   } else {"));
                                        resultLines.AddLast(regFourState.Replace(firstline, @"      a = a + (${Value2b});"));
                                        resultLines.AddLast(regFourState.Replace(firstline, @"   }"));
                                        resultLines.AddLast(regFourState.Replace(firstline, @"   return a;"));
                                    }

                                    //Remove the line from the inner lines list; unknown code is dropped from the output
                                    innerLines.RemoveFirst();
                                }
                            }


                            //Rename the compute_tax definition                            
                            var parameter = match.Groups["Parameter"].Value;
                            // Example: "def compute_tax(income)" yields "   income =
                            // income.to_f();". The AddFirst after it places the function header
                            // above this line.
                            resultLines.AddFirst($"   {parameter} = {parameter}.to_f();");
                            resultLines.AddFirst("function compute_tax(" + match.Groups["Parameter"].Value + ") {");
                            // Closes the function opened by the header added just above.
                            resultLines.AddLast("}");


                            //Remove the detected and converted input/source code from the input lines
                            for (int i = 0; i < removeCount; i++)
                            {
                                // Removes the compute_tax block from the shared input, so the
                                // caller's next check starts at the line after it.
                                lines.RemoveFirst();
                            }

                            //Write new results
                            foreach (var outline in resultLines)
                            {
                                // Output lines are stored with their own "\n", matching the other
                                // Check_ methods, which also append newline-terminated lines.
                                outLines.AddLast(outline + "\n");
                            }

                            //We're done
                            status = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is rethrown after logging, so the status and "Ending" messages
                // below are written only when no exception occurred.
                LoggerUtility.LogException(ex, "BlockConverter.Check_ComputeTaxDef");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_ComputeTaxDef");
                throw;
            }

            // Logs whether a compute_tax block was converted.
            LoggerUtility.LogDebug("Status : {0}",status);
            NotificationUtility.NotifyDebug("Status : {0}", status);

            LoggerUtility.LogInfo("Ending BlockConverter.Check_ComputeTaxDef()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ComputeTaxDef()");
            return status;
        }

        /// <summary>
        /// Recognises the two-argument "def compute_tax(status, taxable_income)" form. It discards
        /// the user's body and emits the fixed StaticCode.ComputeTaxWithStatus text instead. Its
        /// log messages use the label Check_ComputeTaxDef_Ver2.
        /// </summary>
        public static bool Check_ComputeTaxWithStatusDef(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool status = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_ComputeTaxDef_Ver2()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ComputeTaxDef_Ver2()");
            try
            {
                if (lines?.Count > 0)
                {
                    //Find the COMPUTE_TAX definition
                    var regDef = new Regex(@"def\s+compute_tax\(\s*status\s*,\s*taxable_income\s*\)");
                    var line = lines.First.Value;
                    if (line.Trim().Length > 0)
                    {
                        var match = regDef.Match(line);
                        if (match.Success)
                        {
                            //We found a matching method, let's remove all code, replace it with our own and let's call it (becuase we don't need to inspect and convert user defined code)
                            var innerLines = GetComputeTaxBlockCode(lines);
                            // GetComputeTaxBlockCode supplies the block, and as many lines as it
                            // returns are removed from the front of lines. The block's content is
                            // not used further.
                            for (int i = 0; i < innerLines.Count; i++)
                            {
                                lines.RemoveFirst();
                            }

                            //Write new results
                            foreach (var outline in StaticCode.ComputeTaxWithStatus.Split('\n'))
                            {
                                // The stored text is split on "\n" and each piece gets "\n" back,
                                // so every output entry is one terminated line.
                                outLines.AddLast(outline + "\n");
                            }

                            //We're done
                            status = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_ComputeTaxWithStatusDef");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_ComputeTaxWithStatusDef");
                throw;
            }

            LoggerUtility.LogDebug("Status : {0}", status);
            NotificationUtility.NotifyDebug("Status : {0}", status);

            LoggerUtility.LogInfo("Ending BlockConverter.Check_ComputeTaxDef_Ver2()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ComputeTaxDef_Ver2()");
            return status;
        }

        /// <summary>
        /// Recognises "def is_leap_year(&lt;param&gt;)" under any parameter name made of letters
        /// and underscores. It removes the block found by GetIsLeapYearBlockCode and emits
        /// StaticCode.IsLeapYear in its place.
        /// </summary>
        public static bool Check_IsLeapYearDef(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool status = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_IsLeapYearDef()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_IsLeapYearDef()");
            try
            {
                if (lines?.Count > 0)
                {
                    //Find the IS_LEAP_YEAR definition
                    var regDef = new Regex(@"def\s+is_leap_year\(([a-zA-Z_]+)\)");
                    var line = lines.First.Value;
                    if (line.Trim().Length > 0)
                    {
                        var match = regDef.Match(line);
                        if (match.Success)
                        {
                            //We found a matching method, let's remove all code, replace it with our own and let's call it (becuase we don't need to inspect and convert user defined code)
                            var innerLines = GetIsLeapYearBlockCode(lines);
                            // The count comes from the block helper, so exactly the lines that
                            // helper treats as the definition are removed from lines.
                            for (int i = 0; i < innerLines.Count; i++)
                            {
                                lines.RemoveFirst();
                            }

                            //Write new results
                            foreach (var outline in StaticCode.IsLeapYear.Split('\n'))
                            {
                                outLines.AddLast(outline + "\n");
                            }

                            //We're done
                            status = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_IsLeapYearDef");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_IsLeapYearDef");
                throw;
            }

            LoggerUtility.LogDebug("Status : {0}", status);
            NotificationUtility.NotifyDebug("Status : {0}", status);

            LoggerUtility.LogInfo("Ending BlockConverter.Check_IsLeapYearDef()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_IsLeapYearDef()");
            return status;
        }

        /// <summary>
        /// Recognises "def make_float(*&lt;param&gt;)", a definition with one splat parameter. It
        /// removes the block found by GetMakeFloatBlockCode and emits StaticCode.MakeFloat in its
        /// place.
        /// </summary>
        public static bool Check_MakeFloatDef(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool status = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_MakeFloatDef()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_MakeFloatDef()");
            try
            {
                if (lines?.Count > 0)
                {
                    //Find the MAKE_FLOAT definition
                    var regDef = new Regex(@"def\s+make_float\(\*([a-zA-Z_]+)\)");
                    var line = lines.First.Value;
                    if (line.Trim().Length > 0)
                    {
                        var match = regDef.Match(line);
                        if (match.Success)
                        {
                            //We found a matching method, let's remove all code, replace it with our own and let's call it (becuase we don't need to inspect and convert user defined code)
                            var innerLines = GetMakeFloatBlockCode(lines);
                            for (int i = 0; i < innerLines.Count; i++)
                            {
                                lines.RemoveFirst();
                            }

                            //Write new results
                            foreach (var outline in StaticCode.MakeFloat.Split('\n'))
                            {
                                outLines.AddLast(outline + "\n");
                            }

                            //We're done
                            status = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_MakeFloatDef");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_MakeFloatDef");
                throw;
            }

            LoggerUtility.LogDebug("Status : {0}", status);
            NotificationUtility.NotifyDebug("Status : {0}", status);

            LoggerUtility.LogInfo("Ending BlockConverter.Check_MakeFloatDef()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_MakeFloatDef()");
            return status;
        }

        /// <summary>
        /// Strips eval around two interpolated strings on every line, so eval("#{x}") becomes
        /// "#{x}" and eval("#{box}") becomes "#{box}". Unlike the Check_ methods that return bool,
        /// it consumes nothing and returns nothing.
        /// </summary>
        public static void Check_Eval(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_Eval()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_Eval()");
            try
            {
                // An empty list is left as it is. Any() on a null list throws
                // ArgumentNullException, which is logged and rethrown by the catch below.
                if (lines.Any())
                {
                    var evalstringx = "eval(\"#{x}\")";
                    var evalstringbox = "eval(\"#{box}\")";

                    var result = new LinkedList<string>();

                    foreach (string line in lines)
                    {
                        var nline = line;
                        // Because of the else-if, a line holding both patterns has only the x form
                        // replaced. Each pattern is replaced wherever it occurs on the line.
                        if (line.Contains(evalstringx))
                        {
                            nline = line.Replace(evalstringx, "\"#{x}\"");
                        }
                        else if (line.Contains(evalstringbox))
                        {
                            nline = line.Replace(evalstringbox, "\"#{box}\"");
                        }

                        result.AddLast(nline);
                    }

                    // Because lines is passed by ref, the caller's variable now points to the new
                    // list. Any other reference to the old list still sees the unchanged lines.
                    lines = result;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_Eval");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_Eval");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_Eval()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_Eval()");
        }

        /// <summary>
        /// Replaces a "no_zeroes.each do |x|" loop with a fixed JavaScript loop. The generated loop
        /// clears every listed field whose stored value is exactly "0" or "0.00".
        /// </summary>
        public static bool Check_NoZeroes(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool status = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_NoZeroes()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_NoZeroes()");
            try
            {
                if (lines.Any())
                {
                    var line = lines.First.Value;
                    // Contains is used, so the header may have indentation or other text around
                    // it.
                    if (line.Contains("no_zeroes.each do |x|"))
                    {
                        var template = new LinkedList<string>();

                        // Input lines are removed up to and including the first line containing
                        // "eval(code1)". If no such line follows, lines.First becomes null and the
                        // resulting exception is logged and rethrown.
                        while (!line.Trim().Contains("eval(code1)"))
                        {
                            template.AddLast(line);
                            lines.RemoveFirst();
                            line = lines.First.Value;
                        }
                        template.AddLast(line);
                        lines.RemoveFirst();

                        // One more line after the eval(code1) line is also consumed, so the block
                        // ends one line past it.
                        line = lines.First.Value;
                        template.AddLast(line);
                        lines.RemoveFirst();

                        var result = new LinkedList<string>();
                        // The C# "\\." is written as "\." in the output, giving the JavaScript
                        // regex /^0(\.00)?$/. It matches "0" and "0.00" but not "10" or "0.5", so
                        // only those two values are replaced with an empty string.
                        result.AddLast("var nozeroesregex = /^0(\\.00)?$/;\n");
                        result.AddLast("var nozeroesmatches;\n");
                        result.AddLast("for (var idx = 0; idx < no_zeroes.length; idx++)\n");
                        result.AddLast("{\n");
                        result.AddLast("    var value = SFForms.StorageManager.getValue(formInstanceId, no_zeroes[idx]);\n");
                        result.AddLast("    nozeroesmatches = nozeroesregex.exec(value);\n");
                        result.AddLast("    if (nozeroesmatches != null && nozeroesmatches.length > 0)\n");
                        result.AddLast("    {\n");
                        result.AddLast("        value = value.replace(nozeroesmatches[0], '');\n");
                        result.AddLast("        SFForms.StorageManager.setValue(formInstanceId, no_zeroes[idx],value);\n");
                        result.AddLast("    }\n");
                        result.AddLast("}\n");

                        foreach (var rline in result)
                        {
                            outLines.AddLast(rline);
                        }

                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_NoZeroes");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_NoZeroes");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_NoZeroes()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_NoZeroes()");
            return status;
        }

        /// <summary>
        /// Replaces a "space_list.each do |x|" loop with a fixed JavaScript loop. For each listed
        /// field that holds a non-blank value, the loop puts spaces around every hyphen.
        /// </summary>
        public static bool Check_SpaceList(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool status = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_SpaceList()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_SpaceList()");
            try
            {
                if (lines.Any())
                {
                    var line = lines.First.Value;
                    if (line.Contains("space_list.each do |x|"))
                    {
                        var template = new LinkedList<string>();

                        // Lines are consumed up to and including the first line whose trimmed text
                        // is exactly "end". A line such as "end # done" does not stop the loop.
                        while (line.Trim() != "end")
                        {
                            template.AddLast(line);
                            lines.RemoveFirst();
                            line = lines.First.Value;
                        }
                        template.AddLast(line);
                        lines.RemoveFirst();

                        var result = new LinkedList<string>();
                        result.AddLast("for (var idx = 0; idx < space_list.length; idx++)\n");
                        result.AddLast("{\n");
                        result.AddLast("    var value = SFForms.StorageManager.getValue(formInstanceId, space_list[idx]);\n");
                        result.AddLast("    if (!value.trim().isEmpty())\n");
                        result.AddLast("    {\n");
                        // Example: "12-34" is split into "12" and "34" and joined as "12 - 34". An
                        // existing "12 - 34" would become "12  -  34", because the surrounding
                        // spaces are kept inside the pieces.
                        result.AddLast("        value = value.split(\"-\").join(\" - \").trim();\n");
                        result.AddLast("        SFForms.StorageManager.setValue(formInstanceId, space_list[idx],value);\n");
                        result.AddLast("    }\n");
                        result.AddLast("}\n");

                        foreach (var rline in result)
                        {
                            outLines.AddLast(rline);
                        }

                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_SpaceList");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_SpaceList");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_SpaceList()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_SpaceList()");
            return status;
        }

        /// <summary>
        /// Converts a single conditional assignment from a temporary into a box field. It accepts
        /// the Ruby form "box3_12.replace(tmp) if !tmp.empty?" and the partly converted form ending
        /// in "!tmp.trim().isEmpty()". Both become "if (!tmp.isEmpty()) { box3_12 = tmp; }".
        /// </summary>
        public static bool Check_SelfAssignWithIf(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool status = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_SelfAssignWithIf()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_SelfAssignWithIf()");

            try
            {
                // The box name is "box", a number not starting with 0, "_" and digits, so
                // "box3_12" matches but "box03_12" does not. The "?" of "empty?" is escaped and
                // must be present.
                var regBlockPatternX = new Regex(@"^(\s)*(?<Box>box[1-9][0-9]*_[0-9]+)(\.replace\(tmp\))(\s)*(if)(\s)*(!tmp.empty\?)(\s)*$");
                // Matches the form where the emptiness test is already written as
                // "!tmp.trim().isEmpty()". Both patterns are anchored, so text before or after the
                // statement prevents a match.
                var regBlockPatternJs = new Regex(@"^(\s*)(?<Box>box[1-9][0-9]*_[0-9]+)(\.replace\(tmp\))(\s*)(if)(\s*)(\!tmp.trim\(\).isEmpty\(\))(\s)*$");
                

                if (lines.Any())
                {
                    var line = lines.First.Value;
                    if (regBlockPatternX.Match(line).Success)
                    {
                        // The anchored match covers the whole line, so Replace returns just the
                        // template with the box name filled in, already ending in "\n". Only this
                        // one input line is consumed.
                        line = regBlockPatternX.Replace(line, "if (!tmp.isEmpty()) { ${Box} = tmp; }\n");
                        outLines.AddLast(line);
                        lines.RemoveFirst();
                        status = true;
                    }
                    else if (regBlockPatternJs.Match(line).Success)
                    {
                        line = regBlockPatternJs.Replace(line, "if (!tmp.isEmpty()) { ${Box} = tmp; }\n");
                        outLines.AddLast(line);
                        lines.RemoveFirst();
                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_SelfAssignWithIf");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_SelfAssignWithIf");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_SelfAssignWithIf()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_SelfAssignWithIf()");
            return status;
        }

        /// <summary>
        /// Replaces a "dollars_cents_list.each do |x|" loop, written on one line or spread over
        /// several, with a fixed JavaScript loop. The loop writes every listed field back through
        /// fixed(2) and puts "0.0" in place of blank values first.
        /// </summary>
        public static bool Check_DollarsCentsList(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool status = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_DollarsCentsList()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DollarsCentsList()");
            try
            {
                if (lines.Any())
                {
                    var line = lines.First.Value;
                    if (line.Contains("dollars_cents_list.each do |x|"))
                    {
                        // A header that also ends with "end" is treated as the whole loop on one
                        // line, so only that line is removed.
                        if (line.Trim().EndsWith("end"))
                        {
                            lines.RemoveFirst();
                        }
                        else
                        {
                            // The first pass removes the header line, because its trimmed text is
                            // not "end". Removal then continues through the first line that is
                            // exactly "end", and the line after the loop removes that "end" line
                            // too.
                            while (line.Trim() != "end")
                            {
                                lines.RemoveFirst();
                                line = lines.First.Value;
                            }
                            lines.RemoveFirst();
                        }

                        var result = new LinkedList<string>();
                        result.AddLast("for (var idx = 0; idx < dollars_cents_list.length; idx++)\n");
                        result.AddLast("{\n");
                        result.AddLast("    var value = SFForms.StorageManager.getValue(formInstanceId, dollars_cents_list[idx]);\n");
                        // Blank values are set to '0.0' before formatting, so every listed field
                        // is written back, not only those that had a value.
                        result.AddLast("    if (value.trim().isEmpty())\n");
                        result.AddLast("    {\n");
                        result.AddLast("        value = '0.0';\n");
                        result.AddLast("    }\n");
                        result.AddLast("    SFForms.StorageManager.setValue(formInstanceId, dollars_cents_list[idx], value.fixed(2));\n");
                        result.AddLast("}\n");

                        foreach (var rline in result)
                        {
                            outLines.AddLast(rline);
                        }


                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DollarsCentsList");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DollarsCentsList");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_DollarsCentsList()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DollarsCentsList()");
            return status;
        }

        /// <summary>
        /// Same block shape as Check_DollarsCentsList, for "dollar_list.each do |x|". Non-blank
        /// values are passed through to_f(), round() and fixed(2) before being stored again.
        /// </summary>
        public static bool Check_DollarList(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool status = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_DollarList()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DollarList()");
            try
            {
                if (lines.Any())
                {
                    var line = lines.First.Value;
                    if (line.Contains("dollar_list.each do |x|"))
                    {                        
                        // As in Check_DollarsCentsList, a header ending in "end" counts as a
                        // complete one-line loop, and otherwise lines are removed through the
                        // closing "end".
                        if (line.Trim().EndsWith("end"))
                        {
                            lines.RemoveFirst();
                        }
                        else
                        {
                            while (line.Trim() != "end")
                            {
                                lines.RemoveFirst();
                                line = lines.First.Value;
                            }
                            lines.RemoveFirst();
                        }                       

                        var result = new LinkedList<string>();
                        result.AddLast("for (var idx = 0; idx < dollar_list.length; idx++)\n");
                        result.AddLast("{\n");
                        result.AddLast("    var value = SFForms.StorageManager.getValue(formInstanceId, dollar_list[idx]);\n");
                        // Blank fields are skipped here and keep their value, unlike the
                        // dollars_cents_list loop, which writes '0.0' for them.
                        result.AddLast("    if (!value.trim().isEmpty())\n");
                        result.AddLast("    {\n");
                        result.AddLast("        SFForms.StorageManager.setValue(formInstanceId, dollar_list[idx], value.to_f().round().fixed(2));\n");
                        result.AddLast("    }\n");
                        result.AddLast("}\n");

                        foreach (var rline in result)
                        {
                            outLines.AddLast(rline);
                        }


                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DollarList");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DollarList");
                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_DollarList()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DollarList()");
            return status;
        }
    }
}
