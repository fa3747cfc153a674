namespace FormConversion.Shared.PackageFile
{
    /// <summary>
    /// The kinds of package the package factory creates.
    /// </summary>
    public enum PackageFileType
    {
        form,
        zipxml,
        dbxml,
        hps
    }
}
