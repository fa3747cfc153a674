/*
 * Typed element for the section's validatorUtility entry, adding no members.
 */
using FormConversion.Shared.Configuration;

namespace FormConversion.Manager.Cmd.Configuration
{
    public class ValidatorUtilityElement : ProviderTypeElement
    {
    }
}
