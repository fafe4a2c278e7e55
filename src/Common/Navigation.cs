using SecretNotes;
using System;

namespace Common
{
    /// <summary>
    /// Hands a note on to the handler that NotesDesk registers for deleting it.
    /// </summary>
    public static class Navigation
    {
        private static Action<SecretNote> secretTextHandler;

        public static void ToSecretText(Action<SecretNote> handler)
        {
            secretTextHandler = handler;
        }

        public static void ToSecretText(SecretNote note)
        {
            secretTextHandler(note);
        }
    }
}
