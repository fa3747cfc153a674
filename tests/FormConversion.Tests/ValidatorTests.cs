/*
 * Tests for the validator pipeline, run against the real profiler, converter and validator that a
 * Unity container builds. Private ConversionManagerCmd methods are reached by reflection, and they
 * build profile-class code and datasets from .dat files that are zipped into a nested
 * test_data.zip. Validator.Run and RunCustom then execute a small Ruby form and its converted
 * JavaScript, and the tests check the comparison CSV and the test programs left in the script
 * package. Every test makes its own TempFolder and container, and reads ErrorLog.txt there when it
 * needs the log. One test runs node and ruby directly and checks that the generated profile
 * classes produce identical values in both.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using FormConversion.Converter.Scripts;
using FormConversion.Manager.Cmd;
using FormConversion.QA.Validator;
using FormConversion.Shared.Configuration;
using FormConversion.Shared.Contracts;
using FormConversion.Shared.DataGenerator;
using FormConversion.Shared.Forms;
using FormConversion.Shared.PackageFile;
using FormConversion.Shared.Profiler;
using FormConversion.Shared.Random;
using FormConversion.Shared.Validation;
using FormConversion.Utility.PackageManager;
using Ionic.Zip;
using Unity;
using Xunit;

namespace FormConversion.Tests
{
    /// <summary>
    /// Tests share only the constants below; each builds its container, packages and logger inside
    /// a fresh TempFolder.
    /// </summary>
    public class ValidatorTests
    {
        /// <summary>
        /// Each name must equal the Classtype that LoadProfileClassCode returns for it. The names
        /// also key the JSON maps that node and ruby print, and the lists both scripts iterate.
        /// </summary>
        private static readonly string[] ProfileClassNames = { "Individual", "Preparer", "Entity", "Fiduciary", "Fcc", "Ixvenor" };

        /// <summary>
        /// The logger, notifier, packages and settings the program registers, with the profiler,
        /// converter and validator, so ConversionManagerCmd can be built from it.
        /// </summary>
        private static UnityContainer Container(TempFolder folder)
        {
            var container = new UnityContainer();
            // The logger writes ErrorLog.txt into the test's folder, which tests read for the
            // malformed-line message or as an assertion message.
            container.RegisterInstance<ILoggerUtility>(Loggers.InFolder(folder));
            container.RegisterInstance<INotificationUtility>(new NoNotification());
            container.RegisterInstance<IPackageFactory>(new PackageFactory());
            // App.config (testhost.dll.config), with the Win32API stand-in on ruby's load path
            var settings = new ConverterSettings();
            // Only {BaseDirectory} is replaced; {0} is left for the script path. With a base
            // directory of /app/bin/ the format becomes -W0 -I "/app/bin/stubs/ruby" "{0}", so
            // ruby runs without warnings and require 'Win32API' in DocRb resolves.
            settings.RubyArgumentsFormat = "-W0 -I \"{BaseDirectory}stubs/ruby\" \"{0}\"".Replace("{BaseDirectory}", AppContext.BaseDirectory);
            container.RegisterInstance<IConverterSettings>(settings);
            // RegisterType gives a new instance on each Resolve, so every test gets its own
            // profiler, converter and validator.
            container.RegisterType<IPdfInformationTool, PdfInformationTool>();
            container.RegisterType<IProfiler, FormConversion.Profiler.Profiler>();
            container.RegisterType<IScriptConverter, ScriptConverter>();
            container.RegisterType<IValidator, Validator>();
            return container;
        }

        /// <summary>
        /// Builds a new ConversionManagerCmd for each call and finds a non-public instance method
        /// by name. The callback receives that method's parameters so callers can build arguments
        /// whose types are not accessible here. Exceptions from the method arrive wrapped in
        /// TargetInvocationException.
        /// </summary>
        private static object CallManager(UnityContainer container, string method, Func<ParameterInfo[], object[]> arguments)
        {
            var manager = new ConversionManagerCmd(container);
            var info = typeof(ConversionManagerCmd).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance);
            return info.Invoke(manager, arguments(info.GetParameters()));
        }

        /// <summary>
        /// ConversionManagerCmd.LoadProfileClassCode(profileClass, ProfileClassMode.Default).
        /// </summary>
        private static TestClassDataset LoadProfileClassCode(UnityContainer container, string profileClass)
        {
            // The second argument is the value numbered 0 of whatever enum type that parameter
            // has, made through Enum.ToObject because the type is not referenced directly.
            return (TestClassDataset)CallManager(container, "LoadProfileClassCode",
                parameters => new[] { profileClass, Enum.ToObject(parameters[1].ParameterType, 0) });
        }

        /// <summary>
        /// ConversionManagerCmd.LoadCustomDatasets on an input package holding test_data.zip with
        /// the given .dat files.
        /// </summary>
        private static List<CustomTestDataSet> LoadCustomDatasets(UnityContainer container, TempFolder folder, IProfileData profile, params (string Name, string Text)[] datFiles)
        {
            // The .dat files are zipped into memory first, then that archive is stored whole as
            // test_data.zip inside in.zip, which gives the nested layout LoadCustomDatasets reads.
            var tests = new MemoryStream();
            using (var zip = new ZipFile())
            {
                // ASCII encoding turns any non-ASCII character into '?', so .dat text passed here
                // should stay ASCII.
                foreach (var dat in datFiles) zip.AddEntry(dat.Name, Encoding.ASCII.GetBytes(dat.Text));
                zip.Save(tests);
            }
            using (var zip = new ZipFile())
            {
                zip.AddEntry("test_data.zip", tests.ToArray());
                zip.Save(folder.File("in.zip"));
            }
            // The working path needs the trailing slash because the folder path is used as a
            // prefix.
            var input = container.Resolve<IPackageFactory>().CreatePackage(container.Resolve<ILoggerUtility>(), container.Resolve<INotificationUtility>(), folder.Path + "/");
            input.SetPackageFile(folder.File("in.zip"));
            // The FormFileEntry passed is empty; the datasets come only from the package and the
            // profile.
            return (List<CustomTestDataSet>)CallManager(container, "LoadCustomDatasets", parameters => new object[] { input, profile, new FormFileEntry() });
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

        /// <summary>
        /// Fields are added in order box1_1 to box1_4, and
        /// LoadCustomDatasets_BuildsOneDatasetPerDatFile relies on GetItem(1) being box1_2.
        /// Documentid matches web/F9999TEST.js and the ValidationMetrics id, and only box1_3 and
        /// box1_4 are calculated.
        /// </summary>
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
        /// Runs the real Validator.RunCustom on the dataset ConversionManagerCmd builds from one
        /// .dat file, against a script package holding original/doc.rb and web/F9999TEST.js;
        /// returns its result and the package's entries.
        /// </summary>
        private static (bool, Dictionary<string, string>) RunCustom(string dat)
        {
            // The folder is deleted when the method returns, so every package entry is copied into
            // the dictionary first.
            using var folder = new TempFolder();
            var container = Container(folder);
            var profile = FormProfile();
            var datasets = LoadCustomDatasets(container, folder, profile, ("set1.dat", dat));
            var (package, entry) = ScriptPackage(container, folder, DocRb, ConvertedJs);

            var validator = container.Resolve<IValidator>();
            validator.WorkingPath = folder.Path + "/";
            bool result = validator.RunCustom(package, entry, new ValidationMetrics("1", "F9999TEST"), profile, datasets, true);
            // The validator is disposed before the package is reopened for reading its results.
            validator.Dispose();

            var files = new Dictionary<string, string>();
            package.Open();
            foreach (var name in package.GetFileList(entry))
                files[name] = Encoding.UTF8.GetString(package.GetFile(name, entry).ToArray());
            package.Close();
            return (result, files);
        }

        /// <summary>
        /// The script package the converter leaves: original/doc.rb and web/F9999TEST.js.
        /// </summary>
        private static (IReadWritePackage, FormFileEntry) ScriptPackage(UnityContainer container, TempFolder folder, string docRb, string js)
        {
            // RbPresent marks the entry as having original Ruby, which the validator runs
            // alongside the JavaScript.
            var entry = new FormFileEntry { DocId = "F9999TEST", RbPresent = true };
            var package = container.Resolve<IPackageFactory>().CreatePackage(container.Resolve<ILoggerUtility>(), container.Resolve<INotificationUtility>(), PackageFileType.zipxml, folder.Path + "/");
            package.SetPackageFile(folder.File("out.zip"));
            package.Open();
            package.PutFile("original\\doc.rb", new MemoryStream(Encoding.UTF8.GetBytes(docRb)), entry);
            package.PutFile("web\\F9999TEST.js", new MemoryStream(Encoding.UTF8.GetBytes(js)), entry);
            package.Close();
            // The package is returned closed; the validator and RunCustom open it again when they
            // need it.
            return (package, entry);
        }

        private static string Run(string exe, string script)
        {
            // Both streams are redirected so stdout can be returned and stderr can go into the
            // failure message.
            var start = new ProcessStartInfo(exe) { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            // ArgumentList passes the script path as one argument, so spaces in the temp path need
            // no quoting.
            start.ArgumentList.Add(script);
            using var process = Process.Start(start);
            // Stderr is read asynchronously while stdout is read to the end, so a child that fills
            // the stderr pipe cannot block while this side waits on stdout.
            var stderr = process.StandardError.ReadToEndAsync();
            string stdout = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            // A non-zero exit fails the test with the child's stderr as the message.
            Assert.True(process.ExitCode == 0, exe + " failed: " + stderr.Result);
            return stdout;
        }

        /// <summary>
        /// Concatenates every profile class's JavaScript and Ruby into one program per language.
        /// Each program creates one instance of every class and prints a JSON map of class name to
        /// member values.
        /// </summary>
        [Fact]
        public void ProfileClasses_GenerateJavascriptNodeLoadsAndRubyRubyLoads_HoldingTheSameRandomValues()
        {
            using var folder = new TempFolder();
            var container = Container(folder);
            var js = new StringBuilder("var Profiles = {};\n");
            var rb = new StringBuilder("require 'json'\n");
            foreach (var name in ProfileClassNames)
            {
                var code = LoadProfileClassCode(container, name);
                Assert.Equal(name, code.Classtype.ToString());
                js.Append(code.JavaScriptCode);
                rb.Append(code.RubyCode);
            }
            string list = "['" + string.Join("','", ProfileClassNames) + "']";
            // JSON.stringify serialises each instance's own enumerable properties.
            js.Append("var all = {};\n" + list + ".forEach(function (n) { all[n] = new Profiles[n](); });\nconsole.log(JSON.stringify(all));\n");
            // Ruby maps each method defined on the class itself to the result of calling it on a
            // new instance.
            rb.Append("all = {}\n" + list + ".each { |n| c = Object.const_get(n); o = c.new; all[n] = c.instance_methods(false).to_h { |m| [m.to_s, o.send(m)] } }\nputs JSON.generate(all)\n");
            File.WriteAllText(folder.File("profiles.js"), js.ToString());
            File.WriteAllText(folder.File("profiles.rb"), rb.ToString());

            // The output is deserialised as strings, so any non-string value in either program's
            // JSON makes deserialisation throw.
            var fromNode = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(Run("node", folder.File("profiles.js")));
            var fromRuby = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(Run("ruby", folder.File("profiles.rb")));

            foreach (var name in ProfileClassNames)
            {
                // More than ten values per class, so an empty or near-empty class cannot pass just
                // by matching.
                Assert.True(fromNode[name].Count > 10, name);
                Assert.Equal(fromNode[name], fromRuby[name]);
            }
            // The SSN must look like 123-45-6789 and the start date like 07/04/2019.
            Assert.Matches(@"^\d{3}-\d{2}-\d{4}$", fromNode["Individual"]["ssn"]);
            Assert.Matches(@"^(0[1-9]|1[0-2])/\d{2}/\d{4}$", fromNode["Entity"]["date_started"]);
            Assert.NotEqual(string.Empty, fromNode["Ixvenor"]["succ_business_name"]);
        }

        [Fact]
        public void RunCustom_RubyAndJavascriptAgree_WritesAComparisonOfMatchesAndPasses()
        {
            // I1_1 and I1_2 feed box1_1 and box1_2, and O1_3 is box1_3's expected output. The
            // quoted "2,500.50" becomes 2500.50, so box1_3 = 9 + 2500.50 = 2509.50 in both
            // languages, and box1_4 is 9 / 3 = 3 in both.
            var (passed, files) = RunCustom("I1_1,9\nI1_2,\"2,500.50\"\nO1_3,2509.50\n");

            Assert.True(passed);
            // Line endings are normalised so the comparison is the same whatever newline the CSV
            // uses.
            Assert.Equal("Comparison,Ruby Key,Ruby Value,Javascript Value\nMatch,box1_3,2509.50,2509.50\nMatch,box1_4,3,3\n",
                files["datasets/set1.comparison.csv"].Replace("\r\n", "\n"));
            // A passing run leaves no generated JavaScript test program in the package.
            Assert.False(files.ContainsKey("datasets/set1.test.js"));
        }

        [Fact]
        public void RunCustom_RubyAndJavascriptDiffer_FailsWithValueErrorRowsAndKeepsBothPrograms()
        {
            // box1_3 is 15.00 in both, but box1_4 is 10 / 3: Ruby's integer division gives 3 while
            // JavaScript gives 3.3333333333333335. That ValueError row makes the run fail.
            var (passed, files) = RunCustom("I1_1,10\nI1_2,5\n");

            Assert.False(passed);
            string csv = files["datasets/set1.comparison.csv"];
            Assert.Contains("Match,box1_3,15.00,15.00\n", csv);
            Assert.Contains("ValueError,box1_4,3,3.3333333333333335\n", csv);
            // Both generated programs are kept, and each sets the input as the string "10".
            Assert.Contains("box1_1 = \"10\"", files["datasets/set1.test.rb"]);
            Assert.Contains("SFForms.StorageManager.setValue(formInstanceId, \"box1_1\", \"10\");", files["datasets/set1.test.js"]);
        }

        [Fact]
        public void Run_AGeneratedDatasetWhoseKeyBothScriptsPrintWithASpace_IsComparedUnderThatKey()
        {
            using var folder = new TempFolder();
            var container = Container(folder);
            // The dataset is built directly rather than from a .dat file, with the Individual
            // profile class attached as the Ruby program expects.
            var dataset = new TestDataSet(container.Resolve<ILoggerUtility>(), container.Resolve<INotificationUtility>(), DistributionType.Normal) { Name = "set1" };
            dataset.AddValue("box1_1", "9");
            dataset.AddValue("box1_2", "6");
            dataset.ProfileClasses.Add(LoadProfileClassCode(container, "Individual"));
            // Both scripts print the key as "box1_3 " with a trailing space, so passing means the
            // validator compares the two outputs under that exact key.
            var (package, entry) = ScriptPackage(container, folder, DocRb.Replace("print 'box1_3'", "print 'box1_3 '"), ConvertedJs.Replace("'box1_3', box1_3", "'box1_3 ', box1_3"));

            // Run needs only the container, so the validator can be built directly rather than
            // resolved.
            var validator = new Validator(container) { WorkingPath = folder.Path + "/" };
            bool passed = validator.Run(package, entry, new ValidationMetrics("1", "F9999TEST"), FormProfile(), new List<TestDataSet> { dataset });
            validator.Dispose();

            // The error log is the failure message, so a mismatch shows what the validator logged.
            Assert.True(passed, File.ReadAllText(folder.File("ErrorLog.txt")));
        }

        [Fact]
        public void LoadCustomDatasets_BuildsOneDatasetPerDatFile_AndDropsOneWithAMalformedLine()
        {
            using var folder = new TempFolder();
            var container = Container(folder);
            var profile = FormProfile();
            // Gives box1_2 the default 7, which the dataset uses because good.dat sets no I1_2.
            profile.GetItem(1).Data = "7";

            // bad.dat's "I1_2 5" has no comma, so that whole dataset is dropped. good.dat uses
            // CRLF endings, which must still parse.
            var datasets = LoadCustomDatasets(container, folder, profile,
                ("bad.dat", "I1_1,9\nI1_2 5\n"), ("good.dat", "I1_1,\"2,500.50\"\r\nO1_3,2507.50\r\n"));

            var good = Assert.Single(datasets);
            Assert.Equal("good", good.Name);
            // Inputs and outputs come from the file with quotes and the thousands separator
            // removed. Unset fields take their profile default, which is empty for box1_4.
            Assert.Equal(new[] { "box1_1:2500.50:Input", "box1_2:7:DefaultValue", "box1_3:2507.50:Output", "box1_4::DefaultValue" },
                good.Values.ConvertAll(v => v.Name + ":" + v.Value + ":" + v.Valuetype));
            // The single dataset carries the profile's only profile class, Individual.
            Assert.Equal(ProfileClassType.Individual, Assert.Single(good.ProfileClasses).Classtype);
            // The dropped file's bad line is logged to ErrorLog.txt.
            Assert.Contains("Could not properly parse line 'I1_2 5'", File.ReadAllText(folder.File("ErrorLog.txt")));
        }
    }
}
