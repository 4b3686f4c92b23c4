/*
 * Code-behind for a WPF user control whose constructor only loads the content declared in its
 * XAML.
 */
namespace NortaRaInterOp
{
    /// <summary>
    /// Interaction logic for SpreadsheetGearUserControlHost.xaml.
    /// </summary>
    public partial class SpreadsheetGearUserControlHost : System.Windows.Controls.UserControl
    {
        public SpreadsheetGearUserControlHost()
        {
            InitializeComponent();
        }
    }
}
