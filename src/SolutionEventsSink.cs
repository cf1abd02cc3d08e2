using System;
using System.Xml.Serialization;
using System.Windows;
using Microsoft.VisualStudio.Shell.Interop;

namespace TabsStudioMarker
{
	/// <summary>
	/// Loads highlights after a solution opens and saves them before it closes; every other
	/// solution event is ignored.
	/// </summary>
	class SolutionEventsSink : IVsSolutionEvents
	{
		public SolutionEventsSink(SolutionStateSaver saver_)
		{
			saver = saver_;
		}

		public int OnAfterCloseSolution(object pUnkReserved)
		{
			// Zero is S_OK; returning it lets the shell carry on normally.
			return 0;
		}

		public int OnAfterLoadProject(IVsHierarchy pStubHierarchy, IVsHierarchy pRealHierarchy)
		{
			return 0;
		}

		public int OnAfterOpenProject(IVsHierarchy pHierarchy, int fAdded)
		{
			return 0;
		}

		public int OnAfterOpenSolution(object pUnkReserved, int fNewSolution)
		{
			// Errors are shown in a message box rather than thrown back into the shell.
			try {
				saver.Load();
			}
			catch (Exception e) {
				MessageBox.Show(e.Message + Environment.NewLine + e.StackTrace, "Marker (Unhandled exception)",
					MessageBoxButton.OK, MessageBoxImage.Error);
			}

			return 0;
		}

		public int OnBeforeCloseProject(IVsHierarchy pHierarchy, int fRemoved)
		{
			return 0;
		}

		public int OnBeforeCloseSolution(object pUnkReserved)
		{
			try {
				saver.Save();
			}
			catch (Exception e) {
				MessageBox.Show(e.Message + Environment.NewLine + e.StackTrace, "Marker (Unhandled exception)",
					MessageBoxButton.OK, MessageBoxImage.Error);
			}

			return 0;
		}

		public int OnBeforeUnloadProject(IVsHierarchy pRealHierarchy, IVsHierarchy pStubHierarchy)
		{
			return 0;
		}

		public int OnQueryCloseProject(IVsHierarchy pHierarchy, int fRemoving, ref int pfCancel)
		{
			return 0;
		}

		public int OnQueryCloseSolution(object pUnkReserved, ref int pfCancel)
		{
			// Leaving pfCancel untouched never blocks a solution from closing.
			return 0;
		}

		public int OnQueryUnloadProject(IVsHierarchy pRealHierarchy, ref int pfCancel)
		{
			return 0;
		}

		SolutionStateSaver saver;
	}
}
