/*
 * Turns a document path into a form that can be stored and matched later. That form is a path
 * under the solution directory, a project-relative path tagged with the project id, or, for
 * solution items, a path relative to the solution directory. Unrooted paths, a solution that is
 * not ready, or no applicable form all give the path back unchanged.
 */
using System;
using System.IO;
using EnvDTE80;


namespace TabsStudioMarker
{
	// Utility to return a solution-relative path
	// of an opened document, e.g., for highlighting persistence
	internal class SolutionPath
	{
		private DTE2 dte;



		public SolutionPath(DTE2 dte_)
		{
			dte = dte_;
		}

		public string RelativePath(WindowDocument wd)
		{
			string path = wd.document;
			try
			{
				// Unrooted paths come back as they are, and so does a path that Path.IsPathRooted
				// rejects with ArgumentException.
				if (!Path.IsPathRooted(path))
					return path;
			}
			catch (ArgumentException) {	return path; }
			
			if (!IsSolutionReady())
				return path;
			
			string relPath = FileUtils.GetLocalPath(GetSolutionDirectory(), path);
			
			// Project item support
			if (relPath == null && wd.projectID != null && wd.projectPath != null)
			{
				string relToProj = FileUtils.GetRelativePath(wd.projectPath, path);
				if (relToProj != null)
					relPath = "*" + wd.projectID + "*" + relToProj;
			}
			
			// Solution items support
			if (relPath == null && wd.solutionItem)
				relPath = FileUtils.GetRelativePath(GetSolutionDirectory(), path);
			
			if (relPath == null)
				return path;
			return relPath;
		}

		private bool IsSolutionReady()
		{
			return IsSolutionOpen() && IsSolutionPathValid();
		}

		private bool IsSolutionOpen()
		{
			return dte != null && dte.Solution != null && dte.Solution.IsOpen;
		}

		private bool IsSolutionPathValid()
		{
			try
			{
				string solution = dte.Solution.FileName;
				return solution != null && solution.Length > 0 &&
					Path.IsPathRooted(solution) &&
					File.Exists(solution);
			}
			catch (Exception) { }
			return false;
		}

		private string GetSolutionDirectory()
		{
			return Path.GetDirectoryName(GetSolutionFile());
		}

		private string GetSolutionFile()
		{
			return dte.Solution.FileName;
		}
	}

}
