using System;

namespace SecretNotes.Models
{
    /// <summary>
    /// DateTimeStore gives the time that note dates are measured against.
    /// </summary>
    public static class DateTimeStore
    {
        /// <summary>
        /// The current time, read anew each time.
        /// </summary>
        public static DateTime DateTimeNow => DateTime.Now;
    }
}
