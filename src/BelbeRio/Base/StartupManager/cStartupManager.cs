/*
 * Builds the list of programs that start with Windows and removes or adds such entries.
 * Get_StartManagerDetails runs a scan in a fixed order: registry Run-type keys, the per-user and
 * common Startup folders, and then Task Scheduler tasks. Every source feeds AddFoundItem, which
 * probes the target file, builds a cStartupItem, appends it to the shared list and raises
 * ItemFound. The scan ends by building a second list with one entry per name. The removal methods
 * rely on the Location, ValueName and Name that each source stored, so a maintainer must keep the
 * format each scanner writes in step with what the matching remover parses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using BelbeRio.Settings;
using BelbeRio.Utility;

namespace BelbeRio.Base.StartupManager
{
    /// <summary>
    /// Holds the state of a single scan. A new scan clears both item lists, so one instance should
    /// not serve overlapping scans.
    /// </summary>
    public class cStartupManager
    {
        /// <summary>
        /// Signature of the ItemFound event, which receives each item right after it has been added
        /// to the list.
        /// </summary>
        public delegate void delItemFound(cStartupItem oStartupItem);

        int i;
        /// <summary>
        /// Raised synchronously from AddFoundItem, so subscribers see items in scan order while the
        /// scan is still running.
        /// </summary>
        public event delItemFound ItemFound;
        private static string dat = "";
        /// <summary>
        /// Stays false unless Get_StartManagerDetails sets it. While false, AddFoundItem drops
        /// entries named like the application's own schedules.
        /// </summary>
        private bool IsShowItself;

        /// <summary>
        /// Every accepted item of the current scan, in discovery order and including repeated
        /// names. The remove-by-name path searches this list.
        /// </summary>
        private List<cStartupItem> listStartupItems;

        /// <summary>
        /// Rebuilt at the end of each scan, keeping the first item for each exact Name.
        /// </summary>
        public List<cStartupItem> listStartupItemsWithoutDups;

        /// <summary>
        /// When false, AddFoundItem skips icon extraction, and IconBase64 and DisplayIconPath end
        /// up empty.
        /// </summary>
        private bool bIsGetItemIcon = true;

        public cStartupManager(bool bIsGetItemIcon = true)
		{
            this.bIsGetItemIcon = bIsGetItemIcon;
        }

        /// <summary>
        /// Normalises one discovered entry and records it. The file is looked up as given, and if
        /// it is not found, again after expanding environment variables. Network paths are never
        /// opened. Any exception is logged, and then the item is neither added nor announced.
        /// </summary>
        public void AddFoundItem(string nam, string strFile, string strArgs, string user, eStartupType oType, string sLocation, string sValueName = "", bool enabledState = true)
        {
            try
            {
                // Lazily creates the list so that callers outside a full scan can still add items.
                if (listStartupItems == null)
                    listStartupItems = new List<cStartupItem>();

                strFile = cPathValidation.CleanPath(strFile);
                var Company = "";
                var Desc = "";

                string sFileName = Path.GetFileName(strFile);
                string sDirPath = Path.GetDirectoryName(strFile);
                string strIconPath = null;

                // Compares case-insensitively against both of the application's own schedule
                // names, so the application's own entries stay hidden unless a scan asked to show
                // them.
                if (IsShowItself == false)
                {
                    if (nam.ToLower() == GlobalObjects.GetScheduleName().ToLower())
                        return;

                    if (nam.ToLower() == GlobalObjects.GetLogonScheduleName().ToLower())
                        return;
                }

                var ScanStatus = eScanStatus.None;
                // The first probe uses the cleaned path as it is. A local file that exists yields
                // company, description, an optional icon and Clean status.
                if (!NativeWin32Calls.PathIsNetworkPath(strFile) && System.IO.File.Exists(strFile))
                {
                    FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(strFile);
                    Company = myFileVersionInfo.CompanyName;
                    Desc = myFileVersionInfo.FileDescription;
                    if (bIsGetItemIcon)
                        strIconPath = cIconExtractor.GetBase64StringforIcon(strFile);
                    ScanStatus = eScanStatus.Clean;
                }
                else
                {
                    // Second probe after expansion, for values such as a path built on
                    // %ProgramFiles%. The expanded form replaces strFile, so it is also what gets
                    // stored.
                    strFile = System.Environment.ExpandEnvironmentVariables(strFile);
                    if (!NativeWin32Calls.PathIsNetworkPath(strFile) && System.IO.File.Exists(strFile))
                    {
                        FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(strFile);
                        Company = myFileVersionInfo.CompanyName;
                        Desc = myFileVersionInfo.FileDescription;
                        if (bIsGetItemIcon)
                            strIconPath = cIconExtractor.GetBase64StringforIcon(strFile);
                        ScanStatus = eScanStatus.Clean;
                    }
                    else
                    {
                        // The file is missing, or it sits on a network path, so no version data or
                        // icon is read.
                        ScanStatus = eScanStatus.NotScanned;
                    }
                }

                // Only items added earlier are counted, and the match is case-sensitive. The first
                // "Foo" gets false, and a later "Foo" from another source gets true.
                bool isDup = listStartupItems.Count(x => x.Name == nam) > 0 ? true : false;

                var processedName = nam;
                // Long names are cut for display. A 40-character name becomes its first 35
                // characters plus "...", which is 38 characters.
                if (nam.Length > 35)
                    processedName = nam.Substring(0, 35) + "...";

                cStartupItem startItem = new cStartupItem();
                startItem.Name = nam;
                startItem.DisplayName = processedName;
                // The path is stored in lower case. Deleting the target file later uses this
                // lower-cased form.
                startItem.Path = strFile.ToLower();
                startItem.Location = sLocation;
                startItem.User = user;
                startItem.StartupType = oType;
                startItem.Args = strArgs;
                startItem.ItemEnabled = enabledState;
                startItem.Company = Company;
                startItem.Desc = Desc;
                startItem.ScanStatus = ScanStatus;
                startItem.IconBase64 = strIconPath;
                startItem.ValueName = sValueName;
                startItem.isDupilcate = isDup;
                startItem.DirPath = sDirPath;
                startItem.FileName = sFileName;
                // Strips the data-URI prefix and turns backslashes into forward slashes. With no
                // icon, the result is an empty string.
                startItem.DisplayIconPath = strIconPath != null ? strIconPath.Replace("data:image/gif;base64,", "").Replace('\\', '/') : "";
                // Makes IconBase64 non-null. A null icon becomes "", and any other value is kept
                // as it is.
                if (String.IsNullOrEmpty(startItem.IconBase64))
                    startItem.IconBase64 = "";
                else
                    startItem.IconBase64 = startItem.IconBase64;

                listStartupItems.Add(startItem);

                if (ItemFound != null)
                {
                    ItemFound(startItem);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupManager Address:161", ex);
            }
        }

        /// <summary>
        /// The order of the key groups decides which entry the isDup flag and the no-duplicates
        /// list treat as first when names repeat.
        /// </summary>
        private void GetStatupItemsFromReg32_64()
        {
            try
            {
                foreach (string strSubKey in cStartupLocation.sHKLMWOW3264)
                {
                    GetStatupItemFromDefaultView(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, strSubKey);
                }

                foreach (string strSubKey in cStartupLocation.sHKCU)
                {
                    GetStatupItemFromDefaultView(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, strSubKey);
                }

                // On a 64-bit platform each key in this group is read twice: first through the
                // explicit 32-bit view, then through the default view, so redirected and native
                // entries are both collected.
                foreach (string strSubKey in cStartupLocation.sHKLM)
                {
                    if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.X64)
                    {
                        GetStatupItemFromSpecifiedView(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, strSubKey, RegOperations.eRegWow64Options.KEY_WOW64_32KEY);
                    }

                    GetStatupItemFromDefaultView(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, strSubKey);
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupManager Address:497", ex);
            }
        }

        /// <summary>
        /// Reads one key through an explicit registry view. Only HKEY_LOCAL_MACHINE is handled;
        /// other hives and empty subkeys produce nothing. KEY_WOW64_32KEY selects the X86 view, and
        /// any other option selects X64.
        /// </summary>
        private void GetStatupItemFromSpecifiedView(cRegMainLight.ROOT_KEY RegistryHive, string strSubKey, RegOperations.eRegWow64Options oView)
        {
            RegistryKey oKey = null;
            string strName = String.Empty;
            try
            {
                if ((!string.IsNullOrEmpty(strSubKey)) && RegistryHive == cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE)
                {
                    try
                    {
                        var SourceView = (oView == RegOperations.eRegWow64Options.KEY_WOW64_32KEY) ? RegistryExtensions.RegistryHiveType.X86 : RegistryExtensions.RegistryHiveType.X64;
                        var localKey = RegistryExtensions.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, SourceView);
                        oKey = localKey.OpenSubKey(strSubKey, false);
                        if (oKey != null)
                        {
                            foreach (string strValueName in oKey.GetValueNames())
                            {
                                // Missing or empty values convert to an empty string and are
                                // skipped, so only non-empty command lines become items.
                                string strValueData = Convert.ToString(oKey.GetValue(strValueName, string.Empty));
                                if (!string.IsNullOrEmpty(strValueData))
                                {
                                    string sCleanPath = "";
                                    string sCloneArgs = "";
                                    this.CleanPath(strValueData, out sCleanPath, out sCloneArgs);
                                    // Location is written as the hive enum name, a backslash and
                                    // the subkey, for example "HKEY_LOCAL_MACHINE\<subkey>".
                                    // RemoveRegistryStartupItem splits it at the first backslash.
                                    // The current user name is recorded even though the key is
                                    // machine-wide.
                                    AddFoundItem($"{strValueName}", sCleanPath, sCloneArgs, Environment.UserName, eStartupType.Registry32View, $"{(RegistryHive).ToString()}\\{strSubKey}", strValueName);
                                }
                                strValueData = null;
                            }
                            oKey.Close();
                            oKey = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("cStartupManager Address:1188", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupManager.cs", ex);
            }

        }

        /// <summary>
        /// Reads one key through the process's default registry view. Only HKEY_LOCAL_MACHINE and
        /// HKEY_CURRENT_USER are opened; any other hive leaves oKey null and adds nothing.
        /// </summary>
        private void GetStatupItemFromDefaultView(cRegMainLight.ROOT_KEY RegistryHive, string strSubKey)
        {
            RegistryKey oKey = null;
            string strName = String.Empty;
            try
            {
                if ((!string.IsNullOrEmpty(strSubKey)))
                {
                    if (RegistryHive == cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE)
                    {
                        oKey = Registry.LocalMachine.OpenSubKey(strSubKey, RegistryKeyPermissionCheck.Default);
                    }
                    else if (RegistryHive == cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER)
                    {
                        oKey = Registry.CurrentUser.OpenSubKey(strSubKey, RegistryKeyPermissionCheck.Default);
                    }

                    if (oKey != null)
                    {
                        if (oKey.ValueCount > 0)
                        {
                            foreach (string strValueName in oKey.GetValueNames())
                            {
                                string strValueData = Convert.ToString(oKey.GetValue(strValueName, string.Empty));

                                if (!string.IsNullOrEmpty(strValueData))
                                {
                                    string sCleanPath = "";
                                    string sCloneArgs = "";
                                    this.CleanPath(strValueData, out sCleanPath, out sCloneArgs);
                                    // Here Location is oKey.Name, the full key name starting with
                                    // the hive name. That gives it the same root-backslash-path
                                    // form that the remover expects.
                                    AddFoundItem(strValueName, sCleanPath, sCloneArgs, Environment.UserName, eStartupType.RegistryDefault_64_32_view, oKey.Name, strValueName);
                                }
                                strValueData = null;
                            }
                        }
                        oKey.Close();
                        oKey = null;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupManager Address:833", ex);
            }

        }

        /// <summary>
        /// Splits a command line into the executable and its arguments. If the whole string names
        /// an existing file, it becomes the path with no arguments. Otherwise the two extraction
        /// helpers are tried in turn. If both fail, the whole string is used as the path. On an
        /// exception, both outputs are empty.
        /// </summary>
        public void CleanPath(string strValueData, out string sCleanPath, out string sArgs)
        {
            try
            {
                sCleanPath = sArgs = string.Empty;
                if (Utils.FileExists(strValueData))
                {
                    sCleanPath = strValueData;
                }
                else if ((!Utils.ExtractArguments(strValueData, out sCleanPath, out sArgs)) && (!Utils.ExtractArguments2(strValueData, out sCleanPath, out sArgs)))
                {
                    sCleanPath = strValueData;
                }
            }
            catch (Exception ex)
            {
                sCleanPath = sArgs = string.Empty;
                GlobalObjects.AppLogger.LogException("cStartupManager Address:359", ex);
            }
        }

        /// <summary>
        /// Deletes the files directly inside the folder, without recursing. It returns true once
        /// the listing completed, even if single files could not be deleted. It returns false if
        /// the folder cannot be listed.
        /// </summary>
        public bool DeleteFilesFromFolder(string sFolderPath)
        {
            bool bIsReturn = false;
            try
            {
                foreach (var t in Directory.GetFiles(sFolderPath))
                {
                    try
                    {
                        if (cFileSystemHelper.FileExists(t))
                        {
                            // KillProcess is called with the file's path before each delete is
                            // attempted.
                            GlobalObjects.oHelper.KillProcess(t);
                            try
                            {
                                File.Delete(t);
                            }
                            catch (UnauthorizedAccessException)
                            {
                                // An access-denied delete is retried once after resetting the
                                // attributes, which clears a read-only flag.
                                File.SetAttributes(t, FileAttributes.Normal);
                                File.Delete(t);
                            }
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {

                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("cStartupManager Address:3394", ex);
                    }
                }
                bIsReturn = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupManager Address:518", ex);
            }
            return bIsReturn;
        }
        public void Get_StartManagerDetailsForMonitor()
        {

        }
        /// <summary>
        /// Runs a full scan. The order matters: the display-filter flag and the emptied lists must
        /// be in place before any source calls AddFoundItem, and deduplication must come last.
        /// </summary>
        public void Get_StartManagerDetails(bool bIsDeleteIcons = true, bool ShowItslef = false)
        {
            try
            {
                this.IsShowItself = ShowItslef;
                // Optionally empties the folder named by GetIconSavePath before the scan starts.
                if (bIsDeleteIcons)
                    DeleteFilesFromFolder(GlobalObjects.GetIconSavePath());

                // Clearing rather than replacing keeps the same list instance for anyone holding a
                // reference, and makes isDup compare only within this run.
                if (listStartupItems == null)
                    listStartupItems = new List<cStartupItem>();
                else
                    listStartupItems.Clear();

                if (listStartupItemsWithoutDups == null)
                    listStartupItemsWithoutDups = new List<cStartupItem>();
                else
                    listStartupItemsWithoutDups.Clear();

                GetStatupItemsFromReg32_64();

                // Each Startup folder has its own try, so a failure in the per-user folder does
                // not skip the common folder.
                try
                {
                    AddStartupFolder(Utils.GetSpecialFolderPath((int)cEnumsAll.CSIDL.CSIDL_STARTUP));
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("cStartupManager Address:886", ex);
                }

                try
                {
                    AddStartupFolder(Utils.GetSpecialFolderPath((int)cEnumsAll.CSIDL.CSIDL_COMMON_STARTUP));
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("cStartupManager Address:899", ex);
                }

                getOtherTask();
                // Keeps the first item for each exact, case-sensitive Name. Registry entries
                // therefore win over folder and task entries of the same name.
                listStartupItemsWithoutDups = listStartupItems.DistinctBy(x => x.Name).ToList();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupManager Address:911", ex);
            }
        }

        /// <summary>
        /// Only shortcuts that resolve are added. The extension check is case-sensitive, so a file
        /// ending in ".LNK" is skipped. The item's Name is the shortcut's file name including
        /// ".lnk", and its Location is the folder, which together rebuild the shortcut path on
        /// removal.
        /// </summary>
        private void AddStartupFolder(string strFolder)
        {
            try
            {
                if (String.IsNullOrEmpty(strFolder) || (!Directory.Exists(strFolder)))
                    return;

                foreach (var t in Directory.GetFiles(strFolder))
                {
                    string sFileName = Path.GetFileName(t);
                    string sFullPath, sFileArgs;
                    if ((Path.GetExtension(t) == ".lnk") && (Utils.ResolveShortcut(t, out sFullPath, out sFileArgs)))
                    {
                        AddFoundItem(sFileName, sFullPath, sFileArgs, Environment.UserName, eStartupType.StartupFolder, strFolder, "", true);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupManager Address:935", ex);
            }
        }

        /// <summary>
        /// Collects scheduled tasks and logs any exception here, so the scan always goes on to
        /// deduplication.
        /// </summary>
        public void getOtherTask()
        {
            try
            {
                GetStartupItemsFromTaskSchedule();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupManager Address:947", ex);
            }
        }

        /// <summary>
        /// Removes rows whose values are all equal. CopyToDataTable throws when no rows are left,
        /// so an empty table cannot pass through.
        /// </summary>
        private DataTable RemoveDuplicatesRecords(DataTable dt)
        {
            return dt.AsEnumerable().Distinct(DataRowComparer.Default).CopyToDataTable();
        }

        /// <summary>
        /// Translates the built-in Users group SID into its local account name, which differs with
        /// the system language. It returns an empty string if the lookup fails.
        /// </summary>
        public string GetUserGroups()
        {
            try
            {
                var groupName = new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.BuiltinUsersSid, null);
                var name = groupName.Translate(typeof(System.Security.Principal.NTAccount));
                return name.Value;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupManager Address:1006", ex);
            }
            finally
            {

            }
            return "";
        }

        /// <summary>
        /// Walks the root task folder, its subfolders and their subfolders. Folders nested deeper
        /// than that are not visited. It returns false if anything in the walk throws.
        /// </summary>
        private bool GetStartupItemsFromTaskSchedule()
        {
            bool bReturn = true;
            try
            {
                Action<TaskFolder> AddFolderTasks = (oTaskFolder) =>
                {
                    TaskCollection tasks = oTaskFolder.Tasks;
                    if (tasks != null)
                    {
                        foreach (var oTask in tasks)
                        {
                            // A task is added at most once. It is added only if it has at least
                            // one trigger and its first action runs a program; tasks without
                            // triggers are never listed.
                            foreach (var trigger in oTask.Definition.Triggers)
                            {
                                if ((oTask.Definition.Actions.Count > 0) && (oTask.Definition.Actions[0].ActionType == TaskActionType.Execute))
                                {
                                    AddTaskDetailsStartupItem(oTask);
                                    break;
                                }
                            }
                        }
                    }
                    tasks.Dispose();
                    tasks = null;
                };

                // The using block disposes of the connection to the Task Scheduler service after
                // the walk.
                using (TaskService tasksrv = new TaskService())
                {
                    AddFolderTasks(tasksrv.RootFolder);
                    foreach (TaskFolder sub in tasksrv.RootFolder.SubFolders)
                    {
                        AddFolderTasks(sub);
                        if (sub.SubFolders.Count > 0)
                        {
                            foreach (var item in sub.SubFolders)
                            {
                                AddFolderTasks(item);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                bReturn = false;
                GlobalObjects.AppLogger.LogException("cStartupManager Address:804", ex);
            }
            return bReturn;
        }

        /// <summary>
        /// Expects a task whose first action was already confirmed as an execute action, because
        /// the cast would throw otherwise. Disabled tasks return early, so only enabled tasks are
        /// recorded.
        /// </summary>
        public void AddTaskDetailsStartupItem(Task oTask)
        {
            try
            {
                var strTaskXML = oTask.Path;
                var oFirstAction = (ExecAction)oTask.Definition.Actions[0];
                if (oTask.State == TaskState.Disabled) return;

                // Args carries the full command line: the expanded program path, a space and the
                // arguments. The unexpanded path goes in as the file, and AddFoundItem expands it
                // if needed.
                string strCommand1 = (System.Environment.ExpandEnvironmentVariables(oFirstAction.Path) + " " + oFirstAction.Arguments);
                // Location is the enum name "TaskSchedule", and the user is empty. Removal finds
                // the task by Name alone.
                AddFoundItem(oTask.Name.ToString(), oFirstAction.Path, strCommand1, "", eStartupType.TaskSchedule, eStartupType.TaskSchedule.ToString(), "",
                    (oTask.State != TaskState.Disabled) ? true : false);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupManager Address:1093", ex);
            }
        }

        /// <summary>
        /// With checkDuplicates set, every scanned item whose name matches, ignoring case, is
        /// removed, each by the removal method of its own startup type. In that branch the return
        /// value is true once a match was found.
        /// </summary>
        public bool RemoveStartupItem(cStartupItem oItem, bool checkDuplicates = true, bool IsDeletFileAlso = true)
        {
            bool RemovedStatus = false;
            try
            {
                if (checkDuplicates)
                {
                    // All is used only for its loop: the lambda always returns true, so every
                    // match is processed. If no scan has run, the list is null and the call fails
                    // into the catch, which returns false.
                    listStartupItems.Where(x => x.Name.ToLower() == oItem.Name.ToLower()).All(x =>
                    {
                        switch (x.StartupType)
                        {
                            case eStartupType.TaskSchedule:
                                GlobalObjects.oTaskScheduler.DeleteSchedule(x.Name, false);
                                break;

                            case eStartupType.RegistryDefault_64_32_view:
                            case eStartupType.Registry32View:
                                RemoveRegistryStartupItem(x);
                                break;

                            case eStartupType.StartupFolder:
                                RemoveStartupFolderItem(x);
                                break;
                        }
                        if (IsDeletFileAlso)
                            cFileSystemHelper.DeleteFileWithReboot(x.Path);
                        RemovedStatus = true;
                        return true;
                    });
                }
                else
                {
                    // Without duplicate checking, only the given item is removed. It returns true
                    // even if the type-specific removal found nothing.
                    switch (oItem.StartupType)
                    {
                        case eStartupType.TaskSchedule:
                            GlobalObjects.oTaskScheduler.DeleteSchedule(oItem.Name, false);
                            break;

                        case eStartupType.RegistryDefault_64_32_view:
                        case eStartupType.Registry32View:
                            RemoveRegistryStartupItem(oItem);
                            break;

                        case eStartupType.StartupFolder:
                            RemoveStartupFolderItem(oItem);
                            break;
                    }
                    if (IsDeletFileAlso)
                        cFileSystemHelper.DeleteFileWithReboot(oItem.Path);
                    return true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupManager Address:1159", ex);
            }

            return RemovedStatus;
        }

        /// <summary>
        /// Deletes the shortcut at Location combined with Name. It returns true only if the file
        /// existed and was deleted. The target program is handled separately by the caller.
        /// </summary>
        private bool RemoveStartupFolderItem(cStartupItem oItem)
        {
            bool bIsReturn = false;
            try
            {
                string strFullPath = Path.Combine(oItem.Location, oItem.Name);
                if (File.Exists(strFullPath))
                {
                    File.Delete(strFullPath);
                    bIsReturn = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupManager Address:1178", ex);
            }
            return bIsReturn;
        }

        /// <summary>
        /// Location is split at the first backslash into a root name and a subkey path; for
        /// example, "HKEY_CURRENT_USER\Software\X" gives "HKEY_CURRENT_USER" and "Software\X". A
        /// Location with no backslash makes Remove throw, which is logged and returns false.
        /// </summary>
        private bool RemoveRegistryStartupItem(cStartupItem oItem)
        {
            bool bIsReturn = false;
            RegistryKey regKey = null;
            int iIndex = 0;
            RegistryKey SourceRootKey = null;
            string SourceKeyPath = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(oItem.Location))
                {
                    iIndex = oItem.Location.IndexOf("\\");
                    string SourceRootPath = oItem.Location.Remove(iIndex);
                    SourceKeyPath = oItem.Location.Substring(iIndex + 1);

                    SourceRootKey = GlobalObjects.oHelper.GetRootKeyFromString(SourceRootPath);
                    // Entries found through the 32-bit view are reopened through that view, so the
                    // delete reaches the same redirected key. Other registry entries use the
                    // default view.
                    if (oItem.StartupType == eStartupType.Registry32View)
                    {
                        var localKey = RegistryExtensions.OpenBaseKey(GlobalObjects.oHelper.GetRootHiveFromString(SourceRootPath), RegistryExtensions.RegistryHiveType.X86);
                        regKey = localKey.OpenSubKey(SourceKeyPath, true);
                    }
                    else
                    {
                        regKey = SourceRootKey.OpenSubKey(SourceKeyPath, true);
                    }

                    if (regKey != null)
                    {
                        // Deletes the value by the name stored at scan time. DeleteValue throws if
                        // the value is already gone, so that case ends as false in the catch.
                        regKey.DeleteValue(oItem.ValueName);

                        bIsReturn = true;

                        regKey.Close();
                        regKey = null;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupManager Address:1223", ex);
            }


            return bIsReturn;
        }

        /// <summary>
        /// Removes a single entry by its type and always passes the target file to
        /// DeleteFileWithReboot. It returns false only for a null item or an exception.
        /// </summary>
        public bool CleanStartupItem(cStartupItem oItem)
        {
            bool bIsReturn = false;
            try
            {
                if (oItem != null)
                {
                    switch (oItem.StartupType)
                    {
                        case eStartupType.TaskSchedule:
                            GlobalObjects.oTaskScheduler.DeleteSchedule(oItem.Name, false);
                            break;

                        case eStartupType.RegistryDefault_64_32_view:
                        case eStartupType.Registry32View:
                            RemoveRegistryStartupItem(oItem);
                            break;

                        case eStartupType.StartupFolder:
                            RemoveStartupFolderItem(oItem);
                            break;
                    }
                    cFileSystemHelper.DeleteFileWithReboot(oItem.Path);
                    bIsReturn = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupManager Address:1294", ex);
            }
            return bIsReturn;
        }

        /// <summary>
        /// Every new entry is registered as a logon-triggered scheduled task, whatever StartupType
        /// the item carries. The item's Name becomes the schedule name, so later removal by name
        /// finds it as a TaskSchedule entry.
        /// </summary>
        public void AddNewStartupItem(cStartupItem oItemToAdd)
        {
            try
            {
                cTaskScheduleSettngs oTaskSettings = new cTaskScheduleSettngs();
                oTaskSettings.FileName = oItemToAdd.Path;
                oTaskSettings.ScheduleName = oItemToAdd.Name;
                oTaskSettings.oScheduleType = TaskTriggerType.Logon;
                oTaskSettings.Args = oItemToAdd.Args;

                GlobalObjects.oTaskScheduler.SetSchedule(oTaskSettings, false);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupManager Address:1325", ex);
            }
        }
    }
}
