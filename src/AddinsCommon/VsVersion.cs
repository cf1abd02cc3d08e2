/*
 * Classifies the host IDE once, at construction, from the DTE's Name and Version strings. That
 * stored classification then answers two questions: whether the shell is WPF-based and whether the
 * extension form is in use.
 */
using System;
using EnvDTE80;


namespace AddinsCommon
{
	// Version detection utility
	internal class VsVersion
	{
		private enum Version
		{
			VS2008,
			VS2010,
			VS11,
			VS14,
			SSMS,
			SSMS2012,
			SSMS2016,
		}

		private DTE2 dte;
		private Version version;

		
		
		public VsVersion(DTE2 dte_)
		{
			dte = dte_;
			version = DetectVersion();
		}

		public bool IsWpfShell()
		{
			return version == Version.VS2010 ||
				version == Version.VS11 ||
				version == Version.VS14 ||
				version == Version.SSMS2012 ||
				version == Version.SSMS2016;
		}
		
		// Indicates if the current version is the 
		// Extension implementation
		public bool IsExtension()
		{
			return version == Version.VS14 || version == Version.SSMS2016;
		}

		
		
		private Version DetectVersion()
		{
			if (dte.Name.Equals("Microsoft SQL Server Management Studio"))
			{
				// Only characters 6 and 7 of the version string are compared. For example, "13"
				// there maps to SSMS2016.
				string id = dte.Version.Substring(6, 2);
				if (id.Equals("13"))
					return Version.SSMS2016;
				else if (id.Equals("11") || id.Equals("12"))
					return Version.SSMS2012;
				else
					return Version.SSMS;
			}
			// Any version not listed, newer ones included, falls through to VS2008, which counts
			// as neither WPF nor extension.
			if (dte.Version.Equals("10.0"))
				return Version.VS2010;
			else if (dte.Version.Equals("11.0") || dte.Version.Equals("12.0"))
				return Version.VS11;
			else if (dte.Version.Equals("14.0") || dte.Version.Equals("15.0"))
				return Version.VS14;
			else
				return Version.VS2008;
		}
	}
	
}
