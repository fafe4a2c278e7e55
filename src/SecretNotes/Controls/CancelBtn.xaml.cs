using System.Windows.Controls;

namespace SecretNotes.Controls
{
    /// <summary>
    /// Interaction logic for CancelBtn.xaml
    /// </summary>
    public sealed partial class CancelBtn : UserControl
    {
        /// <summary>
        /// Loads the content declared in CancelBtn.xaml and must run before use.
        /// </summary>
        public CancelBtn()
        {
            InitializeComponent();
        }
    }
}
