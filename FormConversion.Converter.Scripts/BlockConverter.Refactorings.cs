/*
 * Rewrites lines of a form script that use constructs such as downto loops, trailing if and unless
 * modifiers, %w word arrays, =~ matches and multiple assignment into for loops, explicit if
 * blocks, var declarations and helper calls. Methods returning bool inspect only the first line of
 * the pending list and, on a match, consume it (or, for make_date, the whole definition through
 * its end line), then either push replacement lines back onto the front of the list or append
 * converted lines to outLines. Methods taking the list by ref pass over every line, build a new
 * list, clear the old one and hand the new one back through the parameter. ScriptVariables decides
 * whether a var keyword or declaration is emitted, and Check_GetAddrAndOverflowCall adds the names
 * it declares. Every method logs and notifies at start and end, and logs, notifies and rethrows
 * any exception.
 */
using FormConversion.Shared;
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
		/// Looks only at the first pending line and, when it is a downto call with a block,
		/// replaces it at the head of lines with a counting-down for loop instead of writing it
		/// elsewhere. Returns true only when a rewrite happened; an empty list is left as is and
		/// returns false.
		/// </summary>
		public static bool RefactorDownToLoop(LinkedList<string> lines, ScriptVariables variableNames)
		{
			bool changesMade = false;
			LoggerUtility.LogInfo("Starting BlockConverter.RefactorDownToLoop()");
			NotificationUtility.NotifyInfo("Starting BlockConverter.RefactorDownToLoop()");
			try
			{
				// Block header alone on the line, with the body on later lines. Example:
				// "10.downto(1) { |i|" becomes "for (var i = 10; i >= 1; i--) {\n". The variable
				// must be letters only, so "|i2|" matches none of the three patterns.
				Regex matcher1 = new Regex(@"^(?<StartNumber>[0-9]+)(.downto\()(?<EndNumber>[0-9]+)(\))(\s*)({)(\s*)(\|)(?<Variable>[a-zA-Z]+)(\|)(\s*)$");
				// One-line do ... end form; CodeLine takes everything between the |variable| and
				// the final "end".
				Regex matcher2 = new Regex(@"^(?<StartNumber>[0-9]+)(.downto\()(?<EndNumber>[0-9]+)(\))(\s*)(do)(\s*)(\|)(?<Variable>[a-zA-Z]+)(\|)(\s*)(?<CodeLine>.*)(end)(\s*)$");
				// One-line brace form; CodeLine runs up to the last "}" on the line. "3.downto(0)
				// { |n| puts n }" yields three lines: the for header, the body indented by three
				// spaces, and a closing brace.
				Regex matcher3 = new Regex(@"^(?<StartNumber>[0-9]+)(.downto\()(?<EndNumber>[0-9]+)(\))(\s*)({)(\s*)(\|)(?<Variable>[a-zA-Z]+)(\|)(\s*)(?<CodeLine>.*)(})(\s*)$");
				if (lines.Any())
				{
					string firstLine = lines.First.Value;

					if (matcher1.Match(firstLine).Success)
					{
						// Each pattern is anchored with ^ and $, so Replace turns the whole line
						// into the template text rather than a fragment of it.
						string replacement = matcher1.Replace(firstLine, "for (var ${Variable} = ${StartNumber}; ${Variable} >= ${EndNumber}; ${Variable}--) {\n");
						lines.RemoveFirst();
						lines.AddFirst(replacement);
						changesMade = true;
					}
					else if (matcher2.Match(firstLine).Success)
					{
						// Both parts are taken from the same match before the line is removed;
						// part2 keeps only the body, indented three spaces.
						string part1 = matcher2.Replace(firstLine, "for (var ${Variable} = ${StartNumber}; ${Variable} >= ${EndNumber}; ${Variable}--) {\n");
						string part2 = matcher2.Replace(firstLine, "   ${CodeLine}\n");
						lines.RemoveFirst();
						// AddFirst pushes in reverse, so afterwards the list starts with header,
						// body, closing brace.
						lines.AddFirst("}\n");
						lines.AddFirst(part2);
						lines.AddFirst(part1);
						changesMade = true;
					}
					else if (matcher3.Match(firstLine).Success)
					{
						string part1 = matcher3.Replace(firstLine, "for (var ${Variable} = ${StartNumber}; ${Variable} >= ${EndNumber}; ${Variable}--) {\n");
						string part2 = matcher3.Replace(firstLine, "   ${CodeLine}\n");
						lines.RemoveFirst();
						lines.AddFirst("}\n");
						lines.AddFirst(part2);
						lines.AddFirst(part1);
						changesMade = true;
					}
				}
			}
			catch (Exception e)
			{
				// Failures are logged and notified with the method name and then rethrown with
				// throw;, so the caller still sees the original exception and stack.
				LoggerUtility.LogException(e, "BlockConverter.RefactorDownToLoop");
				NotificationUtility.NotifyException(e, "BlockConverter.RefactorDownToLoop");
				throw;
			}
			LoggerUtility.LogInfo("Ending BlockConverter.RefactorDownToLoop()");
			NotificationUtility.NotifyInfo("Ending BlockConverter.RefactorDownToLoop()");
			return changesMade;
		}

		/// <summary>
		/// Splits each line of the form "x = '%N.Mf' % (expr)" into a plain assignment of expr
		/// followed by a complexFixedString call on the same variable. An empty list is left
		/// unchanged.
		/// </summary>
		public static void Check_FloatFormattingTernary(ref LinkedList<string> lines)
		{
			LoggerUtility.LogInfo("Starting BlockConverter.Check_FloatFormattingTernary()");
			NotificationUtility.NotifyInfo("Starting BlockConverter.Check_FloatFormattingTernary()");
			try
			{
				if (lines.Any())
				{
					// Extra is greedy up to the last ")" before the end, so only the outer
					// parentheses are removed. Example: "  t = '%5.2f' % (a + b)" gives "  t = a +
					// b" and then "t = t.complexFixedString('2','5')".
					Regex matcher = new Regex(@"^(?<Spacers>\s*)(?<AssignVar>.*?[^\s=])(\s*)(=)(\s*)('%)(?<First>[0-9]+)(\.)(?<Second>[0-9]*)(f')(\s+)(%)(\s+)(\()(?<Extra>.*)(\))(\s*)$");
					LinkedList<string> output = new LinkedList<string>();
					foreach (var origLine in lines)
					{
						string line = origLine;
						if (matcher.Match(line).Success)
						{
							string assignment = matcher.Replace(line, "${AssignVar}");
							string first = matcher.Replace(line, "${First}");
							string second = matcher.Replace(line, "${Second}");
							// A format such as '%5.f' has no digits after the dot; "0" is used
							// then.
							if (second.Trim().Length <= 0)
							{ second = "0"; }

							// The plain assignment keeps the original indentation and is written
							// first; the formatted line that follows it has none.
							line = matcher.Replace(line, "${Spacers}${AssignVar} = ${Extra}");
							output.AddLast(line);
							line = $"{assignment} = {assignment}.complexFixedString('{second}','{first}')";
						}
						output.AddLast(line);
					}
					// Clear empties the list object the caller passed before the ref parameter is
					// pointed at the new list, so any other reference to the old list sees it
					// empty.
					lines.Clear();
					lines = output;
				}
			}
			catch (Exception e)
			{
				LoggerUtility.LogException(e, "BlockConverter.Check_FloatFormattingTernary");
				NotificationUtility.NotifyException(e, "BlockConverter.Check_FloatFormattingTernary");
				throw;
			}
			LoggerUtility.LogInfo("Ending BlockConverter.Check_FloatFormattingTernary()");
			NotificationUtility.NotifyInfo("Ending BlockConverter.Check_FloatFormattingTernary()");
		}

		/// <summary>
		/// Handles an if expression assigned with a one-digit '%D.Df' format: the format is dropped
		/// from the opening line, "): " becomes ") then " on it and on each line up to the closing
		/// "end", and after that "end" a line reapplying the format to the box variable is added.
		/// </summary>
		public static void Check_FloatFormattingIfAssignLine(ref LinkedList<string> lines)
		{
			LoggerUtility.LogInfo("Starting BlockConverter.Check_FloatFormattingIfAssignLine()");
			NotificationUtility.NotifyInfo("Starting BlockConverter.Check_FloatFormattingIfAssignLine()");
			try
			{
				if (lines.Any())
				{
					// First and Second are each one digit, and the target must look like
					// box<digits>_<digits> with a non-zero first digit. Example: "  box2_7 =
					// '%5.2f' % if (a): 1" becomes "  box2_7 = if (a) then 1", and after its end
					// "box2_7 = '%5.2f' % box2_7" is written.
					Regex matcher = new Regex(@"^(?<Spacers>\s*)(?<AssignBox>box[1-9][0-9]*_[0-9]+)(\s*)(=)(\s*)('%)(?<First>[0-9])(\.)(?<Second>[0-9])(f')(\s+)(%)(\s+)(if )(?<Extra>.*)$");
					LinkedList<string> output = new LinkedList<string>();
					// State carried from line to line: the box name and digits of the open if
					// expression, and whether one is open.
					string boxName = string.Empty;
					string first = string.Empty;
					string second = string.Empty;
					bool foundIfAssignment = false;
					foreach (var origLine in lines)
					{
						string line = origLine;
						if (matcher.Match(line).Success)
						{
							// A second match before the closing end overwrites the saved name and
							// digits.
							foundIfAssignment = true;
							boxName = matcher.Replace(line, "${AssignBox}");
							first = matcher.Replace(line, "${First}");
							second = matcher.Replace(line, "${Second}");

							line = matcher.Replace(line, "${Spacers}${AssignBox} = if ${Extra}");
							line = line.Replace("): ", ") then ");
						}
						else if (foundIfAssignment && (line.Trim() == "end"))
						{
							foundIfAssignment = false;
							output.AddLast(line);
							// The end line is written first, then this reformatting line, which
							// has no indentation.
							line = $"{boxName} = '%{first}.{second}f' % {boxName}";
						}
						else if (foundIfAssignment)
						{
							line = line.Replace("): ", ") then ");
						}
						output.AddLast(line);
					}
					lines.Clear();
					lines = output;
				}
			}
			catch (Exception e)
			{
				LoggerUtility.LogException(e, "BlockConverter.Check_FloatFormattingIfAssignLine");
				NotificationUtility.NotifyException(e, "BlockConverter.Check_FloatFormattingIfAssignLine");
				throw;
			}
			LoggerUtility.LogInfo("Ending BlockConverter.Check_FloatFormattingIfAssignLine()");
			NotificationUtility.NotifyInfo("Ending BlockConverter.Check_FloatFormattingIfAssignLine()");
		}
		/// <summary>
		/// Turns a box statement followed by a trailing if modifier into a three-line if block,
		/// with the box's own change written as an explicit assignment. Non-matching lines pass
		/// through; a null or empty list is left alone.
		/// </summary>
		public static void Check_InPlaceAssignWithIfCondition(ref LinkedList<string> lines)
		{
			LoggerUtility.LogInfo("Starting BlockConverter.Check_InPlaceAssignWithIfCondition()");
			NotificationUtility.NotifyInfo("Starting BlockConverter.Check_InPlaceAssignWithIfCondition()");
			try
			{
				if (lines != null && lines.Any())
				{
					// The statement part is an in-place change ("+= 1", ".strip!"), not a plain "="
					// assignment, which a later check converts, and does not end in "=", so
					// "box = if ..." is left to the if-assignment checks.
					Regex matcher = new Regex(@"^(\s*)(?<BoxName>box[1-9][0-9]*_[0-9]+)(?<Extra>(?!\s*=[^=~]).*[^=\s])(\s+)(if)(\s+)(?<Condition>.*?)(\s*)$");
					LinkedList<string> output = new LinkedList<string>();
					foreach (var origLine in lines)
					{
						string line = origLine;
						if (matcher.Match(origLine).Success)
						{
							// The "$" + "{...}" pieces join into ordinary ${...} group references.
							// Indentation is not carried over. Example: "box1_2.strip! if done"
							// gives "if (done)", "   box1_2 = box1_2.strip!" and "end".
							line = matcher.Replace(origLine, "if ($" + "{Condition})");
							output.AddLast(line);
							line = matcher.Replace(origLine, "   $" + "{BoxName} = $" + "{BoxName}$" + "{Extra}");
							output.AddLast(line);
							line = matcher.Replace(origLine, "end");
							output.AddLast(line);
						}
						else
						{
							output.AddLast(line);
						}
					}
					lines.Clear();
					lines = output;
				}
			}
			catch (Exception e)
			{
				LoggerUtility.LogException(e, "BlockConverter.Check_InPlaceAssignWithIfCondition");
				NotificationUtility.NotifyException(e, "BlockConverter.Check_InPlaceAssignWithIfCondition");
				throw;
			}
			LoggerUtility.LogInfo("Ending BlockConverter.Check_InPlaceAssignWithIfCondition()");
			NotificationUtility.NotifyInfo("Ending BlockConverter.Check_InPlaceAssignWithIfCondition()");
		}

		/// <summary>
		/// Joins a line that contains " end if " but ends in " =~" or " if" with the line after it,
		/// so the condition that follows " end if " sits on the same line, the form
		/// RefactorTrailingIfRegex splits. Other lines pass through; a null or empty list is left
		/// alone.
		/// </summary>
		public static void RefactorTrailingIfRegexWrap(ref LinkedList<string> lines)
		{
			LoggerUtility.LogInfo("Starting BlockConverter.RefactorTrailingIfRegex()");
			NotificationUtility.NotifyInfo("Starting BlockConverter.RefactorTrailingIfRegex()");
			try
			{
				// Matched with a space on both sides, so "endif", or "end if" at the very start of
				// a line, does not count.
				string stub = " end if ";
				string extraLine = string.Empty;
				if (lines != null && lines.Any())
				{
					LinkedList<string> output = new LinkedList<string>();
					foreach (var origLine in lines)
					{
						string line = origLine;
						if (line.Contains(stub))
						{
							// Example: "x end if a =~" followed by "/z/" is written as the one
							// line "x end if a =~ /z/"; the held line gets a trailing space first
							// so the two parts stay separated.
							if (line.Trim().EndsWith(" =~") || line.Trim().EndsWith(" if"))
							{
								if (!line.EndsWith(" "))
								{
									line += " ";
								}
								extraLine = line;
							}
							else
							{
								output.AddLast(line);
							}
						}
						else if (extraLine.Length > 0)
						{
							extraLine += line;
							output.AddLast(extraLine);
							extraLine = string.Empty;
						}
						else
						{
							output.AddLast(line);
						}
					}
					lines.Clear();
					lines = output;
				}
			}
			catch (Exception e)
			{
				LoggerUtility.LogException(e, "BlockConverter.RefactorTrailingIfRegex");
				NotificationUtility.NotifyException(e, "BlockConverter.RefactorTrailingIfRegex");
				throw;
			}
			LoggerUtility.LogInfo("Ending BlockConverter.RefactorTrailingIfRegex()");
			NotificationUtility.NotifyInfo("Ending BlockConverter.RefactorTrailingIfRegex()");
		}

		/// <summary>
		/// Splits each line at its first " end if " into an if block: the text after "end " becomes
		/// the if line, the text before it up to and including " end " becomes the indented body,
		/// and an "end" closes it. Each line is handled alone, so a condition continued on the next
		/// line stays split unless RefactorTrailingIfRegexWrap has joined it.
		/// </summary>
		public static void RefactorTrailingIfRegex(ref LinkedList<string> lines)
		{
			LoggerUtility.LogInfo("Starting BlockConverter.RefactorTrailingIfRegex()");
			NotificationUtility.NotifyInfo("Starting BlockConverter.RefactorTrailingIfRegex()");
			try
			{
				string stub = " end if ";
				if (lines != null && lines.Any())
				{
					LinkedList<string> output = new LinkedList<string>();
					foreach (var line in lines)
					{
						if (line.Contains(stub))
						{
							// Adding 5 moves past " end " (space, three letters, space), so
							// secondHalf starts with "if". Example: "  a.each do |v| p v end if
							// ok" gives "if ok", "     a.each do |v| p v end " and "end".
							int index = line.IndexOf(stub, StringComparison.Ordinal) + 5;
							string firstHalf = line.Substring(0, index);
							string secondHalf = line.Substring(index);
							output.AddLast(secondHalf);
							output.AddLast("   " + firstHalf);
							output.AddLast("end");
						}
						else
						{
							output.AddLast(line);
						}
					}
					lines.Clear();
					lines = output;
				}
			}
			catch (Exception e)
			{
				LoggerUtility.LogException(e, "BlockConverter.RefactorTrailingIfRegex");
				NotificationUtility.NotifyException(e, "BlockConverter.RefactorTrailingIfRegex");
				throw;
			}
			LoggerUtility.LogInfo("Ending BlockConverter.RefactorTrailingIfRegex()");
			NotificationUtility.NotifyInfo("Ending BlockConverter.RefactorTrailingIfRegex()");
		}

		/// <summary>
		/// When the first pending line is "def make_date(arg)", writes the text of
		/// StaticCode.MakeDateDef to outLines, one line per '\n'-separated piece with "\n" added
		/// back, and drops the old definition from lines; returns whether it did.
		/// </summary>
		public static bool Check_MakeDateDef(LinkedList<string> lines, LinkedList<string> outLines)
		{
			bool changesMade = false;
			LoggerUtility.LogInfo("Starting BlockConverter.Check_MakeDateDef()");
			NotificationUtility.NotifyInfo("Starting BlockConverter.Check_MakeDateDef()");
			try
			{
				if (lines != null && lines.Any())
				{
					// The argument must be letters only; matcher2 accepts "end" in any letter case
					// with only whitespace around it.
					Regex matcher1 = new Regex(@"^(\s*)(def)(\s+)(make_date)(\()([a-zA-Z]+)(\))(\s*)$");
					Regex matcher2 = new Regex(@"^(\s*)([eE][nN][dD])(\s*)$");
					string firstLine = lines.First.Value;
					if (matcher1.Match(firstLine).Success)
					{
						string newMakeDate = StaticCode.MakeDateDef;
						foreach (string l in newMakeDate.Split('\n'))
						{
							outLines.AddLast(l + "\n");
						}

						// Removes lines from the def up to the first end-only line, then that line
						// too. If no such line follows, lines.First becomes null and the resulting
						// exception is logged, notified and rethrown.
						while(!matcher2.Match(firstLine).Success)
						{
							lines.RemoveFirst();
							firstLine = lines.First.Value;
						}
						lines.RemoveFirst();
						changesMade = true;
					}
				}
			}
			catch (Exception e)
			{
				LoggerUtility.LogException(e, "BlockConverter.Check_MakeDateDef");
				NotificationUtility.NotifyException(e, "BlockConverter.Check_MakeDateDef");
				throw;
			}
			LoggerUtility.LogInfo("Ending BlockConverter.Check_MakeDateDef()");
			NotificationUtility.NotifyInfo("Ending BlockConverter.Check_MakeDateDef()");
			return changesMade;
		}

		/// <summary>
		/// When the first pending line assigns a parenthesized "=~" test, appends five lines to
		/// outLines that build a regex object, run it with exec and, when that finds matches, set
		/// the variable with test; the line is then removed from lines. Returns whether it did.
		/// </summary>
		public static bool Check_AssignSimpleRegex(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames)
		{
			bool changesMade = false;
			LoggerUtility.LogInfo("Starting BlockConverter.Check_AssignSimpleRegex()");
			NotificationUtility.NotifyInfo("Starting BlockConverter.Check_AssignSimpleRegex()");
			try
			{
				if (lines != null && lines.Any())
				{
					// Comparee stops at the first " =~ ", and Comparer must run from a slash to
					// the slash before the closing parenthesis. Example: "ok = (name =~ /^A/)"
					// yields "var reg = /^A/;", "var myMatches = reg.exec(name);", the if line,
					// "ok = reg.test(name);" and "}".
					Regex matcher = new Regex(@"^(\s*)(?<Variable>[a-zA-Z0-9_]+)(\s*)(=)(\s*)(\()(?<Comparee>.*?)( =~ )(?<Comparer>\/.*?\/)(\))(\s*)$");
					string firstLine = lines.First.Value;
					if (matcher.Match(firstLine).Success)
					{
						string variable = matcher.Replace(firstLine, "${Variable}");
						string comparee = matcher.Replace(firstLine, "${Comparee}");
						string comparer = matcher.Replace(firstLine, "${Comparer}");

						// The var keyword is left off when reg, or below myMatches, is already in
						// variableNames.
						string newOutLine = !variableNames.Contains("reg") ? $"var reg = {comparer};\n" : $"reg = {comparer};\n";
						outLines.AddLast(newOutLine);
						newOutLine = !variableNames.Contains("myMatches") ? $"var myMatches = reg.exec({comparee});\n" : $"myMatches = reg.exec({comparee});\n";
						outLines.AddLast(newOutLine);
						newOutLine = "if (myMatches != null && myMatches.length > 0) {\n";
						outLines.AddLast(newOutLine);

						newOutLine = $"{variable} = reg.test({comparee});\n";
						outLines.AddLast(newOutLine);
						outLines.AddLast("}\n");
						lines.RemoveFirst();
						changesMade = true;
					}
				}
			}
			catch (Exception e)
			{
				LoggerUtility.LogException(e, "BlockConverter.Check_AssignSimpleRegex");
				NotificationUtility.NotifyException(e, "BlockConverter.Check_AssignSimpleRegex");
				throw;
			}
			LoggerUtility.LogInfo("Ending BlockConverter.Check_AssignSimpleRegex()");
			NotificationUtility.NotifyInfo("Ending BlockConverter.Check_AssignSimpleRegex()");
			return changesMade;
		}

		/// <summary>
		/// Expands each "print entity, value unless condition" line whose condition
		/// ParseMultipartOrCondition can split into a nested if/else chain, one level per part,
		/// with the setValue call in the innermost else; other lines pass through unchanged.
		/// </summary>
		public static void RefactorMultipartPrintLine(ref LinkedList<string> lines)
		{
			LoggerUtility.LogInfo("Starting BlockConverter.RefactorMultipartPrintLine()");
			NotificationUtility.NotifyInfo("Starting BlockConverter.RefactorMultipartPrintLine()");
			try
			{
				if (lines != null && lines.Any())
				{
					Regex matcher = new Regex(@"^\s*(print)\s*(?<Entity>.*?)(,)\s+(?<Value>.*?[^\s])(\s*)(unless)(\s*)(?<Condition>.*?[^\s])(\s*)$");
					LinkedList<string> output = new LinkedList<string>();
					foreach (var origLine in lines)
					{
						string line = origLine;
						if (matcher.Match(origLine).Success)
						{
							string entireCondition = matcher.Replace(origLine, "${Condition}");
							string entity = matcher.Replace(origLine, "${Entity}");
							string value = matcher.Replace(origLine, "${Value}");
							var dict = new Dictionary<string, string>();
							// When the condition cannot be split, the print line is kept as it
							// is, and Check_PrintLine converts its unless condition later.
							if ( ParseMultipartOrCondition(entireCondition, dict) )
							{
								// Each part is wrapped in parentheses unless it already starts
								// with "(" and ends with ")", and each level is indented three
								// more spaces by PadLeft. With parts a and b the block reads "if
								// (a)", "else", "   if (b)", "   else", "
								// SFForms.StorageManager.setValue(formInstanceId, e, v)", "
								// end", "end", so setValue is reached only when every part is
								// false.
								int spaceAdjust = 0;
								string newLines = string.Empty;
								string working;
								foreach (var condition in dict)
								{
									working = condition.Value.Trim();
									if (!working.StartsWith("(") || !working.EndsWith(")"))
									{
										working = "(" + working + ")";
									}
									working = $"if {working}\n";
									newLines += working.PadLeft(working.Length + (3 * spaceAdjust));
									working = "else\n";
									newLines += working.PadLeft(working.Length + (3 * spaceAdjust));
									++spaceAdjust;
								}
								// spaceAdjust now equals the number of parts, the depth of the
								// innermost else.
								working = $"SFForms.StorageManager.setValue(formInstanceId, {entity.Trim()}, {value.Trim()})\n";
								newLines += working.PadLeft(working.Length + (3 * spaceAdjust));
								--spaceAdjust;
								for (int i = 0; i < dict.Count; i++)
								{
									working = "end\n";
									newLines += working.PadLeft(working.Length + (3 * spaceAdjust));
									--spaceAdjust;
								}
								// The built text is split back into lines without their "\n"; the
								// original line's indentation is not used, and an empty line is
								// written after the block.
								var arrayLines = newLines.Split(new []{"\n"}, StringSplitOptions.RemoveEmptyEntries );
								if (arrayLines.Length > 0)
								{
									for (int i = 0; i < arrayLines.Length; i++)
									{
										output.AddLast(arrayLines[i]);
									}

									output.AddLast(string.Empty);
								}
							}
							else
							{
								output.AddLast(line);
							}
						}
						else
						{
							output.AddLast(line);
						}
					}
					lines.Clear();
					lines = output;
				}
			}
			catch (Exception e)
			{
				LoggerUtility.LogException(e, "BlockConverter.RefactorMultipartPrintLine");
				NotificationUtility.NotifyException(e, "BlockConverter.RefactorMultipartPrintLine");
				throw;
			}
			LoggerUtility.LogInfo("Ending BlockConverter.RefactorMultipartPrintLine()");
			NotificationUtility.NotifyInfo("Ending BlockConverter.RefactorMultipartPrintLine()");
		}

		/// <summary>
		/// Joins a %w{ or %W{ word-array assignment that opens on one line and closes on a later
		/// one into a single trimmed line; one-line arrays and other lines pass through unchanged.
		/// </summary>
		public static void RefactorMultiplineArray(ref LinkedList<string> lines)
		{
			LoggerUtility.LogInfo("Starting BlockConverter.RefactorMultiplineArray()");
			NotificationUtility.NotifyInfo("Starting BlockConverter.RefactorMultiplineArray()");
			try
			{
				if (lines != null && lines.Any())
				{
					Regex matcher = new Regex(@"^(\s*)(?<Variable>\w+)(\s*)(=)(\s*)(?<ControlChar>%w|%W)(?<LeftBrace>\{)");
					// isCollecting is true from the opening line until a line ending in "}", and
					// tempStorage holds the text joined so far.
					bool isCollecting = false;
					string tempStorage = string.Empty;
					LinkedList<string> output = new LinkedList<string>();
					foreach (var line in lines)
					{
						if (matcher.Match(line).Success)
						{
							// An opening line that already ends in "}" is complete and is written
							// unchanged.
							if (!line.Trim().EndsWith("}") && !isCollecting)
							{
								isCollecting = true;
								tempStorage = line.Trim();
							}
							else
							{
								output.AddLast(line);
							}
						}
						else if (isCollecting)
						{
							// Trimmed continuation lines are joined with one space, the words'
							// separator, until one ends in "}". Example: "a = %w{x" followed by
							// "y}" becomes "a = %w{x y}".
							tempStorage += " " + line.Trim();
							if (line.Trim().EndsWith("}"))
							{
								output.AddLast(tempStorage);
								tempStorage = string.Empty;
								isCollecting = false;
							}
						}
						else
						{
							output.AddLast(line);
						}
					}
					lines.Clear();
					lines = output;
				}
			}
			catch (Exception e)
			{
				LoggerUtility.LogException(e, "BlockConverter.RefactorMultiplineArray");
				NotificationUtility.NotifyException(e, "BlockConverter.RefactorMultiplineArray");
				throw;
			}
			LoggerUtility.LogInfo("Ending BlockConverter.RefactorMultiplineArray()");
			NotificationUtility.NotifyInfo("Ending BlockConverter.RefactorMultiplineArray()");
		}

		/// <summary>
		/// Splits a line that is exactly "else 0 end", with any spacing, into "else 0" keeping the
		/// indentation and an unindented "end"; both are written with a trailing "\n".
		/// </summary>
		public static void RefactorElseTrailingEnd(ref LinkedList<string> lines)
		{
			LoggerUtility.LogInfo("Starting BlockConverter.RefactorElseTrailingEnd()");
			NotificationUtility.NotifyInfo("Starting BlockConverter.RefactorElseTrailingEnd()");
			try
			{
				if (lines != null && lines.Any())
				{
					Regex matcher = new Regex(@"^(?<LeadingSpaces>\s*)(?<Else>else)(\s+)(?<Condition>0)(\s+)(?<End>end)(\s*)$");
					LinkedList<string> output = new LinkedList<string>();
					foreach (var line in lines)
					{
						if (matcher.Match(line).Success)
						{
							// Condition matches only the literal 0, so "else 1 end" or "else x
							// end" is left as it is.
							string newLine = matcher.Replace(line, "${LeadingSpaces}${Else} ${Condition}\n");
							output.AddLast(newLine);
							newLine = matcher.Replace(line, "${End}\n");
							output.AddLast(newLine);
						}
						else
						{
							output.AddLast(line);
						}
					}
					lines.Clear();
					lines = output;
				}
			}
			catch (Exception e)
			{
				LoggerUtility.LogException(e, "BlockConverter.RefactorElseTrailingEnd");
				NotificationUtility.NotifyException(e, "BlockConverter.RefactorElseTrailingEnd");
				throw;
			}
			LoggerUtility.LogInfo("Ending BlockConverter.RefactorElseTrailingEnd()");
			NotificationUtility.NotifyInfo("Ending BlockConverter.RefactorElseTrailingEnd()");
		}

		/// <summary>
		/// When the first pending line unpacks get_addr_and_overflow into one of the pairs
		/// mail_addr, perm_addr or prep_addr and its _over name, writes declarations for tmpArray
		/// and both names unless variableNames already has them, then the call into tmpArray and
		/// the two element copies, and removes the line; returns whether it did.
		/// </summary>
		public static bool Check_GetAddrAndOverflowCall(LinkedList<string> lines, LinkedList<string> outLines, ScriptVariables variableNames)
		{
			bool changesMade = false;
			LoggerUtility.LogInfo("Starting BlockConverter.Check_GetAddrAndOverflowCall()");
			NotificationUtility.NotifyInfo("Starting BlockConverter.Check_GetAddrAndOverflowCall()");
			try
			{
				if (lines != null && outLines != null && lines.Any())
				{
					// FunctionCall runs from the function name to the last ")" on the line, since
					// only whitespace may follow it. Example: "mail_addr, mail_addr_over =
					// get_addr_and_overflow(a, 30)" gives "tmpArray = get_addr_and_overflow(a,
					// 30);", "mail_addr = tmpArray[0];" and "mail_addr_over = tmpArray[1];", after
					// any needed declarations.
					Regex MailMatch = new Regex(@"^(\s*)(mail_addr)(\s*)(,)(\s*)(mail_addr_over)(\s*)(=)(\s*)(?<FunctionCall>get_addr_and_overflow\(.*?\))(\s*)$");
					Regex PermMatch = new Regex(@"^(\s*)(perm_addr)(\s*)(,)(\s*)(perm_addr_over)(\s*)(=)(\s*)(?<FunctionCall>get_addr_and_overflow\(.*?\))(\s*)$");
					Regex PrepMatch = new Regex(@"^(\s*)(prep_addr)(\s*)(,)(\s*)(prep_addr_over)(\s*)(=)(\s*)(?<FunctionCall>get_addr_and_overflow\(.*?\))(\s*)$");
					string firstLine = lines.First.Value;
					if (MailMatch.Match(firstLine).Success)
					{
						if (!variableNames.Contains("tmpArray"))
						{
							// Each name is recorded in variableNames as it is declared, so later
							// calls sharing the same variableNames do not declare it again.
							variableNames.Add("tmpArray", true, true);
							outLines.AddLast("var tmpArray : string[];\n");
						}
						if (!variableNames.Contains("mail_addr"))
						{
							variableNames.Add("mail_addr", true, true);
							outLines.AddLast("var mail_addr : string;\n");
						}
						if (!variableNames.Contains("mail_addr_over"))
						{
							variableNames.Add("mail_addr_over", true, true);
							outLines.AddLast("var mail_addr_over : string;\n");
						}
						string newLine = MailMatch.Replace(firstLine, "tmpArray = ${FunctionCall};\n");
						outLines.AddLast(newLine);
						outLines.AddLast("mail_addr = tmpArray[0];\n");
						outLines.AddLast("mail_addr_over = tmpArray[1];\n");
						lines.RemoveFirst();
						changesMade = true;
					}
					else if (PermMatch.Match(firstLine).Success)
					{
						// Same steps as the mail pair, for perm_addr and perm_addr_over.
						if (!variableNames.Contains("tmpArray"))
						{
							variableNames.Add("tmpArray", true, true);
							outLines.AddLast("var tmpArray : string[];\n");
						}
						if (!variableNames.Contains("perm_addr"))
						{
							variableNames.Add("perm_addr", true, true);
							outLines.AddLast("var perm_addr : string;\n");
						}
						if (!variableNames.Contains("perm_addr_over"))
						{
							variableNames.Add("perm_addr_over", true, true);
							outLines.AddLast("var perm_addr_over : string;\n");
						}
						string newLine = PermMatch.Replace(firstLine, "tmpArray = ${FunctionCall};\n");
						outLines.AddLast(newLine);
						outLines.AddLast("perm_addr = tmpArray[0];\n");
						outLines.AddLast("perm_addr_over = tmpArray[1];\n");
						lines.RemoveFirst();
						changesMade = true;
					}
					else if (PrepMatch.Match(firstLine).Success)
					{
						// Same steps as the mail pair, for prep_addr and prep_addr_over.
						if (!variableNames.Contains("tmpArray"))
						{
							variableNames.Add("tmpArray", true, true);
							outLines.AddLast("var tmpArray : string[];\n");
						}
						if (!variableNames.Contains("prep_addr"))
						{
							variableNames.Add("prep_addr", true, true);
							outLines.AddLast("var prep_addr : string;\n");
						}
						if (!variableNames.Contains("prep_addr_over"))
						{
							variableNames.Add("prep_addr_over", true, true);
							outLines.AddLast("var prep_addr_over : string;\n");
						}
						string newLine = PrepMatch.Replace(firstLine, "tmpArray = ${FunctionCall};\n");
						outLines.AddLast(newLine);
						outLines.AddLast("prep_addr = tmpArray[0];\n");
						outLines.AddLast("prep_addr_over = tmpArray[1];\n");
						lines.RemoveFirst();
						changesMade = true;
					}
				}
			}
			catch (Exception e)
			{
				LoggerUtility.LogException(e, "BlockConverter.Check_GetAddrAndOverflowCall");
				NotificationUtility.NotifyException(e, "BlockConverter.Check_GetAddrAndOverflowCall");
				throw;
			}
			LoggerUtility.LogInfo("Ending BlockConverter.Check_GetAddrAndOverflowCall()");
			NotificationUtility.NotifyInfo("Ending BlockConverter.Check_GetAddrAndOverflowCall()");
			return changesMade;
		}
	}
}
