/*
 * Holds the user options that OptionsStorage writes to disk as XML.
 */
namespace TabsStudioMarker
{
	// Options model
	public class Options
	{
		public bool maintainHighlightStatus;
		
		
		
		public Options() {}
	}

}
