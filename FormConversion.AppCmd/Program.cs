using FormConversion.Manager.Cmd;
using FormConversion.Manager.Cmd.Contracts;
using FormConversion.Manager.Cmd.Logger;
using FormConversion.Shared.Configuration;
using FormConversion.Shared.Contracts;
using System;
using System.Configuration;
using System.IO;
using Unity;
using Unity.Lifetime;

namespace FormConversion.AppCmd
{
    /// <summary>
    /// Sets up the dependency container, runs the application and turns its result into the process
    /// exit code.
    /// </summary>
    public class Program
    {
        private static UnityContainer container;

        /// <summary>
        /// Entry point for the command-line driven application.
        /// </summary>
        /// <remarks>
        /// The program expects to be executed with the following 
        /// command-line arguments
        /// 
        /// --packagefile <> --outputfile &lt;&gt;
        ///     
        /// </remarks>
        static void Main()
        {
            container = new UnityContainer();
            // The container must be fully populated first, because the CommandLineApp constructor
            // resolves the logger and notifier at once.
            InitializeContainer(container);

            var app = new CommandLineApp(container);

            bool returnValue = app.Run();

            // Echoes the exit code to standard output as well, for callers that read output
            // instead of the process code.
            Console.WriteLine(returnValue ? 0 : 1);
            // ExitCode is applied when Main returns, giving 0 for success and 1 for any failure.
            Environment.ExitCode = (returnValue ? 0 : 1);
        }

        private static void InitializeContainer(IUnityContainer unityContainer)
        {
            // Both registrations are singletons, so every resolve within the run shares one
            // settings object and one manager.
            unityContainer.RegisterType<IConverterSettings, ConverterSettings>(new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<IConversionManagerCmd, ConversionManagerCmd>(new ContainerControlledLifetimeManager());

            //register the PackageFactory
            var packageFactory = TypeFactory.GetPackageFactory();
            unityContainer.RegisterInstance(packageFactory, new ContainerControlledLifetimeManager());

            //set up logging for the Manager
            string tempfilepath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString()) + System.IO.Path.DirectorySeparatorChar;

            var logger = new LogFileUtility();

            logger.SetLogFileName(tempfilepath + "ErrorLog.txt");

            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["LoggingLevel"]))
            {
                // The level is changed only when the setting is present and non-empty; otherwise
                // the logger keeps its default.
                logger.SetLevel(ConfigurationManager.AppSettings["LoggingLevel"]);
            }

            // Reset is called after the name and level are set, so it acts on the final log file.
            logger.Reset();

            unityContainer.RegisterInstance<ILogFileUtility>(logger, new ContainerControlledLifetimeManager());

            //this next code is a bit strange since the log file and the logger util are essentially the same
            //but we need to register both for dependency injection
            unityContainer.RegisterInstance<ILoggerUtility>(logger, new ContainerControlledLifetimeManager());

            //notifier
            var notifier = TypeFactory.GetNotifierUtility(unityContainer);

            unityContainer.RegisterInstance<INotifier>(notifier, new ContainerControlledLifetimeManager());

            //notification
            var notificationUtility = TypeFactory.GetNotificationUtility(unityContainer);

            unityContainer.RegisterInstance(notificationUtility, new ContainerControlledLifetimeManager());

            //register the Pdf Information Tool
            var pdfInformationTool = TypeFactory.GetPdfInformationTool();
            unityContainer.RegisterInstance(pdfInformationTool, new ContainerControlledLifetimeManager());

            //register the Profiler Utility
            var profilerUtility = TypeFactory.GetProfilerUtility(unityContainer);
            unityContainer.RegisterInstance(profilerUtility, new ContainerControlledLifetimeManager());

            //register the Script Converter
            var converter = TypeFactory.GetScriptConverter(unityContainer);
            unityContainer.RegisterInstance(converter, new ContainerControlledLifetimeManager());

            //register the Validator
            var validatorUtility = TypeFactory.GetValidatorUtility(unityContainer);
            unityContainer.RegisterInstance(validatorUtility, new ContainerControlledLifetimeManager());
        }
    }
}
