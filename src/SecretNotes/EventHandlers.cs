/*
 * Delegate types that match MainWindow's handlers for ending an edit and selecting a note.
 */
using System.Windows;

namespace SecretNotes
{
    public delegate void EditingCommitedEventHandler(bool save, bool documentChanged);

    public delegate void NoteSelectedEventHandler(SecretNote selectedNote, Point location, Size actualSize);
}
