/*
 * Loads the stored XOD file for an identity number from the XodFiles table with Dapper and returns
 * its bytes as a memory stream. The query runs on the base class's Db connection using the
 * configured timeout. When no row matches, a warning is logged and notified and null is returned.
 * Any exception is logged, notified and rethrown.
 */
using Dapper;
using FormConversion.Shared.Contracts;
using System;
using System.Data;
using System.IO;
using System.Linq;

namespace FormConversion.Shared.Repository
{
    public class XodRepository : RepositoryBase
    {
        private ILoggerUtility loggerUtility;
        private INotificationUtility notificationUtility;

        public XodRepository( IRepositoryConfiguration configuration, ILoggerUtility loggerUtility, INotificationUtility notificationUtility )
            : base( configuration )
        {
            this.loggerUtility = loggerUtility;
            this.notificationUtility = notificationUtility;
        }

        public MemoryStream GetMatchingXodFile( int identityNumber )
        {
            MemoryStream xodFileStream = null;
            try
            {
                Db.Open();

                // Untyped Dapper rows are dynamic, so the FileContent column below is read by
                // name.
                var xodFiles = Db.Query( "SELECT * FROM [XodFiles]"
                    + " WHERE [id_number] = @IdNumber"
                    , new { IdNumber = identityNumber }, commandTimeout: DatabaseTimeout, commandType: CommandType.Text ).ToList();
                if( xodFiles.Any() )
                {
                    // Only the first matching row is used, and the stream wraps that row's byte
                    // array.
                    xodFileStream = new MemoryStream( (byte[])xodFiles.First().FileContent );
                }
                else
                {
                    loggerUtility.LogWarning( "XodRepository.GetMatchingXodFile - No match found for id_number:{0}", identityNumber );
                    notificationUtility.NotifyWarning( "XodRepository.GetMatchingXodFile - No match found for id_number:{0}", identityNumber );
                }
                Db.Close();
            } catch( Exception ex )
            {
                loggerUtility.LogException( ex, "XodRepository.GetMatchingXodFile" );
                notificationUtility.NotifyException( ex, "XodRepository.GetMatchingXodFile" );
                // The bare rethrow keeps the original stack trace after reporting.
                throw;
            }

            return xodFileStream;
        }
    }
}
