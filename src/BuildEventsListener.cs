using System;
using EnvDTE;
using EnvDTE80;
using System.Xml.Serialization;
using System.Windows;

namespace TabsStudioMarker
{
	class BuildEventsListener
	{
		/// <summary>
		/// Saves before every build; any exception is swallowed so the build is never interrupted.
		/// </summary>
		private void OnBuildBegin(vsBuildScope Scope, EnvDTE.vsBuildAction Action)
		{
			try {
				saver.Save();
			}
			catch (Exception) {
			}
		}

		EnvDTE80.DTE2 dte;
		private SolutionStateSaver saver;
		EnvDTE.Events events;
		private BuildEvents buildEvents;
	}
}
