/*
 * Recognizes a few source-script constructs at the head of a line list (an assignment from a =~
 * regex ternary, and a fixed set of named def blocks) and writes their TypeScript-style
 * replacements to an output list. Each Check_ method looks only at lines.First. When its pattern
 * fits, it removes the consumed lines from the front of lines, appends translated lines to
 * outLines and returns true. The def checks size the consumed block with GetBlockCode. Most of
 * them emit canned StaticCode text instead of translating the body; get_tax_data is translated
 * line by line. Every method logs start and end through both LoggerUtility and
 * NotificationUtility, and logs then rethrows any exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using FormConversion.Shared;
using FormConversion.Shared.Contracts;
using FormConversion.Shared.ScriptConverter;

namespace FormConversion.Converter.Scripts
{
    public static partial class BlockConverter
    {
        /// <summary>
        /// Converts one assignment whose value is a ternary driven by a =~ regex test. There are
        /// two routes. The nested route is taken when the first line has the shape var = (cond ? a
        /// : b); it records in nestingType where the =~ sits. The box route is tried only when
        /// nestingType is still 0 and uses three flat patterns. Routes ending in nestingType 0 or 1
        /// expand the ternary into myReg/myMatches exec code with an if/else, while 2 and 3 keep a
        /// single ternary line. When nothing fits, it returns false and writes no output lines.
        /// </summary>
        public static bool Check_AssignTernaryRegexLine(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames)
        {
            var status = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_AssignTernaryRegexLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_AssignTernaryRegexLine()");
            try
            {
                // A null or empty input list returns false at once without writing any output.
                if (lines != null && lines.Any())
                {
                    // "var = (condition ? 'trueValue' : 'falseValue');" with no other body lines
                    var assignTernaryNestedRegex = new Regex(@"^(\s*)(?<Variable>.*?[^\s])(\s*)(=)(\s*)(\()(?<Condition>.*?)(\s+\?\s+)(?<TrueValue>.*)(\s+:\s+)(?<FalseValue>.*?)(\))(?<Extra>\..*?)*(\s*)$");
                    // "box3_1 = (test_box1_1.match(/X/) ? test_box1_1 : error('x2'));"
                    var assignBoxMatchRegex1 = new Regex(@"^(?<AssignBox>box[1-9][0-9]*_[0-9]+)(\s*)(=)(\s*)(\()(?<CompareBox>box[1-9][0-9]*_[0-9]+)(\s*)(=~)(\s*)(?<Regex>(/)(.*)(/))(\s*)(\?)(\s*)(?<TrueValue>.*)(\s*)(:)(\s*)(?<FalseValue>.*)(\))$");
                    // "box3_1 = (test_box1_1 =~ /P/ ? test_box2_1 : local_f4_9);"
                    var assignBoxMatchRegex2 = new Regex(@"^(?<AssignBox>box[1-9][0-9]*_[0-9]+)(\s*)(=)(\s*)(\()(?<CompareBox>box[1-9][0-9]*_[0-9]+.*?[^\s])(\s*)(=~)(\s*)(?<Regex>(/)(.*)(/))(\s*)(\?)(\s*)(?<TrueValue>.*?[^\s])(\s*)(:)(\s*)(?<FalseValue>.*)(\))$");
                    // "local_var3 = (box1_1.to_d =~ /^(2\s*[0-9]{7}|([3-6]\s*[0-9]{7}|7[0-2]\s*[0-9]{5})|(7[478]|9[089]-?))$/ ? doc.data.attributes.X : box1_1);
                    var assignBoxMatchRegex3 = new Regex(@"^(?<AssignBox>[a-zA-Z_0-9]+)(\s*)(=)(\s*)(\()(?<CompareBox>[a-zA-Z_0-9]+.*?[^\s])(\s*)(=~)(\s*)(?<Regex>(/)(.*)(/))(\s*)(\?)(\s*)(?<TrueValue>.*?[^\s])(\s*)(:)(\s*)(?<FalseValue>.*?)(\))(?<Extra>\..*?)*(\s*)$");
                    // "$1"
                    var matchIndex = new Regex(@"(\$(?<MatchIndex>[1-9]))");
                    // "(name.match(/X/) ? first_name : last_name)"
                    var inlineMatchRegex = new Regex(@"^(\()(?<Variable>.*?[^\s])(\s+)(=~)(\s+)(?<Regex>/.*?/)(\s+)(\?)(\s+)(?<TrueValue>.*?)(\s+)(:)(\s+)(?<FalseValue>.*?)(\))(\s*)$");

                    // These hold the parts pulled out of the line by whichever route matches. Any
                    // part a route does not set stays an empty string, and the emitted code then
                    // uses that empty text as is.
                    var assignVariable = string.Empty;
                    var compareBox = string.Empty;
                    var regex = string.Empty;
                    var condition = string.Empty;
                    var trueValue = string.Empty;
                    var falseValue = string.Empty;
                    var extra = string.Empty;
                    var assignOperator = string.Empty;
                    // 0 means the nested route found no =~. 1, 2 and 3 mark a =~ in the condition,
                    // the true value or the false value, and select the output branch further
                    // down.
                    var nestingType = 0;
                    // Only the first line is examined; every later line is left in place for the
                    // other checks.
                    var inputLine = lines.First.Value;

                    // Only handle nested ternary regex lines
                    if (assignTernaryNestedRegex.Match(inputLine).Success)
                    {
                        // The list itself is handed to this call and the first line is read again
                        // afterwards. Whatever the head of lines holds after the call is what gets
                        // parsed.
                        Check_NestedAssignTernaryRegexLine(lines);
                        inputLine = lines.First.Value;

                        // Parse the nested tenary assign
                        var parseVars = ParseTernaryAssign(inputLine);
                        // Keys are looked up in lowercase. A missing key leaves that part empty,
                        // except the operator, which falls back to a plain "=".
                        if (parseVars.Count > 0)
                        {
                            assignVariable = parseVars.ContainsKey("variable") ? parseVars["variable"].Trim() : string.Empty;
                            condition = parseVars.ContainsKey("condition") ? parseVars["condition"].Trim() : string.Empty;
                            trueValue = parseVars.ContainsKey("truevalue") ? parseVars["truevalue"].Trim() : string.Empty;
                            falseValue = parseVars.ContainsKey("falsevalue") ? parseVars["falsevalue"].Trim() : string.Empty;
                            extra = parseVars.ContainsKey("extra") ? parseVars["extra"].Trim() : string.Empty;
                            assignOperator = parseVars.ContainsKey("assignoperator") ? parseVars["assignoperator"].Trim() : "=";
                        }

                        // Check for regex operator
                        if (condition.Contains(" =~ "))
                        {
                            // The condition is tested before both values, so a =~ in the condition
                            // wins over one in either value. The test needs a space on each side
                            // of =~. The compared operand and the pattern are split out, and the
                            // pattern goes through SubstituteRegexString.
                            var parseRegex = ParseRegexConditional(condition);
                            compareBox = parseRegex.ContainsKey("comparebox") ? parseRegex["comparebox"] : string.Empty;
                            regex = parseRegex.ContainsKey("regex") ? parseRegex["regex"] : string.Empty;
                            regex = SubstituteRegexString(regex);
                            nestingType = 1;
                        }
                        else if (trueValue.Contains(" =~ "))
                        {
                            // Reached only when the condition has no spaced =~. The regex then
                            // sits inside the true value, which later gets its own inline rewrite.
                            var parseRegex = ParseRegexConditional(trueValue);
                            compareBox = parseRegex.ContainsKey("comparebox") ? parseRegex["comparebox"] : string.Empty;
                            regex = parseRegex.ContainsKey("regex") ? parseRegex["regex"] : string.Empty;
                            regex = SubstituteRegexString(regex);
                            nestingType = 2;
                        }
                        else if (falseValue.Contains(" =~ "))
                        {
                            // Last chance of the nested route. If none of the three parts holds a
                            // spaced =~, nestingType stays 0 and the box patterns are tried on the
                            // re-read line.
                            var parseRegex = ParseRegexConditional(falseValue);
                            compareBox = parseRegex.ContainsKey("comparebox") ? parseRegex["comparebox"] : string.Empty;
                            regex = parseRegex.ContainsKey("regex") ? parseRegex["regex"] : string.Empty;
                            regex = SubstituteRegexString(regex);
                            nestingType = 3;
                        }
                    }

                    // The single | makes all three patterns run before the combined test. They
                    // apply only while nestingType is 0, so a nested line whose =~ was located
                    // never falls into this branch.
                    if ((assignBoxMatchRegex1.Match(inputLine).Success |
                        assignBoxMatchRegex2.Match(inputLine).Success |
                        assignBoxMatchRegex3.Match(inputLine).Success) && nestingType == 0)
                    {
                        // The patterns are tried in order, and a line fitting several is parsed
                        // with the first. Each pattern is anchored at both ends and spans the
                        // whole line, so Replace with a lone group reference returns just that
                        // group's text.
                        if (assignBoxMatchRegex1.Match(inputLine).Success)
                        {
                            // For box3_1 = (box1_1 =~ /X/ ? box2_1 : box4_1) this gives box3_1,
                            // box1_1, /X/, "box2_1 " and box4_1. The greedy true value splits at
                            // the last colon and can keep trailing spaces, which the later Trim
                            // calls drop.
                            assignVariable = assignBoxMatchRegex1.Replace(inputLine, "${AssignBox}");
                            compareBox = assignBoxMatchRegex1.Replace(inputLine, "${CompareBox}");
                            regex = assignBoxMatchRegex1.Replace(inputLine, "${Regex}");
                            trueValue = assignBoxMatchRegex1.Replace(inputLine, "${TrueValue}");
                            falseValue = assignBoxMatchRegex1.Replace(inputLine, "${FalseValue}");
                        }
                        else if (assignBoxMatchRegex2.Match(inputLine).Success)
                        {
                            // Unlike the first pattern, this one lets the compared operand run
                            // past the box name up to the =~. It also ends the true value at its
                            // last non-space character.
                            assignVariable = assignBoxMatchRegex2.Replace(inputLine, "${AssignBox}");
                            compareBox = assignBoxMatchRegex2.Replace(inputLine, "${CompareBox}");
                            regex = assignBoxMatchRegex2.Replace(inputLine, "${Regex}");
                            trueValue = assignBoxMatchRegex2.Replace(inputLine, "${TrueValue}");
                            falseValue = assignBoxMatchRegex2.Replace(inputLine, "${FalseValue}");
                        }
                        else if (assignBoxMatchRegex3.Match(inputLine).Success)
                        {
                            // The only box pattern that takes any word-character name on the left.
                            // It is also the only one that captures an Extra part starting with a
                            // dot after the closing parenthesis.
                            assignVariable = assignBoxMatchRegex3.Replace(inputLine, "${AssignBox}");
                            compareBox = assignBoxMatchRegex3.Replace(inputLine, "${CompareBox}");
                            regex = assignBoxMatchRegex3.Replace(inputLine, "${Regex}");
                            trueValue = assignBoxMatchRegex3.Replace(inputLine, "${TrueValue}");
                            falseValue = assignBoxMatchRegex3.Replace(inputLine, "${FalseValue}");
                            extra = assignBoxMatchRegex3.Replace(inputLine, "${Extra}");
                        }
                        // The pattern text is adjusted once here, whichever box pattern supplied
                        // it.
                        regex = SubstituteRegexString(regex);

                        // The source line is consumed only now, after a pattern is known to fit.
                        lines.RemoveFirst();

                        // myReg and myMatches are declared the first time they are needed in this
                        // ScriptVariables set and only reassigned afterwards. This keeps repeated
                        // conversions from declaring them twice.
                        if (!variableNames.Contains("myReg"))
                        {
                            variableNames.Add("myReg", true, true);
                            outLines.AddLast("var myReg: any;\n");
                        }
                        // Emitted shape: assign the pattern to myReg, run exec on the compared
                        // operand, then an if/else on whether exec returned a non-empty match.
                        var lineValue = $"myReg = {regex.Trim()};\n";
                        outLines.AddLast(lineValue);

                        if (!variableNames.Contains("myMatches"))
                        {
                            variableNames.Add("myMatches", true, true);
                            lineValue = $"var myMatches = myReg.exec({compareBox.Trim()});\n";
                            outLines.AddLast(lineValue);
                        }
                        else
                        {
                            lineValue = $"myMatches = myReg.exec({compareBox.Trim()});\n";
                            outLines.AddLast(lineValue);
                        }

                        lineValue = "if (myMatches != null && myMatches.length > 0) {\n";
                        outLines.AddLast(lineValue);

                        // With an Extra part, the value is wrapped in parentheses in front of it.
                        // For example, box2_1 with .x gives box3_1 = (box2_1).x; without Extra it
                        // is box3_1 = box2_1.
                        lineValue = extra.Trim().Length > 0 ? $"\t{assignVariable} = ({trueValue.Trim()}){extra.Trim()};\n" : $"\t{assignVariable} = {trueValue.Trim()};\n";
                        // Each $1 to $9 in the emitted line is passed to RegexMatchEvaluator. Only
                        // one digit follows the $, so $10 is read as $1 followed by 0, and $0 is
                        // not matched.
                        if (matchIndex.Match(lineValue).Success)
                        { lineValue = matchIndex.Replace(lineValue, RegexMatchEvaluator); }
                        outLines.AddLast(lineValue);

                        outLines.AddLast("} else {\n");

                        // The false branch is built the same way, so match references in it get
                        // the same rewrite.
                        lineValue = extra.Trim().Length > 0 ? $"\t{assignVariable} = ({falseValue.Trim()}){extra.Trim()};\n" : $"\t{assignVariable} = {falseValue.Trim()};\n";
                        if (matchIndex.Match(lineValue).Success)
                        { lineValue = matchIndex.Replace(lineValue, RegexMatchEvaluator); }

                        outLines.AddLast(lineValue);
                        outLines.AddLast("}\n");

                        status = true;
                    }

                    else if (nestingType == 1)
                    {
                        // This is the nested route with the =~ in the condition. Operands that are
                        // only whitespace become empty. The operator parsed from the line is used
                        // in both branches instead of a fixed "=".
                        var operand1 = assignVariable.Trim().Length > 0 ? assignVariable : string.Empty;
                        var operand2 = trueValue.Trim().Length > 0 ? trueValue : string.Empty;
                        var operand3 = falseValue.Trim().Length > 0 ? falseValue : string.Empty;
                        // The line is consumed before output, as in the box branch. The myReg,
                        // exec and if/else layout that follows is the same.
                        lines.RemoveFirst();

                        if (!variableNames.Contains("myReg"))
                        {
                            variableNames.Add("myReg", true, true);
                            outLines.AddLast("var myReg: any;\n");
                        }
                        var lineValue = $"myReg = {regex.Trim()};\n";
                        outLines.AddLast(lineValue);

                        if (!variableNames.Contains("myMatches"))
                        {
                            variableNames.Add("myMatches", true, true);
                            lineValue = $"var myMatches = myReg.exec({compareBox.Trim()});\n";
                            outLines.AddLast(lineValue);
                        }
                        else
                        {
                            lineValue = $"myMatches = myReg.exec({compareBox.Trim()});\n";
                            outLines.AddLast(lineValue);
                        }

                        lineValue = "if (myMatches != null && myMatches.length > 0) {\n";
                        outLines.AddLast(lineValue);

                        // Same wrapping rule as the box branch, but with the parsed operator
                        // between target and value.
                        lineValue = extra.Trim().Length > 0 ? $"\t{operand1} {assignOperator.Trim()} ({operand2.Trim()}){extra.Trim()};\n" : $"\t{operand1} {assignOperator.Trim()} {operand2.Trim()};\n";
                        if (matchIndex.Match(lineValue).Success)
                        { lineValue = matchIndex.Replace(lineValue, RegexMatchEvaluator); }
                        outLines.AddLast(lineValue);

                        outLines.AddLast("} else {\n");

                        lineValue = extra.Trim().Length > 0 ? $"\t{operand1} {assignOperator.Trim()} ({operand3.Trim()}){extra.Trim()};\n" : $"\t{operand1} {assignOperator.Trim()} {operand3.Trim()};\n";
                        if (matchIndex.Match(lineValue).Success)
                        { lineValue = matchIndex.Replace(lineValue, RegexMatchEvaluator); }

                        outLines.AddLast(lineValue);
                        outLines.AddLast("}\n");

                        status = true;
                    }
                    else if (nestingType == 2 || nestingType == 3)
                    {
                        // The outer ternary is kept and only the =~ inside the chosen value is
                        // rewritten to a .match call. For example, (name =~ /X/ ? first_name :
                        // last_name) becomes (name.match(/X/) ? first_name : last_name). The
                        // inline pattern needs whitespace around =~, ? and :; a value that does
                        // not fit is returned unchanged by Replace.
                        if (nestingType == 2)
                        { trueValue = inlineMatchRegex.Replace(trueValue, "(${Variable}.match(${Regex}) ? ${TrueValue} : ${FalseValue})"); }
                        else if (nestingType == 3)
                        { falseValue = inlineMatchRegex.Replace(falseValue, "(${Variable}.match(${Regex}) ? ${TrueValue} : ${FalseValue})"); }

                        // Condition, values and Extra go out untrimmed; only the operator is
                        // trimmed.
                        var lineValue = extra.Trim().Length == 0 ? $"{assignVariable} {assignOperator.Trim()} ({condition} ? {trueValue} : {falseValue});\n" : $"{assignVariable} {assignOperator.Trim()} ({condition} ? {trueValue} : {falseValue}){extra};\n";
                        outLines.AddLast(lineValue);

                        // Unlike the other two branches, here the source line is removed after the
                        // output is written.
                        lines.RemoveFirst();

                        status = true;
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is logged to both channels and rethrown unchanged, so the Ending
                // log lines are skipped on failure.
                LoggerUtility.LogException(e, "BlockConverter.Check_AssignTernaryRegexLine");
                NotificationUtility.NotifyException(e, "BlockConverter.Check_AssignTernaryRegexLine");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_AssignTernaryRegexLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_AssignTernaryRegexLine()");
            return status;
        }
        /// <summary>
        /// Replaces an invalid_dates(date1, date2) definition with the canned
        /// StaticCode.InvalidDates text, carrying the source block's own MessageBox call into it.
        /// When the first line is not that header, both lists are left untouched and false is
        /// returned.
        /// </summary>
        public static bool Check_InvalidDatesDef(LinkedList<string> lines, LinkedList<string> outLines)
        {
            var status = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_InvalidDatesDef()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_InvalidDatesDef()");
            try
            {
                // The null-conditional makes a null list compare as false, so null and empty lists
                // both return false.
                if (lines?.Count > 0)
                {
                    var line1 = lines.First.Value;

                    // A blank first line is never taken as a definition header.
                    if (line1.Trim().Length > 0)
                    {
                        // "def invalid_dates(date1,date2)"
                        var findInvalidDatesRegex = new Regex(@"def\s*invalid_dates\(\s*date1\s*,\s*date2\s*\)");
                        // "MessageBox(...)"
                        var messageBoxCallRegex = new Regex(@"MessageBox\([^()]+\)");

                        // The pattern is not anchored, so the header may sit anywhere in the line.
                        if (findInvalidDatesRegex.Match(line1).Success)
                        {
                            // GetBlockCode sizes the definition from the head of lines. Its count
                            // is how many lines are dropped from the front, so the removal relies
                            // on the block starting at lines.First.
                            var thisBlock = GetBlockCode(lines);
                            // Only the first MessageBox call in the block is kept. The pattern
                            // allows no parentheses inside the call, so a call with nested
                            // parentheses is not found and the canned call stays as written.
                            var messageBoxCall = thisBlock.FirstOrDefault(x => messageBoxCallRegex.Match(x).Success);
                            for (var i = 0; i < thisBlock.Count; i++) { lines.RemoveFirst(); }

                            // Splitting on newline and re-adding one newline per piece reproduces
                            // the text line by line. A trailing newline in the canned text yields
                            // one extra empty line.
                            var invalidDatesLines = StaticCode.InvalidDates.Split('\n');
                            foreach (var invalidDatesLine in invalidDatesLines)
                            {
                                // String.Replace swaps every identical copy of the canned call
                                // text in that line for the source block's call text.
                                if (messageBoxCall != null && messageBoxCallRegex.Match(invalidDatesLine).Success)
                                {
                                    var newValue = invalidDatesLine.Replace(messageBoxCallRegex.Match(invalidDatesLine).Value, messageBoxCallRegex.Match(messageBoxCall).Value);
                                    outLines.AddLast($"{newValue}\n");
                                }
                                else
                                {
                                    outLines.AddLast($"{invalidDatesLine}\n");
                                }
                            }

                            status = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LoggerUtility.LogException(e, "BlockConverter.Check_InvalidDatesDef");
                NotificationUtility.NotifyException(e, "BlockConverter.Check_InvalidDatesDef");
                throw;
            }

            // The outcome is reported at debug level before the Ending lines.
            LoggerUtility.LogDebug("Status : {0}", status);
            NotificationUtility.NotifyDebug("Status : {0}", status);
            LoggerUtility.LogInfo("Ending BlockConverter.Check_InvalidDatesDef()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_InvalidDatesDef()");
            return status;
        }
        /// <summary>
        /// Replaces a bad_fein(id_number) definition with the fixed StaticCode.BadFein text. The
        /// source block's body is never read; it is only counted and removed.
        /// </summary>
        public static bool Check_BadFeinDef(LinkedList<string> lines, LinkedList<string> outLines)
        {
            var status = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_BadFeinDef()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_BadFeinDef()");
            try
            {
                if (lines?.Count > 0)
                {
                    var line1 = lines.First.Value;

                    if (line1.Trim().Length > 0)
                    {
                        // "def bad_fein(id_number)"
                        var findBadFeinRegex = new Regex(@"def\s*bad_fein\(\s*id_number\s*\)");

                        if (findBadFeinRegex.Match(line1).Success)
                        {
                            // The removal count comes from GetBlockCode, so the block must start
                            // at the head of lines.
                            var thisBlock = GetBlockCode(lines);
                            for (var i = 0; i < thisBlock.Count; i++) { lines.RemoveFirst(); }

                            // Each canned line goes out with its own newline, in the canned order.
                            var badFeinLines = StaticCode.BadFein.Split('\n');
                            foreach (var badFeinLine in badFeinLines)
                            {
                                outLines.AddLast($"{badFeinLine}\n");
                            }
                            status = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LoggerUtility.LogException(e, "BlockConverter.Check_BadFeinDef");
                NotificationUtility.NotifyException(e, "BlockConverter.Check_BadFeinDef");
                throw;
            }

            LoggerUtility.LogDebug("Status : {0}", status);
            NotificationUtility.NotifyDebug("Status : {0}", status);
            LoggerUtility.LogInfo("Ending BlockConverter.Check_BadFeinDef()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_BadFeinDef()");
            return status;
        }
        /// <summary>
        /// Replaces an invalid_fid(fid_number) definition with the fixed StaticCode.InvalidFid
        /// text, in the same way as the bad_fein check.
        /// </summary>
        public static bool Check_InvalidFidDef(LinkedList<string> lines, LinkedList<string> outLines)
        {
            var status = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_InvalidFidDef()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_InvalidFidDef()");

            try
            {
                if (lines?.Count > 0)
                {
                    var line1 = lines.First.Value;

                    if (line1.Trim().Length > 0)
                    {
                        // "def invalid_fid(fid_number)"
                        var findInvalidFidRegex = new Regex(@"def\s*invalid_fid\(\s*fid_number\s*\)");

                        if (findInvalidFidRegex.Match(line1).Success)
                        {
                            // The body lines are dropped unread; only their count matters.
                            var thisBlock = GetBlockCode(lines);
                            for (var i = 0; i < thisBlock.Count; i++) { lines.RemoveFirst(); }

                            var invalidFidLines = StaticCode.InvalidFid.Split('\n');
                            foreach (var invalidFidLine in invalidFidLines)
                            {
                                outLines.AddLast($"{invalidFidLine}\n");
                            }
                            status = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LoggerUtility.LogException(e, "BlockConverter.Check_InvalidFidDef");
                NotificationUtility.NotifyException(e, "BlockConverter.Check_InvalidFidDef");
                throw;
            }

            LoggerUtility.LogDebug("Status : {0}", status);
            NotificationUtility.NotifyDebug("Status : {0}", status);
            LoggerUtility.LogInfo("Ending BlockConverter.Check_InvalidFidDef()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_InvalidFidDef()");
            return status;
        }
        /// <summary>
        /// Replaces a bad_taxnum(number) definition with the fixed StaticCode.BadTaxnum text,
        /// discarding the source body.
        /// </summary>
        public static bool Check_BadTaxNumDef(LinkedList<string> lines, LinkedList<string> outLines)
        {
            var status = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_BadTaxNumDef()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_BadTaxNumDef()");

            try
            {
                if (lines?.Count > 0)
                {
                    var line1 = lines.First.Value;

                    if (line1.Trim().Length > 0)
                    {
                        // "def bad_taxnum(number)"
                        var findBadTaxNumRegex = new Regex(@"def\s*bad_taxnum\(\s*number\s*\)");

                        if (findBadTaxNumRegex.Match(line1).Success)
                        {
                            // As in the other def checks, the block is removed from the front of
                            // lines before the canned text is appended.
                            var thisBlock = GetBlockCode(lines);
                            for (var i = 0; i < thisBlock.Count; i++) { lines.RemoveFirst(); }

                            var badTaxNumLines = StaticCode.BadTaxnum.Split('\n');
                            foreach (var badTaxNumLine in badTaxNumLines)
                            {
                                outLines.AddLast($"{badTaxNumLine}\n");
                            }
                            status = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LoggerUtility.LogException(e, "BlockConverter.Check_BadTaxNumDef");
                NotificationUtility.NotifyException(e, "BlockConverter.Check_BadTaxNumDef");
                throw;
            }

            LoggerUtility.LogDebug("Status : {0}", status);
            NotificationUtility.NotifyDebug("Status : {0}", status);
            LoggerUtility.LogInfo("Ending BlockConverter.Check_BadTaxNumDef()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_BadTaxNumDef()");
            return status;
        }
        /// <summary>
        /// Translates a get_tax_data(taxable_income) definition line by line into a function that
        /// returns an array chosen by income. Three line kinds are recognised: return [..] if
        /// (cond) anywhere, and when (a..b): [..] and else [..] inside a case (taxable_income)
        /// block. Every other line, the def header included, is consumed with no output.
        /// </summary>
        public static bool Check_GetTaxDataDef(LinkedList<string> lines, LinkedList<string> outLines)
        {
            var status = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_GetTaxDataDef()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_GetTaxDataDef()");

            try
            {
                if (lines?.Count > 0)
                {
                    var line1 = lines.First.Value;

                    if (line1.Trim().Length > 0)
                    {
                        // "def get_tax_data(taxable_income)"
                        var getTaxDataDefRegex = new Regex(@"def\s*get_tax_data\(\s*taxable_income\s*\)");
                        // Example: return [0, 0] if (taxable_income <= 0) becomes if
                        // (taxable_income <= 0) { return [0, 0]; } over three output lines.
                        var returnRegex = new Regex(@"return\s*(?<Array>\[.+\])\s*if\s*\((?<Condition>.*)\)\s*");
                        var caseRegex = new Regex(@"case\s*\(\s*taxable_income\s*\)");
                        // The Dots group tells the two-dot range, which includes its upper bound,
                        // from the three-dot range, which excludes it.
                        var whenRegex = new Regex(@"when\s*\((?<Value1>[0-9]+(\.[0-9]+)?)(?<Dots>\.{2,3})(?<Value2>[0-9]+(\.[0-9]+)?)\):\s*(?<Array>\[.+\])\s*");
                        var elseRegex = new Regex(@"else\s*(?<Array>\[.+\])\s*");

                        if (getTaxDataDefRegex.Match(line1).Success)
                        {
                            var thisBlock = GetBlockCode(lines);
                            // Output is gathered here and copied to outLines only after the whole
                            // block is read. If a line throws, outLines gets nothing, though lines
                            // may already have lost part of the block.
                            var translatedLines = new LinkedList<string>();
                            translatedLines.AddFirst("function get_tax_data(taxable_income) {\n");
                            var isCaseStatement = false;
                            // The loop runs once per block line. Each pass reads the current head
                            // of lines and removes it at the end, so the block is walked and
                            // consumed in order.
                            for (var i = 0; i < thisBlock.Count; i++)
                            {
                                var line = lines.First.Value.Trim();

                                if (caseRegex.Match(line).Success)
                                {
                                    // isCaseStatement gates the when and else rules, and a trimmed
                                    // line of exactly end turns it off. A return line is
                                    // translated whether inside the case or not.
                                    isCaseStatement = true;
                                }

                                if (isCaseStatement && line.Equals("end"))
                                {
                                    isCaseStatement = false;
                                }

                                if (returnRegex.Match(line).Success)
                                {
                                    var array = returnRegex.Match(line).Groups["Array"].Value;
                                    var condition = returnRegex.Match(line).Groups["Condition"].Value;

                                    translatedLines.AddLast($"\tif ({condition})" + " {\n");
                                    translatedLines.AddLast($"\t\treturn {array};\n");
                                    translatedLines.AddLast("\t}\n");
                                }
                                if (isCaseStatement && whenRegex.Match(line).Success)
                                {
                                    var array = whenRegex.Match(line).Groups["Array"].Value;
                                    var value1 = whenRegex.Match(line).Groups["Value1"].Value;
                                    var value2 = whenRegex.Match(line).Groups["Value2"].Value;

                                    // Counting the dot characters picks the bound. For example,
                                    // when (0..9225): [0, 0.1] gives if (taxable_income >= 0 &&
                                    // taxable_income <= 9225) { return [0, 0.1]; }; with 0...9225
                                    // the upper test becomes < 9225.
                                    if (whenRegex.Match(line).Groups["Dots"].Value.Count() == 2)
                                    {
                                        translatedLines.AddLast($"\tif (taxable_income >= {value1} && taxable_income <= {value2})" + " {\n");
                                    }
                                    else
                                    {
                                        translatedLines.AddLast($"\tif (taxable_income >= {value1} && taxable_income < {value2})" + " {\n");
                                    }
                                    translatedLines.AddLast($"\t\treturn {array};\n");
                                    translatedLines.AddLast("\t}\n");
                                }
                                if (isCaseStatement && elseRegex.Match(line).Success)
                                {
                                    var array = elseRegex.Match(line).Groups["Array"].Value;

                                    // An else inside the case becomes an unconditional return
                                    // after the preceding if blocks, so it acts as the
                                    // fall-through result.
                                    translatedLines.AddLast($"\t\treturn {array};\n");
                                }
                                lines.RemoveFirst();
                            }
                            // The closing brace ends the function after all body lines.
                            translatedLines.AddLast("}\n");

                            // The collected lines are copied in order to the end of outLines.
                            for (var i = 0; i < translatedLines.Count; i++)
                            {
                                outLines.AddLast(translatedLines.ElementAt(i));
                            }

                            status = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LoggerUtility.LogException(e, "BlockConverter.Check_GetTaxDataDef");
                NotificationUtility.NotifyException(e, "BlockConverter.Check_GetTaxDataDef");
                throw;
            }

            LoggerUtility.LogDebug("Status : {0}", status);
            NotificationUtility.NotifyDebug("Status : {0}", status);
            LoggerUtility.LogInfo("Ending BlockConverter.Check_GetTaxDataDef()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_GetTaxDataDef()");
            return status;
        }
        /// <summary>
        /// Matches the def get_addr_and_overflow(mail_len, over_len, *units) header and replaces
        /// its whole block with StaticCode.DefGetAddrAndOverflowV2, also printing a line to the
        /// console. Its empty check uses Any(), which gives the same outcome as the Count test in
        /// the other checks.
        /// </summary>
        public static bool Check_GetAddrAndOverflowDef_2(LinkedList<string> lines, LinkedList<string> outLines)
        {
            var status = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_GetAddrAndOverflowDef_2()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_GetAddrAndOverflowDef_2()");

            try
            {
                if (lines != null && lines.Any())
                {
                    var line1 = lines.First.Value;

                    if (line1.Trim().Length > 0)
                    {
                        // "def get_addr_and_overflow(mail_len, over_len, *units)"
                        var getAddrAndOverflowDef = new Regex(@"def\s*get_addr_and_overflow\(\s*mail_len\s*,\s*over_len\s*,\s*\*units\s*\)");

                        if (getAddrAndOverflowDef.Match(line1).Success)
                        {
                            Console.WriteLine("*** Add code to substitute 'def get_addr_and_overflow(mail_len, over_len, *units)'");
                            // The block is measured and dropped from the front of lines before the
                            // canned text is written.
                            var thisBlock = GetBlockCode(lines);
                            for (var i = 0; i < thisBlock.Count; i++) { lines.RemoveFirst(); }

                            var getAddrAndOverflowLines = StaticCode.DefGetAddrAndOverflowV2.Split('\n');
                            foreach (var getAddrAndOverflowLine in getAddrAndOverflowLines)
                            {
                                outLines.AddLast($"{getAddrAndOverflowLine}\n");
                            }

                            status = true;
                        }
                    }
                }
            }

            catch (Exception e)
            {
                LoggerUtility.LogException(e, "BlockConverter.Check_GetAddrAndOverflowDef_2");
                NotificationUtility.NotifyException(e, "BlockConverter.Check_GetAddrAndOverflowDef_2");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_GetAddrAndOverflowDef_2()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_GetAddrAndOverflowDef_2()");
            return status;
        }
        /// <summary>
        /// Handles the four-argument get_addr_and_overflow(addr1, addr2, len1, len2) header. Its
        /// pattern names those parameters, so it never matches the three-argument form handled by
        /// Check_GetAddrAndOverflowDef_2, nor that pattern this one.
        /// </summary>
        public static bool Check_GetAddrAndOverflowDef(LinkedList<string> lines, LinkedList<string> outLines)
        {
            var status = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_GetAddrAndOverflowDef()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_GetAddrAndOverflowDef()");

            try
            {
                if (lines?.Count > 0)
                {
                    var line1 = lines.First.Value;

                    if (line1.Trim().Length > 0)
                    {
                        // "def get_addr_and_overflow(addr1, addr2, len1, len2)"
                        var getAddrAndOverflowRegex = new Regex(@"def\s*get_addr_and_overflow\(\s*addr1\s*,\s*addr2\s*,\s*len1\s*,\s*len2\s*\)");

                        if (getAddrAndOverflowRegex.Match(line1).Success)
                        {
                            // The source body is discarded unread and replaced wholesale by
                            // StaticCode.GetAddrAndOverflow.
                            var thisBlock = GetBlockCode(lines);
                            for (var i = 0; i < thisBlock.Count; i++) { lines.RemoveFirst(); }

                            var getAddrAndOverflowLines = StaticCode.GetAddrAndOverflow.Split('\n');
                            foreach (var getAddrAndOverflowLine in getAddrAndOverflowLines)
                            {
                                outLines.AddLast($"{getAddrAndOverflowLine}\n");
                            }
                            status = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LoggerUtility.LogException(e, "BlockConverter.Check_GetAddrAndOverflowDef");
                NotificationUtility.NotifyException(e, "BlockConverter.Check_GetAddrAndOverflowDef");
                throw;
            }

            LoggerUtility.LogDebug("Status : {0}", status);
            NotificationUtility.NotifyDebug("Status : {0}", status);
            LoggerUtility.LogInfo("Ending BlockConverter.Check_GetAddrAndOverflowDef()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_GetAddrAndOverflowDef()");
            return status;
        }
    }
}
