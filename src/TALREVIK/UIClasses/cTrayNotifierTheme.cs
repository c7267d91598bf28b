namespace TALREVIK.UIClasses
{
    /// <summary>
    /// The colours of a tray pop-up, as "#RRGGBB" or "#AARRGGBB".
    /// </summary>
    public class cTrayNotifierTheme
    {
        public bool IsDarkTheme { get; set; }
        public string BackColor { get; set; }
        public string TopBackColor { get; set; }
        public string ItemBackColor { get; set; }
        public string TimerCountColor { get; set; }
        public string TextColor { get; set; }
        public string TimeLeftTextColor { get; set; }
        public string CountBackColor { get; set; }
        public string HyperLinkColor { get; set; }
    }
}
