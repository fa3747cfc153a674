/*
 * Recognises Ruby-style list loops at the head of a line list and rewrites each into a
 * JavaScript-style for loop over the same list name. The list forms are name.each do |x| ... end,
 * a 6.step loop and an ssn_array.each_index loop, and the new loops read and write form values
 * through SFForms.StorageManager. Each Check_ method decides from lines.First whether to act; on a
 * match it removes the recognised source lines from the front of lines, appends replacement lines,
 * each ending in a newline, to the end of outLines and returns true, and otherwise returns false.
 * The methods share no state, so a caller can try them one after another on the same pair of
 * lists, and a true result means the head of lines has moved on. Each method logs and notifies on
 * entry and on normal exit, and on an exception logs and notifies it under its own name before
 * rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using FormConversion.Shared.Contracts;

namespace FormConversion.Converter.Scripts
{
	public static partial class BlockConverter
	{
		#region Public Methods

		/// <summary>
		/// Converts a round_list loop, one-line or multi-line, into a loop that turns blank stored
		/// values into '0.0' and writes every entry back through to_f().fixed(0). It returns true
		/// only when the trimmed first line starts with the loop header; on false nothing is
		/// removed from lines or added to outLines.
		/// </summary>
		public static bool Check_RoundList (LinkedList<string> lines, LinkedList<string> outLines)
		{
			// found becomes true only after the replacement has been copied into outLines, and it
			// is the only result the caller gets.
			bool found = false;

			// The entry messages are written before any check, so they appear even when the method
			// returns false; the matching exit messages are skipped when an exception escapes.
			LoggerUtility.LogInfo ("Starting BlockConverter.Check_RoundList()");
			NotificationUtility.NotifyInfo ("Starting BlockConverter.Check_RoundList()");

			try
			{
				// Any() guards the lines.First read below, which is null on an empty list; an
				// empty list simply returns false.
				if (lines.Any ())
				{
					string currentLine = lines.First.Value;

					//round_list.each do |x|
					//	eval (x + ' = 0.0') if SFForms.StorageManager.getValue(formInstanceId, x).empty?
					//	eval (x + " = '%0.0f' % #{x}.to_f")
					//end

					if (currentLine.Trim ().StartsWith ("round_list.each do |x|"))
					{
						// A header line that also ends in 'end' holds the whole loop, so removing
						// that single line consumes the block.
						if (currentLine.Trim ().EndsWith ("end"))
							lines.RemoveFirst ();
						else // is a multi-line block; loop until we find it's end; then remove that final end as well
						{
							// Removes the header and each body line in turn until the head of
							// lines is a line that is exactly 'end' after trimming; lines that
							// merely end in 'end' do not stop it. If the list runs out first,
							// lines.First becomes null and reading its Value throws, which the
							// catch below reports and rethrows.
							while (currentLine.Trim () != "end")
							{
								lines.RemoveFirst ();
								currentLine = lines.First.Value;
							}

							// Drops the closing 'end' found by the loop, so the next converter
							// starts at the line after the block.
							lines.RemoveFirst ();
						}

						LinkedList<string> replacementLines = new LinkedList<string> ();

						replacementLines.AddLast ("for (var idx = 0; idx < round_list.length; idx++)\n");
						replacementLines.AddLast ("{\n");
						replacementLines.AddLast ("    var value = SFForms.StorageManager.getValue(formInstanceId, round_list[idx]);\n");
						replacementLines.AddLast ("    if (value.trim().isEmpty())\n");
						replacementLines.AddLast ("    {\n");
						// Blank or whitespace-only values are replaced by the text '0.0' so that
						// the fixed(0) line below receives '0.0' instead of blank text.
						replacementLines.AddLast ("        value = '0.0';\n");
						replacementLines.AddLast ("    }\n");
						replacementLines.AddLast ("    SFForms.StorageManager.setValue(formInstanceId, round_list[idx], value.to_f().fixed(0));\n");
						replacementLines.AddLast ("}\n");

						// Replacement lines keep their order and go after anything earlier
						// converters already put in outLines.
						foreach (string line in replacementLines)
						{
							outLines.AddLast (line);
						}
						found = true;
					}
				}
			}
			catch (Exception e)
			{
				// The exception is logged and notified under this method's name and then rethrown
				// with throw;, so the caller receives the original exception and stack trace, and
				// the Ending messages are not written.
				LoggerUtility.LogException (e, "BlockConverter.Check_RoundList");
				NotificationUtility.NotifyException (e, "BlockConverter.Check_RoundList");
				throw;
			}

			LoggerUtility.LogInfo ("Ending BlockConverter.Check_RoundList()");
			NotificationUtility.NotifyInfo ("Ending BlockConverter.Check_RoundList()");

			return found;
		}

		/// <summary>
		/// Handles only the one-line form of a round_blue_list loop: the trimmed first line must
		/// both start with the header and end with 'end'. A multi-line round_blue_list block is
		/// left in lines and false is returned. The emitted loop matches the round_list one but
		/// indexes round_blue_list.
		/// </summary>
		public static bool Check_RoundBlueList (LinkedList<string> lines, LinkedList<string> outLines)
		{
			bool found = false;

			LoggerUtility.LogInfo ("Starting BlockConverter.Check_RoundBlueList()");
			NotificationUtility.NotifyInfo ("Starting BlockConverter.Check_RoundBlueList()");

			try
			{
				if (lines.Any ())
				{
					string currentLine = lines.First.Value;

					// round_blue_list.each do |x|
					//     eval (x + ' = 0.0') if SFForms.StorageManager.getValue(formInstanceId, x).empty?
					//     eval (x + " = '%0.0f' % #{x}.to_f")
					// end

					if (currentLine.Trim ().StartsWith ("round_blue_list.each do |x|") && currentLine.Trim ().EndsWith ("end"))
					{
						// The whole block is on this one line, so a single removal consumes it.
						lines.RemoveFirst ();

						LinkedList<string> replacementLines = new LinkedList<string> ();

						replacementLines.AddLast ("for (var idx = 0; idx < round_blue_list.length; idx++)\n");
						replacementLines.AddLast ("{\n");
						replacementLines.AddLast ("    var value = SFForms.StorageManager.getValue(formInstanceId, round_blue_list[idx]);\n");
						replacementLines.AddLast ("    if (value.trim().isEmpty())\n");
						replacementLines.AddLast ("    {\n");
						replacementLines.AddLast ("        value = '0.0';\n");
						replacementLines.AddLast ("    }\n");
						replacementLines.AddLast ("    SFForms.StorageManager.setValue(formInstanceId, round_blue_list[idx], value.to_f().fixed(0));\n");
						replacementLines.AddLast ("}\n");

						foreach (string line in replacementLines)
						{
							outLines.AddLast (line);
						}
						found = true;
					}
				}
			}
			catch (Exception e)
			{
				LoggerUtility.LogException (e, "BlockConverter.Check_RoundBlueList");
				NotificationUtility.NotifyException (e, "BlockConverter.Check_RoundBlueList");
				throw;
			}

			LoggerUtility.LogInfo ("Ending BlockConverter.Check_RoundBlueList()");
			NotificationUtility.NotifyInfo ("Ending BlockConverter.Check_RoundBlueList()");

			return found;
		}

		/// <summary>
		/// Converts a green_list loop whose kind is decided by CheckGreenListVersion, applied to
		/// the block returned by GetGreenListDoBlock. Unlike the other converters it accepts a null
		/// lines and returns false for it. Version 1 emits a loop that writes each non-empty value
		/// back as value.fixedString(2), any other positive version emits a loop that only reads
		/// the value, and zero or less is raised as an error.
		/// </summary>
		public static bool Check_GreenList (LinkedList<string> lines, LinkedList<string> outLines)
		{
			bool found = false;

			LoggerUtility.LogInfo ("Starting BlockConverter.Check_GreenList()");
			NotificationUtility.NotifyInfo ("Starting BlockConverter.Check_GreenList()");

			try
			{
				// The null, empty and header tests run before either helper is called, so the
				// helpers only see a list whose first line starts with the green_list header; this
				// method removes nothing from lines itself.
				if (lines != null && lines.Any () && lines.First.Value.Trim ().StartsWith ("green_list.each do |x|"))
				{
					// The gathered block is used only to choose the version; the emitted text does
					// not depend on its content.
					int version = CheckGreenListVersion (GetGreenListDoBlock (lines));
					if (version > 0)
					{
						// green_list.each do |x|
						//	if (SFForms.StorageManager.getValue(formInstanceId, x) != "")
						//		eval (x + '.replace((' + x + '.to_f / 1).toString("' + ruby_format + '"))')
						//	end
						// end

						LinkedList<string> replacementLines = new LinkedList<string> ();

						replacementLines.AddLast ("for (var idx = 0; idx < green_list.length; idx++)\n");
						replacementLines.AddLast ("{\n");
						replacementLines.AddLast ("    var value = SFForms.StorageManager.getValue(formInstanceId, green_list[idx]);\n");
						// Only version 1 gets a statement that writes back; version 2, for
						// example, yields a four-line loop whose single statement reads value.
						if (version == 1)
						{
							replacementLines.AddLast ("    if (!value.isEmpty()) { SFForms.StorageManager.setValue(formInstanceId, green_list[idx], value.fixedString(2)); }\n");
						}
						replacementLines.AddLast ("}\n");

						foreach (string line in replacementLines)
						{
							outLines.AddLast (line);
						}
						found = true;
					}
					else
					{
						// An unrecognised green_list block is fatal: the ApplicationException
						// thrown here is caught by the handler below, logged and notified again as
						// an exception and rethrown, so once the header matches the method never
						// returns false.
						LoggerUtility.LogWarning ("Could not determine green_list code block version.");
						NotificationUtility.NotifyWarning ("Could not determine green_list code block version.");
						throw new System.ApplicationException ();
					}
				}
			}
			catch (Exception e)
			{
				LoggerUtility.LogException (e, "BlockConverter.Check_GreenList");
				NotificationUtility.NotifyException (e, "BlockConverter.Check_GreenList");
				throw;
			}

			LoggerUtility.LogInfo ("Ending BlockConverter.Check_GreenList()");
			NotificationUtility.NotifyInfo ("Ending BlockConverter.Check_GreenList()");

			return found;
		}

		/// <summary>
		/// Converts a blue_list loop, choosing the emitted body by a version number. A one-line
		/// block gets its version from fixed text fragments in that line, while a multi-line block
		/// is gathered by GetBlueListDoBlock and classified by CheckBlueListVersion. Versions 3, 5,
		/// 7 and 9 can come only from the multi-line path, since the one-line tests assign just 1,
		/// 2, 4, 6 or 8. Unlike Check_GreenList, an unknown version only produces warnings and a
		/// false result.
		/// </summary>
		public static bool Check_BlueList (LinkedList<string> lines, LinkedList<string> outLines)
		{
			bool found = false;

			LoggerUtility.LogInfo ("Starting BlockConverter.Check_BlueList()");
			NotificationUtility.NotifyInfo ("Starting BlockConverter.Check_BlueList()");

			try
			{
				if (lines.Any ())
				{
					string currentLine = lines.First.Value;

					//blue_list.each do |x|
					//	eval (x + ' = 0.0') if SFForms.StorageManager.getValue(formInstanceId, x).empty?
					//	eval (x + " = '%0.0f' % #{x}.to_f")
					//end

					if (currentLine.Trim ().StartsWith ("blue_list.each do |x|"))
					{
						// blockLines stays empty on the one-line path; it is filled only for
						// multi-line blocks and serves only as warning text when no version is
						// found.
						List<string> blockLines = new List<string> ();
						// 0 means no known form was recognised; only a positive version produces
						// output.
						int version = 0;

						// The one-line test needs ' end' with a leading space after trimming, so a
						// header line ending in a word such as 'xend' goes down the multi-line
						// path instead.
						if (currentLine.Trim ().EndsWith (" end"))
						{
							// The fragment tests run in order and the first hit wins; two
							// different fragments both give version 1, and a line holding only the
							// fixedString(0) fragment gets version 6.
							if (currentLine.Contains ("eval(\"'%0.0f' % #{x}.to_f\")") || currentLine.Contains ("eval(\"'%0.0f' % (#{x})\")"))
							{
								version = 1;
							}
							else if (currentLine.Contains ("eval(\"#{x}.replace($CUR % #{x}.to_f)\")"))
							{
								version = 2;
							}
							else if (currentLine.Contains ("eval(\"#{x}.to_f.round\")"))
							{
								version = 4;
							}
							else if (currentLine.Contains ("eval(\"(#{x}).fixedString(0)\")"))
							{
								version = 6;
							}
							else if (currentLine.Contains ("eval(\"#{x}.replace((#{x}.delete('^0-9-').to_f / 100.0).toString())\")"))
							{
								version = 8;
							}
							else
							{
								// Braces in the source line, such as those of #{x}, are doubled
								// before the line goes into str; string.Format does not parse its
								// arguments, so str carries the doubled braces.
								string str = string.Format ("Could not determine blue_list code block version. {0}", currentLine.Replace ("{", "{{").Replace ("}", "}}"));
								LoggerUtility.LogWarning (str);
								NotificationUtility.NotifyWarning (str);
							}
							// The one-line block is removed whether or not a version was found, so
							// a false result on this path still leaves lines one line shorter.
							lines.RemoveFirst ();
						}
						else // is a multi-line block
						{
							// This method removes none of the multi-line block's lines here; the
							// helpers receive the whole list.
							blockLines = GetBlueListDoBlock (lines);
							version = CheckBlueListVersion (blockLines);
						}

						// Every positive version shares the loop header, the getValue line and the
						// closing brace; the switch fills in only the body.
						if (version > 0)
						{
							LinkedList<string> replacementLines = new LinkedList<string> ();

							replacementLines.AddLast ("for (var idx = 0; idx < blue_list.length; idx++)\n");
							replacementLines.AddLast ("{\n");
							replacementLines.AddLast ("    var value = SFForms.StorageManager.getValue(formInstanceId, blue_list[idx]);\n");
							// Most bodies write the reformatted value back and then emit an eval
							// that assigns the stored value's to_f() to the script variable named
							// by the list entry.
							switch (version)
							{
								// Version 1 defaults an empty value to '0.0' before fixed(0),
								// testing value.isEmpty() with no trim() call, unlike the
								// round_list loop.
								case 1:
									replacementLines.AddLast ("    if (value.isEmpty()) { value = '0.0'; }\n");
									replacementLines.AddLast ("    SFForms.StorageManager.setValue(formInstanceId, blue_list[idx], value.fixed(0));\n");
									replacementLines.AddLast ("    eval(blue_list[idx] + \" = SFForms.StorageManager.getValue(formInstanceId, blue_list[idx]).to_f()\");\n");
									break;

								// Version 2 uses a variable named precision that nothing emitted
								// here declares, so the surrounding generated script has to
								// provide it.
								case 2:
									replacementLines.AddLast ("    if (!value.isEmpty()) {\n");
									replacementLines.AddLast ("        SFForms.StorageManager.setValue(formInstanceId, blue_list[idx], value.fixed(precision));\n");
									replacementLines.AddLast ("        eval(blue_list[idx] + \" = SFForms.StorageManager.getValue(formInstanceId, blue_list[idx]).to_f()\");\n");
									replacementLines.AddLast ("    }\n");
									break;

								case 3:
									replacementLines.AddLast ("    if (!value.isEmpty()) {\n");
									// Version 3 stores the text of the rounded number with a '.'
									// appended.
									replacementLines.AddLast ("        SFForms.StorageManager.setValue(formInstanceId, blue_list[idx], value.to_f().round().toString() + '.');\n");
									replacementLines.AddLast ("        eval(blue_list[idx] + \" = SFForms.StorageManager.getValue(formInstanceId, blue_list[idx]).to_f()\");\n");
									replacementLines.AddLast ("    }\n");
									break;

								case 4:
									// Version 4 has no empty check, so blank values also pass
									// through to_f().round() and are written back.
									replacementLines.AddLast ("    SFForms.StorageManager.setValue(formInstanceId, blue_list[idx], value.to_f().round());\n");
									replacementLines.AddLast ("    eval(blue_list[idx] + \" = SFForms.StorageManager.getValue(formInstanceId, blue_list[idx]).to_f()\");\n");
									break;

								// Versions 5 and 7 emit identical bodies, writing
								// value.fixedString(2) for non-empty values.
								case 5:
									replacementLines.AddLast ("    if (!value.isEmpty()) {\n");
									replacementLines.AddLast ("        SFForms.StorageManager.setValue(formInstanceId, blue_list[idx], value.fixedString(2));\n");
									replacementLines.AddLast ("        eval(blue_list[idx] + \" = SFForms.StorageManager.getValue(formInstanceId, blue_list[idx]).to_f()\");\n");
									replacementLines.AddLast ("    }\n");
									break;

								case 6:
									replacementLines.AddLast ("    if (!value.isEmpty()) {\n");
									replacementLines.AddLast ("        SFForms.StorageManager.setValue(formInstanceId, blue_list[idx], value.fixedString(0));\n");
									replacementLines.AddLast ("        eval(blue_list[idx] + \" = SFForms.StorageManager.getValue(formInstanceId, blue_list[idx]).to_f()\");\n");
									replacementLines.AddLast ("    }\n");
									break;

								case 7:
									replacementLines.AddLast ("    if (!value.isEmpty()) {\n");
									replacementLines.AddLast ("        SFForms.StorageManager.setValue(formInstanceId, blue_list[idx], value.fixedString(2));\n");
									replacementLines.AddLast ("        eval(blue_list[idx] + \" = SFForms.StorageManager.getValue(formInstanceId, blue_list[idx]).to_f()\");\n");
									replacementLines.AddLast ("    }\n");
									break;

								case 8:
									// Version 8 rewrites value before the empty check, using a
									// delete with the class [^0-9-] and a division by 100.0, so
									// the isEmpty() test sees the converted text rather than the
									// stored text.
									replacementLines.AddLast ("    value = value.replace((value.delete(/[^0-9-]/g).to_f() / 100.0).toString());\n");
									replacementLines.AddLast ("    if (!value.isEmpty()) {\n");
									replacementLines.AddLast ("        SFForms.StorageManager.setValue(formInstanceId, blue_list[idx], value.toString());\n");
									replacementLines.AddLast ("        eval(blue_list[idx] + \" = SFForms.StorageManager.getValue(formInstanceId, blue_list[idx]).to_f()\");\n");
									replacementLines.AddLast ("    }\n");
									break;

								case 9:
									// Version 9 stores the rounded value as a string without the
									// trailing '.' that version 3 adds.
									replacementLines.AddLast ("    if (!value.isEmpty()) {\n");
									replacementLines.AddLast ("        SFForms.StorageManager.setValue(formInstanceId, blue_list[idx], value.to_f().round().toString());\n");
									replacementLines.AddLast ("        eval(blue_list[idx] + \" = SFForms.StorageManager.getValue(formInstanceId, blue_list[idx]).to_f()\");\n");
									replacementLines.AddLast ("    }\n");
									break;

								// A positive version with no case, which only CheckBlueListVersion
								// could return, still yields a loop that just reads each value,
								// and the method returns true.
								default:
									break;
							}
							replacementLines.AddLast ("}\n");

							foreach (string line in replacementLines)
							{
								outLines.AddLast (line);
							}
							found = true;
						}
						else
						{
							// On the one-line path blockLines is empty, so this warning carries no
							// block text after the detailed one already written; multi-line blocks
							// are shown with their lines joined by ' | '.
							string str2 = string.Join (" | ", blockLines.ToArray ());
							LoggerUtility.LogWarning (string.Format ("Could not determine blue_list code block version. {0}", str2));
							NotificationUtility.NotifyWarning (string.Format ("Could not determine blue_list code block version. {0}", str2));
						}
					}
				}
			}
			catch (Exception e)
			{
				LoggerUtility.LogException (e, "BlockConverter.Check_BlueList");
				NotificationUtility.NotifyException (e, "BlockConverter.Check_BlueList");
				throw;
			}

			LoggerUtility.LogInfo ("Ending BlockConverter.Check_BlueList()");
			NotificationUtility.NotifyInfo ("Ending BlockConverter.Check_BlueList()");

			return found;
		}

		/// <summary>
		/// Converts a one-line blue_list_dollars loop; a multi-line block is left in lines. The
		/// header is found with Contains on the untrimmed line, so it may sit anywhere in the line,
		/// but the trimmed line must still end with 'end'. The emitted body turns blank values into
		/// '0.0', stores to_f().fixed(0) and then evals an assignment of the stored value's to_f()
		/// to the variable named by the entry.
		/// </summary>
		public static bool Check_BlueListDollars (LinkedList<string> lines, LinkedList<string> outLines)
		{
			bool found = false;

			LoggerUtility.LogInfo ("Starting BlockConverter.Check_BlueListDollars()");
			NotificationUtility.NotifyInfo ("Starting BlockConverter.Check_BlueListDollars()");

			try
			{
				if (lines.Any ())
				{
					string currentLine = lines.First.Value;

					//blue_list_dollars.each do |x|
					//    eval (x + ' = 0.0') if SFForms.StorageManager.getValue(formInstanceId, x).empty?
					//    eval (x + " = '%0.0f' % #{x}.to_f")
					//    eval (x + "_string = '$%0.0f' %" + x + ".to_f")
					//end

					if (currentLine.Contains ("blue_list_dollars.each do |x|") && currentLine.Trim ().EndsWith ("end"))
					{
						// The whole loop is on this line, so one removal consumes it.
						lines.RemoveFirst ();

						LinkedList<string> replacementLines = new LinkedList<string> ();

						replacementLines.AddLast ("for (var idx = 0; idx < blue_list_dollars.length; idx++)\n");
						replacementLines.AddLast ("{\n");
						replacementLines.AddLast ("    var value = SFForms.StorageManager.getValue(formInstanceId, blue_list_dollars[idx]);\n");
						replacementLines.AddLast ("    if (value.trim().isEmpty())\n");
						replacementLines.AddLast ("    {\n");
						replacementLines.AddLast ("        value = '0.0';\n");
						replacementLines.AddLast ("    }\n");
						replacementLines.AddLast ("    SFForms.StorageManager.setValue(formInstanceId, blue_list_dollars[idx], value.to_f().fixed(0));\n");
						replacementLines.AddLast ("    eval(blue_list_dollars[idx] + \" = SFForms.StorageManager.getValue(formInstanceId, blue_list_dollars[idx]).to_f()\");\n");
						replacementLines.AddLast ("}\n");

						foreach (string line in replacementLines)
						{
							outLines.AddLast (line);
						}
						found = true;
					}
				}
			}
			catch (Exception e)
			{
				LoggerUtility.LogException (e, "BlockConverter.Check_BlueListDollars");
				NotificationUtility.NotifyException (e, "BlockConverter.Check_BlueListDollars");
				throw;
			}

			LoggerUtility.LogInfo ("Ending BlockConverter.Check_BlueListDollars()");
			NotificationUtility.NotifyInfo ("Ending BlockConverter.Check_BlueListDollars()");

			return found;
		}

		/// <summary>
		/// Converts a one-line blue_list_apport loop the same way as Check_BlueListDollars but
		/// keeps six decimal places through fixed(6). Both commented source forms produce the same
		/// output, since the emitted code always includes the blank-to-'0.0' step.
		/// </summary>
		public static bool Check_BlueListApport (LinkedList<string> lines, LinkedList<string> outLines)
		{
			bool found = false;

			LoggerUtility.LogInfo ("Starting BlockConverter.Check_BlueListApport()");
			NotificationUtility.NotifyInfo ("Starting BlockConverter.Check_BlueListApport()");

			try
			{
				if (lines.Any ())
				{
					string currentLine = lines.First.Value;

					// blue_list_apport.each do |x|
					//     eval (x + " = '%0.6f' % #{x}.to_f")
					// end

					// blue_list_apport.each do |x|
					//	    eval (x + ' = 0.0') if SFForms.StorageManager.getValue(formInstanceId, x).empty?
					//	    eval (x + " = '%0.6f' % #{x}.to_f")
					// end

					if (currentLine.Contains ("blue_list_apport.each do |x|") && currentLine.Trim ().EndsWith ("end"))
					{
						lines.RemoveFirst ();

						LinkedList<string> replacementLines = new LinkedList<string> ();

						replacementLines.AddLast ("for (var idx = 0; idx < blue_list_apport.length; idx++)\n");
						replacementLines.AddLast ("{\n");
						replacementLines.AddLast ("    var value = SFForms.StorageManager.getValue(formInstanceId, blue_list_apport[idx]);\n");
						replacementLines.AddLast ("    if (value.trim().isEmpty())\n");
						replacementLines.AddLast ("    {\n");
						replacementLines.AddLast ("        value = '0.0';\n");
						replacementLines.AddLast ("    }\n");
						replacementLines.AddLast ("    SFForms.StorageManager.setValue(formInstanceId, blue_list_apport[idx], value.to_f().fixed(6));\n");
						replacementLines.AddLast ("    eval(blue_list_apport[idx] + \" = SFForms.StorageManager.getValue(formInstanceId, blue_list_apport[idx]).to_f()\");\n");
						replacementLines.AddLast ("}\n");

						foreach (string line in replacementLines)
						{
							outLines.AddLast (line);
						}
						found = true;
					}
				}
			}
			catch (Exception e)
			{
				LoggerUtility.LogException (e, "BlockConverter.Check_BlueListApport");
				NotificationUtility.NotifyException (e, "BlockConverter.Check_BlueListApport");
				throw;
			}

			LoggerUtility.LogInfo ("Ending BlockConverter.Check_BlueListApport()");
			NotificationUtility.NotifyInfo ("Ending BlockConverter.Check_BlueListApport()");

			return found;
		}

		/// <summary>
		/// Converts a cd_list loop over pairs: the emitted loop reads the field named by
		/// cd_list[idx][0] and writes the field named by cd_list[idx][1], with '' when the source
		/// is blank and otherwise the result of check_digit(value, 21, 10, true, false).
		/// </summary>
		public static bool Check_CdList (LinkedList<string> lines, LinkedList<string> outLines)
		{
			bool found = false;

			LoggerUtility.LogInfo ("Starting BlockConverter.Check_CdList()");
			NotificationUtility.NotifyInfo ("Starting BlockConverter.Check_CdList()");

			try
			{
				if (lines.Any ())
				{
					string currentLine = lines.First.Value;

					//find
					//		cd_list.each do |set|
					//			
					//			nine = SFForms.StorageManager.getValue(formInstanceId, set[0])
					//			if nine.empty?
					//				eval (set[1] + " = \"\"")
					//			else
					//				eval (set[1] + " = \"" + check_digit(nine, 21, 10, True, False) + "\"")
					//			end  
					//
					//		end

					if (currentLine.Contains ("cd_list.each do |set|"))
					{
						// The header is taken as the start of a multi-line block with no one-line
						// branch, and it is removed before the scan so that it is not tested for a
						// trailing 'end' itself.
						lines.RemoveFirst ();
						currentLine = lines.First.Value;
						// Removes body lines until the head is a line whose trimmed text ends with
						// 'end', and the removal after the loop drops that line too; the scan
						// stops at the first such line, whichever block it closes. Running out of
						// lines makes lines.First null and throws.
						for (; !currentLine.Trim ().EndsWith ("end"); currentLine = lines.First.Value)
						{
							lines.RemoveFirst ();
						}
						lines.RemoveFirst ();

						LinkedList<string> replacementLines = new LinkedList<string> ();

						replacementLines.AddLast ("for (var idx = 0; idx < cd_list.length; idx++)\n");
						replacementLines.AddLast ("{\n");
						replacementLines.AddLast ("    var value = SFForms.StorageManager.getValue(formInstanceId, cd_list[idx][0]);\n");
						replacementLines.AddLast ("    if (value.trim().isEmpty())\n");
						replacementLines.AddLast ("    {\n");
						// A blank source clears the target field to '' instead of computing a
						// check digit.
						replacementLines.AddLast ("        SFForms.StorageManager.setValue(formInstanceId, cd_list[idx][1], '');\n");
						replacementLines.AddLast ("    }\n");
						replacementLines.AddLast ("    else\n");
						replacementLines.AddLast ("    {\n");
						replacementLines.AddLast ("        SFForms.StorageManager.setValue(formInstanceId, cd_list[idx][1], check_digit(value, 21, 10, true, false));\n");
						replacementLines.AddLast ("    }\n");
						replacementLines.AddLast ("}\n");

						foreach (string line in replacementLines)
						{
							outLines.AddLast (line);
						}
						found = true;
					}
				}
			}
			catch (Exception e)
			{
				LoggerUtility.LogException (e, "BlockConverter.Check_CdList");
				NotificationUtility.NotifyException (e, "BlockConverter.Check_CdList");
				throw;
			}

			LoggerUtility.LogInfo ("Ending BlockConverter.Check_CdList()");
			NotificationUtility.NotifyInfo ("Ending BlockConverter.Check_CdList()");

			return found;
		}

		/// <summary>
		/// Converts a one-line zero_list loop, found with Contains, into the same loop as
		/// round_list: blank values become '0.0' and every entry is written back through
		/// to_f().fixed(0). No eval line is emitted, so no script variables are assigned.
		/// </summary>
		public static bool Check_ZeroList (LinkedList<string> lines, LinkedList<string> outLines)
		{
			bool found = false;

			LoggerUtility.LogInfo ("Starting BlockConverter.Check_ZeroList()");
			NotificationUtility.NotifyInfo ("Starting BlockConverter.Check_ZeroList()");

			try
			{
				if (lines.Any ())
				{
					string currentLine = lines.First.Value;

					// zero_list.each do |x|
					//     eval (x + ' = 0.0') if SFForms.StorageManager.getValue(formInstanceId, x).empty?
					//     eval (x + " = '%0.0f' % #{x}.to_f")
					// end

					if (currentLine.Contains ("zero_list.each do |x|") && currentLine.Trim ().EndsWith ("end"))
					{
						lines.RemoveFirst ();

						LinkedList<string> replacementLines = new LinkedList<string> ();

						replacementLines.AddLast ("for (var idx = 0; idx < zero_list.length; idx++)\n");
						replacementLines.AddLast ("{\n");
						replacementLines.AddLast ("    var value = SFForms.StorageManager.getValue(formInstanceId, zero_list[idx]);\n");
						replacementLines.AddLast ("    if (value.trim().isEmpty())\n");
						replacementLines.AddLast ("    {\n");
						replacementLines.AddLast ("        value = '0.0';\n");
						replacementLines.AddLast ("    }\n");
						replacementLines.AddLast ("    SFForms.StorageManager.setValue(formInstanceId, zero_list[idx], value.to_f().fixed(0));\n");
						replacementLines.AddLast ("}\n");

						foreach (string line in replacementLines)
						{
							outLines.AddLast (line);
						}
						found = true;
					}
				}
			}
			catch (Exception e)
			{
				LoggerUtility.LogException (e, "BlockConverter.Check_ZeroList");
				NotificationUtility.NotifyException (e, "BlockConverter.Check_ZeroList");
				throw;
			}

			LoggerUtility.LogInfo ("Ending BlockConverter.Check_ZeroList()");
			NotificationUtility.NotifyInfo ("Ending BlockConverter.Check_ZeroList()");

			return found;
		}

		/// <summary>
		/// Converts a calc_list loop into one that clears to '' each field whose stored value is
		/// blank or parses to zero.
		/// </summary>
		public static bool Check_CalcList (LinkedList<string> lines, LinkedList<string> outLines)
		{
			bool found = false;

			LoggerUtility.LogInfo ("Starting BlockConverter.Check_CalcList()");
			NotificationUtility.NotifyInfo ("Starting BlockConverter.Check_CalcList()");

			try
			{
				// Only the header line is removed, whether or not the block spans several lines;
				// any body and end lines stay in lines for later processing.
				if (lines.Any () && lines.First.Value.Contains ("calc_list.each do |x|"))
				{
					lines.RemoveFirst ();

					LinkedList<string> replacementLines = new LinkedList<string> ();

					//calc_list.each do |x|
					//    eval (x + ' = nil') if SFForms.StorageManager.getValue(formInstanceId, x).empty? || eval(x) == 0.0
					//end

					replacementLines.AddLast ("for (var idx = 0; idx < calc_list.length; idx++)\n");
					replacementLines.AddLast ("{\n");
					replacementLines.AddLast ("    var value = SFForms.StorageManager.getValue(formInstanceId, calc_list[idx]);\n");
					// In JavaScript parseFloat('0.00') is 0, so that field is cleared, while
					// parseFloat('abc') is NaN, which never equals 0.0, so non-numeric text is
					// kept.
					replacementLines.AddLast ("    if (value.trim().isEmpty() || parseFloat(value) == 0.0)\n");
					replacementLines.AddLast ("    {\n");
					replacementLines.AddLast ("        SFForms.StorageManager.setValue(formInstanceId, calc_list[idx], '');\n");
					replacementLines.AddLast ("    }\n");
					replacementLines.AddLast ("}\n");

					foreach (string line in replacementLines)
					{
						outLines.AddLast (line);
					}
					found = true;
				}
			}
			catch (Exception e)
			{
				LoggerUtility.LogException (e, "BlockConverter.Check_CalcList");
				NotificationUtility.NotifyException (e, "BlockConverter.Check_CalcList");
				throw;
			}

			LoggerUtility.LogInfo ("Ending BlockConverter.Check_CalcList()");
			NotificationUtility.NotifyInfo ("Ending BlockConverter.Check_CalcList()");

			return found;
		}

		/// <summary>
		/// Converts a loop over every seventh box4_ field from 6 to 69 into a for loop that raises
		/// the stored box4_76 count by one for each non-blank field.
		/// </summary>
		public static bool Check_6Step (LinkedList<string> lines, LinkedList<string> outLines)
		{
			bool found = false;

			LoggerUtility.LogInfo ("Starting BlockConverter.Check_6Step()");
			NotificationUtility.NotifyInfo ("Starting BlockConverter.Check_6Step()");

			try
			{
				// The exact text 6.step(69, 7) do |i| must appear, so other bounds, steps or
				// spacing are not recognised. Only the header line is removed; any body and end
				// lines stay in lines.
				if (lines.Any () && lines.First.Value.Contains ("6.step(69, 7) do |i|"))
				{
					lines.RemoveFirst ();

					LinkedList<string> replacementLines = new LinkedList<string> ();

					// 6.step(69, 7) do |i|
					//     if !SFForms.StorageManager.getValue(formInstanceId, "box4_" + i.to_s).blank?
					//         box4_76 += 1
					//         SFForms.StorageManager.setValue(formInstanceId, "box4_76", eval(box4_76).to_f)
					//     end
					// end

					replacementLines.AddLast ("for (var idx = 6; idx <= 69; idx += 7)\n");
					replacementLines.AddLast ("{\n");
					replacementLines.AddLast ("    var boxname = 'box4_' + idx;\n");
					replacementLines.AddLast ("    var value = SFForms.StorageManager.getValue(formInstanceId, boxname);\n");
					replacementLines.AddLast ("    if (!value.trim().isEmpty())\n");
					replacementLines.AddLast ("    {\n");
					// Reads the stored box4_76 value as a number and adds 1 to it once for each non-blank box.
					replacementLines.AddLast ("        box4_76 = SFForms.StorageManager.getValue(formInstanceId, 'box4_76').to_f() + 1;\n");
					// The new count is kept in the script variable box4_76 and also stored, so
					// each increment builds on the latest stored value; a stored 0 with only
					// box4_6 and box4_20 filled ends at 2.
					replacementLines.AddLast ("        SFForms.StorageManager.setValue(formInstanceId, 'box4_76', box4_76.to_f());\n");
					replacementLines.AddLast ("    }\n");
					replacementLines.AddLast ("}\n");

					foreach (string line in replacementLines)
					{
						outLines.AddLast (line);
					}
					found = true;
				}
			}
			catch (Exception e)
			{
				LoggerUtility.LogException (e, "BlockConverter.Check_6Step");
				NotificationUtility.NotifyException (e, "BlockConverter.Check_6Step");
				throw;
			}

			LoggerUtility.LogInfo ("Ending BlockConverter.Check_6Step()");
			NotificationUtility.NotifyInfo ("Ending BlockConverter.Check_6Step()");

			return found;
		}

		/// <summary>
		/// Converts a multi-line ssn_array.each_index loop into a loop over the values named by
		/// ssn_array. A non-empty value matching box2_34 or box2_35 adds the rounded value of the
		/// field named by with_array at the same index to you_with; one matching box2_36 or box2_37
		/// adds it to sp_with. Either match also increments tot_num.
		/// </summary>
		public static bool Check_SsnArray (LinkedList<string> lines, LinkedList<string> outLines)
		{
			bool found = false;

			LoggerUtility.LogInfo ("Starting BlockConverter.Check_SsnArray()");
			NotificationUtility.NotifyInfo ("Starting BlockConverter.Check_SsnArray()");

			try
			{
				if (lines.Any ())
				{
					string currentLine = lines.First.Value;

					//ssn_array.each_index do |i|
					//else
					//  you_with += eval(with_array[i]).round if eval(ssn_array[i]) == $FIELDS["box2_34"].to_s.strip() || eval(ssn_array[i]) == $FIELDS["box2_35"].to_s.strip()
					//  tot_num += 1 if eval(ssn_array[i]) == $FIELDS["box2_34"].to_s.strip() || eval(ssn_array[i]) == $FIELDS["box2_35"].to_s.strip()
					//  sp_with += eval(with_array[i]).round if eval(ssn_array[i]) == $FIELDS["box2_36"].to_s.strip()|| eval(ssn_array[i]) == $FIELDS["box2_37"].to_s.strip()
					//  tot_num += 1 if eval(ssn_array[i]) == $FIELDS["box2_36"].to_s.strip()|| eval(ssn_array[i]) == $FIELDS["box2_37"].to_s.strip()
					//end

					if (currentLine.Trim ().StartsWith ("ssn_array.each_index do |i|") && !currentLine.Trim ().EndsWith ("end"))
					{
						// The source is consumed in two passes: this one removes the header and
						// every line up to and including the first line that is exactly 'end' when
						// trimmed. The next pass removes everything through the following exact
						// 'end'. Both passes throw through a null lines.First if the list runs
						// out.
						for (; currentLine.Trim () != "end"; currentLine = lines.First.Value)
						{
							lines.RemoveFirst ();
						}
						lines.RemoveFirst ();

						currentLine = lines.First.Value;
						for (; currentLine.Trim () != "end"; currentLine = lines.First.Value)
						{
							lines.RemoveFirst ();
						}
						lines.RemoveFirst ();

						LinkedList<string> replacementLines = new LinkedList<string> ();

						// you_with, sp_with and tot_num are not declared in the emitted lines, so
						// the surrounding output must already define them.
						replacementLines.AddLast ("for (var idx = 0; idx < ssn_array.length; idx ++)\n");
						replacementLines.AddLast ("{\n");
						replacementLines.AddLast ("    var value = SFForms.StorageManager.getValue(formInstanceId, ssn_array[idx]);\n");
						// Blank ssn entries skip both comparisons, so an empty entry is never
						// matched against empty box2_ fields.
						replacementLines.AddLast ("    if (!value.trim().isEmpty())\n");
						replacementLines.AddLast ("    {\n");
						replacementLines.AddLast ("        if (value.trim() == SFForms.StorageManager.getValue(formInstanceId, 'box2_34').trim() || value.trim() == SFForms.StorageManager.getValue(formInstanceId, 'box2_35').trim())\n");
						replacementLines.AddLast ("        {\n");
						replacementLines.AddLast ("            you_with += SFForms.StorageManager.getValue(formInstanceId, with_array[idx]).to_f().round();\n");
						replacementLines.AddLast ("            tot_num += 1;\n");
						replacementLines.AddLast ("        }\n");
						// Because of the else-if, a value matching both pairs of boxes is counted
						// once, under you_with only.
						replacementLines.AddLast ("        else if (value.trim() == SFForms.StorageManager.getValue(formInstanceId, 'box2_36').trim() || value.trim() == SFForms.StorageManager.getValue(formInstanceId, 'box2_37').trim())\n");
						replacementLines.AddLast ("        {\n");
						replacementLines.AddLast ("            sp_with += SFForms.StorageManager.getValue(formInstanceId, with_array[idx]).to_f().round();\n");
						replacementLines.AddLast ("            tot_num += 1;\n");
						replacementLines.AddLast ("        }\n");
						replacementLines.AddLast ("    }\n");
						replacementLines.AddLast ("}\n");

						foreach (string line in replacementLines)
						{
							outLines.AddLast (line);
						}
						found = true;
					}
				}
			}
			catch (Exception e)
			{
				LoggerUtility.LogException (e, "BlockConverter.Check_SsnArray");
				NotificationUtility.NotifyException (e, "BlockConverter.Check_SsnArray");
				throw;
			}

			LoggerUtility.LogInfo ("Ending BlockConverter.Check_SsnArray()");
			NotificationUtility.NotifyInfo ("Ending BlockConverter.Check_SsnArray()");

			return found;
		}

		#endregion
	}
}
