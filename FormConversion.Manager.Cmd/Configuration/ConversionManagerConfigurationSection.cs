/*
 * Binds a configuration section with seven child elements, each marked as required. Each element
 * is exposed through a typed property that reads and writes the section's property bag under the
 * element's name. If any required element is absent, System.Configuration rejects the section when
 * it is loaded. Every element type derives from ProviderTypeElement, so each entry holds the same
 * kind of provider settings.
 */
using System.Configuration;
using FormConversion.Shared.Configuration;

namespace FormConversion.Manager.Cmd.Configuration
{
    public class ConversionManagerConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// The name in the attribute, the getter key and the setter key must be the same string for
        /// the property to bind.
        /// </summary>
        [ConfigurationProperty("converterScriptsUtility", IsRequired = true)]
        public ConverterScriptsUtilityElement ConverterScriptsUtility
        {
            // The cast works because the configuration system creates the stored value from the
            // property's declared type.
            get { return (ConverterScriptsUtilityElement) this["converterScriptsUtility"]; }
            set { this["converterScriptsUtility"] = value; }
        }

        [ConfigurationProperty("profilerUtility", IsRequired = true)]
        public ProfilerUtilityElement ProfilerUtility
        {
            get { return (ProfilerUtilityElement) this["profilerUtility"]; }
            set { this["profilerUtility"] = value; }
        }

        [ConfigurationProperty("validatorUtility", IsRequired = true)]
        public ValidatorUtilityElement ValidatorUtility
        {
            get { return (ValidatorUtilityElement) this["validatorUtility"]; }
            set { this["validatorUtility"] = value; }
        }

        [ConfigurationProperty("loggingUtility", IsRequired = true)]
        public LoggingUtilityElement LoggingUtility
        {
            get { return (LoggingUtilityElement) this["loggingUtility"]; }
            set { this["loggingUtility"] = value; }
        }

        [ConfigurationProperty("notificationUtility", IsRequired = true)]
        public NotificationUtilityElement NotificationUtility
        {
            get { return (NotificationUtilityElement) this["notificationUtility"]; }
            set { this["notificationUtility"] = value; }
        }

        [ConfigurationProperty("pdfInformationTool", IsRequired = true)]
        public NotificationUtilityElement PdfInformationTool
        {
            get { return (NotificationUtilityElement) this["pdfInformationTool"]; }
            set { this["pdfInformationTool"] = value; }
        }

        [ConfigurationProperty("packageFactory", IsRequired = true)]
        public PackageFactoryElement PackageFactory
        {
            get { return (PackageFactoryElement) this["packageFactory"]; }
            set { this["packageFactory"] = value; }
        }
    }
}
