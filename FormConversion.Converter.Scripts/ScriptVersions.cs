/*
 * Enumerations that pick which variant of a script block or check-digit routine applies; in each
 * one, zero is the Default or None case.
 */
namespace FormConversion.Converter.Scripts
{
    public enum Amap6BlockVersions
    {
        Default = 0,
        DigitsMustReturnZero = 1
    }

    /// <summary>
    /// Each member's numeric value equals the number in its name, so (int)Digits_2 is 2.
    /// </summary>
    public enum DefCheckDigitShortVersions
    {
        None = 0,
        Digits_1 = 1,
        Digits_2 = 2,
        Digits_3 = 3
    }

    /// <summary>
    /// The check_digit body variants Check_DefCheckDigit_Long tells apart; each maps to one
    /// StaticCode.CheckDigit_VariantN.
    /// </summary>
    public enum DefCheckDigitLongVersions
    {
        None = 0,
        Version1 = 1,
        Version2 = 2,
        Version3 = 3,
        Version4 = 4,
        Version5 = 5,
        Version6 = 6,
        Version7 = 7,
        Version8 = 8,
        Version9 = 9,
        Version10 = 10,
        Version11 = 11,
        Version12 = 12,
        Version15 = 15,
        Version16 = 16
    }

    public enum DoLoopVersions
    {
        None = 0,
        Version1 = 1,
        Version2 = 2,
        Version3 = 3,
        Version4 = 4
    }

    /// <summary>
    /// An uninitialized field of this type holds 0, which is Default.
    /// </summary>
    public enum NameBlockVersions
    {
        Default = 0,
        Spouse = 1,
        SpouseIfJoint = 2
    };
}
