/*
 * Gateway and CodeMeter settings shared by all handler configs.
 */
namespace JalvoNix.Desktop.LicenseManager.Wibu.Handlers
{
    internal class HandlerBaseConfig
    {
        private ITextSink _log;

        public HandlerBaseConfig()
        {
            
        }

        public uint FirmCode { get; set; }

        public string CmActId { get; set; }

        public string ServerUrl { get; set; }

        /// <summary>
        /// Falls back to a discarding sink so handlers never need a null check; assigning null
        /// restores the fallback on the next read.
        /// </summary>
        public ITextSink Log { get => _log ?? (_log = new NullTextSink()); set => _log = value; }
    }
}
