/*
 * Shows the Options flag in a check box. The flag is written back only when button1 is clicked,
 * which also sets a true dialog result; any other way out leaves the options unchanged.
 */
using System.Windows;
using System.Windows.Controls;


namespace TabsStudioMarker
{
	// Dialog to edit the Options
	public partial class OptionsDialog : System.Windows.Window
	{
		private Options options;
		
		
		
		public OptionsDialog(Options options_)
		{
			options = options_;
			
			InitializeComponent();
			checkBoxMaintainHighlightStatus.IsChecked = options.maintainHighlightStatus;
		}

		void button1_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			options.maintainHighlightStatus = checkBoxMaintainHighlightStatus.IsChecked.Value;
			DialogResult = true;
		}
	}

}
