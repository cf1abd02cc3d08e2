/*
 * Receives solution events from the shell but acts on only two of them. After a solution opens it
 * loads the saved state, and before a solution closes it saves that state, both through the shared
 * SolutionStateSaver. Every other event returns S_OK and does nothing.
 */
using System;
using System.Xml.Serialization;
using System.Windows;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace TabsStudioMarker
{
	class SolutionEventsSink : IVsSolutionEvents
	{
		public SolutionEventsSink(SolutionStateSaver saver_)
		{
			saver = saver_;
		}

		public int OnAfterCloseSolution(object pUnkReserved)
		{
			// S_OK lets the shell carry on normally.
			return VSConstants.S_OK;
		}

		public int OnAfterLoadProject(IVsHierarchy pStubHierarchy, IVsHierarchy pRealHierarchy)
		{
			return VSConstants.S_OK;
		}

		public int OnAfterOpenProject(IVsHierarchy pHierarchy, int fAdded)
		{
			return VSConstants.S_OK;
		}

		public int OnAfterOpenSolution(object pUnkReserved, int fNewSolution)
		{
			try {
				saver.Load();
			}
			catch (Exception e) {
				// The error and its stack trace are shown in a message box instead of reaching the
				// shell, and S_OK is still returned.
				MessageBox.Show(e.Message + Environment.NewLine + e.StackTrace, "Marker (Unhandled exception)",
					MessageBoxButton.OK, MessageBoxImage.Error);
			}

			return VSConstants.S_OK;
		}

		public int OnBeforeCloseProject(IVsHierarchy pHierarchy, int fRemoved)
		{
			return VSConstants.S_OK;
		}

		public int OnBeforeCloseSolution(object pUnkReserved)
		{
			try {
				// Saving runs here, before the solution closes, because the storage path is built
				// from the solution's full name.
				saver.Save();
			}
			catch (Exception e) {
				MessageBox.Show(e.Message + Environment.NewLine + e.StackTrace, "Marker (Unhandled exception)",
					MessageBoxButton.OK, MessageBoxImage.Error);
			}

			return VSConstants.S_OK;
		}

		public int OnBeforeUnloadProject(IVsHierarchy pRealHierarchy, IVsHierarchy pStubHierarchy)
		{
			return VSConstants.S_OK;
		}

		public int OnQueryCloseProject(IVsHierarchy pHierarchy, int fRemoving, ref int pfCancel)
		{
			// pfCancel is left as it was passed, so this sink does not veto the close.
			return VSConstants.S_OK;
		}

		public int OnQueryCloseSolution(object pUnkReserved, ref int pfCancel)
		{
			// pfCancel is left unchanged here too, so closing the solution proceeds.
			return VSConstants.S_OK;
		}

		public int OnQueryUnloadProject(IVsHierarchy pRealHierarchy, ref int pfCancel)
		{
			return VSConstants.S_OK;
		}

		SolutionStateSaver saver;
	}
}
