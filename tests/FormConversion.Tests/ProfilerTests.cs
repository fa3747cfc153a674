/*
 * Runs the profiler over small input zip packages and checks the profile it fills in, and also
 * checks ProfileData's copy and XML round trip. WritePackage writes a zip of named entries into
 * the temporary folder. Run builds a Unity container with the folder's logger, a silent notifier
 * and a PdfInformationTool. It opens the zip as the input package, creates a zipxml output package
 * and calls Profiler.Run with the profile passed by reference. The tests then read the file with
 * the input's name and a .out extension, where the output package is expected. The first test
 * finds the originals copied under original/; the second finds nothing there after a failed run.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using FormConversion.Manager.Cmd;
using FormConversion.Shared.Contracts;
using FormConversion.Shared.Forms;
using FormConversion.Shared.PackageFile;
using FormConversion.Shared.Profiler;
using FormConversion.Utility.PackageManager;
using Ionic.Zip;
using Unity;
using Xunit;

namespace FormConversion.Tests
{
    public class ProfilerTests
    {
        // box1_1 is read as a number, box1_2 is calculated from it, box1_3 has a regex and no
        // script use, box1_4 is a checkbox, box1_5 is read as a number but its test data is text,
        // and has no font.
        private const string DocXml =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
            "<form ref=\"MINI01\">\n" +
            "  <page>\n" +
            "    <text ref=\"box1_1\"><bbox top=\"100\" left=\"50\" bottom=\"112\" right=\"150\" /><font size=\"10\">Courier New</font></text>\n" +
            "    <text ref=\"box1_2\"><bbox top=\"120\" left=\"50\" bottom=\"132\" right=\"150\" /><font size=\"10\">Courier New</font></text>\n" +
            "    <text ref=\"box1_3\"><bbox top=\"140\" left=\"50\" bottom=\"152\" right=\"150\" />\n" +
            "      <validation><regex>^\\d{3}$</regex><description>This field must be filled in.</description></validation>\n" +
            "      <font size=\"10\">Courier New</font></text>\n" +
            "    <text ref=\"box1_4\" checkbox=\"enabled\"><bbox top=\"160\" left=\"50\" bottom=\"172\" right=\"62\" /><font size=\"10\">Courier New</font></text>\n" +
            "    <text ref=\"box1_5\"><bbox top=\"180\" left=\"50\" bottom=\"192\" right=\"150\" /></text>\n" +
            "  </page>\n" +
            "</form>\n";

        /// <summary>
        /// The test expects TAXTABLES=2 to give TaxTablePage 2 and the box1_2 entry to give its
        /// InstructionPageNumber of 3.
        /// </summary>
        private const string DocLink = "[GLOBAL]\nTAXTABLES=2\n[FIELDS]\nbox1_2=3\n";

        /// <summary>
        /// The test expects Precision 2 from the '%12.2f' format, the Individual profile class from
        /// the filer line, and box1_2 to be marked calculated from the lines that assign it.
        /// </summary>
        private const string DocRb =
            "# ***** Profile Classes *****\n" +
            "# ***** Field Data *****\n" +
            "$CUR = '%12.2f'\n" +
            "# ***** Calculations *****\n" +
            "filer = Individual.new\n" +
            "box1_2 = box1_1.to_f\n" +
            "# End of Dataflow\n" +
            "box1_2 = box1_1.to_f * 2 + box1_5.to_f\n" +
            "box1_2 = 0 if box1_4 == 'X'\n";

        /// <summary>
        /// Each line is a prefix, a field name and a value: box1_1 is given 12, box1_5 is given the
        /// text abc, and box1_2 is expected to come out as 24, which is 12 * 2 + "abc".to_f (0 in
        /// Ruby).
        /// </summary>
        private const string TestDat = "Ibox1_1,12\nIbox1_5,abc\nObox1_2,24\n";

        [Fact]
        public void Run_ProfilesFieldsFromXmlScriptLinkAndTestData_AndCopiesTheOriginals()
        {
            using var folder = new TempFolder();
            // The null content for test_1.zip makes WritePackage nest a zip holding TestDat.
            string input = WritePackage(folder, ("doc.xml", DocXml), ("doc.link", DocLink), ("doc.rb", DocRb), ("test_1.zip", null));

            IProfileData profile = Run(folder, input, out bool ok);

            Assert.True(ok);
            Assert.Equal("MINI01", profile.Documentid);
            Assert.Equal(1, profile.PageCount);
            Assert.True(profile.HasCalculations);
            Assert.Equal(2, profile.Precision);
            Assert.Equal(2, profile.TaxTablePage);
            Assert.Equal(new[] { "Individual" }, profile.ProfileClasses);
            Assert.Equal(1, profile.ProfileClassFlags.IndividualProfileClass);
            // Five fields, one for each text element in DocXml.
            Assert.Equal(5, profile.FieldCount());

            Assert.Equal(FieldEntryType.NUMERIC, profile.Find("box1_1").FieldType);
            FieldEntry box12 = profile.Find("box1_2");
            Assert.Equal(FieldEntryType.NUMERIC, box12.FieldType);
            Assert.True(box12.CalculatedField);
            // doc.link keys arrive upper-cased.
            Assert.Equal(3, box12.InstructionPageNumber);
            FieldEntry box13 = profile.Find("box1_3");
            Assert.Equal(FieldEntryType.TEXT, box13.FieldType);
            // The regex ^\d{3}$ is expected to become the mask 999, one 9 for each of the three
            // digits.
            Assert.Equal("999", box13.RegexMask);
            Assert.True(box13.Required);
            Assert.Equal(FieldEntryType.CHECKBOX, profile.Find("box1_4").FieldType);
            Assert.True(profile.Find("box1_4").ActiveCheckbox);
            // The script reads box1_5 as a number, the test data gives it text.
            Assert.Equal(FieldEntryType.TEXT, profile.Find("box1_5").FieldType);
            // The converter's numeric fields.
            Assert.Equal(new[] { "box1_1", "box1_2" }, profile.GetFields(FieldEntryType.ENTRY).Select(f => f.Name));

            // The output is opened afresh from the .out file, separately from the package the
            // profiler wrote through.
            var output = new ZipPackage(Loggers.InFolder(folder), new NoNotification());
            output.SetPackageFile(Path.ChangeExtension(input, ".out"));
            Assert.True(output.Open());
            var entry = new FormFileEntry();
            // The decoded text equals DocRb exactly, so the original script is copied unchanged.
            Assert.Equal(DocRb, Encoding.UTF8.GetString(output.GetFile("original/doc.rb", entry).ToArray()));
            Assert.Contains("original/doc.xml", output.GetFileList(entry));
            Assert.Contains("original/test_1.zip", output.GetFileList(entry));
            // Disposing here releases the package before the temporary folder is deleted at the
            // end of the method.
            output.Dispose();
        }

        [Fact]
        public void Run_Fails_WhenTheScriptUsesAFieldTheFormLacks_OrThereIsNoDocXml()
        {
            using var folder = new TempFolder();

            // box9_9 is assigned in the script but has no element in DocXml.
            string unknownField = WritePackage(folder, ("doc.xml", DocXml), ("doc.rb", DocRb + "box9_9 = box1_1.to_f\n"));
            IProfileData profile = Run(folder, unknownField, out bool ok);
            Assert.False(ok);
            // The five fields from DocXml are still in the profile when the run fails on the
            // unknown field.
            Assert.Equal(5, profile.FieldCount());
            // The originals are copied only after profiling succeeds.
            using (var output = ZipFile.Read(Path.ChangeExtension(unknownField, ".out")))
            {
                // The .out file exists but holds no entries.
                Assert.Empty(output.Entries);
            }

            // With no doc.xml at all, the run fails with no fields profiled.
            string noXml = WritePackage(folder, ("doc.rb", DocRb));
            profile = Run(folder, noXml, out ok);
            Assert.False(ok);
            Assert.Equal(0, profile.FieldCount());
        }

        [Fact]
        public void ProfileData_CopyIsDeep_AndSurvivesXmlSerializer()
        {
            var source = new ProfileData { Documentid = "D1", Precision = 2 };
            source.AddField(new FieldEntry { Name = "box1_1", FieldType = FieldEntryType.NUMERIC });
            source.AddThreshold(new ThresholdValue { Id = "box1_1", Value = 100, Operator = LogicOperator.GreaterThan });
            source.ProfileClasses.Add("Entity");

            var copy = new ProfileData();
            copy.CopyFrom(source);
            // The lookup is expected to match "BOX1_1 " to box1_1, ignoring case and the trailing
            // space.
            copy.Find("BOX1_1 ").FieldType = FieldEntryType.ENTRY_TEXT_FIELD;
            copy.ProfileClasses.Add("Fcc");
            copy.Dispose();
            // The source still holds NUMERIC and only Entity, so CopyFrom gave the copy its own
            // field entries and class list rather than shared ones.
            Assert.Equal(FieldEntryType.NUMERIC, source.Find("box1_1").FieldType);
            Assert.Equal(new[] { "Entity" }, source.ProfileClasses);
            Assert.Empty(copy.GetFields(FieldEntryType.CHECKBOX));

            // Serializing the source and reading it back checks that fields, thresholds with their
            // operator, and profile classes survive the XML round trip.
            var serializer = new XmlSerializer(typeof(ProfileData));
            var ms = new MemoryStream();
            serializer.Serialize(ms, source);
            ms.Seek(0, SeekOrigin.Begin);
            var loaded = (ProfileData)serializer.Deserialize(ms);
            Assert.Equal("D1", loaded.Documentid);
            Assert.Equal(FieldEntryType.NUMERIC, loaded.Find("box1_1").FieldType);
            Assert.Equal(LogicOperator.GreaterThan, loaded.Thresholds.Single().Operator);
            Assert.Equal(new[] { "Entity" }, loaded.ProfileClasses);
        }

        /// <summary>
        /// Builds a fresh container and a fresh pair of packages for every call, so successive runs
        /// in one test share nothing but the folder.
        /// </summary>
        private static IProfileData Run(TempFolder folder, string input, out bool ok)
        {
            var logger = Loggers.InFolder(folder);
            var notifier = new NoNotification();
            var container = new UnityContainer();
            container.RegisterInstance<ILoggerUtility>(logger);
            container.RegisterInstance<INotificationUtility>(notifier);
            container.RegisterInstance<IPdfInformationTool>(new PdfInformationTool());

            var factory = new PackageFactory();
            string working = folder.Path + Path.DirectorySeparatorChar;
            IReadOnlyPackage inputPackage = factory.CreatePackage(logger, notifier, working);
            inputPackage.SetPackageFile(input);
            // The output package is created as zipxml over the same working path as the input
            // package.
            IReadWritePackage outputPackage = factory.CreatePackage(logger, notifier, PackageFileType.zipxml, working);

            // The profile goes in by ref, so the method returns whatever instance the profiler
            // left in the variable.
            IProfileData profile = new ProfileData(logger, notifier);
            // The using block disposes the profiler as soon as Run returns.
            using (var profiler = new FormConversion.Profiler.Profiler(container) { WorkingPath = working })
            {
                ok = profiler.Run(inputPackage, outputPackage, new FormFileEntry(), ref profile);
            }
            return profile;
        }

        /// <summary>
        /// Writes an input package; a null content for a test_*.zip entry gives a zip holding one
        /// .dat with TestDat.
        /// </summary>
        private static string WritePackage(TempFolder folder, params (string Name, string Content)[] files)
        {
            // A GUID file name lets several packages sit in one folder, as in the second test.
            string path = folder.File(System.Guid.NewGuid().ToString("N") + ".zip");
            using (var zip = new ZipFile())
            {
                foreach (var (name, content) in files)
                {
                    // A null content builds an inner zip in memory with data_1.dat holding
                    // TestDat, and stores its bytes as the entry.
                    if (content == null)
                    {
                        var inner = new MemoryStream();
                        using (var testZip = new ZipFile())
                        {
                            testZip.AddEntry("data_1.dat", Encoding.ASCII.GetBytes(TestDat));
                            testZip.Save(inner);
                        }
                        zip.AddEntry(name, inner.ToArray());
                    }
                    else
                    {
                        zip.AddEntry(name, Encoding.UTF8.GetBytes(content));
                    }
                }
                zip.Save(path);
            }
            return path;
        }
    }
}
