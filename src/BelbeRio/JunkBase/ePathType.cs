namespace BelbeRio.JunkBase
{
    /// <summary>
    /// FileStartsWith is distinct from File.
    /// </summary>
    public enum ePathType
    {
        ShellFolder,
        File,
        FileStartsWith,
        Folder,
        Registry,
        Sqlite
    }
}
