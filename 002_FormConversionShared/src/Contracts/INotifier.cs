namespace FormConversion.Shared.Contracts
{
    /// <summary>
    /// Delivers one notification to its recipients.
    /// </summary>
    public interface INotifier
    {
        void Send(string recipients, string subject, string body);
    }
}
