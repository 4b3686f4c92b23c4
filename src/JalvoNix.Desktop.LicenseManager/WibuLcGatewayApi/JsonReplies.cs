namespace WibuLcGatewayApi
{
    /// <summary>
    /// Reply to a ticket query: the ticket with its licenses and the container types they name by id.
    /// </summary>
    public class JsonTicketInformation : JsonMessage
    {
        public JsonTicket ticket;
        public JsonCmContainerType[] cmContainerTypes;
    }

    /// <summary>
    /// Reply carrying a file: an update or a license information file in Result.content.
    /// </summary>
    public class JsonFileMessage : JsonMessage
    {
        public JsonFile Result;

        public class JsonFile
        {
            public string content;
        }
    }
}
