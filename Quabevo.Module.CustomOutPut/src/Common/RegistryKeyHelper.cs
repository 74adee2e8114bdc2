/*
 * Saves up to ten recent and pinned file and folder paths as numbered string values under one
 * per-user registry key, and reads them back into observable collections. Each write fills slots
 * from 0 upward and deletes the unused higher slots. The read loops stop at the first missing
 * slot, so they load exactly the saved list.
 */
using Microsoft.Win32;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;

namespace Quabevo.Module.CustomOutPut.Common
{
	internal static class RegistryKeyHelper
	{
		/// <summary>
		/// Values are named prefix plus slot index, e.g. "file0".."file9" or
		/// "pinnedfile0".."pinnedfile9". Entries after the tenth are not saved.
		/// </summary>
		public static void WriteRecentFileToRegistry(ObservableCollection<RecentFileInfo> filesNames, bool isPinned)
		{
			RegistryKey key = GetDesignerKey();

			string prefix = "file";
			if (isPinned)
			{
				prefix = "pinnedfile"; 
			}

			for (int i = 0; i < filesNames.Count; i++)
			{
				if (i == 10)
				{
					break;
				}
				key.SetValue(prefix + i.ToString(), filesNames[i].FilePath);
			}
			for (int i = filesNames.Count; i < 10; i++)
			{
				// Writing a placeholder first makes sure the value exists, because
				// RegistryKey.DeleteValue(string) throws when the named value is absent.
				key.SetValue(prefix + i.ToString(), "Empty");
				key.DeleteValue(prefix + i.ToString());
			}
			key.Close();
		}
        /// <summary>
        /// Appends to the collection rather than replacing it, so callers clear it first if they
        /// want a fresh list. Each stored path is split into file name and containing folder.
        /// </summary>
        public static void ReadRecentFileFromRegistry(ObservableCollection<RecentFileInfo> filesNames, bool isPinned)
		{
			RegistryKey key = GetDesignerKey();
			
			string prefix = "file";
			if (isPinned)
			{
				prefix = "pinnedfile";
			}
			
			for (int i = 0; i < 10; i++)
			{
				string name = prefix + i.ToString();
				object value = key.GetValue(name);
				if (value != null)
				{
					string filePath = value.ToString();
					FileInfo file = new FileInfo(filePath);
					filesNames.Add(new RecentFileInfo(file.Name, filePath, file.Directory.FullName));

				}
				else
				{
					// A gap ends the list: with file0 and file1 set and file2 missing, only two
					// entries are loaded even if file3 exists.
					break;
				}
			}
			key.Close();
		}

		public static void WriteRecentPlaceToRegistry(ObservableCollection<RecentPlaceInfo> placesNames, bool isPinned)
		{
			RegistryKey key = GetDesignerKey();

			string prefix = "place";
			if (isPinned)
			{
				prefix = "pinnedplace";
			}

			for (int i = 0; i < placesNames.Count; i++)
			{
				if (i == 10)
				{
					break;
				}
                key.SetValue(prefix + i.ToString(), placesNames[i].DirectoryPath);
			}
            for (int i = placesNames.Count; i < 10; i++)
			{
				key.SetValue(prefix + i.ToString(), "Empty");
				key.DeleteValue(prefix + i.ToString());
			}
			key.Close();
		}
        /// <summary>
        /// Uses the same slot scheme as the file reader, with the "place" prefixes, adding each
        /// folder's name and full path.
        /// </summary>
        public static void ReadRecentPlaceFromRegistry(ObservableCollection<RecentPlaceInfo> placesNames, bool isPinned)
		{
			RegistryKey key = GetDesignerKey();
			
			string prefix = "place";
			if (isPinned)
			{
				prefix = "pinnedplace";
			}
			
			for (int i = 0; i < 10; i++)
			{
				string name = prefix + i.ToString();
				object value = key.GetValue(name);
				if (value != null)
				{
					string directoryPath = value.ToString();
					DirectoryInfo directory = new DirectoryInfo(directoryPath);
                    placesNames.Add(new RecentPlaceInfo(directory.Name, directory.FullName));

				}
				else
				{
					break;
				}
			}
			key.Close();
		}

		/// <summary>
		/// Opens HKCU\Software for writing and walks a fixed three-level subkey chain below it,
		/// creating any missing level and reopening it writable. The caller owns the returned key
		/// and closes it after use.
		/// </summary>
		private static RegistryKey GetDesignerKey()
		{
			RegistryKey softwareKey =
				Registry.CurrentUser.OpenSubKey("Software", true);
			RegistryKey vendorKey = softwareKey.OpenSubKey("GrapeCity Inc.", true);
			if (vendorKey == null)
			{
				softwareKey.CreateSubKey("GrapeCity Inc.");
				vendorKey = softwareKey.OpenSubKey("GrapeCity Inc.", true);
			}
			RegistryKey spreadSheetKey = vendorKey.OpenSubKey("GcSpreadSheet", true);
			if (spreadSheetKey == null)
			{
				vendorKey.CreateSubKey("GcSpreadSheet");
				spreadSheetKey = vendorKey.OpenSubKey("GcSpreadSheet", true);
			}
			RegistryKey designerKey = spreadSheetKey.OpenSubKey("GcSpreadSheetDesigner", true);
			if (designerKey == null)
			{
				spreadSheetKey.CreateSubKey("GcSpreadSheetDesigner");
				designerKey = spreadSheetKey.OpenSubKey("GcSpreadSheetDesigner", true);
			}
			return designerKey;
		}
	}
}
