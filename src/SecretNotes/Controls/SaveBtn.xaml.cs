using System.Windows.Controls;

namespace SecretNotes.Controls
{
    /// <summary>
    /// Interaction logic for SaveBtn.xaml
    /// </summary>
    public sealed partial class SaveBtn : UserControl
    {
        /// <summary>
        /// Loads the content declared in SaveBtn.xaml and must run before use.
        /// </summary>
        public SaveBtn()
        {
            InitializeComponent();
        }
    }
}
