/*
 * Collects the IDE's open document windows and then its tool windows into one list, pairing each
 * automation Window with its shell frame. The constructor fetches the UI shell service once.
 * GetWindowFrames asks that service for both enumerators and hands each one to EnumWindows, which
 * walks the frames one at a time.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Collections.Generic;
using EnvDTE80;
using EnvDTE;
using Microsoft.VisualStudio.OLE.Interop;

namespace TabsStudioMarker
{
	class EnumWindowFrames
	{
		public EnumWindowFrames(DTE2 dte)
		{
			System.IServiceProvider serviceProvider = new ServiceProvider(dte as Microsoft.VisualStudio.OLE.Interop.IServiceProvider);
			uiShell = serviceProvider.GetService(typeof(SVsUIShell)) as IVsUIShell;
		}

		public List<WindowFrame> GetWindowFrames()
		{
			var result = new List<WindowFrame>();
			IEnumWindowFrames enumFrames = null;

			// A failed call or a null enumerator leaves that kind of window out, so the list can
			// come back empty.
			if (uiShell.GetDocumentWindowEnum(out enumFrames) == VSConstants.S_OK && enumFrames != null)
				EnumWindows(enumFrames, result);

			if (uiShell.GetToolWindowEnum(out enumFrames) == VSConstants.S_OK && enumFrames != null)
				EnumWindows(enumFrames, result);

			return result;
		}

		void EnumWindows(IEnumWindowFrames enumFrames, List<WindowFrame> result)
		{
			if (enumFrames.Reset() != VSConstants.S_OK)
				return;

			// This one-element buffer holds the single frame that each Next call is asked for.
			IVsWindowFrame[] frames = new IVsWindowFrame[1];
			var more = true;

			do
			{
				uint fetched;
				// The walk stops on any result other than S_OK, or when no frame was fetched,
				// which marks the end of the enumeration.
				more = enumFrames.Next(1, frames, out fetched) == VSConstants.S_OK && fetched == 1;

				if (!more)
					break;

				object comObject;

				// Frames with no automation object, or whose object is not an EnvDTE.Window, are
				// skipped.
				if (frames[0] != null && frames[0].GetProperty((int)__VSFPROPID.VSFPROPID_ExtWindowObject, out comObject) == VSConstants.S_OK && comObject != null)
				{
					var window = comObject as EnvDTE.Window;

					if (window != null)
						result.Add(new WindowFrame(window, frames[0]));
				}

			} while (more);
		}

		IVsUIShell uiShell;
	}
}
