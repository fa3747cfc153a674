/*
 * Exposes the notification section of the application configuration as typed properties: level,
 * five recipient groups (exception, error, warning, info and debug), SMTP host, sender address and
 * notifier. Each property reads and writes its child element through the ConfigurationSection
 * indexer under the string key named in its attribute, so the key in the attribute and the key in
 * the accessor must stay identical. Every property is marked IsRequired, so the configuration
 * system rejects the section when it is loaded without any one of these elements.
 */
using System.Configuration;

namespace FormConversion.Shared.Configuration {
    public class NotificationUtilityConfigurationSection : ConfigurationSection {
        /// <summary>
        /// The indexer returns an object, and the getter casts it to LevelElement; an element
        /// registered under "level" with another type would make this cast fail at run time.
        /// </summary>
        [ConfigurationProperty("level", IsRequired = true)]
        public LevelElement Level {
            get { 
                return (LevelElement)this["level"]; 
            }
            set { 
                // Writing through the indexer stores the element in the section's own property
                // collection, so the change is seen by later reads of Level on this instance.
                this["level"] = value; 
            }
        }

        /// <summary>
        /// Exceptions, errors, warnings, info and debug messages each have their own required
        /// recipient element, each with its own element type.
        /// </summary>
        [ConfigurationProperty("exceptionRecipients", IsRequired = true)]
        public ExceptionRecipientsElement ExceptionRecipients {
            get {
                return (ExceptionRecipientsElement)this["exceptionRecipients"];
            }
            set {
                this["exceptionRecipients"] = value;
            }
        }

        [ConfigurationProperty("errorRecipients", IsRequired = true)]
        public ErrorRecipientsElement ErrorRecipients {
            get {
                return (ErrorRecipientsElement)this["errorRecipients"];
            }
            set {
                this["errorRecipients"] = value;
            }
        }

        [ConfigurationProperty("warningRecipients", IsRequired = true)]
        public WarningRecipientsElement WarningRecipients {
            get {
                return (WarningRecipientsElement)this["warningRecipients"];
            }
            set {
                this["warningRecipients"] = value;
            }
        }

        [ConfigurationProperty("infoRecipients", IsRequired = true)]
        public InfoRecipientsElement InfoRecipients {
            get {
                return (InfoRecipientsElement)this["infoRecipients"];
            }
            set {
                this["infoRecipients"] = value;
            }
        }

        [ConfigurationProperty("debugRecipients", IsRequired = true)]
        public DebugRecipientsElement DebugRecipients {
            get {
                return (DebugRecipientsElement)this["debugRecipients"];
            }
            set {
                this["debugRecipients"] = value;
            }
        }

        /// <summary>
        /// The SMTP host and sender address are separate required elements rather than attributes
        /// of the section itself.
        /// </summary>
        [ConfigurationProperty("smtpHost", IsRequired = true)]
        public SmtpHostElement SmtpHost {
            get {
                return (SmtpHostElement)this["smtpHost"];
            }
            set {
                this["smtpHost"] = value;
            }
        }

        [ConfigurationProperty("fromAddress", IsRequired = true)]
        public FromAddressElement FromAddress {
            get {
                return (FromAddressElement)this["fromAddress"];
            }
            set {
                this["fromAddress"] = value;
            }
        }

        /// <summary>
        /// The notifier element is required like the others.
        /// </summary>
        [ConfigurationProperty("notifier", IsRequired = true)]
        public NotifierElement Notifier {
            get {
                return (NotifierElement)this["notifier"];
            }
            set {
                this["notifier"] = value;
            }
        }
    }
}
