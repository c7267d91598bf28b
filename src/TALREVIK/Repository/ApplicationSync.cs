namespace TALREVIK.Repository
{
    /// <summary>
    /// The accessor of the code's hidden strings: they are not decoded here, so every one is empty.
    /// </summary>
    public static class ApplicationSync
    {
        public static string xs(string sToken)
        {
            return string.Empty;
        }
    }
}
