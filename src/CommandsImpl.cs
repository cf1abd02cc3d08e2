/*
 * Carries out the highlighting commands on the tab group the engine marks as selected. These
 * toggle or cycle the selected tab's color index, clear every highlight, or close the tabs whose
 * index is zero. Color state lives in the shared Model, and closing maps each tab's windows to
 * shell frames through EnumWindowFrames.
 */
using System.Collections.Generic;
using EnvDTE80;
using TabsStudioExt;


namespace TabsStudioMarker
{
	// Implementation of Commands and Menu extension actions
	internal class CommandsImpl
	{
		private ITabsStudioEngine engine;
		private Model model;
		private EnumWindowFrames enumWindowFrames;



		public CommandsImpl(ITabsStudioEngine engine_, DTE2 dte, Model model_)
		{
			engine = engine_;
			model = model_;
			enumWindowFrames = new EnumWindowFrames(dte);
		}
	
		public void RemoveAllHighlighting()
		{
			model.RemoveAllHighlighting();
		}
		
		public void CloseAllButHighlighted()
		{
			Tabs tabs = FindSelectedTabs();
			if (tabs != null)
				CloseAllButHighlighted(tabs);
		}
		
		public void ToggleTabHighlighting()
		{
			Tab tab = FindSelectedTab();
			if (tab != null)
				ToggleTabHighlighting(tab.TabItem);
		}
		
		public void NextTabHighlightingColor()
		{
			Tab tab = FindSelectedTab();
			if (tab != null)
			{
				uint index = model.GetHighlightIndex(tab.TabItem);
				// Cycles through indices 0 to 5, where 0 means no highlight. For example, index 5
				// gives (5 + 1) % 6 = 0, which removes the highlight.
				index = (index + 1) % 6;
				model.SetHighlightIndex(tab.TabItem, index);
			}
		}

		public void CloseAllButHighlighted(Tabs tabs)
		{
			List<EnvDTE.Window> windows = new List<EnvDTE.Window>();
			// Collects the windows of every unhighlighted tab in the group; a tab with several
			// extensions contributes each of its windows.
			foreach (Tab tab in tabs.TabList)
				if (model.GetHighlightIndex(tab.TabItem) == 0)
					foreach (TabsStudioExt.TabExtension extension in tab.TabExtensions)
						windows.Add(extension.Window);
			
			List<WindowFrame> frames = enumWindowFrames.GetWindowFrames();
			foreach (EnvDTE.Window w in windows)
				foreach (WindowFrame wp in frames)
					if (wp.window == w)
					{
						// Unsaved changes prompt the user; the first frame that fails to close stops
						// the loop, which leaves the remaining windows open.
						if (wp.frame.CloseFrame((uint)Microsoft.VisualStudio.Shell.Interop.__FRAMECLOSE.FRAMECLOSE_PromptSave) != Microsoft.VisualStudio.VSConstants.S_OK)
							return;
						// Once the matching frame has closed, moves on to the next window.
						break;
					}
		}

		public void ToggleTabHighlighting(System.Windows.Controls.TabItem tabItem)
		{
			// Any nonzero index, whatever its color, toggles to 0, and 0 toggles to 1.
			model.SetHighlightIndex(tabItem, model.GetHighlightIndex(tabItem) > 0 ? 0u : 1u);
		}
		
		private Tabs FindSelectedTabs()
		{
			foreach (Tabs t in engine.GetTabs())
				if (t.IsGroupSelected)
					return t;
			return null;
		}
		
		private Tab FindSelectedTab()
		{
			Tabs tabs = FindSelectedTabs();
			if (tabs != null)
				foreach (Tab t in tabs.TabList)
					if (t.IsTabSelected)
						return t;
			return null;
		}
	}

}
