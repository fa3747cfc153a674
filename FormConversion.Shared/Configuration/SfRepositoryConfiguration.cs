/*
 * Builds repository settings from the application configuration: the constructor copies the
 * connection string and timeout into the base settings store, and the properties read them back by
 * the same keys.
 */
using System.Configuration;
using FormConversion.Shared.Contracts;

namespace FormConversion.Shared.Configuration
{
    public class SfRepositoryConfiguration : ConfigurationBase, IRepositoryConfiguration {
        public SfRepositoryConfiguration() {
            // If no connection string named SuperformDb exists, the indexer yields null and this
            // line throws, so construction fails.
            this.AddSetting(@"SuperformDb", ConfigurationManager.ConnectionStrings[@"SuperformDb"].ConnectionString);
            this.AddSetting(@"DatabaseTimeout", ConfigurationManager.AppSettings[@"DatabaseTimeout"]);
        }

        public string ConnectionString {
            get { return GetSetting(@"SuperformDb"); }
        }

        public int DatabaseTimeout {
            get {
                // Falls back to 60 when the setting is missing, not a number, zero or negative:
                // "abc" or "0" gives 60, "120" gives 120.
                int result = 60;
                int timeout;

                if (int.TryParse(GetSetting(@"DatabaseTimeout"), out timeout) && timeout > 0)
                {
                    result = timeout;
                }

                return result;
            }
        }
    }
}
