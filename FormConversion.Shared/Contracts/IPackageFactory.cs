/*
 * Builds packages over a working path, each given the logger and notifier; naming a
 * PackageFileType yields a writable package.
 */
using FormConversion.Shared.PackageFile;

namespace FormConversion.Shared.Contracts
{
    public interface IPackageFactory
    {
        IReadOnlyPackage CreatePackage(ILoggerUtility logger, INotificationUtility notifier, string workingPath);
        IReadWritePackage CreatePackage(ILoggerUtility logger, INotificationUtility notifier, PackageFileType type, string workingPath);
    }
}
