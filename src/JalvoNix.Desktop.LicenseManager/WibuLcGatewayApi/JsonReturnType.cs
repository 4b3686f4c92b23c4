namespace WibuLcGatewayApi
{
    /// <summary>
    /// Result of a gateway call; only Ok is treated as success by GetError.
    /// </summary>
    public enum JsonReturnType
    {
        Ok,
        ClientError,
        TemporarilyUnreachable,
        ServerError,
        ServerNotFound,
        ServerFormatError,
        UnknownError
    }
}
