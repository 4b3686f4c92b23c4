namespace JalvoNix.Desktop.LicenseManager
{
    /// <summary>
    /// Strongly typed access to the Captions.resx strings.
    /// </summary>
    internal class Captions
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal Captions()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("JalvoNix.Desktop.LicenseManager.Captions", typeof(Captions).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string UpdatingTicketInformation => ResourceManager.GetString("UpdatingTicketInformation", Culture);

        internal static string CreateContainer => ResourceManager.GetString("CreateContainer", Culture);
    }
}
