namespace BelbeRio.Base.SecScanner
{
    public class cFileWithPeExt
    {
        public string sFilePath { get; set; }
        /// <summary>
        /// Defaults to true, so an instance built without setting it counts as PE.
        /// </summary>
        public bool bIsPEPattern { get; set; } = true;
    }
}
