/*
 * Converts one case-assignment block of the script, such as "x = case(box1_2)" followed by when
 * and else lines and an end line, into an if / else if chain in the target syntax.
 * Check_CaseAssignLine classifies the first line of lines against a fixed set of header patterns.
 * It then consumes the following lines one by one until an end line, translating each branch into
 * text gathered in a local buffer. Consumed lines are removed from lines, and the buffer, with any
 * new var declarations, is appended to outLines only once the end line has been handled.
 * variableNames is consulted so that a name is declared only while it is not yet recorded, and it
 * is updated with each name the block declares.
 */
namespace FormConversion.Converter.Scripts
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using FormConversion.Shared.Contracts;

    /// <summary>
    /// This class handles converting the Scripts from the Xform format to Lueed format
    /// </summary>
    public static partial class BlockConverter
    {
        /// <summary>
        /// Sets/Gets logger utility
        /// </summary>
        public static ILoggerUtility LoggerUtility { get; set; }

        /// <summary>
        /// Sets/Gets notification utility
        /// </summary>
        public static INotificationUtility NotificationUtility { get; set; }

        /// <summary>
        /// Checks a single line and determines wether or not it follows a "a = case b" variable type pattern.
        /// </summary>
        /// <param name="lines">Xform script</param>
        /// <param name="outLines">Lueed script</param>
        /// <param name="variableNames">List of variables (names) in the script</param>
        /// <returns>True - Line successfully converted to a lueed version.
        /// False - Line is not a in a case-like pattern</returns>
        public static bool Check_CaseAssignLine(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames)
        {
            // Stays false when lines or outLines is null, when lines is empty, or when the first
            // line matches none of the header patterns; in those cases no line is removed from
            // lines.
            bool bHandled = false;

            // LoggerUtility and NotificationUtility are used here, outside the try block, so both
            // must be assigned before the first call; each receives the same start message.
            LoggerUtility.LogInfo($"Starting {nameof(BlockConverter)}.{nameof(Check_CaseAssignLine)}()");
            NotificationUtility.NotifyInfo($"Starting {nameof(BlockConverter)}.{nameof(Check_CaseAssignLine)}()");

            try
            {
                if (lines != null && outLines != null && lines.Count > 0)
                {
                    // Collects every line produced for the block, declarations first as they
                    // arise; it reaches outLines only after the end line has been consumed, so a
                    // failure midway leaves no part of the block body in outLines.
                    LinkedList<string> lstBuffer = new LinkedList<string>();

                    //Patterns to search for... This is by no means comprehensive
                    Regex patternName = new Regex(@"^(\s)*(?<AssignVariable>[a-zA-Z0-9_^,]+)(\s)*(=)(\s)*(\()*(case)(\s)*(\()(?<BoxVariable>box[1-9][0-9]*_[0-9]+)(\))(\s)*$");
                    // Matches a box variable with a bare .strip suffix closed at once by the
                    // parenthesis, e.g. "x = case(box2_1.strip)"; unlike in patternName, the
                    // assign name cannot hold ^ or commas.
                    Regex patternStrip = new Regex(@"^(\s)*(?<AssignVariable>[a-zA-Z0-9_]+)(\s)*(=)(\s)*(\()*(case)(\s)*(\()(?<BoxVariable>box[1-9][0-9]*_[0-9]+)(?<BoxMethods>\.strip)(\))(\s)*$");
                    // Unlike the bare-suffix patterns, patternTrim and patternToF allow whitespace
                    // just inside the parentheses around the box expression and require the
                    // trailing "()" on the method.
                    Regex patternTrim = new Regex(@"^(\s)*(?<AssignVariable>[a-zA-Z0-9_]+)(\s)*(=)(\s)*(\()*(case)(\s)*(\()(\s)*(?<BoxVariable>box[1-9][0-9]*_[0-9]+)(?<BoxMethods>\.trim\(\))(\s)*(\))(\s)*$");
                    Regex patternToF = new Regex(@"^(\s)*(?<AssignVariable>[a-zA-Z0-9_]+)(\s)*(=)(\s)*(\()*(case)(\s)*(\()(\s)*(?<BoxVariable>box[1-9][0-9]*_[0-9]+)(?<BoxMethods>\.to_f\(\))(\s)*(\))(\s)*$");
                    // This pattern is tested after patternStrip, which fails on ".strip.upcase"
                    // because it needs the closing parenthesis right after .strip, so that suffix
                    // reaches this pattern.
                    Regex patternStripUpcase = new Regex(@"^(\s)*(?<AssignVariable>[a-zA-Z0-9_]+)(\s)*(=)(\s)*(\()*(case)(\s)*(\()(?<BoxVariable>box[1-9][0-9]*_[0-9]+)(?<BoxMethods>\.strip\.upcase)(\))(\s)*$");
                    // The optional group accepts both ".to_i" and ".to_i()"; either form is
                    // rewritten to ".to_i()" when the header is classified.
                    Regex patternToI = new Regex(@"^(\s)*(?<AssignVariable>[a-zA-Z0-9_]+)(\s)*(=)(\s)*(\()*(case)(\s)*(\()(?<BoxVariable>box[1-9][0-9]*_[0-9]+)(?<BoxMethods>\.to_i(\(\))?)(\))(\s)*$");
                    Regex patternUpcase = new Regex(@"^(\s)*(?<AssignVariable>[a-zA-Z0-9_]+)(\s)*(=)(\s)*(\()*(case)(\s)*(\()(?<BoxVariable>box[1-9][0-9]*_[0-9]+)(?<BoxMethods>\.upcase)(\))(\s)*$");
                    // The whole substring expression becomes BoxVariable; StartIndex and EndIndex
                    // take one digit each, and unlike the other header patterns no parenthesis may
                    // stand before case.
                    Regex patternStringManipulation = new Regex(@"^(\s)*(?<AssignVariable>[a-zA-Z0-9_]+)(\s)*(=)(\s)*(case)(\s)*(\()(?<BoxVariable>box[1-9][0-9]*_[0-9]+\.toString\(\).substr\((?<StartIndex>[0-9]),(?<EndIndex>[0-9])\)\.to_i\(\))(\))(\s)*$");
                    // Here BoxVariable already includes the .toUpperCase() call, so the captured
                    // text is used unchanged as the tested expression.
                    Regex patternStringToUpper = new Regex(@"^(\s)*(?<AssignVariable>[a-zA-Z0-9_]+)(\s)*(=)(\s)*(\()*(case)(\s)*(\()(?<BoxVariable>box[1-9][0-9]*_[0-9]+\.toUpperCase\(\))(\))(\s)*$");
                    // The Regex group uses .NET balancing groups: each "(" pushes an open capture,
                    // each ")" pops one, and (?(open)(?!)) fails if any remain, so the delete(...)
                    // argument may itself hold nested, balanced parentheses.
                    Regex patternStringToDelete = new Regex(@"^(\s)*(?<AssignVariable>[a-zA-Z0-9_]+)(\s)*(=)(\s)*(\()*(case)(\s)*(\()(?<BoxVariable>box[1-9][0-9]*_[0-9]+\.toUpperCase\(\)\.delete\((?<Regex>(?:[^()]|(?<open>\()|(?<-open>\)))*(?(open)(?!)))\))(\))(\s)*$");
                    // The .* inside replace(...) is greedy and bounded only by the final pair of
                    // closing parentheses, so an argument containing parentheses is taken whole.
                    Regex patternStringReplace = new Regex(@"^(\s)*(?<AssignVariable>[a-zA-Z0-9_]+)(\s)*(=)(\s)*(\()*(case)(\s)*(\()(?<BoxVariable>box[1-9][0-9]*_[0-9]+\.toString\(\).replace\(.*\))(\))(\s)*$");
                    // Variable allows letters, underscores and dots with an optional trailing
                    // "()", but no digits, so numbered box names never match here and are left to
                    // the box patterns.
                    Regex patternGenericVariable = new Regex(@"^(\s)*(?<AssignVariable>[a-zA-Z0-9_^,]+)(\s)*(=)(\s)*(\()*(case)(\s)*(\()(?<Variable>[a-zA-Z_.]+(\(\))?)(\))(\s)*$");
                    // Catch-all header: anything after "case" plus at least one whitespace
                    // character becomes Variable, so this form needs a space after case but no
                    // parentheses.
                    Regex patternVariableAssign = new Regex(@"^(\s*)(?<AssignVariable>[a-zA-Z0-9_^,]+)(\s*)(=)(\s*)(case)(\s+)(?<Variable>.*)(\s*)$");

                    // Accepts any spacing after each comma of the four targets; Condition must
                    // start with "(" and end with ")" for the header rewrite below to change the
                    // line.
                    Regex patternMultipleAssign = new Regex(@"^(?<Spacing>\s*)(due_1,)(\s*)(due_2,)(\s*)(due_3,)(\s*)(due_4)(\s*)(=)(\s*)(case)(\s*)(?<Condition>\(.*\))(\s*)$");

                    // Only the header line is examined at this point; body lines are read only
                    // after a header pattern has matched.
                    string line = lines.First.Value;
                    bool isMultipleAssign = false;
                    // This gate needs the exact single-space text after leading whitespace, while
                    // patternMultipleAssign accepts other spacing; if the gate passes but the
                    // pattern does not match, the declarations are still written and the line is
                    // left unchanged.
                    if (line.Trim().StartsWith("due_1, due_2, due_3, due_4 = case"))
                    {
                        isMultipleAssign = true;
                        // Each of the four targets and the tmpvar holder is declared directly in
                        // outLines, ahead of the buffered block, and only when variableNames does
                        // not yet report that name.
                        if (!variableNames.Contains("due_1"))
                        {
                            variableNames.Add("due_1", true, true);
                            outLines.AddLast("var due_1 : any;\n");
                        }
                        if (!variableNames.Contains("due_2"))
                        {
                            variableNames.Add("due_2", true, true);
                            outLines.AddLast("var due_2 : any;\n");
                        }
                        if (!variableNames.Contains("due_3"))
                        {
                            variableNames.Add("due_3", true, true);
                            outLines.AddLast("var due_3 : any;\n");
                        }
                        if (!variableNames.Contains("due_4"))
                        {
                            variableNames.Add("due_4", true, true);
                            outLines.AddLast("var due_4 : any;\n");
                        }
                        if (!variableNames.Contains("tmpvar"))
                        {
                            variableNames.Add("tmpvar", true, true);
                            outLines.AddLast("var tmpvar : any;\n");
                        }

                        // Example: "  due_1, due_2, due_3, due_4 = case (month)" becomes "  tmpvar
                        // = case (month)", which the header chain then classifies as
                        // patternGenericVariable with iPattern 9; the four targets are filled from
                        // tmpvar after the block.
                        line = patternMultipleAssign.Replace(line, "${Spacing}tmpvar = case ${Condition}");
                    }

                    //Start checking...
                    if (patternName.Match(line).Success
                        || patternStrip.Match(line).Success
                        || patternStripUpcase.Match(line).Success
                        || patternToI.Match(line).Success
                        || patternUpcase.Match(line).Success
                        || patternStringManipulation.Match(line).Success
                        || patternStringToUpper.Match(line).Success
                        || patternStringToDelete.Match(line).Success
                        || patternStringReplace.Match(line).Success
                        || patternGenericVariable.Match(line).Success
                        || patternTrim.Match(line).Success
                        || patternToF.Match(line).Success
                        || patternVariableAssign.Match(line).Success)
                    {
                        // iPattern records which header form matched and steers the branch
                        // handling: some branch forms apply only to 7, to 9 and 12, or to 10 and
                        // 11, and a bare else treats 1-5, 10 and 11 apart from 6-9 and 12. Any
                        // header that passes the test above gets one of these values, since the
                        // chain tests the same patterns.
                        int iPattern = 0;
                        // assignVariable receives the target name, and boxVariable receives the
                        // expression that every branch compares or tests.
                        string assignVariable = string.Empty;
                        string boxVariable = string.Empty;
                        //A normal case(A) type statement
                        if (patternName.Match(line).Success)
                        {
                            // The order of this chain decides the winner when several patterns
                            // match; e.g. "x = case (box1_2.trim())" fits both patternTrim and
                            // patternVariableAssign and gets 10, not 12.
                            iPattern = 1;
                            // Because each pattern anchors the whole line, Replace with a single
                            // group reference swaps the entire line for that group; e.g. "x =
                            // case(box1_2)" yields "x" here and "box1_2" on the next line.
                            assignVariable = patternName.Replace(line, "${AssignVariable}").Trim();
                            boxVariable = patternName.Replace(line, "${BoxVariable}").Trim();
                        }
                        //Case(A.strip) statement
                        else if (patternStrip.Match(line).Success)
                        {
                            iPattern = 2;
                            assignVariable = patternStrip.Replace(line, "${AssignVariable}").Trim();
                            // The bare .strip becomes a .trim() call, e.g. box3_1.strip gives
                            // "box3_1.trim()".
                            boxVariable = patternStrip.Replace(line, "${BoxVariable}.trim()").Trim();
                        }
                        //Case(A.strip.upcase) statement
                        else if (patternStripUpcase.Match(line).Success)
                        {
                            iPattern = 3;
                            assignVariable = patternStripUpcase.Replace(line, "${AssignVariable}").Trim();
                            // ".strip.upcase" becomes "box3_1.trim().toUpperCase()" for box3_1,
                            // and this expression is what each branch compares.
                            boxVariable = patternStripUpcase.Replace(line, "${BoxVariable}.trim().toUpperCase()").Trim();
                        }
                        //Case(A.to_i) statement
                        else if (patternToI.Match(line).Success)
                        {
                            iPattern = 4;
                            assignVariable = patternToI.Replace(line, "${AssignVariable}").Trim();
                            boxVariable = patternToI.Replace(line, "${BoxVariable}.to_i()").Trim();
                        }
                        //Case(A.upcase) statement
                        else if (patternUpcase.Match(line).Success)
                        {
                            iPattern = 5;
                            assignVariable = patternUpcase.Replace(line, "${AssignVariable}").Trim();
                            boxVariable = patternUpcase.Replace(line, "${BoxVariable}.toUpperCase()").Trim();
                        }
                        //Case(A.toString().ecc) statement
                        else if (patternStringManipulation.Match(line).Success)
                        {
                            iPattern = 6;
                            assignVariable = patternStringManipulation.Replace(line, "${AssignVariable}").Trim();
                            // The captured expression is kept as written, e.g.
                            // "box1_2.toString().substr(0,2).to_i()".
                            boxVariable = patternStringManipulation.Replace(line, "${BoxVariable}").Trim();
                        }
                        //Case(A.toString().toUpperCase()) statement
                        else if (patternStringToUpper.Match(line).Success)
                        {
                            iPattern = 7;
                            assignVariable = patternStringToUpper.Replace(line, "${AssignVariable}").Trim();
                            boxVariable = patternStringToUpper.Replace(line, "${BoxVariable}").Trim();
                        }
                        //Case(A.toString().toUpperCase().delete(regex)) statement
                        else if (patternStringToDelete.Match(line).Success)
                        {
                            // Shares iPattern 7 with the .toUpperCase() form, so both take the
                            // same branch and else handling.
                            iPattern = 7;
                            assignVariable = patternStringToDelete.Replace(line, "${AssignVariable}").Trim();
                            boxVariable = patternStringToDelete.Replace(line, "${BoxVariable}").Trim();
                        }
                        //Case(A.toString().replace(regex, '')) statement
                        else if (patternStringReplace.Match(line).Success)
                        {
                            iPattern = 8;
                            assignVariable = patternStringReplace.Replace(line, "${AssignVariable}").Trim();
                            boxVariable = patternStringReplace.Replace(line, "${BoxVariable}").Trim();
                        }
                        //Case(A.trim()) statement
                        else if (patternTrim.Match(line).Success)
                        {
                            iPattern = 10;
                            assignVariable = patternTrim.Replace(line, "${AssignVariable}").Trim();
                            boxVariable = patternTrim.Replace(line, "${BoxVariable}.trim()").Trim();
                        }
                        //Case(A.to_f) statement
                        else if (patternToF.Match(line).Success)
                        {
                            iPattern = 11;
                            assignVariable = patternToF.Replace(line, "${AssignVariable}").Trim();
                            boxVariable = patternToF.Replace(line, "${BoxVariable}.to_f()").Trim();
                        }
                        //Case(SomeVariable) statement
                        else if (patternGenericVariable.Match(line).Success)
                        {
                            iPattern = 9;
                            assignVariable = patternGenericVariable.Replace(line, "${AssignVariable}").Trim();
                            boxVariable = patternGenericVariable.Replace(line, "${Variable}").Trim();
                        }
                        //Case(SomeVariable) statement w/ invalid variable name.
                        else if (patternVariableAssign.Match(line).Success)
                        {
                            iPattern = 12;
                            assignVariable = patternVariableAssign.Replace(line, "${AssignVariable}").Trim();
                            // For 9 and 12 the tested expression is whatever followed case rather
                            // than a box variable; for 12 it keeps its surrounding parentheses,
                            // e.g. "x = case (a + b)" gives "(a + b)".
                            boxVariable = patternVariableAssign.Replace(line, "${Variable}").Trim();
                        }

                        //A new, unencountered variable
                        if (!string.IsNullOrEmpty(assignVariable.Trim())
                            && !variableNames.Contains(assignVariable))
                        {
                            // Declares the target with an empty-string default only if
                            // variableNames does not yet report it; a name that is already
                            // recorded gets no new declaration.
                            variableNames.Add(assignVariable, true, true);
                            lstBuffer.AddLast(string.Format("var {0}: any = '';\n", assignVariable));
                        }

                        //Variable seems legit, start replacing.
                        //Advance to next line
                        lines.RemoveFirst();
                        // The header has just been dropped from lines, and First is read directly,
                        // so lines must still hold at least the block's end line.
                        line = lines.First.Value;

                        //Intertwined string checks
                        line = Check_StringSubstitution(line);

                        // line2 is scratch text for each emitted line, while line holds the next
                        // source line that is still unprocessed.
                        string line2;
                        // fallbackResult holds the name taken from the latest "name = '...'" body
                        // line; while it is set, that name is assigned to the target before each
                        // later brace branch closes and once more after the block.
                        string fallbackResult = string.Empty;
                        // fallbackVariable holds the result text of the latest one-line branch or
                        // else line; a bare else assigns it again when iPattern is 6-9 or 12.
                        string fallbackVariable = string.Empty;
                        // bfirst stays true until the first branch is emitted and chooses "if"
                        // over "else if"; else lines do not change it.
                        bool bfirst = true;
                        //Patterns to search for when the next line's been found... This is by no means comprehensive, yet.
                        System.Text.RegularExpressions.Regex patternWhenCondition = new System.Text.RegularExpressions.Regex(@"^(\s)*(when)(\s)*(?<Condition>['|\(].*['|\)])(\s)*(then)(\s)*$");
                        // Matches the range form "when (start..end) : value", with numeric bounds
                        // and a numeric value; two dots give an inclusive end and three dots an
                        // exclusive one.
                        System.Text.RegularExpressions.Regex patternWhenRange = new System.Text.RegularExpressions.Regex(@"^(\s)*(when)(\s)*(\()(?<StartValue>[0-9]+(\.[0-9]+)?)\s*(?<Dots>\.{2,3})\s*(?<EndValue>[0-9]+(\.[0-9]+)?)(\))(\s)*(:)(\s)*(?<Value>[0-9]+(\.[0-9]+)?)$");
                        // Matches the array form "when (cond) : [ ... ]", which is handled only
                        // when iPattern is 9 or 12.
                        System.Text.RegularExpressions.Regex patternWhenConditionToSet = new System.Text.RegularExpressions.Regex(@"^(\s)*(when)(\s)*((\()(?<Condition>.*)(\)))(\s)*(:)(\s)*(?<Array>\[.*\])(\s)*$");
                        // Matches the general colon form "when (cond) : result", in which the
                        // condition is the text inside the outer parentheses before the colon.
                        System.Text.RegularExpressions.Regex patternWhenConditionToResult = new System.Text.RegularExpressions.Regex(@"^(\s)*(when)(\s)*((\()(?<Condition>.*)(\)))(\s)*(:)(\s)*(?<Result>.*)(\s)*$");
                        // These four patterns match only their literal value lists, e.g. "when
                        // 1,21,31 : 'st'"; patternTh accepts any number after the colon.
                        System.Text.RegularExpressions.Regex patternSt = new System.Text.RegularExpressions.Regex(@"^(\s*)(when)(\s+)(1,21,31)(\s*)(:)(\s*)('st')(\s*)$");
                        System.Text.RegularExpressions.Regex patternTh = new System.Text.RegularExpressions.Regex(@"^(\s*)(when)(\s+)(4,6,9,11)(\s*)(:)(\s*)([0-9]+)(\s*)$");
                        System.Text.RegularExpressions.Regex patternNd = new System.Text.RegularExpressions.Regex(@"^(\s*)(when)(\s+)(2,22)(\s*)(:)(\s*)('nd')(\s*)$");
                        System.Text.RegularExpressions.Regex patternRd = new System.Text.RegularExpressions.Regex(@"^(\s*)(when)(\s+)(3,23)(\s*)(:)(\s*)('rd')(\s*)$");
                        // The class ['|\(] admits a quote, a pipe or an opening parenthesis, and
                        // both ends of the condition are optional here while the result must be
                        // quoted; patternWhenInlineResult2 takes unquoted results but needs a
                        // delimited condition.
                        System.Text.RegularExpressions.Regex patternWhenInlineResult = new System.Text.RegularExpressions.Regex(@"^(\s*)(when)(\s*)(?<Condition>['|\(]?.*['|\)]?)(\s*)(then)(\s*)(?<Result>'.*')(\s*)$");
                        System.Text.RegularExpressions.Regex patternWhenInlineResult2 = new System.Text.RegularExpressions.Regex(@"^(\s)*(when)(\s)*(?<Condition>['|\(].*['|\)])(\s*)(then)(\s+)(?<Result>.*?)(\s*)$");
                        // Matches a bare else line, whose output depends on iPattern.
                        System.Text.RegularExpressions.Regex patternElseCondition = new System.Text.RegularExpressions.Regex(@"^(\s)*(else)(\s)*$");
                        // Matches else followed by a value that opens and closes with a quote,
                        // double quote, bracket or pipe, e.g. "else 'none'" or "else [1, 2]".
                        System.Text.RegularExpressions.Regex patternElseConditionSet = new System.Text.RegularExpressions.Regex(@"^(\s)*(else)(\s)*(?<Result>['|""|\[].*['|""|\]])(\s)*$");
                        // Matches else with a one-character string that is repeated, e.g. "else
                        // '0'.repeat(3)"; the expression is copied unchanged.
                        System.Text.RegularExpressions.Regex patternStringRepeatExpression = new System.Text.RegularExpressions.Regex(@"^(\s*)(else)(\s+)(?<Statement>'[0-9a-zA-Z]'\.repeat\([0-9]+\))(\s*)$");
                        // Matches else with a plain number such as 5 or 2.75; a trailing dot, as
                        // in "5.", also matches.
                        System.Text.RegularExpressions.Regex patternElseConditionNumber = new System.Text.RegularExpressions.Regex(@"^(\s)*(else)(\s)*(?<Result>[0-9]+[\.]?[0-9]*)(\s)*$");
                        // The character class covers letters and underscores only; other names are
                        // not taken as a fallback assignment and fall through to the verbatim copy
                        // at the end.
                        System.Text.RegularExpressions.Regex patternAssignVariable = new System.Text.RegularExpressions.Regex(@"^(\s)*(?<AssignVar>[a-zA-Z_]+)(\s)*(=)(\s)*('.*')(\s)*$");
                        // Both end checks ignore letter case; patternEndCase2 takes "end *
                        // factor)", where the ")" closes a parenthesis opened before case, as in
                        // "x = (case(box1_2)".
                        System.Text.RegularExpressions.Regex patternEndCase = new System.Text.RegularExpressions.Regex(@"^(\s*)(?<End>[Ee][Nn][Dd])(\s*)$");
                        System.Text.RegularExpressions.Regex patternEndCase2 = new System.Text.RegularExpressions.Regex(@"^(\s*)(?<End>[Ee][Nn][Dd])(\s+)([\*])(\s+)(?<Extra>(?:[^()]|(?<open>\()|(?<-open>\)))*(?(open)(?!)))(\))(\s*)$");
                        // Only the first brace-opening branch increments this, so it is 0 or 1;
                        // later "when ... then" lines reopen with "} else if (...) {", which
                        // leaves a single brace to close after end.
                        int iwhenclauses = 0;
                        //Looking for the next "when" statement until the end of the case.
                        while (!patternEndCase.IsMatch(line) && !patternEndCase2.IsMatch(line))
                        {
                            line2 = line;

                            {

                                //CASE A WHEN 'COND' THEN SOME_VAR = 'hello';
                                //else if (A == 'COND') { VAR = 'hello'; }
                                if (patternWhenCondition.Match(line2).Success)
                                {
                                    // Condition keeps its delimiters, e.g. "'A'" from "when 'A'
                                    // then", and is compared with == against the header
                                    // expression.
                                    string whenCondition = patternWhenCondition.Replace(line2, "${Condition}");
                                    //If it's the first instance of when(..). Do not add an else if()
                                    if (bfirst)
                                    {
                                        // The target was already declared at the header if
                                        // variableNames did not report it then, so this adds a
                                        // bare "var x;" only while the name is still unreported.
                                        if (!variableNames.Contains(assignVariable))
                                        {
                                            variableNames.Add(assignVariable, true, true);
                                            lstBuffer.AddLast($"var {assignVariable};\n"); //A blank variable needs to be included just in case.
                                        }
                                        // Opens a brace block that stays open for the body lines
                                        // that follow, until the next branch or else.
                                        line2 = string.Format("\tif ({0} == {1}) {{\n", boxVariable, whenCondition);
                                        iwhenclauses++;
                                        lstBuffer.AddLast(line2);
                                        bfirst = false;
                                    }
                                    else
                                    {
                                        //Ok, there was found at least one case when(...). A deferred else block must be built.
                                        if (!string.IsNullOrEmpty(fallbackResult))
                                        {
                                            // Before closing the previous branch, copies the
                                            // latest assigned name into the target, e.g. "x =
                                            // msg;".
                                            line2 = string.Format("\t{0} = {1};\n", assignVariable, fallbackResult);
                                            lstBuffer.AddLast(line2);
                                        }

                                        line2 = string.Format("\t}} else if ({0} == {1}) {{\n", boxVariable, whenCondition);
                                        lstBuffer.AddLast(line2);
                                    }
                                }
                                else if (patternWhenRange.Match(line2).Success)
                                {
                                    // Example: "when (1..5) : 10" with box1_2 and target x gives
                                    // "if (box1_2 >= 1 && box1_2 <= 5) { x = 10; }", and with
                                    // "..." the end test becomes "< 5"; range branches do not
                                    // declare the target.
                                    string startValue = patternWhenRange.Replace(line2, "${StartValue}");
                                    string endValue = patternWhenRange.Replace(line2, "${EndValue}");
                                    string returnValue = patternWhenRange.Replace(line2, "${Value}");
                                    // Dots holds two or three periods, so exactly one of the two
                                    // forms below is always chosen.
                                    int periodCount = patternWhenRange.Match(line2).Groups["Dots"].Value.Count();

                                    //If it's the first instance of when(..). Do not add an else if()
                                    if (bfirst)
                                    {
                                        if (periodCount == 2)
                                        {
                                            line2 = string.Format("if ({0} >= {1} && {2} <= {3}) {{ {4} = {5}; }}\n", boxVariable, startValue, boxVariable, endValue, assignVariable, returnValue);
                                        }
                                        else if (periodCount == 3)
                                        {
                                            line2 = string.Format("if ({0} >= {1} && {2} < {3}) {{ {4} = {5}; }}\n", boxVariable, startValue, boxVariable, endValue, assignVariable, returnValue);
                                        }

                                        bfirst = false;
                                    }
                                    else
                                    {
                                        if (periodCount == 2)
                                        {
                                            line2 = string.Format("else if ({0} >= {1} && {2} <= {3}) {{ {4} = {5}; }}\n", boxVariable, startValue, boxVariable, endValue, assignVariable, returnValue);
                                        }
                                        else if (periodCount == 3)
                                        {
                                            line2 = string.Format("else if ({0} >= {1} && {2} < {3}) {{ {4} = {5}; }}\n", boxVariable, startValue, boxVariable, endValue, assignVariable, returnValue);
                                        }
                                    }

                                    lstBuffer.AddLast(line2);
                                }
                                //CASE A WHEN 'COND' THEN SOME_VAR = 'hello';
                                //else if (A == 'COND') { VAR = 'hello'; }
                                else if (patternWhenInlineResult.Match(line2).Success)
                                {
                                    // Example: "when 'Y' then 'Yes'" gives "if (box1_2 == 'Y') { x
                                    // = 'Yes'; }", a self-contained branch that leaves no brace
                                    // open.
                                    string whenCondition = patternWhenInlineResult.Replace(line2, "${Condition}");
                                    fallbackVariable = patternWhenInlineResult.Replace(line2, "${Result}");
                                    //If it's the first instance of when(..). Do not add an else if()
                                    if (bfirst)
                                    {
                                        if (!variableNames.Contains(assignVariable))
                                        {
                                            variableNames.Add(assignVariable, true, true);
                                            lstBuffer.AddLast($"var {assignVariable};\n"); //A blank variable needs to be included just in case.
                                        }
                                        line2 = string.Format("\tif ({0} == {1}) {{ {2} = {3}; }}\n", boxVariable, whenCondition, assignVariable, fallbackVariable);
                                        lstBuffer.AddLast(line2);
                                        bfirst = false;
                                    }
                                    else
                                    {
                                        line2 = string.Format("\telse if ({0} == {1}) {{ {2} = {3}; }}\n", boxVariable, whenCondition, assignVariable, fallbackVariable);
                                        lstBuffer.AddLast(line2);
                                    }
                                }
                                //CASE A WHEN 'COND' THEN SOME_VAR = 'hello';
                                //else if (A == 'COND') { VAR = 'hello'; }
                                else if (patternWhenInlineResult2.Match(line2).Success)
                                {
                                    // Covers unquoted results, e.g. "when 'Y' then 1" gives the
                                    // result "1"; the lazy Result and the trailing \s* drop any
                                    // trailing spaces.
                                    string whenCondition = patternWhenInlineResult2.Replace(line2, "${Condition}");
                                    fallbackVariable = patternWhenInlineResult2.Replace(line2, "${Result}");
                                    //If it's the first instance of when(..). Do not add an else if()
                                    if (bfirst)
                                    {
                                        if (!variableNames.Contains(assignVariable))
                                        {
                                            variableNames.Add(assignVariable, true, true);
                                            lstBuffer.AddLast($"var {assignVariable};\n"); //A blank variable needs to be included just in case.
                                        }
                                        line2 = string.Format("\tif ({0} == {1}) {{ {2} = {3}; }}\n", boxVariable, whenCondition, assignVariable, fallbackVariable);
                                        lstBuffer.AddLast(line2);
                                        bfirst = false;
                                    }
                                    else
                                    {
                                        line2 = string.Format("\telse if ({0} == {1}) {{ {2} = {3}; }}\n", boxVariable, whenCondition, assignVariable, fallbackVariable);
                                        lstBuffer.AddLast(line2);
                                    }
                                }
                                //CASE A WHEN 'COND' THEN ['opt1', 'opt2', 'opt3', 'optN']
                                //else if (A == 'COND') { VAR = ['opt1', 'opt2', 'opt3', 'opt1']; }
                                else if (patternWhenConditionToSet.Match(line2).Success && (iPattern == 9 || iPattern == 12))
                                {
                                    string whenCondition = patternWhenConditionToSet.Replace(line2, "${Condition}");
                                    fallbackVariable = patternWhenConditionToSet.Replace(line2, "${Array}");
                                    //If it's the first instance of when(..). Do not add an else if()
                                    if (bfirst)
                                    {
                                        if (!variableNames.Contains(assignVariable))
                                        {
                                            variableNames.Add(assignVariable, true, true);
                                            lstBuffer.AddLast($"var {assignVariable};\n"); //A blank variable needs to be included just in case.
                                        }
                                        line2 = string.Format("\tif ({0} == {1}) {{ {2} = {3}; }}\n", boxVariable, whenCondition, assignVariable, fallbackVariable);
                                        lstBuffer.AddLast(line2);
                                        bfirst = false;
                                    }
                                    else
                                    {
                                        line2 = string.Format("\telse if ({0} == {1}) {{ {2} = {3}; }}\n", boxVariable, whenCondition, assignVariable, fallbackVariable);
                                        lstBuffer.AddLast(line2);
                                    }
                                }
                                else if (patternSt.Match(line2).Success)
                                {
                                    if (bfirst)
                                    {
                                        if (!variableNames.Contains(assignVariable))
                                        {
                                            variableNames.Add(assignVariable, true, true);
                                            lstBuffer.AddLast($"var {assignVariable};\n"); //A blank variable needs to be included just in case.
                                        }
                                        // Tests the literal values 1, 21 and 31 against the header
                                        // expression and assigns 'st'; the nd and rd handlers
                                        // below follow the same shape with their own values.
                                        line2 = string.Format("\tif ({0} == 1 || {1} == 21 || {2} == 31) {{ {3} = 'st'; }}\n", boxVariable, boxVariable, boxVariable, assignVariable);
                                        bfirst = false;
                                    }
                                    else
                                    {
                                        line2 = string.Format("\telse if ({0} == 1 || {1} == 21 || {2} == 31) {{ {3} = 'st'; }}\n", boxVariable, boxVariable, boxVariable, assignVariable);
                                    }

                                    lstBuffer.AddLast(line2);
                                }
                                else if (patternNd.Match(line2).Success)
                                {
                                    if (bfirst)
                                    {
                                        if (!variableNames.Contains(assignVariable))
                                        {
                                            variableNames.Add(assignVariable, true, true);
                                            lstBuffer.AddLast($"var {assignVariable};\n"); //A blank variable needs to be included just in case.
                                        }
                                        line2 = string.Format("\tif ({0} == 2 || {1} == 22) {{ {2} = 'nd'; }}\n", boxVariable, boxVariable, assignVariable);
                                        bfirst = false;
                                    }
                                    else
                                    {
                                        line2 = string.Format("\telse if ({0} == 2 || {1} == 22) {{ {2} = 'nd'; }}\n", boxVariable, boxVariable, assignVariable);
                                    }

                                    lstBuffer.AddLast(line2);
                                }
                                else if (patternRd.Match(line2).Success)
                                {
                                    if (bfirst)
                                    {
                                        if (!variableNames.Contains(assignVariable))
                                        {
                                            variableNames.Add(assignVariable, true, true);
                                            lstBuffer.AddLast($"var {assignVariable};\n"); //A blank variable needs to be included just in case.
                                        }
                                        line2 = string.Format("\tif ({0} == 3 || {1} == 23) {{ {2} = 'rd'; }}\n", boxVariable, boxVariable, assignVariable);
                                        bfirst = false;
                                    }
                                    else
                                    {
                                        line2 = string.Format("\telse if ({0} == 3 || {1} == 23) {{ {2} = 'rd'; }}\n", boxVariable, boxVariable, assignVariable);

                                    }

                                    lstBuffer.AddLast(line2);
                                }
                                else if (patternWhenConditionToResult.Match(line2).Success && iPattern == 7)
                                {
                                    if (!variableNames.Contains(assignVariable))
                                    {
                                        variableNames.Add(assignVariable, true, true);
                                        lstBuffer.AddLast($"var {assignVariable};\n"); //A blank variable needs to be included just in case.
                                    }
                                    string whenCondition = patternWhenConditionToResult.Replace(line2, "${Condition}");
                                    fallbackVariable = patternWhenConditionToResult.Replace(line2, "${Result}");
                                    //If it's the first instance of when(..). Do not add an else if()
                                    if (bfirst)
                                    {
                                        line2 = string.Format("\tif ({0} == {1}) {{ {2} = {3}; }}\n", boxVariable, whenCondition, assignVariable, fallbackVariable);
                                        line2 = line2.Replace(" or ", " || ").Replace(" and ", " && ");
                                        lstBuffer.AddLast(line2);
                                        bfirst = false;
                                    }
                                    else
                                    {
                                        line2 = string.Format("\telse if ({0} == {1}) {{ {2} = {3}; }}\n", boxVariable, whenCondition, assignVariable, fallbackVariable);
                                        line2 = line2.Replace(" or ", " || ").Replace(" and ", " && ");
                                        lstBuffer.AddLast(line2);
                                    }
                                }
                                else if (patternWhenConditionToResult.Match(line2).Success && (iPattern == 9 || iPattern == 12))
                                {
                                    if (!variableNames.Contains(assignVariable))
                                    {
                                        variableNames.Add(assignVariable, true, true);
                                        lstBuffer.AddLast($"var {assignVariable};\n"); //A blank variable needs to be included just in case.
                                    }
                                    string whenCondition = patternWhenConditionToResult.Replace(line2, "${Condition}");
                                    fallbackVariable = patternWhenConditionToResult.Replace(line2, "${Result}");

                                    // Detects a slash-delimited literal with an optional
                                    // one-letter flag, e.g. "/^A/i"; a condition containing one is
                                    // emitted as a .test call on the header expression instead of
                                    // an == comparison.
                                    Regex hasRegex = new Regex(@"(?<Regex>(?<Start>\/)(?<Content>.*?[^\\\/])(?<End>\/)(?<Conditional>[a-z]?))");

                                    if (!hasRegex.IsMatch(whenCondition))
                                    {
                                        //If it's the first instance of when(..). Do not add an else if()
                                        if (bfirst)
                                        {
                                            line2 = string.Format("\tif ({0} == {1}) {{ {2} = {3}; }}\n", boxVariable, whenCondition, assignVariable, fallbackVariable);
                                            line2 = line2.Replace(" or ", " || ").Replace(" and ", " && ");
                                            lstBuffer.AddLast(line2);
                                            bfirst = false;
                                        }
                                        else
                                        {
                                            line2 = string.Format("\telse if ({0} == {1}) {{ {2} = {3}; }}\n", boxVariable, whenCondition, assignVariable, fallbackVariable);
                                            line2 = line2.Replace(" or ", " || ").Replace(" and ", " && ");
                                            lstBuffer.AddLast(line2);
                                        }
                                    }
                                    else
                                    {
                                        if (bfirst)
                                        {
                                            // Example: "when (/^A/i) : 1" with header "x =
                                            // case(status)" gives "if ((/^A/i).test(status)) { x =
                                            // 1; }"; the or/and rewrite is not applied on this
                                            // path.
                                            line2 = string.Format("\tif (({0}).test({1})) {{ {2} = {3}; }}\n", whenCondition, boxVariable, assignVariable, fallbackVariable);
                                            lstBuffer.AddLast(line2);
                                            bfirst = false;
                                        }
                                        else
                                        {
                                            line2 = string.Format("\telse if (({0}).test({1})) {{ {2} = {3}; }}\n", whenCondition, boxVariable, assignVariable, fallbackVariable);
                                            lstBuffer.AddLast(line2);
                                        }
                                    }
                                }
                                else if (patternTh.Match(line2).Success)
                                {
                                    // Matches only the list 4,6,9,11; the emitted branch always
                                    // assigns the fixed value 30, whatever number follows the
                                    // colon.
                                    if (bfirst)
                                    {
                                        if (!variableNames.Contains(assignVariable))
                                        {
                                            variableNames.Add(assignVariable, true, true);
                                            lstBuffer.AddLast($"var {assignVariable};\n"); //A blank variable needs to be included just in case.
                                        }
                                        line2 = string.Format("\tif ({0} == 4 || {1} == 6 || {2} == 9 || {3} == 11) {{ {4} = 30; }}\n", boxVariable, boxVariable, boxVariable, boxVariable, assignVariable);
                                        bfirst = false;
                                    }
                                    else
                                    {
                                        line2 = string.Format("\telse if ({0} == 4 || {1} == 6 || {2} == 9 || {3} == 11) {{ {4} = 30; }}\n", boxVariable, boxVariable, boxVariable, boxVariable, assignVariable);
                                    }

                                    lstBuffer.AddLast(line2);
                                }
                                //CASE A WHEN 'COND' THEN SOME_VAR = 'hello';
                                else if (patternWhenConditionToResult.Match(line2).Success && (iPattern == 11 || iPattern == 10))
                                {
                                    // For iPattern 10 and 11, the Regex built from regexRegex
                                    // decides between a .match call on the header expression and a
                                    // plain == test; neither path applies the or/and rewrite.
                                    string whenCondition = patternWhenConditionToResult.Replace(line2, "${Condition}");
                                    fallbackVariable = patternWhenConditionToResult.Replace(line2, "${Result}");

                                    //Check for ~/\s*.*\s*/ types of patterns: RegEx?s
                                    Regex hasRegex = new Regex(regexRegex);

                                    if (hasRegex.Match(whenCondition).Success)
                                    {
                                        //If it's the first instance of when(..). Do not add an else if()
                                        if (bfirst)
                                        {
                                            line2 = string.Format("\tif ({0}.match({1})) {{ {2} = {3}; }}\n", boxVariable, whenCondition, assignVariable, fallbackVariable);
                                            lstBuffer.AddLast(line2);
                                            bfirst = false;
                                        }
                                        else
                                        {
                                            line2 = string.Format("\telse if ({0}.match({1})) {{ {2} = {3}; }}\n", boxVariable, whenCondition, assignVariable, fallbackVariable);
                                            lstBuffer.AddLast(line2);
                                        }
                                    }
                                    else
                                    {
                                        //If it's the first instance of when(..). Do not add an else if()
                                        if (bfirst)
                                        {
                                            line2 = string.Format("\tif ({0} == {1}) {{ {2} = {3}; }}\n", boxVariable, whenCondition, assignVariable, fallbackVariable);
                                            lstBuffer.AddLast(line2);
                                            bfirst = false;
                                        }
                                        else
                                        {
                                            line2 = string.Format("\telse if ({0} == {1}) {{ {2} = {3}; }}\n", boxVariable, whenCondition, assignVariable, fallbackVariable);
                                            lstBuffer.AddLast(line2);
                                        }
                                    }
                                }
                                else if (patternElseCondition.Match(line2).Success)
                                {
                                    // Every iPattern from 1 to 12 is listed, and one is always
                                    // set, so a bare else always emits output.
                                    switch (iPattern)
                                    {
                                        case 1:
                                        case 2:
                                        case 3:
                                        case 4:
                                        case 5:
                                        case 10:
                                        case 11:
                                            // For these forms the latest assigned name is copied
                                            // to the target, and the open branch is continued by
                                            // "} else {", whose body lines follow; the block's
                                            // final "}" closes it when a brace branch was opened.
                                            if (!string.IsNullOrEmpty(fallbackResult))
                                            {
                                                line2 = string.Format("\t{0} = {1};\n", assignVariable, fallbackResult);
                                                lstBuffer.AddLast(line2);
                                            }

                                            line2 = "\t} else {\n";
                                            lstBuffer.AddLast(line2);
                                            break;
                                        case 6:
                                        case 7:
                                        case 8:
                                        case 9:
                                        case 12:
                                            // For these forms a self-contained else assigns the
                                            // current fallbackVariable, e.g. "else { x = 'No'; }"
                                            // when the last branch result was 'No'.
                                            line2 = string.Format("\telse {{ {0} = {1}; }}\n", assignVariable, fallbackVariable);
                                            lstBuffer.AddLast(line2);
                                            break;
                                    }
                                }
                                else if (patternElseConditionSet.Match(line2).Success)
                                {
                                    // Example: "else 'none'" gives "else { x = 'none'; }", with
                                    // the value keeping its delimiters.
                                    fallbackVariable = patternElseConditionSet.Replace(line2, "${Result}");

                                    line2 = string.Format("\telse {{ {0} = {1}; }}\n", assignVariable, fallbackVariable);
                                    lstBuffer.AddLast(line2);
                                }
                                else if (patternElseConditionNumber.Match(line2).Success)
                                {
                                    // Example: "else 0" gives "else { x = 0; }".
                                    fallbackVariable = patternElseConditionNumber.Replace(line2, "${Result}");

                                    line2 = string.Format("\telse {{ {0} = {1}; }}\n", assignVariable, fallbackVariable);
                                    lstBuffer.AddLast(line2);
                                }
                                else if (patternStringRepeatExpression.IsMatch(line2))
                                {
                                    // Example: "else '0'.repeat(3)" gives "else { x =
                                    // '0'.repeat(3); }".
                                    fallbackVariable = patternStringRepeatExpression.Replace(line2, "${Statement}");

                                    line2 = string.Format("\telse {{ {0} = {1}; }}\n", assignVariable, fallbackVariable);
                                    lstBuffer.AddLast(line2);
                                }
                                else if (patternAssignVariable.Match(line2).Success)
                                {
                                    // The assigned name becomes fallbackResult, so the target
                                    // later receives it; a name that is not yet recorded is
                                    // declared using the whole trimmed assignment, e.g. "var msg =
                                    // 'hi';".
                                    fallbackResult = patternAssignVariable.Replace(line2, "${AssignVar}").Trim();
                                    if (!variableNames.Contains(fallbackResult))
                                    {
                                        variableNames.Add(fallbackResult, true, true);
                                        lstBuffer.AddLast("\tvar " + line2.Trim() + ";\n"); //A blank variable needs to be included just in case.
                                    }
                                    else
                                    {
                                        // A name that is already recorded keeps its line as
                                        // written, indentation included, with ";" and a newline
                                        // appended.
                                        lstBuffer.AddLast(line2 + ";\n");
                                    }
                                }
                                else
                                {
                                    // Any line that no handler recognises is copied as it is, with
                                    // ";" and a newline appended.
                                    lstBuffer.AddLast(line2 + ";\n");
                                }
                            }

                            //Advance to next line
                            lines.RemoveFirst();

                            //Intertwined NUMBER to "STRING" switcher
                            Check_ToFLine(lines);
                            Check_ToILine(lines);

                            // The next line comes from CheckForCaseElsePattern, called after the
                            // two list helpers, rather than from lines.First; the first body line,
                            // read before the loop, skips these helpers and the .strip rewrite.
                            line = CheckForCaseElsePattern(lines);

                            //Intertwined string checks
                            line = Check_StringSubstitution(line);

                            //doign this straight up would cause, for example ' stripped '.strip == '
                            line = line.Replace(".strip", ".trim()");
                        }

                        // Example: "end * 100)" leaves Extra as "100" and emits "x = x * 100;";
                        // Extra may hold balanced parentheses through the same balancing groups
                        // used in patternStringToDelete.
                        if (patternEndCase2.IsMatch(line))
                        {
                            string extra = patternEndCase2.Replace(line, "${Extra}");
                            line2 = string.Format("\t{0} = {1} * {2};", assignVariable, assignVariable, extra);
                            lstBuffer.AddLast(line2);
                        }

                        //Advance to next line
                        lines.RemoveFirst();

                        //Add 1 LAST else condition just to be safe
                        if (!string.IsNullOrEmpty(fallbackResult))
                        {
                            // Assigns the latest recorded name once more after the last branch,
                            // since no following branch closed that branch with the copy.
                            line2 = string.Format("\t{0} = {1};", assignVariable, fallbackResult);
                            lstBuffer.AddLast(line2);
                        }

                        // The closing "}" closes the brace blocks opened by patternWhenCondition
                        // ("when ... then" alone on a line); iwhenclauses counts only those, whatever
                        // the header form, so one-line branches never add one.
                        if (iwhenclauses > 0)
                        {
                            lstBuffer.AddLast("}\n");
                        }

                        // Declarations and branches are appended in the order they were produced,
                        // after any multiple-assign declarations already written to outLines.
                        foreach (string str in lstBuffer)
                        {
                            outLines.AddLast(str);
                        }
                        if (isMultipleAssign)
                        {
                            // Reads elements 0 to 3 of tmpvar into due_1 to due_4, after the block
                            // so that every branch has had its chance to set tmpvar.
                            outLines.AddLast("due_1 = tmpvar[0];\n");
                            outLines.AddLast("due_2 = tmpvar[1];\n");
                            outLines.AddLast("due_3 = tmpvar[2];\n");
                            outLines.AddLast("due_4 = tmpvar[3];\n");
                            isMultipleAssign = false;

                        }

                        // Reached only after the whole block, end line included, has been removed
                        // from lines.
                        bHandled = true;
                    }
                }

            }
            catch (Exception excpt)
            {
                // Both utilities report the failure before it is rethrown unchanged; by then lines
                // may have lost the header and part of the body, while outLines holds none of the
                // buffered block.
                LoggerUtility.LogException(excpt, $"{nameof(BlockConverter)}.{nameof(Check_CaseAssignLine)}");
                NotificationUtility.NotifyException(excpt, $"{nameof(BlockConverter)}.{nameof(Check_CaseAssignLine)}");
                throw;
            }

            // These end messages are sent only on normal completion; a thrown exception skips
            // them.
            LoggerUtility.LogInfo($"Ending {nameof(BlockConverter)}.{nameof(Check_CaseAssignLine)}()");
            NotificationUtility.NotifyInfo($"Ending {nameof(BlockConverter)}.{nameof(Check_CaseAssignLine)}()");

            return bHandled;
        }

    }
}
