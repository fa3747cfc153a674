/*
 * Builds a small one-page form from a list of box names and some Ruby calculations, runs it
 * through the real Profiler and ScriptConverter, and then has the Validator run ruby and node on
 * the same input values and compare what each prints. DocXml and DocRb write the two inputs.
 * Convert zips them, profiles them into a fresh script package, converts that package and copies
 * its files into a dictionary. AssertRubyAndJavaScriptAgree must run on a Conversion that Convert
 * returned: it fills a dataset from .dat lines and the profile's fields, validates, and returns
 * the comparison CSV. AssertAgreeOn wraps both calls around a fixed set of eleven boxes, so most
 * tests give only Ruby text, input lines and the "box,value" pairs both sides must print.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FormConversion.Converter.Scripts;
using FormConversion.Manager.Cmd;
using FormConversion.QA.Validator;
using FormConversion.Shared.Configuration;
using FormConversion.Shared.Contracts;
using FormConversion.Shared.DataGenerator;
using FormConversion.Shared.Forms;
using FormConversion.Shared.PackageFile;
using FormConversion.Shared.Profiler;
using FormConversion.Shared.Profiles;
using FormConversion.Shared.Random;
using FormConversion.Shared.ScriptConverter;
using FormConversion.Shared.Validation;
using FormConversion.Utility.PackageManager;
using Ionic.Zip;
using Unity;
using Xunit;

namespace FormConversion.Tests
{
    /// <summary>
    /// The converter as the program joins it: the Profiler copies a small input package into the
    /// script package, ScriptConverter.Run converts and compiles its doc.rb, and the Validator
    /// runs the Ruby under ruby and the JavaScript under node on the same dataset and compares.
    /// </summary>
    public class ConverterTests
    {
        /// <summary>
        /// attr_accessor gives each listed name a reader and a writer, so the calculations and name
        /// blocks can read, for example, individual.first_name or preparer.ptin. DocRb continues
        /// right after the Field Data marker with one line per box.
        /// </summary>
        private const string RubyHead =
            "require 'date'\n" +
            "# ***** Profile Classes *****\n" +
            "class Individual\n" +
            "  attr_accessor :first_name, :middle_initial, :last_name, :suffix, :spouse_first_name, :spouse_middle_initial, :spouse_last_name, :spouse_suffix, :married_joint, :ssn, :spouse_ssn, :address, :apartment_number, :city, :state, :zip, :account_number\n" +
            "end\n" +
            "class Entity\n" +
            "  attr_accessor :name, :fein, :address, :address2, :city, :state, :zip, :state_id\n" +
            "end\n" +
            "class Preparer\n" +
            "  attr_accessor :first_name, :middle_initial, :last_name, :firm_name, :ptin, :city, :state, :zip, :ssn\n" +
            "end\n" +
            "# ***** Field Data *****\n";

        /// <summary>
        /// A doc.xml with the given text boxes on one page.
        /// </summary>
        private static string DocXml(params string[] boxes)
        {
            // The form ref matches the entry's DocId, F9999TEST, and the converted files later
            // appear under that name as web/F9999TEST.ts and web/F9999TEST.js.
            var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<form ref=\"F9999TEST\">\n  <page>\n");
            // Boxes are stacked down the page 20 units apart, each 12 high and 200 wide. The first
            // spans 100 to 112 and the third 140 to 152, so no two boxes overlap.
            int top = 100;
            foreach (var box in boxes)
            {
                // The ref is the box name itself, the same name DocRb declares as a Ruby local and
                // the calculations assign.
                xml.Append($"    <text ref=\"{box}\"><bbox top=\"{top}\" left=\"50\" bottom=\"{top + 12}\" right=\"250\" /><font size=\"10\">Courier New</font></text>\n");
                top += 20;
            }
            return xml.Append("  </page>\n</form>\n").ToString();
        }

        /// <summary>
        /// A doc.rb: the profile class, a Field Data line per box, then the calculations.
        /// </summary>
        private static string DocRb(string[] boxes, string calculations)
        {
            // Each box becomes a Ruby local holding an empty string before the calculations, so a
            // box the calculations never assign is '' rather than undefined. $, and $\ make print
            // put character code 2 between its arguments and code 3 after them, so print 'box1_3',
            // box1_3 writes the name and value as one delimited record. $CUR is the '%0.2f' format
            // the calculations apply with %.
            return RubyHead + string.Concat(boxes.Select(b => $"{b} = ''\n")) + "# ***** Calculations *****\n$, = \"\\002\"\n$\\ = \"\\003\"\n$CUR = '%0.2f'\n\n" + calculations;
        }

        /// <summary>
        /// Keeps everything one conversion leaves behind, so the assertion helpers can reach the
        /// package, the profile and the folder's log files after Convert returns.
        /// </summary>
        private sealed class Conversion : IDisposable
        {
            /// <summary>
            /// Holds the input zip, the working files and the logs. Dispose disposes it.
            /// </summary>
            public TempFolder Folder = new TempFolder();
            /// <summary>
            /// Set in Convert from the folder. On a failed conversion, the message in
            /// AssertRubyAndJavaScriptAgree reads ErrorLog.txt from that same folder.
            /// </summary>
            public ILoggerUtility Logger;
            public INotificationUtility Notifier = new NoNotification();
            /// <summary>
            /// Convert registers the logger, notifier, package factory, settings and PDF tool here.
            /// The Profiler, ScriptConverter and Validator are each built from this container.
            /// </summary>
            public UnityContainer Container = new UnityContainer();
            /// <summary>
            /// The zipxml script package that the Profiler fills and that the converter and
            /// Validator then work on.
            /// </summary>
            public IReadWritePackage Package;
            /// <summary>
            /// DocId must match the ref written by DocXml. RbPresent is true because every input
            /// here holds a doc.rb.
            /// </summary>
            public FormFileEntry Entry = new FormFileEntry { DocId = "F9999TEST", RbPresent = true, Id_Number = 1 };
            /// <summary>
            /// Profiler.Run and ScriptConverter.Run replace this through ref. Its fields decide
            /// which dataset values AssertRubyAndJavaScriptAgree sets.
            /// </summary>
            public IProfileData Profile;
            /// <summary>
            /// The converter's result, kept rather than asserted so a test can examine a conversion
            /// that the compiler rejected.
            /// </summary>
            public bool Converted;
            /// <summary>
            /// The TypeScript handed to the compiler, or empty when the converter left none. It is
            /// only put into failure messages.
            /// </summary>
            public string TypeScript;
            /// <summary>
            /// Every package file after conversion, keyed by its package path such as
            /// reports/TypescriptError.err. The comparer ignores case, so the key's letter case
            /// does not matter.
            /// </summary>
            public Dictionary<string, string> Files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            /// <summary>
            /// Only the folder needs disposing here: Convert disposes the converter itself, and
            /// each validator is disposed inside AssertRubyAndJavaScriptAgree.
            /// </summary>
            public void Dispose() { Folder.Dispose(); }
        }

        /// <summary>
        /// Profiles a package holding doc.xml and doc.rb with the real Profiler, then runs
        /// ScriptConverter.Run on the script package it leaves.
        /// </summary>
        private static Conversion Convert(string[] boxes, string calculations)
        {
            var c = new Conversion();
            c.Logger = Loggers.InFolder(c.Folder);
            // One factory makes both the input package and the script package. It is also
            // registered in the container, so the components resolve this same instance.
            var factory = new PackageFactory();
            // The working path ends with a separator. This same string goes to the factory, the
            // Profiler and the converter, and the Validator gets an equal one.
            string working = c.Folder.Path + Path.DirectorySeparatorChar;
            // The resource zip and the ruby stubs are taken from the test binaries' folder, tsc
            // from the repository's node_modules, and node and ruby from the PATH. ruby runs with
            // warnings off (-W0) and stubs/ruby added to its load path, which is searched first
            // for a require such as the date test's 'Win32API'. {0} is left for the script path.
            var settings = new ConverterSettings
            {
                FormConversionResources = Path.Combine(AppContext.BaseDirectory, "resources", "FormConversionResources.zip"),
                TypeScriptExecutablePath = Path.Combine(RepositoryRoot(), "node_modules", "typescript", "bin", "tsc"),
                JsExecutablePath = "node",
                JsArgumentsFormat = "\"{0}\"",
                RubyExecutablePath = "ruby",
                RubyArgumentsFormat = "-W0 -I \"" + AppContext.BaseDirectory + "stubs/ruby\" \"{0}\"",
                CustomFailedValidationLimit = int.MaxValue
            };
            // Everything is registered before any component is constructed, since each constructor
            // receives the container.
            c.Container.RegisterInstance<ILoggerUtility>(c.Logger);
            c.Container.RegisterInstance<INotificationUtility>(c.Notifier);
            c.Container.RegisterInstance<IPackageFactory>(factory);
            c.Container.RegisterInstance<IConverterSettings>(settings);
            c.Container.RegisterInstance<IPdfInformationTool>(new PdfInformationTool());

            // The input zip holds only doc.xml and doc.rb, both encoded as UTF-8 bytes.
            string input = c.Folder.File("in.zip");
            using (var zip = new ZipFile())
            {
                zip.AddEntry("doc.xml", Encoding.UTF8.GetBytes(DocXml(boxes)));
                zip.AddEntry("doc.rb", Encoding.UTF8.GetBytes(DocRb(boxes, calculations)));
                zip.Save(input);
            }
            // The input package only points at the zip. The script package is a new zipxml package
            // in the same working path, for the Profiler to write into.
            IReadOnlyPackage inputPackage = factory.CreatePackage(c.Logger, c.Notifier, working);
            inputPackage.SetPackageFile(input);
            c.Package = factory.CreatePackage(c.Logger, c.Notifier, PackageFileType.zipxml, working);
            c.Profile = new ProfileData(c.Logger, c.Notifier);
            // Profiling must succeed before conversion is tried. A failure here points at the
            // generated doc.xml or doc.rb, not at the converter.
            using (var profiler = new FormConversion.Profiler.Profiler(c.Container) { WorkingPath = working })
            {
                Assert.True(profiler.Run(inputPackage, c.Package, c.Entry, ref c.Profile));
            }

            // ConverterResources repeats the resource zip path from the settings.
            IScriptConverter converter = new ScriptConverter(c.Container) { WorkingPath = working, ConverterResources = settings.FormConversionResources };
            // Not asserted, so the compile-failure test can still read the package reports.
            c.Converted = converter.Run(c.Package, c.Entry, ref c.Profile);
            // For the failure messages: the TypeScript the compiler was given.
            var scripts = (ConvertedScripts)typeof(ScriptConverter).GetField("scripts", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(converter);
            // When the converter left no TypeScript stream, this becomes the empty string, so
            // failure messages never contain a null.
            c.TypeScript = scripts.TypeScript == null ? string.Empty : new StreamReader(scripts.TypeScript).ReadToEnd();
            // Disposed before the package is opened again below.
            converter.Dispose();

            // Files are read whether or not conversion succeeded, so reports left by a failed
            // compile are in Files too. The package is closed again so the Validator can open it
            // later.
            c.Package.Open();
            foreach (var name in c.Package.GetFileList(c.Entry))
            {
                c.Files[name] = Encoding.UTF8.GetString(c.Package.GetFile(name, c.Entry).ToArray());
            }
            c.Package.Close();
            return c;
        }

        /// <summary>
        /// A profile class as LoadCustomDatasets gives it to a dataset: the profile's generated
        /// Ruby (read-only, as the forms application's data is to a form) and JavaScript.
        /// </summary>
        private static TestClassDataset ProfileClass(dynamic profile)
        {
            // GetType().Name is the runtime class name, for example IndividualProfile. Because
            // profile is dynamic, GenerateRuby and GenerateJavascript are bound at run time, so a
            // profile type without them fails when the test runs, not when it compiles.
            return new TestClassDataset { Name = profile.GetType().Name, RubyCode = profile.GenerateRuby(), JavaScriptCode = profile.GenerateJavascript() };
        }

        /// <summary>
        /// Runs the Validator on one dataset (.dat lines, and the given profile classes) against
        /// the converted package: ruby on the original doc.rb, node on the converted JavaScript.
        /// Returns the comparison CSV, after asserting they agree.
        /// </summary>
        private static string AssertRubyAndJavaScriptAgree(Conversion c, string dat, params TestClassDataset[] profileClasses)
        {
            // Conversion must have worked. When reports/TypescriptError.err exists, the message is
            // the compiler's report followed by the TypeScript; otherwise it is the folder's
            // ErrorLog.txt.
            Assert.True(c.Converted, c.Files.TryGetValue("reports/TypescriptError.err", out var err) ? err + "\n" + c.TypeScript : File.ReadAllText(c.Folder.File("ErrorLog.txt")));
            var dataset = new CustomTestDataSet(c.Logger, c.Notifier) { Name = "set1" };
            dataset.ProfileClasses.AddRange(profileClasses);
            // Blank lines are dropped. A line that ParseEntry cannot read throws with that line as
            // the message instead of being skipped. An empty dat, as in the df_list tests, yields
            // no values.
            var values = dat.Split('\n').Where(l => l.Trim().Length > 0).Select(l => CustomValueEntryUtility.ParseEntry(l) ?? throw new ArgumentException(l)).ToList();
            // Every field the profile knows gets a value: the first dat entry with its name, or
            // else the field's own Data (empty when null) as a DefaultValue. A dat name matching
            // no field is ignored.
            for (int i = 0; i < c.Profile.FieldCount(); i++)
            {
                var field = c.Profile.GetItem(i);
                var given = values.Find(x => x.FieldName == field.Name);
                if (given != null)
                    dataset.AddValue(given.FieldName, given.FieldValue, given.FieldType, false);
                else
                    dataset.AddValue(field.Name, field.Data ?? string.Empty, CustomTestDataValueType.DefaultValue, true);
            }

            // A new Validator is made on each call, so one Conversion can be checked against
            // several datasets in turn, as the first tests do.
            IValidator validator = new Validator(c.Container) { WorkingPath = c.Folder.Path + Path.DirectorySeparatorChar };
            // The single dataset is named set1, and its comparison is read back below from
            // datasets/set1.comparison.csv.
            bool passed = validator.RunCustom(c.Package, c.Entry, new ValidationMetrics("1", "F9999TEST"), c.Profile, new List<CustomTestDataSet> { dataset }, true);
            validator.Dispose();

            c.Package.Open();
            // Line ends become \n, so the returned CSV and the failure messages read the same on
            // any platform.
            string csv = Encoding.UTF8.GetString(c.Package.GetFile("datasets/set1.comparison.csv", c.Entry).ToArray()).Replace("\r\n", "\n");
            c.Package.Close();
            // On failure the message shows the whole comparison and the TypeScript, so the first
            // differing box and the code that produced it appear together.
            Assert.True(passed, csv + "\n" + c.TypeScript);
            // Any occurrence of the text Error anywhere in the CSV fails the test. An expected
            // value that contains that word therefore cannot be checked through this helper.
            Assert.DoesNotContain("Error", csv);
            return csv;
        }

        /// <summary>
        /// Walks up from the test binaries to the first folder holding package.json, where
        /// node_modules/typescript is looked for. If no ancestor has one, Parent becomes null above
        /// the root and the next FullName throws.
        /// </summary>
        private static string RepositoryRoot()
        {
            var directory = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(directory.FullName, "package.json")))
            {
                directory = directory.Parent;
            }
            return directory.FullName;
        }

        /// <summary>
        /// Covers assignments, if/elsif/else, a case used as a value, and a trailing if and
        /// trailing unless on print. With inputs 40 and 70.5, box1_3 is 110.50, which is over 100,
        /// so box2_1 is HIGH and box2_2 is H. total is also over 50, so box3_1 is X. box1_4 formats
        /// 221.0 with no decimals.
        /// </summary>
        [Fact]
        public void Run_ConvertsAFormThatCompiles_AndItsJavaScriptGivesWhatRubyGives()
        {
            string[] boxes = { "box1_1", "box1_2", "box1_3", "box1_4", "box2_1", "box2_2", "box3_1" };
            using var c = Convert(boxes,
                "total = box1_1.to_f + box1_2.to_f\n" +
                "box1_3 = $CUR % (box1_1.to_f + box1_2.to_f)\n" +
                "box1_4 = '%0.0f' % (box1_3.to_f * 2)\n" +
                "if box1_3.to_f > 100\n" +
                "  box2_1 = 'HIGH'\n" +
                "elsif box1_3.to_f > 0\n" +
                "  box2_1 = 'LOW'\n" +
                "else\n" +
                "  box2_1 = ''\n" +
                "end\n" +
                "box2_2 = case box2_1\n" +
                "  when 'HIGH' then 'H'\n" +
                "  when 'LOW' then 'L'\n" +
                "  else ''\n" +
                "end\n" +
                "box3_1 = 'X' if total > 50\n" +
                "# End of Dataflow\n" +
                "print 'box1_3', box1_3\n" +
                "print 'box1_4', box1_4\n" +
                "print 'box2_1', box2_1 if box1_3.to_f > 0\n" +
                "print 'box2_2', box2_2\n" +
                "print 'box3_1', box3_1 unless box3_1.empty?\n");

            Assert.True(c.Converted);
            // The converted script sits under web/ as both .ts and .js, named after the DocId, and
            // the Profiler's file under profiler/.
            Assert.True(c.Files.ContainsKey("web/F9999TEST.ts") && c.Files.ContainsKey("web/F9999TEST.js") && c.Files.ContainsKey("profiler/profiler.xml"));
            string csv = AssertRubyAndJavaScriptAgree(c, "I1_1,40\nI1_2,70.5\n");
            Assert.Contains("Match,box1_3,110.50,110.50", csv);
            Assert.Contains("Match,box2_2,H,H", csv);
            Assert.Contains("Match,box3_1,X,X", csv);
            // The same conversion is checked again with 3 and 4. That gives 7.00, so box2_1 is LOW
            // and box2_2 is L. total 7 leaves box3_1 at '', so its print is skipped on both sides.
            AssertRubyAndJavaScriptAgree(c, "I1_1,3\nI1_2,4\n");
        }

        /// <summary>
        /// The expected TS2304 shows that a call to a name defined nowhere in doc.rb reaches the
        /// TypeScript as an undeclared identifier, so the compiler rejects it.
        /// </summary>
        [Fact]
        public void Run_ADocRbTheCompilerRejects_LeavesTypescriptErrorErr_AndNoWebFiles()
        {
            using var c = Convert(new[] { "box1_1", "box1_2" }, "box1_2 = undefined_helper(box1_1)\n# End of Dataflow\nprint 'box1_2', box1_2\n");

            // Convert records the result without asserting it, which is what lets this test
            // inspect a failed conversion.
            Assert.False(c.Converted);
            Assert.Contains("error TS2304: Cannot find name 'undefined_helper'", c.Files["reports/TypescriptError.err"]);
            // A rejected compile leaves neither the .ts nor the .js under web/.
            Assert.False(c.Files.ContainsKey("web/F9999TEST.js") || c.Files.ContainsKey("web/F9999TEST.ts"));
        }

        /// <summary>
        /// With box1_1 42 and box1_2 hELLO: box1_3 is $CUR of 42 doubled, 84.00. box2_1 pads 42
        /// with 5 - 2 = 3 zeros to 00042. Math.frexp(42.0) is [0.65625, 6], so box2_4 is 6. hELLO
        /// contains LL, so box2_5 is Y. 42 is not over 100, so box2_6 is SMALL.
        /// </summary>
        [Fact]
        public void Run_RubyFormsTheNewPassesRewrite_GiveWhatRubyGives()
        {
            // box1_5 is listed only so that amount and label, which are not boxes, can be printed
            // through it.
            string[] boxes = { "box1_1", "box1_2", "box1_3", "box1_4", "box1_5", "box2_1", "box2_2", "box2_3", "box2_4", "box2_5", "box2_6", "box2_7", "box2_8" };
            // The End of Dataflow marker here trails the box2_8 assignment as a comment instead of
            // standing on its own line.
            using var c = Convert(boxes,
                // typos and $CUR spacing
                "box1_3 = $CUR%(box1_1 .to_f.to_f * 2);\n" +
                // several assignments on one line
                "first_part, second_part = 'A', 'B'\n" +
                "third_part = fourth_part = 'C'\n" +
                "box1_4 = first_part + second_part + third_part + fourth_part\n" +
                // $CUR % (case ... end) on a variable
                "amount = $CUR % (case box1_2\n" +
                "  when 'hELLO' then 1\n" +
                "  else 2.5\n" +
                "end)\n" +
                // string times a count, case changes, interpolation, frexp
                "box2_1 = '0' * (5 - box1_1.length) + box1_1\n" +
                "box2_2 = box1_2.downcase\n" +
                "box2_3 = box1_2.capitalize\n" +
                "label = \"#{box1_2}-#{box1_1}\"\n" +
                "box2_4 = Math.frexp(box1_1.to_f)[1].to_s\n" +
                // a box indexed by a string in a condition, unless
                "if box1_2['LL']\n" +
                "  box2_5 = 'Y'\n" +
                "else\n" +
                "  box2_5 = 'N'\n" +
                "end\n" +
                "unless box1_1.to_f > 100\n" +
                "  box2_6 = 'SMALL'\n" +
                "end\n" +
                "box2_7 = 'Z' unless box1_1.empty?\n" +
                "box2_8 = Date.new(2024, 3, 5).month.to_s + '/' + Date.new(2024, 3, 5).day.to_s + '/' + Date.new(2024, 3, 5).year.to_s # End of Dataflow\n" +
                "print 'box1_3', box1_3\n" +
                "print 'box1_4', box1_4\n" +
                "print 'box1_5', amount + '|' + label\n" +
                "print 'box2_1', box2_1\n" +
                "print 'box2_2', box2_2\n" +
                "print 'box2_3', box2_3\n" +
                "print 'box2_4', box2_4\n" +
                "print 'box2_5', box2_5\n" +
                "print 'box2_6', box2_6\n" +
                "print 'box2_7', box2_7\n" +
                "print 'box2_8', box2_8\n");

            // The case matches hELLO exactly, so amount is $CUR of 1, and box1_5 joins 1.00, | and
            // the interpolated hELLO-42.
            string csv = AssertRubyAndJavaScriptAgree(c, "I1_1,42\nI1_2,hELLO\n");
            foreach (var expected in new[] { "box1_3,84.00", "box1_4,ABCC", "box1_5,1.00|hELLO-42", "box2_1,00042", "box2_2,hello", "box2_3,Hello", "box2_4,6", "box2_5,Y", "box2_6,SMALL", "box2_7,Z", "box2_8,3/5/2024" })
            {
                Assert.Contains("Match," + expected, csv);
            }
            // With abc, the case falls to else and 2.5 prints as 2.50. box2_1 becomes 00123, and
            // box2_6 keeps '' because 123 is over 100.
            csv = AssertRubyAndJavaScriptAgree(c, "I1_1,123\nI1_2,abc\n");
            Assert.Contains("Match,box1_5,2.50|abc-123", csv);
        }

        /// <summary>
        /// With box1_1 at 3, total is 1 + 2 + 3 = 6. joined gathers abc, then ABC from the brace
        /// block, then the indexes 012. count is 0 + 1 + 2 + 3 plus three tens, 36. 0.step(10, 5)
        /// visits 0, 5 and 10 for 15, and 1.upto(4) sums to 10. The case inside times gives X only
        /// for k = 0.
        /// </summary>
        [Fact]
        public void Run_LoopsBecomeForLoops_AndGiveWhatRubyGives()
        {
            // Only box1_1 is an input. The other boxes are the printed results, with no box1_2.
            string[] boxes = { "box1_1", "box1_3", "box1_4", "box1_5", "box2_1", "box2_2", "box2_3" };
            using var c = Convert(boxes,
                "total = 0\n" +
                "(1..box1_1.to_i).each do |i|\n" +
                "  total = total + i\n" +
                "end\n" +
                "parts = ['a', 'b', 'c']\n" +
                "joined = ''\n" +
                "parts.each do |part|\n" +
                "  joined = joined + part\n" +
                "end\n" +
                "parts.each { |p| joined = joined + p.upcase }\n" +
                "parts.each_with_index do |part, idx|\n" +
                "  joined = joined + idx.to_s\n" +
                "end\n" +
                "count = 0\n" +
                "4.times do |n|\n" +
                "  count = count + n\n" +
                "end\n" +
                "3.times { |n| count = count + 10 }\n" +
                "stepped = 0\n" +
                "0.step(10, 5) do |s|\n" +
                "  stepped = stepped + s\n" +
                "end\n" +
                "upped = 0\n" +
                "1.upto(4) do |u|\n" +
                "  upped = upped + u\n" +
                "end\n" +
                "codes = ''\n" +
                "3.times do |k|\n" +
                "  code = (case\n" +
                "    when k == 0 then 'X'\n" +
                "    else 'Y'\n" +
                "  end)\n" +
                "  codes = codes + code\n" +
                "end\n" +
                "# End of Dataflow\n" +
                "print 'box1_3', total.to_s\n" +
                "print 'box1_4', joined\n" +
                "print 'box1_5', count.to_s\n" +
                "print 'box2_1', stepped.to_s\n" +
                "print 'box2_2', upped.to_s\n" +
                "print 'box2_3', codes\n");

            // Only box1_1 is given; every other field keeps its profile default.
            string csv = AssertRubyAndJavaScriptAgree(c, "I1_1,3\n");
            foreach (var expected in new[] { "box1_3,6", "box1_4,abcABC012", "box1_5,36", "box2_1,15", "box2_2,10", "box2_3,XYY" })
            {
                Assert.Contains("Match," + expected, csv);
            }
        }

        /// <summary>
        /// Converts calculations over boxes box1_1 ... box1_4 (inputs), box2_1 ... box2_4 and
        /// box3_1 ... box3_3 (outputs), runs both on the dataset and checks the expected
        /// "box,value" matches.
        /// </summary>
        private static void AssertAgreeOn(string calculations, string dat, params string[] expected)
        {
            // No profile classes are added to the dataset.
            AssertAgreeOn(new TestClassDataset[0], calculations, dat, expected);
        }

        /// <summary>
        /// Each call converts from scratch and disposes its Conversion when the method returns, so
        /// calls never share a package or a folder.
        /// </summary>
        private static void AssertAgreeOn(TestClassDataset[] profileClasses, string calculations, string dat, params string[] expected)
        {
            string[] boxes = { "box1_1", "box1_2", "box1_3", "box1_4", "box2_1", "box2_2", "box2_3", "box2_4", "box3_1", "box3_2", "box3_3" };
            using var c = Convert(boxes, calculations);
            string csv = AssertRubyAndJavaScriptAgree(c, dat, profileClasses);
            foreach (var value in expected)
            {
                // Double quotes are removed because the CSV quotes values holding commas, such as
                // a city, state and zip. The trailing comma stops a prefix from passing: box2_1,5
                // does not match a row holding box2_1,50, where 0 follows rather than a comma.
                Assert.True(csv.Replace("\"", string.Empty).Contains("Match," + value + ","), csv);
            }
        }

        /// <summary>
        /// Prints box2_1 to box2_4 after the End of Dataflow marker. Tests that fill box3_* append
        /// their own prints.
        /// </summary>
        private const string Outputs = "# End of Dataflow\nprint 'box2_1', box2_1\nprint 'box2_2', box2_2\nprint 'box2_3', box2_3\nprint 'box2_4', box2_4\n";

        /// <summary>
        /// box1_2 with spaces around new york is trimmed and upper-cased to NEW YORK, giving NY,
        /// and address joins the city with NY 12207 after a comma. Ontario is not in the table and
        /// returns unchanged. a_larger_than_b compares 12207.0 with Ontario.to_f, 0.0, so box2_3 is
        /// A. tax_types[1][1] + tax_types[0][0] is Use01.
        /// </summary>
        [Fact]
        public void Run_AddressAndNameHelperDefinitions_BecomeTheirStaticCode_AndGiveWhatRubyGives()
        {
            AssertAgreeOn(
                "def address(city, state, zip)\n" +
                "  line = [state.to_s.strip, zip.to_s.strip].reject { |s| s.empty? }.join(' ')\n" +
                "  return [city.to_s.strip, line].reject { |s| s.empty? }.join(', ')\n" +
                "end\n" +
                // the Ruby table cut to the states used here
                "def convert_state_from_name_to_usps_abbreviation(state)\n" +
                "  states = {'NEW YORK' => 'NY', 'TEXAS' => 'TX', 'DISTRICT OF COLUMBIA' => 'DC'}\n" +
                "  name = state.to_s.strip.upcase\n" +
                "  return states.has_key?(name) ? states[name] : state\n" +
                "end\n" +
                "def a_larger_than_b(a, b)\n" +
                "  return a.to_f > b.to_f\n" +
                "end\n" +
                "box2_1 = address(box1_1, convert_state_from_name_to_usps_abbreviation(box1_2), box1_3)\n" +
                "box2_2 = convert_state_from_name_to_usps_abbreviation(box1_4)\n" +
                "if a_larger_than_b(box1_3, box1_4)\n" +
                "  box2_3 = 'A'\n" +
                "else\n" +
                "  box2_3 = 'B'\n" +
                "end\n" +
                "tax_types = [\n" +
                "  ['01', 'Sales'],\n" +
                "  ['02', 'Use']\n" +
                "]\n" +
                "box2_4 = tax_types[1][1] + tax_types[0][0]\n" + Outputs,
                "I1_1,Albany\nI1_2, new york \nI1_3,12207\nI1_4,Ontario\n",
                "box2_1,Albany, NY 12207", "box2_2,Ontario", "box2_3,A", "box2_4,Use01");

            // The two address parts join and squeeze to 25 characters, over 16. The last space in
            // the first 17 characters is at 12, so the part after it, trimmed and cut to 8, is
            // Apartmen, and the first 12 characters stay. print_box prints X and Y into box3_1 and
            // box3_2. process_id keeps only the seven digits.
            AssertAgreeOn(
                "def get_addr_and_overflow(addr1, addr2, len1, len2)\n" +
                "  addr = (addr1.strip + ' ' + addr2.strip).strip.squeeze(' ')\n" +
                "  over = ''\n" +
                "  if addr.length > len1\n" +
                "    cut = addr[0, len1 + 1].rindex(' ')\n" +
                "    cut = len1 if cut.nil? or cut <= 0\n" +
                "    over = addr[cut..-1].strip[0, len2]\n" +
                "    addr = addr[0, cut].strip\n" +
                "  end\n" +
                "  return [addr, over]\n" +
                "end\n" +
                "def print_box(str, offset, limit, box_prefix)\n" +
                "  limit.times { |i| print box_prefix + (offset + i).to_s, str[i, 1].to_s }\n" +
                "  return limit\n" +
                "end\n" +
                "mail_addr, mail_addr_over = get_addr_and_overflow(box1_1, box1_2, 16, 8)\n" +
                "def process_id(x)\n" +
                "  return x.to_s.gsub(/[^0-9]/, '')\n" +
                "end\n" +
                "box2_1 = mail_addr\n" +
                "box2_2 = mail_addr_over\n" +
                "box2_3 = process_id box1_4\n" +
                "# End of Dataflow\n" +
                "print_box(box1_3, 1, 3, 'box3_')\n" +
                "print 'box2_1', box2_1\nprint 'box2_2', box2_2\nprint 'box2_3', box2_3\n",
                "I1_1,  12 Long   Road\nI1_2,Apartment 4B\nI1_3,XY\nI1_4,12-345 67\n", "box2_1,12 Long Road", "box2_2,Apartmen", "box2_3,1234567", "box3_1,X", "box3_2,Y");

            // Each entry is the body of one name_block def. The third entry builds the taxpayer's
            // name and then replaces it with the spouse's name unless married_joint is blank.
            string[] nameBlocks =
            {
                "  address1 = profile.first_name + ' ' + profile.middle_initial + ' ' + profile.last_name + ' ' + profile.suffix\n",
                "  address1 = profile.spouse_first_name + ' ' + profile.spouse_middle_initial + ' ' + profile.spouse_last_name + ' ' + profile.spouse_suffix\n",
                "  address1 = profile.first_name + ' ' + profile.middle_initial + ' ' + profile.last_name + ' ' + profile.suffix\n" +
                "  address1 = profile.spouse_first_name + ' ' + profile.spouse_middle_initial + ' ' + profile.spouse_last_name + ' ' + profile.spouse_suffix unless profile.married_joint.strip.empty?\n",
            };
            // Each entry is one form of process_alpha_fields plus the call that fills box2_2,
            // taken by the same index as the name block.
            string[] alphaFields =
            {
                "def process_alpha_fields(field)\n  return field.to_s.upcase.gsub(/[^A-Z ]/, '').squeeze(' ').strip\nend\nbox2_2 = process_alpha_fields(box1_2)\n",
                "def process_alpha_fields(field, max_len)\n  return field.to_s.upcase.gsub(/[^A-Z ]/, '').squeeze(' ').strip[0, max_len.to_i]\nend\nbox2_2 = process_alpha_fields(box1_2, 6)\n",
                "def process_alpha_fields(*fields)\n  return fields.map { |f| f.to_s.upcase.gsub(/[^A-Z ]/, '').squeeze(' ').strip }.reject { |f| f.empty? }.join(' ')\nend\nbox2_2 = process_alpha_fields(box1_1, box1_2, box1_3)\n",
            };
            // MarriedJoint is X, so the third name block takes the spouse's name. No middle
            // initial is set for the taxpayer, and the expected name has no double space where one
            // would go.
            var ann = ProfileClass(new IndividualProfile(DistributionType.Normal) { FirstName = "Ann", LastName = "Lee", Suffix = "Jr", SpouseFirstName = "Bo", SpouseMiddleInitial = "K", SpouseLastName = "Lee", MarriedJoint = "X" });
            // For box1_2, upper-casing and keeping only letters and spaces gives OBRIEN  SMITH RD,
            // which squeezes to OBRIEN SMITH RD. The second form cuts that to 6 characters,
            // OBRIEN. The third form puts ST LOUIS from box1_1 first and drops box1_3, which is
            // only spaces.
            for (int i = 0; i < 3; i++)
            {
                AssertAgreeOn(new[] { ann },
                    "individual = Individual.new\n" +
                    "def name_block(profile)\n" + nameBlocks[i] + "  return address1.squeeze(' ').strip\nend\n" +
                    "box2_1 = name_block individual\n" +
                    alphaFields[i] + Outputs,
                    "I1_1,st. louis\nI1_2,o'brien-  smith 3rd\nI1_3,   \n", "box2_1," + new[] { "Ann Lee Jr", "Bo K Lee", "Bo K Lee" }[i], "box2_2," + new[] { "OBRIEN SMITH RD", "OBRIEN", "ST LOUIS OBRIEN SMITH RD" }[i]);
            }
            // not_empty, count_not_empty_boxes, field_formatter, and the second forms of
            // get_addr_and_overflow and print_box.
            AssertAgreeOn(
                "def not_empty(*boxes)\n  boxes.any? { |box| !box.to_s.strip.empty? }\nend\n" +
                "def count_not_empty_boxes(*boxes)\n  count = 0\n  boxes.each { |box| count += 1 unless box.to_s.strip.empty? }\n  return count\nend\n" +
                "def field_formatter(type, field)\n  d = field.to_s.delete('^0-9')\n  case type\n" +
                "  when 'ssn' then d.length == 9 ? \"#{d[0, 3]}-#{d[3, 2]}-#{d[5, 4]}\" : field\n" +
                "  when 'phone' then d.length == 10 ? \"(#{d[0, 3]}) #{d[3, 3]}-#{d[6, 4]}\" : field\n" +
                "  else field\n  end\nend\n" +
                "def get_addr_and_overflow(mail_len, over_len, *units)\n" +
                "  max_length, over_length = mail_len.to_i, over_len.to_i\n" +
                "  addr = units.map { |u| u.to_s.strip }.reject { |u| u.empty? }.join(' ').squeeze(' ')\n" +
                "  over = ''\n" +
                "  if addr.length > max_length\n" +
                "    cut = addr[0, max_length + 1].rindex(' ')\n" +
                "    cut = max_length if cut.nil? || cut == 0\n" +
                "    over = addr[cut..-1].to_s.strip[0, over_length]\n" +
                "    addr = addr[0, cut].strip\n" +
                "  end\n" +
                "  return addr, over\n" +
                "end\n" +
                "def print_box(str, start, offset, limit, box_prefix)\n  limit.times { |i| print \"#{box_prefix}#{offset + i}\", str.to_s[start + i, 1].to_s }\nend\n" +
                "mail_addr, mail_addr_over = get_addr_and_overflow(14, 6, box1_1, box1_2, box1_3)\n" +
                "box2_1 = (not_empty(box1_3, box1_4) ? 'Y' : 'N') + count_not_empty_boxes(box1_1, box1_3, box1_4).to_s\n" +
                "box2_2 = field_formatter('ssn', box1_4) + '|' + field_formatter('phone', box1_2)\n" +
                "box2_3 = mail_addr\n" +
                "box2_4 = mail_addr_over\n" +
                Outputs + "print_box(box1_4, 2, 1, 3, 'box3_')\n",
                "I1_1,12 Long Road\nI1_2,555 123 4567\nI1_3,  \nI1_4,123456789\n",
                "box2_1,Y2", "box2_2,123-45-6789|(555) 123-4567", "box2_3,12 Long Road", "box2_4,555 12", "box3_1,3", "box3_2,4", "box3_3,5");
        }

        /// <summary>
        /// In the short forms, input 123456789 against weights 212121212 gives products 2, 2, 6, 4,
        /// 10, 6, 14, 8 and 18, which sum to 70.
        /// </summary>
        [Fact]
        public void Run_CheckDigitDefinitions_BecomeTheirStaticCode_AndGiveWhatRubyGives()
        {
            // The short check_digit, told apart by its return line: one digit, or padded to two or three.
            string[] returns = { "((modulus - (sum % modulus)) % 10).to_s", "'%02d' % (sum % modulus)", "'%03d' % (sum % modulus)" };
            // 70 % 9 is 7 and (9 - 7) % 10 is 2. 70 % 23 is 1, padded to 01. 70 % 97 is 70, padded
            // to 070.
            string[] expected = { "box2_1,2", "box2_1,01", "box2_1,070" };
            for (int i = 0; i < returns.Length; i++)
            {
                // box1_3 carries the modulus, 9, 23 or 97, chosen with the same index as
                // returns[i].
                AssertAgreeOn(
                    "def check_digit(input, multiplier, modulus)\n" +
                    "  sum = 0\n" +
                    "  input.length.times { |i| sum += input[i, 1].to_i * multiplier[i, 1].to_i }\n" +
                    "  return " + returns[i] + "\n" +
                    "end\n" +
                    "box2_1 = check_digit(box1_1, box1_2, box1_3.to_i)\n" + Outputs,
                    "I1_1,123456789\nI1_2,212121212\nI1_3," + new[] { "9", "23", "97" }[i] + "\n", expected[i]);
            }

            // StaticCode.CheckDigit1Variant: digits times the multiplier's, the two digits of a
            // step summed when asked, read right to left when asked.
            AssertAgreeOn(
                "def check_digit1(input, multiplier, modulus, sum_digits = false, rtl = false)\n" +
                "  input = input.reverse if rtl\n" +
                "  sum = 0\n" +
                "  input.length.times { |i| step = input[i, 1].to_i * multiplier[i, 1].to_i; step = step / 10 + step % 10 if sum_digits; sum += step }\n" +
                "  return (sum % 10).to_s[-1,1]\n" +
                "end\n" +
                "box2_1 = check_digit1(box1_1, box1_2, 10)\n" +
                "box2_2 = check_digit1(box1_1, box1_2, 10, true)\n" +
                "box2_3 = check_digit1(box1_1, box1_2, 10, true, true)\n" + Outputs,
                "I1_1,123456789\nI1_2,212121212\n", "box2_1,0", "box2_2,3", "box2_3,3");
            // The long check_digit, told apart by its step and return lines (StaticCode.CheckDigit_Variant4).
            AssertAgreeOn(
                "def check_digit(input, multiplier, modulus, sum_digits = false, rtl = false)\n" +
                "  input = input.reverse if rtl\n" +
                "  sum = 0\n" +
                "  input.length.times { |i| step = input[i, 1].to_i * multiplier[i, 1].to_i; step = step / 10 + step % 10 if sum_digits; sum += step }\n" +
                "  (sum % 10).to_s[-1,1]\n" +
                "end\n" +
                "box2_1 = check_digit(box1_1, box1_2, 10)\n" +
                "box2_2 = check_digit(box1_1, box1_2, 10, true, true)\n" + Outputs,
                "I1_1,123456789\nI1_2,212121212\n", "box2_1,0", "box2_2,3");
            // The other long check_digit versions: the step line (digits, or amap_6, delaware_amap
            // or fed_amap of a character) and the return lines pick the StaticCode variant.
            const string Digits = "input[i, 1].to_i";
            // Builds a Ruby mapping def that turns a digit into its value, a letter from A to Z
            // through the given expression, and anything else into 0. It is used for delaware_amap
            // and fed_amap below.
            string amapDef(string name, string letters) => $"def {name}(a)\n  case a\n  when (\"0\"..\"9\") then a.to_i\n  when (\"A\"..\"Z\") then {letters}\n  else 0\n  end\nend\n";
            // Each tuple holds an optional helper def placed before check_digit, the expression
            // for one step, and the return part. No expected values are given, so each version
            // only has to agree between ruby and node. With the plain Digits step, the letters of
            // A7SQ9 count as 0 through to_i.
            var longVersions = new (string Before, string Step, string Return)[]
            {
                ("", Digits, "case (rem = sum % modulus)\n  when 0, 1 then 0\n  else modulus - rem\n  end"),
                ("", Digits, "rem = sum % modulus\n  (rem > 1 ? modulus - rem : rem)"),
                ("", Digits, "(modulus - (sum % modulus)) % 10"),
                ("", Digits, "modulus - (sum % modulus)"),
                ("", Digits, "return '%02.0f' % (11 - (sum % modulus))"),
                ("", Digits, "if ((modulus - (sum % modulus)) == 10)\n    return 0\n  else\n    return modulus - (sum % modulus)\n  end"),
                ("", Digits, "((modulus - (sum % modulus)) % modulus) % 10"),
                ("def amap_6(a)\n  case a\n  when (\"A\"..\"R\") then (a[0].ord - 65) % 9 + 1\n  when (\"S\"..\"Z\") then a[0].ord - 81\n  else 0\n  end\nend\n", "amap_6(input[i, 1])", "((modulus - (sum % modulus)) % modulus) % 10"),
                (amapDef("delaware_amap", "a[0].ord - 64"), "delaware_amap(input[i, 1])", "(modulus - (sum % modulus))"),
                (amapDef("fed_amap", "(a[0].ord - 65) % 9 + 1"), "fed_amap(input[i, 1])", "(sum % modulus)"),
            };
            foreach (var v in longVersions)
            {
                // box1_4 is filled only by this dat. The .to_s makes the numeric result printable
                // on both sides.
                AssertAgreeOn(
                    v.Before +
                    "def check_digit(input, multiplier, modulus, sum_digits = false, rtl = false)\n" +
                    "  input = input.reverse if rtl\n" +
                    "  sum = 0\n" +
                    "  input.length.times { |i| step = " + v.Step + " * multiplier[i, 1].to_i; step = step / 10 + step % 10 if sum_digits; sum += step }\n" +
                    "  " + v.Return + "\n" +
                    "end\n" +
                    "box2_1 = check_digit(box1_1, box1_2, 11).to_s\n" +
                    "box2_2 = check_digit(box1_4, box1_2, 11, true, true).to_s\n" + Outputs,
                    "I1_1,123456789\nI1_2,212121212\nI1_4,A7SQ9\n");
            }
            // The id checks (StaticCode.BadFein, BadTaxnum, InvalidFid, DefInvalidTaxnum) and fed5500_cd.
            string flags = string.Join(" + ", new[] { "bad_fein", "bad_taxnum", "invalid_fid", "invalid_taxnum" }.Select(f => "(" + f + "(box1_N) ? 'Y' : 'N')"));
            // flags joins four checks with +, each on box1_N. Replacing N) with 1) changes only
            // box1_N), because every quoted N is followed by a quote, not a parenthesis.
            // 00-0000000 fits the FEIN pattern but starts with 00 (Y), fits the taxnum pattern
            // (N), has nine digits (N), and repeats one digit (Y). fed5500_cd reverses 7992739871
            // and doubles every other digit, with digit sums, reaching 67, so (10 - 7) % 10 is 3.
            AssertAgreeOn(
                "def bad_fein(id_number)\n  id = id_number.to_s.strip\n  (id =~ /^\\d{2}-?\\d{7}$/).nil? || id[0, 2] == '00'\nend\n" +
                "def bad_taxnum(number)\n  (number.to_s.strip =~ /^(\\d{3}-\\d{2}-\\d{4}|\\d{2}-\\d{7}|\\d{9})$/).nil?\nend\n" +
                "def invalid_fid(fid_number)\n  (fid_number.to_s.strip.delete('-') =~ /^\\d{9}$/).nil?\nend\n" +
                "def invalid_taxnum(taxnum)\n  digits = taxnum.to_s.delete('^0-9')\n  digits.length != 9 || !(digits =~ /^(\\d)\\1{8}$/).nil?\nend\n" +
                "def fed5500_cd(a)\n  digits = a.to_s.delete('^0-9').reverse\n  sum = 0\n" +
                "  digits.length.times { |i| step = digits[i, 1].to_i * (i % 2 == 0 ? 2 : 1); sum += (step / 10) + (step % 10) }\n" +
                "  ((10 - (sum % 10)) % 10).to_s\nend\n" +
                "box2_1 = " + flags.Replace("N)", "1)") + "\n" +
                "box2_2 = " + flags.Replace("N)", "2)") + "\n" +
                "box2_3 = " + flags.Replace("N)", "3)") + "\n" +
                "box2_4 = fed5500_cd(box1_4)\n" + Outputs,
                "I1_1,12-3456789\nI1_2,00-0000000\nI1_3,123-45-678\nI1_4,7992739871\n", "box2_1,NNNN", "box2_2,YNNY", "box2_3,YYYY", "box2_4,3");
        }

        /// <summary>
        /// Q is code 81, so amap gives 81 - 55 = 26 and fed_amap gives (81 - 65) % 9 + 1 = 8. The
        /// &amp; falls in neither range and maps to 0.
        /// </summary>
        [Fact]
        public void Run_AmapDefinitions_BecomeTheirStaticCode_AndGiveWhatRubyGives()
        {
            AssertAgreeOn(
                "def amap(a)\n" +
                "  case a\n" +
                "    when '0'..'9' then a.to_i\n" +
                "    when 'A'..'Z' then a[0].ord - 55\n" +
                "    else 0\n" +
                "  end\n" +
                "end\n" +
                "def fed_amap(a)\n" +
                "  case a\n" +
                "    when '0'..'9' then a.to_i\n" +
                "    when 'A'..'Z' then (a[0].ord - 65) % 9 + 1\n" +
                "    else 0\n" +
                "  end\n" +
                "end\n" +
                "box2_1 = amap(box1_1).to_s + ',' + amap(box1_2).to_s + ',' + amap(box1_3).to_s\n" +
                "box2_2 = fed_amap(box1_1).to_s + ',' + fed_amap(box1_2).to_s + ',' + fed_amap(box1_3).to_s\n" + Outputs,
                "I1_1,7\nI1_2,Q\nI1_3,&\n", "box2_1,7,26,0", "box2_2,7,8,0");
            // amap_1 without the "&" branch, amap_6 without the digit branch, amap_8, amap_9,
            // delaware_amap and delaware_cd.
            string map(string f) => string.Join(" + ',' + ", new[] { "box1_1", "box1_2", "box1_3" }.Select(b => f + "(" + b + ").to_s"));
            // S is code 83, so amap_1 gives 28, amap_6 gives 83 - 81 = 2, amap_8 gives 19 % 10 = 9
            // and delaware_amap gives 19. Lower-case q is outside the upper-case ranges and gives
            // 0, except in amap_9, which upper-cases first to get 17. delaware_cd doubles
            // positions 0, 2 and 4 of 12AB9: 2 + 2 + 2 + 2 + (1 + 8) = 17, so the result is 3.
            AssertAgreeOn(
                "def amap_1(a)\n  case a\n  when (\"0\"..\"9\") then a.to_i\n  when (\"A\"..\"Z\") then a[0].ord - 55\n  else 0\n  end\nend\n" +
                "def amap_6(a)\n  case a\n  when (\"A\"..\"R\") then (a[0].ord - 65) % 9 + 1\n  when (\"S\"..\"Z\") then a[0].ord - 81\n  else 0\n  end\nend\n" +
                "def amap_8(a)\n  case a\n  when (\"0\"..\"9\") then a.to_i\n  when (\"A\"..\"Z\") then (a[0].ord - 64) % 10\n  else 0\n  end\nend\n" +
                "def amap_9(a)\n  a = a.to_s.upcase\n  case a\n  when (\"0\"..\"9\") then a.to_i\n  when (\"A\"..\"Z\") then a[0].ord - 64\n  else 0\n  end\nend\n" +
                "def delaware_amap(a)\n  case a\n  when (\"0\"..\"9\") then a.to_i\n  when (\"A\"..\"Z\") then a[0].ord - 64\n  else 0\n  end\nend\n" +
                "def delaware_cd(input)\n  sum = 0\n  input.length.times do |i|\n    step = delaware_amap(input[i, 1]) * (i % 2 == 0 ? 2 : 1)\n    sum += (step / 10) + (step % 10)\n  end\n  return (10 - (sum % 10)) % 10\nend\n" +
                "box2_1 = " + map("amap_1") + "\n" +
                "box2_2 = " + map("amap_6") + "\n" +
                "box2_3 = " + map("amap_8") + "\n" +
                "box2_4 = " + map("amap_9") + "\n" +
                "box3_1 = " + map("delaware_amap") + "\n" +
                "box3_2 = delaware_cd(box1_4).to_s\n" + Outputs + "print 'box3_1', box3_1\nprint 'box3_2', box3_2\n",
                "I1_1,7\nI1_2,S\nI1_3,q\nI1_4,12AB9\n", "box2_1,7,28,0", "box2_2,0,2,0", "box2_3,7,9,0", "box2_4,7,19,17", "box3_1,7,19,0", "box3_2,3");
        }

        /// <summary>
        /// Status 1 takes the last limits: for 85000, 952.50 + 29175 × 0.12 + 43800 × 0.22 + 2500 ×
        /// 0.24 = 14689.50. Status 2 takes the wider brackets: 1905 + 7002 + 1672 = 10579.00.
        /// make_float removes $ and commas and puts its last part after a point, so $1,234 and 5
        /// give 1234.5.
        /// </summary>
        [Fact]
        public void Run_TaxDefinitions_BecomeTheirStaticCode_AndGiveWhatRubyGives()
        {
            AssertAgreeOn(
                "def compute_tax(status, taxable_income)\n" +
                "  code = status.to_i\n" +
                "  ti = taxable_income.to_f\n" +
                "  if code == 2 or code == 5\n" +
                "    limits = [19050, 77400, 165000, 315000, 400000, 600000]\n" +
                "  elsif code == 3\n" +
                "    limits = [9525, 38700, 82500, 157500, 200000, 300000]\n" +
                "  elsif code == 4\n" +
                "    limits = [13600, 51800, 82500, 157500, 200000, 500000]\n" +
                "  else\n" +
                "    limits = [9525, 38700, 82500, 157500, 200000, 500000]\n" +
                "  end\n" +
                "  rates = [0.10, 0.12, 0.22, 0.24, 0.32, 0.35, 0.37]\n" +
                "  tax = 0\n" +
                "  rates.each_with_index { |r, i| lower = i == 0 ? 0 : limits[i - 1]; tax += ((i < limits.length ? [ti, limits[i]].min : ti) - lower) * r if ti > lower }\n" +
                "  return tax\n" +
                "end\n" +
                "def make_float(*x)\n" +
                "  parts = x.flatten.map { |p| p.to_s.gsub(/[, $]/, '') }\n" +
                "  return parts.length == 1 ? parts[0].to_f : (parts[0..-2].join + '.' + parts[-1]).to_f\n" +
                "end\n" +
                "box2_1 = '%0.2f' % compute_tax(box1_1, box1_2)\n" +
                "box2_2 = '%0.2f' % compute_tax(2, box1_2)\n" +
                "box2_3 = '%0.2f' % make_float(box1_3, box1_4)\n" +
                "amount = make_float box1_2\n" +
                "box2_4 = '%0.2f' % amount\n" + Outputs,
                "I1_1,1\nI1_2,85000\nI1_3,\"$1,234\"\nI1_4,5\n", "box2_1,14689.50", "box2_2,10579.00", "box2_3,1234.50", "box2_4,85000.00");
            // The body shared by federal_tax and federal_decimal. lowers puts 0 before the limits,
            // and limits[i] || ti lets the top rate run to the whole income once i is past the
            // last limit.
            string brackets =
                "  ti = taxable_income.to_f\n" +
                "  limits = [9525, 38700, 82500, 157500, 200000, 500000]\n" +
                "  rates = [0.10, 0.12, 0.22, 0.24, 0.32, 0.35, 0.37]\n" +
                "  lowers = [0] + limits\n" +
                "  tax = 0.0\n" +
                "  rates.each_index { |i| tax += ([ti, (limits[i] || ti)].min - lowers[i]) * rates[i] if ti > lowers[i] }\n";
            // For 85000.37 the bracket tax is 14689.5888, which federal_tax rounds to 14690 and
            // federal_decimal to 14689.59. contribution caps 7250.5 at 5500. 7250.5 × 0.2 = 1450.1
            // stays under 2500. Diesel with a trailing space still maps to 0.21. 100000 lies in
            // the second credit bracket: 400 + 10000 × 0.016 = 560.
            AssertAgreeOn(
                "def contribution(amount, limit)\n  [[amount.to_f, 0].max, limit.to_f].min\nend\n" +
                "def tuition(amount, rate, limit)\n  [[amount.to_f * rate.to_f, 0].max, limit.to_f].min\nend\n" +
                "def lob_nontax_amount(gross, taxable)\n  [gross.to_f - taxable.to_f, 0].max\nend\n" +
                "def federal_tax(taxable_income)\n" + brackets + "  tax.round\nend\n" +
                "def federal_decimal(taxable_income)\n" + brackets + "  tax.round(2)\nend\n" +
                "def get_avg_retail_sales_rate(fuel_type)\n  case fuel_type.to_s.strip.downcase\n  when 'gasoline' then 0.095\n  when 'diesel' then 0.21\n  else 0\n  end\nend\n" +
                // the Ruby table cut to the brackets used here
                "def compute_max_credit(adj_tax_estate)\n  x = adj_tax_estate.to_f\n  return 0 if x < 40000\n  case x\n  when 40000...90000 then 0 + (x - 40000) * 0.008\n  when 90000...140000 then 400 + (x - 90000) * 0.016\n  else 1200 + (x - 140000) * 0.024\n  end\nend\n" +
                "box2_1 = '%0.2f' % contribution(box1_1, 5500)\n" +
                "box2_2 = '%0.2f' % tuition(box1_1, 0.2, 2500)\n" +
                "box2_3 = '%0.2f' % lob_nontax_amount(box1_2, box1_1)\n" +
                "box2_4 = '%0.2f' % federal_tax(box1_2)\n" +
                "box3_1 = '%0.2f' % federal_decimal(box1_2)\n" +
                "box3_2 = '%0.3f' % get_avg_retail_sales_rate(box1_3)\n" +
                "box3_3 = '%0.2f' % compute_max_credit(box1_4)\n" + Outputs + "print 'box3_1', box3_1\nprint 'box3_2', box3_2\nprint 'box3_3', box3_3\n",
                "I1_1,7250.5\nI1_2,85000.37\nI1_3,Diesel \nI1_4,100000\n",
                "box2_1,5500.00", "box2_2,1450.10", "box2_3,77749.87", "box2_4,14690.00", "box3_1,14689.59", "box3_2,0.210", "box3_3,560.00");
        }

        /// <summary>
        /// Codes 1, 2 and 4 fill box3_1 to box3_3. The firm name's outer spaces are removed by the
        /// strip after the case, and each value is printed under the field name its pair carries.
        /// </summary>
        [Fact]
        public void Run_DfListBlock_BecomesItsStaticCode_AndGivesWhatRubyGives()
        {
            // The preparer df_list block: 24 lines, [field, code] pairs, code 1 the name, 2 the firm, 4 the ptin.
            AssertAgreeOn(new[] { ProfileClass(new PreparerProfile(DistributionType.Normal) { FirstName = "Pat", LastName = "Doe", FirmName = " Doe & Co ", Ptin = "P01234567" }) },
                "preparer = Preparer.new\n" +
                "df_list = [['box3_1', 1], ['box3_2', 2], ['box3_3', 4]]\n" +
                "# End of Dataflow\n" +
                "df_list.each do |x|\n" +
                "  field = x[0]\n" +
                "  code = x[1].to_i\n" +
                "  tmp = ''\n" +
                "  case code\n" +
                "    when 1 then tmp = [preparer.first_name, preparer.middle_initial, preparer.last_name].map { |p| p.to_s.strip }.reject { |p| p.empty? }.join(' ')\n" +
                "    when 2 then tmp = preparer.firm_name\n" +
                "    when 3 then tmp = preparer.address\n" +
                "    when 4 then tmp = preparer.ptin\n" +
                "    when 5 then tmp = preparer.city\n" +
                "    when 6 then tmp = preparer.state\n" +
                "    when 7 then tmp = preparer.zip\n" +
                "    when 8 then tmp = preparer.phone\n" +
                "    when 9 then tmp = preparer.fein\n" +
                "    when 10 then tmp = preparer.ssn\n" +
                "    when 11 then tmp = preparer.email\n" +
                "    else tmp = ''\n" +
                "  end\n" +
                "  tmp = tmp.to_s.strip\n" +
                "\n" +
                "  # the value goes to the field the pair names\n" +
                "  print field, tmp\n" +
                "end\n",
                "", "box3_1,Pat Doe", "box3_2,Doe & Co", "box3_3,P01234567");
        }

        [Fact]
        public void Run_IndividualAndEntityDfListAndDfValListBlocks_BecomeTheirStaticCode_AndGiveWhatRubyGives()
        {
            // The generators drop a fixed count of lines (df_list: individual 76, entity 54;
            // df_val_list: individual 94, entity 63, preparer 58), so each block is padded with
            // comment lines to its count. A df_val_list holds the boxes themselves; ruby finds a
            // box's name by eval-ing the locals for its value (Check_EachLoop leaves a block with
            // an eval to Check_DfValList). Each case is "df_list code, df_val_list key, datum".
            static string Block(string list, int count, params (string Code, string Key, string Datum)[] cases)
            {
                // byValue picks the df_val_list form. The name comes from the local whose value is
                // the same object as x, the case keys on x stripped and upper-cased, and an
                // unmatched value is printed back as given instead of as ''.
                bool byValue = list == "df_val_list";
                // Ten lines are fixed (each do, name, t, j, csz, case, else, end, print, end), so
                // the padding is count - 10 - the number of when lines. The individual df_list, 76
                // lines with six codes, gets 60 comment lines; its df_val_list, 94 lines with five
                // keys, gets 79. csz adds a comma after the city only when the city and the state
                // or zip are both non-empty.
                return list + ".each do |x|\n" +
                    (byValue ? "  name = (local_variables - [:x]).find { |v| eval(v.to_s).equal?(x) }.to_s\n" : "  name = x[0]\n") +
                    "  t = lambda { |v| v.to_s.strip }\n" +
                    "  j = lambda { |*p| p.map { |v| v.to_s.strip }.reject { |v| v.empty? }.join(' ') }\n" +
                    "  csz = lambda { |c, s, z| j.call(t.call(c) + (!t.call(c).empty? && !(t.call(s) + t.call(z)).empty? ? ',' : ''), s, z) }\n" +
                    (byValue ? "  case x.to_s.strip.upcase\n" : "  case x[1].to_i\n") +
                    string.Concat(cases.Where(w => (byValue ? w.Key : w.Code) != null).Select(w => $"    when {(byValue ? w.Key : w.Code)} then tmp = {w.Datum}\n")) +
                    (byValue ? "    else tmp = x\n" : "    else tmp = ''\n") +
                    "  end\n" +
                    "  print name, tmp\n" +
                    string.Concat(Enumerable.Repeat("  #\n", count - 10 - cases.Count(w => (byValue ? w.Key : w.Code) != null))) +
                    "end\n";
            }

            const string Individual = "individual = Individual.new\n";
            // Suffix and City carry spaces that the blocks strip. No zip or middle initial is set
            // here.
            var ann = new[] { ProfileClass(new IndividualProfile(DistributionType.Normal) { FirstName = "Ann", LastName = "Lee", Suffix = " Jr ", SpouseFirstName = "Bo", SpouseLastName = "Lee", Ssn = "123-45-6789", Address = "12 Elm St", ApartmentNumber = "Apt 3", City = " Troy ", State = "NY", AccountNumber = "A-77" }) };
            // Each tuple is a df_list code, a df_val_list key and a Ruby datum. Code 14 has no
            // key, so the individual df_val_list has no ACCOUNT branch.
            var individual = new[]
            {
                ("1", "'NAME'", "j.call(individual.first_name, individual.middle_initial, individual.last_name, individual.suffix)"),
                ("5", "'SSN'", "t.call(individual.ssn)"),
                ("6", "'SPOUSE_NAME'", "j.call(individual.spouse_first_name, individual.spouse_middle_initial, individual.spouse_last_name, individual.spouse_suffix)"),
                ("8", "'ADDRESS'", "j.call(individual.address, individual.apartment_number)"),
                ("12", "'CSZ'", "csz.call(individual.city, individual.state, individual.zip)"),
                ("14", null, "t.call(individual.account_number)"),
            };
            // Code 12 strips the city, adds a comma because the state is present, and joins it
            // with NY, giving Troy, NY. Code 99 matches no when and prints an empty value.
            AssertAgreeOn(ann,
                Individual + "df_list = [['box2_1', 1], ['box2_2', 8], ['box2_3', 12], ['box2_4', 5], ['box3_1', 6], ['box3_2', 14], ['box3_3', 99]]\n# End of Dataflow\n" +
                Block("df_list", 76, individual),
                "", "box2_1,Ann Lee Jr", "box2_2,12 Elm St Apt 3", "box2_3,Troy, NY", "box2_4,123-45-6789", "box3_1,Bo Lee", "box3_2,A-77", "box3_3,");
            // csz with spaces and Name match once stripped and upper-cased. ACCOUNT has no
            // individual branch and kept has none at all, so both are printed as given.
            AssertAgreeOn(ann,
                Individual + "df_val_list = [box2_1, box2_2, box2_3, box2_4]\n# End of Dataflow\n" + Block("df_val_list", 94, individual),
                "I2_1, csz \nI2_2,Name\nI2_3,ACCOUNT\nI2_4,kept\n", "box2_1,Troy, NY", "box2_2,Ann Lee Jr", "box2_3,ACCOUNT", "box2_4,kept");

            const string Entity = "entity = Entity.new\n";
            // No city is set, so CSZ for this entity gives TX 75001 with no comma.
            var acme = new[] { ProfileClass(new EntityProfile(DistributionType.Normal) { Name = " Acme Co", Fein = "12-3456789", Address = "1 Main St", Address2 = " Suite 5", State = "TX", Zip = "75001", StateId = "S-9" }) };
            var entity = new[]
            {
                ("1", "'NAME'", "t.call(entity.name)"),
                ("2", "'FEIN'", "t.call(entity.fein)"),
                ("3", "'ADDRESS'", "j.call(entity.address, entity.address2)"),
                ("7", "'CSZ'", "csz.call(entity.city, entity.state, entity.zip)"),
                ("9", "'ACCOUNT'", "t.call(entity.state_id)"),
            };
            // Five codes in 54 lines leave 39 comment lines.
            AssertAgreeOn(acme,
                Entity + "df_list = [['box2_1', 1], ['box2_2', 3], ['box2_3', 7], ['box2_4', 9], ['box3_1', 2]]\n# End of Dataflow\n" + Block("df_list", 54, entity),
                "", "box2_1,Acme Co", "box2_2,1 Main St Suite 5", "box2_3,TX 75001", "box2_4,S-9", "box3_1,12-3456789");
            // account matches ACCOUNT and gives the state id S-9. SSN is not an entity key, so it
            // is printed back unchanged.
            AssertAgreeOn(acme,
                Entity + "df_val_list = [box2_1, box2_2, box2_3]\n# End of Dataflow\n" + Block("df_val_list", 63, entity),
                "I2_1,account\nI2_2,CSZ\nI2_3,SSN\n", "box2_1,S-9", "box2_2,TX 75001", "box2_3,SSN");

            // The preparer block uses keys only: 58 lines with five keys, so 43 comment lines. No
            // state is set, so CSZ gives Reno, 89501, and ptin with a trailing space still matches
            // PTIN.
            AssertAgreeOn(new[] { ProfileClass(new PreparerProfile(DistributionType.Normal) { FirstName = "Pat", LastName = "Doe", FirmName = " Doe & Co ", Ptin = "P01234567", City = "Reno", Zip = "89501" }) },
                "preparer = Preparer.new\n" +
                "df_val_list = [box2_1, box2_2, box2_3, box2_4]\n# End of Dataflow\n" +
                Block("df_val_list", 58,
                    (null, "'NAME'", "j.call(preparer.first_name, preparer.middle_initial, preparer.last_name)"),
                    (null, "'FIRM'", "t.call(preparer.firm_name)"),
                    (null, "'CSZ'", "csz.call(preparer.city, preparer.state, preparer.zip)"),
                    (null, "'PTIN'", "t.call(preparer.ptin)"),
                    (null, "'SSN'", "t.call(preparer.ssn)")),
                "I2_1,name\nI2_2,Firm\nI2_3,CSZ\nI2_4,ptin \n", "box2_1,Pat Doe", "box2_2,Doe & Co", "box2_3,Reno, 89501", "box2_4,P01234567");
        }

        /// <summary>
        /// Month end 12 plus 4 is 16, over 12, so the result is month 4 of the next year, 2024.
        /// Month end 6 plus 4 is 10, which stays in 2023.
        /// </summary>
        [Fact]
        public void Run_DateDefinitions_BecomeTheirStaticCode_AndGiveWhatRubyGives()
        {
            AssertAgreeOn(
                "def get_due_date(mon_end, year_end)\n" +
                "  month = mon_end.to_i + 4\n" +
                "  year = year_end.to_i\n" +
                "  if month > 12\n" +
                "    month = month - 12\n" +
                "    year = year + 1\n" +
                "  end\n" +
                "  return '%02d/15/%04d' % [month, year]\n" +
                "end\n" +
                "box2_1 = get_due_date(box1_1, box1_2)\n" +
                "box2_2 = get_due_date(box1_3, box1_2)\n" + Outputs,
                "I1_1,12\nI1_2,2023\nI1_3,6\n", "box2_1,04/15/2024", "box2_2,10/15/2023");
            // For 12, 2023 and 15, total is 12 + 15 - 1 = 26, giving month 26 % 12 + 1 = 3 and
            // year 2023 + 2 = 2025. For 15, 2023 and 2, total is 16, giving month 5 of 2024, so a
            // month end over 12 still rolls forward.
            AssertAgreeOn(
                "def get_due_date(mon_end, year_end, months)\n" +
                "  total = mon_end.to_i + months.to_i - 1\n" +
                "  return '%02d/15/%04d' % [total % 12 + 1, year_end.to_i + total / 12]\n" +
                "end\n" +
                "box2_1 = get_due_date(box1_1, box1_2, box1_3)\n" +
                "box2_2 = get_due_date(box1_3, box1_2, 2)\n" + Outputs,
                "I1_1,12\nI1_2,2023\nI1_3,15\n", "box2_1,03/15/2025", "box2_2,05/15/2024");
            // due_date(10, 2024) reaches 14, which is month 2 of 2025. 2024 divides by 4 and not
            // by 100, so it is LEAP. box1_3 is the leap day of 2024, so check_date accepts it.
            // make_date keeps the eight digits of box1_4 and puts slashes back between them.
            AssertAgreeOn(
                "def due_date(mon_end, year_end)\n" +
                "  month = mon_end.to_i + 4\n" +
                "  year = year_end.to_i\n" +
                "  if month > 12\n" +
                "    month = month - 12\n" +
                "    year = year + 1\n" +
                "  end\n" +
                "  return '%02d/15/%04d' % [month, year]\n" +
                "end\n" +
                "def is_leap_year(x)\n" +
                "  return ((x.to_i % 4 == 0 and x.to_i % 100 != 0) or x.to_i % 400 == 0)\n" +
                "end\n" +
                "def check_date(x)\n" +
                "  m = /^(\\d+)\\/(\\d+)\\/(\\d\\d\\d\\d)$/.match(x.strip)\n" +
                "  ok = (not m.nil? and m[1].length < 3 and m[2].length < 3 and Date.valid_date?(m[3].to_i, m[1].to_i, m[2].to_i))\n" +
                "  return ok\n" +
                "end\n" +
                "def make_date(x)\n" +
                "  digits = x.gsub(/[^0-9]/, '')\n" +
                "  return digits.length == 8 ? digits[0, 2] + '/' + digits[2, 2] + '/' + digits[4, 4] : x\n" +
                "end\n" +
                "box2_1 = due_date(box1_1, box1_2)\n" +
                "if is_leap_year(box1_2)\n  box2_2 = 'LEAP'\nelse\n  box2_2 = 'NO'\nend\n" +
                "if check_date(box1_3)\n  box2_3 = 'DATE'\nelse\n  box2_3 = 'NO'\nend\n" +
                "box2_4 = make_date(box1_4)\n" + Outputs,
                "I1_1,10\nI1_2,2024\nI1_3,02/29/2024\nI1_4,12-31-2023\n", "box2_1,02/15/2025", "box2_2,LEAP", "box2_3,DATE", "box2_4,12/31/2023");
            // invalid_dates turns each date into year × 10000 + month × 100 + day, so the first
            // input gives 20230131 and the second 20230201. In that order the result is OK.
            // Reversed it is BAD, which also reaches messageBox through the Win32API required at
            // the top.
            AssertAgreeOn(
                "require 'Win32API'\n$MB_ICONEXCLAMATION = 48\n" +
                "def messageBox(message, title, style)\n  mb = Win32API.new(\"user32\", \"MessageBox\", ['i', 'p', 'p', 'i'], 'i')\n  mb.Call(0, message, title, style)\nend\n" +
                "def invalid_dates(date1, date2)\n" +
                "  first = date1.to_s.strip\n  second = date2.to_s.strip\n  bad = false\n" +
                "  if !first.empty? && !second.empty?\n" +
                "    value1 = (first =~ /^(\\d{1,2})\\/(\\d{1,2})\\/(\\d{4})$/) ? $3.to_i * 10000 + $1.to_i * 100 + $2.to_i : -1\n" +
                "    value2 = (second =~ /^(\\d{1,2})\\/(\\d{1,2})\\/(\\d{4})$/) ? $3.to_i * 10000 + $1.to_i * 100 + $2.to_i : -1\n" +
                "    bad = (value1 < 0 || value2 < 0 || value1 > value2)\n" +
                "  end\n" +
                "  messageBox('The beginning date must be a valid mm/dd/yyyy date before the ending date.', 'Invalid Dates', $MB_ICONEXCLAMATION) if bad\n" +
                "  bad\n" +
                "end\n" +
                "box2_1 = invalid_dates(box1_1, box1_2) ? 'BAD' : 'OK'\n" +
                "box2_2 = invalid_dates(box1_2, box1_1) ? 'BAD' : 'OK'\n" + Outputs,
                "I1_1,1/31/2023\nI1_2,02/01/2023\n", "box2_1,OK", "box2_2,BAD");
        }

        /// <summary>
        /// $1 after box1_4 =~ is the first group, 555, so box1_4 prints 555. box2_1 takes 123 from
        /// box1_1 in the same way. box1_3 is all digits, so ZIP, and box1_4 fits the named-group
        /// phone pattern, so PHONE.
        /// </summary>
        [Fact]
        public void Run_RegexesAndPrintForms_GiveWhatRubyGives()
        {
            AssertAgreeOn(
                // the line after $SAFE is converted, not glued into its comment
                "$SAFE = 0\n" +
                "box2_2 = box1_2.upcase\n" +
                "if box1_3 =~ /\\A[[:digit:]]+\\z/\n" +
                "  box2_3 = 'ZIP'\n" +
                "else\n" +
                "  box2_3 = 'NO'\n" +
                "end\n" +
                "box2_4 = (box1_4 =~ /^(?<area>\\d{3})-\\d{4}$/ ? 'PHONE' : 'OTHER')\n" +
                "# End of Dataflow\n" +
                // $1 is the first group, not the whole match
                "box1_4 =~ /^([0-9]{3})-/\n" +
                "print 'box1_4', $1 if $1\n" +
                "print 'box2_1', $1 if box1_1 =~ /^([0-9]{3})-/\n" +
                // unless without or is kept
                "print 'box2_2', box2_2 unless box1_2.empty?\n" +
                "print 'box2_3', box2_3\n" +
                "print 'box2_4', box2_4\n",
                "I1_1,123-45\nI1_2,abc\nI1_3,12345\nI1_4,555-1234\n",
                "box2_1,123", "box2_2,ABC", "box2_3,ZIP", "box2_4,PHONE", "box1_4,555");
        }

        /// <summary>
        /// box1_1 A makes the first case's value the assignment city = 'ZED'. 5 parses to 5.0 and
        /// matches (5.0). In the second call, a gives x = A, y = 10 - 5 = 5 and z = A + Z, and
        /// box1_2 b picks ' B ', stripped to B.
        /// </summary>
        [Fact]
        public void Run_CaseBlocks_CloseEveryBraceTheyOpen_AndGiveWhatRubyGives()
        {
            // a fallback assignment to a name with y or z; a "when ... then" alone on its line
            // under "case (box.to_f)"
            AssertAgreeOn("box2_1 = case (box1_1)\n  when 'A' then\n    city = 'ZED'\n  when 'B' then\n    city = 'BEE'\nend\n" +
                "box2_2 = case (box1_2.to_f)\n  when (5.0) then\n    res = 'FIVE'\n  when (6.0) then\n    res = 'SIX'\nend\n" + Outputs,
                "I1_1,A\nI1_2,5\n", "box2_1,ZED", "box2_2,FIVE");
            // bare when closed by "end)", "end - 5)" and "end + 'Z'", and by "end).strip"
            AssertAgreeOn("x = (case\n  when (box1_1 == 'a')\n    'A'\n  when (box1_1 == 'b')\n    'B'\n  end)\n" +
                "y = (case\n  when (box1_1 == 'a') then 10\n  else 20\n  end - 5)\n" +
                "z = case\n  when box1_1 == 'a'\n    'A'\n  else\n    'B'\nend + 'Z'\n" +
                "w = (case\n  when (box1_2 == 'a')\n    ' A '\n  when (box1_2 == 'b')\n    ' B '\n  end).strip\n" +
                "box2_1 = x\nbox2_2 = y.to_s\nbox2_3 = z\nbox2_4 = w\n" + Outputs,
                "I1_1,a\nI1_2,b\n", "box2_1,A", "box2_2,5", "box2_3,AZ", "box2_4,B");
        }

        /// <summary>
        /// PQ starts with P, so flag is yes. box1_2 A and 5 &gt; 3 give 7, and AFTER still runs
        /// after the inner end. box1_1 is not A, so += appends Q to X. In the next call, A and C
        /// make the inner if pick R, while the outer branch's value is its last expression, P.
        /// </summary>
        [Fact]
        public void Run_ConditionalAssignments_KeepTheirOperatorAndTheLinesAfterThem_AndGiveWhatRubyGives()
        {
            // Inputs for all three parts: PQ, A and 5.
            AssertAgreeOn(
                // the value is assigned inside the match guard
                "flag = \"yes\" if(box1_1 =~ /^P/)\nbox2_1 = flag\n" +
                // "x = if (c) then v" consumes its own end and no more
                "if (box1_2 == 'A')\n  box2_2 = if (box1_3.to_i > 3) then 7\n  end\n  box2_3 = 'AFTER'\nend\n" +
                // += keeps its operator in the else branch
                "box2_4 = 'X'\nbox2_4 += if (box1_1 == 'A') then 'P'\nelse 'Q' end\n" + Outputs,
                "I1_1,PQ\nI1_2,A\nI1_3,5\n", "box2_1,yes", "box2_2,7", "box2_3,AFTER", "box2_4,XQ");
            // a "v = if" nested in another is converted, not looped on
            AssertAgreeOn("box2_1 = if (box1_1 == 'A')\n  box2_2 = if (box1_2 == 'B')\n    'Q'\n  else\n    'R'\n  end\n  'P'\nelse\n  'S'\nend\n" + Outputs,
                "I1_1,A\nI1_2,C\n", "box2_1,P", "box2_2,R");
            // a box changed in place under a trailing if
            AssertAgreeOn("box2_1 = 'P'\nbox2_1 += 'Q' if box1_1 == 'A'\nbox2_2 = ' abc '\nbox2_2.strip! if box1_1 == 'A'\n" + Outputs,
                "I1_1,A\n", "box2_1,PQ", "box2_2,abc");
        }

        /// <summary>
        /// 7.25 rounds to 7.3 before '%0.3f', giving 7.300, and '%8.3f' pads it to eight
        /// characters; % binds tighter than +, so each format applies only to its own operand. (5 +
        /// 1) × (7.25 / 2).floor is 6 × 3 = 18. tax(-3) returns 5 early. box3_2 joins 2024, Time,
        /// 5.abs + 1 = 6, $CUR of 0.05 and 7.25.ceil = 8.
        /// </summary>
        [Fact]
        public void Run_FormatsAndCallRewrites_GiveWhatRubyGives()
        {
            // dollar_list is empty, so its eval loop runs no times on either side.
            AssertAgreeOn(
                "def tax(amount)\n  amount = amount.to_f\n  return 5 unless (amount > 0)\n  amount * 0.1\nend\n" +
                "box2_1 = '%0.2f' % box1_1.to_f + '|' + '%0.3f' % box1_2.to_f.round(1)\n" +
                "box2_2 = '%6.1f' % box1_1.to_f + '|' + '%8.3f' % box1_2.to_f.round(1)\n" +
                "box2_3 = '%3i' % box1_1.to_i + '|' + '%5i' % box1_2.to_i.round(0)\n" +
                "box2_4 = 12#note: twelve\n" +
                "box3_1 = ((box1_1.to_i + 1) * (box1_2.to_f / 2).floor).to_s + '|' + '%0.2f' % tax(box1_3)\n" +
                "box3_2 = Time.gm(2024, 3, 5).year.to_s + 'Time' + (box1_1.to_i.abs() + 1).to_s + $CUR % 0.05 + box1_2.to_f.ceil().to_s\n" +
                "box3_3 = '%0.2f' % (box1_1.to_f) + ' ('\n" +
                "dollar_list = []\ndollar_list.each do |x| eval(\"#{x} = '%0.2f' % #{x}.to_f.round\") end\n" +
                Outputs + "print 'box3_1', box3_1\nprint 'box3_2', box3_2\nprint 'box3_3', box3_3\n",
                "I1_1,5\nI1_2,7.25\nI1_3,-3\n",
                "box2_1,5.00|7.300", "box2_2,   5.0|   7.300", "box2_3,  5|    7", "box2_4,12",
                "box3_1,18|5.00", "box3_2,2024Time60.058", "box3_3,5.00 (");
        }

        /// <summary>
        /// Month end 13 is over 12 and becomes 1, giving 1/2024. min_max with MIN returns 2.5.to_f,
        /// printed as 2.5. The %w{} list spans two lines and still yields c, d, e, f.
        /// </summary>
        [Fact]
        public void Run_HelperDefinitionsListsAndRegexGroups_GiveWhatRubyGives()
        {
            AssertAgreeOn(
                "def compute_due_date(id, mon_end, year_end, coupon)\n  m = mon_end.to_i\n  m = 1 if m > 12\n  return m.to_s + '/' + year_end\nend\n" +
                "def min_max(function, *values)\n  if function == 'MIN'\n    if values[0].to_f < values[1].to_f\n      return values[0].to_f\n    end\n    return values[1].to_f\n  end\n  return values[0].to_f\nend\n" +
                "df_val_list = ['a', 'b']\nwords = %w{c d\n  e f}\n" +
                "box2_1 = compute_due_date(1, box1_1, box1_2, 1)\nbox2_2 = min_max('MIN',box1_3,box1_4).to_s\nbox2_3 = df_val_list.join('-')\nbox2_4 = words.join('-')\n" + Outputs,
                "I1_1,13\nI1_2,2024\nI1_3,2.5\nI1_4,3\n", "box2_1,1/2024", "box2_2,2.5", "box2_3,a-b", "box2_4,c-d-e-f");
            // box1_2 loses its dashes, slashes and spaces, leaving 1234. chk_list is never
            // defined, so ruby skips the checklist branch and never evaluates state_list.
            AssertAgreeOn(
                "xx = ''\nxx += (box1_1 =~ /^([0-9]{3})-/? $1 : 'NONE')\nbox2_1 = xx\nbox2_2 = box1_2.delete('-/ ')\n" +
                "around = box1_3\nparts = ['a', 'b']\njoined = ''\nparts.each do |x| joined = joined + x end\nbox2_3 = around\nbox2_4 = joined\n" +
                "# Checklist Control\nif (defined? chk_list)\n  xx = state_list.join(',')\nend\nbox3_1 = box1_3\n" +
                Outputs + "print 'box3_1', box3_1\n",
                "I1_1,123-45\nI1_2,1-2/3 4\nI1_3,5\n", "box2_1,123", "box2_2,1234", "box2_3,5", "box2_4,ab", "box3_1,5");
        }

        /// <summary>
        /// box1_1 holds a double quote and box1_2 a backslash. AssertAgreeOn removes quotes before
        /// matching, so the expected 5 pipe stands for the value with its quote. The lone quote in
        /// box1_3 has no expected value and only has to agree.
        /// </summary>
        [Fact]
        public void Run_DatasetValuesHoldingQuotesOrBackslashes_ReachRubyAndJavaScriptAsGiven()
        {
            AssertAgreeOn("box2_1 = box1_1\nbox2_2 = box1_2\nbox2_3 = box1_3\n" + Outputs,
                "I1_1,5\" pipe\nI1_2,C:\\temp\nI1_3,\"\n",
                "box2_1,5 pipe", "box2_2,C:\\temp");
        }

        /// <summary>
        /// 111 in box1_1 equals the filer's second id box2_35, so its withholding of 10 goes to
        /// you_with. 222 equals the spouse's box2_37, so 20 goes to sp_with. Both entries count, so
        /// tot_num is 2. Each eval reads the box named by the array string.
        /// </summary>
        [Fact]
        public void Run_SsnArrayBlock_AddsTheWithholdingOfAnEntryMatchingEitherIdOfFilerOrSpouse_AsRubyDoes()
        {
            // the withholding block of a list of [ssn field, withholding field]; the filer's ids
            // are box2_34 and box2_35, the spouse's box2_36 and box2_37
            string[] boxes = { "box1_1", "box1_2", "box1_3", "box1_4", "box2_34", "box2_35", "box2_36", "box2_37", "box3_1", "box3_2", "box3_3" };
            // Calls Convert directly because box2_34 to box2_37 are not among AssertAgreeOn's
            // eleven boxes.
            using var c = Convert(boxes,
                "ssn_array = ['box1_1', 'box1_2']\nwith_array = ['box1_3', 'box1_4']\nyou_with = 0\nsp_with = 0\ntot_num = 0\n" +
                "ssn_array.each_index do |i|\n" +
                "  if eval(ssn_array[i]).strip.empty?\n" +
                "  else\n" +
                "    you_with += eval(with_array[i]).to_f.round if eval(ssn_array[i]).strip == box2_34.strip || eval(ssn_array[i]).strip == box2_35.strip\n" +
                "    tot_num += 1 if eval(ssn_array[i]).strip == box2_34.strip || eval(ssn_array[i]).strip == box2_35.strip\n" +
                "    sp_with += eval(with_array[i]).to_f.round if eval(ssn_array[i]).strip == box2_36.strip || eval(ssn_array[i]).strip == box2_37.strip\n" +
                "    tot_num += 1 if eval(ssn_array[i]).strip == box2_36.strip || eval(ssn_array[i]).strip == box2_37.strip\n" +
                "  end\n" +
                "end\n" +
                "box3_1 = you_with.to_s\nbox3_2 = sp_with.to_s\nbox3_3 = tot_num.to_s\n# End of Dataflow\nprint 'box3_1', box3_1\nprint 'box3_2', box3_2\nprint 'box3_3', box3_3\n");
            string csv = AssertRubyAndJavaScriptAgree(c, "I1_1,111\nI1_2,222\nI1_3,10\nI1_4,20\nI2_34,999\nI2_35,111\nI2_36,888\nI2_37,222\n");
            Assert.Contains("Match,box3_1,10,10", csv);
            Assert.Contains("Match,box3_2,20,20", csv);
            Assert.Contains("Match,box3_3,2,2", csv);
        }
    }
}
