using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.Json;
using FormConversion.QA.Validator;
using FormConversion.Shared.Configuration;
using FormConversion.Shared.Contracts;
using FormConversion.Shared.DataGenerator;
using FormConversion.Shared.Forms;
using FormConversion.Shared.PackageFile;
using FormConversion.Shared.Profiler;
using FormConversion.Shared.Profiles;
using FormConversion.Shared.Random;
using FormConversion.Shared.Validation;
using FormConversion.Utility.PackageManager;
using Unity;
using Xunit;

namespace FormConversion.Tests
{
    public class ValidatorTests
    {
        private static readonly string[] ProfileClassNames = { "Individual", "Preparer", "Entity", "Fiduciary", "Fcc", "Ixvenor" };

        /// <summary>
        /// The profile class code ConversionManagerCmd.LoadProfileClassCode makes for a class name.
        /// </summary>
        private static TestClassDataset LoadProfileClassCode(string profileClass)
        {
            var classtype = default(ProfileClassType);
            string js = string.Empty, rb = string.Empty;
            switch (profileClass)
            {
                case "Individual":
                    classtype = ProfileClassType.Individual;
                    var individual = new IndividualProfile(DistributionType.Normal);
                    individual.GenerateRandomData();
                    js = individual.GenerateJavascript();
                    rb = individual.GenerateRuby();
                    break;
                case "Preparer":
                    classtype = ProfileClassType.Preparer;
                    var preparer = new PreparerProfile(DistributionType.Normal);
                    preparer.GenerateRandomData();
                    js = preparer.GenerateJavascript();
                    rb = preparer.GenerateRuby();
                    break;
                case "Entity":
                    classtype = ProfileClassType.Entity;
                    var entity = new EntityProfile(DistributionType.Normal);
                    entity.GenerateRandomData();
                    js = entity.GenerateJavascript();
                    rb = entity.GenerateRuby();
                    break;
                case "Fiduciary":
                    classtype = ProfileClassType.Fiduciary;
                    var fiduciary = new FiduciaryProfile(DistributionType.Normal);
                    fiduciary.GenerateRandomData();
                    js = fiduciary.GenerateJavascript();
                    rb = fiduciary.GenerateRuby();
                    break;
                case "Fcc":
                    classtype = ProfileClassType.Fcc;
                    var fcc = new FccProfile(DistributionType.Normal);
                    fcc.GenerateRandomData();
                    js = fcc.GenerateJavascript();
                    rb = fcc.GenerateRuby();
                    break;
                case "Ixvenor":
                    classtype = ProfileClassType.Ixvenor;
                    var ixvenor = new IxvenorProfile(DistributionType.Normal);
                    ixvenor.GenerateRandomData();
                    js = ixvenor.GenerateJavascript();
                    rb = ixvenor.GenerateRuby();
                    break;
            }
            return new TestClassDataset { Name = profileClass + "_Default", Classtype = classtype, JavaScriptCode = js, RubyCode = rb };
        }

        /// <summary>
        /// A form's original Ruby as the profiler stores it: box1_4 divides whole numbers, which
        /// Ruby truncates.
        /// </summary>
        private const string DocRb =
            "require 'Win32API'\n" +
            "def messageBox(message, title, style)\n" +
            "  mb = Win32API.new(\"user32\", \"MessageBox\", ['i', 'p', 'p', 'i'], 'i')\n" +
            "  mb.Call(0, message, title, style)\n" +
            "end\n" +
            "# ***** Profile Classes *****\n" +
            "class Individual\n" +
            "  attr_accessor :ssn\n" +
            "end\n" +
            "# ***** Field Data *****\n" +
            "box1_1 = ''\n" +
            "box1_2 = ''\n" +
            "box1_3 = ''\n" +
            "box1_4 = ''\n" +
            "# ***** Calculations *****\n" +
            "$, = \"\\002\"\n" +
            "$\\ = \"\\003\"\n" +
            "$CUR = '%0.2f'\n" +
            "\n" +
            "individual = Individual.new\n" +
            "box1_3 = $CUR % (box1_1.to_f + box1_2.to_f)\n" +
            "box1_4 = (box1_1.to_i / 3).to_s\n" +
            "messageBox('The total is over 10000', 'Check', 0) if box1_3.to_f > 10000\n" +
            "# End of Dataflow\n" +
            "print 'box1_3', box1_3\n" +
            "print 'box1_4', box1_4\n";

