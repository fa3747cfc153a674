using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.Json;
using FormConversion.Shared.DataGenerator;
using FormConversion.Shared.Profiles;
using FormConversion.Shared.Random;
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

        private static string Run(string exe, string arguments)
        {
            var start = new ProcessStartInfo(exe) { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            foreach (var argument in arguments.Split('\n')) start.ArgumentList.Add(argument);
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
    }
}
