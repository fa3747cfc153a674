/*
 * Rewrites Ruby-style script blocks into JavaScript-like text that reads and writes fields through
 * SFForms.StorageManager. The bool methods look only at the first line of `lines`. On a match they
 * remove the consumed source lines from its front, append the replacement to `outLines` and return
 * true; on no match they leave both lists as they were and return false. Array and list loops get
 * fixed templates, most def blocks are swapped for stock text from StaticCode after a helper
 * measures their length, and the tax def is translated line by line through regexes.
 * Check_FloorCall instead rewrites every line and hands back a new list through its ref parameter.
 * Each method logs and notifies on entry and exit, and on any exception logs, notifies and
 * rethrows.
 */
namespace FormConversion.Converter.Scripts
{
    using FormConversion.Shared;
    using FormConversion.Shared.Contracts;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    public static partial class BlockConverter
    {
        /// <summary>
        /// Replaces a multi-line sched11_code_array.each_index block with a fixed loop. The header
        /// may appear anywhere in the trimmed first line, but a line that also ends with "end"
        /// counts as a one-line block and is left alone. The source body is discarded unread, so
        /// the output is the same whatever the block contained.
        /// </summary>
        public static bool Check_Sched11CodeArray(LinkedList<string> lines, LinkedList<string> outLines)
        {
            // Stays false unless the block was found and replaced; false means neither list was
            // touched.
            bool flag = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_Sched11CodeArray()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_Sched11CodeArray()");
            try
            {                
                // Any on an empty list is false; a null list makes Any throw, and the catch below
                // logs and rethrows that exception.
                if (lines.Any())
                {
                    // Only the head of the list is examined; which line is first is up to the
                    // caller.
                    string line = lines.First.Value;

                    if (line.Trim().Contains("sched11_code_array.each_index do |i|") && !line.Trim().EndsWith("end"))
                    {
                        // Removes the header and every following line up to the first line whose
                        // trimmed text is exactly "end". If the list runs out first, reading
                        // First.Value on the emptied list throws, and the catch below logs and
                        // rethrows.
                        while (line.Trim() != "end")
                        {
                            lines.RemoveFirst();
                            line = lines.First.Value;
                        }
                        // Drops the closing "end" so the next check does not see it.
                        lines.RemoveFirst();

                        // The emitted loop reads the field named by each entry of
                        // sched11_code_array. When that value is non-blank and equals the trimmed
                        // value of field box4_10, it adds the numeric value of the field named at
                        // the same index of sched11_amt_array to sched11. For example, with codes
                        // ['a','b'], field b holding 'X' and box4_10 holding 'X ', only the amount
                        // field at index 1 is added. Every emitted line carries its own "\n".
                        LinkedList<string> newCode = new LinkedList<string>();
                        newCode.AddLast("for (var idx = 0; idx < sched11_code_array.length; idx ++)\n");
                        newCode.AddLast("{\n");
                        newCode.AddLast("    var value = SFForms.StorageManager.getValue(formInstanceId, sched11_code_array[idx]);\n");
                        newCode.AddLast("    if (!value.trim().isEmpty())\n");
                        newCode.AddLast("    {\n");
                        newCode.AddLast("        var tmp = SFForms.StorageManager.getValue(formInstanceId, 'box4_10');\n");
                        newCode.AddLast("        if (tmp.trim() == value.trim())\n");
                        newCode.AddLast("        {\n");
                        newCode.AddLast("            sched11 += SFForms.StorageManager.getValue(formInstanceId, sched11_amt_array[idx]).to_f();\n");
                        newCode.AddLast("        }\n");
                        newCode.AddLast("    }\n");
                        newCode.AddLast("}\n");

                        // Appended in order after whatever outLines already holds.
                        foreach (string newline in newCode)
                        {
                            outLines.AddLast(newline);
                        }
                        flag = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the Ending messages are skipped and the exception reaches the caller
                // unchanged, with lines possibly already partly consumed.
                LoggerUtility.LogException(ex, "BlockConverter.Check_Sched11CodeArray");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_Sched11CodeArray");
                throw;
            }
            // Reached only when no exception was thrown.
            LoggerUtility.LogInfo("Ending BlockConverter.Check_Sched11CodeArray()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_Sched11CodeArray()");
            return flag;
        }

        /// <summary>
        /// Same as Check_Sched11CodeArray, with sched12_code_array, sched12_amt_array and sched12
        /// in place of the sched11 names; box4_10 is still the field compared against.
        /// </summary>
        public static bool Check_Sched12CodeArray(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool flag = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_Sched12CodeArray()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_Sched12CodeArray()");
            try
            {
                if (lines.Any())
                {
                    string line = lines.First.Value;

                    // As in the sched11 version, a header line ending in "end" is not treated as a
                    // block.
                    if (line.Trim().Contains("sched12_code_array.each_index do |i|") && !line.Trim().EndsWith("end"))
                    {
                        while (line.Trim() != "end")
                        {
                            lines.RemoveFirst();
                            line = lines.First.Value;
                        }
                        // Removes the closing "end".
                        lines.RemoveFirst();

                        LinkedList<string> newCode = new LinkedList<string>();
                        newCode.AddLast("for (var idx = 0; idx < sched12_code_array.length; idx ++)\n");
                        newCode.AddLast("{\n");
                        newCode.AddLast("    var value = SFForms.StorageManager.getValue(formInstanceId, sched12_code_array[idx]);\n");
                        newCode.AddLast("    if (!value.trim().isEmpty())\n");
                        newCode.AddLast("    {\n");
                        newCode.AddLast("        var tmp = SFForms.StorageManager.getValue(formInstanceId, 'box4_10');\n");
                        newCode.AddLast("        if (tmp.trim() == value.trim())\n");
                        newCode.AddLast("        {\n");
                        newCode.AddLast("            sched12 += SFForms.StorageManager.getValue(formInstanceId, sched12_amt_array[idx]).to_f();\n");
                        newCode.AddLast("        }\n");
                        newCode.AddLast("    }\n");
                        newCode.AddLast("}\n");

                        foreach (string newline in newCode)
                        {
                            outLines.AddLast(newline);
                        }
                        flag = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_Sched12CodeArray");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_Sched12CodeArray");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_Sched12CodeArray()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_Sched12CodeArray()");
            return flag;
        }

        /// <summary>
        /// Replaces only the header line of a no_amp_list.each loop. The match uses the untrimmed
        /// first line and does not exclude a block that ends on the same line.
        /// </summary>
        public static bool Check_NoAmpList(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool flag = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_NoAmpList()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_NoAmpList()");
            try
            {                
                if (lines.Any() && lines.First.Value.Contains("no_amp_list.each do |x|"))
                {
                    // Only the header is consumed; the old block's body and its closing line stay
                    // at the front of lines for the checks that follow.
                    lines.RemoveFirst();
                    // The emitted loop takes each non-blank field named in no_amp_list, calls gsub
                    // on its value to turn '&' into '-', and stores the result back into the same
                    // field; blank fields are not written.
                    LinkedList<string> newCode = new LinkedList<string>();
                    newCode.AddLast("for (var idx = 0; idx < no_amp_list.length; idx++)\n");
                    newCode.AddLast("{\n");
                    newCode.AddLast("    var value = SFForms.StorageManager.getValue(formInstanceId, no_amp_list[idx]);\n");
                    newCode.AddLast("    if (!value.trim().isEmpty())\n");
                    newCode.AddLast("    {\n");
                    newCode.AddLast("        value = value.gsub('&', '-');\n");
                    newCode.AddLast("        SFForms.StorageManager.setValue(formInstanceId, no_amp_list[idx], value);\n");
                    newCode.AddLast("    }\n");
                    newCode.AddLast("}\n");

                    foreach (string newline in newCode)
                    {
                        outLines.AddLast(newline);
                    }
                    flag = true;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_NoAmpList");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_NoAmpList");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_NoAmpList()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_NoAmpList()");
            return flag;
        }

        /// <summary>
        /// Replaces only the header line of a blue_dollar_list.each loop, leaving the source body
        /// and closing line in lines.
        /// </summary>
        public static bool Check_BlueDollarList(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool flag = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_BlueDollarList()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_BlueDollarList()");
            try
            {                
                if (lines.Any() && lines.First.Value.Contains("blue_dollar_list.each do"))
                {
                    lines.RemoveFirst();
                    // The emitted loop writes '0' into each field in blue_dollar_list whose value
                    // is blank after trimming, then evaluates an assignment built from the field
                    // name and its stored value. For example, a blank field named line5 becomes
                    // '0' and the evaluated text is "line5 = 0", so a script variable of that name
                    // also holds 0. Non-blank fields are left as they are.
                    LinkedList<string> newCode = new LinkedList<string>();
                    newCode.AddLast("for (var idx = 0; idx < blue_dollar_list.length; idx++)\n");
                    newCode.AddLast("{\n");
                    newCode.AddLast("    var value = SFForms.StorageManager.getValue(formInstanceId, blue_dollar_list[idx]);\n");
                    newCode.AddLast("    if (value.trim().isEmpty())\n");
                    newCode.AddLast("    {\n");
                    newCode.AddLast("        SFForms.StorageManager.setValue(formInstanceId, blue_dollar_list[idx],'0');\n");
                    newCode.AddLast("        eval(blue_dollar_list[idx] + \" = \" + SFForms.StorageManager.getValue(formInstanceId, blue_dollar_list[idx]));\n");
                    newCode.AddLast("    }\n");
                    newCode.AddLast("}\n");

                    foreach (string newline in newCode)
                    {
                        outLines.AddLast(newline);
                    }
                    flag = true;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_BlueDollarList");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_BlueDollarList");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_BlueDollarList()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_BlueDollarList()");
            return flag;
        }

        /// <summary>
        /// Replaces only the header line of a format_list.each loop. The untrimmed line must
        /// contain the header followed by a space. A line whose trimmed text starts with # counts
        /// as a commented-out header and is skipped.
        /// </summary>
        public static bool Check_FormatList(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool flag = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_FormatList()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_FormatList()");
            try
            {                
                if (lines.Any())
                {
                    string line = lines.First.Value;

                    if (line.Contains("format_list.each do |x| ") && !line.Trim().StartsWith(@"#"))
                    {
                        lines.RemoveFirst();

                        // The emitted loop clears each field in format_list that is blank or
                        // parses to zero. For example, '0.00' gives parseFloat 0 and is cleared,
                        // and '12.5' is kept. 'abc' gives NaN, which is not equal to 0.0, so it is
                        // kept too.
                        LinkedList<string> newCode = new LinkedList<string>();
                        newCode.AddLast("for (var idx = 0; idx < format_list.length; idx++)\n");
                        newCode.AddLast("{\n");
                        newCode.AddLast("    var value = SFForms.StorageManager.getValue(formInstanceId, format_list[idx]);\n");
                        newCode.AddLast("    if (value.trim().isEmpty() || parseFloat(value) == 0.0)\n");
                        newCode.AddLast("    {\n");
                        newCode.AddLast("        SFForms.StorageManager.setValue(formInstanceId, format_list[idx], '');\n");
                        newCode.AddLast("    }\n");
                        newCode.AddLast("}\n");
                        foreach (string newline in newCode)
                        {
                            outLines.AddLast(newline);
                        }

                        flag = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_FormatList");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_FormatList");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_FormatList()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_FormatList()");
            return flag;
        }

        /// <summary>
        /// Swaps a def process_id(...) block, whose parameter name is letters and underscores, for
        /// stock text from StaticCode.ProcessId. GetProcessIdBlockCode is used only for its count
        /// of lines, which are then removed from the front of lines, so that count must describe
        /// the block starting at the first line.
        /// </summary>
        public static bool Check_ProcessIdDef(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool isUpdated = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_ProcessIdDef()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ProcessIdDef()");
            try
            {
                // lines?.Count is null for a null list, and null > 0 is false, so null input skips
                // the block instead of throwing.
                if (lines?.Count > 0)
                {
                    // The match is unanchored, so the def may appear anywhere in the first line.
                    Regex regex = new Regex("def\\s+process_id\\(([a-zA-Z_]+)\\)");

                    string line = lines.First.Value;
                    if (line.Trim().Length > 0 && regex.Match(line).Success)
                    {
                        LinkedList<string> processIdBlockCode = GetProcessIdBlockCode(lines);

                        // Removes exactly as many lines as the helper returned; if that is more
                        // than lines holds, RemoveFirst throws on the emptied list.
                        for (int i = 0; i < processIdBlockCode.Count; i++)
                        {
                            lines.RemoveFirst();
                        }

                        // Each piece of the stock text becomes its own line ending in "\n". If the
                        // stock text ends with a newline, Split yields a final empty piece, which
                        // adds one extra blank line.
                        foreach (string stockCodeLine in FormConversion.Shared.ScriptConverter.StaticCode.ProcessId.Split('\n'))
                        {
                            outLines.AddLast(stockCodeLine + "\n");
                        }

                        isUpdated = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_ProcessIdDef");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_ProcessIdDef");
                throw;
            }
            // The status is logged on both paths, matched or not.
            LoggerUtility.LogDebug("Status : {0}", isUpdated);
            NotificationUtility.NotifyDebug("Status : {0}", isUpdated);
            LoggerUtility.LogInfo("Ending BlockConverter.Check_ProcessIdDef()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ProcessIdDef()");

            return isUpdated;
        }
        /// <summary>
        /// Same pattern as Check_ProcessIdDef for a def field_formatter(type, field) header, whose
        /// parameters must be named exactly type and field, with any spacing.
        /// GetFieldFormatterBlockCode gives the block length and StaticCode.FieldFormatter the
        /// replacement.
        /// </summary>
        public static bool Check_FieldFormatterDef(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool isUpdated = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_FieldFormatterDef()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_FieldFormatterDef()");
            try
            {
                if (lines?.Count > 0)
                {
                    Regex regex = new Regex("def\\s+field_formatter\\(\\s*type\\s*,\\s*field\\s*\\)");

                    string line = lines.First.Value;
                    if (line.Trim().Length > 0 && regex.Match(line).Success)
                    {
                        LinkedList<string> fieldFormatterBlockCode = GetFieldFormatterBlockCode(lines);

                        // The helper's line count decides how much of lines is consumed.
                        for (int i = 0; i < fieldFormatterBlockCode.Count; i++)
                        {
                            lines.RemoveFirst();
                        }

                        foreach (string stockCodeLine in FormConversion.Shared.ScriptConverter.StaticCode.FieldFormatter.Split('\n'))
                        {
                            outLines.AddLast(stockCodeLine + "\n");
                        }

                        isUpdated = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_FieldFormatterDef");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_FieldFormatterDef");
                throw;
            }
            LoggerUtility.LogDebug("Status : {0}", isUpdated);
            NotificationUtility.NotifyDebug("Status : {0}", isUpdated);
            LoggerUtility.LogInfo("Ending BlockConverter.Check_FieldFormatterDef()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_FieldFormatterDef()");

            return isUpdated;
        }

        /// <summary>
        /// Translates a def tax(amount) block line by line into a typed function that starts result
        /// at 0.0 and returns it. Each if, elsif, else, when range, return guard or bare expression
        /// in the body becomes a statement that assigns to result or returns early. Log and
        /// notification text uses the name Check_TaxDef rather than this method's name.
        /// </summary>
        public static bool Check_DefTax(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool isUpdated = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_TaxDef()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_TaxDef()");
            try
            {                
                if (lines?.Count > 0)
                {
                    Regex regex = new Regex(@"def\s+tax\(\s*amount\s*\)");

                    string line = lines.First.Value;
                    if (line.Trim().Length > 0 && regex.Match(line).Success)
                    {
                        // Unlike the stock-code checks, the helper's lines are translated here,
                        // not just counted.
                        LinkedList<string> taxBlockCode = GetTaxBlockCode(lines);

                        // The block's lines are consumed from lines before translation begins.
                        for (int i = 0; i < taxBlockCode.Count; i++)
                        {
                            lines.RemoveFirst();
                        }
                        // With more than two lines, the first (the def header) and the last are
                        // dropped, so only the body is translated; with two or fewer, every line
                        // goes through the branches below.
                        if (taxBlockCode.Count > 2)
                        {
                            taxBlockCode.RemoveFirst();
                            taxBlockCode.RemoveLast();
                        }
                        // Matches exactly "amount = amount.to_f", with any spacing, on a line of
                        // its own.
                        Regex _RxParseFloat = new Regex(@"^(\s*)(amount)(\s*)(=)(\s*)(amount.to_f)(\s*)$");
                        // The balancing groups require the whole condition to be one balanced
                        // parenthesized expression that ends the line. So "if (a) then x" fails
                        // here and falls through to _RxIfThen.
                        Regex _RxIf = new Regex(@"^(\s*)(if)(\s*)(\((?:[^()]|(?<open>\()|(?<-open>\)))*(?(open)(?!))\))(\s*)$");
                        Regex _RxIfThen = new Regex(@"^(\s*)(if)(\s*)(?<Condition>\((?:[^()]|(?<open>\()|(?<-open>\)))*(?(open)(?!))\))(\s*)(then)(\s+)(?<Statement>.*)(\s*)$");
                        Regex _RxElsIf = new Regex(@"^(\s*)(elsif)(\s*)(?<Condition>\((?:[^()]|(?<open>\()|(?<-open>\)))*(?(open)(?!))\))(\s*)$");
                        Regex _RxElsIfThen = new Regex(@"^(\s*)(elsif)(\s*)(?<Condition>\((?:[^()]|(?<open>\()|(?<-open>\)))*(?(open)(?!))\))(\s*)(then)(\s+)(?<Statement>.*)(\s*)$");                        
                        // Matches "else" followed by any text, which is why the bare-else test is
                        // made before it.
                        Regex _RxElse = new Regex(@"^(\s*)(else)(\s*)(?<Statement>.*)(\s*)$");
                        // Condition here is greedy and not balanced: it takes everything from the
                        // first "(" to the last ")" on the line.
                        Regex _RxReturn00IfCondition = new Regex(@"^(\s*)(return)(\s*)('00')(\s*)(if)(\s*)(?<Condition>\(.*\))(\s*)$");
                        // Group 4 holds the returned number, which may contain only digits and
                        // dots.
                        Regex _RxReturnValueUnlessCondition = new Regex(@"^(\s*)(return)(\s*)([0-9.]+)(\s*)(unless)(\s*)(?<Condition>\(.*\))(\s*)$");
                        Regex _RxCase = new Regex(@"^(\s*)(case)(\s*)(\(amount\))(\s*)$");
                        // Unnamed groups are numbered before named ones, so group 5 is the run of
                        // two or three dots between RangeStart and RangeEnd.
                        Regex _RxWhenRangeValue = new Regex(@"^(\s*)(when)(\s*)(\()(?<RangeStart>[0-9]+[.]?[0-9]*)(\.\.[\.]?)(?<RangeEnd>[0-9.]+[.]?[0-9]*)(\))(\s*)(:)(\s*)(?<Statement>.*)(\s*)$");
                        // The first when in the block emits if and each later when emits else if.
                        bool isFirstWhen = true;
                        // Every branch below adds exactly one line per source line, so the output
                        // keeps the body's line layout between the two opening lines and the two
                        // closing lines.
                        List<string> functionBody = new List<string>();
                        functionBody.Add("function tax(amount: number): any {");
                        functionBody.Add("    var result: any = 0.0;");
                        // Branch order matters because the first matching pattern wins. The return
                        // guards are tested before the if forms, and a bare "else" before _RxElse.
                        foreach (string taxBlockCodeLine in taxBlockCode)
                        {
                            if (_RxReturn00IfCondition.IsMatch(taxBlockCodeLine))
                            {
                                // Regex.Replace treats only $ as special, so the doubled braces
                                // are written as they stand. The output holds a block inside a
                                // block, which is still a valid block in JavaScript syntax.
                                functionBody.Add(_RxReturn00IfCondition.Replace(taxBlockCodeLine, "    if ${Condition} {{ return '00'; }}"));
                            }
                            else if (_RxReturnValueUnlessCondition.IsMatch(taxBlockCodeLine))
                            {
                                // "return X unless (c)" comes out as a return of the captured
                                // number X when c is false.
                                functionBody.Add(_RxReturnValueUnlessCondition.Replace(taxBlockCodeLine, "    if (!${Condition}) {{ return $4; }}"));
                            }
                            else if (_RxParseFloat.IsMatch(taxBlockCodeLine))
                            {
                                // The line is replaced outright, so its original indentation
                                // becomes four spaces.
                                functionBody.Add("    amount = amount.to_f();");
                            }
                            else if (_RxIf.IsMatch(taxBlockCodeLine))
                            {
                                // An if whose body is on the following lines is kept verbatim; its
                                // body lines are translated by the later branches, and its closing
                                // end becomes a blank line.
                                functionBody.Add(taxBlockCodeLine);
                            }
                            else if (_RxIfThen.IsMatch(taxBlockCodeLine))
                            {
                                // For example, "if (amount > 0) then amount * 0.1" becomes an if
                                // on that condition that sets result to amount * 0.1.
                                string statement = _RxIfThen.Replace(taxBlockCodeLine, "    if ${Condition} {{ result = ${Statement}; }}");
                                functionBody.Add(statement);
                            }
                            else if (_RxElsIf.IsMatch(taxBlockCodeLine))
                            {                                
                                // As with a bare if, the body follows on later lines.
                                string statement = _RxElsIf.Replace(taxBlockCodeLine, "    else if ${Condition}");
                                functionBody.Add(statement);
                            }
                            else if (_RxElsIfThen.IsMatch(taxBlockCodeLine))
                            {                                
                                string statement = _RxElsIfThen.Replace(taxBlockCodeLine, "    else if ${Condition} {{ result = ${Statement}; }}");
                                functionBody.Add(statement);
                            }
                            else if(taxBlockCodeLine.Trim() == "else")
                            {
                                // A bare else keeps its body on the next lines, so it must not
                                // reach _RxElse, which would wrap an empty statement.
                                functionBody.Add("    else");
                            }
                            else if (_RxElse.IsMatch(taxBlockCodeLine))
                            {
                                // An else with a statement on the same line sets result to that
                                // statement.
                                string statement = _RxElse.Replace(taxBlockCodeLine, "    else {{ result = ${Statement}; }}");
                                functionBody.Add(statement);
                            }                            
                            else if (_RxWhenRangeValue.IsMatch(taxBlockCodeLine))
                            {
                                //convert when (start..end) into if or else if condition
                                string statement = string.Empty;
                                Match whenMatch = _RxWhenRangeValue.Match(taxBlockCodeLine);
                                // Joining the three texts catches both forms of a three-dot range.
                                // In "when (0...10): x" the greedy RangeStart takes "0." and group
                                // 5 gets "..", so only the joined "0...10" shows three dots,
                                // giving "<". In "when (0..10): x" RangeStart is "0" and the
                                // operator is "<=".
                                string endOp = (whenMatch.Groups["RangeStart"].Value + whenMatch.Groups[5].Value + whenMatch.Groups["RangeEnd"].Value).Contains("...") ? "<" : "<=";
                                if (isFirstWhen)
                                {
                                    // For example, "when (0..1000): amount * 0.1" becomes an if
                                    // that tests amount >= 0 && amount <= 1000 and sets result to
                                    // amount * 0.1. The end is inclusive for two dots and
                                    // exclusive for three.
                                    statement = _RxWhenRangeValue.Replace(taxBlockCodeLine, "    if (amount >= ${RangeStart} && amount " + endOp + " ${RangeEnd}) {{ result = ${Statement}; }}");
                                    isFirstWhen = false;
                                }
                                else
                                {
                                    statement = _RxWhenRangeValue.Replace(taxBlockCodeLine, "    else if (amount >= ${RangeStart} && amount " + endOp + " ${RangeEnd}) {{ result = ${Statement}; }}");
                                }
                                functionBody.Add(statement);
                            }
                            else if (taxBlockCodeLine.Trim().Length > 0 && taxBlockCodeLine.Trim() != "end" && !_RxCase.IsMatch(taxBlockCodeLine))
                            {
                                if (taxBlockCodeLine.Trim().StartsWith("#"))
                                {
                                    // The // goes in front of the whole line, so the # and the
                                    // original indentation stay inside the comment, for example
                                    // "//  # note".
                                    functionBody.Add(@"//" + taxBlockCodeLine);
                                }
                                else
                                {
                                    // In the interpolated string, {{ and }} give single braces, so
                                    // "amount * 0.05" becomes "    { result = amount * 0.05; }".
                                    functionBody.Add($"    {{ result = {taxBlockCodeLine}; }}");
                                }    
                            }
                            else
                            {
                                // Blank lines, "end" lines and the case (amount) header each
                                // become an empty line, so no closing brace is written for them.
                                functionBody.Add(string.Empty);
                            }
                        }

                        // Returns the initial 0.0 when no branch set result.
                        functionBody.Add("    return result;");
                        functionBody.Add("}");

                        // Each line gets its own "\n", as in the other checks.
                        foreach (string code in functionBody)
                        {
                            outLines.AddLast(code + "\n");
                        }                        

                        isUpdated = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_TaxDef");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_TaxDef");
                throw;
            }
            LoggerUtility.LogDebug("Status : {0}", isUpdated);
            NotificationUtility.NotifyDebug("Status : {0}", isUpdated);
            LoggerUtility.LogInfo("Ending BlockConverter.Check_TaxDef()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_TaxDef()");

            return isUpdated;
        }
        /// <summary>
        /// Same pattern as Check_ProcessIdDef for def compute_max_credit(adj_tax_estate).
        /// GetComputeMaxCreditCode measures the block and StaticCode.ComputeMaxCredit supplies the
        /// replacement.
        /// </summary>
        public static bool Check_ComputeMaxCreditDef(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool isUpdated = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_ComputeMaxCreditDef()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ComputeMaxCreditDef()");
            try
            {
                if (lines?.Count > 0)
                {
                    Regex regex = new Regex(@"def\s+compute_max_credit\(\s*adj_tax_estate\s*\)");

                    string line = lines.First.Value;
                    if (line.Trim().Length > 0 && regex.Match(line).Success)
                    {
                        LinkedList<string> maxCreditBlockCode = GetComputeMaxCreditCode(lines);

                        for (int i = 0; i < maxCreditBlockCode.Count; i++)
                        {
                            lines.RemoveFirst();
                        }

                        foreach (string stockCodeLine in FormConversion.Shared.ScriptConverter.StaticCode.ComputeMaxCredit.Split('\n'))
                        {
                            outLines.AddLast(stockCodeLine + "\n");
                        }

                        isUpdated = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_ComputeMaxCreditDef");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_ComputeMaxCreditDef");
                throw;
            }
            LoggerUtility.LogDebug("Status : {0}", isUpdated);
            NotificationUtility.NotifyDebug("Status : {0}", isUpdated);
            LoggerUtility.LogInfo("Ending BlockConverter.Check_ComputeMaxCreditDef()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ComputeMaxCreditDef()");

            return isUpdated;
        }

        /// <summary>
        /// Same pattern for def get_avg_retail_sales_rate(fuel_type). GetAvgRetailSalesRateCode
        /// gives the length and StaticCode.GetAvgRetailSalesRate the replacement.
        /// </summary>
        public static bool Check_GetAvgRetailSalesRateDef(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool isUpdated = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_GetAvgRetailSalesRateDef()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_GetAvgRetailSalesRateDef()");
            try
            {
                if (lines?.Count > 0)
                {
                    Regex regex = new Regex(@"def\s+get_avg_retail_sales_rate\(\s*fuel_type\s*\)");

                    string line = lines.First.Value;
                    if (line.Trim().Length > 0 && regex.Match(line).Success)
                    {
                        LinkedList<string> avgRetailSalesRateBlockCode = GetAvgRetailSalesRateCode(lines);

                        for (int i = 0; i < avgRetailSalesRateBlockCode.Count; i++)
                        {
                            lines.RemoveFirst();
                        }

                        foreach (string stockCodeLine in FormConversion.Shared.ScriptConverter.StaticCode.GetAvgRetailSalesRate.Split('\n'))
                        {
                            outLines.AddLast(stockCodeLine + "\n");
                        }

                        isUpdated = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_GetAvgRetailSalesRateDef");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_GetAvgRetailSalesRateDef");
                throw;
            }
            LoggerUtility.LogDebug("Status : {0}", isUpdated);
            NotificationUtility.NotifyDebug("Status : {0}", isUpdated);
            LoggerUtility.LogInfo("Ending BlockConverter.Check_GetAvgRetailSalesRateDef()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_GetAvgRetailSalesRateDef()");

            return isUpdated;
        }

        /// <summary>
        /// Rewrites "(expr).floor" into "Math.floor(expr)" in every line and returns the result
        /// through the ref parameter as a new list; the list the caller passed in is not modified.
        /// It does no first-line matching and returns nothing. A null list is left as it is.
        /// </summary>
        public static void Check_FloorCall(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_FloorCall()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_FloorCall()");
            try
            {
                if (lines != null)
                {
                    // The balancing groups (open / -open) make the match a single balanced
                    // parenthesized expression directly before ".floor".
                    Regex regex = new Regex(@"(?<Expression>\((?<Content>(?:[^()]|(?<open>\()|(?<-open>\)))*(?(open)(?!)))\)\.floor)");
                    // Lines are collected into a new list because the foreach cannot change lines
                    // while enumerating it.
                    LinkedList<string> newLines = new LinkedList<string>();
                    foreach (string line in lines)
                    {
                        string newline = line;
                        // Only the first match in a line is handled. In "(a).floor + (b).floor"
                        // only "(a).floor" becomes Math.floor(a), and "(b).floor" stays as
                        // written.
                        Match match = regex.Match(line);
                        if (match.Success)
                        {
                            string expression = match.Groups["Expression"].Value;
                            // The regex only matches a balanced "(...)" directly before ".floor", so
                            // the first pass replaces it; the trimming branch below no longer fires.
                            // For example, in "f(a, (b).floor)" the match is "(b).floor", so the
                            // line becomes "f(a, Math.floor(b))".
                            do
                            {
                                if (expression.Count(x => x.Equals('(')) == expression.Count(x => x.Equals(')')))
                                {
                                    // Re-matching inside the expression finds the same text again,
                                    // since the match starts at its opening parenthesis. Content
                                    // is everything between that parenthesis and the one before
                                    // ".floor": for "(a + (b * c)).floor" it is "a + (b * c)".
                                    expression = regex.Match(expression).Groups["Expression"].Value;
                                    string content = regex.Match(expression).Groups["Content"].Value;
                                    // Replace changes every occurrence of the same matched text in
                                    // the line, not just the first; the loop ends as soon as
                                    // newline differs from line.
                                    newline = (line.Replace(expression, $"Math.floor({content})"));
                                }
                                else
                                {
                                    expression = expression.Substring(expression.IndexOf('(') + 1);
                                }
                            } while (newline == line);
                        }
                        newLines.AddLast(newline);
                    }
                    // Assigning to the ref parameter is what hands the caller the rewritten lines.
                    lines = newLines;
                }
            }
            catch (Exception ex)
            {
                // If an exception is thrown here, the caller's variable still refers to the
                // unchanged original list.
                LoggerUtility.LogException(ex, "BlockConverter.Check_FloorCall");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_FloorCall");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_FloorCall()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_FloorCall()");
        }
    }
}
