using System;
using System.Configuration;

namespace Common
{
    /// <summary>
    /// Settings read from the program's configuration file (appSettings).
    /// </summary>
    public static class Settings
    {
        public static bool SkipConfirmation => Convert.ToBoolean(ConfigurationManager.AppSettings["SkipConfirmation"]);
    }
}
