/*
 * Checks how Commands reacts to the DTE version and to status queries. Connect wraps one shared
 * Commands2 mock in a mocked DTE2, so every registration a test triggers is recorded on that mock,
 * and Registered reads those records back.
 */
using System.Linq;
using EnvDTE;
using EnvDTE80;
using Moq;
using TabsStudioExt;
using TabsStudioMarker;
using Xunit;
using Commands = TabsStudioMarker.Commands;

public class CommandsTest
{
	Mock<Commands2> ideCommands = new Mock<Commands2>();

	Commands Connect(string version)
	{
		Mock<DTE2> dte = new Mock<DTE2>();
		dte.Setup(d => d.Name).Returns("Microsoft Visual Studio");
		dte.Setup(d => d.Version).Returns(version);
		dte.Setup(d => d.Commands).Returns(ideCommands.Object);
		return new Commands(new Mock<ITabsStudioEngine>().Object, dte.Object, null);
	}

	string[] Registered()
	{
		// The second argument of AddNamedCommand2 is the command name; recorded invocations keep
		// call order, so the assertion also fixes the order in which the four commands are
		// registered.
		return ideCommands.Invocations.Where(i => i.Method.Name == "AddNamedCommand2").Select(i => (string)i.Arguments[1]).ToArray();
	}

	[Fact]
	public void AddinHostRegistersTheFourCommands()
	{
		Connect("12.0");
		Assert.Equal(new[] { "MarkerRemoveAllHighlighting", "MarkerCloseAllButHighlighted",
			"MarkerToggleTabHighlighting", "MarkerNextTabHighlightingColor" }, Registered());
	}

	[Fact]
	public void ExtensionHostRegistersNone()
	{
		Connect("14.0");
		Assert.Empty(Registered());
	}

	[Fact]
	public void QueryStatusAnswersOnlyMarkerCommandsWithoutText()
	{
		Commands commands = Connect("14.0");
		object text = null;
		vsCommandStatus status = vsCommandStatus.vsCommandStatusUnsupported;
		commands.QueryStatus("TabsStudio.Connect.MarkerCloseAllButHighlighted", vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref text);
		Assert.Equal(vsCommandStatus.vsCommandStatusSupported | vsCommandStatus.vsCommandStatusEnabled, status);

		// Reset so the final check shows that neither the foreign command nor the request for name
		// text changed the status.
		status = vsCommandStatus.vsCommandStatusUnsupported;
		commands.QueryStatus("File.SaveAll", vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref text);
		commands.QueryStatus("TabsStudio.Connect.MarkerToggleTabHighlighting", vsCommandStatusTextWanted.vsCommandStatusTextWantedName, ref status, ref text);
		Assert.Equal(vsCommandStatus.vsCommandStatusUnsupported, status);
	}
}
