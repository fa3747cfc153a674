/*
 * Reads the XodStorageDb connection string and the DatabaseTimeout app setting from application
 * configuration at construction, then serves them through the repository configuration contract.
 * The timeout falls back to 60 when the setting is unusable.
 */
using FormConversion.Shared.Contracts;
using System.Configuration;

namespace FormConversion.Shared.Configuration
{
    public class XodRepositoryConfiguration : ConfigurationBase, IRepositoryConfiguration
    {
        public XodRepositoryConfiguration()
        {
            // The connection-string indexer returns null for an absent entry, so construction
            // throws if XodStorageDb is not configured.
            AddSetting( "XodStorageDb", ConfigurationManager.ConnectionStrings["XodStorageDb"].ConnectionString );
            AddSetting( "DatabaseTimeout", ConfigurationManager.AppSettings["DatabaseTimeout"] );
        }

        public string ConnectionString
        {
            get
            {
                return GetSetting( "XodStorageDb" );
            }
        }

        public int DatabaseTimeout
        {
            get
            {
                int timeout = 60;
                int configTimeout = 0;
                // Missing, non-numeric, zero or negative values keep 60; for example "0" parses
                // but is rejected, while "120" returns 120.
                if( int.TryParse( GetSetting( "DatabaseTimeout" ), out configTimeout ) && ( configTimeout > 0 ) )
                {
                    timeout = configTimeout;
                }
                return timeout;
            }
        }
    }
}
