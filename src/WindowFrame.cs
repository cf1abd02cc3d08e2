using EnvDTE;
using Microsoft.VisualStudio.Shell.Interop;


namespace TabsStudioMarker
{
	// Container struct for window to frame association
	internal class WindowFrame
	{
		/// <summary>
		/// Compared by reference when looking up the frame that hosts a window to close.
		/// </summary>
		public Window window;
		public IVsWindowFrame frame;
		
		
		
		public WindowFrame(Window window_, IVsWindowFrame frame_)
		{
			window = window_;
			frame = frame_;
		}
	}

}
