using FormConversion.Shared.Contracts;
using FormConversion.Shared.PackageFile;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace FormConversion.Shared.ScriptConverter
{
    /// <summary>
    /// One form's calculation module: the TypeScript the converter assembles and the JavaScript
    /// the TypeScript compiler makes of it. The texts are serialized with the converted scripts;
    /// the services and streams are not.
    /// </summary>
    public class ConvertedScripts : IDisposable
    {
        #region Private Fields

        private const string ReferencesFileName = "references.ts";

        /// <summary>
        /// A reference line, as in /// &lt;reference path="SFForms.d.ts" /&gt;.
        /// </summary>
        private static readonly Regex ReferencePathRegex = new Regex("^///\\s*<reference\\s+path=\"(?<Path>[^\"]+)\"", RegexOptions.Multiline);

        private readonly IPackageFactory packageFactory;

        private StringBuilder typeScript = new StringBuilder();

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// For the XmlSerializer. A deserialized instance has no package factory and cannot
        /// compile.
        /// </summary>
        public ConvertedScripts()
        {
            Classnames = new List<string>();
            Errortext = string.Empty;
        }

        public ConvertedScripts(IPackageFactory packageFactory, ILoggerUtility loggerUtility, INotificationUtility notificationUtility) : this()
        {
            this.packageFactory = packageFactory;
            LoggerUtility = loggerUtility;
            NotificationUtility = notificationUtility;
        }

        #endregion Public Constructors

        #region Public Properties

        [XmlIgnore]
        public ILoggerUtility LoggerUtility { get; set; }

        [XmlIgnore]
        public INotificationUtility NotificationUtility { get; set; }

        /// <summary>
        /// ConvertTypeScript compiles in a folder of its own under this one.
        /// </summary>
        public string WorkingPath { get; set; }

        /// <summary>
        /// The TypeScript compiler script (IConverterSettings.TypeScriptExecutablePath), run with
        /// node.
        /// </summary>
        [XmlIgnore]
        public string TypeScriptExecutablePath { get; set; }

        public List<string> Classnames { get; }

        /// <summary>
        /// The compiler's diagnostics, or the error, from the last ConvertTypeScript that failed;
        /// empty otherwise.
        /// </summary>
        [XmlIgnore]
        public string Errortext { get; private set; }

        public string TypeScriptText
        {
            get { return typeScript.ToString(); }
            set { typeScript = new StringBuilder(value ?? string.Empty); }
        }

        /// <summary>
        /// Null until ConvertTypeScript succeeds.
        /// </summary>
        public string JavaScriptText { get; set; }

        /// <summary>
        /// A new stream over the UTF-8 TypeScript text, at position 0.
        /// </summary>
        [XmlIgnore]
        public MemoryStream TypeScript
        {
            get { return new MemoryStream(Encoding.UTF8.GetBytes(TypeScriptText)); }
        }

        /// <summary>
        /// A new stream over the UTF-8 JavaScript text, at position 0; null when there is none.
        /// </summary>
        [XmlIgnore]
        public MemoryStream JavaScript
        {
            get { return JavaScriptText == null ? null : new MemoryStream(Encoding.UTF8.GetBytes(JavaScriptText)); }
        }

        #endregion Public Properties

        #region Public Methods

        public void AppendTypeScript(string text)
        {
            typeScript.Append(text);
        }

        /// <summary>
        /// Appends the whole stream whatever its position.
        /// </summary>
        public void AppendTypeScript(MemoryStream stream)
        {
            typeScript.Append(Encoding.UTF8.GetString(stream.ToArray()));
        }

        /// <summary>
        /// Replaces every occurrence of tag with the whole stream's text.
        /// </summary>
        public void InsertTypeScript(string tag, MemoryStream content)
        {
            typeScript.Replace(tag, Encoding.UTF8.GetString(content.ToArray()));
        }

        public void ResetScripts()
        {
            typeScript.Clear();
            JavaScriptText = null;
            Errortext = string.Empty;
        }

        /// <summary>
        /// Compiles the TypeScript. references.ts and the declaration files it references are
        /// taken from the converterResources zip and written beside the module in a new folder
        /// under WorkingPath; the compiler runs there and the folder is removed afterwards. On
        /// success JavaScript holds the output; otherwise Errortext holds the compiler's
        /// diagnostics (or the error) and false is returned.
        /// </summary>
        public bool ConvertTypeScript(string converterResources, IFormFileEntry formEntry)
        {
            var status = false;

            LoggerUtility.LogInfo("Starting ConvertedScripts.ConvertTypeScript()");
            NotificationUtility.NotifyInfo("Starting ConvertedScripts.ConvertTypeScript()");

            JavaScriptText = null;
            Errortext = string.Empty;
            string folder = Path.Combine(WorkingPath, Path.GetRandomFileName());
            string moduleName = formEntry.Id_Number + ".ts";

            try
            {
                Directory.CreateDirectory(folder);
                WriteReferences(converterResources, folder);
                File.WriteAllText(Path.Combine(folder, moduleName), TypeScriptText);

                var startInfo = new ProcessStartInfo("node")
                {
                    WorkingDirectory = folder,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                };
                startInfo.ArgumentList.Add(TypeScriptExecutablePath);
                startInfo.ArgumentList.Add("--target");
                startInfo.ArgumentList.Add("ES5");
                startInfo.ArgumentList.Add("--removeComments");
                startInfo.ArgumentList.Add("false");
                startInfo.ArgumentList.Add("--pretty");
                startInfo.ArgumentList.Add("false");
                startInfo.ArgumentList.Add(moduleName);

                using (Process compiler = Process.Start(startInfo))
                {
                    var errorOutput = compiler.StandardError.ReadToEndAsync();
                    string output = compiler.StandardOutput.ReadToEnd();
                    compiler.WaitForExit();

                    if (compiler.ExitCode == 0)
                    {
                        JavaScriptText = File.ReadAllText(Path.ChangeExtension(Path.Combine(folder, moduleName), ".js"));
                        status = true;
                    }
                    else
                    {
                        Errortext = (output + errorOutput.Result).Trim();
                        LoggerUtility.LogError("TypeScript compile failed, Id_Number: {0}\n{1}", formEntry.Id_Number, Errortext);
                        NotificationUtility.NotifyError("TypeScript compile failed, Id_Number: {0}\n{1}", formEntry.Id_Number, Errortext);
                    }
                }
            }
            catch (Exception ex)
            {
                Errortext = ex.Message;
                LoggerUtility.LogException(ex, "ConvertedScripts.ConvertTypeScript()");
                NotificationUtility.NotifyException(ex, "ConvertedScripts.ConvertTypeScript()");
            }
            finally
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }

            LoggerUtility.LogDebug("ConvertTypeScript result = {0}", status);
            NotificationUtility.NotifyDebug("ConvertTypeScript result = {0}", status);
            LoggerUtility.LogInfo("Ending ConvertedScripts.ConvertTypeScript()");
            NotificationUtility.NotifyInfo("Ending ConvertedScripts.ConvertTypeScript()");

            return status;
        }

        public void Dispose()
        {
            ResetScripts();
            Classnames.Clear();
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Writes references.ts and, following the reference lines, every file it references into
        /// folder. A name missing from the zip is skipped; the compiler then reports it.
        /// </summary>
        private void WriteReferences(string converterResources, string folder)
        {
            IReadWritePackage resources = packageFactory.CreatePackage(LoggerUtility, NotificationUtility, PackageFileType.zipxml, WorkingPath);
            resources.SetPackageFile(converterResources);

            try
            {
                if (resources.Open())
                {
                    var pending = new Queue<string>();
                    var written = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    pending.Enqueue(ReferencesFileName);

                    while (pending.Count > 0)
                    {
                        string name = pending.Dequeue();
                        if (written.Add(name))
                        {
                            using (MemoryStream ms = resources.GetFile(name, null))
                            {
                                if (ms != null)
                                {
                                    string text = Encoding.UTF8.GetString(ms.ToArray());
                                    File.WriteAllText(Path.Combine(folder, name), text);

                                    foreach (Match reference in ReferencePathRegex.Matches(text))
                                    {
                                        pending.Enqueue(reference.Groups["Path"].Value);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Disposed rather than closed: Close would save the zip.
                resources.Dispose();
            }
        }

        #endregion Private Methods
    }
}
