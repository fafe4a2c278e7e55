using SecretNotes;
using System;
using System.IO;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Threading;

namespace Common
{
    /// <summary>
    /// Stores each note as a XAML file in one folder under the user's application data folder.
    /// </summary>
    public static class NoteStorage
    {
        private static readonly string folder =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SecretNotes");

        public static string[] List()
        {
            Directory.CreateDirectory(folder);
            return Directory.GetFiles(folder, "*.xaml");
        }

        /// <summary>
        /// May run on any thread: the document is made on the dispatcher's thread. Returns null when
        /// the file can't be read as a document.
        /// </summary>
        public static FlowDocument Load(string fileName, Dispatcher dispatcher)
        {
            try
            {
                var xaml = File.ReadAllText(fileName);
                return dispatcher.Invoke(() => (FlowDocument)XamlReader.Parse(xaml));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A new note gets its file here.
        /// </summary>
        public static void Save(SecretNote note)
        {
            if (note.IsNew)
                note.FileName = Path.Combine(folder, note.Id + ".xaml");
            File.WriteAllText(note.FileName, XamlWriter.Save(note.Document));
        }

        public static void Delete(string fileName)
        {
            File.Delete(fileName);
        }
    }
}
