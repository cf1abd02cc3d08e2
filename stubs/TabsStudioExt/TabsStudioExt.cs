// Stand-in for the tab manager's add-in API, which no registry serves: only the types and members
// that Marker calls. The host hands the real engine in; nothing here implements it.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using EnvDTE;
using EnvDTE80;

namespace TabsStudioExt
{
	public interface ITabsStudioAddin
	{
		void OnConnection(ITabsStudioEngine engine, DTE2 dte);
		void OnDisconnection();
	}

	public interface IStyler
	{
		string GetNamespacesForResourceDictionary();
	}

	public interface IConfigurable
	{
		void Configure(System.Windows.Window parent);
	}

	public interface ITabsStudioEngine
	{
		event EventHandler Initialize;
		event EventHandler<TabEventArgs> TabCreated;
		event EventHandler<TabEventArgs> TabDestroyed;
		event EventHandler<TabExtensionEventArgs> TabExtensionCreated;
		event EventHandler<TabExtensionEventArgs> TabExtensionDestroyed;
		event EventHandler<TabExtensionEventArgs> TabExtensionRenamed;
		event EventHandler<OpeningTabContextMenuEventArgs> OpeningTabContextMenu;
		event EventHandler<OpeningTabExtensionContextMenuEventArgs> OpeningTabExtensionContextMenu;

		string GetAddinSettingsDirectory();
		AddIn GetAddIn();
		List<Tabs> GetTabs();
		void UpdatePresentationStyles(string name, Presentation presentation);
	}

	public class Tab
	{
		public TabItem TabItem { get; set; }
		public bool IsTabSelected { get; set; }
		public List<TabExtension> TabExtensions { get; set; }
	}

	// One group of tabs
	public class Tabs
	{
		public List<Tab> TabList { get; set; }
		public bool IsGroupSelected { get; set; }
	}

	// One IDE window shown in a tab
	public class TabExtension
	{
		public Window Window { get; set; }
	}

	public class TabEventArgs : EventArgs
	{
		public Tab Tab { get; set; }
	}

	public class TabExtensionEventArgs : TabEventArgs
	{
		public TabExtension TabExtension { get; set; }
	}

	public class OpeningTabContextMenuEventArgs : TabEventArgs
	{
		public Tabs Tabs { get; set; }
		public ContextMenu ContextMenu { get; set; }
	}

	public class OpeningTabExtensionContextMenuEventArgs : OpeningTabContextMenuEventArgs
	{
	}

	// Styles that an add-in hands to the host, by style name
	public class Presentation
	{
		private string resources;
		private string template;

		public Presentation(string resources_, string template_)
		{
			resources = resources_;
			template = template_;
		}

		public Dictionary<string, PresentationStyle> Styles { get; } = new Dictionary<string, PresentationStyle>();
	}

	public class PresentationStyle
	{
		public List<string> Triggers { get; } = new List<string>();
	}
}
