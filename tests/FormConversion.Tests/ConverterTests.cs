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
        private const string RubyHead =
            "require 'date'\n" +
            "# ***** Profile Classes *****\n" +
            "class Individual\n" +
            "  attr_accessor :first_name, :middle_initial, :last_name, :suffix, :spouse_first_name, :spouse_middle_initial, :spouse_last_name, :spouse_suffix, :married_joint\n" +
            "end\n" +
            "class Preparer\n" +
            "  attr_accessor :first_name, :middle_initial, :last_name, :firm_name, :ptin\n" +
            "end\n" +
            "# ***** Field Data *****\n";

        /// <summary>
        /// A doc.xml with the given text boxes on one page.
        /// </summary>
        private static string DocXml(params string[] boxes)
        {
            var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<form ref=\"F9999TEST\">\n  <page>\n");
            int top = 100;
            foreach (var box in boxes)
            {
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
            return RubyHead + string.Concat(boxes.Select(b => $"{b} = ''\n")) + "# ***** Calculations *****\n$, = \"\\002\"\n$\\ = \"\\003\"\n$CUR = '%0.2f'\n\n" + calculations;
        }

        private sealed class Conversion : IDisposable
        {
            public TempFolder Folder = new TempFolder();
            public ILoggerUtility Logger;
            public INotificationUtility Notifier = new NoNotification();
            public UnityContainer Container = new UnityContainer();
            public IReadWritePackage Package;
            public FormFileEntry Entry = new FormFileEntry { DocId = "F9999TEST", RbPresent = true, Id_Number = 1 };
            public IProfileData Profile;
            public bool Converted;
            public string TypeScript;
            public Dictionary<string, string> Files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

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
            var factory = new PackageFactory();
            string working = c.Folder.Path + Path.DirectorySeparatorChar;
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
            c.Container.RegisterInstance<ILoggerUtility>(c.Logger);
            c.Container.RegisterInstance<INotificationUtility>(c.Notifier);
            c.Container.RegisterInstance<IPackageFactory>(factory);
            c.Container.RegisterInstance<IConverterSettings>(settings);
            c.Container.RegisterInstance<IPdfInformationTool>(new PdfInformationTool());

            string input = c.Folder.File("in.zip");
            using (var zip = new ZipFile())
            {
                zip.AddEntry("doc.xml", Encoding.UTF8.GetBytes(DocXml(boxes)));
                zip.AddEntry("doc.rb", Encoding.UTF8.GetBytes(DocRb(boxes, calculations)));
                zip.Save(input);
            }
            IReadOnlyPackage inputPackage = factory.CreatePackage(c.Logger, c.Notifier, working);
            inputPackage.SetPackageFile(input);
            c.Package = factory.CreatePackage(c.Logger, c.Notifier, PackageFileType.zipxml, working);
            c.Profile = new ProfileData(c.Logger, c.Notifier);
            using (var profiler = new FormConversion.Profiler.Profiler(c.Container) { WorkingPath = working })
            {
                Assert.True(profiler.Run(inputPackage, c.Package, c.Entry, ref c.Profile));
            }

            IScriptConverter converter = new ScriptConverter(c.Container) { WorkingPath = working, ConverterResources = settings.FormConversionResources };
            c.Converted = converter.Run(c.Package, c.Entry, ref c.Profile);
            // For the failure messages: the TypeScript the compiler was given.
            var scripts = (ConvertedScripts)typeof(ScriptConverter).GetField("scripts", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(converter);
            c.TypeScript = scripts.TypeScript == null ? string.Empty : new StreamReader(scripts.TypeScript).ReadToEnd();
            converter.Dispose();

            c.Package.Open();
            foreach (var name in c.Package.GetFileList(c.Entry))
            {
                c.Files[name] = Encoding.UTF8.GetString(c.Package.GetFile(name, c.Entry).ToArray());
            }
            c.Package.Close();
            return c;
        }

        /// <summary>
        /// Runs the Validator on one dataset (.dat lines) against the converted package: ruby on
        /// the original doc.rb, node on the converted JavaScript. Returns the comparison CSV, after
        /// asserting they agree.
        /// </summary>
        private static string AssertRubyAndJavaScriptAgree(Conversion c, string dat)
        {
            Assert.True(c.Converted, c.Files.TryGetValue("reports/TypescriptError.err", out var err) ? err + "\n" + c.TypeScript : File.ReadAllText(c.Folder.File("ErrorLog.txt")));
            var dataset = new CustomTestDataSet(c.Logger, c.Notifier) { Name = "set1" };
            var values = dat.Split('\n').Where(l => l.Trim().Length > 0).Select(l => CustomValueEntryUtility.ParseEntry(l) ?? throw new ArgumentException(l)).ToList();
            for (int i = 0; i < c.Profile.FieldCount(); i++)
            {
                var field = c.Profile.GetItem(i);
                var given = values.Find(x => x.FieldName == field.Name);
                if (given != null)
                    dataset.AddValue(given.FieldName, given.FieldValue, given.FieldType, false);
                else
                    dataset.AddValue(field.Name, field.Data ?? string.Empty, CustomTestDataValueType.DefaultValue, true);
            }

            IValidator validator = new Validator(c.Container) { WorkingPath = c.Folder.Path + Path.DirectorySeparatorChar };
            bool passed = validator.RunCustom(c.Package, c.Entry, new ValidationMetrics("1", "F9999TEST"), c.Profile, new List<CustomTestDataSet> { dataset }, true);
            validator.Dispose();

            c.Package.Open();
            string csv = Encoding.UTF8.GetString(c.Package.GetFile("datasets/set1.comparison.csv", c.Entry).ToArray()).Replace("\r\n", "\n");
            c.Package.Close();
            Assert.True(passed, csv + "\n" + c.TypeScript);
            Assert.DoesNotContain("Error", csv);
            return csv;
        }

        private static string RepositoryRoot()
        {
            var directory = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(directory.FullName, "package.json")))
            {
                directory = directory.Parent;
            }
            return directory.FullName;
        }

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
            Assert.True(c.Files.ContainsKey("web/F9999TEST.ts") && c.Files.ContainsKey("web/F9999TEST.js") && c.Files.ContainsKey("profiler/profiler.xml"));
            string csv = AssertRubyAndJavaScriptAgree(c, "I1_1,40\nI1_2,70.5\n");
            Assert.Contains("Match,box1_3,110.50,110.50", csv);
            Assert.Contains("Match,box2_2,H,H", csv);
            Assert.Contains("Match,box3_1,X,X", csv);
            AssertRubyAndJavaScriptAgree(c, "I1_1,3\nI1_2,4\n");
        }

        [Fact]
        public void Run_ADocRbTheCompilerRejects_LeavesTypescriptErrorErr_AndNoWebFiles()
        {
            using var c = Convert(new[] { "box1_1", "box1_2" }, "box1_2 = undefined_helper(box1_1)\n# End of Dataflow\nprint 'box1_2', box1_2\n");

            Assert.False(c.Converted);
            Assert.Contains("error TS2304: Cannot find name 'undefined_helper'", c.Files["reports/TypescriptError.err"]);
            Assert.False(c.Files.ContainsKey("web/F9999TEST.js") || c.Files.ContainsKey("web/F9999TEST.ts"));
        }

        [Fact]
        public void Run_RubyFormsTheNewPassesRewrite_GiveWhatRubyGives()
        {
            string[] boxes = { "box1_1", "box1_2", "box1_3", "box1_4", "box1_5", "box2_1", "box2_2", "box2_3", "box2_4", "box2_5", "box2_6", "box2_7", "box2_8" };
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

            string csv = AssertRubyAndJavaScriptAgree(c, "I1_1,42\nI1_2,hELLO\n");
            foreach (var expected in new[] { "box1_3,84.00", "box1_4,ABCC", "box1_5,1.00|hELLO-42", "box2_1,00042", "box2_2,hello", "box2_3,Hello", "box2_4,6", "box2_5,Y", "box2_6,SMALL", "box2_7,Z", "box2_8,3/5/2024" })
            {
                Assert.Contains("Match," + expected, csv);
            }
            csv = AssertRubyAndJavaScriptAgree(c, "I1_1,123\nI1_2,abc\n");
            Assert.Contains("Match,box1_5,2.50|abc-123", csv);
        }

        [Fact]
        public void Run_LoopsBecomeForLoops_AndGiveWhatRubyGives()
        {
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
            string[] boxes = { "box1_1", "box1_2", "box1_3", "box1_4", "box2_1", "box2_2", "box2_3", "box2_4", "box3_1", "box3_2", "box3_3" };
            using var c = Convert(boxes, calculations);
            string csv = AssertRubyAndJavaScriptAgree(c, dat);
            foreach (var value in expected)
            {
                Assert.True(csv.Replace("\"", string.Empty).Contains("Match," + value + ","), csv);
            }
        }

        private const string Outputs = "# End of Dataflow\nprint 'box2_1', box2_1\nprint 'box2_2', box2_2\nprint 'box2_3', box2_3\nprint 'box2_4', box2_4\n";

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

            string[] nameBlocks =
            {
                "  address1 = profile.first_name + ' ' + profile.middle_initial + ' ' + profile.last_name + ' ' + profile.suffix\n",
                "  address1 = profile.spouse_first_name + ' ' + profile.spouse_middle_initial + ' ' + profile.spouse_last_name + ' ' + profile.spouse_suffix\n",
                "  address1 = profile.first_name + ' ' + profile.middle_initial + ' ' + profile.last_name + ' ' + profile.suffix\n" +
                "  address1 = profile.spouse_first_name + ' ' + profile.spouse_middle_initial + ' ' + profile.spouse_last_name + ' ' + profile.spouse_suffix unless profile.married_joint.strip.empty?\n",
            };
            string[] alphaFields =
            {
                "def process_alpha_fields(field)\n  return field.to_s.upcase.gsub(/[^A-Z ]/, '').squeeze(' ').strip\nend\nbox2_2 = process_alpha_fields(box1_2)\n",
                "def process_alpha_fields(field, max_len)\n  return field.to_s.upcase.gsub(/[^A-Z ]/, '').squeeze(' ').strip[0, max_len.to_i]\nend\nbox2_2 = process_alpha_fields(box1_2, 6)\n",
                "def process_alpha_fields(*fields)\n  return fields.map { |f| f.to_s.upcase.gsub(/[^A-Z ]/, '').squeeze(' ').strip }.reject { |f| f.empty? }.join(' ')\nend\nbox2_2 = process_alpha_fields(box1_1, box1_2, box1_3)\n",
            };
            for (int i = 0; i < 3; i++)
            {
                AssertAgreeOn(
                    "individual = Individual.new\n" +
                    "individual.first_name = 'Ann'\nindividual.middle_initial = ''\nindividual.last_name = 'Lee'\nindividual.suffix = 'Jr'\n" +
                    "individual.spouse_first_name = 'Bo'\nindividual.spouse_middle_initial = 'K'\nindividual.spouse_last_name = 'Lee'\nindividual.spouse_suffix = ''\n" +
                    "individual.married_joint = box1_4\n" +
                    "def name_block(profile)\n" + nameBlocks[i] + "  return address1.squeeze(' ').strip\nend\n" +
                    "box2_1 = name_block individual\n" +
                    alphaFields[i] + Outputs,
                    "I1_1,st. louis\nI1_2,o'brien-  smith 3rd\nI1_3,   \nI1_4,X\n", "box2_1," + new[] { "Ann Lee Jr", "Bo K Lee", "Bo K Lee" }[i], "box2_2," + new[] { "OBRIEN SMITH RD", "OBRIEN", "ST LOUIS OBRIEN SMITH RD" }[i]);
            }
        }

        [Fact]
        public void Run_CheckDigitDefinitions_BecomeTheirStaticCode_AndGiveWhatRubyGives()
        {
            // The short check_digit, told apart by its return line: one digit, or padded to two or three.
            string[] returns = { "((modulus - (sum % modulus)) % 10).to_s", "'%02d' % (sum % modulus)", "'%03d' % (sum % modulus)" };
            string[] expected = { "box2_1,2", "box2_1,01", "box2_1,070" };
            for (int i = 0; i < returns.Length; i++)
            {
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
        }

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
        }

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
        }

        [Fact]
        public void Run_DfListBlock_BecomesItsStaticCode_AndGivesWhatRubyGives()
        {
            // The preparer df_list block: 24 lines, [field, code] pairs, code 1 the name, 2 the firm, 4 the ptin.
            AssertAgreeOn(
                "preparer = Preparer.new\n" +
                "preparer.first_name = box1_1\npreparer.middle_initial = ''\npreparer.last_name = 'Doe'\npreparer.firm_name = box1_2\npreparer.ptin = 'P01234567'\n" +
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
                "I1_1,Pat\nI1_2, Doe & Co \n", "box3_1,Pat Doe", "box3_2,Doe & Co", "box3_3,P01234567");
        }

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
            AssertAgreeOn(
                "def get_due_date(mon_end, year_end, months)\n" +
                "  total = mon_end.to_i + months.to_i - 1\n" +
                "  return '%02d/15/%04d' % [total % 12 + 1, year_end.to_i + total / 12]\n" +
                "end\n" +
                "box2_1 = get_due_date(box1_1, box1_2, box1_3)\n" +
                "box2_2 = get_due_date(box1_3, box1_2, 2)\n" + Outputs,
                "I1_1,12\nI1_2,2023\nI1_3,15\n", "box2_1,03/15/2025", "box2_2,05/15/2024");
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
        }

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
    }
}
