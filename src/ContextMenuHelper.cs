/*
 * Adds marker items to a tab's context menu and applies their actions to the tab and group stored
 * beforehand through StoreTabs. The items are built once and reinserted each time PlaceMenuItem
 * finds the menu's SetColor item. PlaceMenuItem also keeps the menu so that a color button can
 * close it. Highlight changes go to the shared Model; remove-all and close go to CommandsImpl.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using TabsStudioExt;


namespace TabsStudioMarker
{
	// Utility to customize the tab context menu
	// for highlighting actions
	internal class ContextMenuHelper
	{
		private Model model;

		// Marker menu items
		private MenuItem highlightMenuItem;
		private MenuItem removeHighlightingMenuItem;
		private MenuItem removeAllHighlightingMenuItem;
		private MenuItem closeAllButHighlightedMenuItem;

		// Used for menu actions
		private Tab storedTab;
		/// <summary>
		/// Set by StoreTabs and read by PlaceMenuItem and every handler below, so StoreTabs must
		/// run before the menu is placed or clicked.
		/// </summary>
		private Tabs storedTabs;
		private CommandsImpl commandsImpl;

		// Set the menu as-shown
		ContextMenu storedMenu;



		public ContextMenuHelper(CommandsImpl commandsImpl_, Model model_)
		{
			commandsImpl = commandsImpl_;
			model = model_;

			highlightMenuItem = new MenuItem();
			StackPanel header = new StackPanel();
			header.Orientation = System.Windows.Controls.Orientation.Horizontal;
			System.Windows.Controls.Label l = new System.Windows.Controls.Label();
			l.Padding = new System.Windows.Thickness(0, 0, 0, 0);
			l.Margin = new System.Windows.Thickness(0.0, 0.0, 5.0, 0.0);
			l.VerticalAlignment = System.Windows.VerticalAlignment.Center;
			l.Content = "Mark";
			header.Children.Add(l);
			// Adds one color button per nonzero index, 1 to 5, matching indexColor. Index 0 means
			// no highlight and gets no button.
			for (uint i = 1; i <= 5; ++i)
			{
				Button b = new Button();
				Rectangle r = new Rectangle();
				r.Width = 12.0;
				r.Height = 16.0;
				r.Fill = new System.Windows.Media.SolidColorBrush(indexColor(i));

				b.Content = r;
				header.Children.Add(b);
				
				// Copied on each pass so that each handler keeps its own index instead of sharing
				// the one loop variable.
				uint ivalueForLambda = i;
				b.Click += (sender, e) => {
					OnIndexHighlight(ivalueForLambda);
				};
			}
			highlightMenuItem.Header = header;
			// A click on the item itself, rather than on a color button, applies index 1.
			highlightMenuItem.Click += (sender, e) => {
				OnIndexHighlight(1);
			};


			removeHighlightingMenuItem = new MenuItem();
			removeHighlightingMenuItem.Header = "Remove highlighting";
			removeHighlightingMenuItem.Click += OnRemoveHighlighting;
			
			removeAllHighlightingMenuItem = new MenuItem();
			removeAllHighlightingMenuItem.Header = "Remove all highlighting";
			removeAllHighlightingMenuItem.Click += OnRemoveAllHighlighting;
			
			closeAllButHighlightedMenuItem = new MenuItem();
			closeAllButHighlightedMenuItem.Header = "Close all but highlighted";
			closeAllButHighlightedMenuItem.Click += OnCloseAllButHighlighted;
		}

		public void StoreTabs(Tab tab, Tabs tabs)
		{
			storedTab = tab;
			storedTabs = tabs;
		}
		
		public void PlaceMenuItem(ContextMenu menu)
		{
			foreach (object o in menu.Items)
			{
				if (o is System.Windows.Controls.Control && (o as System.Windows.Controls.Control).Name.Equals("SetColor"))
				{
					// Each insert goes just above the separator before SetColor, so the items keep
					// their order of insertion.
					menu.Items.Insert(TabsStudioSeparatorIndex(menu, o), new Separator());
					menu.Items.Insert(TabsStudioSeparatorIndex(menu, o), highlightMenuItem);
					// The single-tab remove item appears only while the stored tab has a nonzero
					// index.
					if (model.GetHighlightIndex(storedTab.TabItem) > 0)
						menu.Items.Insert(TabsStudioSeparatorIndex(menu, o), removeHighlightingMenuItem);
					menu.Items.Insert(TabsStudioSeparatorIndex(menu, o), removeAllHighlightingMenuItem);
					menu.Items.Insert(TabsStudioSeparatorIndex(menu, o), closeAllButHighlightedMenuItem);
					storedMenu = menu;
					break;
				}
			}
		}

		private int TabsStudioSeparatorIndex(ContextMenu menu, object setColorItem)
		{
			// Gives the position just before SetColor. For example, with SetColor at 5, the first
			// insert lands at 4 and SetColor moves to 6, so the next insert lands at 5.
			return menu.Items.IndexOf(setColorItem) - 1; // TSE inserts separator before SetColor item
		}



		// Return the highlight color of index
		private System.Windows.Media.Color indexColor(uint i)
		{
			string color = null;
			switch (i)
			{
				case 1: color = "#FF0000"; break;
				case 2: color = "#00AE00"; break;
				case 3: color = "#009CFF"; break;
				case 4: color = "#BC00FF"; break;
				case 5: color = "#000000"; break;
			}
			// Only called with 1 to 5 from the constructor loop, and each of those has a color.
			return (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(color);
		}
		
		private void OnIndexHighlight(uint index)
		{
			model.SetHighlightIndex(storedTab.TabItem, index);
			// Closes the menu kept by PlaceMenuItem once a color is chosen.
			storedMenu.IsOpen = false;
		}

		private void OnRemoveHighlighting(object sender, System.Windows.RoutedEventArgs e)
		{
			model.SetHighlightIndex(storedTab.TabItem, 0);
		}
		
		private void OnRemoveAllHighlighting(object sender, System.Windows.RoutedEventArgs e)
		{
			commandsImpl.RemoveAllHighlighting();
		}

		private void OnCloseAllButHighlighted(object sender, System.Windows.RoutedEventArgs e)
		{
			commandsImpl.CloseAllButHighlighted(storedTabs);
		}
		
	}

}
