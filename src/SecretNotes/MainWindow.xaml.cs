using Common;
using SecretNotes.Helper;
using System.Windows;
using System.Windows.Documents;

namespace SecretNotes
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: the desk of notes, and the editor that opens the
    /// selected note over it.
    /// </summary>
    public sealed partial class MainWindow : Window
    {
        // The area the desk reported for the open note; the editor closes back to it.
        private Size noteSize;

        public MainWindow()
        {
            InitializeComponent();
            this.notesDesk.Notes = Model.DB.Notes;
        }

        private void notesDesk_NoteSelected(SecretNote selectedNote, Point location, Size actualSize)
        {
            this.noteSize = actualSize;
            this.textEditor.AssociatedNote = selectedNote;
            this.textEditor.Width = actualSize.Width;
            this.textEditor.Height = actualSize.Height;
            this.textEditor.Visibility = Visibility.Visible;
            this.textEditor.MakeLikeEditor();
            this.textEditor.ExpandToFit(this.rootGrid.ActualWidth, this.rootGrid.ActualHeight, this.textEditor.FocusEditor);
        }

        private void textEditor_EditingCommited(bool save, bool documentChanged)
        {
            var note = this.textEditor.AssociatedNote;
            if (documentChanged)
            {
                if (save)
                    NoteStorage.Save(note);
                else
                    this.textEditor.UpdateDocumentAndLeaveOldParent(note.IsNew ? new FlowDocument() : NoteStorage.Load(note.FileName, Dispatcher));
            }
            this.textEditor.MakeLikeThumbnail();
            this.textEditor.ReduceToFit(this.noteSize.Width, this.noteSize.Height, () =>
            {
                this.textEditor.Visibility = Visibility.Hidden;
                this.notesDesk.SelectedNote = note;
            });
        }
    }
}
