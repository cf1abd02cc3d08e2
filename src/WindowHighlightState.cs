/*
 * Pairs an EnvDTE window with an unsigned highlight index as one mutable record.
 */
using EnvDTE;

namespace TabsStudioMarker
{
	internal class WindowHighlightState
	{
		public Window window;
		public uint highlightIndex;

		public WindowHighlightState(Window window_, uint highlightIndex_)
		{
			window = window_;
			highlightIndex = highlightIndex_;
		}
	}
}
