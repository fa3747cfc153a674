/*
 * Builds package objects bound to a working path. The three-argument overload always returns a
 * FormFilePackage. The type-driven overload picks one of four package classes by PackageFileType
 * and sets WorkingPath on it before returning it.
 */
using FormConversion.Shared.Contracts;
using FormConversion.Shared.PackageFile;

namespace FormConversion.Utility.PackageManager
{
    public class PackageFactory : IPackageFactory
    {
        public IReadOnlyPackage CreatePackage(ILoggerUtility logger, INotificationUtility notifier, string workingPath)
        {
            // Only WorkingPath is set; Open is not called here, so the caller opens the package.
            IReadOnlyPackage package = new FormFilePackage(logger, notifier);
            package.WorkingPath = workingPath;
            return package;
        }

        public IReadWritePackage CreatePackage(ILoggerUtility logger, INotificationUtility notifier, PackageFileType type, string workingPath)
        {
           
            IReadWritePackage package = null;
            // Any PackageFileType value not listed below leaves package null, so callers get null
            // rather than an exception.
            switch (type)
            {
                case PackageFileType.form:
                    package = new TestFilePackage(logger, notifier);
                    package.WorkingPath = workingPath;
                    break;
                case PackageFileType.zipxml:
                    package = new ZipPackage(logger, notifier);
                    package.WorkingPath = workingPath;
                    break;
                case PackageFileType.dbxml:
                    package = new SqlServerDb(logger, notifier);
                    package.WorkingPath = workingPath;
                    break;
                // hps yields the same class that the three-argument overload returns.
                case PackageFileType.hps:
                    package = new FormFilePackage(logger, notifier);
                    package.WorkingPath = workingPath;
                    break;
            }

            return package;
        }
    }
}
