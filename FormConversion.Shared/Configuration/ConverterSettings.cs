using System;
using System.Configuration;
using System.IO;
using System.Text;
using FormConversion.Shared.Contracts;

namespace FormConversion.Shared.Configuration
{
    /// <summary>
    /// The converter's settings, each read from the appSettings key of its own name. A relative
    /// path is taken from the program's folder, so the program works from any current folder.
    /// </summary>
    public class ConverterSettings : IConverterSettings
    {
        public ConverterSettings()
        {
            FormConversionResources = GetPath("FormConversionResources");
            CodeBlockXml = GetPath("CodeBlockXml");
            TypeScriptExecutablePath = GetPath("TypeScriptExecutablePath");
            RubyExecutablePath = GetPath("RubyExecutablePath");
            RubyArgumentsFormat = Get("RubyArgumentsFormat").Replace("{BaseDirectory}", AppContext.BaseDirectory);
            JsExecutablePath = GetPath("JsExecutablePath");
            JsArgumentsFormat = Get("JsArgumentsFormat");
            EnableConvertedFormUpload = GetBool("EnableConvertedFormUpload");
            DeleteTestDatasetsOnSuccess = GetBool("DeleteTestDatasetsOnSuccess");
            ScriptConversionOnly = GetBool("ScriptConversionOnly");
            MvpFormsOnly = GetBool("MvpFormsOnly");
            AutoFailedValidationLimit = GetInt("AutoFailedValidationLimit");
            ThresholdFailedValidationLimit = GetInt("ThresholdFailedValidationLimit");
            CustomFailedValidationLimit = GetInt("CustomFailedValidationLimit");
        }

        public string FormConversionResources { get; set; }
        public string CodeBlockXml { get; set; }
        public string TypeScriptExecutablePath { get; set; }
        public string RubyExecutablePath { get; set; }
        public string RubyArgumentsFormat { get; set; }
        public string JsExecutablePath { get; set; }
        public string JsArgumentsFormat { get; set; }
        public bool EnableConvertedFormUpload { get; set; }
        public bool DeleteTestDatasetsOnSuccess { get; set; }
        public bool ScriptConversionOnly { get; set; }
        public bool MvpFormsOnly { get; set; }
        /// <summary>
        /// A validation pass stops once its failures reach the limit, so a limit of 0 stops after
        /// the first dataset.
        /// </summary>
        public int AutoFailedValidationLimit { get; set; }
        public int ThresholdFailedValidationLimit { get; set; }
        public int CustomFailedValidationLimit { get; set; }

        public string Dump()
        {
            var sb = new StringBuilder();
            foreach (var property in typeof(IConverterSettings).GetProperties())
            {
                sb.AppendFormat("{0}={1}; ", property.Name, property.GetValue(this));
            }
            return sb.ToString().Trim();
        }

        private static string Get(string key)
        {
            return ConfigurationManager.AppSettings[key] ?? string.Empty;
        }

        private static string GetPath(string key)
        {
            var value = Get(key);
            // A bare program name (node, ruby) is left for the system to find on the PATH.
            if (value.Length == 0 || Path.IsPathRooted(value) || value.IndexOfAny(new[] { '/', '\\' }) < 0)
            {
                return value;
            }
            return Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, value));
        }

        private static bool GetBool(string key)
        {
            bool.TryParse(Get(key), out var result);
            return result;
        }

        private static int GetInt(string key)
        {
            int.TryParse(Get(key), out var result);
            return result;
        }
    }
}
