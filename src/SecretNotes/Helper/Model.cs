using Common;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace SecretNotes.Helper
{
    /// <summary>
    /// The notes that the desk shows: the new-note template entry first, then one note for each
    /// stored file.
    /// </summary>
    public sealed class Model
    {
        public static readonly Model DB = new Model();

        private Model()
        {
            Notes.Add(new SecretNote { IsEmpty = true });
            foreach (var fileName in NoteStorage.List())
                Notes.Add(new SecretNote { FileName = fileName });
        }

        public ObservableCollection<SecretNote> Notes { get; } = new ObservableCollection<SecretNote>();

        /// <summary>
        /// Hands the note to the handler registered through Navigation.ToSecretText.
        /// </summary>
        public void DeleteNoteById(Guid id)
        {
            Navigation.ToSecretText(Notes.First(note => note.Id == id));
        }
    }
}
