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
		public Window w;
		public IVsWindowFrame frame;
		
		
		
		public WindowFrame(Window w_, IVsWindowFrame frame_)
		{
			w = w_;
			frame = frame_;
		}
	}

}
