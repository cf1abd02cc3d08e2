using System.Collections.Generic;
using EnvDTE;
using TabsStudioExt;


namespace TabsStudioMarker
{
	// Utility to track and lookup open tabs / documents
	// by the IDE window that associates with a particular tab extension
	internal class OpenDocuments
	{
		// Structure used to track window documents created for a tab
		private class TabDocuments
		{
			public System.Windows.Controls.TabItem tab;
			public List<WindowDocument> extensions;
			
			public TabDocuments()
			{
				extensions = new List<WindowDocument>();
			}
		}
		/// <summary>
		/// Each entry groups all windows shown in one tab; a tab with no windows is removed, so no
		/// entry is ever empty.
		/// </summary>
		private List<TabDocuments> openTabs;
		
		
		
		public OpenDocuments()
		{
			openTabs = new List<TabDocuments>();
		}

		/// <summary>
		/// Returns a new empty list for an unknown tab, so callers can check Count without a null
		/// test.
		/// </summary>
		public List<WindowDocument> FindDocuments(System.Windows.Controls.TabItem tab)
		{
			foreach (TabDocuments tabDoc in openTabs)
				if (tabDoc.tab == tab)
					return tabDoc.extensions;
			return new List<WindowDocument>();
		}
		
		/// <summary>
		/// Searches every tab, since the caller knows only the IDE window.
		/// </summary>
		public WindowDocument FindDocument(Window w)
		{
			foreach (TabDocuments tabDoc in openTabs)
			{
				foreach (WindowDocument wd in tabDoc.extensions)
				{
					if (wd.window == w)
						return wd;
				}
			}
			return null;
		}

		/// <summary>
		/// The first window for a tab creates its entry; later windows are appended to it.
		/// </summary>
		public void OnTabExtensionCreated(TabExtensionEventArgs e)
		{
			foreach (TabDocuments tabDoc in openTabs)
			{
				if (tabDoc.tab == e.Tab.TabItem)
				{
					tabDoc.extensions.Add(new WindowDocument(e.TabExtension.Window));
					return;
				}
			}
			TabDocuments td = new TabDocuments();
			td.tab = e.Tab.TabItem;
			td.extensions.Add(new WindowDocument(e.TabExtension.Window));
			openTabs.Add(td);
		}

		public void OnTabExtensionDestroyed(TabExtensionEventArgs e)
		{
			foreach (TabDocuments tabDoc in openTabs)
			{
				if (tabDoc.tab == e.Tab.TabItem)
				{
					foreach (WindowDocument wd in tabDoc.extensions)
					{
						if (wd.window == e.TabExtension.Window)
						{
							// Removing inside the foreach is only valid because the loop breaks
							// right after.
							tabDoc.extensions.Remove(wd);
							break;
						}
					}
					// A tab left without windows is dropped; the return keeps the outer foreach
					// from continuing over the changed list.
					if (tabDoc.extensions.Count == 0)
						openTabs.Remove(tabDoc);
					return;
				}
			}
		}

		public void OnTabExtensionRenamed(TabExtensionEventArgs e)
		{
			foreach (TabDocuments tabDoc in openTabs)
			{
				if (tabDoc.tab == e.Tab.TabItem)
				{
					foreach (WindowDocument wd in tabDoc.extensions)
					{
						if (wd.window == e.TabExtension.Window)
						{
							// The window document recomputes its name in place, so callers must
							// read the old name before this call.
							wd.UpdateDocument();
							break;
						}
					}
					return;
				}
			}
		}
	}
}
