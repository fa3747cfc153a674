/*
 * Overrides only GetPackageType, reporting form, so everything else comes from ZipPackage built
 * with the given logger and notifier.
 */
using FormConversion.Shared.Contracts;
using FormConversion.Shared.PackageFile;

namespace FormConversion.Utility.PackageManager
{
    public class TestFilePackage : ZipPackage
    {
        // C'tors

        public TestFilePackage(ILoggerUtility logger, INotificationUtility notifier) : base(logger,notifier)
        {
        }

        public override PackageFileType GetPackageType()
        {
            return( PackageFileType.form );
        }
    }
}
