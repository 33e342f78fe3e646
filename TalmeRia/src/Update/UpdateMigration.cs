/*
 * Moves settings left in older registry locations into the current ones. A private recursive
 * helper copies named values and whole subkeys from one key to another without overwriting values
 * the destination already has. The public method moves the user and pass entries into the
 * application's per-user registry key, and the firstTime value into the common application
 * registry path, each only when the new location lacks it. Access-denied errors during the
 * firstTime step make the application exit and the method return false.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using TalmeRia.Core;
using TalmeRia.Integration;
using TalmeRia.Logs;
using TalmeRia.Settings;
using TalmeRia.Gui;

namespace TalmeRia.Update
{
	class UpdateMigration
	{
		/// <summary>
		/// A name with no value is treated as a subkey: it is recreated under dest and filled
		/// recursively with its values, then its own subkeys. A value is copied only when dest
		/// lacks it and is then deleted from src, with delete failures ignored. Values already
		/// present at dest are never overwritten, and their source copies stay.
		/// </summary>
		private static void MoveRegKeys(RegistryKey src, RegistryKey dest, params string[] valueNames)
		{
			foreach (string valueName in valueNames)
			{
				object value = src.GetValue(valueName);
				if (value == null)
				{
					using (RegistryKey subkeysrc = src.OpenSubKey(valueName))
					{
						if (subkeysrc != null)
						{
							using (RegistryKey subkeydest = dest.CreateSubKey(valueName))
							{
								MoveRegKeys(subkeysrc, subkeydest, subkeysrc.GetValueNames());
								// A subkey name with no value of the same name takes the first
								// branch and recurses one level deeper.
								MoveRegKeys(subkeysrc, subkeydest, subkeysrc.GetSubKeyNames());
							}
						}
					}
				}
				else if (dest.GetValue(valueName) == null)
				{
					if (value != null)
					{
						dest.SetValue(valueName, value);
					}
					try
					{
						src.DeleteValue(valueName);
					}
					catch (Exception)
					{
					}
				}
			}
		}
		public static bool MoveRegKeys()
		{
			string oldUserPassKey = null;

			string originalRegPathOld = "HKEY_CURRENT_USER\\TalmeRia";
			string originalRegPath = "HKEY_CURRENT_USER\\Software\\TalmeRia\\TalmeRia Address Quality Integrator\\1.4";
			string originalRegPathAA = "HKEY_CURRENT_USER\\Software\\TalmeRia\\TalmeRia Address Quality Integrator Designed for QuickBooks\\1.4";

			string oldFirstTimeKey = null;

			// Sentinel default for Registry.GetValue: null means the key is missing and this
			// object means the key exists without the value, so only a real value passes the
			// checks below.
			object valNotExists = "ValNotExists";

			//move user pass
			using (RegistryKey appReg = Application.UserAppDataRegistry)
			{
				// CreateSubKey opens or creates the user subkey. A name value already there marks
				// the migration as done, so the old locations are not searched.
				RegistryKey regMovedKey = appReg.CreateSubKey("user");
				object migrated = regMovedKey.GetValue("name");
				regMovedKey.Close();
				if (migrated == null)
				{
					// Both the flat layout, a user value, and a user subkey holding a name value
					// are recognized. Because originalRegPath is checked second, it wins when both
					// old paths match.
					object val = Registry.GetValue(originalRegPathOld, "user", null) ?? Registry.GetValue(originalRegPathOld + "\\user", "name", null);
					if (val != null)
					{
						oldUserPassKey = originalRegPathOld;
					}
					val = Registry.GetValue(originalRegPath, "user", null) ?? Registry.GetValue(originalRegPath + "\\user", "name", null);
					if (val != null)
					{
						oldUserPassKey = originalRegPath;
					}

					if (oldUserPassKey != null)
					{
						// Strips the hive prefix, e.g. "HKEY_CURRENT_USER\\TalmeRia" becomes
						// "TalmeRia", for OpenSubKey on CurrentUser.
						string oldKey = oldUserPassKey.Substring(oldUserPassKey.IndexOf('\\') + 1);
						using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(oldKey))
						{
							if (regKey != null)
							{
								// Copies the user and pass entries from the old key into the
								// per-user application key.
								MoveRegKeys(regKey, appReg, new string[] { "user", "pass" });
							}
						}
					}
				}
			}

			//move firstime
			try
			{
				// firstTime is migrated only when the common registry path has none. The three old
				// paths are checked in order and the last one that has the value supplies it.
				object commonValue = Registry.GetValue(Monitor.applicationCommonAppDataRegistry, "firstTime", null);
				if (commonValue == null)
				{
					object val = Registry.GetValue(originalRegPathOld, "firstTime", valNotExists);
					if (val != null && val != valNotExists)
					{
						oldFirstTimeKey = originalRegPathOld;
					}
					val = Registry.GetValue(originalRegPath, "firstTime", valNotExists);
					if (val != null && val != valNotExists)
					{
						oldFirstTimeKey = originalRegPath;
					}

					val = Registry.GetValue(originalRegPathAA, "firstTime", valNotExists);
					if (val != null && val != valNotExists)
					{
						oldFirstTimeKey = originalRegPathAA;
					}
					if (oldFirstTimeKey != null)
					{
						string oldKey = oldFirstTimeKey.Substring(oldFirstTimeKey.IndexOf('\\') + 1);

						// The old key is disposed in the finally block even if writing to the
						// common path throws.
						RegistryKey regKey = Registry.CurrentUser.OpenSubKey(oldKey);
						try
						{
							if (regKey != null)
							{
								object firtTime = regKey.GetValue("firstTime");
								Registry.SetValue(Monitor.applicationCommonAppDataRegistry, "firstTime", firtTime);
							}
						}
						finally
						{
							if (regKey != null)
							{
								regKey.Dispose();
							}
						}

					}
				}
			}
			catch (System.UnauthorizedAccessException unauthorized)
			{
				Logger.Log("User does not have access rights to setup DAQI");
				Logger.LogException(unauthorized);
				TalmeRia.Core.Monitor.ShowUnauthorizedMessage();
				Application.Exit();
				return false;
			}
			catch (System.Security.SecurityException unauthorized)
			{
				Logger.Log("User does not have access rights to setup DAQI");
				Logger.LogException(unauthorized);
				TalmeRia.Core.Monitor.ShowUnauthorizedMessage();
				Application.Exit();
				return false;
			}
			return true;
		}
	}
}
