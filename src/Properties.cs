/*
 * Defines an attached uint value, HighlightIndex, that stores a tab's color index on the WPF
 * element itself.
 */
using System.Windows;
using TabsStudioExt;


namespace TabsStudioMarker
{
	public class Properties
	{
		public static readonly DependencyProperty HighlightIndexProperty;
		
		static Properties()
		{
			HighlightIndexProperty = DependencyProperty.RegisterAttached("HighlightIndex", typeof(uint), typeof(Properties));
		}
		
		public static void SetHighlightIndex(UIElement element, uint value)
		{
			element.SetValue(HighlightIndexProperty, value);
		}
	
		public static uint GetHighlightIndex(UIElement element)
		{
			// An element never set returns the registered default, 0, meaning no highlight.
			return (uint)element.GetValue(HighlightIndexProperty);
		}
	}

}
