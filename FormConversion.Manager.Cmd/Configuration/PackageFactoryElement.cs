/*
 * Typed element for the section's packageFactory entry, adding no members.
 */
using FormConversion.Shared.Configuration;

namespace FormConversion.Manager.Cmd.Configuration
{
    public class PackageFactoryElement : ProviderTypeElement
    {
    }
}
