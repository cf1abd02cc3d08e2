/*
 * Reads and writes Options as XML in Marker.tss, under the settings directory given at
 * construction.
 */
using System;
using System.IO;
using System.Xml.Serialization;


namespace TabsStudioMarker
{
	// Access to Options storage file
	internal class OptionsStorage
	{
		private string addinSettingsDirectory;
		
		
		
		public OptionsStorage(string addinSettingsDirectory_)
		{
			addinSettingsDirectory = addinSettingsDirectory_;
		}
		
		public Options Load()
		{
			try
			{
				using (FileStream fs = new FileStream(GetStoragePath(), FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					XmlSerializer ser = new XmlSerializer(typeof(Options));
					return ser.Deserialize(fs) as Options;
				}
			}
			catch (Exception) {}
			// Any failure, such as a missing or unreadable file, yields default options.
			return new Options();
		}
		
		public void Save(Options options)
		{
			try
			{
				// FileMode.Create overwrites an existing file, and errors are swallowed, so a
				// failed save goes unnoticed.
				using (FileStream fs = new FileStream(GetStoragePath(), FileMode.Create))
				{
					XmlSerializer ser = new XmlSerializer(typeof(Options));
					ser.Serialize(fs, options);
				}
			}
			catch (Exception) {}
		}

		private string GetStoragePath()
		{
			return Path.Combine(addinSettingsDirectory, "Marker.tss");
		}
	}
}
