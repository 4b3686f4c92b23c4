namespace JalvoNix.Desktop.LicenseManager
{
    /// <summary>
    /// Strongly typed access to the Sentences.resx strings.
    /// </summary>
    internal class Sentences
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal Sentences()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("JalvoNix.Desktop.LicenseManager.Sentences", typeof(Sentences).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string ErrorX0ContactingServer => ResourceManager.GetString("ErrorX0ContactingServer", Culture);

        internal static string TicketShoulbBeInFormat => ResourceManager.GetString("TicketShoulbBeInFormat", Culture);

        internal static string ErrorDuringActivatingLicense => ResourceManager.GetString("ErrorDuringActivatingLicense", Culture);

        internal static string ErrorDuringDeactivatingLicense => ResourceManager.GetString("ErrorDuringDeactivatingLicense", Culture);

        internal static string ErrorDuringSynchronizingContainer => ResourceManager.GetString("ErrorDuringSynchronizingContainer", Culture);

        internal static string ContainerIsUpToDate => ResourceManager.GetString("ContainerIsUpToDate", Culture);
    }
}
