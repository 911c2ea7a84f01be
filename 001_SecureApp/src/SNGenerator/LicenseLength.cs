namespace SNGenerator
{
    /// <summary>
    /// Lengths of the alpha-numeric serial key, each worth its number of characters
    /// </summary>
    public enum LicenseLength
    {
        SN16 = 16,
        SN20 = 20,
        SN24 = 24,
        SN28 = 28,
        SN32 = 32
    }

    /// <summary>
    /// Lengths of the numeric serial key, each worth its number of digits; none is past 15,
    /// since a longer double prints in E-notation
    /// </summary>
    public enum LicenseNumLength
    {
        NUM4 = 4,
        NUM8 = 8,
        NUM12 = 12,
        NUM15 = 15
    }
}
