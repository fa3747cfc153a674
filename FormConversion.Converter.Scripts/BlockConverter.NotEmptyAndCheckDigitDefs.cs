/*
 * Rewrites the head of a list of script lines, one construct at a time. Check_ArrayMaxLine,
 * Check_CountNotEmptyBoxesCall and Check_NotEmptyCall replace the first line in place with a regex
 * substitution, and AddSemiColon returns a terminated copy of a single line. Each Check_Def method
 * instead recognises a function definition at the head, removes its lines from the input, appends
 * fixed replacement text from StaticCode to outLines, and returns true only when it did so. Every
 * method looks only at lines.First and what follows it, so which construct it sees depends on how
 * the caller advances the list. All methods log and rethrow exceptions except
 * Check_DefCheckDigit_Long, which logs an error and returns false.
 */
using FormConversion.Shared.Contracts;
using FormConversion.Shared.ScriptConverter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace FormConversion.Converter.Scripts
{
    public static partial class BlockConverter
    {
        /// <summary>
        /// Turns an array literal followed by max on the first line into a Math.max call, keeping
        /// the text before and after it. Example: "x = [a, b].max" gives Pre "x = ", Array "a, b"
        /// and Post "", so the line becomes "x = (Math.max(a, b))". The line is trimmed before
        /// matching, so a rewritten line loses its indentation, while a line that does not match is
        /// left exactly as it was.
        /// </summary>
        public static void Check_ArrayMaxLine(LinkedList<string> lines)
        {

            LoggerUtility.LogInfo("Starting BlockConverter.Check_ArrayMaxLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ArrayMaxLine()");
            try
            {
                if (lines != null && lines.Count > 0)
                {
                    // Pre cannot contain '[' and Array cannot contain ']', so the match uses the
                    // first bracket pair on the line; Post takes everything after max up to the
                    // end of the line.
                    Regex reg = new Regex(@"(?<Pre>[^\[]*)\[(?<Array>[^\]]*)\].max(?<Post>.*)\s*$");
                    string line = lines.First.Value.Trim();

                    if (reg.Match(line).Success)
                    {
                        line = reg.Replace(line, "${Pre}(Math.max(${Array})${Post})");
                        // The head is replaced by removing it and adding the new text at the
                        // front, so the rewritten line stays first for the checks that run after
                        // this one.
                        lines.RemoveFirst();
                        lines.AddFirst(line);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_ArrayMaxLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_ArrayMaxLine");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_ArrayMaxLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ArrayMaxLine()");
        }

        /// <summary>
        /// Returns the trimmed line with ';' appended unless it is empty or already ends in one of
        /// + , ; [ { }. Examples: "x = 1" gives "x = 1;", "total = a +" comes back trimmed but
        /// otherwise unchanged, and an all-space line gives "". A null line throws at the Trim
        /// call, which runs before the try block, so that exception is not logged here.
        /// </summary>
        public static string AddSemiColon(string line)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.AddSemiColon()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.AddSemiColon()");

            string retVal = line.Trim();

            try
            {
                if (retVal.Length > 0)
                {
                    if (!(retVal.Last() == '+'
                        || retVal.Last() == ','
                        || retVal.Last() == ';'
                        || retVal.Last() == '['
                        || retVal.Last() == '{'
                        || retVal.Last() == '}'))
                    {
                        retVal += ";";
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.AddSemiColon");
                NotificationUtility.NotifyException(ex, "BlockConverter.AddSemiColon");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.AddSemiColon()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.AddSemiColon()");
            return retVal;
        }

        /// <summary>
        /// Wraps the arguments of count_not_empty_boxes(...) calls on the first line in square
        /// brackets, so "n = count_not_empty_boxes(a, b)" becomes "n = count_not_empty_boxes([a,
        /// b])". Content stops at the first ')' after the call opens, so the ']' is always placed
        /// just before that parenthesis.
        /// </summary>
        public static void Check_CountNotEmptyBoxesCall(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_CountNotEmptyBoxesCall()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_CountNotEmptyBoxesCall()");
            try
            {
                // lines?.Count ?? 0 treats a null list like an empty one, so null input does
                // nothing here, unlike the methods that call lines.Any() directly.
                if ((lines?.Count ?? 0) > 0)
                {
                    string line = lines.First.Value;
                    Regex reg = new Regex(@"(?<CountNotEmpty>count_not_empty_boxes)(\()(?<Content>[^\)]+)(\))");
                    if (reg.Match(line).Success)
                    {
                        // Regex.Replace rewrites every match on the line, not just the first.
                        // Running this again on an already rewritten line would take "[a, b]" as
                        // Content and wrap it once more, so each line should pass through only
                        // once.
                        line = reg.Replace(line, "${CountNotEmpty}([${Content}])");
                        lines.RemoveFirst();
                        lines.AddFirst(line);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_CountNotEmptyBoxesCall");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_CountNotEmptyBoxesCall");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_CountNotEmptyBoxesCall()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_CountNotEmptyBoxesCall()");
        }

        /// <summary>
        /// Applies the same rewrite to not_empty(...) calls, so "ok = not_empty(a, b)" becomes "ok
        /// = not_empty([a, b])". The pattern needs '(' right after not_empty, so
        /// count_not_empty_boxes( is not touched because "_boxes" follows there. Content must have
        /// at least one character, so an empty argument list does not match.
        /// </summary>
        public static void Check_NotEmptyCall(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_NotEmptyCall()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_NotEmptyCall()");
            try
            {
                if ((lines?.Count ?? 0) > 0)
                {
                    string line = lines.First.Value;
                    Regex reg = new Regex(@"(?<NotEmpty>not_empty)(\()(?<Content>[^\)]+)(\))");
                    if (reg.Match(line).Success)
                    {
                        line = reg.Replace(line, "${NotEmpty}([${Content}])");
                        lines.RemoveFirst();
                        lines.AddFirst(line);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_NotEmptyCall");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_NotEmptyCall");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_NotEmptyCall()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_NotEmptyCall()");
        }

        /// <summary>
        /// Recognises def not_empty(*boxes) on the first line. Spaces after def are optional, and
        /// because the pattern is not anchored the text may sit anywhere on the line. On a match it
        /// appends StaticCode.NotEmpty to outLines, removes the definition from lines up to and
        /// including the first line whose trimmed text is "end", and returns true. Otherwise both
        /// lists are left unchanged and it returns false.
        /// </summary>
        public static bool Check_DefNotEmptyFunction(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool retVal = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_DefNotEmptyFunction()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DefNotEmptyFunction()");
            try
            {
                if ((lines?.Count ?? 0) > 0)
                {
                    string line = lines.First.Value;
                    Regex reg = new Regex(@"(?<Def>def)(\s*)(?<NotEmpty>not_empty)\((?<Star>\*)(?<Boxes>boxes)(\))");
                    if (line.Trim().Length > 0 && reg.Match(line).Success)
                    {

                        // Each piece of the split text gets its own "\n", so replacement text that
                        // ends with a newline yields a final line holding only "\n".
                        foreach (string outLine in StaticCode.NotEmpty.Split('\n'))
                        {
                            outLines.AddLast(outLine + "\n");
                        }

                        lines.RemoveFirst();
                        line = lines.First.Value;
                        // The scan stops at the first line that is exactly "end" after trimming,
                        // whatever its nesting. If there is no such line, lines runs empty, First
                        // becomes null and reading Value throws; that exception is rethrown after
                        // the replacement text has already gone to outLines.
                        while (line.Trim() != "end")
                        {
                            lines.RemoveFirst();
                            line = lines.First.Value;
                        }
                        lines.RemoveFirst();
                        retVal = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DefNotEmptyFunction");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DefNotEmptyFunction");
                throw;
            }
            LoggerUtility.LogDebug($"Status = {retVal}");
            NotificationUtility.NotifyDebug($"Status = {retVal}");
            LoggerUtility.LogInfo("Ending BlockConverter.Check_DefNotEmptyFunction()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DefNotEmptyFunction()");
            return retVal;
        }

        /// <summary>
        /// Replaces a def due_date(...) definition at the head. The pattern is anchored at the line
        /// start and needs whitespace between def and the name. It removes as many lines from the
        /// front of lines as GetBlockCode returns, then appends StaticCode.DefDueDate to outLines
        /// line by line and returns true. Because lines.Any() is called on lines directly, a null
        /// list throws ArgumentNullException, which is logged and rethrown.
        /// </summary>
        public static bool Check_DefDueDate(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool retVal = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_DefDueDate()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DefDueDate()");
            try
            {
                if (lines.Any())
                {
                    Regex reg = new Regex(@"^(\s*)(def)(\s+)(due_date\()");
                    string line;

                    line = lines.First.Value;

                    if (reg.IsMatch(line))
                    {
                        // Only the count of the returned lines is used; lines is trimmed by
                        // removing that many head nodes, starting with the definition line.
                        LinkedList<string> blockCode = GetBlockCode(lines);
                        for (int i = 0; i < blockCode.Count; i++)
                        {
                            lines.RemoveFirst();
                        }

                        foreach (string outLine in StaticCode.DefDueDate.Split('\n'))
                        {
                            outLines.AddLast(outLine + "\n");
                        }

                        retVal = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DefDueDate");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DefDueDate");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_DefDueDate()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DefDueDate()");
            return retVal;
        }

        /// <summary>
        /// Follows the same flow as Check_DefDueDate for def contribution(...), emitting
        /// StaticCode.DefContribution instead. The name must be followed directly by '(', so "def
        /// contributions(" does not match.
        /// </summary>
        public static bool Check_DefContribution(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool retVal = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_DefContribution()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DefContribution()");
            try
            {
                if (lines.Any())
                {
                    Regex reg = new Regex(@"^(\s*)(def)(\s+)(contribution\()");
                    string line;

                    line = lines.First.Value;

                    if (reg.IsMatch(line))
                    {
                        LinkedList<string> blockCode = GetBlockCode(lines);
                        for (int i = 0; i < blockCode.Count; i++)
                        {
                            lines.RemoveFirst();
                        }

                        foreach (string outLine in StaticCode.DefContribution.Split('\n'))
                        {
                            outLines.AddLast(outLine + "\n");
                        }

                        retVal = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DefContribution");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DefContribution");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_DefContribution()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DefContribution()");
            return retVal;
        }

        /// <summary>
        /// Follows the same flow for def invalid_taxnum(...), emitting StaticCode.DefInvalidTaxnum.
        /// Lines are removed before anything is appended, so an exception during removal leaves
        /// outLines untouched.
        /// </summary>
        public static bool Check_DefInvalidTaxnum(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool retVal = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_DefInvalidTaxnum()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DefInvalidTaxnum()");
            try
            {
                if (lines.Any())
                {
                    Regex reg = new Regex(@"^(\s*)(def)(\s+)(invalid_taxnum\()");
                    string line;

                    line = lines.First.Value;

                    if (reg.IsMatch(line))
                    {
                        LinkedList<string> blockCode = GetBlockCode(lines);
                        for (int i = 0; i < blockCode.Count; i++)
                        {
                            lines.RemoveFirst();
                        }

                        foreach (string outLine in StaticCode.DefInvalidTaxnum.Split('\n'))
                        {
                            outLines.AddLast(outLine + "\n");
                        }

                        retVal = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DefInvalidTaxnum");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DefInvalidTaxnum");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_DefInvalidTaxnum()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DefInvalidTaxnum()");
            return retVal;
        }

        /// <summary>
        /// Follows the same flow for def tuition(...), emitting StaticCode.DefTuition. Only the
        /// head line is tested, so a tuition definition further down is handled only after the
        /// earlier lines have been taken off lines.
        /// </summary>
        public static bool Check_DefTuition(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool retVal = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_DefTuition()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DefTuition()");
            try
            {
                if (lines.Any())
                {
                    Regex reg = new Regex(@"^(\s*)(def)(\s+)(tuition\()");
                    string line;

                    line = lines.First.Value;

                    if (reg.IsMatch(line))
                    {
                        LinkedList<string> blockCode = GetBlockCode(lines);
                        for (int i = 0; i < blockCode.Count; i++)
                        {
                            lines.RemoveFirst();
                        }

                        foreach (string outLine in StaticCode.DefTuition.Split('\n'))
                        {
                            outLines.AddLast(outLine + "\n");
                        }

                        retVal = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DefTuition");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DefTuition");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_DefTuition()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DefTuition()");
            return retVal;
        }

        /// <summary>
        /// Recognises def count_not_empty_boxes(*boxes) anywhere on the first line, with optional
        /// spaces after def and before '('. It appends StaticCode.CountNotEmptyBoxes to outLines,
        /// drops the definition from lines and returns true.
        /// </summary>
        public static bool Check_DefCountNotEmptyBoxes(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool retVal = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_DefCountNotEmptyBoxes()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DefCountNotEmptyBoxes()");
            try
            {
                if ((lines?.Count ?? 0) > 0)
                {
                    string line = lines.First.Value;
                    Regex reg = new Regex(@"(?<Def>def)(\s*)(?<CountNotEmpty>count_not_empty_boxes)(\s*)(\()(?<Boxes>\*boxes)(\))");
                    if (line.Trim().Length > 0 && reg.Match(line).Success)
                    {

                        foreach (string outLine in StaticCode.CountNotEmptyBoxes.Split('\n'))
                        {
                            outLines.AddLast(outLine + "\n");
                        }

                        // The definition line and the next three lines are removed without being
                        // inspected, so an "end" among them is not seen and the scan below runs on
                        // to the next "end". With fewer than four lines left, RemoveFirst throws
                        // InvalidOperationException, which is logged and rethrown.
                        lines.RemoveFirst();
                        lines.RemoveFirst();
                        lines.RemoveFirst();
                        lines.RemoveFirst();

                        line = lines.First.Value;
                        // Removes each following line up to and including the first one that trims
                        // to "end".
                        while (line.Trim() != "end")
                        {
                            lines.RemoveFirst();
                            line = lines.First.Value;
                        }
                        lines.RemoveFirst();
                        retVal = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DefCountNotEmptyBoxes");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DefCountNotEmptyBoxes");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_DefCountNotEmptyBoxes()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DefCountNotEmptyBoxes()");
            return retVal;
        }

        /// <summary>
        /// Recognises the exact header def check_digit1(input, multiplier, modulus, sum_digits =
        /// false, rtl = false), allowing only whitespace before and after it. The body is accepted
        /// only when some line contains "(sum % 10).toString()[-1,1]" and the first later line that
        /// is neither blank nor a '#' comment is an end line. In that case the definition is
        /// dropped from lines, StaticCode.CheckDigit1Variant is appended to outLines and true is
        /// returned.
        /// </summary>
        public static bool Check_DefCheckDigit1(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool retVal = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_DefCheckDigit1()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DefCheckDigit1()");
            try
            {
                if (lines != null && lines.Any())
                {
                    string line = lines.First.Value;
                    Regex reg = new Regex(@"^(\s*)(?<DefCheckDigit1>(def\s+check_digit1\(input, multiplier, modulus, sum_digits = false, rtl = false\)))(\s*)$");
                    if (line.Trim().Length > 0 && reg.Match(line).Success)
                    {
                        string stopString = @"(sum % 10).toString()[-1,1]";
                        // stopRegex allows non-word characters around "end", such as indentation
                        // or a trailing ';', but no other word on the line.
                        Regex stopRegex = new Regex(@"^(\W*)(end)(\W)*$");
                        LinkedList<string> consumedLines = new LinkedList<string>();
                        bool stop = false;
                        // Lines are consumed up to and including the first line that contains
                        // stopString. consumedLines gathers them in reverse order because AddFirst is used.
                        while (!stop)
                        {
                            // The test runs before the line is consumed, so the header line is
                            // checked too and the line holding stopString is consumed along with
                            // the others.
                            if (line.Contains(stopString))
                            {
                                stop = true;
                            }
                            consumedLines.AddFirst(line);
                            lines.RemoveFirst();
                            // Reading First.Value after the last node is removed throws, so a list
                            // that ends before stopString or before the end line raises an
                            // exception that is rethrown without putting the consumed lines back.
                            line = lines.First.Value;
                        }
                        // Blank lines and '#' comment lines between the stop line and the end line
                        // are consumed too, so they disappear with the definition or come back
                        // with it.
                        while (string.IsNullOrWhiteSpace(line) || line.Trim().StartsWith("#"))
                        {
                            consumedLines.AddFirst(line);
                            lines.RemoveFirst();
                            line = lines.First.Value;
                        }
                        // If the next line is not "end", the consumed lines are put back, no
                        // output is added, and false is returned.
                        if (stopRegex.Match(line).Success)
                        {
                            consumedLines.AddFirst(line);
                            // On success consumedLines is simply dropped; the old definition text
                            // is not kept anywhere.
                            lines.RemoveFirst();
                            string[] outputLines = StaticCode.CheckDigit1Variant.Split('\n');
                            // string.Split returns at least one element for any string, so this
                            // branch runs whenever the end line was found.
                            if (outputLines.Any())
                            {
                                foreach (string outLine in outputLines)
                                {
                                    outLines.AddLast(outLine + "\n");
                                }
                                retVal = true;
                            }
                        }
                        else
                        {
                            // consumedLines holds the lines newest first, and adding each one to
                            // the front of lines reverses that order again. Example: a, b, c were
                            // stored as c, b, a; adding c, then b, then a to the front gives a, b,
                            // c ahead of the unread line.
                            foreach (string consumed in consumedLines)
                            {
                                lines.AddFirst(consumed);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DefCheckDigit1");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DefCheckDigit1");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_DefCheckDigit1()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DefCheckDigit1()");
            return retVal;
        }

        /// <summary>
        /// Recognises the check_digit header with the same parameter list as Check_DefCheckDigit1
        /// but without the 1, since the name must be followed by '('. It picks one of the
        /// StaticCode.CheckDigit_Variant texts by two scans of the lines from GetBlockCode, one for
        /// the step assignment and one for the return expression. When the pair is known, that many
        /// lines are removed from lines and the chosen text is appended to outLines. Otherwise an
        /// error is logged and lines is left as it was. Exceptions are logged and swallowed, and
        /// false is returned.
        /// </summary>
        public static bool Check_DefCheckDigit_Long(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool retVal = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_DefCheckDigit()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DefCheckDigit()");
            LinkedList<string> originalLinesReference = new LinkedList<string>();
            try
            {
                if (lines != null && lines.Any())
                {
                    string line = lines.First.Value;
                    if (line.Trim().Length > 0)
                    {
                        // def and check_digit may be separated by any run of non-word characters,
                        // and only non-word characters may follow the closing parenthesis.
                        Regex reg = new Regex(@"^(\s*)(?<DefCheckDigit>(def(\W)+check_digit\(input, multiplier, modulus, sum_digits = false, rtl = false\)))(\W)*$");
                        Regex regEnd = new Regex(@"^(\s*)(end)(\s*)$");

                        // The step texts are matched with Contains, so each may sit inside a
                        // longer line. None of them is a substring of another, so the order of the
                        // checks below does not change which one a line matches.
                        string firstVariant = @"step = amap_6(input[i, 1]) * multiplier[i, 1].to_i";
                        string secondVariant = @"step = input[i, 1].to_i * multiplier[i, 1].to_i";
                        string thirdVariant = @"step = delaware_amap(input[i, 1]) * multiplier[i, 1].to_i";
                        string fifthVariant = @"step = amap_6(input[i, 1]).to_i * multiplier[i, 1].to_i";
                        string sixthVariant = @"step = fed_amap(input[i, 1]) * multiplier[i, 1].to_i";

                        if (reg.Match(line).Success)
                        {
                            // stepForm records which "step =" form the body uses. The codes 1, 2, 6, 7
                            // and 13 are compared below to pick the version.
                            int stepForm = 0;
                            DefCheckDigitLongVersions vers = DefCheckDigitLongVersions.None;
                            LinkedList<string> variantBlockCode = GetBlockCode(lines);
                            // Every body line is checked and a later match overwrites an earlier
                            // one, so the last step assignment in the body decides stepForm.
                            foreach (string t in variantBlockCode)
                            {
                                if (t.Contains(firstVariant)) stepForm = 1;
                                else if (t.Contains(fifthVariant)) stepForm = 13;
                                else if (t.Contains(secondVariant)) stepForm = 2;
                                else if (t.Contains(thirdVariant)) stepForm = 6;
                                else if (t.Contains(sixthVariant)) stepForm = 7;
                            }

                            // Unlike the step texts, these return texts must equal the whole
                            // trimmed line, so any extra text on the line makes it miss. tl13 is
                            // the same text that Check_DefCheckDigit1 uses as its stop marker.
                            string tl1 = "(modulus - (sum % modulus))";
                            string tl2 = "(modulus - (sum % modulus)) % 10";
                            string tl3 = "modulus - (sum % modulus)";
                            string tl4 = @"return '%02.0f' % (11 - (sum % modulus))";
                            string tl5 = @"return ((11 - (sum % modulus))).complexFixedString(0,'02')";
                            string tl6 = @"((modulus - (sum % modulus)) % modulus).fixedString(2) % 10";
                            string tl7 = @"((modulus - (sum % modulus)) % modulus).fixed(2) % 10";
                            string tl8 = @"case (rem = sum % modulus)";
                            string tl9 = @"if ((modulus - (sum % modulus)) == 10)";
                            string tl10 = @"((modulus - (sum % modulus)) % modulus) % 10";
                            string tl11 = @"return (rem < 2 ? rem : 11 - rem).to_s";
                            string tl12 = @"(rem > 1 ? modulus - rem : rem)";
                            string tl13 = @"(sum % 10).toString()[-1,1]";
                            string tl14 = @"'%02.0f' % (modulus - (sum % modulus))";
                            string tl15 = @"(sum % modulus)";

                            // Here too the last matching line wins. Example: a body with "step =
                            // input[i, 1].to_i * multiplier[i, 1].to_i" gives stepForm 2, and a
                            // line that trims to "modulus - (sum % modulus)" matches tl3, so vers
                            // becomes Version9 and CheckDigit_Variant11 is emitted. With stepForm
                            // 1 that same line leaves vers at None.
                            foreach (string t in variantBlockCode)
                            {
                                // Most return forms only count together with the step form stepForm 2.
                                // tl1 counts only with stepForm 6, and tl15 only with stepForm 7.
                                if (t.Trim() == tl1 && stepForm == 6) vers = DefCheckDigitLongVersions.Version7;
                                else if (t.Trim() == tl2 && stepForm == 2) vers = DefCheckDigitLongVersions.Version8;
                                else if (t.Trim() == tl3 && stepForm == 2) vers = DefCheckDigitLongVersions.Version9;
                                else if (t.Trim() == tl4 || t.Trim() == tl5)
                                {
                                    if (stepForm == 2) vers = DefCheckDigitLongVersions.Version10;
                                }
                                else if (t.Trim() == tl14 && stepForm == 2) vers = DefCheckDigitLongVersions.Version15;
                                else if (t.Trim() == tl6 || t.Trim() == tl7)
                                {
                                    if (stepForm == 2) vers = DefCheckDigitLongVersions.Version6;
                                }
                                else if (t.Trim() == tl8 && stepForm == 2) vers = DefCheckDigitLongVersions.Version3;
                                else if (t.Trim() == tl9 && stepForm == 2) vers = DefCheckDigitLongVersions.Version11;
                                else if (t.Trim() == tl10)
                                {
                                    // tl10 is the only return form that leads to two versions:
                                    // Version1 after either amap_6 step (codes 1 or 13) and
                                    // Version12 after the input[i, 1].to_i step (code 2).
                                    if (stepForm == 13 || stepForm == 1) vers = DefCheckDigitLongVersions.Version1;
                                    if (stepForm == 2) vers = DefCheckDigitLongVersions.Version12;
                                }
                                else if (t.Trim() == tl11 && stepForm == 2) vers = DefCheckDigitLongVersions.Version5;
                                else if (t.Trim() == tl12 && stepForm == 2) vers = DefCheckDigitLongVersions.Version4;
                                else if (t.Trim() == tl13 && stepForm == 2) vers = DefCheckDigitLongVersions.Version2;
                                else if (t.Trim() == tl15 && stepForm == 7) vers = DefCheckDigitLongVersions.Version16;
                            }

                            // Lines are removed only after both scans succeed, so an unrecognised
                            // body stays in lines unchanged.
                            if (stepForm != 0 && vers != DefCheckDigitLongVersions.None)
                            {
                                for (int i = 1; i <= variantBlockCode.Count; i++)
                                {
                                    lines.RemoveFirst();
                                }
                                string[] outputLines = new string[0];
                                // Version1 to Version12 map to CheckDigit_Variant3 to
                                // CheckDigit_Variant14, each two higher, while Version15 and
                                // Version16 map to the variants with the same number.
                                switch (vers)
                                {
                                    case DefCheckDigitLongVersions.Version1:
                                        outputLines = StaticCode.CheckDigit_Variant3.Split('\n');
                                        break;
                                    case DefCheckDigitLongVersions.Version2:
                                        outputLines = StaticCode.CheckDigit_Variant4.Split('\n');
                                        break;
                                    case DefCheckDigitLongVersions.Version3:
                                        outputLines = StaticCode.CheckDigit_Variant5.Split('\n');
                                        break;
                                    case DefCheckDigitLongVersions.Version4:
                                        outputLines = StaticCode.CheckDigit_Variant6.Split('\n');
                                        break;
                                    case DefCheckDigitLongVersions.Version5:
                                        outputLines = StaticCode.CheckDigit_Variant7.Split('\n');
                                        break;
                                    case DefCheckDigitLongVersions.Version6:
                                        outputLines = StaticCode.CheckDigit_Variant8.Split('\n');
                                        break;
                                    case DefCheckDigitLongVersions.Version7:
                                        outputLines = StaticCode.CheckDigit_Variant9.Split('\n');
                                        break;
                                    case DefCheckDigitLongVersions.Version8:
                                        outputLines = StaticCode.CheckDigit_Variant10.Split('\n');
                                        break;
                                    case DefCheckDigitLongVersions.Version9:
                                        outputLines = StaticCode.CheckDigit_Variant11.Split('\n');
                                        break;
                                    case DefCheckDigitLongVersions.Version10:
                                        outputLines = StaticCode.CheckDigit_Variant12.Split('\n');
                                        break;
                                    case DefCheckDigitLongVersions.Version11:
                                        outputLines = StaticCode.CheckDigit_Variant13.Split('\n');
                                        break;
                                    case DefCheckDigitLongVersions.Version12:
                                        outputLines = StaticCode.CheckDigit_Variant14.Split('\n');
                                        break;
                                    case DefCheckDigitLongVersions.Version15:
                                        outputLines = StaticCode.CheckDigit_Variant15.Split('\n');
                                        break;
                                    case DefCheckDigitLongVersions.Version16:
                                        outputLines = StaticCode.CheckDigit_Variant16.Split('\n');
                                        break;
                                    default:
                                        break;
                                }
                                // Split gives at least one element, so retVal becomes true
                                // whenever one of the cases above set outputLines.
                                if (outputLines.Any())
                                {
                                    foreach (string outLine in outputLines)
                                    {
                                        outLines.AddLast(outLine + "\n");
                                    }
                                    retVal = true;
                                }

                            }
                            else
                            {
                                LoggerUtility.LogError("Encountered unknown variant of the check_digit (long) method.");
                                NotificationUtility.NotifyError("Encountered unknown variant of the check_digit (long) method.");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                foreach (string originalLine in originalLinesReference)
                {
                    lines?.AddFirst(originalLine);
                }
                LoggerUtility.LogError("BlockConverter.Check_DefCheckDigit_Long - Exception occurred trying to substitute for check_digit method definition." + ex.Message, ex);
                NotificationUtility.NotifyError("BlockConverter.Check_DefCheckDigit_Long - Exception occurred trying to substitute for check_digit method definition." + ex.Message, ex);
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_DefCheckDigit()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DefCheckDigit()");
            return retVal;
        }

        /// <summary>
        /// Replaces a definition whose first line is def fed_amap(a), with only whitespace allowed
        /// around its parts and nothing else on the line. It removes as many head lines as
        /// GetBlockCode returns, appends StaticCode.Fed_AMap to outLines and returns true. A null
        /// lines throws ArgumentNullException from Any(), which is logged and rethrown.
        /// </summary>
        public static bool Check_DefFedAMap(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool retVal = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_FedAMap()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_FedAMap()");
            try
            {
                if (lines.Any())
                {
                    Regex reg = new Regex(@"^(\s*)(def)(\s+)(fed_amap)(\s*)(\(a\))(\s*)$");
                    string line;
                    line = lines.First.Value;
                    if (reg.IsMatch(line))
                    {
                        LinkedList<string> blockCode = GetBlockCode(lines);
                        for (int i = 1; i <= blockCode.Count; i++)
                        {
                            lines.RemoveFirst();
                        }

                        foreach (string outLine in StaticCode.Fed_AMap.Split('\n'))
                        {
                            outLines.AddLast(outLine + "\n");
                        }

                        retVal = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_FedAMap");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_FedAMap");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_FedAMap()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_FedAMap()");
            return retVal;
        }
    }
}