        /// <summary>
        /// The same form converted and compiled (web/F9999TEST.js): the division is a JavaScript
        /// one, which keeps the fraction.
        /// </summary>
        private const string ConvertedJs =
            "/// <reference path=\"references.ts\" />\n" +
            "// ------------------------------------------------------------\n" +
            "var SFForms;\n" +
            "(function (SFForms) {\n" +
            "    var CalculationModule;\n" +
            "    (function (CalculationModule) {\n" +
            "        function getCheckBoxList() {\n" +
            "            return [];\n" +
            "        }\n" +
            "        CalculationModule.getCheckBoxList = getCheckBoxList;\n" +
            "        function refreshCalculations() {\n" +
            "            var precision = 2;\n" +
            "            var formInstanceId = SFForms.StorageManager.getCurrentFormInstanceId();\n" +
            "            SFForms.StorageManager.beginEdit(formInstanceId);\n" +
            "            SFForms.StorageManager.setPrecision(formInstanceId, precision);\n" +
            "            // ***** Field Data *****\n" +
            "            var box1_1 = SFForms.StorageManager.getValue(formInstanceId, \"box1_1\");\n" +
            "            var box1_2 = SFForms.StorageManager.getValue(formInstanceId, \"box1_2\");\n" +
            "            var box1_3 = SFForms.StorageManager.getValue(formInstanceId, \"box1_3\");\n" +
            "            var box1_4 = SFForms.StorageManager.getValue(formInstanceId, \"box1_4\");\n" +
            "            // ***** Calculations *****\n" +
            "            var individual = SFForms.Profiles.ProfileFactory.create(\"Individual\");\n" +
            "            if (!SFForms.StorageManager.hasOverrides(formInstanceId, \"box1_3\")) {\n" +
            "                box1_3 = (box1_1.to_f() + box1_2.to_f()).fixedString(precision);\n" +
            "            }\n" +
            "            if (!SFForms.StorageManager.hasOverrides(formInstanceId, \"box1_4\")) {\n" +
            "                box1_4 = (box1_1.to_i() / 3).toString();\n" +
            "            }\n" +
            "            SFForms.StorageManager.setValue(formInstanceId, 'box1_3', box1_3);\n" +
            "            SFForms.StorageManager.setValue(formInstanceId, 'box1_4', box1_4);\n" +
            "            SFForms.StorageManager.endEdit(formInstanceId);\n" +
            "        }\n" +
            "        CalculationModule.refreshCalculations = refreshCalculations;\n" +
            "    })(CalculationModule = SFForms.CalculationModule || (SFForms.CalculationModule = {}));\n" +
            "})(SFForms || (SFForms = {}));\n";

        private static IProfileData FormProfile()
        {
            var profile = new ProfileData { Documentid = "F9999TEST", HasCalculations = true, Precision = 2, CheckBoxArray = "[]" };
            profile.ProfileClasses.Add("Individual");
            foreach (var name in new[] { "box1_1", "box1_2", "box1_3", "box1_4" })
            {
                profile.AddField(new FieldEntry { Name = name, FieldType = FieldEntryType.NUMERIC, CalculatedField = name == "box1_3" || name == "box1_4" });
            }
            return profile;
        }

