/*
 * Looks up fixed English texts by enum key through one shared instance.
 */
using SecretNotes.Interfaces;
using System.Collections.Generic;

namespace SecretNotes
{
    /// <summary>
    /// The program's texts by key.
    /// </summary>
    public sealed class Localization
    {
        public static Localization Default { get; } = new Localization();

        /// <summary>
        /// Ex_211 is the only key that has a text here.
        /// </summary>
        private readonly Dictionary<Locals.DeveloperMessagesList, string> texts = new Dictionary<Locals.DeveloperMessagesList, string>
        {
            { Locals.DeveloperMessagesList.Ex_211, "This note could not be loaded." }
        };

        public string GetString(Locals.DeveloperMessagesList key)
        {
            // A key that is not listed throws KeyNotFoundException from the dictionary indexer.
            return texts[key];
        }
    }
}
