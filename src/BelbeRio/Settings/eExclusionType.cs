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
        // The key holds the entry's key anywhere in its path, so the entry's key and the whole tree
        // below it are covered.
        KeyTreeAfter = 9,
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
