namespace BelbeRio.Base.StartupManager
{
	/// <summary>
	/// One autostart entry: a registry run value, a startup-folder shortcut or a scheduled task.
	/// </summary>
	public class cStartupItem
	{
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public string Path { get; set; }
		public string DirPath { get; set; }
		public string FileName { get; set; }
		public string Args { get; set; }
		public string User { get; set; }
		public string Location { get; set; }
		public string ValueName { get; set; }
		public eStartupType StartupType { get; set; }
		public eScanStatus ScanStatus { get; set; }
		public bool ItemEnabled { get; set; }
		public string Company { get; set; }
		public string Desc { get; set; }
		public string IconBase64 { get; set; }
		public string DisplayIconPath { get; set; }
		public bool isDupilcate { get; set; }
	}
}
