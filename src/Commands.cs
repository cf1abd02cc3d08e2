/*
 * Registers four marker commands with the IDE unless the host runs the extension form, then
 * answers the IDE's status queries and execution requests for them by full name. Exec passes each
 * recognized name to the shared CommandsImpl, which does the work, and sets Handled when the name
 * is one of the four. Registration and status use the same supported-and-enabled flag value.
 */
using EnvDTE;
using EnvDTE80;
using TabsStudioExt;


namespace TabsStudioMarker
{
	// Utility to register the IDE commands and answer their status and execution
	internal class Commands
	{
		private ITabsStudioEngine engine;
		private DTE2 dte;
		private CommandsImpl commandsImpl;
		


		public Commands(ITabsStudioEngine engine_, DTE2 dte_, CommandsImpl commandsImpl_)
		{
			engine = engine_;
			dte = dte_;
			commandsImpl = commandsImpl_;
			// In the extension form nothing is registered here, though QueryStatus and Exec still
			// answer for the four names.
			if (!(new AddinsCommon.VsVersion(dte).IsExtension()))
				RegisterCommands();
		}

		public void QueryStatus(string CmdName, vsCommandStatusTextWanted NeededText, ref vsCommandStatus StatusOption, ref object CommandText)
		{
			// Only requests that want no text are answered; otherwise StatusOption is left as it
			// came in.
			if (NeededText != vsCommandStatusTextWanted.vsCommandStatusTextWantedNone || CmdName == null)
				return;

			if (CmdName == "TabsStudio.Connect.MarkerRemoveAllHighlighting" ||
				CmdName == "TabsStudio.Connect.MarkerCloseAllButHighlighted" ||
				CmdName == "TabsStudio.Connect.MarkerToggleTabHighlighting" ||
				CmdName == "TabsStudio.Connect.MarkerNextTabHighlightingColor")
			{
				StatusOption = (vsCommandStatus)SupportedAndEnabled();
			}
		}
		
		public void Exec(string CmdName, vsCommandExecOption ExecuteOption, ref object VariantIn, ref object VariantOut, ref bool Handled)
		{
			Handled = false;

			// Handled is already false, so a non-default option or a null name reports the command
			// as not handled.
			if (ExecuteOption != vsCommandExecOption.vsCommandExecOptionDoDefault || CmdName == null)
				return;

			if (CmdName == "TabsStudio.Connect.MarkerRemoveAllHighlighting")
			{
				commandsImpl.RemoveAllHighlighting();
				Handled = true;
			}
			
			if (CmdName == "TabsStudio.Connect.MarkerCloseAllButHighlighted")
			{
				commandsImpl.CloseAllButHighlighted();
				Handled = true;
			}
			
			if (CmdName == "TabsStudio.Connect.MarkerToggleTabHighlighting")
			{
				commandsImpl.ToggleTabHighlighting();
				Handled = true;
			}
			
			if (CmdName == "TabsStudio.Connect.MarkerNextTabHighlightingColor")
			{
				commandsImpl.NextTabHighlightingColor();
				Handled = true;
			}
		}



		private void RegisterCommands()
		{
			Commands2 commands = dte.Commands as Commands2;
			if (commands == null)
				return;
			
			// The names matched in QueryStatus and Exec are these short names with
			// TabsStudio.Connect. in front.
			RegisterCommand(commands, engine.GetAddIn(),
				"MarkerRemoveAllHighlighting", "Remove All Highlighting",
				"Remove All Highlighting");

			RegisterCommand(commands, engine.GetAddIn(),
				"MarkerCloseAllButHighlighted", "Close All But Highlighted",
				"Close All But Highlighted");
				
			RegisterCommand(commands, engine.GetAddIn(),
				"MarkerToggleTabHighlighting", "Toggle Tab Highlighting",
				"Toggle Tab Highlighting");
				
			RegisterCommand(commands, engine.GetAddIn(),
				"MarkerNextTabHighlightingColor", "Next Tab Highlighting Color",
				"Next Tab Highlighting Color");
		}
		
		private void RegisterCommand(Commands2 commands, AddIn addin,
			string name, string buttonText, string tooltip)
		{
			// An ArgumentException from AddNamedCommand2 is swallowed, so one failed registration
			// does not stop the others.
			try
			{
				object[] contextGUIDS = new object[] { };
				// 36 is the bitmap id of the command's picture.
				commands.AddNamedCommand2(addin, name, buttonText,
					tooltip, true, 36,
					ref contextGUIDS,
					SupportedAndEnabled(),
					(int)vsCommandStyle.vsCommandStylePictAndText,
					vsCommandControlType.vsCommandControlTypeButton);
			}
			catch (System.ArgumentException) {}
		}

		/// <summary>
		/// Yields the int form that AddNamedCommand2 takes and that QueryStatus casts back to
		/// vsCommandStatus.
		/// </summary>
		private int SupportedAndEnabled()
		{
			return (int)(vsCommandStatus.vsCommandStatusSupported | vsCommandStatus.vsCommandStatusEnabled);
		}
	}

}
