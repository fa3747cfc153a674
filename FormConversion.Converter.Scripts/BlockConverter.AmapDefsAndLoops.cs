/*
 * Rewrites lines of Ruby-style script source into JavaScript text in one of two ways: it
 * recognises a whole function definition at the head of the input list and swaps it for a prepared
 * block from StaticCode, or it rewrites one-line idioms. The Check_ methods that take lines and
 * outLines decide on lines.First alone. When it matches, they remove the consumed lines from the
 * front of lines, append output to outLines and return true. When nothing matches, they leave both
 * lists as they were and return false, so a caller can try them one after another on the same
 * list. The ref methods instead rebuild every line into a new list and assign it back to the
 * caller's variable. Each method logs and notifies its start and end, and any exception inside its
 * try block is logged, notified and rethrown unchanged.
 */
namespace FormConversion.Converter.Scripts
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using FormConversion.Shared;
    using FormConversion.Shared.Contracts;
    using FormConversion.Shared.ScriptConverter;

    /// <summary>
    /// The block converter.
    /// </summary>
    public static partial class BlockConverter
    {
        /// <summary>
        /// The check def amap 6 block.
        /// </summary>
        /// <param name="lines">
        /// The lines.
        /// </param>
        /// <param name="outLines">
        /// The out lines.
        /// </param>
        /// <returns>
        /// A <see cref="bool"/>.
        /// </returns>
        public static bool Check_DefAmap6Block(LinkedList<string> lines, LinkedList<string> outLines)
        {
            // status stays false unless the first line is recognised and its replacement block has
            // been written, so a false return means neither list was changed.
            var status = false;
            // Start and end markers go both to the log and to the notification channel; every
            // method in this class repeats this pattern.
            LoggerUtility.LogInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_DefAmap6Block) + "()");
            NotificationUtility.NotifyInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_DefAmap6Block) + "()");

            try
            {
                // The null-conditional turns a null list into a comparison with null, which is
                // false, so null and empty input both return false without touching outLines.
                if (lines?.Count > 0)
                {
                    // Only the head of the list is examined, so a matching def line further down
                    // is not found by this call.
                    var firstLine = lines.First.Value;

                    // Check for first keyword
                    if (firstLine.Trim().Length > 0 && firstLine.Contains("def amap_6(a)"))
                    {
                        // Get amap block code
                        var amapBlockLines = GetAmapBlockCode(lines);

                        // Remove all lines returned
                        for (var i = 0; i < amapBlockLines.Count; i++)
                        {
                            // The number of lines dropped from the front is the count returned by
                            // GetAmapBlockCode; if that count exceeds what is left, RemoveFirst
                            // throws InvalidOperationException, which the catch logs and rethrows.
                            lines.RemoveFirst();
                        }

                        // Get the block version, default version if not identified
                        var blockVersion = GetAmap6BlockVersion(amapBlockLines);

                        // Only the DigitsMustReturnZero version selects a different static block;
                        // any other result from GetAmap6BlockVersion falls back to
                        // Amap6BlockDefault.
                        string[] classLines;
                        if (blockVersion == Amap6BlockVersions.DigitsMustReturnZero)
                        {
                            classLines = StaticCode.Amap6BlockDigitsMustReturnZero.Split('\n');
                        }
                        else
                        {
                            // Add code to define the JS function or class
                            classLines = StaticCode.Amap6BlockDefault.Split('\n');
                        }

                        // Splitting on '\n' and adding "\n" back gives one outLines entry per
                        // static line; a trailing newline in the static text yields a final empty
                        // piece and therefore an extra "\n" entry, and any '\r' stays at the end
                        // of its piece.
                        foreach (var classLine in classLines)
                        {
                            outLines.AddLast(classLine + "\n");    
                        }

                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(BlockConverter) + '.' + nameof(Check_DefAmap6Block));
                NotificationUtility.NotifyException(ex, nameof(BlockConverter) + '.' + nameof(Check_DefAmap6Block));
                // A bare throw rethrows the same exception with its stack trace, after logging and
                // notification; the status and end logging below are then skipped.
                throw;
            }

            // The debug status line is written only on the normal path.
            LoggerUtility.LogDebug("Status : {0}", status);
            NotificationUtility.NotifyDebug("Status : {0}", status);
            LoggerUtility.LogInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_DefAmap6Block) + "()");
            NotificationUtility.NotifyInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_DefAmap6Block) + "()");
            return status;
        }

        /// <summary>
        /// The check def amap 8 block.
        /// </summary>
        /// <param name="lines">
        /// The lines.
        /// </param>
        /// <param name="outLines">
        /// The out lines.
        /// </param>
        /// <returns>
        /// A <see cref="bool"/>.
        /// </returns>
        public static bool Check_DefAmap8Block(LinkedList<string> lines, LinkedList<string> outLines)
        {
            var status = false;
            LoggerUtility.LogInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_DefAmap8Block) + "()");
            NotificationUtility.NotifyInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_DefAmap8Block) + "()");

            try
            {
                if (lines?.Count > 0)
                {
                    // Same shape as the amap_6 handler, but with a single static block and no
                    // version detection; the match is a plain substring test, so the text may
                    // appear anywhere in the first line, even after other text.
                    var firstLine = lines.First.Value;

                    // Check for first keyword
                    if (firstLine.Trim().Length > 0 && firstLine.Contains("def amap_8(a)"))
                    {
                        // Get amap block code
                        var amapBlockLines = GetAmapBlockCode(lines);

                        // Remove all lines returned
                        for (var i = 0; i < amapBlockLines.Count; i++)
                        {
                            // As in the amap_6 handler, the number of lines removed is the count
                            // GetAmapBlockCode returned.
                            lines.RemoveFirst();
                        }

                        foreach (var classLine in StaticCode.Amap8BlockDefault.Split('\n'))
                        {
                            outLines.AddLast(classLine + "\n");
                        }

                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(BlockConverter) + '.' + nameof(Check_DefAmap8Block));
                NotificationUtility.NotifyException(ex, nameof(BlockConverter) + '.' + nameof(Check_DefAmap8Block));
                throw;
            }

            LoggerUtility.LogDebug("Status : {0}", status);
            NotificationUtility.NotifyDebug("Status : {0}", status);
            LoggerUtility.LogInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_DefAmap8Block) + "()");
            NotificationUtility.NotifyInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_DefAmap8Block) + "()");
            return status;
        }

        /// <summary>
        /// The check def amap 9 block.
        /// </summary>
        /// <param name="lines">
        /// The lines.
        /// </param>
        /// <param name="outLines">
        /// The out lines.
        /// </param>
        /// <returns>
        /// A <see cref="bool"/>.
        /// </returns>
        public static bool Check_DefAmap9Block(LinkedList<string> lines, LinkedList<string> outLines)
        {
            var status = false;
            LoggerUtility.LogInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_DefAmap9Block) + "()");
            NotificationUtility.NotifyInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_DefAmap9Block) + "()");

            try
            {
                if (lines?.Count > 0)
                {
                    // Unlike the amap_6 and amap_8 handlers, the definition is matched by a regex
                    // anchored at line start: optional whitespace, def, at least one whitespace
                    // character, then amap_9(a). Text after that is allowed, so '  def   amap_9(a)
                    // # x' matches while '# def amap_9(a)' does not.
                    var firstLine = lines.First.Value;

                    // Check for first keyword
                    if (firstLine.Trim().Length > 0 && new Regex(@"^(\s*)(def)(\s+)(amap_9\(a\))").IsMatch(firstLine))
                    {
                        // Get amap block code
                        var amapBlockLines = GetAmapBlockCode(lines);

                        // Remove all lines returned
                        for (var i = 0; i < amapBlockLines.Count; i++)
                        {
                            lines.RemoveFirst();
                        }

                        foreach (var classLine in StaticCode.Amap9BlockDefault.Split('\n'))
                        {
                            outLines.AddLast(classLine + "\n");
                        }

                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(BlockConverter) + '.' + nameof(Check_DefAmap9Block));
                NotificationUtility.NotifyException(ex, nameof(BlockConverter) + '.' + nameof(Check_DefAmap9Block));
                throw;
            }

            // This handler writes no debug status line before returning.
            LoggerUtility.LogInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_DefAmap9Block) + "()");
            NotificationUtility.NotifyInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_DefAmap9Block) + "()");
            return status;
        }

        /// <summary>
        /// The check def delaware amap.
        /// </summary>
        /// <param name="lines">
        /// The lines.
        /// </param>
        /// <param name="outLines">
        /// The out lines.
        /// </param>
        /// <returns>
        /// A <see cref="bool"/>.
        /// </returns>
        public static bool Check_DefDelawareAmap(LinkedList<string> lines, LinkedList<string> outLines)
        {
            var status = false;
            LoggerUtility.LogInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_DefDelawareAmap) + "()");
            NotificationUtility.NotifyInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_DefDelawareAmap) + "()");

            try
            {
                // A plain substring test: any first line containing this text is taken as the
                // definition, wherever it appears in the line.
                const string FirstWord = "def delaware_amap(";

                if (lines != null && lines.Any())
                {
                    var firstLine = lines.First.Value;

                    // Check for first keyword
                    if (firstLine.Contains(FirstWord))
                    {
                        // Write def note
                        foreach (var classLine in StaticCode.DelawareAmapDef.Split('\n'))
                        {
                            // The replacement definition is written before the source block is
                            // consumed, so if consumption later throws, outLines already holds it.
                            outLines.AddLast(classLine + "\n");
                        }

                        // The counter starts at 1 for the def line itself. It rises for each line
                        // opening an if or case and falls for each end, and the block is over when
                        // it reaches 0.
                        var sameClosingLineCounter = 1; // To counter same closing brackets
                        var foundMatch = false;

                        // Remove the first line
                        lines.RemoveFirst();

                        // Once the def line is removed, lines.First is null if nothing follows,
                        // and reading Value throws NullReferenceException, which is logged and
                        // rethrown; at least one line must follow the def.
                        firstLine = lines.First.Value;

                        while (!foundMatch)
                        {
                            // The tests are prefix tests on the trimmed line. Any line starting
                            // with the letters if or case raises the depth, and any line starting
                            // with end lowers it; other openers such as while or do are not
                            // counted.
                            if (firstLine.Trim().StartsWith("if") || firstLine.Trim().StartsWith("case"))
                            {
                                sameClosingLineCounter++;
                            }
                            else if (firstLine.Trim().StartsWith("end"))
                            {
                                sameClosingLineCounter--;
                            }

                            // Remove the first line
                            lines.RemoveFirst();

                            // The next line is read before the depth check, so a line must also
                            // exist after the closing end. Trace: def, '  if a', '  end', 'end',
                            // 'x' moves the counter 1, 2, 1, 0, removes the four block lines and
                            // leaves 'x' first.
                            firstLine = lines.First.Value;

                            // The loop can only end here or through an exception, so a normal
                            // return after a matched definition is always true.
                            if (sameClosingLineCounter <= 0)
                            {
                                foundMatch = true;
                                status = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(BlockConverter) + '.' + nameof(Check_DefDelawareAmap));
                NotificationUtility.NotifyException(ex, nameof(BlockConverter) + '.' + nameof(Check_DefDelawareAmap));
                throw;
            }

            LoggerUtility.LogInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_DefDelawareAmap) + "()");
            NotificationUtility.NotifyInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_DefDelawareAmap) + "()");
            return status;
        }

        /// <summary>
        /// The check def delaware cd.
        /// </summary>
        /// <param name="lines">
        /// The lines.
        /// </param>
        /// <param name="outLines">
        /// The out lines.
        /// </param>
        /// <returns>
        /// A <see cref="bool"/>.
        /// </returns>
        public static bool Check_DefDelawareCd(LinkedList<string> lines, LinkedList<string> outLines)
        {
            var status = false;
            LoggerUtility.LogInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_DefDelawareCd) + "()");
            NotificationUtility.NotifyInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_DefDelawareCd) + "()");

            try
            {
                // As in the amap handler, this is a substring test on the first line only.
                const string FirstWord = "def delaware_cd(";

                if (lines != null && lines.Any())
                {
                    var firstLine = lines.First.Value;

                    // Check for first keyword
                    if (firstLine.Contains(FirstWord))
                    {
                        // Write def note
                        foreach (var line in StaticCode.DelawareCdDef.Split('\n'))
                        {
                            // Like the other block writers, this one appends the static lines
                            // with a "\n" added to each.
                            outLines.AddLast(line + "\n");
                        }

                        // No depth is tracked. The block is taken to run from the def line through
                        // the second line whose trimmed text contains end anywhere as a substring.
                        var foundMatch = false;

                        // Remove the first line
                        lines.RemoveFirst();

                        firstLine = lines.First.Value;

                        while (!foundMatch)
                        {
                            // Lines before the first end-containing line are discarded one at a
                            // time by the unconditional removal at the bottom of the loop.
                            if (firstLine.Trim().Contains("end"))
                            {
                                // The first end line is dropped here, then each following line
                                // until one containing end is found. That second end line is left
                                // as First and removed by the RemoveFirst below the if.
                                lines.RemoveFirst();
                                firstLine = lines.First.Value;

                                while (!firstLine.Trim().Contains("end"))
                                {
                                    lines.RemoveFirst();
                                    firstLine = lines.First.Value;
                                }

                                // Trace: def, '  x = 1', '  end', 'end', 'rest' removes all four
                                // block lines and leaves 'rest' first; because matching is by
                                // substring, a line holding a word such as sender also counts as
                                // an end line.
                                foundMatch = true;
                                status = true;
                            }

                            // Remove the first line
                            lines.RemoveFirst();

                            // Running out of lines at any Value read throws
                            // NullReferenceException, so a line must follow the block's last end
                            // line.
                            firstLine = lines.First.Value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(BlockConverter) + '.' + nameof(Check_DefDelawareCd));
                NotificationUtility.NotifyException(ex, nameof(BlockConverter) + '.' + nameof(Check_DefDelawareCd));
                throw;
            }

            LoggerUtility.LogInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_DefDelawareCd) + "()");
            NotificationUtility.NotifyInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_DefDelawareCd) + "()");
            return status;
        }

        /// <summary>
        /// The check print spacing.
        /// </summary>
        /// <param name="lines">
        /// The lines.
        /// </param>
        public static void Check_PrintSpacing(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_PrintSpacing) + "()");
            NotificationUtility.NotifyInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_PrintSpacing) + "()");

            try
            {
                // Every occurrence of print' in a line becomes print '. The test is a substring
                // test, so it also applies inside strings and to any name ending in print; for
                // example, sprint'a' becomes sprint 'a'.
                const string PrintWithoutSpace = "print'";
                const string PrintWithSpace = "print '";

                // A null list is left as is. Otherwise a new list is built and assigned through
                // ref, so the caller's variable points to the new list while any other reference
                // to the old list still sees the old lines.
                if (lines != null)
                {
                    var codeLines = new LinkedList<string>();
                    foreach (var codeLine in lines)
                    {
                        var codeLineText = codeLine;

                        // Check needed "print'"
                        if (codeLine.Contains(PrintWithoutSpace) && !codeLine.Trim().StartsWith("#"))
                        {
                            codeLineText = codeLine.Replace(PrintWithoutSpace, PrintWithSpace);
                        }

                        codeLines.AddLast(codeLineText);
                    }

                    lines = codeLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(BlockConverter) + '.' + nameof(Check_PrintSpacing));
                NotificationUtility.NotifyException(ex, nameof(BlockConverter) + '.' + nameof(Check_PrintSpacing));
                throw;
            }

            LoggerUtility.LogInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_PrintSpacing) + "()");
            NotificationUtility.NotifyInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_PrintSpacing) + "()");
        }

        /// <summary>
        /// The check ceil line.
        /// </summary>
        /// <param name="lines">
        /// The lines.
        /// </param>
        public static void Check_CeilLine(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_CeilLine) + "()");
            NotificationUtility.NotifyInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_CeilLine) + "()");

            try
            {
                if (lines != null)
                {
                    const string CeilCall = ".ceil";

                    var codeLines = new LinkedList<string>();
                    foreach (var codeLine in lines)
                    {
                        // Example: 'y = x.ceil + 1' becomes 'y = x.ceil() + 1', and 'x.ceil.to_s'
                        // becomes 'x.ceil().to_s'. 'x.ceil()' and 'x.ceiling' stay as they are
                        // because the lookahead rejects a following word character or '('.
                        var codeLineText = codeLine;

                        // Check for case where usage of ceil shows as `.ceil`
                        if (codeLine.Contains(CeilCall))
                        {
                            // Each ".ceil" that is not already called and is not part of a longer
                            // name gets "()" appended, also inside strings or comments.
                            codeLineText = Regex.Replace(codeLine, Regex.Escape(CeilCall) + @"(?![\w(])", ".ceil()");
                        }

                        codeLines.AddLast(codeLineText);
                    }

                    // As in Check_PrintSpacing, the rebuilt list reaches the caller only through
                    // the ref parameter.
                    lines = codeLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(BlockConverter) + '.' + nameof(Check_CeilLine));
                NotificationUtility.NotifyException(ex, nameof(BlockConverter) + '.' + nameof(Check_CeilLine));
                throw;
            }

            LoggerUtility.LogInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_CeilLine) + "()");
            NotificationUtility.NotifyInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_CeilLine) + "()");
        }

        /// <summary>
        /// The check embedded comments.
        /// </summary>
        /// <param name="lines">
        /// The lines.
        /// </param>
        public static void Check_EmbeddedComments(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_EmbeddedComments) + "()");
            NotificationUtility.NotifyInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_EmbeddedComments) + "()");

            try
            {
                if (lines != null)
                {
                    // A line with a # that does not begin, after trimming, with # may be split
                    // into two entries: the comment text first, then the code before it, so the
                    // comment ends up on its own line just above the statement. Full-line comments
                    // and lines without # pass through unchanged.
                    var codeLines = new LinkedList<string>();

                    foreach (var codeLine in lines)
                    {
                        var codeLineText = codeLine;

                        // Look for Comments on the same line
                        if (codeLine.Contains("#") && !codeLine.Trim().StartsWith("#"))
                        {
                            // Only the first # is located. Its index is also the length of the
                            // code part kept when the fallback scan splits the line.
                            var contentBeforeHashLength = codeLineText.IndexOf("#", StringComparison.Ordinal);
                            if (contentBeforeHashLength > 0)
                            {
                                // We need to consider only cases where the comment definition is next to the code and add the comment below the code
                                var regex = new Regex(@"^(?<Statement>.*?(?=#))(?<AComment>#[a-zA-Z ]*)(\s*)$");
                                var cMatch = regex.Match(codeLine);

                                if (cMatch.Success)
                                {
                                    // Extract expression
                                    var value = regex.Replace(codeLine, @"${Statement}");

                                    // Extract comment
                                    var valueComment = regex.Replace(codeLine, @"${AComment}");

                                    // Add comment and code line back to code lines
                                    codeLines.AddLast(valueComment);
                                    // The statement is appended at the bottom of the loop, after
                                    // the comment already added here, so the comment comes first
                                    // in the output.
                                    codeLineText = value;    
                                }
                                else
                                {
                                    // If this is a `String` or within a `RegEx` then we should not need to trim space at the end of each line
                                    var slashOpen = false;
                                    var doubleQuoteOpen = false;
                                    var singleQuoteOpen = false;
                                    // This fallback handles comments containing other characters.
                                    // Characters from the # back to the start of the line are
                                    // scanned, and each quote or unescaped slash toggles its flag;
                                    // an odd count of any kind means the # is treated as lying
                                    // inside a string or regex literal, and the line is kept
                                    // whole.
                                    for (var k = contentBeforeHashLength; k >= 0; k--)
                                    {
                                        if (codeLine[k] == '"')
                                        {
                                            doubleQuoteOpen = !doubleQuoteOpen;
                                        }

                                        if (codeLine[k] == '\'')
                                        {
                                            singleQuoteOpen = !singleQuoteOpen;
                                        }

                                        // A slash counts only when no backslash precedes it; k ==
                                        // 0 is tested first so that index -1 is never read.
                                        if (codeLine[k] == '/' && (k == 0 || codeLine[k - 1] != '\\'))
                                        {
                                            slashOpen = !slashOpen;
                                        }
                                    }

                                    // Example: 'x = 2 # n=1' fails the fast path because of '='
                                    // and '1', has no quotes before the #, and is split into '#
                                    // n=1' followed by 'x = 2 '. By contrast, 's = "a#b"' has one
                                    // double quote before the # and stays whole.
                                    if (!singleQuoteOpen && !doubleQuoteOpen && !slashOpen)
                                    {
                                        // Extract comment
                                        var comment = codeLine.Substring(contentBeforeHashLength);

                                        // Add comment and code line back to code lines
                                        codeLines.AddLast(comment);

                                        // Trim code
                                        codeLineText = codeLine.Substring(0, contentBeforeHashLength);
                                    }
                                }
                            }
                        }

                        // Add code line back to code lines
                        codeLines.AddLast(codeLineText);
                    }

                    lines = codeLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(BlockConverter) + '.' + nameof(Check_EmbeddedComments));
                NotificationUtility.NotifyException(ex, nameof(BlockConverter) + '.' + nameof(Check_EmbeddedComments));
                throw;
            }

            LoggerUtility.LogInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_EmbeddedComments) + "()");
            NotificationUtility.NotifyInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_EmbeddedComments) + "()");
        }

        /// <summary>
        /// The check upto loop.
        /// </summary>
        /// <param name="lines">
        /// The lines.
        /// </param>
        /// <param name="outLines">
        /// The out lines.
        /// </param>
        /// <param name="variableNames">
        /// The variable names.
        /// </param>
        /// <returns>
        /// A <see cref="bool"/>.
        /// </returns>
        public static bool Check_UptoLoop(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames)
        {
            var status = false;
            LoggerUtility.LogInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_UptoLoop) + "()");
            NotificationUtility.NotifyInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_UptoLoop) + "()");

            try
            {
                if (lines != null && lines.Any())
                {
                    // Form 1 matches a loop header that ends the line, such as '1.upto(10) { |i|',
                    // with the body on later lines. The character between the digits and upto is
                    // matched by an unescaped dot, so any single character is accepted there.
                    var matchUpto1 = new Regex(@"^(\s)*((?<StartValue>[0-9]+).upto)(\s)*(\()(?<EndValue>.*)(\))(\s)*(\{)(\s*)(\|)(?<Indexer>.*)(\|)(\s)*$");

                    // Form 2 matches a one-line loop with body and closing brace, such as
                    // '0.upto(n-1) { |k| puts k }'; Statement is lazy and may be followed only by
                    // optional spaces, the last } and optional trailing whitespace.
                    var matchUpto2 = new Regex(@"^(\s*)((?<StartValue>[0-9]+).upto)(\s*)(\()(?<EndValue>.*)(\))(\s*)(\{)(\s*)(\|)(?<Indexer>.*)(\|)(\s*)(?<Statement>.*?)(\s*)(})(\s*)$");

                    var line = lines.First.Value;
                    // Form 1 is tried first. A form-2 line cannot match it, because form 1 allows
                    // only whitespace after the closing | while a form-2 line ends with }.
                    if (matchUpto1.Match(line).Success)
                    {
                        // Indexer is everything between the pipes, spaces included, so '| i |'
                        // yields ' i '.
                        var index = matchUpto1.Replace(line, "${Indexer}");
                        // A loop variable not yet known is registered in variableNames and
                        // declared by a var line placed before the loop, while a known name is
                        // reused without a second declaration; variableNames must not be null once
                        // a line matches.
                        if (!variableNames.Contains(index))
                        {
                            variableNames.Add(index, true, true);
                            outLines.AddLast($"var {index};\n");
                        }

                        // Example: '1.upto(10) { |i|' becomes 'var i;\n' (if i is new) followed by
                        // 'for (i = 1; i <= 10; i++) {'. The bound is inclusive, EndValue is
                        // copied verbatim so an expression like n-1 passes through, and no "\n" is
                        // appended here, unlike the form-2 header.
                        var newloopline = matchUpto1.Replace(line, @"for (${Indexer} = ${StartValue}; ${Indexer} <= ${EndValue}; ${Indexer}++) {");
                        outLines.AddLast(newloopline);
                        // Only the header line is consumed; the body lines and the closing brace
                        // stay in lines for later processing.
                        lines.RemoveFirst();

                        status = true;
                    }
                    else if (matchUpto2.Match(line).Success)
                    {
                        var index = matchUpto2.Replace(line, "${Indexer}");
                        if (!variableNames.Contains(index))
                        {
                            variableNames.Add(index, true, true);
                            outLines.AddLast($"var {index};\n");
                        }

                        // Replace upto with for loop 1 of 2
                        var newLoopLine = matchUpto2.Replace(line, @"for (${Indexer} = ${StartValue}; ${Indexer} <= ${EndValue}; ${Indexer}++) {" + "\n");
                        // For '0.upto(n-1) { |k| puts k }' this appends 'for (k = 0; k <= n-1;
                        // k++) {\n'.
                        outLines.AddLast(newLoopLine);

                        // Remove from file
                        lines.RemoveFirst();

                        // Replace upto with for loop 2 of 2
                        newLoopLine = matchUpto2.Replace(line, @"   ${Statement}" + "\n");
                        // The body and a closing brace go back onto the front of lines instead of
                        // into outLines. '}\n' is added first so that the statement ends up ahead
                        // of it, giving '   puts k\n' then '}\n' for the caller's next passes to
                        // convert.
                        lines.AddFirst("}\n");

                        // Add replaced line to file
                        lines.AddFirst(newLoopLine);

                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(BlockConverter) + '.' + nameof(Check_UptoLoop));
                NotificationUtility.NotifyException(ex, nameof(BlockConverter) + '.' + nameof(Check_UptoLoop));
                throw;
            }

            LoggerUtility.LogInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_UptoLoop) + "()");
            NotificationUtility.NotifyInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_UptoLoop) + "()");
            return status;
        }

        /// <summary>
        /// The check range notation.
        /// </summary>
        /// <param name="lines">
        /// The lines.
        /// </param>
        public static void Check_RangeNotation(ref LinkedList<string> lines)
        {
            LoggerUtility.LogInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_RangeNotation) + "()");
            NotificationUtility.NotifyInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_RangeNotation) + "()");

            try
            {
                // PatternRead finds '(a..b) === subject' anywhere in a line. Each bound may be an
                // integer or decimal, optionally in single quotes, Dots is two or three dots, and
                // the subject is a name with optional dotted members whose call arguments may hold
                // nested parentheses. .NET balancing groups check the nesting: open is pushed on
                // '(' and popped on ')', and (?(open)(?!)) fails if any remain.
                const string PatternRead = @"(\()(?<StartValue>([0-9]+(\.[0-9]+)?|'[0-9]+(\.[0-9]+)?'))\s*(?<Dots>\.{2,3})\s*(?<EndValue>([0-9]+(\.[0-9]+)?|'[0-9]+(\.[0-9]+)?'))(\))(\s)*(?<Operator>===)(\s)*(?<Variable>[$a-zA-Z_0-9]+(\.[$a-zA-Z_0-9]+(\((?:[^()]|(?<open>\()|(?<-open>\)))*(?(open)(?!))\))*)*)";
                // PatternRead3 requires the whole line to be an assignment of an integer range,
                // e.g. 'r = 1..4'. No leading whitespace is allowed, so indented assignments are
                // not converted.
                const string PatternRead3 = @"^(?<AssignVariable>[a-zA-Z0-9_]+)(\s)*(=)(\s)*(?<StartValue>[0-9]+)\s*(?<Dots>\.{2,3})\s*(?<EndValue>[0-9]+)(\s)*$";
                // PatternRead4 finds '(a..b).include?(subject)' with unquoted numeric bounds and a
                // subject made of letters, digits, _, $ and dots.
                const string PatternRead4 = @"(\()(?<StartValue>[0-9]+(\.[0-9]+)?)\s*(?<Dots>\.{2,3})\s*(?<EndValue>[0-9]+(\.[0-9]+)?)(\))(\s)*(\.include\?)(\()(?<Variable>[$a-zA-Z_0-9.]+)(\))";

                if (lines != null)
                {
                    var codeLines = new LinkedList<string>();
                    foreach (var codeLine in lines)
                    {
                        var codeLineText = codeLine;

                        // Check for simple range notation looping <La>
                        var regex = new Regex(PatternRead);
                        // The three patterns are tried in order, and only the first that matches
                        // rewrites the line; lines matching none are copied unchanged.
                        var match = regex.Match(codeLine);
                        // Regex.Replace calls RangeMatch1Evaluator once for every match on the
                        // line, so several range tests in one condition are all rewritten.
                        if (match.Success)
                        {
                            // Replace and update
                            codeLineText = regex.Replace(codeLine, RangeMatch1Evaluator);
                        }
                        else
                        {
                            // Check for simple range notation assignment
                            var regex3 = new Regex(PatternRead3);
                            var match3 = regex3.Match(codeLine);

                            if (match3.Success)
                            {
                                // Declare integers
                                var start = int.Parse(regex3.Replace(codeLine, "${StartValue}"));
                                // int.Parse throws OverflowException for digits beyond the int
                                // range; the catch logs and rethrows it, so the whole pass fails
                                // instead of just that line being skipped.
                                var end = int.Parse(regex3.Replace(codeLine, "${EndValue}"));
                                var assignVariable = regex3.Replace(codeLine, "${AssignVariable}");

                                // Dots holds two or three characters, and with three dots the end
                                // value is excluded by lowering end by one. Example: 'r = 1..4'
                                // gives 'var r = [1, 2, 3, 4];' and 'r = 1...4' gives 'var r = [1,
                                // 2, 3];'.
                                if (regex3.Match(codeLine).Groups["Dots"].Value.Count() == 3)
                                {
                                    // Do not add end
                                    end--;
                                }

                                // Declare start of array
                                var arrayDeclaration = "var " + assignVariable + " = [";

                                // Every integer of the range is written out, so the array literal
                                // grows with the size of the range.
                                for (var i = start; i <= end; i++)
                                {
                                    arrayDeclaration += i < end ? i + ", " : i + "];";
                                }

                                // Save
                                codeLineText = arrayDeclaration;
                            }
                            else
                            {
                                // Check for simple range notation argument parameter
                                var regex4 = new Regex(PatternRead4);
                                // As with the first pattern, Regex.Replace calls
                                // RangeMatch3Evaluator once per match of the include? form on the
                                // line.
                                var match4 = regex4.Match(codeLine);

                                // if ((<La>..<Lb>).include?(<Variable>))
                                if (match4.Success)
                                {
                                    // Replace and update
                                    codeLineText = regex4.Replace(codeLine, RangeMatch3Evaluator);
                                }
                            }
                        }

                        codeLines.AddLast(codeLineText);
                    }

                    // The rebuilt list reaches the caller only through the ref parameter.
                    lines = codeLines;
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(BlockConverter) + '.' + nameof(Check_RangeNotation));
                NotificationUtility.NotifyException(ex, nameof(BlockConverter) + '.' + nameof(Check_RangeNotation));
                throw;
            }

            LoggerUtility.LogInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_RangeNotation) + "()");
            NotificationUtility.NotifyInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_RangeNotation) + "()");
        }

        /// <summary>
        /// The check def check date.
        /// </summary>
        /// <param name="lines">
        /// The lines.
        /// </param>
        /// <param name="outLines">
        /// The out lines.
        /// </param>
        /// <returns>
        /// A <see cref="bool"/>.
        /// </returns>
        public static bool Check_DefCheckDate(LinkedList<string> lines, LinkedList<string> outLines)
        {
            var status = false;
            LoggerUtility.LogInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_DefCheckDate) + "()");
            NotificationUtility.NotifyInfo("Starting " + nameof(BlockConverter) + '.' + nameof(Check_DefCheckDate) + "()");

            try
            {
                if (lines != null && lines.Any())
                {
                    // The def line must match as a whole: optional indentation, def, check_date,
                    // and one parameter made only of letters in parentheses, with nothing after
                    // it.
                    var regex = new Regex(@"^(\s)*(def)(\s)+(check_date)(\s)*(\()([a-zA-Z]+)(\))$");

                    var firstLine = lines.First.Value;

                    if (regex.Match(firstLine).Success)
                    {
                        // Find "return" word and remove lines from define to final return
                        while (!firstLine.Trim().StartsWith("return"))
                        {
                            // The loop starts on the def line itself and discards every line up to
                            // the first one whose trimmed text starts with return. If no such line
                            // exists, lines.First becomes null and the Value read throws, which is
                            // logged and rethrown.
                            lines.RemoveFirst();
                            firstLine = lines.First.Value;
                        }

                        // Remove 2 more lines; return statement and end statement
                        lines.RemoveFirst();
                        // The block is taken to end on the line directly after that first return,
                        // whatever it contains; if no line is left there, RemoveFirst throws
                        // InvalidOperationException.
                        lines.RemoveFirst();


                        // Add function
                        foreach (var line in StaticCode.CheckDate.Split('\n'))
                        {
                            // Unlike the Delaware handlers, this one writes the replacement only
                            // after the source block has been consumed, so a failure while
                            // consuming leaves outLines unchanged.
                            outLines.AddLast(line + "\n");
                        }

                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtility.LogException(ex, nameof(BlockConverter) + '.' + nameof(Check_DefCheckDate));
                NotificationUtility.NotifyException(ex, nameof(BlockConverter) + '.' + nameof(Check_DefCheckDate));
                throw;
            }

            LoggerUtility.LogInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_DefCheckDate) + "()");
            NotificationUtility.NotifyInfo("Ending " + nameof(BlockConverter) + '.' + nameof(Check_DefCheckDate) + "()");
            return status;
        }
    }
}
