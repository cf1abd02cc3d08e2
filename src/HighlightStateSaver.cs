using System.Collections.Generic;
using TabsStudioExt;

namespace TabsStudioMarker
{
    /// <summary>
    /// Records the highlight index of each closing tab's window so a reopened window can get it
    /// back; one record covers a run of closings until a new tab appears.
    /// </summary>
    internal class HighlightStateSaver
    {
        private ITabsStudioEngine engine = null;
        private List<WindowHighlightState> highlightedWindows = null;
        // Whether we're saving or restoring highlight states.
        private bool saving = false;

        public HighlightStateSaver(ITabsStudioEngine engine_)
        {
            engine = engine_;
            highlightedWindows = new List<WindowHighlightState>();
            saving = true;

            // Restore highlight state when a new extension is created (i.e. a new window opens).
            engine.TabExtensionCreated += OnExtensionCreated;
            // Save highlight state when an extension is destroyed (i.e. a window closes).
            engine.TabExtensionDestroyed += OnExtensionDestroyed;
        }

        public void Close()
        {
            engine.TabExtensionCreated -= OnExtensionCreated;
            engine.TabExtensionDestroyed -= OnExtensionDestroyed;
        }

        public uint HighlightIndex(EnvDTE.Window w)
        {
            // Returns the first match, so a window recorded twice in one run keeps its earlier
            // index.
            foreach (var s in highlightedWindows)
            {
                if (s.window == w)
                    return s.highlightIndex;
            }
            return 0;
        }

        private void OnExtensionCreated(object sender, TabExtensionEventArgs e)
        {
            // Start restoring highlight state that has been saved.
            saving = false;
        }

        /// <summary>
        /// The first closing after any creation clears the old record, so only the latest run of
        /// closings is kept.
        /// </summary>
        private void OnExtensionDestroyed(object sender, TabExtensionEventArgs e)
        {
            if (!saving)
            {
                // Stop restoring highlight state and clear any state that has been saved so far.
                highlightedWindows.Clear();
                saving = true;
            }

            uint highlightIndex = Properties.GetHighlightIndex(e.Tab.TabItem);
            // Zero means no highlight and is not recorded, which matches the value HighlightIndex
            // returns for an unknown window.
            if (highlightIndex > 0)
                highlightedWindows.Add(new WindowHighlightState(e.TabExtension.Window, highlightIndex));
        }
    }
}
