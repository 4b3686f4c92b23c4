using System;

namespace JalvoNix.Desktop.LicenseManager.Helpers
{
    internal static class SystemHelper
    {
        /// <summary>
        /// Keys are prefixed, so "FirmCode" is read from "JalvoNix_LicenseManager_FirmCode".
        /// </summary>
        public const string EnvironmentVariablePrefix = "JalvoNix_LicenseManager_";

        public static string GetEnvironmentVariable(string key)
        {
            // Reads the machine scope only; user or process variables with the same name are
            // ignored.
            return Environment.GetEnvironmentVariable(EnvironmentVariablePrefix + key,
                                                      EnvironmentVariableTarget.Machine);
        }
    }
}