        /// <summary>
        /// One dataset from a .dat text, as ConversionManagerCmd.LoadCustomDatasets builds it: the
        /// profile classes' random code, the parsed lines, then every profiled field in order.
        /// </summary>
        private static CustomTestDataSet Dataset(string name, string dat, IProfileData profile, ILoggerUtility logger, INotificationUtility notifier)
        {
            var dataset = new CustomTestDataSet(logger, notifier) { Name = name };
            foreach (var profileClass in profile.ProfileClasses)
            {
                dataset.ProfileClasses.Add(LoadProfileClassCode(profileClass));
            }
            var values = new List<CustomValueEntry>();
            foreach (var line in dat.Split('\n'))
            {
                if (!string.IsNullOrWhiteSpace(line))
                {
                    values.Add(CustomValueEntryUtility.ParseEntry(line) ?? throw new ArgumentException(line));
                }
            }
            for (int i = 0; i < profile.FieldCount(); i++)
            {
                var field = profile.GetItem(i);
                var given = values.Find(x => x.FieldName == field.Name);
                if (given != null)
                    dataset.AddValue(given.FieldName, given.FieldValue, given.FieldType, false);
                else
                    dataset.AddValue(field.Name, field.Data ?? string.Empty, CustomTestDataValueType.DefaultValue, true);
            }
            return dataset;
        }

        /// <summary>
        /// Runs the real Validator.RunCustom on one dataset against a script package holding
        /// original/doc.rb and web/F9999TEST.js; returns its result and the package's entries.
        /// </summary>
        private static (bool, Dictionary<string, string>) RunCustom(string dat)
        {
            using var folder = new TempFolder();
            var logger = Loggers.InFolder(folder);
            var notifier = new NoNotification();
            var factory = new PackageFactory();
            string working = folder.Path + Path.DirectorySeparatorChar;
            var settings = new ConverterSettings
            {
                FormConversionResources = Path.Combine(AppContext.BaseDirectory, "FormConversionResources.zip"),
                JsExecutablePath = "node",
                JsArgumentsFormat = "\"{0}\"",
                RubyExecutablePath = "ruby",
                // as ConverterSettings reads it from App.config: the Win32API stand-in is in the program's folder
                RubyArgumentsFormat = "-W0 -I \"{BaseDirectory}stubs/ruby\" \"{0}\"".Replace("{BaseDirectory}", AppContext.BaseDirectory),
                CustomFailedValidationLimit = int.MaxValue
            };
            var container = new UnityContainer();
            container.RegisterInstance<ILoggerUtility>(logger);
            container.RegisterInstance<INotificationUtility>(notifier);
            container.RegisterInstance<IPackageFactory>(factory);
            container.RegisterInstance<IConverterSettings>(settings);

            var entry = new FormFileEntry { DocId = "F9999TEST", RbPresent = true };
            var package = factory.CreatePackage(logger, notifier, PackageFileType.zipxml, working);
            package.SetPackageFile(folder.File("out.zip"));
            package.Open();
            package.PutFile("original\\doc.rb", new MemoryStream(Encoding.UTF8.GetBytes(DocRb)), entry);
            package.PutFile("web\\F9999TEST.js", new MemoryStream(Encoding.UTF8.GetBytes(ConvertedJs)), entry);
            package.Close();

            var profile = FormProfile();
            IValidator validator = new Validator(container) { WorkingPath = working };
            bool result = validator.RunCustom(package, entry, new ValidationMetrics("1", "F9999TEST"), profile,
                new List<CustomTestDataSet> { Dataset("set1", dat, profile, logger, notifier) }, true);
            validator.Dispose();

            var files = new Dictionary<string, string>();
            package.Open();
            foreach (var name in package.GetFileList(entry))
                files[name] = Encoding.UTF8.GetString(package.GetFile(name, entry).ToArray());
            package.Close();
            return (result, files);
        }

