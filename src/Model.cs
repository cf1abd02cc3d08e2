/*
 * Keeps each tab's highlight index in two places. One is on the TabItem, through the attached
 * Properties value. The other is a list of TabHighlightState records keyed by document path, which
 * outlives tabs and is exchanged whole through GetTabs and SetTabs. Engine events keep an
 * OpenDocuments map of tabs to windows current, and an index is reapplied when a recorded document
 * reopens.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using EnvDTE80;
using TabsStudioExt;


namespace TabsStudioMarker
{
	// Tracks Highlighted state of documents in open tabs
	// Facilitates access to Open Document to Tab object relation
	internal class Model
	{
		private ITabsStudioEngine engine;
		private Options options;
		private OpenDocuments openDocuments;
		/// <summary>
		/// Holds one entry per highlight applied to a tab, listing the paths of that tab's
		/// documents at that moment.
		/// </summary>
		private List<TabHighlightState> highlightedDocuments;
		private SolutionPath solutionPath;



		public Model(ITabsStudioEngine engine_, DTE2 dte, Options options_)
		{
			engine = engine_;
			options = options_;
			openDocuments = new OpenDocuments();
			
			engine.TabExtensionCreated += OnTabExtensionCreated;
			engine.TabExtensionDestroyed += OnTabExtensionDestroyed;
			engine.TabExtensionRenamed += OnTabExtensionRenamed;

			highlightedDocuments = new List<TabHighlightState>();
			solutionPath = new SolutionPath(dte);
		}

		public void Close()
		{
			engine.TabExtensionCreated -= OnTabExtensionCreated;
			engine.TabExtensionDestroyed -= OnTabExtensionDestroyed;
			engine.TabExtensionRenamed -= OnTabExtensionRenamed;
		}
		
		public void SetHighlightIndex(TabItem tab, uint colorIndex)
		{
			Properties.SetHighlightIndex(tab, colorIndex);
			List<WindowDocument> extensions = openDocuments.FindDocuments(tab);
			if (extensions.Count == 0)
				return;
			
			// Old records for these documents are dropped first, so a new index replaces them
			// rather than adding to them, and index 0 only removes.
			RemoveHighlightedDocuments(extensions);
			if (colorIndex > 0)
			{
				List<string> exts = new List<string>();
				foreach (WindowDocument w in extensions)
					exts.Add(solutionPath.RelativePath(w));
				highlightedDocuments.Add(new TabHighlightState(exts, colorIndex));
			}
		}
		
		public uint GetHighlightIndex(TabItem tab)
		{
			return Properties.GetHighlightIndex(tab);
		}

		// Remove Highlighted state of all tabs
		// that have Highlighted state
		public void RemoveAllHighlighting()
		{
			foreach (Tabs tabs in engine.GetTabs())
			{
				foreach (Tab tab in tabs.TabList)
				{
					if (Properties.GetHighlightIndex(tab.TabItem) > 0)
						Properties.SetHighlightIndex(tab.TabItem, 0);
				}
			}
			highlightedDocuments.Clear();
		}

		public List<TabHighlightState> GetTabs()
		{
			return highlightedDocuments;
		}
		
		public void SetTabs(List<TabHighlightState> newState)
		{
			if (newState == null)
			{
				highlightedDocuments.Clear();
				return;
			}
			// The given list is adopted by reference, so later changes made here also modify the
			// caller's list.
			highlightedDocuments = newState;
		}

		
		
		private void OnTabExtensionCreated(object sender, TabExtensionEventArgs e)
		{
			openDocuments.OnTabExtensionCreated(e);
			// Looks up the new window's document in the records; a nonzero match highlights its
			// tab again. For example, reopening a file recorded with index 3 colors the new tab 3.
			uint index = FindHighlighted(new WindowDocument(e.TabExtension.Window));
			if (index > 0)
				SetHighlightIndex(e.Tab.TabItem, index);
		}
		
		private void OnTabExtensionDestroyed(object sender, TabExtensionEventArgs e)
		{
			// With the option off, closing a window also forgets its record; with it on, the
			// record stays, so the document is highlighted again when reopened.
			if (!options.maintainHighlightStatus)
			{
				WindowDocument target = openDocuments.FindDocument(e.TabExtension.Window);
				if (target != null)
					RemoveHighlightedDocument(target);
			}
			openDocuments.OnTabExtensionDestroyed(e);
		}
		
		private void OnTabExtensionRenamed(object sender, TabExtensionEventArgs e)
		{
			// The lookup runs before OpenDocuments updates, so the stored old name still matches
			// the record being renamed.
			WindowDocument target = openDocuments.FindDocument(e.TabExtension.Window);
			if (target != null)
				RenameHighlightedDocument(target, solutionPath.RelativePath(new WindowDocument(e.TabExtension.Window)));
			openDocuments.OnTabExtensionRenamed(e);
		}

		private uint FindHighlighted(WindowDocument id)
		{
			foreach (TabHighlightState tab in highlightedDocuments)
			{
				foreach (string document in tab.extensions)
				{
					if (DocumentsEqual(id, document))
						return tab.highlightIndex;
				}
			}
			return 0;
		}
		
		private void RemoveHighlightedDocuments(List<WindowDocument> extensions)
		{
			foreach (WindowDocument id in extensions)
				RemoveHighlightedDocument(id);
		}

		private void RemoveHighlightedDocument(WindowDocument id)
		{
			foreach (TabHighlightState tab in highlightedDocuments)
			{
				foreach (string document in tab.extensions)
				{
					if (DocumentsEqual(id, document))
					{
						// Returning right after the removal keeps both foreach loops from
						// continuing over changed lists, so only the first match is removed.
						tab.extensions.Remove(document);
						if (tab.extensions.Count == 0)
							highlightedDocuments.Remove(tab);
						return;
					}
				}
			}
		}
		
		private void RenameHighlightedDocument(WindowDocument oldId, string newId)
		{
			foreach (TabHighlightState tab in highlightedDocuments)
				for (int index = 0; index < tab.extensions.Count; index++)
					if (DocumentsEqual(oldId, tab.extensions[index]))
					{
						tab.extensions[index] = newId;
						return;
					}
		}

		private bool DocumentsEqual(WindowDocument openDocument, string highlightedDocument)
		{
			// A record matches either the document's raw path or its solution-relative form,
			// ignoring case.
			return string.Compare(highlightedDocument, openDocument.document, true) == 0 ||
				string.Compare(highlightedDocument, solutionPath.RelativePath(openDocument), true) == 0;
		}
	}

}
