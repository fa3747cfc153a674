/*
 * Typed element for the section's profilerUtility entry, adding no members.
 */
using FormConversion.Shared.Configuration;

namespace FormConversion.Manager.Cmd.Configuration
{
    public class ProfilerUtilityElement : ProviderTypeElement
    {
    }
}
