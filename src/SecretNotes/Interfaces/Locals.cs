namespace SecretNotes.Interfaces
{
    /// <summary>
    /// The keys of the program's localized texts.
    /// </summary>
    public static class Locals
    {
        public enum DeveloperMessagesList
        {
            Ex_211
        }
    }
}
