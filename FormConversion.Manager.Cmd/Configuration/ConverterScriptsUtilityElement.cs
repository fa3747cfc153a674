/*
 * Typed element for the section's converterScriptsUtility entry, adding no members.
 */
using FormConversion.Shared.Configuration;

namespace FormConversion.Manager.Cmd.Configuration
{
    public class ConverterScriptsUtilityElement : ProviderTypeElement
    {
    }
}
