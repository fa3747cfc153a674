using FormConversion.Manager.Cmd.Configuration;
using FormConversion.Shared.Configuration;
using FormConversion.Shared.Contracts;
using System;
using System.Configuration;
using Unity;

namespace FormConversion.AppCmd
{
    /// <summary>
    /// Provides operations to support the dynamic creation and integration of various
    /// utilities, converters, and providers from configuration settings.
    /// </summary>
    public static class TypeFactory
    {
        /// <summary>
        /// Gets the logger utility configured.
        /// </summary>
        /// <returns></returns>
        public static ILoggerUtility GetLoggerUtility()
        {
            // Each getter re-reads the section from configuration. If the section is absent, "as"
            // yields null and the member access throws NullReferenceException.
            var section = ConfigurationManager.GetSection("conversionManager") as ConversionManagerConfigurationSection;

            // The configured type name must be one that Type.GetType can resolve, normally
            // assembly-qualified; an unresolved name yields null and Activator.CreateInstance
            // throws.
            return Activator.CreateInstance(Type.GetType(section.LoggingUtility.Type)) as ILoggerUtility;
        }

        /// <summary>
        /// Gets the notification utility based on the configuration.
        /// </summary>
        /// <param name="container">
        /// Unity container to pass to the notification utility.
        /// </param>
        /// <returns></returns>
        public static INotificationUtility GetNotificationUtility(IUnityContainer container)
        {
            var section = ConfigurationManager.GetSection("conversionManager") as ConversionManagerConfigurationSection;

            // The type must have a public constructor that takes the container. If the created
            // object does not implement the interface, "as" returns null without an error.
            return Activator.CreateInstance(Type.GetType(section.NotificationUtility.Type), container) as INotificationUtility;
        }

        /// <summary>
        /// Gets the package factory based on the configuration.
        /// </summary>
        /// <returns></returns>
        public static IPackageFactory GetPackageFactory()
        {
            var section = ConfigurationManager.GetSection("conversionManager") as ConversionManagerConfigurationSection;

            return Activator.CreateInstance(Type.GetType(section.PackageFactory.Type)) as IPackageFactory;
        }

        /// <summary>
        /// Gets the script converter to use with conversion.
        /// </summary>
        /// <param name="container">
        /// Unity container to pass to the scrip converter.
        /// </param>
        /// <returns></returns>
        public static IScriptConverter GetScriptConverter(IUnityContainer container)
        {
            var section = ConfigurationManager.GetSection("conversionManager") as ConversionManagerConfigurationSection;

            return Activator.CreateInstance(Type.GetType(section.ConverterScriptsUtility.Type), container) as IScriptConverter;
        }

        /// <summary>
        /// Gets the validator utility to use with conversion.
        /// </summary>
        /// <param name="container">
        /// Unity container to pass to the validator utility.
        /// </param>
        /// <returns></returns>
        public static IValidator GetValidatorUtility(IUnityContainer container)
        {
            var section = ConfigurationManager.GetSection("conversionManager") as ConversionManagerConfigurationSection;

            return Activator.CreateInstance(Type.GetType(section.ValidatorUtility.Type), container) as IValidator;
        }

        /// <summary>
        /// Gets the pdf information tool to use with conversion.
        /// </summary>
        /// <returns></returns>
        public static IPdfInformationTool GetPdfInformationTool()
        {
            var section = ConfigurationManager.GetSection("conversionManager") as ConversionManagerConfigurationSection;

            return Activator.CreateInstance(Type.GetType(section.PdfInformationTool.Type)) as IPdfInformationTool;
        }

        /// <summary>
        /// Gets the profiler utility to use with conversion.
        /// </summary>
        /// <param name="container">
        /// Unity container to pass to the profiler utility.
        /// </param>
        /// <returns></returns>
        public static IProfiler GetProfilerUtility(IUnityContainer container)
        {
            var section = ConfigurationManager.GetSection("conversionManager") as ConversionManagerConfigurationSection;

            return Activator.CreateInstance(Type.GetType(section.ProfilerUtility.Type), container) as IProfiler;
        }

        /// <summary>
        /// Gets the notifier utility to use with conversion.
        /// </summary>
        /// <param name="container">
        /// Unity container to pass to the notifier utility.
        /// </param>
        /// <returns></returns>
        public static INotifier GetNotifierUtility(IUnityContainer container)
        {
            // This is the only getter that reads the separate "notificationUtility" section
            // instead of "conversionManager".
            var section = ConfigurationManager.GetSection("notificationUtility") as NotificationUtilityConfigurationSection;

            return Activator.CreateInstance(Type.GetType(section.Notifier.Type), container) as INotifier;
        }
    }
}
