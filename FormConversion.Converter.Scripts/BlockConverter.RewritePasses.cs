/*
 * Rewrites Ruby form-script lines into JavaScript and TypeScript text as part of BlockConverter,
 * in several kinds of step. The preformatting passes take the whole list by ref, copy each line
 * into a new LinkedList while changing the lines that are not comments, then empty the caller's
 * list and rebind the reference to the new one. The head rewriters change only lines.First, while
 * the matchers test the head line and, when it opens a construct they know, take the consumed
 * lines off lines and append converted text to outLines, returning true when they did. The helpers
 * at the end find where a block closes by counting opening lines against "end" lines, and walk
 * text while skipping quoted parts. Every public pass writes start and end messages through
 * LoggerUtility and NotificationUtility and rethrows any exception after logging it.
 */
using FormConversion.Shared.Profiler;
using FormConversion.Shared.ScriptConverter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace FormConversion.Converter.Scripts
{
    public static partial class BlockConverter
    {
        #region Preformatting passes

        /// <summary>
        /// Mends slips Ruby accepts but the later passes do not: a space before a method call
        /// ("box1_1 .to_f"), a conversion written twice (".to_f.to_f") and a semicolon closing the
        /// line. Comment lines are left as they are.
        /// </summary>
        public static void Check_RubyScriptTypos(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_RubyScriptTypos()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_RubyScriptTypos()");
            try
            {
                // A null or empty list is left as it is and the reference is not rebound, so the
                // caller keeps the same list object.
                if (lines != null && lines.Any())
                {
                    // The lookbehind needs a word character, ")" or "]" right before the blanks,
                    // and the lookahead a lowercase letter or underscore after the dot, so "total
                    // .to_f" closes up while " .5" or a dot that starts the line is left alone.
                    Regex spaceBeforeCallRegex = new Regex(@"(?<=[\w\)\]])[ \t]+\.(?=[a-z_])");
                    // \k<Call> repeats the exact call captured first, one or more times, so
                    // ".to_i.to_i.to_i" becomes ".to_i" while ".to_i.to_f" stays. The closing \b
                    // stops ".to_s.to_sym" from being cut, since no word boundary follows its
                    // second ".to_s".
                    Regex doubledCallRegex = new Regex(@"(?<Call>\.(to_f|to_i|to_s|strip))(\k<Call>)+\b");
                    // Only a semicolon at the very end is dropped, together with the whitespace
                    // around it; "a; b;" keeps its first semicolon and becomes "a; b".
                    Regex trailingSemicolonRegex = new Regex(@"\s*;\s*$");

                    var result = new LinkedList<string>();
                    foreach (var tempLine in lines)
                    {
                        var line = tempLine;
                        // The comment test looks only at the start of the trimmed line, so a code
                        // line with a trailing "# note" is still rewritten, the note included.
                        if (!line.Trim().StartsWith("#"))
                        {
                            // The blank is closed first so the doubled-call pattern then sees the
                            // calls side by side: "x .to_f .to_f" becomes "x.to_f.to_f" here and
                            // then "x.to_f" on the next line.
                            line = spaceBeforeCallRegex.Replace(line, ".");
                            line = doubledCallRegex.Replace(line, "${Call}");
                            line = trailingSemicolonRegex.Replace(line, string.Empty);
                        }
                        result.AddLast(line);
                    }

                    // Clear empties the list object the caller passed in, so any other reference
                    // to it now sees no lines; only the ref variable, rebound to result here,
                    // carries the rewritten lines back. An exception thrown while lines are copied
                    // leaves the caller's list untouched, because Clear runs only after the copy
                    // is complete.
                    lines.Clear();
                    lines = result;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_RubyScriptTypos");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_RubyScriptTypos");
                // The same exception is rethrown after logging and notifying, so the caller still
                // sees the failure.
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_RubyScriptTypos()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_RubyScriptTypos()");
        }

        /// <summary>
        /// Writes every "$CUR %" with exactly one space on each side of the %, and a space after an
        /// "=" that is glued to $CUR, which is the spelling the $CUR passes after this one match.
        /// For example "box1_2 =$CUR%(a)" becomes "box1_2 = $CUR % (a)".
        /// </summary>
        public static void Check_CurSpacing(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_CurSpacing()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_CurSpacing()");
            try
            {
                if (lines != null && lines.Any())
                {
                    // The blanks on both sides of the % are optional in the pattern and all of
                    // them are replaced, so "$CUR%x" and "$CUR  %  x" both come out as "$CUR % x".
                    Regex curPercentRegex = new Regex(@"\$CUR\s*%\s*");
                    // The lookbehind needs one character before the "=" that is not =, !, < or >,
                    // so comparisons such as "==$CUR" or "!=$CUR" keep their spelling, and an "="
                    // that starts the line is not matched.
                    Regex assignCurRegex = new Regex(@"(?<=[^=!<>])=\$CUR");

                    var result = new LinkedList<string>();
                    foreach (var tempLine in lines)
                    {
                        var line = tempLine;
                        // Contains is case-sensitive, so only the upper-case $CUR spelling is
                        // touched; lines without it are copied unchanged.
                        if (!line.Trim().StartsWith("#") && line.Contains("$CUR"))
                        {
                            // In a .NET replacement pattern $$ stands for one literal dollar sign,
                            // so "$$CUR" writes "$CUR". The two replacements run in this order:
                            // "box1_2 =$CUR%(a)" first becomes "box1_2 =$CUR % (a)", then the
                            // assignment rule gives "box1_2 = $CUR % (a)".
                            line = curPercentRegex.Replace(line, "$$CUR % ");
                            line = assignCurRegex.Replace(line, "= $$CUR");
                        }
                        result.AddLast(line);
                    }

                    lines.Clear();
                    lines = result;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_CurSpacing");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_CurSpacing");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_CurSpacing()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_CurSpacing()");
        }

        /// <summary>
        /// Splits assignments that set several variables on one line into one assignment per
        /// line. "a, b = 1, 2" becomes "a = 1" and "b = 2" (only when both sides have the same
        /// number of parts), and "a = b = 0" becomes "b = 0" and "a = b". Lines with a trailing if
        /// or unless are left alone, because the condition covers the whole line.
        /// </summary>
        public static void Check_MultipleAssignments(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_MultipleAssignments()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_MultipleAssignments()");
            try
            {
                if (lines != null && lines.Any())
                {
                    // Variables needs two or more identifiers joined by commas, and (?![=~]) after
                    // the "=" keeps "==" and "=~" out, so "a, b == c" is not taken for an
                    // assignment. Values is everything after the "=", with the trailing blanks
                    // left out by the lazy match and the final \s*$.
                    Regex parallelRegex = new Regex(@"^(?<Spacers>\s*)(?<Variables>[a-zA-Z_]\w*(\s*,\s*[a-zA-Z_]\w*)+)\s*=(?![=~])\s*(?<Values>.+?)\s*$");
                    // Second must be a bare identifier followed by its own "=", so "a = b = 0"
                    // matches but "a = b == 0" and "a = f(b) = 0" do not.
                    Regex chainRegex = new Regex(@"^(?<Spacers>\s*)(?<First>[a-zA-Z_]\w*)\s*=(?![=~])\s*(?<Second>[a-zA-Z_]\w*)\s*=(?![=~])\s*(?<Value>.+?)\s*$");
                    // The keyword needs whitespace on both sides and may sit anywhere in the line,
                    // quoted text included, so a line with " if " inside a string is also left
                    // unsplit.
                    Regex modifierRegex = new Regex(@"\s(if|unless)\s");

                    var result = new LinkedList<string>();
                    foreach (var line in lines)
                    {
                        if (!line.Trim().StartsWith("#") && !modifierRegex.IsMatch(line) && parallelRegex.IsMatch(line))
                        {
                            var match = parallelRegex.Match(line);
                            // The variables can be split on every comma because the pattern allows
                            // only identifiers there; each name is trimmed.
                            var variables = match.Groups["Variables"].Value.Split(',').Select(v => v.Trim()).ToList();
                            // The values need the bracket- and quote-aware split: "a, b = f(1, 2),
                            // 'x,y'" gives the two values "f(1, 2)" and "'x,y'" rather than four
                            // pieces.
                            var values = SplitTopLevelCommas(match.Groups["Values"].Value);
                            // When the counts differ, as in "a, b = pair", no continue runs and
                            // the else-if below is skipped as well, so the line falls through to
                            // the end and is copied unchanged.
                            if (variables.Count == values.Count)
                            {
                                for (int i = 0; i < variables.Count; i++)
                                {
                                    // Each new line keeps the indentation of the original, so "
                                    // a, b = 1, 2" gives "  a = 1" and "  b = 2".
                                    result.AddLast($"{match.Groups["Spacers"].Value}{variables[i]} = {values[i].Trim()}");
                                }
                                continue;
                            }
                        }
                        else if (!line.Trim().StartsWith("#") && !modifierRegex.IsMatch(line) && chainRegex.IsMatch(line))
                        {
                            var match = chainRegex.Match(line);
                            string spacers = match.Groups["Spacers"].Value;
                            // The inner target is assigned first and the outer one copies it, so
                            // the value expression is written out only once: "a = b = f(x)" gives
                            // "b = f(x)" then "a = b".
                            result.AddLast($"{spacers}{match.Groups["Second"].Value} = {match.Groups["Value"].Value}");
                            result.AddLast($"{spacers}{match.Groups["First"].Value} = {match.Groups["Second"].Value}");
                            continue;
                        }
                        result.AddLast(line);
                    }

                    lines.Clear();
                    lines = result;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_MultipleAssignments");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_MultipleAssignments");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_MultipleAssignments()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_MultipleAssignments()");
        }

        /// <summary>
        /// The forms of "x = $CUR % case" that Check_CurCaseAssignLine leaves: any variable, not
        /// only a box, and the parenthesised "x = $CUR % (case ..." closed by "end)". The case
        /// becomes a plain case assignment and the $CUR formatting is applied once after its end,
        /// e.g. "total = $CUR % (case" ... "end)" becomes "total = case" ... "end" then "total =
        /// $CUR % total".
        /// </summary>
        public static void Check_CurCaseAssignLine2(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_CurCaseAssignLine2()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_CurCaseAssignLine2()");
            try
            {
                if (lines != null && lines.Any())
                {
                    // The literal "$CUR % (" matches only the single-space spelling
                    // Check_CurSpacing writes, and Case must start with the word case, so the head
                    // reads like "total = $CUR % (case kind".
                    Regex parenthesisedRegex = new Regex(@"^(?<Spacers>\s*)(?<AssignVariable>[a-zA-Z_]\w*)(\s*)(=)(\s*)(\$CUR % \()(\s*)(?<Case>case\b.*?)\s*$");
                    Regex plainRegex = new Regex(@"^(?<Spacers>\s*)(?<AssignVariable>[a-zA-Z_]\w*)(\s*)(=)(\s*)(\$CUR % )(?<Case>case\b.*?)\s*$");

                    var result = new LinkedList<string>();
                    // This state carries over from line to line: while isEvaluationScope is set,
                    // the variable, indentation and form of the open case are kept, and depth
                    // counts the blocks opened inside it. A second matching line is not looked at
                    // until the first case is closed.
                    string assignVariable = string.Empty;
                    string spacers = string.Empty;
                    bool isEvaluationScope = false;
                    bool isParenthesised = false;
                    int depth = 0;

                    foreach (var tempLine in lines)
                    {
                        var line = tempLine;

                        if (!isEvaluationScope && parenthesisedRegex.IsMatch(line))
                        {
                            isEvaluationScope = true;
                            isParenthesised = true;
                            depth = 0;
                            // Both patterns span the whole line from ^ to $, so replacing with one
                            // group leaves just that group's text; here assignVariable becomes
                            // "total" and spacers the leading indentation.
                            assignVariable = parenthesisedRegex.Replace(line, "${AssignVariable}");
                            spacers = parenthesisedRegex.Replace(line, "${Spacers}");
                            // The $CUR % prefix and, for this form, the opening parenthesis are
                            // dropped, leaving "total = case kind" as a plain case assignment.
                            line = parenthesisedRegex.Replace(line, "${Spacers}${AssignVariable} = ${Case}");
                        }
                        else if (!isEvaluationScope && plainRegex.IsMatch(line))
                        {
                            isEvaluationScope = true;
                            isParenthesised = false;
                            depth = 0;
                            assignVariable = plainRegex.Replace(line, "${AssignVariable}");
                            spacers = plainRegex.Replace(line, "${Spacers}");
                            line = plainRegex.Replace(line, "${Spacers}${AssignVariable} = ${Case}");
                        }
                        else if (isEvaluationScope && IsBlockOpeningLine(line))
                        {
                            depth++;
                        }
                        else if (isEvaluationScope && IsBlockEndLine(line))
                        {
                            // IsBlockEndLine matches "end" at the start of the trimmed line, so
                            // the closing "end)" of the parenthesised form counts too. Only an end
                            // met at depth zero closes the case.
                            if (depth > 0)
                            {
                                depth--;
                            }
                            else
                            {
                                // The closing "end)" of the parenthesised form loses its
                                // parenthesis; the re-assignment follows the end.
                                isEvaluationScope = false;
                                if (isParenthesised)
                                {
                                    line = line.Replace("end)", "end");
                                }
                                // The end line is added here and line is then replaced, so the
                                // shared AddLast below writes the re-assignment right after it;
                                // with assignVariable "total" that line is "total = $CUR % total".
                                result.AddLast(line);
                                line = $"{spacers}{assignVariable} = $CUR % {assignVariable}";
                            }
                        }

                        result.AddLast(line);
                    }

                    // If the lines run out while a case is still open, the loop ends without
                    // writing a re-assignment and the rewritten case line stays as it is.
                    lines.Clear();
                    lines = result;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_CurCaseAssignLine2");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_CurCaseAssignLine2");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_CurCaseAssignLine2()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_CurCaseAssignLine2()");
        }

        /// <summary>
        /// Turns multi-line each loops into JavaScript loops: "(1..5).each do |i|" becomes "for
        /// (var i = 1; i &lt;= 5; i++) {" (three dots: "&lt;"), and "list.each do |x|" becomes
        /// "for (var x_index = 0; x_index &lt; list.length; x_index++) {" followed by "var x =
        /// list[x_index]". The matching "end" (or "}" of a brace block) becomes "}". Loops over the
        /// special lists, and loops whose body uses eval, are left for their own matchers
        /// (Check_EachLoopMustIgnorePattern).
        /// </summary>
        public static void Check_EachLoop(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_EachLoop()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_EachLoop()");
            try
            {
                if (lines != null && lines.Any())
                {
                    // Start cannot hold a dot or parenthesis, which keeps the first ".." as the
                    // range operator, and Exclusive captures the optional third dot; End may hold
                    // dots, as in "(0...items.length)". The line must end right after |var|, so a
                    // loop written on one line is not matched here.
                    Regex rangeEachRegex = new Regex(@"^(?<Spacers>\s*)\((?<Start>[^().]+)\.\.(?<Exclusive>\.?)(?<End>[^()]+?)\)\.each\s*(do|\{)\s*\|\s*(?<Variable>[a-zA-Z_]\w*)\s*\|\s*$");
                    // Enumerator is a dotted name such as "individual.dependents"; a line starting
                    // with "(" cannot match it, so range lines never reach this pattern.
                    Regex listEachRegex = new Regex(@"^(?<Spacers>\s*)(?<Enumerator>[a-zA-Z_][\w\.]*)\.each\s*(do|\{)\s*\|\s*(?<Variable>[a-zA-Z_]\w*)\s*\|\s*$");

                    // The list is edited in place rather than copied, because the pass rewrites
                    // the opening node, inserts a line after it and rewrites a later closing node,
                    // all of which need the nodes themselves.
                    var node = lines.First;
                    while (node != null)
                    {
                        string line = node.Value;
                        Match match = rangeEachRegex.Match(line);
                        bool isRange = match.Success;
                        if (!isRange)
                        {
                            match = listEachRegex.Match(line);
                        }

                        if (match.Success && !line.Trim().StartsWith("#"))
                        {
                            // A line ending in "|" that holds a "{" anywhere is read as a brace
                            // block, closed by a lone "}" that FindClosingBraceNode finds; any
                            // other match is a do block, closed by the end that FindBlockEndNode
                            // finds by counting depth.
                            bool isBrace = line.TrimEnd().EndsWith("|") && line.Contains("{");
                            var endNode = isBrace ? FindClosingBraceNode(node) : FindBlockEndNode(node);
                            // The body text is gathered only for the ignore test; when no closing
                            // node was found, NodesBetween runs on to the end of the list.
                            string content = string.Join("\n", NodesBetween(node, endNode));
                            // A range loop has no Enumerator group, so the ignore test is given an
                            // empty enumerator and decides on the body alone.
                            string enumerator = isRange ? string.Empty : match.Groups["Enumerator"].Value;

                            // A loop with no closing line is left unchanged.
                            if (endNode != null && !Check_EachLoopMustIgnorePattern(enumerator, content))
                            {
                                string spacers = match.Groups["Spacers"].Value;
                                string variable = match.Groups["Variable"].Value;
                                if (isRange)
                                {
                                    // A third dot makes the end exclusive:
                                    // "(0...items.length).each do |k|" becomes "for (var k = 0; k
                                    // < items.length; k++) {", with the start and end trimmed.
                                    string comparer = match.Groups["Exclusive"].Value.Length > 0 ? "<" : "<=";
                                    node.Value = $"{spacers}for (var {variable} = {match.Groups["Start"].Value.Trim()}; {variable} {comparer} {match.Groups["End"].Value.Trim()}; {variable}++) {{";
                                }
                                else
                                {
                                    string index = variable + "_index";
                                    // The index variable is the loop variable with "_index" added,
                                    // so "rows.each do |r|" counts with "r_index".
                                    node.Value = $"{spacers}for (var {index} = 0; {index} < {enumerator}.length; {index}++) {{";
                                    // The element line is inserted right after the header with
                                    // three more spaces of indentation; the walk visits it next,
                                    // and it cannot match either pattern.
                                    lines.AddAfter(node, $"{spacers}   var {variable} = {enumerator}[{index}]");
                                }
                                // Only "end" or "}" at the start of the line, after its
                                // indentation, is replaced; a brace block's "}" is written back as
                                // it was.
                                endNode.Value = Regex.Replace(endNode.Value, @"^(\s*)(end|\})", "$1}");
                            }
                        }
                        // The walk goes on into the body of the loop just converted, so an each
                        // loop nested inside it is converted later in the same pass.
                        node = node.Next;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_EachLoop");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_EachLoop");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_EachLoop()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_EachLoop()");
        }

        /// <summary>
        /// Adds the parentheses Ruby lets a process_id call go without, so the call reaches the
        /// process_id function Check_ProcessIdDef emits: "x = process_id box1_1" becomes "x =
        /// process_id(box1_1)". The def line itself is left alone.
        /// </summary>
        public static void Check_ProcessIdCall(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_ProcessIdCall()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_ProcessIdCall()");
            try
            {
                if (lines != null && lines.Any())
                {
                    // [ \t]+ needs a blank right after the name, so calls already written with
                    // parentheses are left alone. Only one identifier after the name becomes the
                    // argument: "process_id applicant.ssn" gives "process_id(applicant.ssn)".
                    Regex callRegex = new Regex(@"\bprocess_id[ \t]+(?<Argument>[a-zA-Z_][\w\.]*)");

                    var result = new LinkedList<string>();
                    foreach (var tempLine in lines)
                    {
                        var line = tempLine;
                        // Def lines are skipped so the function's own header is not rewritten as a
                        // call.
                        if (!line.Trim().StartsWith("#") && !line.Trim().StartsWith("def "))
                        {
                            line = callRegex.Replace(line, "process_id(${Argument})");
                        }
                        result.AddLast(line);
                    }

                    lines.Clear();
                    lines = result;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_ProcessIdCall");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_ProcessIdCall");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_ProcessIdCall()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_ProcessIdCall()");
        }

        /// <summary>
        /// A string literal times a count repeats the string in Ruby; JavaScript has no such
        /// operator. "'0' * (9 - x.length)" becomes "Array((9 - x.length) + 1).join('0')".
        /// </summary>
        public static void Check_StringMultiplicationSyntax(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_StringMultiplicationSyntax()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_StringMultiplicationSyntax()");
            try
            {
                if (lines != null && lines.Any())
                {
                    // String is a quoted literal with no quote of the same kind inside it. Count
                    // is either a parenthesised expression with at most one inner level of
                    // parentheses, or a word or dotted name with an optional "()", so "'-' * n"
                    // and "' ' * (w - f(x))" both match.
                    Regex multiplicationRegex = new Regex(@"(?<String>'[^']*'|""[^""]*"")\s*\*\s*(?<Count>\([^()]*(\([^()]*\)[^()]*)*\)|[\w\.]+(\(\))?)");

                    var result = new LinkedList<string>();
                    foreach (var tempLine in lines)
                    {
                        var line = tempLine;
                        if (!line.Trim().StartsWith("#"))
                        {
                            // Array(k).join(s) puts s between k empty slots, that is k - 1 times,
                            // hence the + 1: "'-' * 3" becomes "Array((3) + 1).join('-')", four
                            // slots joined into "---".
                            line = multiplicationRegex.Replace(line, "Array((${Count}) + 1).join(${String})");
                        }
                        result.AddLast(line);
                    }

                    lines.Clear();
                    lines = result;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_StringMultiplicationSyntax");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_StringMultiplicationSyntax");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_StringMultiplicationSyntax()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_StringMultiplicationSyntax()");
        }

        /// <summary>
        /// make_float is defined with a splat (def make_float(*x)), which Check_MakeFloatDef
        /// replaces with StaticCode.MakeFloat, which flattens what it is given. Each call passes
        /// its arguments as one array, with or without Ruby's parentheses: "make_float(a, b)" and
        /// "make_float a, b" become "make_float([a, b])".
        /// </summary>
        public static void Check_FunctionMakeFloatLine(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_FunctionMakeFloatLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_FunctionMakeFloatLine()");
            try
            {
                if (lines != null && lines.Any())
                {
                    // (?!\[) skips a call whose argument is already an array literal, so running
                    // the pass over its own output changes nothing. Content stops at the first ")"
                    // after the name.
                    Regex parenthesisedRegex = new Regex(@"\bmake_float\((?!\[)(?<Content>[^\)]+)\)");
                    // A bare call takes everything after the blank up to the end of the line,
                    // trimmed, as its argument list; Content may not start with "(", so
                    // "make_float (a)" is not read as a bare call.
                    Regex bareRegex = new Regex(@"\bmake_float[ \t]+(?<Content>[^\(\s].*?)\s*$");

                    var result = new LinkedList<string>();
                    foreach (var tempLine in lines)
                    {
                        var line = tempLine;
                        if (!line.Trim().StartsWith("#") && !line.Trim().StartsWith("def "))
                        {
                            // One form is rewritten per line, the parenthesised one first; the
                            // bare pattern is tried only when no parenthesised call is found.
                            if (parenthesisedRegex.IsMatch(line))
                            {
                                line = parenthesisedRegex.Replace(line, "make_float([${Content}])");
                            }
                            else if (bareRegex.IsMatch(line))
                            {
                                line = bareRegex.Replace(line, "make_float([${Content}])");
                            }
                        }
                        result.AddLast(line);
                    }

                    lines.Clear();
                    lines = result;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_FunctionMakeFloatLine");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_FunctionMakeFloatLine");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_FunctionMakeFloatLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_FunctionMakeFloatLine()");
        }

        /// <summary>
        /// Changes the case of a string the JavaScript way: ".downcase" becomes ".toLowerCase()",
        /// and "x.capitalize" becomes "(x.toString().charAt(0).toUpperCase() +
        /// x.toString().substring(1).toLowerCase())". ".upcase" is left to Check_UpcaseLine.
        /// </summary>
        public static void Check_StringSubstitutionOfCase(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_StringSubstitutionOfCase()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_StringSubstitutionOfCase()");
            try
            {
                if (lines != null && lines.Any())
                {
                    // The optional "()" is absorbed so "name.downcase()" does not become
                    // ".toLowerCase()()", and \b keeps ".downcased" from matching.
                    Regex downcaseRegex = new Regex(@"\.downcase\b(\(\))?");
                    // Receiver starts at a word boundary and may hold dots, so in "a.b.capitalize"
                    // it is "a.b". A receiver ending in ")", such as "f(x).capitalize", does not
                    // match, since ")" is not in the class.
                    Regex capitalizeRegex = new Regex(@"(?<Receiver>\b[a-zA-Z_][\w\.]*?)\.capitalize\b(\(\))?");

                    var result = new LinkedList<string>();
                    foreach (var tempLine in lines)
                    {
                        var line = tempLine;
                        if (!line.Trim().StartsWith("#"))
                        {
                            line = downcaseRegex.Replace(line, ".toLowerCase()");
                            // The receiver is written twice into the replacement, so the generated
                            // code evaluates it twice.
                            line = capitalizeRegex.Replace(line, "(${Receiver}.toString().charAt(0).toUpperCase() + ${Receiver}.toString().substring(1).toLowerCase())");
                        }
                        result.AddLast(line);
                    }

                    lines.Clear();
                    lines = result;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_StringSubstitutionOfCase");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_StringSubstitutionOfCase");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_StringSubstitutionOfCase()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_StringSubstitutionOfCase()");
        }

        /// <summary>
        /// Rewrites Ruby string interpolation on the right of an assignment as a concatenation:
        /// 'name = "#{first} #{last}"' becomes 'name = "" + (first) + " " + (last) + ""'. Lines
        /// that use eval or print keep their interpolation for the matchers that handle those.
        /// </summary>
        public static void Check_StringSubstitutionInAssignment(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_StringSubstitutionInAssignment()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_StringSubstitutionInAssignment()");
            try
            {
                if (lines != null && lines.Any())
                {
                    // Left takes the target (dots allowed), an optional "+" for "+=" and the "="
                    // with its blanks, while (?![=~]) keeps comparisons out. Right must contain a
                    // double quote followed, before another double quote, by "#{".
                    Regex assignmentRegex = new Regex(@"^(?<Left>\s*[a-zA-Z_][\w\.]*\s*(\+)?=(?![=~])\s*)(?<Right>.*""[^""]*#\{.*)$");

                    var result = new LinkedList<string>();
                    foreach (var tempLine in lines)
                    {
                        var line = tempLine;
                        if (!line.Trim().StartsWith("#") && !line.Contains("eval(") && !line.Trim().StartsWith("print") && assignmentRegex.IsMatch(line))
                        {
                            var match = assignmentRegex.Match(line);
                            // Left is copied untouched, so only the right-hand side changes: 'msg
                            // += "Total: #{sum}"' becomes 'msg += "Total: " + (sum) + ""'.
                            line = match.Groups["Left"].Value + InterpolationToConcatenation(match.Groups["Right"].Value);
                        }
                        result.AddLast(line);
                    }

                    lines.Clear();
                    lines = result;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_StringSubstitutionInAssignment");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_StringSubstitutionInAssignment");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_StringSubstitutionInAssignment()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_StringSubstitutionInAssignment()");
        }

        /// <summary>
        /// Math.frexp has no JavaScript counterpart. Each call becomes an inline arrow function returning
        /// the same [fraction, exponent] pair, fraction in [0.5, 1) and value = fraction *
        /// 2^exponent, so "Math.frexp(x)[1]" keeps working.
        /// </summary>
        public static void Check_MathFrexp(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_MathFrexp()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_MathFrexp()");
            try
            {
                if (lines != null && lines.Any())
                {
                    // The call text ends with "(" so that start + call.Length - 1 below is the
                    // index of that parenthesis, where FindClosingParenthesis starts counting.
                    const string call = "Math.frexp(";
                    // An arrow function with no braces, "if" or "/": the later passes would take
                    // those for blocks, conditions and regular expressions.
                    const string frexpFunction = "((v: number): number[] => ((e: number): number[] => v === 0 ? [v, v] : [v * Math.pow(2, -e), e])(((e0: number): number => e0 + (Math.abs(v) * Math.pow(2, -e0) >= 1 ? 1 : 0) - (Math.abs(v) * Math.pow(2, -e0) < 0.5 ? 1 : 0))(Math.floor(Math.log(Math.abs(v)) * Math.LOG2E) + 1)))";

                    var result = new LinkedList<string>();
                    foreach (var tempLine in lines)
                    {
                        var line = tempLine;
                        if (!line.Trim().StartsWith("#"))
                        {
                            int start = line.IndexOf(call, StringComparison.Ordinal);
                            while (start >= 0)
                            {
                                // The search starts at the call's own "(" and gives -1 when the
                                // line never closes it; the loop then stops and the rest of the
                                // line is kept as it is.
                                int close = FindClosingParenthesis(line, start + call.Length - 1);
                                if (close < 0)
                                {
                                    break;
                                }
                                // The argument is the text strictly between the parentheses: in
                                // "Math.frexp(a + b)[1]" it is "a + b", and the trailing "[1]"
                                // stays after the replacement.
                                string argument = line.Substring(start + call.Length, close - start - call.Length);
                                // The inline function starts from floor(log2 |v|) + 1 and corrects
                                // it by one either way so that |v| * 2^-e lands in [0.5, 1). For v
                                // = 6, log2 6 is about 2.585, so e0 = 3 and 6 * 2^-3 = 0.75 needs
                                // no correction, giving [0.75, 3]; zero gives [0, 0]. Number()
                                // turns a text value into a number first.
                                string replacement = $"{frexpFunction}(Number({argument}))";
                                line = line.Substring(0, start) + replacement + line.Substring(close + 1);
                                // The next search starts after the inserted text, so the
                                // replacement is not scanned again, while a second call further
                                // along the line is still found.
                                start = line.IndexOf(call, start + replacement.Length, StringComparison.Ordinal);
                            }
                        }
                        result.AddLast(line);
                    }

                    lines.Clear();
                    lines = result;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_MathFrexp");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_MathFrexp");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_MathFrexp()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_MathFrexp()");
        }

        /// <summary>
        /// In a condition, a box indexed by a string ("if box1_1['X']") is Ruby's test whether the
        /// box contains that text. After if, elsif, unless or while it becomes
        /// "(box1_1.toString().indexOf('X') &gt;= 0)". Such an index elsewhere is left alone.
        /// </summary>
        public static void Check_VariableContainsSubstringCondition(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_VariableContainsSubstringCondition()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_VariableContainsSubstringCondition()");
            try
            {
                if (lines != null && lines.Any())
                {
                    // The keyword must start the line or follow whitespace, and be followed by
                    // whitespace or "(", so words such as "gift" do not count. Only the first
                    // keyword found on the line is used.
                    Regex keywordRegex = new Regex(@"(^|\s)(if|elsif|unless|while)(\s|\()");
                    // Variable is a box name such as box12_3, whose first number cannot start with
                    // zero, and Text a quoted string with no quote of the same kind inside.
                    Regex containsRegex = new Regex(@"(?<Variable>\bbox[1-9][0-9]*_[0-9]+)\[(?<Text>'[^']*'|""[^""]*"")\]");

                    var result = new LinkedList<string>();
                    foreach (var tempLine in lines)
                    {
                        var line = tempLine;
                        if (!line.Trim().StartsWith("#"))
                        {
                            var keyword = keywordRegex.Match(line);
                            if (keyword.Success)
                            {
                                // Only the text after the keyword is searched, so in "x =
                                // box1_1['A'] if box1_2['B']" the assignment keeps its index and
                                // the condition becomes "(box1_2.toString().indexOf('B') >= 0)".
                                int conditionStart = keyword.Index + keyword.Length;
                                line = line.Substring(0, conditionStart) + containsRegex.Replace(line.Substring(conditionStart), "(${Variable}.toString().indexOf(${Text}) >= 0)");
                            }
                        }
                        result.AddLast(line);
                    }

                    lines.Clear();
                    lines = result;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_VariableContainsSubstringCondition");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_VariableContainsSubstringCondition");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_VariableContainsSubstringCondition()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_VariableContainsSubstringCondition()");
        }

        /// <summary>
        /// The year of a Ruby Date: "Date.today.year" becomes "SFForms.Utilities.Time.now.year"
        /// and "Date.new(y, m, d).year" becomes "SFForms.Utilities.Time.mktime(y, m, d).year",
        /// the runtime's Time that Check_TimeCall gives Ruby's Time.
        /// </summary>
        public static void Check_DateYear(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_DateYear()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DateYear()");
            try
            {
                // lines is passed on by ref, so the new list ReplaceDatePart builds is what the
                // caller of this pass gets back.
                ReplaceDatePart(ref lines, "year");
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DateYear");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DateYear");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_DateYear()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DateYear()");
        }

        /// <summary>
        /// The month (1 to 12) of a Ruby Date, as Check_DateYear: "Date.today.month" becomes
        /// "SFForms.Utilities.Time.now.month".
        /// </summary>
        public static void Check_DateMonth(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_DateMonth()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DateMonth()");
            try
            {
                // The same rewrite as for the year, with "month" as the part.
                ReplaceDatePart(ref lines, "month");
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DateMonth");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DateMonth");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_DateMonth()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DateMonth()");
        }

        /// <summary>
        /// The day of the month of a Ruby Date, as Check_DateYear: "Date.new(y, m, d).day"
        /// becomes "SFForms.Utilities.Time.mktime(y, m, d).day".
        /// </summary>
        public static void Check_DateDay(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_DateDay()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DateDay()");
            try
            {
                // The day version; "Date.today.days" is not matched, because no word boundary
                // follows "day" there.
                ReplaceDatePart(ref lines, "day");
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DateDay");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DateDay");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_DateDay()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DateDay()");
        }

        #endregion

        #region Head rewriters

        /// <summary>
        /// A code line that carries the end-of-dataflow marker after its code ("x = 1 # End of
        /// Dataflow") is split in two, so the code is converted and the marker stays a comment of
        /// its own. A line that is only the marker is left alone.
        /// </summary>
        public static void Check_EmbeddedEndOfDataflow(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_EmbeddedEndOfDataflow()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_EmbeddedEndOfDataflow()");
            try
            {
                if (lines != null && lines.Any())
                {
                    string line = lines.First.Value;
                    // Only the head line is looked at, and a line that is a comment as a whole is
                    // skipped.
                    if (!RubyScript.IsCommentLine(line) && RubyScript.IsEndOfDataflowLine(line))
                    {
                        var parts = RubyScript.SplitEndOfDataflowLine(line);
                        // The split must give exactly two parts with some code in the first; a
                        // line that is only the marker has a blank first part and stays whole.
                        if (parts.Count == 2 && parts[0].Trim().Length > 0)
                        {
                            // The head is swapped for the two parts; AddFirst puts each new line
                            // in front, so parts[1] goes in first and parts[0] ends up as the new
                            // head, ahead of the marker.
                            lines.RemoveFirst();
                            lines.AddFirst(parts[1]);
                            lines.AddFirst(parts[0]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_EmbeddedEndOfDataflow");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_EmbeddedEndOfDataflow");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_EmbeddedEndOfDataflow()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_EmbeddedEndOfDataflow()");
        }

        /// <summary>
        /// Adds the parentheses Ruby lets a name_block call go without, so the call reaches the
        /// name_block function Check_DefNameBlock emits: "box1_1 = name_block individual" becomes
        /// "box1_1 = name_block(individual)". Only the head line is rewritten.
        /// </summary>
        public static void Check_NameBlockCall(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_NameBlockCall()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_NameBlockCall()");
            try
            {
                if (lines != null && lines.Any())
                {
                    // The argument is one identifier, dots allowed, after at least one blank; a
                    // call already written as "name_block(x)" has no blank after the name and is
                    // not matched.
                    Regex callRegex = new Regex(@"\bname_block[ \t]+(?<Argument>[a-zA-Z_][\w\.]*)");
                    string line = lines.First.Value;
                    if (!line.Trim().StartsWith("#") && !line.Trim().StartsWith("def ") && callRegex.IsMatch(line))
                    {
                        // Replace rewrites every bare name_block call on the line, not only the
                        // first.
                        line = callRegex.Replace(line, "name_block(${Argument})");
                        // The head node is swapped for the rewritten text, so the head stays at
                        // the front for the matcher that runs next.
                        lines.RemoveFirst();
                        lines.AddFirst(line);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_NameBlockCall");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_NameBlockCall");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_NameBlockCall()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_NameBlockCall()");
        }

        /// <summary>
        /// Rewrites unless as a negated if, so the if matchers after this one convert it: "unless
        /// a" becomes "if !(a)", and "x = 1 unless a" becomes "x = 1 if !(a)". Only the head line
        /// is rewritten.
        /// </summary>
        public static void Check_Unless(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_Unless()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_Unless()");
            try
            {
                if (lines != null && lines.Any())
                {
                    // The block form must start with unless; an optional trailing then is dropped,
                    // so "unless done then" becomes "if !(done)".
                    Regex unlessBlockRegex = new Regex(@"^(?<Spacers>\s*)unless\s+(?<Condition>.+?)(\s+then)?\s*$");
                    // Statement is lazy, so the first " unless " on the line splits the statement
                    // from the condition.
                    Regex unlessModifierRegex = new Regex(@"^(?<Spacers>\s*)(?<Statement>\S.*?)\s+unless\s+(?<Condition>.+?)\s*$");

                    string line = lines.First.Value;
                    if (!line.Trim().StartsWith("#"))
                    {
                        string newLine = null;
                        if (unlessBlockRegex.IsMatch(line))
                        {
                            // The condition is wrapped in parentheses before it is negated, so
                            // "unless a || b" becomes "if !(a || b)" and the negation covers all
                            // of it.
                            newLine = unlessBlockRegex.Replace(line, "${Spacers}if !(${Condition})");
                        }
                        else if (unlessModifierRegex.IsMatch(line) && !line.Trim().StartsWith("end"))
                        {
                            newLine = unlessModifierRegex.Replace(line, "${Spacers}${Statement} if !(${Condition})");
                        }

                        // When neither form applies, the head stays as the same node.
                        if (newLine != null)
                        {
                            lines.RemoveFirst();
                            lines.AddFirst(newLine);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_Unless");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_Unless");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_Unless()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_Unless()");
        }

        #endregion

        #region Definitions

        /// <summary>
        /// def get_due_date(mon_end, year_end): the 15th of the fourth month after the year end,
        /// "MM/15/YYYY". Replaced by StaticCode.GetDueDate.
        /// </summary>
        public static bool Check_GetDueDateDef(LinkedList<string> lines, LinkedList<string> outLines)
        {
            // The pattern allows exactly two parameters and nothing after ")", so a get_due_date
            // with three parameters is left to Check_GetDueDateDef_Ver2.
            return ReplaceDefinition(lines, outLines, @"^(\s*)def\s+get_due_date\(\s*\w+\s*,\s*\w+\s*\)\s*$", StaticCode.GetDueDate, "Check_GetDueDateDef");
        }

        /// <summary>
        /// def get_due_date(mon_end, year_end, months): the 15th of the given month after the
        /// year end. Replaced by StaticCode.GetDueDateVer2.
        /// </summary>
        public static bool Check_GetDueDateDef_Ver2(LinkedList<string> lines, LinkedList<string> outLines)
        {
            return ReplaceDefinition(lines, outLines, @"^(\s*)def\s+get_due_date\(\s*\w+\s*,\s*\w+\s*,\s*\w+\s*\)\s*$", StaticCode.GetDueDateVer2, "Check_GetDueDateDef_Ver2");
        }

        /// <summary>
        /// def convert_state_from_name_to_usps_abbreviation(state): a state's name to its postal
        /// abbreviation. Replaced by StaticCode.ConvertStateFromNameToUspsAbbreviation.
        /// </summary>
        public static bool Check_ConvertStateFromNameToUspsAbbreviationDef(LinkedList<string> lines, LinkedList<string> outLines)
        {
            return ReplaceDefinition(lines, outLines, @"^(\s*)def\s+convert_state_from_name_to_usps_abbreviation\(\s*\w+\s*\)\s*$", StaticCode.ConvertStateFromNameToUspsAbbreviation, "Check_ConvertStateFromNameToUspsAbbreviationDef");
        }

        /// <summary>
        /// def process_alpha_fields(field): keeps the letters and spaces of one field, upper case,
        /// single spaced. Replaced by StaticCode.ProcessAlphaFields.
        /// </summary>
        public static bool Check_Process_Alpha_FieldsDef(LinkedList<string> lines, LinkedList<string> outLines)
        {
            return ReplaceDefinition(lines, outLines, @"^(\s*)def\s+process_alpha_fields\(\s*\w+\s*\)\s*$", StaticCode.ProcessAlphaFields, "Check_Process_Alpha_FieldsDef");
        }

        /// <summary>
        /// def process_alpha_fields(field, max_len): as the first version, cut to max_len
        /// characters. Replaced by StaticCode.ProcessAlphaFieldsVer2.
        /// </summary>
        public static bool Check_Process_Alpha_FieldsDef_Ver2(LinkedList<string> lines, LinkedList<string> outLines)
        {
            // Two parameters here, one in the first version and a single splat parameter in Ver3,
            // so the three process_alpha_fields patterns never take the same def line.
            return ReplaceDefinition(lines, outLines, @"^(\s*)def\s+process_alpha_fields\(\s*\w+\s*,\s*\w+\s*\)\s*$", StaticCode.ProcessAlphaFieldsVer2, "Check_Process_Alpha_FieldsDef_Ver2");
        }

        /// <summary>
        /// def process_alpha_fields(*fields): each field as in the first version, the non-empty
        /// ones joined with a space. Replaced by StaticCode.ProcessAlphaFieldsVer3.
        /// </summary>
        public static bool Check_Process_Alpha_FieldsDef_Ver3(LinkedList<string> lines, LinkedList<string> outLines)
        {
            return ReplaceDefinition(lines, outLines, @"^(\s*)def\s+process_alpha_fields\(\s*\*\w+\s*\)\s*$", StaticCode.ProcessAlphaFieldsVer3, "Check_Process_Alpha_FieldsDef_Ver3");
        }

        /// <summary>
        /// def address(city, state, zip): "City, ST 12345", leaving out the empty parts. Replaced by
        /// StaticCode.AddressDef.
        /// </summary>
        public static bool Check_AddressDef(LinkedList<string> lines, LinkedList<string> outLines)
        {
            return ReplaceDefinition(lines, outLines, @"^(\s*)def\s+address\(\s*\w+\s*,\s*\w+\s*,\s*\w+\s*\)\s*$", StaticCode.AddressDef, "Check_AddressDef");
        }

        /// <summary>
        /// def a_larger_than_b(a, b): whether a is larger than b as numbers. Replaced by
        /// StaticCode.DefALargerThanB.
        /// </summary>
        public static bool Check_DefALargerThanB(LinkedList<string> lines, LinkedList<string> outLines)
        {
            return ReplaceDefinition(lines, outLines, @"^(\s*)def\s+a_larger_than_b\(\s*\w+\s*,\s*\w+\s*\)\s*$", StaticCode.DefALargerThanB, "Check_DefALargerThanB");
        }

        /// <summary>
        /// A table of tax types written over several lines ("tax_types = [" ... "]", rows such
        /// as "['01', 'Sales']") becomes one declared TypeScript array, "var tax_types: any = [
        /// ... ];". The name is registered as a declared local, so it gets no second global
        /// declaration.
        /// </summary>
        public static bool Check_TaxTypeArray(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool retVal = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_TaxTypeArray()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_TaxTypeArray()");
            try
            {
                if (lines != null && outLines != null && lines.Any())
                {
                    // Name covers tax_type, tax_types, tax_type_array and tax_types_array; Rest is
                    // whatever follows the opening "[" on the same line.
                    Regex reg = new Regex(@"^(?<Spacers>\s*)(?<Name>tax_types?(_array)?)\s*=\s*\[\s*(?<Rest>.*)$");
                    string line = lines.First.Value;
                    if (reg.IsMatch(line))
                    {
                        var match = reg.Match(line);
                        // The pattern consumed the "[", so it is put back in front of the rest of
                        // the head line.
                        var arrayText = new StringBuilder("[" + match.Groups["Rest"].Value.Trim());
                        // balance is the number of "[" still open outside quotes: for "tax_types =
                        // [" it is 1, a row "['01', 'Sales']," adds 0, and the closing "]" brings
                        // it back to 0.
                        int balance = SquareBracketDepth(arrayText.ToString());
                        var node = lines.First.Next;
                        // count is the number of lines taken so far, the head included, and is how
                        // many lines are removed below.
                        int count = 1;
                        while (balance > 0 && node != null)
                        {
                            string rowText = node.Value.Trim();
                            // Each row is trimmed and joined with one space, so the whole table
                            // comes out on a single line.
                            arrayText.Append(" ").Append(rowText);
                            balance += SquareBracketDepth(rowText);
                            node = node.Next;
                            count++;
                        }

                        // When the brackets do not come back to exactly zero before the lines run
                        // out, nothing is removed or written and false is returned.
                        if (balance == 0)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                lines.RemoveFirst();
                            }
                            string name = match.Groups["Name"].Value;
                            // Ruby's nil becomes JavaScript's null as a whole word, and the ":
                            // any" annotation makes the declaration TypeScript.
                            outLines.AddLast($"{match.Groups["Spacers"].Value}var {name}: any = {Regex.Replace(arrayText.ToString(), @"\bnil\b", "null")};\n");
                            retVal = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_TaxTypeArray");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_TaxTypeArray");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_TaxTypeArray()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_TaxTypeArray()");
            return retVal;
        }

        /// <summary>
        /// def name_block(profile): the name line of a profile. GetNameBlockVersion tells the
        /// taxpayer's name (Default), the spouse's (Spouse) and the spouse's when filing jointly
        /// (SpouseIfJoint) apart; each is replaced by its StaticCode.NameBlock constant.
        /// </summary>
        public static bool Check_DefNameBlock(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool retVal = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_DefNameBlock()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DefNameBlock()");
            try
            {
                if (lines != null && outLines != null && lines.Any())
                {
                    Regex reg = new Regex(@"^(\s*)def\s+name_block\(\s*\w+\s*\)\s*$");
                    if (reg.IsMatch(lines.First.Value))
                    {
                        // The lines removed are counted off the head by the size of the block
                        // GetNameBlockCode returns, and the same block decides the version.
                        LinkedList<string> blockCode = GetNameBlockCode(lines);
                        NameBlockVersions version = GetNameBlockVersion(blockCode);
                        for (int i = 0; i < blockCode.Count; i++)
                        {
                            lines.RemoveFirst();
                        }

                        string code;
                        // Any version other than Spouse and SpouseIfJoint takes the default name
                        // line.
                        switch (version)
                        {
                            case NameBlockVersions.Spouse:
                                code = StaticCode.NameBlockSpouse;
                                break;
                            case NameBlockVersions.SpouseIfJoint:
                                code = StaticCode.NameBlockSpouseIfJoint;
                                break;
                            default:
                                code = StaticCode.NameBlockDefault;
                                break;
                        }

                        // Splitting on '\n' and adding '\n' to every piece gives one output entry
                        // per line, the last one included; a code string that ends in '\n'
                        // therefore adds an entry that is only '\n'.
                        foreach (string outLine in code.Split('\n'))
                        {
                            outLines.AddLast(outLine + "\n");
                        }
                        retVal = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DefNameBlock");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DefNameBlock");
                throw;
            }
            LoggerUtility.LogDebug($"Status = {retVal}");
            NotificationUtility.NotifyDebug($"Status = {retVal}");
            LoggerUtility.LogInfo("Ending BlockConverter.Check_DefNameBlock()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DefNameBlock()");
            return retVal;
        }

        /// <summary>
        /// The short check_digit, def check_digit(input, multiplier, modulus), without the
        /// sum_digits and rtl parameters of the long one (Check_DefCheckDigit_Long). Its return
        /// line tells the versions apart: "((modulus - (sum % modulus)) % 10).to_s" gives one
        /// digit (StaticCode.CheckDigit_Variant1), "'%02d' % (sum % modulus)" and "'%03d' % (sum %
        /// modulus)" two or three (StaticCode.CheckDigit_Variant2, padded to that many digits).
        /// A body with none of these is left for the matchers after this one.
        /// </summary>
        public static bool Check_DefCheckDigit_Short(LinkedList<string> lines, LinkedList<string> outLines)
        {
            bool retVal = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_DefCheckDigit_Short()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DefCheckDigit_Short()");
            try
            {
                if (lines != null && outLines != null && lines.Any())
                {
                    // The parameter names must be exactly input, multiplier and modulus; any other
                    // spelling, or the long form with more parameters, does not match.
                    Regex reg = new Regex(@"^(\s*)def\s+check_digit\(\s*input\s*,\s*multiplier\s*,\s*modulus\s*\)\s*$");
                    // Digits is 2 or 3, taken from a "%02d" or "%03d" format applied to sum %
                    // modulus.
                    Regex paddedRegex = new Regex(@"'%0(?<Digits>[23])d'\s*%\s*\(\s*sum\s*%\s*modulus\s*\)");
                    const string oneDigit = "((modulus - (sum % modulus)) % 10)";

                    if (reg.IsMatch(lines.First.Value))
                    {
                        DefCheckDigitShortVersions version = DefCheckDigitShortVersions.None;
                        LinkedList<string> blockCode = GetBlockCode(lines);
                        // The whole block is scanned and each matching line overwrites version, so
                        // when several lines match, the last one in the block decides.
                        foreach (string line in blockCode)
                        {
                            if (line.Contains(oneDigit))
                            {
                                version = DefCheckDigitShortVersions.Digits_1;
                            }
                            else if (paddedRegex.IsMatch(line))
                            {
                                // The captured digit count, 2 or 3, is cast straight to the enum.
                                version = (DefCheckDigitShortVersions)int.Parse(paddedRegex.Match(line).Groups["Digits"].Value);
                            }
                        }

                        // With no recognised return line, nothing is removed and false is
                        // returned, leaving the def for the matchers that follow.
                        if (version != DefCheckDigitShortVersions.None)
                        {
                            for (int i = 0; i < blockCode.Count; i++)
                            {
                                lines.RemoveFirst();
                            }

                            // The member's value is its digit count, which the padded variant
                            // takes in place of its marker.
                            string code = version == DefCheckDigitShortVersions.Digits_1
                                ? StaticCode.CheckDigit_Variant1
                                : StaticCode.CheckDigit_Variant2.Replace("<<<DIGITS>>>", ((int)version).ToString());

                            foreach (string outLine in code.Split('\n'))
                            {
                                outLines.AddLast(outLine + "\n");
                            }
                            retVal = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DefCheckDigit_Short");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DefCheckDigit_Short");
                throw;
            }
            LoggerUtility.LogDebug($"Status = {retVal}");
            NotificationUtility.NotifyDebug($"Status = {retVal}");
            LoggerUtility.LogInfo("Ending BlockConverter.Check_DefCheckDigit_Short()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DefCheckDigit_Short()");
            return retVal;
        }

        #endregion

        #region DF lists

        /// <summary>
        /// A "df_list.each" block is one of the fixed df_list scripts; the profile object it reads
        /// (individual, entity or preparer) picks the GenerateDfList code that replaces it.
        /// </summary>
        public static bool Check_DfList(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames, FieldEntry[] numericFields)
        {
            bool retVal = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_DfList()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DfList()");
            try
            {
                if (lines != null && outLines != null && variableNames != null && lines.Any())
                {
                    // \b after "each" keeps "df_list.each_with_index" out, since "_" is a word
                    // character and leaves no boundary there.
                    Regex reg = new Regex(@"^\s*df_list\.each\b");
                    if (reg.IsMatch(lines.First.Value))
                    {
                        // The empty string, returned when the block reads none of the three
                        // objects, matches no case, so the lines stay and false is returned.
                        switch (GetDfProfileClass(lines))
                        {
                            case "individual":
                                GenerateDfListIndividualCode(lines, outLines, variableNames);
                                retVal = true;
                                break;
                            case "entity":
                                GenerateDfListEntityCode(lines, outLines, variableNames);
                                retVal = true;
                                break;
                            case "preparer":
                                GenerateDfListPreparerCode(lines, outLines, variableNames);
                                retVal = true;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DfList");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DfList");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_DfList()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DfList()");
            return retVal;
        }

        /// <summary>
        /// A "df_val_list.each" block, like Check_DfList, replaced by the GenerateDfValList code of
        /// the profile object it reads.
        /// </summary>
        public static bool Check_DfValList(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames, FieldEntry[] numericFields)
        {
            bool retVal = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_DfValList()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DfValList()");
            try
            {
                if (lines != null && outLines != null && variableNames != null && lines.Any())
                {
                    // As in Check_DfList, the block is recognised only by its head line, and its
                    // profile class picks the generator.
                    Regex reg = new Regex(@"^\s*df_val_list\.each\b");
                    if (reg.IsMatch(lines.First.Value))
                    {
                        switch (GetDfProfileClass(lines))
                        {
                            case "individual":
                                GenerateDfValListIndividualCode(lines, outLines, variableNames);
                                retVal = true;
                                break;
                            case "entity":
                                GenerateDfValListEntityCode(lines, outLines, variableNames);
                                retVal = true;
                                break;
                            case "preparer":
                                GenerateDfValListPreparerCode(lines, outLines, variableNames);
                                retVal = true;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DfValList");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DfValList");
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_DfValList()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DfValList()");
            return retVal;
        }

        #endregion

        #region Do loops

        /// <summary>
        /// A do loop written on one line, "N.times do |i| stmt end" or "list.each do |x| stmt end"
        /// (or with braces), becomes the loop header in outLines; the statement and a closing "}"
        /// go back to the head of lines, so the statement is converted like any other line.
        /// </summary>
        public static bool Check_DoLoopSimple(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames)
        {
            bool status = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_DoLoopSimple()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DoLoopSimple()");
            try
            {
                if (lines != null && outLines != null && variableNames != null && lines.Any())
                {
                    // Count may hold dots and parentheses, and Statement runs lazily up to a final
                    // "end" or "}" at the end of the line, so "3.times do |i| total += i end"
                    // gives the header "for (var i = 0; i < 3; i++) {" and the statement "total +=
                    // i".
                    Regex timesRegex = new Regex(@"^(?<Spacers>\s*)(?<Count>[\w\.\(\)]+?)\.times\s*(do|\{)\s*\|\s*(?<Variable>[a-zA-Z_]\w*)\s*\|\s*(?<Statement>.+?)\s*(end|\})\s*$");
                    Regex eachRegex = new Regex(@"^(?<Spacers>\s*)(?<Enumerator>[a-zA-Z_][\w\.]*)\.each\s*(do|\{)\s*\|\s*(?<Variable>[a-zA-Z_]\w*)\s*\|\s*(?<Statement>.+?)\s*(end|\})\s*$");

                    string line = lines.First.Value;
                    Match match = timesRegex.Match(line);
                    string header = null;
                    string statement = null;
                    string spacers = null;
                    if (match.Success)
                    {
                        string variable = match.Groups["Variable"].Value;
                        header = $"for (var {variable} = 0; {variable} < {match.Groups["Count"].Value}; {variable}++) {{";
                        statement = match.Groups["Statement"].Value;
                        spacers = match.Groups["Spacers"].Value;
                    }
                    else
                    {
                        match = eachRegex.Match(line);
                        // An each loop that the ignore test picks out is not converted and the
                        // head stays for other matchers; the times form is not passed to that
                        // test.
                        if (match.Success && !Check_EachLoopMustIgnorePattern(match.Groups["Enumerator"].Value, match.Groups["Statement"].Value))
                        {
                            string variable = match.Groups["Variable"].Value;
                            string enumerator = match.Groups["Enumerator"].Value;
                            string index = variable + "_index";
                            // The header holds an embedded newline, so one outLines entry carries
                            // both the for line and the element declaration: "names.each { |n|
                            // show n }" gives "for (var n_index = 0; n_index < names.length;
                            // n_index++) {" and "var n = names[n_index];".
                            header = $"for (var {index} = 0; {index} < {enumerator}.length; {index}++) {{\n{match.Groups["Spacers"].Value}   var {variable} = {enumerator}[{index}];";
                            statement = match.Groups["Statement"].Value;
                            spacers = match.Groups["Spacers"].Value;
                        }
                    }

                    if (header != null)
                    {
                        // The head is removed, then "}" and the statement are put back with
                        // AddFirst in reverse order, so the list now starts with the statement,
                        // indented three more spaces, followed by the closing brace.
                        lines.RemoveFirst();
                        outLines.AddLast(spacers + header + "\n");
                        lines.AddFirst(spacers + "}");
                        lines.AddFirst(spacers + "   " + statement);
                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DoLoopSimple");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DoLoopSimple");
                throw;
            }
            LoggerUtility.LogDebug($"Status = {status}");
            NotificationUtility.NotifyDebug($"Status = {status}");
            LoggerUtility.LogInfo("Ending BlockConverter.Check_DoLoopSimple()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DoLoopSimple()");
            return status;
        }

        /// <summary>
        /// A do loop over several lines. The header goes to outLines as a JavaScript for loop and
        /// the loop's matching "end" becomes "}"; the body stays in lines for the other matchers.
        /// The versions: "N.times do |i|" (Version1), "a.upto(b) do |i|" (Version2), "a.step(b,
        /// s) do |i|" (Version3) and "list.each_with_index do |x, i|" (Version4).
        /// </summary>
        public static bool Check_DoLoop(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames)
        {
            bool status = false;
            LoggerUtility.LogInfo("Starting BlockConverter.Check_DoLoop()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_DoLoop()");
            try
            {
                if (lines != null && outLines != null && variableNames != null && lines.Any())
                {
                    Regex timesRegex = new Regex(@"^(?<Spacers>\s*)(?<Count>[\w\.\(\)]+?)\.times\s+do\s*\|\s*(?<Variable>[a-zA-Z_]\w*)\s*\|\s*$");
                    // End is greedy, so it reaches the last ")" before " do" and nested
                    // parentheses stay in it: "1.upto(n - f(x)) do |i|" gives End "n - f(x)".
                    Regex uptoRegex = new Regex(@"^(?<Spacers>\s*)(?<Start>[\w\.]+?)\.upto\((?<End>.+)\)\s+do\s*\|\s*(?<Variable>[a-zA-Z_]\w*)\s*\|\s*$");
                    // End stops at the first comma and Step at the first ")", so step arguments
                    // cannot hold commas or parentheses.
                    Regex stepRegex = new Regex(@"^(?<Spacers>\s*)(?<Start>[\w\.]+?)\.step\((?<End>[^,]+),\s*(?<Step>[^\)]+)\)\s+do\s*\|\s*(?<Variable>[a-zA-Z_]\w*)\s*\|\s*$");
                    Regex withIndexRegex = new Regex(@"^(?<Spacers>\s*)(?<Enumerator>[a-zA-Z_][\w\.]*)\.each_with_index\s+do\s*\|\s*(?<Variable>[a-zA-Z_]\w*)\s*,\s*(?<Index>[a-zA-Z_]\w*)\s*\|\s*$");

                    string line = lines.First.Value;
                    DoLoopVersions version = DoLoopVersions.None;
                    Match match = null;
                    // The patterns are tried in version order and the first that matches wins;
                    // when none does, version stays None and match holds the last failed match,
                    // which is then never read.
                    foreach (var candidate in new[] { Tuple.Create(timesRegex, DoLoopVersions.Version1), Tuple.Create(uptoRegex, DoLoopVersions.Version2), Tuple.Create(stepRegex, DoLoopVersions.Version3), Tuple.Create(withIndexRegex, DoLoopVersions.Version4) })
                    {
                        match = candidate.Item1.Match(line);
                        if (match.Success)
                        {
                            version = candidate.Item2;
                            break;
                        }
                    }

                    // The closing end is looked up only for a recognised header; without one
                    // nothing changes and false is returned.
                    var endNode = version != DoLoopVersions.None ? FindBlockEndNode(lines.First) : null;
                    if (endNode != null)
                    {
                        string spacers = match.Groups["Spacers"].Value;
                        string variable = match.Groups["Variable"].Value;
                        string header;
                        switch (version)
                        {
                            case DoLoopVersions.Version1:
                                header = $"for (var {variable} = 0; {variable} < {match.Groups["Count"].Value}; {variable}++) {{";
                                break;
                            case DoLoopVersions.Version2:
                                // upto includes its end, hence <=: "1.upto(n) do |i|" becomes "for
                                // (var i = 1; i <= n; i++) {".
                                header = $"for (var {variable} = {match.Groups["Start"].Value}; {variable} <= {match.Groups["End"].Value.Trim()}; {variable}++) {{";
                                break;
                            case DoLoopVersions.Version3:
                                // The end is inclusive here too and the step is added on each
                                // turn: "0.step(10, 2) do |i|" gives "for (var i = 0; i <= 10; i
                                // += 2) {", which visits 0, 2, 4, 6, 8 and 10.
                                header = $"for (var {variable} = {match.Groups["Start"].Value}; {variable} <= {match.Groups["End"].Value.Trim()}; {variable} += {match.Groups["Step"].Value.Trim()}) {{";
                                break;
                            default:
                                string index = match.Groups["Index"].Value;
                                string enumerator = match.Groups["Enumerator"].Value;
                                // The index names the counter and the item is read through it:
                                // "rows.each_with_index do |r, i|" gives "for (var i = 0; i <
                                // rows.length; i++) {" and "var r = rows[i];".
                                header = $"for (var {index} = 0; {index} < {enumerator}.length; {index}++) {{\n{spacers}   var {variable} = {enumerator}[{index}];";
                                break;
                        }

                        // Only a leading "end" is rewritten, since all four patterns open a do
                        // block. The end node is changed before the head is removed, and removing
                        // the first node leaves that later node in place.
                        endNode.Value = Regex.Replace(endNode.Value, @"^(\s*)end", "$1}");
                        lines.RemoveFirst();
                        outLines.AddLast(spacers + header + "\n");
                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_DoLoop");
                NotificationUtility.NotifyException(ex, "BlockConverter.Check_DoLoop");
                throw;
            }
            LoggerUtility.LogDebug($"Status = {status}");
            NotificationUtility.NotifyDebug($"Status = {status}");
            LoggerUtility.LogInfo("Ending BlockConverter.Check_DoLoop()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_DoLoop()");
            return status;
        }

        /// <summary>
        /// In a do loop whose body assigns a parenthesised case without a subject ("x = (case",
        /// "when c then v" lines, "end)"), the case is lifted out with GetCaseBlockFromDoLoop and
        /// written as the if chain it is ("if c", "tmp = v", "elsif ...", "else", "end") ahead of
        /// the assignment, which then reads "x = (tmp)". True is returned after such a
        /// rewrite: the head is not consumed, and the loop's own matcher converts it on the next
        /// pass, when no "(case" is left in it.
        /// </summary>
        public static bool RefactorDoLoopIfCase(LinkedList<string> lines, ScriptVariables variableNames)
        {
            bool status = false;
            LoggerUtility.LogInfo("Starting BlockConverter.RefactorDoLoopIfCase()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.RefactorDoLoopIfCase()");
            try
            {
                if (lines != null && variableNames != null && lines.Any())
                {
                    // The head must end in "do |...|", whatever loop form comes before it.
                    Regex doLoopRegex = new Regex(@"\bdo\s*\|[^\|]*\|\s*$");
                    if (doLoopRegex.IsMatch(lines.First.Value) && !lines.First.Value.Trim().StartsWith("#"))
                    {
                        var endNode = FindBlockEndNode(lines.First);
                        var node = lines.First.Next;
                        // The search stays inside the loop, from the line after the head up to but
                        // not including its end, and does not run at all when no end was found.
                        while (endNode != null && node != null && node != endNode)
                        {
                            // A line whose trimmed text ends in "(case" is an assignment of a
                            // parenthesised case.
                            if (node.Value.Trim().EndsWith("(case"))
                            {
                                // Everything from the assignment on is handed to
                                // GetCaseBlockFromDoLoop, which leaves the rewritten assignment
                                // at its head; the lifted case goes in front of it.
                                var rest = new LinkedList<string>();
                                // previous exists because node starts at the line after the head.
                                // The loop moves every node from the assignment line to the end of
                                // the list, not only to the loop's end, into rest, in order.
                                var previous = node.Previous;
                                while (previous.Next != null)
                                {
                                    rest.AddLast(previous.Next.Value);
                                    lines.Remove(previous.Next);
                                }

                                LinkedList<string> caseBlock = GetCaseBlockFromDoLoop(rest);
                                // The assignment line's indentation is reused for every line of
                                // the if chain.
                                string spacers = Regex.Match(node.Value, @"^\s*").Value;
                                // The case has no subject, so each "when c then v" is a branch of
                                // an if chain that sets tmp.
                                Regex whenRegex = new Regex(@"^\s*when\s+(?<Condition>.+?)\s+then\s+(?<Value>.+?)\s*$");
                                Regex elseRegex = new Regex(@"^\s*else\s+(?<Value>.+?)\s*$");
                                string keyword = "if";
                                foreach (string caseLine in caseBlock)
                                {
                                    if (whenRegex.IsMatch(caseLine))
                                    {
                                        // The first when opens the chain with if and every later
                                        // one uses elsif. For example "when n > 1 then 5", "else
                                        // 0", "end" give "if n > 1", "   tmp = 5", "else", "   tmp
                                        // = 0", "end".
                                        lines.AddLast(spacers + whenRegex.Replace(caseLine, keyword + " ${Condition}"));
                                        lines.AddLast(spacers + whenRegex.Replace(caseLine, "   tmp = ${Value}"));
                                        keyword = "elsif";
                                    }
                                    else if (elseRegex.IsMatch(caseLine))
                                    {
                                        lines.AddLast(spacers + "else");
                                        lines.AddLast(spacers + elseRegex.Replace(caseLine, "   tmp = ${Value}"));
                                    }
                                    else if (caseLine == "end")
                                    {
                                        lines.AddLast(spacers + "end");
                                    }
                                }
                                // Everything after the assignment's old place was moved into rest,
                                // so adding it back at the end of the list puts it straight after
                                // the if chain, in its old order.
                                foreach (string restLine in rest)
                                {
                                    lines.AddLast(restLine);
                                }

                                // tmp is registered once for the whole script, however many cases
                                // are lifted.
                                if (!variableNames.Contains("tmp"))
                                {
                                    variableNames.Add("tmp", false, false);
                                }
                                status = true;
                                // One case is lifted per call; a later "(case" in the same loop is
                                // found on a later call.
                                break;
                            }
                            node = node.Next;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.RefactorDoLoopIfCase");
                NotificationUtility.NotifyException(ex, "BlockConverter.RefactorDoLoopIfCase");
                throw;
            }
            LoggerUtility.LogDebug($"Status = {status}");
            NotificationUtility.NotifyDebug($"Status = {status}");
            LoggerUtility.LogInfo("Ending BlockConverter.RefactorDoLoopIfCase()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.RefactorDoLoopIfCase()");
            return status;
        }

        #endregion

        #region Regular expressions

        /// <summary>
        /// Turns a Ruby regular expression literal into a JavaScript one. "%r{...}" becomes
        /// "/.../"; \A, \z and \Z become ^ and $; named groups lose their names (the target
        /// JavaScript has none); \h and the POSIX classes become plain classes; the x flag's
        /// spaces and comments are dropped and Ruby-only flags removed. A quoted character list
        /// (as filter_chars or delete take it, "^A-Z0-9") becomes a global character class,
        /// "/[^A-Z0-9]/g". Anything else is returned unchanged.
        /// </summary>
        private static string SubstituteRegexString(string strRegexString)
        {
            string result = strRegexString;
            try
            {
                string text = strRegexString.Trim();
                // Flags is any run of lowercase letters after the closing brace, as in
                // "%r{^\d+}i".
                Regex percentRegex = new Regex(@"^%r\{(?<Body>.*)\}(?<Flags>[a-z]*)$");
                // Body is greedy, so it runs to the last "/" and slashes inside the literal stay
                // in it.
                Regex literalRegex = new Regex(@"^/(?<Body>.*)/(?<Flags>[a-z]*)$");
                // \1 makes the closing quote the same kind as the opening one.
                Regex quotedRegex = new Regex(@"^(['""])(?<Body>.*)\1$");

                Match match = percentRegex.Match(text);
                if (!match.Success)
                {
                    match = literalRegex.Match(text);
                }

                if (match.Success)
                {
                    string body = match.Groups["Body"].Value;
                    string flags = match.Groups["Flags"].Value;
                    if (flags.Contains("x"))
                    {
                        // With the x flag, comments are removed first, line by line since
                        // Multiline makes $ match at each line end, and only then the unescaped
                        // whitespace; in the other order, removing the newlines first would let a
                        // comment run on into the code after it.
                        body = Regex.Replace(body, @"(?<!\\)#.*$", string.Empty, RegexOptions.Multiline);
                        body = Regex.Replace(body, @"(?<!\\)\s+", string.Empty);
                    }
                    // These are plain string replacements: the Ruby anchors \A, \z and \Z become ^
                    // and $, and \h becomes the hex-digit class.
                    body = body.Replace(@"\A", "^").Replace(@"\z", "$").Replace(@"\Z", "$").Replace(@"\h", "[0-9a-fA-F]");
                    // Only the group name is removed, so "(?<num>\d+)" becomes "(\d+)" and the
                    // group keeps its place and number.
                    body = Regex.Replace(body, @"\(\?<[a-zA-Z_]\w*>", "(");
                    // A class that is a POSIX name alone is replaced whole, "[[:digit:]]" by
                    // "[0-9]"; one mixed with other characters, as in "[[:digit:]_]", keeps its
                    // own brackets and becomes "[0-9_]".
                    body = body.Replace("[[:alpha:]]", "[A-Za-z]").Replace("[[:digit:]]", "[0-9]").Replace("[[:alnum:]]", "[A-Za-z0-9]")
                               .Replace("[[:upper:]]", "[A-Z]").Replace("[[:lower:]]", "[a-z]").Replace("[[:space:]]", "\\s")
                               .Replace("[:alpha:]", "A-Za-z").Replace("[:digit:]", "0-9").Replace("[:alnum:]", "A-Za-z0-9")
                               .Replace("[:upper:]", "A-Z").Replace("[:lower:]", "a-z").Replace("[:space:]", "\\s");
                    // A slash not already escaped would end the JavaScript literal early, so
                    // "%r{a/b}" becomes "/a\/b/".
                    body = Regex.Replace(body, @"(?<!\\)/", "\\/");
                    // Only the i and g flags are kept: "/ab c/ix" loses its space under x and
                    // becomes "/abc/i".
                    result = "/" + body + "/" + new string(flags.Where(f => f == 'i' || f == 'g').ToArray());
                }
                else
                {
                    match = quotedRegex.Match(text);
                    if (match.Success)
                    {
                        string body = match.Groups["Body"].Value;
                        // A leading caret negates the class only when something follows it; a lone
                        // "^" is escaped below and stands for the caret itself.
                        bool negated = body.StartsWith("^") && body.Length > 1;
                        if (negated)
                        {
                            body = body.Substring(1);
                        }
                        var characterClass = new StringBuilder();
                        for (int i = 0; i < body.Length; i++)
                        {
                            char c = body[i];
                            // A dash between two characters is a range; anywhere else it is the
                            // dash itself.
                            bool isRange = c == '-' && i > 0 && i < body.Length - 1;
                            // A backslash and the character after it are copied as a pair, so an
                            // escape such as "\-" stays a literal dash and is not read as a range.
                            if (c == '\\' && i < body.Length - 1)
                            {
                                characterClass.Append(c).Append(body[++i]);
                            }
                            else if (isRange)
                            {
                                characterClass.Append(c);
                            }
                            else if ("-]^/[".IndexOf(c) >= 0)
                            {
                                // Characters with a meaning inside a JavaScript class, or that
                                // would end the literal, are escaped: "a-" ends in a dash and
                                // gives "/[a\-]/g", and "._/" gives "/[._\/]/g".
                                characterClass.Append('\\').Append(c);
                            }
                            else
                            {
                                characterClass.Append(c);
                            }
                        }
                        // The g flag makes a replace with this literal act on every matching
                        // character, not only the first.
                        result = "/[" + (negated ? "^" : string.Empty) + characterClass + "]/g";
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.SubstituteRegexString");
                NotificationUtility.NotifyException(ex, "BlockConverter.SubstituteRegexString");
                throw;
            }

            // Braces are doubled because LogDebug and NotifyDebug take a format string, as the
            // "{0}" calls elsewhere show, so the literal braces of "%r{...}" print as written.
            LoggerUtility.LogDebug("SubstituteRegexString: " + strRegexString.Replace("{", "{{").Replace("}", "}}") + " -> " + result.Replace("{", "{{").Replace("}", "}}"));
            NotificationUtility.NotifyDebug("SubstituteRegexString: " + strRegexString.Replace("{", "{{").Replace("}", "}}") + " -> " + result.Replace("{", "{{").Replace("}", "}}"));
            return result;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Drops a def block found at the head of lines (its length by GetBlockCode) and emits the
        /// StaticCode that replaces it.
        /// </summary>
        private static bool ReplaceDefinition(LinkedList<string> lines, LinkedList<string> outLines, string defPattern, string staticCode, string methodName)
        {
            bool retVal = false;
            // methodName makes the messages name the public pass that called, not this helper.
            LoggerUtility.LogInfo($"Starting BlockConverter.{methodName}()");
            NotificationUtility.NotifyInfo($"Starting BlockConverter.{methodName}()");
            try
            {
                if (lines != null && outLines != null && lines.Any())
                {
                    Regex reg = new Regex(defPattern);
                    if (reg.IsMatch(lines.First.Value))
                    {
                        // The block's length, as GetBlockCode counts it, is how many lines come
                        // off the head.
                        LinkedList<string> blockCode = GetBlockCode(lines);
                        for (int i = 0; i < blockCode.Count; i++)
                        {
                            lines.RemoveFirst();
                        }

                        foreach (string outLine in staticCode.Split('\n'))
                        {
                            outLines.AddLast(outLine + "\n");
                        }
                        retVal = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, $"BlockConverter.{methodName}");
                NotificationUtility.NotifyException(ex, $"BlockConverter.{methodName}");
                throw;
            }
            LoggerUtility.LogDebug($"Status = {retVal}");
            NotificationUtility.NotifyDebug($"Status = {retVal}");
            LoggerUtility.LogInfo($"Ending BlockConverter.{methodName}()");
            NotificationUtility.NotifyInfo($"Ending BlockConverter.{methodName}()");
            return retVal;
        }

        /// <summary>
        /// The date-part passes: "Date.today.part" and "Date.new(...).part" take the runtime's Time
        /// in place of the Date, which has the same part.
        /// </summary>
        private static void ReplaceDatePart(ref LinkedList<string> lines, string part)
        {
            if (lines != null && lines.Any())
            {
                // part goes into the pattern as it is, so it must be a plain word; the trailing \b
                // keeps longer names such as "Date.today.month_end" out.
                Regex todayRegex = new Regex(@"\bDate\.today\." + part + @"\b");
                // Arguments may not hold parentheses, so "Date.new(y, m, d).day" matches but
                // "Date.new(f(y), m, d).day" is left alone.
                Regex newRegex = new Regex(@"\bDate\.new\((?<Arguments>[^()]*)\)\." + part + @"\b");

                var result = new LinkedList<string>();
                foreach (var tempLine in lines)
                {
                    var line = tempLine;
                    if (!line.Trim().StartsWith("#"))
                    {
                        line = todayRegex.Replace(line, "SFForms.Utilities.Time.now." + part);
                        line = newRegex.Replace(line, "SFForms.Utilities.Time.mktime(${Arguments})." + part);
                    }
                    result.AddLast(line);
                }

                lines.Clear();
                lines = result;
            }
        }

        /// <summary>
        /// The profile object the df block at the head of lines reads, from the first
        /// "individual.", "entity." or "preparer." up to the block's end; empty when none is found.
        /// </summary>
        private static string GetDfProfileClass(LinkedList<string> lines)
        {
            Regex profileRegex = new Regex(@"\b(?<Profile>individual|entity|preparer)\.");
            // When the block has no closing end, endNode is null and the scan goes on to the end
            // of the list.
            var endNode = FindBlockEndNode(lines.First);
            var node = lines.First;
            while (node != null)
            {
                // The first reference found wins, scanning down from the head line; on a line with
                // two, the leftmost counts.
                var match = profileRegex.Match(node.Value);
                if (match.Success)
                {
                    return match.Groups["Profile"].Value;
                }
                if (node == endNode)
                {
                    break;
                }
                node = node.Next;
            }
            return string.Empty;
        }

        /// <summary>
        /// Whether a Ruby line opens a block that a later "end" closes: if, unless, case, while,
        /// until, for, begin and def at the start, "= if"/"= case"/"(case" inside, or a do at the
        /// end. A one-line "if ... end" does not count.
        /// </summary>
        private static bool IsBlockOpeningLine(string line)
        {
            string text = line.Trim();
            if (text.StartsWith("#"))
            {
                return false;
            }
            // A keyword at the start opens a block unless the line ends in the word end, so "if a
            // then b end" does not count.
            if (Regex.IsMatch(text, @"^(if|unless|case|while|until|for|begin|def)\b") && !Regex.IsMatch(text, @"\bend$"))
            {
                return true;
            }
            // A block can also open mid-line, as in "x = if a", "x = case kind" or "(case", or
            // with a do at the end, with or without "|a, b|"; a brace block "{ |x|" is not counted
            // here.
            return Regex.IsMatch(text, @"(=\s*(if|unless|case)\b|\(case\b)") || Regex.IsMatch(text, @"\bdo(\s*\|[^\|]*\|)?$");
        }

        private static bool IsBlockEndLine(string line)
        {
            // \b lets "end)" and "end.to_s" count as ends, while "ending" and "end_date = 1" do
            // not, since a letter or underscore leaves no word boundary.
            return Regex.IsMatch(line.Trim(), @"^end\b");
        }

        /// <summary>
        /// The node of the "end" that closes the block opened at the given node, or null.
        /// </summary>
        private static LinkedListNode<string> FindBlockEndNode(LinkedListNode<string> openingNode)
        {
            // The opening node itself is not counted; depth goes up for each block opened below it
            // and the first end met at depth zero is the match. For "do |i|", "if a", "end",
            // "end", the second end is returned.
            int depth = 0;
            var node = openingNode.Next;
            while (node != null)
            {
                if (IsBlockOpeningLine(node.Value))
                {
                    depth++;
                }
                else if (IsBlockEndLine(node.Value))
                {
                    if (depth == 0)
                    {
                        return node;
                    }
                    depth--;
                }
                node = node.Next;
            }
            return null;
        }

        /// <summary>
        /// The node of the lone "}" that closes a brace block opened at the given node, or null.
        /// </summary>
        private static LinkedListNode<string> FindClosingBraceNode(LinkedListNode<string> openingNode)
        {
            int depth = 0;
            var node = openingNode.Next;
            while (node != null)
            {
                string text = node.Value.Trim();
                // Only a line ending in "{ |x|" opens a nested brace block, and only a line that
                // is exactly "}" after trimming closes one; "})" or "} end" do not count.
                if (Regex.IsMatch(text, @"\{\s*\|[^\|]*\|\s*$"))
                {
                    depth++;
                }
                else if (text == "}")
                {
                    if (depth == 0)
                    {
                        return node;
                    }
                    depth--;
                }
                node = node.Next;
            }
            return null;
        }

        /// <summary>
        /// Neither end node is yielded, and with last null the walk goes on to the end of the list.
        /// Values are produced as the caller reads them.
        /// </summary>
        private static IEnumerable<string> NodesBetween(LinkedListNode<string> first, LinkedListNode<string> last)
        {
            var node = first.Next;
            while (node != null && node != last)
            {
                yield return node.Value;
                node = node.Next;
            }
        }

        /// <summary>
        /// The index of the ")" that closes the "(" at openIndex, skipping quoted text; -1 when it
        /// is not closed on the line.
        /// </summary>
        private static int FindClosingParenthesis(string line, int openIndex)
        {
            // openIndex must point at the "(", which the loop counts as depth one. Quotes have no
            // escape handling: a quote opens a run that ends at the next quote of the same kind,
            // and parentheses inside it are skipped, so in "f(')', 2)" the quoted ")" is passed
            // over.
            int depth = 0;
            char quote = '\0';
            for (int i = openIndex; i < line.Length; i++)
            {
                char c = line[i];
                if (quote != '\0')
                {
                    if (c == quote)
                    {
                        quote = '\0';
                    }
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                }
                else if (c == '(')
                {
                    depth++;
                }
                else if (c == ')')
                {
                    depth--;
                    if (depth == 0)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Splits on the commas that are outside brackets, parentheses and quotes.
        /// </summary>
        private static List<string> SplitTopLevelCommas(string text)
        {
            // For example "f(1, 2), 'x,y', [3, 4]" gives "f(1, 2)", " 'x,y'" and " [3, 4]", with
            // the blanks kept for the caller to trim. Empty text gives one empty part, and a
            // trailing comma an empty last part.
            var parts = new List<string>();
            int depth = 0;
            char quote = '\0';
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quote != '\0')
                {
                    if (c == quote)
                    {
                        quote = '\0';
                    }
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                }
                else if (c == '(' || c == '[' || c == '{')
                {
                    depth++;
                }
                else if (c == ')' || c == ']' || c == '}')
                {
                    depth--;
                }
                else if (c == ',' && depth == 0)
                {
                    parts.Add(text.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(text.Substring(start));
            return parts;
        }

        /// <summary>
        /// Opened minus closed square brackets outside quotes.
        /// </summary>
        private static int SquareBracketDepth(string text)
        {
            // For example "[" gives 1, "['01', 'Sales']," gives 0, "]" gives -1, and a "]" inside
            // quotes is not counted.
            int depth = 0;
            char quote = '\0';
            foreach (char c in text)
            {
                if (quote != '\0')
                {
                    if (c == quote)
                    {
                        quote = '\0';
                    }
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                }
                else if (c == '[')
                {
                    depth++;
                }
                else if (c == ']')
                {
                    depth--;
                }
            }
            return depth;
        }

        /// <summary>
        /// Every double-quoted string holding "#{...}" becomes a concatenation of its parts:
        /// "a#{x}b" gives "a" + (x) + "b". Single-quoted strings are copied as they are.
        /// </summary>
        private static string InterpolationToConcatenation(string text)
        {
            var result = new StringBuilder();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (c == '\'')
                {
                    // A single-quoted string is copied up to its closing quote; when it has none,
                    // the rest of the text is copied.
                    int close = text.IndexOf('\'', i + 1);
                    close = close < 0 ? text.Length - 1 : close;
                    result.Append(text, i, close - i + 1);
                    i = close + 1;
                }
                else if (c == '"')
                {
                    result.Append('"');
                    i++;
                    while (i < text.Length && text[i] != '"')
                    {
                        // An escaped character is copied with its backslash, so an escaped double
                        // quote does not end the string.
                        if (text[i] == '\\' && i + 1 < text.Length)
                        {
                            result.Append(text, i, 2);
                            i += 2;
                        }
                        else if (text[i] == '#' && i + 1 < text.Length && text[i + 1] == '{')
                        {
                            // depth counts braces inside the interpolation, so a "}" that closes a
                            // nested brace does not end it; j stops just past the closing "}".
                            int depth = 1;
                            int j = i + 2;
                            while (j < text.Length && depth > 0)
                            {
                                if (text[j] == '{')
                                {
                                    depth++;
                                }
                                else if (text[j] == '}')
                                {
                                    depth--;
                                }
                                j++;
                            }
                            // The expression is the text from i + 2 up to just before the closing
                            // "}". Tracing "a#{x}b": i is at "#", j stops at "b", the length j - i
                            // - 3 is 1, and the output is "a" + (x) + "b". The empty strings left
                            // at the ends, as in "" + (first), keep + a string concatenation in
                            // JavaScript even when the values are numbers.
                            result.Append("\" + (").Append(text, i + 2, j - i - 3).Append(") + \"");
                            i = j;
                        }
                        else
                        {
                            result.Append(text[i]);
                            i++;
                        }
                    }
                    // The closing quote is written even when the text ends before one is found.
                    result.Append('"');
                    i++;
                }
                else
                {
                    result.Append(c);
                    i++;
                }
            }
            return result.ToString();
        }

        #endregion
    }
}
