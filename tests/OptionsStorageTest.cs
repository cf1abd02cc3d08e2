/*
 * Checks that maintainHighlightStatus survives a save and a reload by a new OptionsStorage, and
 * that a missing file or a Marker.tss holding other XML falls back to defaults.
 */
using System.IO;
using TabsStudioMarker;
using Xunit;

public class OptionsStorageTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test starts from its own empty temporary
	/// directory.
	/// </summary>
	string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

	[Fact]
	public void SavedOptionsComeBackOnNextLoad()
	{
		Options options = new OptionsStorage(dir).Load();
		options.maintainHighlightStatus = true;
		new OptionsStorage(dir).Save(options);

		Assert.True(new OptionsStorage(dir).Load().maintainHighlightStatus);
	}

	[Fact]
	public void MissingOrForeignFileLoadsDefaults()
	{
		Assert.False(new OptionsStorage(dir).Load().maintainHighlightStatus);

		File.WriteAllText(Path.Combine(dir, "Marker.tss"), "<TabHighlightState><highlightIndex>1</highlightIndex></TabHighlightState>");
		Assert.False(new OptionsStorage(dir).Load().maintainHighlightStatus);
	}
}
