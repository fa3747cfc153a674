/*
 * Gives a repository its connection string and database timeout, read-only.
 */
namespace FormConversion.Shared.Contracts
{
    public interface IRepositoryConfiguration
    {
        string ConnectionString { get; }
        int DatabaseTimeout { get; }
    }
}
