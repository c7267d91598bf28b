namespace BelbeRio.Settings
{
    /// <summary>
    /// Numbered from 1, so 0 matches no exclusion kind.
    /// </summary>
    public enum eExclusionType
    {
        KeyExact = 1,
        KeyContains = 2,
        ValueNameExact = 3,
        ValueNameContains = 4,
        ValueDataExact = 5,
        ValueDataContains = 6,
        OnlyValueDataExtact = 7,
        OnlyValueDataContains = 8,
    }

    /// <summary>
    /// ItemAdded is 0 and so the default status.
    /// </summary>
    public enum ExlusionStatus
    {
        ItemAdded,
        ItemAlreadyExists,
        Error
    }
}
