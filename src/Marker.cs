/*
 * Acts as the add-in's entry point for the tab engine. OnConnection loads options, builds the
 * shared Model, and wires engine, solution, build and command events to savers that persist
 * highlights; OnDisconnection undoes that wiring. Releasing a mouse button on a tab while Ctrl is
 * held toggles that tab's highlighting. Opening a tab menu hands the clicked tab to the
 * context-menu helper. The engine's Initialize adds a style loaded from an embedded resource, and
 * Configure edits options in a dialog, saving them only when the dialog is accepted.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EnvDTE;
using EnvDTE80;
using TabsStudioExt;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace TabsStudioMarker
{
	public class Marker : ITabsStudioAddin, IDTCommandTarget, IStyler, IConfigurable
	{
		public void OnConnection(ITabsStudioEngine engine_, DTE2 dte)
		{
			engine = engine_;
			// Options are loaded before the Model is created, because the Model is built with
			// them.
			storage = new OptionsStorage(engine.GetAddinSettingsDirectory());
			options = storage.Load();
			model = new Model(engine, dte, options);

			engine.Initialize += OnInitialize;
			engine.TabCreated += OnTabCreated;
			engine.TabDestroyed += OnTabDestroyed;
			engine.OpeningTabExtensionContextMenu += OpeningTabExtensionContextMenu;
			engine.OpeningTabContextMenu += OpeningTabContextMenu;
			moveStateSaver = new MoveStateSaver(engine, model);
			// One SolutionStateSaver is shared by the solution sink, the build listener and the
			// command listener, so all three work on the same stored state.
			solutionStateSaver = new SolutionStateSaver(dte, model);
			solutionEventsSink = new SolutionEventsSink(solutionStateSaver);
			System.IServiceProvider serviceProvider = new ServiceProvider(dte as Microsoft.VisualStudio.OLE.Interop.IServiceProvider);
			vsSolution = serviceProvider.GetService(typeof(SVsSolution)) as IVsSolution;
			// The cookie returned here is what OnDisconnection passes back to stop solution
			// events.
			vsSolution.AdviseSolutionEvents(solutionEventsSink, out sinkCookie);
			buildEvents = new BuildEventsListener(dte, solutionStateSaver);
			commandEvents = new CommandEventsListener(dte, solutionStateSaver);
			commandsImpl = new CommandsImpl(engine, dte, model);
			commands = new Commands(engine, dte, commandsImpl);
			contextMenuHelper = new ContextMenuHelper(commandsImpl, model);
		}

		public void OnDisconnection()
		{
			// Handlers are detached in the same set they were attached, the MouseUp handlers of the
			// tabs still open included, so a disconnected add-in receives no further events.
			vsSolution.UnadviseSolutionEvents(sinkCookie);
			foreach (Tabs tabs in engine.GetTabs())
				foreach (Tab tab in tabs.TabList)
					tab.TabItem.MouseUp -= OnClick;
			engine.Initialize -= OnInitialize;
			engine.TabCreated -= OnTabCreated;
			engine.TabDestroyed -= OnTabDestroyed;
			engine.OpeningTabExtensionContextMenu -= OpeningTabExtensionContextMenu;
			engine.OpeningTabContextMenu -= OpeningTabContextMenu;
			moveStateSaver.Close();
			model.Close();
			buildEvents.Close();
			commandEvents.Close();
		}

		public string GetNamespacesForResourceDictionary()
		{
			// Maps the TabsStudioMarker XAML prefix to this namespace in the Marker assembly, so
			// resource-dictionary XAML can refer to its types.
			return "xmlns:TabsStudioMarker=\"clr-namespace:TabsStudioMarker;assembly=Marker\"";
		}

		public void QueryStatus(string CmdName, vsCommandStatusTextWanted NeededText,
			ref vsCommandStatus StatusOption, ref object CommandText)
		{
			commands.QueryStatus(CmdName, NeededText, ref StatusOption, ref CommandText);
		}

		public void Exec(string CmdName, vsCommandExecOption ExecuteOption,
			ref object VariantIn, ref object VariantOut, ref bool Handled)
		{
			commands.Exec(CmdName, ExecuteOption, ref VariantIn, ref VariantOut, ref Handled);
		}

		private void OnInitialize(object sender, EventArgs e)
		{
			UpdatePresentationStyle();
		}

		private void OnTabCreated(object sender, TabEventArgs e)
		{
			// Each new tab gets the click handler, and OnTabDestroyed removes it again so
			// destroyed tabs keep no reference to this add-in.
			e.Tab.TabItem.MouseUp += OnClick;
		}

		private void OnTabDestroyed(object sender, TabEventArgs e)
		{
			e.Tab.TabItem.MouseUp -= OnClick;
		}

		private void OpeningTabExtensionContextMenu(object sender, OpeningTabExtensionContextMenuEventArgs e)
		{
			// The right-clicked tab and its group are handed to the helper before its item is
			// added to this menu.
			contextMenuHelper.StoreTabs(e.Tab, e.Tabs);
			contextMenuHelper.PlaceMenuItem(e.ContextMenu);
		}

		private void OpeningTabContextMenu(object sender, OpeningTabContextMenuEventArgs e)
		{
			contextMenuHelper.StoreTabs(e.Tab, e.Tabs);
			contextMenuHelper.PlaceMenuItem(e.ContextMenu);
		}

		private void OnClick(object sender, MouseButtonEventArgs e)
		{
			// The Ctrl state is read at the moment the button is released, so a Ctrl+click with
			// any mouse button toggles highlighting.
			if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) != 0)
				commandsImpl.ToggleTabHighlighting(sender as TabItem);
		}

		private void UpdatePresentationStyle()
		{
			// A single style adds the triggers from the embedded XML to TabsStudio:TabInternals,
			// and it is registered under the name Marker.
			Presentation p = new Presentation("", "");
			PresentationStyle ps = new PresentationStyle();
			ps.Triggers.Add(LoadString("TabInternalsHighlighting.xml"));
			p.Styles.Add("TabsStudio:TabInternals", ps);
			engine.UpdatePresentationStyles("Marker", p);
		}

		private static string LoadString(string resource)
		{
			// Resource names carry the "Marker." prefix, e.g.
			// "Marker.TabInternalsHighlighting.xml". A missing resource gives a null stream, which
			// StreamReader rejects with an exception.
			using (Stream s = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Marker." + resource))
			{
				using (StreamReader r = new StreamReader(s))
					return r.ReadToEnd();
			}
		}

		public void Configure(System.Windows.Window parent)
		{
			OptionsDialog form = new OptionsDialog(options);
			form.Owner = parent;
			form.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

			// ShowDialog returns a nullable bool, and only true writes the options to storage.
			if (form.ShowDialog() == true)
				storage.Save(options);
		}

		ITabsStudioEngine engine;
		OptionsStorage storage;
		Options options;
		Model model;
		MoveStateSaver moveStateSaver;
		IVsSolution vsSolution;
		SolutionStateSaver solutionStateSaver;
		SolutionEventsSink solutionEventsSink;
		uint sinkCookie;
		BuildEventsListener buildEvents;
		CommandEventsListener commandEvents;
		CommandsImpl commandsImpl;
		Commands commands;
		ContextMenuHelper contextMenuHelper;
	}
}
