namespace JalvoNix.Desktop.LicenseManager.Wibu.Handlers
{
    /// <summary>
    /// Receives log text; Append adds without a line break, AppendLine adds with one.
    /// </summary>
    interface ITextSink
    {
        void Append(string text);

        void AppendLine(string text);

        void Clear();
    }
}
