namespace BelbeRio.Base.SecScanner
{
    public class cFileWithPeExt
    {
        public string sFilePath { get; set; }
        /// <summary>
        /// Defaults to true, so an instance built without setting it counts as PE.
        /// </summary>
        public bool bIsPEPattern { get; set; } = true;

        public cFileWithPeExt()
        {
        }

        /// <summary>
        /// The file, picked by the extension pattern sPeExt ("*": any file); it counts as PE.
        /// </summary>
        public cFileWithPeExt(string sFilePath, string sPeExt)
        {
            this.sFilePath = sFilePath;
        }
    }
}
