/*
 * Runs the built FormConversion.AppCmd as a child dotnet process on packages made from the example
 * form, then checks its exit code, the code it prints and the entries of its output zip. FindRoot
 * locates the folder that holds example/form. RunProgram starts the program from the same build
 * configuration, with TMPDIR pointed at the test's folder. Package zips the example form,
 * optionally swapping doc.rb and adding an inner test_1.zip of datasets. Entries and Read then
 * inspect the output zip.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zip;
using Xunit;

namespace FormConversion.Tests
{
    /// <summary>
    /// The program as it is started: FormConversion.AppCmd with its own App.config, on packages
    /// made from the example in example/.
    /// </summary>
    public class EndToEndTests
    {
        /// <summary>
        /// If no ancestor holds example/form, the loop reaches the file system root, Parent gives
        /// null and the next FullName throws, so every test in the class fails.
        /// </summary>
        private static readonly string Root = FindRoot();

        private static string FindRoot()
        {
            var directory = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(directory.FullName, "example", "form")))
            {
                directory = directory.Parent;
            }
            return directory.FullName;
        }

        /// <summary>
        /// Runs the built program (the same configuration as these tests) and returns its exit code.
        /// </summary>
        private static int RunProgram(TempFolder folder, out string stdout, params string[] args)
        {
            // For a test run from .../bin/Debug/net10.0/, trimming the trailing separator and
            // taking the parent's name gives "Debug", so the program is taken from the same
            // configuration.
            string configuration = new DirectoryInfo(Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory)).Parent.Name;
            string program = Path.Combine(Root, "FormConversion.AppCmd", "bin", configuration, "net10.0", "FormConversion.AppCmd.dll");
            // UseShellExecute must be false to redirect standard output; the program prints its
            // exit code there.
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            start.ArgumentList.Add(program);
            foreach (var arg in args) start.ArgumentList.Add(arg);
            // The program's working folders go below the test's own folder.
            start.Environment["TMPDIR"] = folder.Path;
            using var process = Process.Start(start);
            // Output is read to the end before waiting, so a full pipe cannot stall the child
            // before it exits.
            stdout = process.StandardOutput.ReadToEnd();
            // Waits at most 120000 ms, two minutes, for the conversion, the compile and the
            // comparisons.
            Assert.True(process.WaitForExit(120000));
            return process.ExitCode;
        }

        /// <summary>
        /// An input package: the example form, with doc.rb and the datasets replaced where given.
        /// </summary>
        private static string Package(TempFolder folder, string docRb = null, params (string Name, string Text)[] datasets)
        {
            // Only files directly in example/form are added, flat at the zip root; subfolders are
            // not.
            string form = Path.Combine(Root, "example", "form");
            string path = folder.File("in.zip");
            using var zip = new ZipFile();
            foreach (var file in Directory.GetFiles(form))
            {
                zip.AddEntry(Path.GetFileName(file), File.ReadAllBytes(file));
            }
            if (docRb != null)
            {
                // UpdateEntry replaces the doc.rb already added from the example folder, or adds
                // one if the folder had none.
                zip.UpdateEntry("doc.rb", Encoding.UTF8.GetBytes(docRb));
            }
            if (datasets.Length > 0)
            {
                // The datasets are zipped in memory, as ASCII, into a nested archive stored as
                // test_1.zip; with no datasets there is no inner zip at all.
                var inner = new MemoryStream();
                using (var test = new ZipFile())
                {
                    foreach (var (name, text) in datasets) test.AddEntry(name, Encoding.ASCII.GetBytes(text));
                    test.Save(inner);
                }
                zip.AddEntry("test_1.zip", inner.ToArray());
            }
            zip.Save(path);
            return path;
        }

        private static string[] Entries(string zipFile)
        {
            using var zip = ZipFile.Read(zipFile);
            // Sorted, so tests can compare the entries with a fixed ordered array.
            return zip.EntryFileNames.OrderBy(n => n).ToArray();
        }

        private static string Read(string zipFile, string entry)
        {
            using var zip = ZipFile.Read(zipFile);
            var stream = new MemoryStream();
            // The indexer gives null for a missing entry, so Read throws rather than returning an
            // empty string.
            zip[entry].Extract(stream);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        private static string ExampleRb()
        {
            return File.ReadAllText(Path.Combine(Root, "example", "form", "doc.rb"));
        }

        [Fact]
        public void TheExampleConvertsAndValidates()
        {
            using var folder = new TempFolder();
            string output = folder.File("out.zip");

            // This uses the prebuilt example.zip rather than a package made by Package.
            Assert.Equal(0, RunProgram(folder, out string stdout, "--packagefile", Path.Combine(Root, "example", "bin", "example.zip"), "--outputfile", output));

            // The program prints its exit code, so "0" goes with exit code 0.
            Assert.Equal("0", stdout.Trim());
            // There is one comparison CSV per dataset, plus the log; below, Skip(1) drops each
            // header row, so every data row must start with "Match,".
            Assert.Equal(new[] { "1.comparison.csv", "2.comparison.csv", "ErrorLog.txt" }, Entries(output));
            string first = Read(output, "1.comparison.csv");
            Assert.Contains("Match,box1_3,1850.50,1850.50", first);
            Assert.Contains("Match,box1_5,X,X", first);
            Assert.Contains("Match,box1_7,SINGLE,SINGLE", first);
            foreach (var csv in new[] { first, Read(output, "2.comparison.csv") })
            {
                Assert.All(csv.Trim().Split('\n').Skip(1), row => Assert.StartsWith("Match,", row));
            }
            // Only the run's own working folders are removed.
            Assert.True(File.Exists(output));
        }

        [Fact]
        public void AFormThatReadsProfileData_ValidatesOnTheDatasetsGeneratedProfile()
        {
            using var folder = new TempFolder();
            // The line goes just before the "# End of Dataflow" marker, so box1_7 is computed from
            // the filer's profile; the backreference \1 requires the upper-case first name in the
            // Ruby column to appear again in the JavaScript column.
            string docRb = ExampleRb().Replace("# End of Dataflow\n", "box1_7 = filer.first_name.upcase + ' ' + filer.last_name\n# End of Dataflow\n");
            string input = Package(folder, docRb, ("1.dat", "I1_1,600\nI1_2,5\nI1_6,1\n"));

            Assert.Equal(0, RunProgram(folder, out _, "--packagefile", input, "--outputfile", folder.File("out.zip")));
            string csv = Read(folder.File("out.zip"), "1.comparison.csv");
            Assert.Matches(@"Match,box1_7,([A-Z]+) \w+,\1 \w+", csv);
        }

        [Fact]
        public void AFormWhoseRubyAndJavaScriptDisagree_ExitsOne()
        {
            using var folder = new TempFolder();
            // Ruby repeats a string multiplied by a number; JavaScript multiplies.
            string docRb = ExampleRb().Replace("  else ''\nend", "  else box1_6 * 3\nend");
            string input = Package(folder, docRb, ("1.dat", "I1_1,600\nI1_2,5\nI1_6,4\n"));

            Assert.Equal(1, RunProgram(folder, out _, "--packagefile", input, "--outputfile", folder.File("out.zip")));
            // It converted and compiled, and the failed comparison keeps its CSV out of the output.
            Assert.Equal(new[] { "ErrorLog.txt" }, Entries(folder.File("out.zip")));
        }

        [Fact]
        public void ADocRbTheCompilerRejects_GivesTypeScriptErr()
        {
            using var folder = new TempFolder();
            // undefined_helper is no def the converter replaces, so the generated TypeScript calls
            // an undeclared function; the diagnostics must reach TypeScript.err in the output zip
            // and name it.
            string docRb = ExampleRb().Replace("box1_7 = case box1_6", "box1_6 = undefined_helper(box1_6)\nbox1_7 = case box1_6");
            string input = Package(folder, docRb, ("1.dat", "I1_1,600\n"));

            Assert.Equal(1, RunProgram(folder, out _, "--packagefile", input, "--outputfile", folder.File("out.zip")));
            Assert.Contains("TypeScript.err", Entries(folder.File("out.zip")));
            Assert.Contains("undefined_helper", Read(folder.File("out.zip"), "TypeScript.err"));
        }

        [Fact]
        public void APackageWithoutTestDatasetsConverts()
        {
            using var folder = new TempFolder();
            // With no doc.rb and no datasets, the example form alone still converts, exits 0 and
            // writes its log.
            string input = Package(folder);

            Assert.Equal(0, RunProgram(folder, out _, "--packagefile", input, "--outputfile", folder.File("out.zip")));
            Assert.Contains("ErrorLog.txt", Entries(folder.File("out.zip")));
        }

        [Fact]
        public void AMissingInputAnExistingOutputOrAFlagWithoutItsValue_ExitsOne()
        {
            using var folder = new TempFolder();
            string input = Package(folder);
            string existing = folder.File("exists.zip");
            File.WriteAllText(existing, "x");

            // A missing input file gives exit code 1, and 1 is printed.
            Assert.Equal(1, RunProgram(folder, out string stdout, "--packagefile", folder.File("none.zip"), "--outputfile", folder.File("a.zip")));
            Assert.Equal("1", stdout.Trim());
            // An output file that already exists is refused.
            Assert.Equal(1, RunProgram(folder, out _, "--packagefile", input, "--outputfile", existing));
            // A flag given as the last argument, with no value, also exits 1, unlike
            // Arguments.Load, which throws in that case.
            Assert.Equal(1, RunProgram(folder, out _, "--packagefile", input, "--outputfile"));
            // The failed runs leave the input package in place.
            Assert.True(File.Exists(input));
        }
    }
}
