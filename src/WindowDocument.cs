/*
 * Describes an IDE window for marker bookkeeping. Its ID is the document's full path or, failing
 * that, the window caption. It also holds the containing project's unique name and directory, and
 * whether the document is a solution item. The project data and the solution-item flag are read
 * once in the constructor, and only the ID is refreshed by UpdateDocument.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Xml.Serialization;
using EnvDTE80;
using EnvDTE;
using TabsStudioExt;
using System.IO;

namespace TabsStudioMarker
{
	class WindowDocument
	{
		public WindowDocument(EnvDTE.Window window_)
		{
			window = window_;
			document = GetWindowID(window);
			InitProject();
			InitSolutionItem();
		}

		public void UpdateDocument()
		{
			document = GetWindowID(window);
		}

		static string GetWindowID(EnvDTE.Window window)
		{
			// Any exception while reading the document falls back to the caption, as does a window
			// with no document.
			try {
				if (window.Document != null)
					return window.Document.FullName;
			}
			catch (Exception) {
			}

			return window.Caption;
		}

		void InitProject()
		{
			// projectID and projectPath stay null when there is no project or reading it fails.
			try {
				if (window.Document != null && window.Document.ProjectItem != null && window.Document.ProjectItem.ContainingProject != null)
				{
					EnvDTE.Project project = window.Document.ProjectItem.ContainingProject;
					projectID = project.UniqueName;
					projectPath = System.IO.Path.GetDirectoryName(project.FullName);
				}
			}
			catch (Exception) {
			}
		}

		void InitSolutionItem()
		{
			try {
				if (window.Document != null && window.Document.ProjectItem != null && window.Document.ProjectItem.Collection != null)
				{
					EnvDTE.Project parentProject = window.Document.ProjectItem.Collection.Parent as EnvDTE.Project;
					// The kind GUID is compared as a string, so only this exact form marks the item
					// as a solution item.
					if (parentProject != null && parentProject.Kind == EnvDTE.Constants.vsProjectKindSolutionItems)
						solutionItem = true;
				}
			}
			catch (Exception) {
			}
		}

		public EnvDTE.Window window;
		public string document;
		public string projectID;
		public string projectPath;
		/// <summary>
		/// This stays false unless InitSolutionItem finds that the item's parent is the
		/// solution-items project.
		/// </summary>
		public bool solutionItem;
	}
}
