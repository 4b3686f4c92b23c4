namespace LicenseManager
{
    /// <summary>
    /// Distinguishes a local license from the server and client sides of a borrowed one.
    /// </summary>
    public enum CmLicenseBorrowType
    {
        StandardLicense,
        BorrowServer,
        BorrowClient
    }
}
