/*
 * Unit tests for the command-line arguments, the log-level filter and the package factory, ending
 * with a zip package that is written, closed and read back, all inside temporary folders.
 */
using System;
using System.IO;
using System.Text;
using FormConversion.AppCmd;
using FormConversion.Shared.Forms;
using FormConversion.Shared.PackageFile;
using FormConversion.Utility.PackageManager;
using Xunit;

namespace FormConversion.Tests
{
    public class FoundationTests
    {
        [Fact]
        public void ArgumentsLoad_AcceptsAPairRejectsAMissingValueAndAnExistingOutput()
        {
            using var folder = new TempFolder();
            var logger = Loggers.InFolder(folder);
            string input = folder.File("in.zip");
            File.WriteAllText(input, "x");
            string output = folder.File("out.zip");

            var arguments = new Arguments(logger);
            // The array starts with a program-name entry, and --PackageFile in mixed case is still
            // recognised.
            Assert.True(arguments.Load(new[] { "app", "--PackageFile", input, "--outputfile", output }));
            Assert.Equal(output, arguments.OutputFileName);

            // A flag followed directly by another flag has no value, and that throws
            // ArgumentException; an existing output file only gives false below.
            Assert.Throws<ArgumentException>(() => new Arguments(logger).Load(new[] { "app", "--packagefile", "--outputfile", output }));

            File.WriteAllText(output, "y");
            // The same arguments that passed above fail once the output file exists.
            Assert.False(new Arguments(logger).Load(new[] { "app", "--packagefile", input, "--outputfile", output }));
        }

        [Fact]
        public void LogFileUtility_WritesOnlyAtOrAboveItsLevel()
        {
            using var folder = new TempFolder();
            // At level "warn", the info and debug lines are dropped and the warning and error
            // lines are kept.
            var logger = Loggers.InFolder(folder, "warn");
            logger.LogInfo("info line");
            logger.LogDebug("debug line");
            logger.LogWarning("warning line");
            // The argument is formatted in, so "error {0}" with 7 gives "error 7".
            logger.LogError("error {0}", 7);
            // A message with braces but no arguments must be written as it stands; passed through
            // string.Format, the "{3}" would throw a FormatException.
            logger.LogWarning("box1_1 =~ /[0-9]{3}/");

            string log = File.ReadAllText(logger.GetLogFileName());
            Assert.DoesNotContain("info line", log);
            Assert.DoesNotContain("debug line", log);
            Assert.Contains("warning line", log);
            Assert.Contains("error 7", log);
            Assert.Contains("box1_1 =~ /[0-9]{3}/", log);
        }

        [Fact]
        public void PackageFactory_GivesTheClassEachKindNames_AndAZipPackageRoundTrips()
        {
            using var folder = new TempFolder();
            var logger = Loggers.InFolder(folder);
            var notifier = new NoNotification();
            var factory = new PackageFactory();
            string working = folder.Path + Path.DirectorySeparatorChar;

            // The overload without a type gives FormFilePackage; form gives TestFilePackage, and
            // hps also gives FormFilePackage.
            Assert.IsType<FormFilePackage>(factory.CreatePackage(logger, notifier, working));
            Assert.IsType<TestFilePackage>(factory.CreatePackage(logger, notifier, PackageFileType.form, working));
            Assert.IsType<ZipPackage>(factory.CreatePackage(logger, notifier, PackageFileType.zipxml, working));
            Assert.IsType<SqlServerDb>(factory.CreatePackage(logger, notifier, PackageFileType.dbxml, working));
            Assert.IsType<FormFilePackage>(factory.CreatePackage(logger, notifier, PackageFileType.hps, working));

            var entry = new FormFileEntry();
            var package = factory.CreatePackage(logger, notifier, PackageFileType.zipxml, working);
            package.SetPackageFile(folder.File("pkg.zip"));
            Assert.True(package.Open());
            // The entry is put with a backslash and listed and read with a forward slash, so the
            // package stores it with '/'.
            Assert.True(package.PutFile("reports\\a.txt", new MemoryStream(Encoding.UTF8.GetBytes("hello")), entry));
            package.Close();

            // A second package reads the file only after the first one is closed.
            var again = factory.CreatePackage(logger, notifier, PackageFileType.zipxml, working);
            again.SetPackageFile(folder.File("pkg.zip"));
            Assert.True(again.Open());
            Assert.Contains("reports/a.txt", again.GetFileList(entry));
            Assert.Equal("hello", Encoding.UTF8.GetString(again.GetFile("reports/a.txt", entry).ToArray()));
            again.Dispose();
        }
    }
}
