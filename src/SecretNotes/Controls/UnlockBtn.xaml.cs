using System.Windows.Controls;

namespace SecretNotes.Controls
{
    /// <summary>
    /// Interaction logic for UnlockBtn.xaml
    /// </summary>
    public sealed partial class UnlockBtn : UserControl
    {
        /// <summary>
        /// Loads the content declared in UnlockBtn.xaml and must run before use.
        /// </summary>
        public UnlockBtn()
        {
            InitializeComponent();
        }
    }
}
