namespace FormConversion.Shared.Contracts
{
    public interface IProfiler
    {
        string WorkingPath { get; set; }
        /// <summary>
        /// Profiles the input package into profiledata and copies its files into outputPackage.
        /// </summary>
        bool Run(IReadOnlyPackage inputPackage, IReadWritePackage outputPackage, IFormFileEntry formEntry, ref IProfileData profiledata);
        void Dispose();
    }
}
