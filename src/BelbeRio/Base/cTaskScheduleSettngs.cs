using Microsoft.Win32.TaskScheduler;

namespace BelbeRio.Base
{
	/// <summary>
	/// What GlobalObjects.oTaskScheduler.SetSchedule registers: a task that runs a program with
	/// arguments on one trigger.
	/// </summary>
	public class cTaskScheduleSettngs
	{
		public string ScheduleName { get; set; }
		public string FileName { get; set; }
		public string Args { get; set; }
		public TaskTriggerType oScheduleType { get; set; }
	}
}
