/*
 * Compiles hand-built TypeScript calculation modules through ConvertedScripts and checks the
 * result. NewScripts ties a ConvertedScripts to a temporary folder and the configured compiler.
 * AppendModule writes the same outer frame around a body of statements. Each test then calls
 * ConvertTypeScript with the configured resources zip and a form entry numbered 7. One test
 * expects JavaScript output and a folder left holding only the log; the other expects the
 * compiler's type error in Errortext and no JavaScript.
 */
using System.IO;
using FormConversion.Shared.Configuration;
using FormConversion.Shared.Forms;
using FormConversion.Shared.ScriptConverter;
using FormConversion.Utility.PackageManager;
using Xunit;

namespace FormConversion.Tests
{
    /// <summary>
    /// Compiles with the TypeScript compiler and the resources zip that App.config names, where the
    /// program's build puts them.
    /// </summary>
    public class ConvertedScriptsTests
    {
        /// <summary>
        /// Shared by both tests; it supplies the compiler path and the resources zip passed to
        /// ConvertTypeScript.
        /// </summary>
        private static readonly ConverterSettings Settings = new ConverterSettings();

        private static ConvertedScripts NewScripts(TempFolder folder)
        {
            var scripts = new ConvertedScripts(new PackageFactory(), Loggers.InFolder(folder), new NoNotification());
            // The working path is the temporary folder, so any compile folder the conversion makes
            // lies under it, and the first test can check that it was removed.
            scripts.WorkingPath = folder.Path;
            scripts.TypeScriptExecutablePath = Settings.TypeScriptExecutablePath;
            return scripts;
        }

        /// <summary>
        /// The module's head and tail as ScriptConverter writes them, around the given statements.
        /// </summary>
        private static void AppendModule(ConvertedScripts scripts, string calculations)
        {
            scripts.AppendTypeScript("/// <reference path=\"references.ts\" />\n");
            scripts.AppendTypeScript(StaticCode.CalculationModuleNamespaceHeader);
            scripts.AppendTypeScript("export function refreshCalculations() {\n");
            scripts.AppendTypeScript("var formInstanceId: string = SFForms.StorageManager.getCurrentFormInstanceId();\n");
            // The two marker comments are written here so the first test can check that they
            // survive compilation.
            scripts.AppendTypeScript("// ***** Field Data *****\n");
            // Declared any, so the body's box1_1.to_f() passes the type checker without a declared
            // type for the field.
            scripts.AppendTypeScript("var box1_1: any = SFForms.StorageManager.getValue(formInstanceId, \"box1_1\");\n");
            scripts.AppendTypeScript("// ***** Calculations *****\n");
            scripts.AppendTypeScript(calculations);
            // This closes refreshCalculations and Footer then closes the namespace; the braces
            // only match in this order.
            scripts.AppendTypeScript("}\n");
            scripts.AppendTypeScript(StaticCode.Footer);
        }

        [Fact]
        public void ConvertTypeScript_CompilesAModuleAgainstTheResourcesZip_KeepingTheMarkers()
        {
            using var folder = new TempFolder();
            var scripts = NewScripts(folder);
            // (box1_1.to_f() * 2) is a number, so this compiles only if the resources zip declares
            // fixedString on numbers; the output is later searched for that call.
            AppendModule(scripts, "SFForms.StorageManager.setValue(formInstanceId, 'box1_2', (box1_1.to_f() * 2).fixedString(2));\n");

            // Errortext is the assertion message, so a failed compile shows the compiler's
            // diagnostics.
            Assert.True(scripts.ConvertTypeScript(Settings.FormConversionResources, new FormFileEntry { Id_Number = 7 }), scripts.Errortext);

            string javaScript = new StreamReader(scripts.JavaScript).ReadToEnd();
            // Checks that the namespace header compiled to a plain var and an immediately invoked
            // function with four-space indentation, not to a module.
            Assert.Contains("var SFForms;\n(function (SFForms) {\n    var CalculationModule;", javaScript);
            Assert.Contains("// ***** Field Data *****", javaScript);
            Assert.Contains("// ***** Calculations *****", javaScript);
            Assert.Contains(".fixedString(2)", javaScript);
            Assert.Equal(string.Empty, scripts.Errortext);
            // The compile folder is gone; only the log is left.
            Assert.Equal(new[] { folder.File("ErrorLog.txt") }, Directory.GetFileSystemEntries(folder.Path));
        }

        [Fact]
        public void ConvertTypeScript_ATypeError_ReturnsFalseWithTheDiagnostic()
        {
            using var folder = new TempFolder();
            var scripts = NewScripts(folder);
            // Assigning the result of round() on a number to a string variable is meant to raise
            // TS2322, the type-not-assignable error.
            AppendModule(scripts, "var text: string = (2.5).round();\n");

            Assert.False(scripts.ConvertTypeScript(Settings.FormConversionResources, new FormFileEntry { Id_Number = 7 }));

            // The diagnostics name the source 7.ts, so the compiled file is named after the
            // entry's Id_Number.
            Assert.Contains("7.ts(", scripts.Errortext);
            Assert.Contains("error TS2322", scripts.Errortext);
            // On a failed compile no JavaScript stream is produced.
            Assert.Null(scripts.JavaScript);
        }
    }
}
