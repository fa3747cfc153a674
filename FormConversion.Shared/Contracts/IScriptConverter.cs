namespace FormConversion.Shared.Contracts
{
    /// <summary>
    /// Converts the Ruby calculations of one form entry into TypeScript and compiles them, writing
    /// the results into the script package.
    /// </summary>
    public interface IScriptConverter
    {
        string WorkingPath { get; set; }
        string ConverterResources { get; set; }
        bool Run(IReadWritePackage outPackage, IFormFileEntry formEntry, ref IProfileData theProfileData);
        void Dispose();
    }
}
