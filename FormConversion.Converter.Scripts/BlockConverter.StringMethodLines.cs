/*
 * Rewrites Ruby-like script lines held in LinkedList<string> buffers into JavaScript-like
 * statements, one construct per method: conversion and length calls, .empty?, .include?, strip and
 * squeeze, #{...} interpolation, filler strings, sub and gsub calls, and several print forms that
 * become SFForms.StorageManager.setValue calls. The methods come in three shapes. Void methods
 * taking a plain list rewrite only its first line, sometimes into several lines. Methods taking
 * the list by ref build a new list with every line rewritten and swap it into the caller's
 * variable. The bool methods, on success, consume the first line and append generated lines to a
 * separate output list. Every method logs and notifies its start and end, and on an exception
 * logs, notifies and rethrows, so the end messages appear only on success.
 */
using FormConversion.Shared.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace FormConversion.Converter.Scripts
{
    static public partial class BlockConverter
    {
        /// <summary>
        /// Adds empty parentheses to each .to_f on the first line only. A line already written as
        /// x.to_f() first becomes x.to_f()() and the second Replace collapses it back, so a second
        /// pass leaves the line unchanged.
        /// </summary>
        public static void Check_ToFLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_ToFLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ToFLine()");

            try
            {
                // A null or empty list is left as it is, without error.
                if (lines != null && lines.Count > 0)
                {
                    string current = lines.First();
                    current = current.Replace(".to_f", ".to_f()");
                    current = current.Replace(".to_f()()", ".to_f()");

                    // Strings are immutable, so the head node is replaced by a new node holding
                    // the rewritten text; a LinkedListNode reference taken to the old head no
                    // longer belongs to the list afterwards.
                    lines.RemoveFirst();
                    lines.AddFirst(current);
                }
            }
            catch (Exception ex)
            {
                // Logs and notifies under the name BlockConverter.Check_ToFLine, resolved by
                // reflection, and the bare throw keeps the original stack trace; the Ending
                // messages below are then skipped.
                LoggerUtility.LogException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                NotificationUtility.NotifyException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                throw;
            }
            
            LoggerUtility.LogInfo("Ending BlockConverter.Check_ToFLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ToFLine()");
        }

        /// <summary>
        /// Turns every .length on the first line into a .length() call, e.g. name.length &gt; 3
        /// becomes name.length() &gt; 3; other lines are untouched.
        /// </summary>
        public static void Check_LengthLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_LengthLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_LengthLine()");
            
            try
            {
                if (lines != null && lines.Count > 0)
                {
                    string current = lines.First();
                    current = current.Replace(".length", ".length()");

                    lines.RemoveFirst();
                    lines.AddFirst(current);
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                NotificationUtility.NotifyException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                throw;
            }
            
            LoggerUtility.LogInfo("Ending BlockConverter.Check_LengthLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_LengthLine()");
        }

        /// <summary>
        /// Rewrites every line, not only the first: each .empty? becomes .trim().isEmpty(), and the
        /// rebuilt list replaces the caller's variable through ref. There's no null guard here, so
        /// a null list fails in the foreach and is logged and rethrown.
        /// </summary>
        public static void Check_EmptyLine(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_EmptyLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_EmptyLine()");
            
            try
            {
                const string EmptyString = ".empty?";
                LinkedList<string> updatedLines = new LinkedList<string>();

                foreach (var line in lines)
                {
                    string result = line;

                    if (result.Contains(EmptyString))
                    {
                        result = result.Replace(EmptyString, ".trim().isEmpty()");
                        // Collapses the double trim that appears when the receiver was already
                        // trimmed, e.g. s.trim().empty? gives s.trim().trim().isEmpty() and then
                        // s.trim().isEmpty().
                        result = result.Replace(".trim().trim().isEmpty", ".trim().isEmpty");
                    }

                    updatedLines.AddLast(result);
                }
                // Assigning through ref is what makes the change visible to the caller; the
                // original list object itself is not modified.
                lines = updatedLines;
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                NotificationUtility.NotifyException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_EmptyLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_EmptyLine()");
        }

        /// <summary>
        /// Renames each .include? on the first line to .contains without adding parentheses, so
        /// x.include?('a') becomes x.contains('a') with its argument list kept.
        /// </summary>
        public static void Check_IncludeLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_IncludeLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_IncludeLine()");
            
            try
            {
                if (lines != null && lines.Count > 0)
                {
                    string current = lines.First();
                    current = current.Replace(".include?", ".contains");

                    lines.RemoveFirst();
                    lines.AddFirst(current);
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                NotificationUtility.NotifyException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                throw;
            }
            
            LoggerUtility.LogInfo("Ending BlockConverter.Check_IncludeLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_IncludeLine()");
        }

        /// <summary>
        /// Maps .strip and .squeeze on the first line to trim() and squeeze(' ') calls. The Replace
        /// calls run from the most specific pattern to the most general, because once .strip has
        /// been rewritten the longer patterns can no longer match.
        /// </summary>
        public static void Check_StripLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_StripLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_StripLine()");

            try
            {
                if (lines != null && lines.Count > 0)
                {
                    string current = lines.First();
                    // The pair is handled as a unit so squeeze gets its space argument, e.g.
                    // s.squeeze.strip becomes s.squeeze(' ').trim().
                    current = current.Replace(".squeeze.strip", ".squeeze(' ').trim()");
                    // A strip applied to a call result gets toString() first, e.g. f(x).strip
                    // becomes f(x).toString().trim(); this has to run before the general .strip
                    // rule below.
                    current = current.Replace(").strip", ").toString().trim()");
                    current = current.Replace(".strip", ".trim()");
                    // Folds a doubled trim down to one call, e.g. s.strip.strip, which the
                    // previous step turns into s.trim().trim(), ends as s.trim().
                    current = current.Replace(".trim().trim()", ".trim()");
                    // A bare .squeeze at the end of the line gets its space argument appended
                    // after trailing spaces are cut, e.g. "s.squeeze  " becomes s.squeeze(' ').
                    if (current.Trim().EndsWith(".squeeze"))
                        current = current.TrimEnd(' ') + "(' ')";


                    lines.RemoveFirst();
                    lines.AddFirst(current);
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                NotificationUtility.NotifyException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_StripLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_StripLine()");
        }

        /// <summary>
        /// Converts double-quoted literals containing #{...} in a single line and returns the
        /// result. A null or empty line, or one without such a literal, is returned unchanged. The
        /// list overload below repeats the same steps on the first line of a list.
        /// </summary>
        public static string Check_HashLine(string line)
        {
            string result = line;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_HashLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_HashLine()");

            try
            {
                if (!string.IsNullOrEmpty(line))
                {
                    // Finds a double-quoted span holding #{...}. The greedy .* inside the braces
                    // can run past closing quotes, so on a line with several literals the match
                    // may stretch from the first quote to the last.
                    var regexCheck = new Regex("(\")[^\"]*(?<Parameter>#{(?<ParameterContent>.*)})[^\"]*(\")");
                    var matches = regexCheck.Match(result);

                    if (matches.Success)
                    {
                        // Exactly two quote characters means the match is a single literal.
                        // Example: "a #{b}" + "c #{d}" yields one match covering both literals,
                        // with four quotes, so it takes the else branch.
                        if (matches.Value.Count(x => x.Equals('\"')).Equals(2))
                        {
                            // ReplaceMatch receives the full line together with the literal to
                            // convert within it.
                            result = ReplaceMatch(result, matches.Value);

                        }
                        else
                        {
                            // Divide GroupMatch per substring
                            HashSet<string> hashOccurrences = FindHashOccurrences(matches.Value, regexCheck);

                            // Each distinct substring from FindHashOccurrences is converted on its
                            // own and written back with string.Replace, which changes every copy
                            // of it in the line; the HashSet keeps a repeated literal from being
                            // processed twice.
                            foreach (var hashOccurrence in hashOccurrences)
                            {
                                // Here the occurrence is passed both as the text and as the part
                                // to convert.
                                string out_hashOccurrence = ReplaceMatch(hashOccurrence, hashOccurrence);

                                result = result.Replace(hashOccurrence, out_hashOccurrence);
                            }


                            // After the per-literal pass, looks for a quoted span in which some
                            // #{...} itself contains a quote character, and converts that span as
                            // a whole.
                            var regexContinuos = new Regex("(\")[^\"]*(#{(.*)})*(#{(.*\"+.*)})+(#{(.*)})*[^\"]*(\")");
                            var matches2 = regexContinuos.Match(result);
                            if (matches2.Success)
                            {
                                result = ReplaceMatch(result, matches2.Value);

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                NotificationUtility.NotifyException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                throw;
            }
            
            LoggerUtility.LogInfo("Ending BlockConverter.Check_HashLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_HashLine()");
            return result;
        }

        /// <summary>
        /// Same conversion as the string overload, applied to the first line of the list; a null or
        /// empty list is left alone.
        /// </summary>
        public static void Check_HashLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_HashLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_HashLine()");
            
            try
            {
                if (lines != null && lines.Count > 0)
                {
                    var regexCheck = new Regex("(\")[^\"]*(?<Parameter>#{(?<ParameterContent>.*)})[^\"]*(\")");

                    string current = lines.First();
                    var matches = regexCheck.Match(current);

                    if (matches.Success)
                    {
                        if (matches.Value.Count(x => x.Equals('\"')).Equals(2))
                        {
                            current = ReplaceMatch(current, matches.Value);

                        }
                        else
                        {
                            // Divide GroupMatch per substring
                            HashSet<string> hashOccurrences = FindHashOccurrences(matches.Value, regexCheck);

                            foreach (var hashOccurrence in hashOccurrences)
                            {
                                string out_hashOccurrence = ReplaceMatch(hashOccurrence, hashOccurrence);

                                current = current.Replace(hashOccurrence, out_hashOccurrence);
                            }


                            var regexContinuos = new Regex("(\")[^\"]*(#{(.*)})*(#{(.*\"+.*)})+(#{(.*)})*[^\"]*(\")");
                            var matches2 = regexContinuos.Match(current);
                            if (matches2.Success)
                            {
                                current = ReplaceMatch(current, matches2.Value);

                            }
                        }
                    }

                    // The head is replaced even when nothing matched, with the same text in a new
                    // node.
                    lines.RemoveFirst();
                    lines.AddFirst(current);
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                NotificationUtility.NotifyException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                throw;
            }
            
            LoggerUtility.LogInfo("Ending BlockConverter.Check_HashLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_HashLine()");
        }

        /// <summary>
        /// Rewrites a repeated-character assignment on the first line, e.g. x = '-' * 20 becomes x
        /// = "-".repeat(20). The quoted character must be a single non-word character and the *
        /// needs whitespace on both sides; otherwise the line stays as it is.
        /// </summary>
        public static void Check_FillerLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_FillerLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_FillerLine()");
            
            try
            {
                if (lines != null && lines.Count > 0)
                {
                    var regex = new Regex(@"(?<Equal>=)\s*('(?<Char>\W)')\s+(\*)\s+(?<Count>[0-9]+)");

                    string current = lines.First();
                    var match = regex.Match(current);

                    if (match.Success)
                    {
                        // Replace rewrites every such assignment on the line and keeps the text
                        // around each match.
                        string replace = regex.Replace(current, "${Equal} \"${Char}\".repeat(${Count})");

                        lines.RemoveFirst();
                        lines.AddFirst(replace);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                NotificationUtility.NotifyException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                throw;
            }
            
            LoggerUtility.LogInfo("Ending BlockConverter.Check_FillerLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_FillerLine()");
        }

        /// <summary>
        /// Converts a print 'name', value statement at the head of the list. The three patterns are
        /// checked in order, so a trailing unless condition is taken by the first before the
        /// catch-all third pattern, which would also accept it. The second covers values made only
        /// of letters, digits, underscores, quotes, brackets, commas, #, braces and dashes.
        /// </summary>
        public static void Check_AltPrintLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_AltPrintLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_AltPrintLine()");
            
            try
            {
                if (lines != null && lines.Count > 0)
                {
                    // Variable is lazy, so the first unless on the line ends the value and
                    // everything after it becomes the condition.
                    var firstRegex = new Regex(@"^\s*(print)\s*('(?<Entity>.*)'),\s+(?<Variable>.+?)(\s*)(unless)(\s*)(?<Conditional>.*)$");


                    var secondRegex = new Regex(@"^(\s*)(print)(\s+)('(?<Entity>.*)')(,\s*)(?<Variable>[a-zA-Z0-9_'""\[\],#{}-]+)(\s)*$");


                    // Accepts any value text, so it also catches lines that the two earlier
                    // patterns reject.
                    var thirdRegex = new Regex(@"^\s*(print)\s*('(?<Entity>.*)'),\s+(?<Variable>.*)(\s)*$");

                    string current = lines.First();
                    var firstMatch = firstRegex.Match(current);
                    var secondMatch = secondRegex.Match(current);
                    var thirdMatch = thirdRegex.Match(current);

                    if (firstMatch.Success)
                    {
                        // As the pattern spans the whole line, Replace with one group reference
                        // leaves just that group's text, plus any final newline, which $ stops
                        // before.
                        string entity = firstRegex.Replace(current, "${Entity}");
                        string variable = firstRegex.Replace(current, "${Variable}");
                        string conditional = firstRegex.Replace(current, "${Conditional}");

                        variable = Check_StringSubstitution(variable);

                        // AddFirst pushes in reverse, so the lines end up in the order if,
                        // assignment, end. Example: print 'total', sum unless done becomes if
                        // (!(done)), then total = sum with sum passed through
                        // Check_StringSubstitution, then end.
                        lines.RemoveFirst();

                        lines.AddFirst("end\n");
                        string replace = string.Format("     {0} = {1}\n", entity, variable);
                        lines.AddFirst(replace);
                        replace = string.Format("if (!({0}))\n", conditional);
                        lines.AddFirst(replace);

                    }
                    else if (secondMatch.Success)
                    {
                        string entity = secondRegex.Replace(current, "${Entity}");
                        string variable = secondRegex.Replace(current, "${Variable}");

                        variable = Check_StringSubstitution(variable);

                        // Emits one setValue call with the entity as a quoted key, e.g. print
                        // 'total', sum gives SFForms.StorageManager.setValue(formInstanceId,
                        // "total", sum) after Check_StringSubstitution has processed sum.
                        string replace = string.Format("SFForms.StorageManager.setValue(formInstanceId, \"{0}\", {1})", entity, variable);

                        lines.RemoveFirst();
                        lines.AddFirst(replace);

                    }
                    else if (thirdMatch.Success)
                    {
                        // The catch-all keeps the value text as written, without
                        // Check_StringSubstitution, and prefixes a tab.
                        string replace = thirdRegex.Replace(current, "\tSFForms.StorageManager.setValue(formInstanceId, \"${Entity}\", ${Variable})\n");

                        lines.RemoveFirst();

                        // Splitting drops the empty pieces left by newlines, and the reverse loop
                        // keeps the pieces in their original order when they are pushed onto the
                        // head.
                        string[] splitLines = replace.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

                        if (splitLines.Length > 0)
                        {
                            for (int i = splitLines.Length - 1; i >= 0; i--)
                                lines.AddFirst(splitLines[i]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                NotificationUtility.NotifyException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                throw;
            }
            
            LoggerUtility.LogInfo("Ending BlockConverter.Check_AltPrintLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_AltPrintLine()");
        }

        /// <summary>
        /// Renames every .sub( to .replace( across all lines and swaps the new list into the
        /// caller's variable. .gsub( and .sub!( don't contain the substring .sub(, so they stay as
        /// written. A null list fails in the foreach and is logged and rethrown.
        /// </summary>
        public static void Check_Sub(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_Sub()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_Sub()");
            
            try
            {
                const string sub = ".sub(";
                LinkedList<string> updatedLines = new LinkedList<string>();

                foreach (var line in lines)
                {
                    string result = line;

                    if (result.Contains(sub))
                        result = result.Replace(sub, ".replace(");

                    updatedLines.AddLast(result);

                }
                lines = updatedLines;
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                NotificationUtility.NotifyException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                throw;
            }
            
            LoggerUtility.LogInfo("Ending BlockConverter.Check_Sub()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_Sub()");
        }

        /// <summary>
        /// Turns in-place sub! calls on every line into assignments, e.g. name.sub!('a', 'b')
        /// becomes (name = name.replace('a', 'b')); a null list is left unchanged.
        /// </summary>
        public static void Check_SubExclamation(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_SubExclamation()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_SubExclamation()");
            
            try
            {
                if (lines != null)
                {
                    var updatedLines = new System.Collections.Generic.LinkedList<string>();

                    foreach (var line in lines)
                    {
                        var result = line;
                        // The first argument may be a quoted string, a /.../ literal or a dotted
                        // name, and the second a quoted string or dotted name. The one-argument
                        // block form is not matched here; that is the shape
                        // Check_SubExclamation_Ver2 matches.
                        var regex = new Regex(@"(?<Variable>[$a-zA-Z_0-9.]+)\.sub!\((?<Parameters>\s*('[^']+'|""[^""]+""|\/.+\/|[a-zA-Z_0-9.]+)\s*,\s*('[^']+'|""[^""]+""|[a-zA-Z_0-9.]+)\s*)\)");
                        var match = regex.Match(line);

                        if (match.Success)
                        {
                            var variable = match.Groups["Variable"].Value;
                            var parameters = match.Groups["Parameters"].Value;
                            // Parameters is copied verbatim, spacing included, into the replace
                            // call.
                            result = regex.Replace(line, $"({variable} = {variable}.replace({parameters}))");
                        }

                        updatedLines.AddLast(result);
                    }

                    lines = updatedLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                NotificationUtility.NotifyException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                throw;
            }
            
            LoggerUtility.LogInfo("Ending BlockConverter.Check_SubExclamation()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_SubExclamation()");
        }

        /// <summary>
        /// Handles the block form var.sub!(/re/) { |m| cond ? a : b } on the first line. On a match
        /// it removes that line, appends an immediately invoked function to outLines and returns
        /// true. Otherwise both lists stay untouched and it returns false, as it also does for a
        /// null or empty list or a blank first line.
        /// </summary>
        public static bool Check_SubExclamation_Ver2(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool result = false;
            
            LoggerUtility.LogInfo("Starting BlockConverter.Check_SubExclamation_Ver2()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_SubExclamation_Ver2()");
            
            try
            {

                if (lines?.Count > 0)
                {
                    // Condition runs greedily up to the last ? and StrA up to the last colon, so
                    // any whitespace before those marks stays inside the captured text and is
                    // copied into the output.
                    var regex = new Regex(@"(?<Variable>[$a-zA-Z_0-9.]+)\.sub!\((?<Regex>\/.+\/)\)\s*\{\s*\|(?<Match>.+)\|\s*(?<Condition>.+)\s*\?\s*(?<StrA>.+)\s*:\s*(?<StrB>.+)\s*\}");
                    string line = lines.First();

                    if (line.Trim().Length > 0)
                    {
                        var match = regex.Match(line);

                        if (match.Success)
                        {
                            // The head is removed only after a match, so it stays in place when
                            // this method declines; outLines must not be null from here on.
                            lines.RemoveFirst();

                            string variable = match.Groups["Variable"].Value;
                            string regexLiteral = match.Groups["Regex"].Value;
                            string matchName = match.Groups["Match"].Value;
                            string condition = match.Groups["Condition"].Value;
                            string trueReplacement = match.Groups["StrA"].Value;
                            string falseReplacement = match.Groups["StrB"].Value;

                            // Example: s.sub!(/\d+/) { |m| big ? 'X' : 'Y' } produces a function
                            // that, when /\d+/ tests true on s, binds m to the first match and
                            // replaces m in s with 'X' if big holds, else with 'Y'.
                            outLines.AddLast($"(function(){{\n");
                            outLines.AddLast($"\tif({regexLiteral}.test({variable})) {{\n");
                            outLines.AddLast($"\tvar {matchName} = {variable}.match({regexLiteral})[0];\n");
                            outLines.AddLast($"\t{variable} = {condition} ? {variable}.replace({matchName},{trueReplacement}) : {variable}.replace({matchName},{falseReplacement});\n");
                            outLines.AddLast($"\t}}\n");
                            outLines.AddLast($"}})();\n");
                            result = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                NotificationUtility.NotifyException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                throw;
            }
            
            LoggerUtility.LogDebug("Status : {0}", result);
            NotificationUtility.NotifyDebug("Status : {0}", result);
            
            LoggerUtility.LogInfo("Ending BlockConverter.Check_SubExclamation_Ver2()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_SubExclamation_Ver2()");

            return result;
        }

        /// <summary>
        /// Same rewrite as Check_SubExclamation, but for gsub!, e.g. s.gsub!('a', 'b') becomes (s =
        /// s.gsub('a', 'b')); the method name stays gsub in the output and a null list is left
        /// unchanged.
        /// </summary>
        public static void Check_GSubExclamation(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_GSubExclamation()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_GSubExclamation()");
            
            try
            {
                if (lines != null)
                {
                    LinkedList<string> updatedLines = new LinkedList<string>();

                    foreach (var line in lines)
                    {
                        var result = line;
                        var regex = new Regex(@"(?<Variable>[$a-zA-Z_0-9.]+)\.gsub!\((?<Parameters>\s*('[^']+'|""[^""]+""|\/.+\/|[a-zA-Z_0-9.]+)\s*,\s*('[^']+'|""[^""]+""|[a-zA-Z_0-9.]+)\s*)\)");
                        var match = regex.Match(line);

                        if (match.Success)
                        {
                            var variable = match.Groups["Variable"].Value;
                            var parameters = match.Groups["Parameters"].Value;
                            result = regex.Replace(line, $"({variable} = {variable}.gsub({parameters}))");
                        }

                        updatedLines.AddLast(result);
                    }

                    lines = updatedLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                NotificationUtility.NotifyException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                throw;
            }
            
            LoggerUtility.LogInfo("Ending BlockConverter.Check_GSubExclamationCall()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_GSubExclamationCall()");
        }

        /// <summary>
        /// Expands print (cond ? 'boxA' : 'boxB'), value if outer into nested if/else blocks on
        /// every line of the list. Each box name is box, one digit, an underscore and one or more
        /// digits, such as box1_12; lines that don't fit pass through unchanged.
        /// </summary>
        public static void Check_PrintContainingTernaryLine(ref LinkedList<string> outlines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_PrintContainingTernaryLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_PrintContainingTernaryLine()");
            
            try
            {
                if (outlines != null)
                {
                    const string PrintTernaryPattern = @"^\s*print\s*\((.+)\s*\?\s*'(box[0-9]_[0-9][0-9]*)'\s*:\s*'(box[0-9]_[0-9][0-9]*)'\s*\),\s*([^\s]+)\s*if\s*([^\;]+)";

                    var printTernaryRegex = new Regex(PrintTernaryPattern);
                    LinkedList<string> updatedLines = new LinkedList<string>();

                    foreach (var line in outlines)
                    {
                        string result = line;
                        // Groups by position: 1 is the inner condition, 2 and 3 are the box names
                        // for true and false, 4 is the value, which can't contain whitespace, and
                        // 5 is the outer condition, running to the first semicolon or the end.
                        if (printTernaryRegex.Match(line).Success)
                        {
                            var condPrint = printTernaryRegex.Match(line).Groups[1].Value;
                            var valPrintPos = printTernaryRegex.Match(line).Groups[2].Value;
                            var valPrintNeg = printTernaryRegex.Match(line).Groups[3].Value;
                            var valVarRec = printTernaryRegex.Match(line).Groups[4].Value;
                            var condMain = printTernaryRegex.Match(line).Groups[5].Value;

                            // The whole block goes into one list element with embedded line breaks
                            // from AppendLine. Example: print (a > 0 ? 'box1_1' : 'box1_2'), total
                            // if flag becomes if (flag) wrapping if (a > 0) with setValue for
                            // "box1_1" and an else with setValue for "box1_2", both storing total.
                            result = new System.Text.StringBuilder().AppendFormat("if ({0})", condMain)
                            .Append(" {")
                            .AppendLine().AppendFormat("\tif ({0})", condPrint)
                            .Append(" {")
                            .AppendLine().AppendFormat("\t\tSFForms.StorageManager.setValue(formInstanceId, \"{0}\",{1});", valPrintPos, valVarRec)
                            .AppendLine().Append("\t}")
                            .AppendLine().Append("\telse {")
                            .AppendLine().AppendFormat("\t\tSFForms.StorageManager.setValue(formInstanceId, \"{0}\",{1});", valPrintNeg, valVarRec)
                            .AppendLine().Append("\t}")
                            .AppendLine().Append("}")
                            .AppendLine()
                            .ToString();
                        }

                        updatedLines.AddLast(result);
                    }
                    outlines = updatedLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                NotificationUtility.NotifyException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                throw;
            }

            LoggerUtility.LogInfo("Ending BlockConverter.Check_PrintContainingTernaryLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_PrintContainingTernaryLine()");
        }

        /// <summary>
        /// Converts print 'name', value if x =~ /re/ at the head of the list into a regex test. On
        /// success it removes the head, appends the generated statements to outLines and returns
        /// true; if either pattern fails, nothing changes and it returns false.
        /// </summary>
        public static bool Check_PrintRegexLine(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames)
        {
            bool result = false;

            LoggerUtility.LogInfo("Starting BlockConverter.Check_PrintRegexLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_PrintRegexLine()");
            
            try
            {
                if (lines != null && lines.Count > 0)
                {

                    // Entity stops at the first closing quote, and the comma must be followed by
                    // whitespace. Variable is greedy, so when the line contains several " if "
                    // words, the last one splits the value from the condition.
                    var firstRegex = new Regex(@"^(\s*)(print)(\s+)('(?<Entity>.*?)')(,)(\s+)(?<Variable>.*)(\s+)(?<If>if)(\s+)(?<Condition>.*)");

                    // Matches var =~ /re/, optionally wrapped in parentheses; the regex literal
                    // must start with a character other than whitespace, a parenthesis or a slash.
                    var secondaryRegex = new Regex(@"(\()?((?<Variable>.*)(\s*)(=~)(\s*)(?<Regex>\/[^\s(\/)].*\/))(\))?");

                    var current = lines.First();

                    var firstMatch = firstRegex.Match(current);

                    if (firstMatch.Success)
                    {
                        // Any .delete('...') call inside the condition is rewritten through
                        // DeleteEvaluator before the =~ test is looked for.
                        var deleteCallRegex = new Regex(@"(.delete)((\()(?<DeleteString>['|""][^(""\)|'\))]+['|""])(\)))");

                        var condition = firstRegex.Replace(current, "${Condition}").Trim();

                        if (deleteCallRegex.Match(condition).Success)
                        {
                            condition = deleteCallRegex.Replace(condition, DeleteEvaluator);
                        }

                        var secondMatch = secondaryRegex.Match(condition);

                        if (secondMatch.Success)
                        {
                            lines.RemoveFirst();

                            string newVar;
                            var variableToPrint = firstRegex.Replace(current, "${Variable}").Trim();

                            // The value text goes through Check_StringSubstitution and then
                            // ReplaceMatches, and the regex literal below through
                            // SubstituteRegexString, before either is written out.
                            variableToPrint = Check_StringSubstitution(variableToPrint);
                            variableToPrint = ReplaceMatches(variableToPrint);

                            var variable = secondaryRegex.Replace(condition, "${Variable}");
                            var regex = secondaryRegex.Replace(condition, "${Regex}");

                            regex = SubstituteRegexString(regex);

                            // variableNames records which helper names are already declared, so
                            // the first conversion emits var tmp, var myReg and var myMatches, and
                            // later ones only reassign them.
                            if (!variableNames.Contains("tmp"))
                            {
                                newVar = String.Format("var tmp = {0};\n", variable);
                                variableNames.Add("tmp", true, true);
                            }
                            else
                                newVar = String.Format("tmp = {0};\n", variable);

                            outLines.AddLast(newVar);

                            if (!variableNames.Contains("myReg"))
                            {
                                newVar = String.Format("var myReg = {0};\n", regex);
                                variableNames.Add("myReg", true, true);
                            }
                            else
                                newVar = String.Format("myReg = {0};\n", regex);

                            outLines.AddLast(newVar);

                            if (!variableNames.Contains("myMatches"))
                            {
                                newVar = "var myMatches = myReg.exec(tmp);\n";
                                variableNames.Add("myMatches", true, true);
                            }
                            else
                                newVar = "myMatches = myReg.exec(tmp);\n";

                            outLines.AddLast(newVar);

                            // The setValue call is guarded so it runs only when exec found at
                            // least one match.
                            newVar = "if (myMatches != null && myMatches.length > 0) {\n";

                            outLines.AddLast(newVar);

                            // In the interpolated string, ${{Entity}} yields the group reference
                            // ${Entity}, so Replace fills in the entity name, while the converted
                            // value is inserted directly into the template.
                            newVar = firstRegex.Replace(current, $"\tSFForms.StorageManager.setValue(formInstanceId, \"${{Entity}}\", {variableToPrint});\n");
                            outLines.AddLast(newVar);

                            outLines.AddLast("}\n");
                            result = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                NotificationUtility.NotifyException(ex, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                throw;
            }
            
            LoggerUtility.LogInfo("Ending BlockConverter.Check_PrintRegexLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_PrintRegexLine()");
            
            return result;
        }
    }
}
