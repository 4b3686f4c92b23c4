/*
 * Text sink that discards everything written and ignores Clear, used as the default log so
 * handlers can always write progress.
 */
namespace JalvoNix.Desktop.LicenseManager.Wibu.Handlers
{
    internal class NullTextSink : ITextSink
    {
        #region Initialization
        public NullTextSink()
        {

        }

        #endregion

        #region Methods

        public void Append(string text)
        {
        }

        public void AppendLine(string text)
        {
        }

        public void Clear()
        {
        }
        #endregion
    }
}
