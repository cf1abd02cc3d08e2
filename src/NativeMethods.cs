/*
 * Declares the Unicode shlwapi PathRelativePathTo call that FileUtils uses to compute relative
 * paths.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace TabsStudioMarker
{
	static class NativeMethods
	{
		[DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
		public static extern bool PathRelativePathTo([Out] StringBuilder pszPath, [In] string pszFrom, [In] FileAttributes dwAttrFrom, [In] string pszTo,
			[In] FileAttributes dwAttrTo);
	}
}
