/*
 * Turns absolute paths into paths relative to a base directory through the shell's path API, with
 * GetLocalPath keeping only results that stay inside that directory.
 */
using System;
using System.IO;
using System.Text;

namespace TabsStudioMarker
{
	class FileUtils
	{
		const int MAX_PATH = 260;

		public static string GetRelativePath(string baseDirectory, string absolutePath)
		{
			if (baseDirectory == null || absolutePath == null)
				return null;

			// Longer inputs are refused, because the native call writes into a buffer of MAX_PATH
			// characters.
			if (baseDirectory.Length > MAX_PATH || absolutePath.Length > MAX_PATH)
				return null;

			StringBuilder result = new StringBuilder(MAX_PATH);

			bool ok = NativeMethods.PathRelativePathTo(result, baseDirectory, FileAttributes.Directory, absolutePath,
				FileAttributes.Normal);

			if (!ok)
				return null;

			string path = result.ToString();

			// A file directly in the base comes back as ".\name", and the prefix is cut to give
			// "name".
			if (path.StartsWith(".\\"))
				path = path.Substring(2);

			return path;
		}

		public static string GetLocalPath(string baseDirectory, string absolutePath)
		{
			string relativePath = GetRelativePath(baseDirectory, absolutePath);

			// Results such as "..\x.cs" climb out of the base and yield null.
			if (relativePath == null || relativePath.StartsWith(".."))
				return null;

			return relativePath;
		}
	}
}
