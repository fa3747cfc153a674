/*
 * Rewrites and parses the lines of a script, held as a LinkedList<string>, for BlockConverter. It
 * lifts a nested '=~' match out of an assignment, splits ternary assignments and regex conditions
 * into keyed dictionaries, regroups '<<' concatenation lines, inserts a missing receiver before a
 * bracketed substring, and balances parentheses. Several helpers copy a block from the head of a
 * list by counting openers against 'end' lines, and one turns an inline '(case' into a separate
 * case block. Methods that take a ref list replace the caller's list with a newly built one, while
 * Check_NestedAssignTernaryRegexLine and GetCaseBlockFromDoLoop edit the list they are given in
 * place. Most methods report their start and end through LoggerUtility and NotificationUtility,
 * and on an exception they report it and rethrow it.
 */
using FormConversion.Shared.Contracts;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System;

namespace FormConversion.Converter.Scripts
{
    public static partial class BlockConverter
    {
        /// <summary>
        /// Works only on the first line of the list. When that line holds a ' =~ ' match inside a
        /// parenthesised group, and that group's '(' is not the first '(' on the line, the group is
        /// moved into its own assignment to the line's left-hand variable, and the variable takes
        /// the group's place. Example: 'total = max(0, (code =~ /A/) ? 1 : 2)' is replaced by the
        /// two lines 'total = (code =~ /A/)' and 'total = max(0, (total) ? 1 : 2)'.
        /// </summary>
        private static void Check_NestedAssignTernaryRegexLine(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.Check_NestedAssignTernaryRegexLine()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.Check_NestedAssignTernaryRegexLine()");
            try
            {
                // A null or empty list is left as it is.
                if (lines != null && lines.Any())
                {
                    string startline = lines.First.Value;
                    // Only a ' =~ ' with a space on both sides starts the rewrite; index points at
                    // the leading space, which is where the backward scan begins.
                    int index = startline.IndexOf(" =~ ", StringComparison.Ordinal);
                    if (index >= 0)
                    {
                        // '+=' is searched first so that the '+' stays out of leftpart. Otherwise
                        // the first '=' on the line is taken, which is the '=' of ' =~ ' itself
                        // when no earlier assignment sign exists.
                        int assignIndex = startline.IndexOf("+=", StringComparison.Ordinal);
                        if (assignIndex < 0)
                        {
                            assignIndex = startline.IndexOf("=", StringComparison.Ordinal);
                        }
                        // If the line has no '=' at all, assignIndex stays -1 and Substring
                        // throws. The catch block logs that exception and rethrows it.
                        string leftpart = startline.Substring(0, assignIndex).Trim();
                        char[] tmpchar = startline.ToCharArray();
                        int i = index;
                        int parenthesiscount = 0;
                        bool breakloop = false;
                        // Walks left from the match, counting ')' up and '(' down, so balanced
                        // groups before the match are skipped. The first '(' that takes the count
                        // below zero is the one that encloses the match; the extra step past it is
                        // undone, leaving i on that '('. If the start of the line is reached
                        // first, i ends at 0.
                        while (!breakloop)
                        {
                            if (tmpchar[i] == ')')
                            {
                                parenthesiscount++;
                            }
                            if (tmpchar[i] == '(')
                            {
                                parenthesiscount--;
                            }
                            i--;
                            if (parenthesiscount < 0 || i < 0)
                            {
                                i++;
                                breakloop = true;
                            }
                        }
                        // The forward pass reuses the counter in the opposite sense: '(' counts up
                        // and ')' counts down.
                        parenthesiscount = 0;
                        if (i >= 0)
                        {
                            // If the enclosing '(' is also the first '(' on the line, as in 'x =
                            // (code =~ /A/) ? 1 : 2', the line is left unchanged.
                            if (i != startline.IndexOf("(", StringComparison.Ordinal))
                            {
                                // Keeps everything up to and including the enclosing '('; leftpart
                                // is spliced in right after it.
                                string updatedline = startline.Substring(0, i + 1);
                                string midPart = "";
                                breakloop = false;
                                // Copies from the enclosing '(' through its matching ')' into
                                // midPart, with both parentheses included. The loop stops when the
                                // count returns to 0, which leaves i one past that ')'.
                                while (!breakloop)
                                {
                                    if (tmpchar[i] == '(')
                                    {
                                        parenthesiscount++;
                                    }
                                    if (tmpchar[i] == ')')
                                    {
                                        parenthesiscount--;
                                    }
                                    midPart += tmpchar[i];
                                    i++;
                                    if (parenthesiscount == 0)
                                    {
                                        breakloop = true;
                                    }
                                }
                                // i - 1 is the matching ')', so the rebuilt line keeps it and
                                // closes the group around leftpart.
                                string rightPart = startline.Substring(i - 1);
                                updatedline = updatedline + leftpart + rightPart;
                                // The order matters. The rewritten line goes to the front first,
                                // and the new assignment is then put in front of it, so the match
                                // result is stored in leftpart before the line that reads
                                // leftpart.
                                lines.RemoveFirst();
                                lines.AddFirst(updatedline);
                                lines.AddFirst(leftpart + " = " + midPart);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.Check_NestedAssignTernaryRegexLine");
                NotificationUtility.NotifyException(ex,
                    "BlockConverter.Check_NestedAssignTernaryRegexLine");

                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.Check_NestedAssignTernaryRegexLine()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.Check_NestedAssignTernaryRegexLine()");
        }

        /// <summary>
        /// Splits a condition at its first '=~' into two entries. 'comparebox' is the operand read
        /// backwards from the '=~' by ParseComparator, and 'regex' is the /.../ literal cut out by
        /// ParseRegex. A condition that has no '=~' or is only whitespace yields an empty
        /// dictionary; a null one throws on Trim and is reported and rethrown. Example: 'if (code
        /// =~ /A/)' gives comparebox 'code' and regex '/A/'.
        /// </summary>
        private static Dictionary<string, string> ParseRegexConditional(string condition)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            LoggerUtility.LogInfo("Starting BlockConverter.ParseRegexConditional()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.ParseRegexConditional()");
            try
            {
                if (condition.Trim().Length > 0 && condition.Contains("=~"))
                {
                    int CompareAssignMentIndex = condition.IndexOf("=~", StringComparison.Ordinal);
                    if (CompareAssignMentIndex >= 0)
                    {
                        string comparevalue = condition.Substring(0, CompareAssignMentIndex);
                        comparevalue = ParseComparator(comparevalue);
                        dictionary.Add("comparebox", comparevalue.Trim());
                        // The offset of 2 skips both characters of '=~'.
                        comparevalue = condition.Substring(CompareAssignMentIndex + 2);
                        comparevalue = ParseRegex(comparevalue);
                        dictionary.Add("regex", comparevalue.Trim());
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.ParseRegexConditional");
                NotificationUtility.NotifyException(ex, "BlockConverter.ParseRegexConditional");

                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.ParseRegexConditional()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.ParseRegexConditional()");
            return dictionary;
        }
        
        /// <summary>
        /// Reads tmp from its end towards its start and keeps characters until it meets a '(' with
        /// no matching ')' to its right. That '(' is dropped and the scan stops, so balanced groups
        /// such as 'len(x)' are kept whole. Spaces are kept and are trimmed by the caller. If there
        /// is no unmatched '(', the whole string comes back. Example: 'if (code ' gives 'code '.
        /// </summary>
        private static string ParseComparator(string tmp)
        {
            string comparator = string.Empty;
            int parenthesiscount = 0;
            for (int i = tmp.Length - 1; i >= 0; i--)
            {
                if (parenthesiscount < 0)
                {
                    break;
                }
                if (tmp[i] == ')')
                {
                    parenthesiscount++;
                    comparator = tmp[i] + comparator;
                }
                else if (tmp[i] == '(')
                {
                    parenthesiscount--;
                    // A '(' that balances a ')' already seen is kept; the one that takes the count
                    // below zero is not.
                    if (parenthesiscount >= 0)
                    {
                        comparator = tmp[i] + comparator;
                    }
                }
                else
                {
                    comparator = tmp[i] + comparator;
                }
            }
            return comparator;
        }
        
        /// <summary>
        /// Copies tmp from its start through the first /.../ literal. Characters before the opening
        /// '/' are kept, and the caller trims the spaces. The copy ends at the first later '/' that
        /// is not directly preceded by a backslash, so an escaped slash does not close the pattern.
        /// Anything after the closing '/', such as the condition's ')', is dropped. If there is no
        /// '/', the whole string is returned.
        /// </summary>
        private static string ParseRegex(string tmp)
        {
            string regex = string.Empty;
            bool isOpened = false;
            for (int i = 0; i < tmp.Length; i++)
            {
                if (!isOpened)
                {
                    if (tmp[i] == '/')
                    {
                        isOpened = true;
                    }
                    regex += tmp[i];
                }
                else if (tmp[i] == '/')
                {
                    // In the opened state at least the opening '/' lies before i, so the lookback
                    // stays in range.
                    if (tmp[i - 1] != '\\')
                    {
                        regex += tmp[i];
                        break;
                    }
                    regex += tmp[i];
                }
                else
                {
                    regex += tmp[i];
                }
            }
            return regex;
        }
        /// <summary>
        /// Splits a line of the form 'variable = (condition ? truevalue : falsevalue) extra' with a
        /// character state machine. Part 0 reads the variable, part 1 the condition, part 2 the
        /// true value, part 3 the false value and part 4 whatever follows. Each key is added only
        /// when its part ends, so a line that stops early lacks the later keys. Example: 'total +=
        /// (code == "A" ? 10 : 20) + 1' gives '+=', 'total', 'code == "A"', '10', '20' and extra '
        /// + 1'.
        /// </summary>
        private static Dictionary<string, string> ParseTernaryAssign(string line)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            LoggerUtility.LogInfo("Starting BlockConverter.ParseTernary()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.ParseTernary()");
            try
            {
                // part is the current state. tmp gathers the text of that part and is reset at
                // every transition.
                int part = 0;
                string tmp = string.Empty;
                // These three counters carry over across parts 1 to 3. A separator is therefore
                // recognised only at the ternary's own level: depth 1 inside its wrapping
                // parentheses, with no open double quote and no open regex literal.
                int parenthesiscount = 0;
                int quotecount = 0;
                int regexdeclarationcount = 0;
                char[] values = line.ToCharArray();
                for (int i = 0; i < values.Length; i++)
                {
                    switch (part)
                    {
                        case 0:
                            // For '+=', the '+' is met first and handled by the next branch. That
                            // branch consumes the '=' with i++, so part 1 never sees it. A '+'
                            // that is not followed by '=' stays in the variable name.
                            if (values[i] == '=')
                            {
                                dictionary.Add("assignoperator", "=");
                                part = 1;
                                dictionary.Add("variable", tmp.Trim());
                                tmp = string.Empty;
                            }
                            else if (values[i] == '+' && values[i + 1] == '=')
                            {
                                dictionary.Add("assignoperator", "+=");
                                i++;
                                part = 1;
                                dictionary.Add("variable", tmp.Trim());
                                tmp = string.Empty;
                            }
                            else
                                tmp += values[i];
                            break;
                        case 1:
                            switch (values[i])
                            {
                                // The '(' that reaches depth 1 wraps the whole ternary and is not
                                // copied; deeper ones belong to the text.
                                case '(':
                                    parenthesiscount++;
                                    if (parenthesiscount > 1)
                                        tmp += values[i];
                                    break;
                                // Every ')' in parts 1 and 2 is copied. Only part 3 treats the
                                // return to depth 0 as the end of the ternary.
                                case ')':
                                    parenthesiscount--;
                                    tmp += values[i];
                                    break;
                                // quotecount toggles between 0 and 1 on each double quote, and the
                                // quote itself is copied.
                                case '"':
                                    if (quotecount == 1)
                                        quotecount--;
                                    else
                                        quotecount++;
                                    tmp += values[i];
                                    break;
                                // A '/' opens a regex literal only when it follows '~ ', as in '=~
                                // /', and closes one only when it is followed by ' ?'. Slashes
                                // inside the pattern therefore leave the state unchanged. Every
                                // '/' is copied.
                                case '/':
                                    if (regexdeclarationcount == 1)
                                    {
                                        if (values[i + 1] == ' ' && values[i + 2] == '?') 
                                            regexdeclarationcount = 0;
                                    }
                                    else if (regexdeclarationcount == 0 && values[i - 1] == ' ' && values[i - 2] == '~')
                                    {
                                        regexdeclarationcount = 1;
                                    }

                                    tmp += values[i];
                                       break;
                                default:
                                    // '?' ends the condition only at depth 1 outside quotes and
                                    // regex literals, so a '?' in a nested group, in a string or
                                    // in a pattern such as /a?/ is kept as text.
                                    if (values[i] == '?' && parenthesiscount == 1 && quotecount == 0 && regexdeclarationcount == 0)
                                    {
                                        part = 2;
                                        dictionary.Add("condition", tmp.Trim());
                                        tmp = string.Empty;
                                    }
                                    else
                                        tmp += values[i];
                                    break;
                            }
                            break;
                        // Same bookkeeping as part 1. Here a ':' at depth 1, outside quotes and
                        // regex literals, ends the true value, so a ':' inside a nested
                        // parenthesised ternary or inside a string stays in the text.
                        case 2:

                            switch (values[i])
                            {
                                case '(':
                                    parenthesiscount++;
                                    if (parenthesiscount > 1)
                                        tmp += values[i];
                                    break;
                                case ')':
                                    parenthesiscount--;
                                    tmp += values[i];
                                    break;
                                case '"':
                                    if (quotecount == 1)
                                        quotecount--;
                                    else
                                        quotecount++;
                                    tmp += values[i];
                                    break;
                                case '/':
                                    if (regexdeclarationcount == 1)
                                    {
                                        if (values[i + 1] == ' ' && values[i + 2] == '?')
                                            regexdeclarationcount = 0;
                                    }
                                    else if (regexdeclarationcount == 0 && values[i - 1] == ' ' && values[i - 2] == '~')
                                    {
                                        regexdeclarationcount = 1;
                                    }

                                    tmp += values[i];
                                    break;
                                default:
                                    if (values[i] == ':' && parenthesiscount == 1 && quotecount == 0 && regexdeclarationcount == 0)
                                    {
                                        part = 3;
                                        dictionary.Add("truevalue", tmp.Trim());
                                        tmp = string.Empty;
                                    }
                                    else
                                        tmp += values[i];
                                    break;
                            }
                            break;
                        case 3:
                            switch (values[i])
                            {
                                case '(' :
                                    parenthesiscount++;
                                    if (parenthesiscount > 1)
                                        tmp += values[i];
                                    break;
                                case ')' :
                                    // The ')' that brings the depth back to 0 closes the ternary.
                                    // It is not copied, and the false value ends there.
                                    parenthesiscount--;
                                    if (parenthesiscount == 0 && quotecount == 0 && regexdeclarationcount == 0)
                                    {
                                        part = 4;
                                        dictionary.Add("falsevalue", tmp.Trim());
                                        tmp = string.Empty;
                                    }
                                    else
                                        tmp += values[i];
                                    break;
                                case '"':
                                    if (quotecount == 1)
                                        quotecount--;
                                    else
                                        quotecount++;
                                    tmp += values[i];
                                    break;
                                case '/':
                                    if (regexdeclarationcount == 1)
                                    {
                                        if (values[i + 1] == ' ' && values[i + 2] == '?')
                                            regexdeclarationcount = 0;
                                    }
                                    else if (regexdeclarationcount == 0 && values[i - 1] == ' ' && values[i - 2] == '~')
                                    {
                                        regexdeclarationcount = 1;
                                    }

                                    tmp += values[i];
                                    break;
                                default:
                                    // A character met at depth 0 in part 3 also ends the false
                                    // value. That character is copied neither into the false value
                                    // nor into the extra text.
                                    if (parenthesiscount == 0 && quotecount == 0 && regexdeclarationcount == 0)
                                    {
                                        part = 4;
                                        dictionary.Add("falsevalue", tmp.Trim());
                                        tmp = string.Empty;
                                    }
                                    else
                                        tmp += values[i];
                                    break;
                            }
                            break;
                        // Everything after the ternary is collected unchanged.
                        case 4:
                            tmp += values[i];
                            break;
                    }
                }
                // extra keeps its original spacing and is added only when it holds more than
                // whitespace. Text left in an unfinished part is also reported under this key; for
                // example, a line with no '=' comes back whole as extra.
                if (tmp.Trim().Length > 0)
                    dictionary.Add("extra", tmp);
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.ParseTernary");
                NotificationUtility.NotifyException(ex, "BlockConverter.ParseTernary");
                
                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.ParseTernary()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.ParseTernary()");
            return dictionary;
        }

        /// <summary>
        /// Builds a new list from the trimmed lines and assigns it to lines, so the caller's
        /// reference ends up on the new list. An 'end' or 'else' line that carries a '&lt;&lt;' is
        /// split into separate lines. A parenthesised expression that starts on a line ending in
        /// '&lt;&lt;' is joined with the following lines into one space-separated line. Other lines
        /// pass through trimmed.
        /// </summary>
        private static void CleanConcatenationLineSpecialStatments(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.CleanConcatenationLineSpecialStatments()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.CleanConcatenationLineSpecialStatments()");
            // rgx matches a line that begins with 'end' or 'else' and contains '<<'. rgx1 matches
            // 'else' followed later by 'end'. rgx2 matches a line that ends with '<<'.
            Regex rgx = new Regex("^\\s*(end\\s*|else.*)<<.*$");
            Regex rgx1 = new Regex("else(.+)end(.+)");
            Regex rgx2 = new Regex("^.+<<\\s*$");
            var hasParentheses = false;
            var tempString = string.Empty;
            LinkedList<string> result = new LinkedList<string>();
            foreach (string s in lines)
            {
                string line = s.Trim();
                if (rgx.Match(line).Success)
                {
                    // The line is split at its first '<<'. left keeps any trailing space and right
                    // loses the '<<' itself, so 'end << total' yields 'end ' and ' total'.
                    int ind = line.IndexOf("<<", StringComparison.Ordinal);
                    string left = line.Remove(ind);
                    string right = line.Substring(ind);
                    // An 'else ... end' left part is split again at its first 'end', so 'else x
                    // end << y' yields 'else x ', 'end ' and ' y'. The first 'end' is taken even
                    // when it lies inside the else text.
                    if (rgx1.Match(left).Success)
                    {
                        int ind1 = left.IndexOf("end", StringComparison.Ordinal);
                        result.AddLast(left.Remove(ind1));
                        result.AddLast(left.Substring(ind1));
                    }
                    else
                        result.AddLast(left);
                    result.AddLast(right.Replace("<<", string.Empty));
                }
                else if ((OpenParenthesisLine(line) && rgx2.Match(line).Success) || (hasParentheses && !EndParenthesisLine(line)))
                {
                    tempString += line.StartsWith("#") ? string.Empty : " " + line;
                    hasParentheses = true;
                }
                else if (hasParentheses && EndParenthesisLine(line))
                {
                    tempString += line.StartsWith("#") ? string.Empty : " " + line;
                    result.AddLast(tempString);
                    tempString = string.Empty;
                    hasParentheses = false;
                }
                else
                    result.AddLast(line);
            }
            // Only the caller's reference is replaced; any other holder of the old list still sees
            // the original lines.
            lines = result;
            LoggerUtility.LogInfo("Ending BlockConverter.CleanConcatenationLineSpecialStatments()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.CleanConcatenationLineSpecialStatments()");
        }

        /// <summary>
        /// Rewrites lines of the form 'x = y if (![a,b]...' so that the bracketed index reads from
        /// y. For example, '  code = value if (![0,2] == "AB")' becomes '  code = value if
        /// (!value[0,2] == "AB")'. Leading indentation is kept, spacing around '=' and 'if' becomes
        /// single spaces, and lines that do not match are copied unchanged. A null list throws from
        /// Any() and is reported and rethrown without reassigning lines.
        /// </summary>
        public static void RefactorImplicitSubstringConditional(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.RefactorImplicitSubstringConditional()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.RefactorImplicitSubstringConditional()");
            LinkedList<string> newLines = new LinkedList<string>();
            try
            {
                if (lines.Any())
                {
                    // Matches only when '(!' is immediately followed by '[digits,digits]'.
                    Regex rgx = new Regex("^(?<LeadingSpaces>\\s*)(?<AssignVariable>.*[^\\s])(\\s*=\\s*)(?<Variable>.*?[^\\s])(\\s*if\\s*)(\\(!)(?<SubStringCondition>\\[[0-9]+,[0-9]+\\].*)$");

                    foreach (string s in lines)
                    {
                        string line = s;
                        if (rgx.IsMatch(line))
                        {
                            line = rgx.Replace(line, "${LeadingSpaces}${AssignVariable} = ${Variable} if (!${Variable}${SubStringCondition}");
                        }
                        newLines.AddLast(line);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.RefactorImplicitSubstringConditional");
                NotificationUtility.NotifyException(ex, "BlockConverter.RefactorImplicitSubstringConditional");

                throw;
            }

            lines = newLines;
            LoggerUtility.LogInfo("Ending BlockConverter.RefactorImplicitSubstringConditional()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.RefactorImplicitSubstringConditional()");
        }

        /// <summary>
        /// True when the line has more '(' than ')', counted over the whole line, including any
        /// inside strings.
        /// </summary>
        private static bool OpenParenthesisLine(string line) => line.Count(x => x.Equals('(')) > line.Count(y => y.Equals(')'));

        /// <summary>
        /// True when a line that is not a '#' comment has more ')' than '('.
        /// </summary>
        private static bool EndParenthesisLine(string line)
        {
            return !line.Trim().StartsWith("#") && (line.Count(x => x.Equals('(')) < line.Count(x => x.Equals(')')));
        }

        /// <summary>
        /// True for blank lines, '#' comments and lines that start with a control keyword. The
        /// tests are plain prefix checks on the untrimmed line, so an indented line does not match
        /// while any word beginning with these letters does. 'elsif' needs its own test because it
        /// does not begin with 'else'.
        /// </summary>
        private static bool IsSpecialConcatLineConversion(string line) => string.IsNullOrWhiteSpace(line) || line.StartsWith("#") || line.StartsWith("if") || line.StartsWith("else") || line.StartsWith("elsif") || line.StartsWith("end") || line.StartsWith("case") || line.StartsWith("when");
        
        /// <summary>
        /// Puts '&lt;concatVariable&gt; += ' in front of the result part of a one-line branch, so
        /// the branch appends its value instead of producing it. Four forms are tried in turn, each
        /// on the line as already updated: 'if/elsif ... then result', 'if/elsif (cond) : result',
        /// 'else result' and 'when cond : result'. With concatVariable 'msg', 'else "B"' becomes
        /// 'else msg += "B"'. A bare 'else' has no result and is left as it is.
        /// </summary>
        private static string Convert_SpecialConcatLine(string line, string concatVariable)
        {
            Regex rgx = new Regex("^\\s*(els)?if\\s*(?<Condition>.*)\\s*then\\s*(?<Result>(\\s*[^\\s]\\s*)+)\\s*$");
            if (rgx.Match(line).Success)
            {
                string result = rgx.Match(line).Groups["Result"].Value;
                // The greedy condition makes the last 'then' the split point. string.Replace
                // rewrites every occurrence of the captured result text in the line, not only the
                // one after 'then'.
                line = line.Replace(result, $"{concatVariable} += {result}");
            }
            Regex rgx1 = new Regex("^\\s*(els)?if\\s*\\(\\s*(?<Condition>.*)\\s*\\)\\s*:\\s*(?<Result>(\\s*[^\\s]\\s*)+)\\s*$");
            if (rgx1.Match(line).Success)
            {
                string result1 = rgx1.Match(line).Groups["Result"].Value;
                line = line.Replace(result1, $"{concatVariable} += {result1}");
            }
            Regex rgx2 = new Regex("^\\s*else\\s*(?<Result>(\\s*[^\\s]\\s*)+)\\s*$");
            if (rgx2.Match(line).Success)
            {
                string result2 = rgx2.Match(line).Groups["Result"].Value;
                line = line.Replace(result2, $"{concatVariable} += {result2}");
            }
            // The balancing groups 'open' and '-open' allow only balanced parentheses in the
            // condition, and '(?(open)(?!))' fails the match if one is left open. Unlike the other
            // forms, the whole line is rebuilt, so leading indentation is dropped and the
            // condition is wrapped in parentheses.
            Regex rgx3 = new Regex("^(\\s*)(when)(\\s*)(?<Condition>(?:[^()]|(?<open>\\()|(?<-open>\\)))*(?(open)(?!)))(\\s*)(:)(\\s*)(?<Result>.*)(\\s*)$");
            if (rgx3.Match(line).Success)
            {
                string result3 = rgx3.Match(line).Groups["Result"].Value;
                string condition = rgx3.Match(line).Groups["Condition"].Value;
                line = line.Replace(line, $"when ({condition}) : {concatVariable} += {result3}");
            }
            return line;
        }

        /// <summary>
        /// Copies lines from the head of the list up to and including the first line whose trimmed
        /// text starts with 'end', or the whole list if there is none. count starts at 1 for the
        /// block that is already open, and only 'end' lines change it, so nested openers are not
        /// tracked. The input list is not changed, and an empty list gives an empty result.
        /// </summary>
        private static LinkedList<string> GetMessageBoxBlockCode(LinkedList<string> lines)
        {
            LinkedList<string> newLines = new LinkedList<string>();
            LoggerUtility.LogInfo("Starting BlockConverter.GetMessageBoxBlockCode()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GetMessageBoxBlockCode()");
            try
            {
                bool breakLoop = false;
                int count = 1;
                LinkedList<string>.Enumerator enumerator = lines.GetEnumerator();
                // MoveNext returns false after the last node (Current keeps the last item), and
                // the loop ends there. A null element inside the list also ends the loop early.
                enumerator.MoveNext();
                while (!breakLoop)
                {
                    var line = enumerator.Current;
                    if (line != null)
                    {
                        if (line.Trim().StartsWith("end"))
                        {
                            count--;
                        }
                        // The line is added before the depth test so that the closing 'end'
                        // belongs to the result.
                        newLines.AddLast(line);
                        if (count <= 0)
                        {
                            breakLoop = true;
                        }

                        if (!enumerator.MoveNext())
                        {
                            breakLoop = true;
                        }
                    }
                    else
                    {
                        breakLoop = true;
                    }
                }

                enumerator.Dispose();
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.GetMessageBoxBlockCode");
                NotificationUtility.NotifyException(ex, "BlockConverter.GetMessageBoxBlockCode");

                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.GetMessageBoxBlockCode()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GetMessageBoxBlockCode()");
            return newLines;
        }
        
        /// <summary>
        /// Returns parenthesisCount plus the number of '(' minus the number of ')' in replacedline,
        /// so a running depth can be carried from line to line. For example, CountParentheses(1,
        /// "f(a(b)") is 1 + 2 - 1 = 2. Characters inside strings are counted too.
        /// </summary>
        private static int CountParentheses(int parenthesisCount, string replacedline)
        {
            int tmpparenthesiscount = parenthesisCount;
            for (int i = 0; i < replacedline.Length; i++)
            {
                char x = replacedline[i];
                if (x == '(')
                    tmpparenthesiscount++;
                else if (x == ')')
                    tmpparenthesiscount--;
            }
            return tmpparenthesiscount;
        }
        
        /// <summary>
        /// Same walk as GetMessageBoxBlockCode, except that trimmed lines starting with 'if' or
        /// 'case' open a level, so the copy stops at the 'end' that closes the block already open
        /// at the start. Example: 'x', 'if a', 'y', 'end', 'end', 'z' gives depths 1, 2, 2, 1, 0
        /// and returns the first five lines. A first line that starts with 'if' or 'case' counts as
        /// a level of its own.
        /// </summary>
        private static LinkedList<string> GetTaxBlockCode(LinkedList<string> lines)
        {
            LinkedList<string> newLines = new LinkedList<string>();
            LoggerUtility.LogInfo("Starting BlockConverter.GetTaxBlockCode()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GetTaxBlockCode()");
            try
            {
                bool breakLoop = false;
                int count = 1;
                LinkedList<string>.Enumerator enumerator = lines.GetEnumerator();
                enumerator.MoveNext();
                while (!breakLoop)
                {
                    var line = enumerator.Current;
                    if (line != null)
                    {
                        // A trailing modifier such as 'x = 1 if y' does not start the line and
                        // opens no level.
                        if (line.Trim().StartsWith("if"))
                        {
                            count++;
                        }
                        if (line.Trim().StartsWith("case"))
                        {
                            count++;
                        }
                        if (line.Trim().StartsWith("end"))
                        {
                            count--;
                        }
                        newLines.AddLast(line);
                        if (count <= 0)
                        {
                            breakLoop = true;
                        }

                        if (!enumerator.MoveNext())
                        {
                            breakLoop = true;
                        }
                    }
                    else
                    {
                        breakLoop = true;
                    }
                }

                enumerator.Dispose();
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.GetTaxBlockCode");
                NotificationUtility.NotifyException(ex, "BlockConverter.GetTaxBlockCode");

                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.GetTaxBlockCode()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GetTaxBlockCode()");
            return newLines;
        }
        
        /// <summary>
        /// Same walk as GetTaxBlockCode, except that only 'case' lines open a level, so the 'end'
        /// of an 'if' block is counted as closing the block being copied.
        /// </summary>
        private static LinkedList<string> GetComputeMaxCreditCode(LinkedList<string> lines)
        {
            LinkedList<string> newLines = new LinkedList<string>();
            LoggerUtility.LogInfo("Starting BlockConverter.GetComputeMaxCreditCode()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GetComputeMaxCreditCode()");
            try
            {
                bool breakLoop = false;
                int count = 1;
                LinkedList<string>.Enumerator enumerator = lines.GetEnumerator();
                enumerator.MoveNext();
                while (!breakLoop)
                {
                    var line = enumerator.Current;
                    if (line != null)
                    {
                        if (line.Trim().StartsWith("case"))
                        {
                            count++;
                        }
                        if (line.Trim().StartsWith("end"))
                        {
                            count--;
                        }
                        newLines.AddLast(line);
                        if (count <= 0)
                        {
                            breakLoop = true;
                        }

                        if (!enumerator.MoveNext())
                        {
                            breakLoop = true;
                        }
                    }
                    else
                    {
                        breakLoop = true;
                    }
                }

                enumerator.Dispose();
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.GetComputeMaxCreditCode");
                NotificationUtility.NotifyException(ex, "BlockConverter.GetComputeMaxCreditCode");

                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.GetComputeMaxCreditCode()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GetComputeMaxCreditCode()");
            return newLines;
        }
        
        /// <summary>
        /// Follows the same rule as GetComputeMaxCreditCode: 'case' opens a level, 'end' closes
        /// one, and copying stops when the level, which starts at 1, reaches 0 or when the list
        /// ends.
        /// </summary>
        private static LinkedList<string> GetAvgRetailSalesRateCode(LinkedList<string> lines)
        {
            LinkedList<string> newLines = new LinkedList<string>();
            LoggerUtility.LogInfo("Starting BlockConverter.GetAvgRetailSalesRateCode()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GetAvgRetailSalesRateCode()");
            try
            {
                bool breakLoop = false;
                int count = 1;
                LinkedList<string>.Enumerator enumerator = lines.GetEnumerator();
                enumerator.MoveNext();
                while (!breakLoop)
                {
                    var line = enumerator.Current;
                    if (line != null)
                    {
                        if (line.Trim().StartsWith("case"))
                        {
                            count++;
                        }
                        if (line.Trim().StartsWith("end"))
                        {
                            count--;
                        }
                        newLines.AddLast(line);
                        if (count <= 0)
                        {
                            breakLoop = true;
                        }

                        if (!enumerator.MoveNext())
                        {
                            breakLoop = true;
                        }
                    }
                    else
                    {
                        breakLoop = true;
                    }
                }

                enumerator.Dispose();
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.GetAvgRetailSalesRateCode");
                NotificationUtility.NotifyException(ex, "BlockConverter.GetAvgRetailSalesRateCode");

                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.GetAvgRetailSalesRateCode()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GetAvgRetailSalesRateCode()");
            return newLines;
        }
        
        /// <summary>
        /// Strips a trailing concatenation of a quoted backslash-r, as in 'msg = a + "\r"'. It cuts
        /// from the last '+ ' before that quoted text, so the text before it keeps its trailing
        /// space and the line becomes 'msg = a '. Lines without that ending are returned unchanged.
        /// </summary>
        private static string CleanRegexLineWithEndingConcatenation(string line)
        {
            Regex rgx = new Regex(".*(\\s*\\+\\s\"\\\\r\"\\s*)$");
            if (rgx.Match(line).Success)
            {
                return line.Remove(line.LastIndexOf("+ \"\\r\"", StringComparison.Ordinal));
            }
            return line;
        }

        /// <summary>
        /// Changes only lines that start as 'name = (' and whose trimmed text ends with ')'. For
        /// those, the net count of '(' minus ')' over the whole line is brought back to zero, so
        /// lines with other shapes come back exactly as given.
        /// </summary>
        private static string BalanceBrackets(string line)
        {
            string uptatedline = line;
            LoggerUtility.LogInfo("Starting BlockConverter.BalanceBrackets()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.BalanceBrackets()");
            try
            {
                // Whitespace is required before the '=', and the '(' must follow it with nothing
                // but spaces between; 'x=(' and 'x = y + (' do not match.
                Regex rgx = new Regex("^(\\s*)(.*?\\s)(\\s*)(=)(\\s*)(\\()");
                if (rgx.Match(uptatedline).Success)
                {
                    if (uptatedline.Trim().EndsWith(")"))
                    {
                        int parenthesisCount = 0;
                        for (int i = 0; i < uptatedline.Length; i++)
                        {
                            char x = uptatedline[i];
                            if (x == '(')
                                parenthesisCount++;
                            else if (x == ')')
                                parenthesisCount--;
                        }
                        // Each surplus '(' adds a ')' to the trimmed line: 'x = ((a + b) * c)'
                        // becomes 'x = ((a + b) * c))'. Trimming drops indentation in this branch
                        // only.
                        for (; parenthesisCount > 0; parenthesisCount--)
                            uptatedline = uptatedline.Trim() + ")";
                        // Each surplus ')' inserts a '(' in front of the first '(': 'x = ((a + b)
                        // * c))' becomes 'x = (((a + b) * c))'.
                        for (; parenthesisCount < 0; parenthesisCount++)
                        {
                            int ind = uptatedline.IndexOf("(", StringComparison.Ordinal);
                            string left = uptatedline.Substring(0, ind);
                            string right = uptatedline.Substring(ind);
                            uptatedline = left + "(" + right;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.BalanceBrackets");
                NotificationUtility.NotifyException(ex, "BlockConverter.BalanceBrackets");

                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.BalanceBrackets()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.BalanceBrackets()");
            return uptatedline;
        }
                
        /// <summary>
        /// When the first line ends with '(case', the inline case expression becomes a separate
        /// block running from 'case' to 'end', and the first line uses 'tmp' in its place. Lines
        /// are consumed from the front: 'when ' and 'else ' lines join the block with a leading
        /// tab, other lines are discarded, and the 'end)' line closes the case. Example: 'total =
        /// sum(case', 'when 1 then 2', 'else 3', 'end) + 1' yields a four-line block and the first
        /// line 'total = sum (tmp + 1)'.
        /// </summary>
        private static LinkedList<string> GetCaseBlockFromDoLoop(LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting BlockConverter.GetCaseBlockFromDoLoop()");
            NotificationUtility.NotifyInfo("Starting BlockConverter.GetCaseBlockFromDoLoop()");
            LinkedList<string> caseBlock = new LinkedList<string>();
            try
            {
                if (lines != null && lines.Any())
                {
                    string openingLine = lines.First.Value;
                    if (openingLine.Trim().EndsWith("(case"))
                    {
                        // '(case' is five characters long. The trimmed line loses them along with
                        // its indentation, and ' (tmp' takes their place.
                        openingLine = openingLine.Trim().Substring(0, openingLine.Trim().Length - 5) + " (tmp";
                        lines.RemoveFirst();
                        caseBlock.AddLast("case");
                        bool breakloop = false;
                        while (!breakloop)
                        {
                            // Lines are taken from the front until one starts with 'end)'. If the
                            // list runs out first, lines.First becomes null and the access throws,
                            // which is reported and rethrown.
                            string caseLine = lines.First.Value;
                            if (caseLine.Trim().StartsWith("when ") || caseLine.Trim().StartsWith("else "))
                            {
                                caseBlock.AddLast("\t" + caseLine);
                            }
                            else if (caseLine.Trim().StartsWith("end)"))
                            {
                                // Substring(4) drops 'end)'. The remainder is appended to the
                                // opening line, followed by a ')' that takes the place of the
                                // removed one.
                                caseLine = caseLine.Trim().Substring(4);
                                openingLine = openingLine + caseLine + ")";
                                breakloop = true;
                            }
                            lines.RemoveFirst();
                        }
                        caseBlock.AddLast("end");
                        lines.AddFirst(openingLine);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, "BlockConverter.GetCaseBlockFromDoLoop");
                NotificationUtility.NotifyException(ex, "BlockConverter.GetCaseBlockFromDoLoop");

                throw;
            }
            LoggerUtility.LogInfo("Ending BlockConverter.GetCaseBlockFromDoLoop()");
            NotificationUtility.NotifyInfo("Ending BlockConverter.GetCaseBlockFromDoLoop()");
            return caseBlock;
        }

        /// <summary>
        /// Check if the each block contains any of the lists which must be missed.
        /// </summary>
        private static bool Check_EachLoopMustIgnorePattern(string enumerator, string content)
        {
            // The names are matched anywhere in enumerator, so a longer name that contains one of
            // them also matches. The second test looks for 'eval(' preceded by whitespace anywhere
            // in content, and either hit makes the result true.
            Regex rgx = new Regex("(chk_list|format_list|no_amp_list|calc_list|dollars_cents_list|zero_list|blue_list|no_zeroes|round_list|sched11_code_array|sched12_code_array|cd_list|df_list|blue_list_dollars|blue_list_apport)");
            Regex rgx1 = new Regex("\\seval\\(");
            return rgx.Match(enumerator).Success || rgx1.Match(content).Success;
        }

    }
}
