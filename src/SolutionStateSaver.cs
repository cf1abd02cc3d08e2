/*
 * Persists the Model's list of tab highlights as XML, one file per solution, and reads it back
 * into the Model. The file goes in a directory named in the registry under a hash of the solution
 * path; when no directory is set, it goes next to the solution. An empty list deletes the file,
 * and read or write errors are swallowed.
 */
using EnvDTE80;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace TabsStudioMarker
{
	class SolutionStateSaver
	{
		public SolutionStateSaver(DTE2 dte_, Model model_)
		{
			model = model_;
			dte = dte_;
		}

		public void Save()
		{
			List<TabHighlightState> tabs = model.GetTabs();

			try {
				// With no highlighted tabs the file is removed rather than written empty, so a
				// later Load finds no file and leaves the Model as it is.
				if (tabs.Count == 0)
				{
					if (File.Exists(GetStoragePath()))
						File.Delete(GetStoragePath());

					return;
				}

				// FileMode.Create overwrites any earlier file in full.
				using (FileStream f = new FileStream(GetStoragePath(), FileMode.Create))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(List<TabHighlightState>));
					serializer.Serialize(f, tabs);
				}
			}
			catch (Exception)
			{
			}
		}

		public void Load()
		{
			List<TabHighlightState> value = null;

			try {
				if (!File.Exists(GetStoragePath()))
					return;

				using (FileStream f = new FileStream(GetStoragePath(), FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(List<TabHighlightState>));
					value = serializer.Deserialize(f) as List<TabHighlightState>;
				}
			}
			catch (Exception)
			{
			}

			// This is reached only when the file exists, and a failed read passes null to SetTabs.
			model.SetTabs(value);
		}

		string GetStoragePath()
		{
			string userDefinedStorageDir = GetSolutionSettingsDir();

			if (userDefinedStorageDir != null)
				return Path.Combine(userDefinedStorageDir, GetStringHash(dte.Solution.FullName.ToUpperInvariant()) + ".marker");

			// Without the setting, C:\Proj\App.sln maps to C:\Proj\App.marker.tss.
			return Path.ChangeExtension(dte.Solution.FullName, "marker.tss");
		}

		string GetSolutionSettingsDir()
		{
			try {
				// A missing key makes OpenSubKey return null; the resulting exception is caught
				// and null is returned. The key is closed once its value is read.
				using (RegistryKey engineSettingsKey = Registry.CurrentUser.OpenSubKey(@"Software\Example Vendor\Tabs Studio"))
					return engineSettingsKey.GetValue("SolutionSettingsDir") as string;
			}
			catch (Exception) {
			}

			return null;
		}

		string GetStringHash(string s)
		{
			SHA1 sha1 = new SHA1CryptoServiceProvider();
			// BitConverter gives dash-separated hex pairs, and removing the dashes leaves 40 hex
			// digits for the 20-byte hash.
			return BitConverter.ToString(sha1.ComputeHash(Encoding.Unicode.GetBytes(s))).Replace("-", "");
		}

		Model model;
		DTE2 dte;
	}
}