        private static string Run(string exe, string script)
        {
            var start = new ProcessStartInfo(exe) { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            start.ArgumentList.Add(script);
            using var process = Process.Start(start);
            var stderr = process.StandardError.ReadToEndAsync();
            string stdout = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.True(process.ExitCode == 0, exe + " failed: " + stderr.Result);
            return stdout;
        }

        [Fact]
        public void ProfileClasses_GenerateJavascriptNodeLoadsAndRubyRubyLoads_HoldingTheSameRandomValues()
        {
            using var folder = new TempFolder();
            var js = new StringBuilder("var Profiles = {};\n");
            var rb = new StringBuilder("require 'json'\n");
            foreach (var name in ProfileClassNames)
            {
                var code = LoadProfileClassCode(name);
                js.Append(code.JavaScriptCode);
                rb.Append(code.RubyCode);
            }
            string list = "['" + string.Join("','", ProfileClassNames) + "']";
            js.Append("var all = {};\n" + list + ".forEach(function (n) { all[n] = new Profiles[n](); });\nconsole.log(JSON.stringify(all));\n");
            rb.Append("all = {}\n" + list + ".each { |n| c = Object.const_get(n); o = c.new; all[n] = c.instance_methods(false).to_h { |m| [m.to_s, o.send(m)] } }\nputs JSON.generate(all)\n");
            File.WriteAllText(folder.File("profiles.js"), js.ToString());
            File.WriteAllText(folder.File("profiles.rb"), rb.ToString());

            var fromNode = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(Run("node", folder.File("profiles.js")));
            var fromRuby = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(Run("ruby", folder.File("profiles.rb")));

            foreach (var name in ProfileClassNames)
            {
                Assert.True(fromNode[name].Count > 10, name);
                Assert.Equal(fromNode[name], fromRuby[name]);
            }
            Assert.Matches(@"^\d{3}-\d{2}-\d{4}$", fromNode["Individual"]["ssn"]);
            Assert.Matches(@"^(0[1-9]|1[0-2])/\d{2}/\d{4}$", fromNode["Entity"]["date_started"]);
            Assert.NotEqual(string.Empty, fromNode["Ixvenor"]["succ_business_name"]);
        }

        [Fact]
        public void RunCustom_RubyAndJavascriptAgree_WritesAComparisonOfMatchesAndPasses()
        {
            var (passed, files) = RunCustom("I1_1,9\nI1_2,\"2,500.50\"\nO1_3,2509.50\n");

            Assert.True(passed);
            Assert.Equal("Comparison,Ruby Key,Ruby Value,Javascript Value\nMatch,box1_3,2509.50,2509.50\nMatch,box1_4,3,3\n",
                files["datasets/set1.comparison.csv"].Replace("\r\n", "\n"));
            Assert.False(files.ContainsKey("datasets/set1.test.js"));
        }

        [Fact]
        public void RunCustom_RubyAndJavascriptDiffer_FailsWithValueErrorRowsAndKeepsBothPrograms()
        {
            var (passed, files) = RunCustom("I1_1,10\nI1_2,5\n");

            Assert.False(passed);
            string csv = files["datasets/set1.comparison.csv"];
            Assert.Contains("Match,box1_3,15.00,15.00\n", csv);
            Assert.Contains("ValueError,box1_4,3,3.3333333333333335\n", csv);
            Assert.Contains("box1_1 = \"10\"", files["datasets/set1.test.rb"]);
            Assert.Contains("SFForms.StorageManager.setValue(formInstanceId, \"box1_1\", \"10\");", files["datasets/set1.test.js"]);
        }

        [Fact]
        public void DatLines_ParseIntoTypedBoxValues_AndAMalformedLineParsesToNothing()
        {
            var input = CustomValueEntryUtility.ParseEntry("I1_2,\"2,500.50\"\r");
            Assert.Equal((CustomTestDataValueType.Input, "box1_2", "2500.50"), (input.FieldType, input.FieldName, input.FieldValue));
            var output = CustomValueEntryUtility.ParseEntry("obox12_3,John Smith");
            Assert.Equal((CustomTestDataValueType.Output, "box12_3", "John Smith"), (output.FieldType, output.FieldName, output.FieldValue));

            foreach (var malformed in new[] { "# comment", "I0_1,5", "IBOX1_2,5", "I1_2", "X1_2,5" })
            {
                Assert.Null(CustomValueEntryUtility.ParseEntry(malformed));
            }
        }
    }
}
