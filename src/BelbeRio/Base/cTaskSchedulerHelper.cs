using System;
using Microsoft.Win32.TaskScheduler;

namespace BelbeRio.Base
{
	/// <summary>
	/// Adds and deletes tasks in the root folder of the Windows Task Scheduler
	/// (GlobalObjects.oTaskScheduler).
	/// </summary>
	public class cTaskSchedulerHelper
	{
		public bool DeleteSchedule(string sScheduleName, bool bErrorIfMissing)
		{
			try
			{
				using (TaskService oService = new TaskService())
				{
					oService.RootFolder.DeleteTask(sScheduleName, bErrorIfMissing);
				}
				return true;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cTaskSchedulerHelper.DeleteSchedule", ex);
				return false;
			}
		}

		/// <summary>
		/// Registers the task, replacing one of the same name; bRunHighest runs it with the
		/// highest privileges.
		/// </summary>
		public bool SetSchedule(cTaskScheduleSettngs oSettings, bool bRunHighest)
		{
			try
			{
				using (TaskService oService = new TaskService())
				{
					TaskDefinition oDefinition = oService.NewTask();
					oDefinition.Triggers.Add(Trigger.CreateTrigger(oSettings.oScheduleType));
					oDefinition.Actions.Add(new ExecAction(oSettings.FileName, oSettings.Args));
					if (bRunHighest)
						oDefinition.Principal.RunLevel = TaskRunLevel.Highest;
					oService.RootFolder.RegisterTaskDefinition(oSettings.ScheduleName, oDefinition);
				}
				return true;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("cTaskSchedulerHelper.SetSchedule", ex);
				return false;
			}
		}
	}
}
