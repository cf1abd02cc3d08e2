/*
 * Carries a highlight across a tab move, seen as a window destroyed in one tab and created in
 * another, whichever event comes first. Each handler remembers the last tab on its side and the
 * windows seen for it, and clears them when the tab changes. When a window shows up on both sides,
 * the destroyed tab's index is copied to the created tab.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using EnvDTE;
using TabsStudioExt;


namespace TabsStudioMarker
{
	// Class handles moving the highlight status between tabs
	internal class MoveStateSaver
	{
		private ITabsStudioEngine engine;
		private Model model;
		
		// State tracking
		private TabItem lastCreatedTab;
		private TabItem lastDestroyedTab;
		private List<Window> lastCreatedWindows;
		private List<Window> lastDestroyedWindows;
		
		
		
		public MoveStateSaver(ITabsStudioEngine engine_, Model model_)
		{
			engine = engine_;
			model = model_;
			lastCreatedWindows = new List<Window>();
			lastDestroyedWindows = new List<Window>();
			
			engine.TabExtensionCreated += OnExtensionCreated;
			engine.TabExtensionDestroyed += OnExtensionDestroyed;
		}
		
		public void Close()
		{
			engine.TabExtensionCreated -= OnExtensionCreated;
			engine.TabExtensionDestroyed -= OnExtensionDestroyed;
		}

		private void OnExtensionCreated(object sender, TabExtensionEventArgs e)
		{
			if (e.Tab.TabItem != lastCreatedTab)
			{
				lastCreatedTab = e.Tab.TabItem;
				lastCreatedWindows.Clear();
			}
			lastCreatedWindows.Add(e.TabExtension.Window);
			
			if (lastDestroyedWindows.Contains(e.TabExtension.Window))
			{
				// Reads the index still on the old TabItem. Only a nonzero index is copied, so
				// moving an unhighlighted tab leaves the new tab as it is.
				uint index = model.GetHighlightIndex(lastDestroyedTab);
				if (index > 0)
					model.SetHighlightIndex(lastCreatedTab, index);
			}

		}
		
		private void OnExtensionDestroyed(object sender, TabExtensionEventArgs e)
		{
			if (e.Tab.TabItem != lastDestroyedTab)
			{
				lastDestroyedTab = e.Tab.TabItem;
				lastDestroyedWindows.Clear();
			}
			lastDestroyedWindows.Add(e.TabExtension.Window);
			
			if (lastCreatedWindows.Contains(e.TabExtension.Window))
			{
				uint index = model.GetHighlightIndex(lastDestroyedTab);
				if (index > 0)
					model.SetHighlightIndex(lastCreatedTab, index);
			}
		}
	}

}
