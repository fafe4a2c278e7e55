using System.Windows;
using System.Windows.Media;

namespace Common
{
    /// <summary>
    /// A modal question: ShowDialog() gives true on yes and false on no.
    /// </summary>
    public sealed partial class ConfirmationDialog : Window
    {
        public ConfirmationDialog(ImageSource icon, string question)
        {
            InitializeComponent();
            Icon = icon;
            questionText.Text = question;
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
