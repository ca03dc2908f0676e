namespace CommonBase
{
    /// <summary>
    /// How a member is calculated for earthquake: by strength alone (DoStrength), or by the
    /// seismic grade of its construction measures, I to V.
    /// </summary>
    public enum ComponentCalSeismic
    {
        DoStrength = 0,
        I = 1,
        II = 2,
        III = 3,
        IV = 4,
        V = 5
    }

    /// <summary>The seismic grade of a region: none given (NoSeismic).</summary>
    public enum RegionSeismic
    {
        NoSeismic = 0
    }
}
