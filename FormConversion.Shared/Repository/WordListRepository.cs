/*
 * Exposes SfRepository through the word-list contract by forwarding configuration, logger and
 * notifier; the base class supplies every interface member.
 */
using FormConversion.Shared.Contracts;

namespace FormConversion.Shared.Repository
{
    public class WordListRepository : SfRepository, IWordListRepository
    {
        public WordListRepository(IRepositoryConfiguration configuration, ILoggerUtility logger, INotificationUtility notifier)
            : base( configuration, logger, notifier ) { }
    }
}
