/*
 * These classes mirror the JSON messages of a license gateway: a return message with codes and
 * texts, container types, licenses with a bit mask of allowed actions, and tickets that group
 * licenses. Only two classes hold logic. GetCategory derives a container category from CmActId,
 * and JsonLicense exposes each action bit as a boolean property.
 */
using System;
using System.Web.Script.Serialization;

namespace WibuLcGatewayApi
{
    public class JsonMessage
    {
        public JsonReturnMessage ReturnMessage;

        public class JsonReturnMessage
        {
            public uint ReturnCode;
            public string ErrorText;
            public uint InternalErrorCode;
            public string InternalErrorText;
            public string Version;
        }
    }

    public class JsonCmContainerType
    {
        public uint Id;
        public uint FirmCode;
        public string CmActId;
        public string Name;

        public enum Category {CmDongle, CmActLicense, CmCloudContainer, CmCloudLiteContainer, ExternalContainer};

        /// <summary>
        /// Exact identifiers are checked before the first character, so "2zzy" gives
        /// ExternalContainer even though it starts with "2". Any other leading character falls back
        /// to CmActLicense. CmActId must be non-null and non-empty, or the Substring step throws.
        /// </summary>
        public Category GetCategory()
        {
            if (CmActId == "2zzy")
                return Category.ExternalContainer;

            if (CmActId == "2zzz")
                return Category.CmCloudLiteContainer;

            if (CmActId == "1000" || CmActId == "0000")
                return Category.CmDongle;

            string actIdStart = CmActId.Substring(0, 1);

            if (actIdStart == "2")
                return Category.CmActLicense;

            if (actIdStart == "3")
                return Category.CmCloudContainer;

            return Category.CmActLicense;
        }
    }

    public class JsonLicense
    {
        public uint Id;
        public string Name;
        public string ItemId;
        public uint ActionMask;
        public uint[] CmContainerTypeIds;
        public string CmContainer;
        public uint? ActivationDate;

        /// <summary>
        /// Each value is a single bit, so several of them combine in ActionMask.
        /// </summary>
        public enum Action { Activate = 1, Deactivate = 2, Reactivate = 4, Confirm = 8, SplitLicenses = 16, SplitUnits = 32 }

        public bool ActionActivate { get { return IsActionPossible(Action.Activate); } }
        public bool ActionDeactivate { get { return IsActionPossible(Action.Deactivate); } }
        public bool ActionReactivate { get { return IsActionPossible(Action.Reactivate); } }
        public bool ActionConfirm { get { return IsActionPossible(Action.Confirm); } }
        public bool ActionSplitLicenses { get { return IsActionPossible(Action.SplitLicenses); } }
        public bool ActionSplitUnits { get { return IsActionPossible(Action.SplitUnits); } }

        /// <summary>
        /// Returns true only when every bit of the action is set in ActionMask. With ActionMask 5,
        /// Activate and Reactivate are true and Deactivate is false.
        /// </summary>
        private bool IsActionPossible(Action action)
        {
            return ((ActionMask & (uint)action) == (uint)action);
        }
    }

    public class JsonTicket
    {
        public String Id;
        public JsonLicense[] licenses;
        public Boolean tempBlocked;
    }
}
