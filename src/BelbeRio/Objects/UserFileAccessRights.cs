using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using BelbeRio.Base;

namespace BelbeRio.Objects
{
	/// <summary>
	/// The current user's rights on a folder, read from its access rules.
	/// </summary>
	public class UserFileAccessRights
	{
		private readonly string sPath;

		public UserFileAccessRights(string sPath)
		{
			this.sPath = sPath;
		}

		public bool canRead()
		{
			return HasRights(FileSystemRights.Read);
		}

		public bool canWrite()
		{
			return HasRights(FileSystemRights.Write);
		}

		/// <summary>
		/// True when a rule for the user or one of the user's groups allows all of the rights and
		/// no such rule denies any of them.
		/// </summary>
		private bool HasRights(FileSystemRights eRights)
		{
			try
			{
				WindowsIdentity oUser = WindowsIdentity.GetCurrent();
				bool bAllowed = false;
				foreach (FileSystemAccessRule oRule in Directory.GetAccessControl(sPath).GetAccessRules(true, true, typeof(SecurityIdentifier)))
				{
					if (!oRule.IdentityReference.Equals(oUser.User) && !oUser.Groups.Contains(oRule.IdentityReference))
						continue;
					if (oRule.AccessControlType == AccessControlType.Deny && (oRule.FileSystemRights & eRights) != 0)
						return false;
					if (oRule.AccessControlType == AccessControlType.Allow && (oRule.FileSystemRights & eRights) == eRights)
						bAllowed = true;
				}
				return bAllowed;
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("UserFileAccessRights.HasRights", ex);
				return false;
			}
		}
	}
}
