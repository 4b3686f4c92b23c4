// Stand-in for the licence gateway client (the licence server's client, which cannot be had here). It makes no
// network call and refuses every request: it returns ServerNotFound with a non-null reply carrying an error text.
namespace WibuLcGatewayApi
{
    public class GatewayCall
    {
        private readonly string _serverUrl;

        public GatewayCall(string serverUrl)
        {
            _serverUrl = serverUrl;
        }

        public JsonReturnType GetTicketInformation(string ticket, out JsonTicketInformation info)
        {
            return Refuse(out info);
        }

        public JsonReturnType DoActivation(string ticket, uint firmCode, string contextRequest, string licenseIds, string cmActId, out JsonFileMessage update)
        {
            return Refuse(out update);
        }

        public JsonReturnType DoDeactivation(string ticket, uint firmCode, string contextRequest, string licenseIds, string cmActId, string containerSerialNr, out JsonFileMessage update)
        {
            return Refuse(out update);
        }

        public JsonReturnType DoAutoUpdate(uint firmCode, string contextRequest, string cmActId, out JsonFileMessage update)
        {
            return Refuse(out update);
        }

        public JsonReturnType GetLicenseInformationFile(uint firmCode, string cmActId, out JsonFileMessage lif)
        {
            return Refuse(out lif);
        }

        public JsonReturnType ConfirmLicenseUpdate(string contextRequest, out JsonMessage confirmation)
        {
            return Refuse(out confirmation);
        }

        private JsonReturnType Refuse<T>(out T reply) where T : JsonMessage, new()
        {
            reply = new T
            {
                ReturnMessage = new JsonMessage.JsonReturnMessage
                {
                    ErrorText = $"No licence server here (stand-in for {_serverUrl}): request refused."
                }
            };
            return JsonReturnType.ServerNotFound;
        }
    }
}
