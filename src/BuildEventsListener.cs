/*
 * Saves the shared marker state through SolutionStateSaver each time the IDE begins a build, until
 * Close detaches the handler.
 */
using System;
using EnvDTE;
using EnvDTE80;
using System.Xml.Serialization;
using System.Windows;

namespace TabsStudioMarker
{
	class BuildEventsListener
	{
		public BuildEventsListener(DTE2 dte_, SolutionStateSaver saver_)
		{
			dte = dte_;
			saver = saver_;
			// The events object is kept, or the IDE stops firing its build events.
			events = dte.Events;
			buildEvents = events.BuildEvents;
			buildEvents.OnBuildBegin += OnBuildBegin;
		}

		public void Close()
		{
			buildEvents.OnBuildBegin -= OnBuildBegin;
		}

		private void OnBuildBegin(vsBuildScope Scope, EnvDTE.vsBuildAction Action)
		{
			// Any exception from Save is caught and dropped, so the build goes on whether or not
			// saving worked.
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
