#pragma warning disable
namespace SecretNotes{public delegate void EditingCommitedEventHandler(bool save,bool documentChanged);public delegate void NoteSelectedEventHandler(global::SecretNotes.SecretNote selectedNote,global::System.Windows.Point location,global::System.Windows.Size actualSize);}
#pragma warning restore
