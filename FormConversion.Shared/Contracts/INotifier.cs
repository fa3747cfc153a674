namespace FormConversion.Shared.Contracts
{
    /// <summary>
    /// Delivers one notification to its recipients through the given host.
    /// </summary>
    public interface INotifier
    {
        void Send(string host, string fromAddress, string recipients, string subject, string body);
    }
}
