/*
 * Records one highlighted tab's documents by path, with the color index they share.
 */
using System.Collections.Generic;


namespace TabsStudioMarker
{
	// Structure to store highlight state
	public class TabHighlightState
	{
		public List<string> extensions;
		public uint highlightIndex;
		public TabHighlightState() {}
		public TabHighlightState(List<string> extensions_, uint highlightIndex_)
		{
			extensions = extensions_;
			highlightIndex = highlightIndex_;
		}
	}
	
}
