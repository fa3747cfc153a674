/*
 * Lists converter settings: resource and code block paths, TypeScript, Ruby and JS executables
 * with argument formats, behaviour switches, three failed-validation limits, and a text dump of
 * the values.
 */
namespace FormConversion.Shared.Contracts
{
    public interface IConverterSettings {
        string FormConversionResources { get; set; }
        string CodeBlockXml { get; set; }
        string TypeScriptExecutablePath { get; set; }
        string RubyExecutablePath { get; set; }
        /// <summary>
        /// The Ruby and JS arguments are held as format strings, kept apart from the executable
        /// paths.
        /// </summary>
        string RubyArgumentsFormat { get; set; }
        string JsExecutablePath { get; set; }
        string JsArgumentsFormat { get; set; }
        bool EnableConvertedFormUpload { get; set; }
        bool DeleteTestDatasetsOnSuccess { get; set; }
        bool ScriptConversionOnly { get; set; }
        bool MvpFormsOnly { get; set; }
        /// <summary>
        /// Automatic, threshold and custom failed validations each have their own integer limit.
        /// </summary>
        int AutoFailedValidationLimit { get; set; }
        int ThresholdFailedValidationLimit { get; set; }
        int CustomFailedValidationLimit { get; set; }

        /// <summary>
        /// Returns the settings as one string.
        /// </summary>
        string Dump();
    }
}
