using System;
using EnvDTE;
using EnvDTE80;


namespace TabsStudioMarker
{
	// Event listener for save all events
	// so we can keep the Highlighting info in sync
	internal class CommandEventsListener
	{
		private DTE2 dte;
		private SolutionStateSaver saver;
		
		private Events events;
		private CommandEvents commandEvents;
		private Commands2 commands;
		


		public CommandEventsListener(DTE2 dte_, SolutionStateSaver saver_)
		{
			dte = dte_;
			saver = saver_;
			commands = dte.Commands as Commands2;
			// The events object is kept, or the IDE stops firing its command events.
			events = dte.Events;
			commandEvents = events.CommandEvents;
			commandEvents.AfterExecute += OnAfterExecute;
		}

		public void Close()
		{
			commandEvents.AfterExecute -= OnAfterExecute;
		}

		/// <summary>
		/// Catches every exception, so a failure while saving never reaches the IDE command
		/// pipeline.
		/// </summary>
		private void OnAfterExecute(string Guid, int ID, object CustomIn, object CustomOut)
		{
			try
			{
				string cmd = GetCommandName(Guid, ID);
				if (cmd.Equals("File.SaveAll"))
					saver.Save();
			}
			catch (Exception) { }
		}

		private string GetCommandName(string Guid, int ID)
		{
			// An empty string means the command is unknown, which never matches "File.SaveAll".
			string commandName = "";
			if (Guid != null && commands != null)
			{
				try
				{
					commandName = commands.Item(Guid, ID).Name;
				}
				catch (Exception) {}
			}
			return commandName;
		}
	}

}
