using System.Configuration;

namespace FormConversion.Shared.Configuration
{
    /// <summary>
    /// An element naming the class that provides a service, in its "type" attribute.
    /// </summary>
    public class ProviderTypeElement : ConfigurationElement
    {
        [ConfigurationProperty("type", IsRequired = true)]
        public string Type
        {
            get { return (string)this["type"]; }
            set { this["type"] = value; }
        }
    }

    /// <summary>
    /// An element holding one setting in its "value" attribute.
    /// </summary>
    public class ValueElement : ConfigurationElement
    {
        [ConfigurationProperty("value", IsRequired = true)]
        public string Value
        {
            get { return (string)this["value"]; }
            set { this["value"] = value; }
        }
    }

    public class LoggingUtilityElement : ProviderTypeElement { }
    public class NotificationUtilityElement : ProviderTypeElement { }
    public class NotifierElement : ProviderTypeElement { }

    public class LevelElement : ValueElement { }
    /// <summary>
    /// Recipient lists are addresses separated by ';' or ','.
    /// </summary>
    public class ExceptionRecipientsElement : ValueElement { }
    public class ErrorRecipientsElement : ValueElement { }
    public class WarningRecipientsElement : ValueElement { }
    public class InfoRecipientsElement : ValueElement { }
    public class DebugRecipientsElement : ValueElement { }
    public class SmtpHostElement : ValueElement { }
    public class FromAddressElement : ValueElement { }
}
