using SecretNotes.Controls;
using System;
using System.ComponentModel;
using System.Windows.Documents;

namespace SecretNotes
{
    /// <summary>
    /// A note: its document, the file it is stored in and the thumbnail that shows it on the desk.
    /// </summary>
    public sealed class SecretNote : INotifyPropertyChanged
    {
        private FlowDocument document = new FlowDocument();
        private NoteThumbnail thumbnail;

        public SecretNote()
        {
            Thumbnail = new NoteThumbnail { DataContext = this };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Guid Id { get; } = Guid.NewGuid();

        /// <summary>
        /// The note's stored file; null until the note is first saved.
        /// </summary>
        public string FileName { get; set; }

        public bool IsNew => FileName == null;

        /// <summary>
        /// True for the desk's new-note template entry, which has no file.
        /// </summary>
        public bool IsEmpty { get; set; }

        public FlowDocument Document
        {
            get { return document; }
            set { document = value; OnPropertyChanged(nameof(Document)); }
        }

        public NoteThumbnail Thumbnail
        {
            get { return thumbnail; }
            set { thumbnail = value; OnPropertyChanged(nameof(Thumbnail)); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
