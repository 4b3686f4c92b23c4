/*
 * Shared base for the license handlers: holds the config, builds the gateway client and CodeMeter
 * wrapper on first use, and turns errors into exceptions. Both objects are created lazily from the
 * config. Its server address, firm code and activation id are therefore read at first access, not
 * at construction.
 */
using System;
using JalvoNix.Desktop.LicenseManager.Helpers;

namespace JalvoNix.Desktop.LicenseManager.Wibu.Handlers
{
    internal class HandlerBase<T> where T : HandlerBaseConfig
    {
        private readonly Lazy<WibuLcGatewayApi.CodeMeterWrapper> _codeMeterWrapper;
        private readonly Lazy<WibuLcGatewayApi.GatewayCall> _gatewayCall;

        public HandlerBase(T config)
        {
            Config = config;

            _gatewayCall = new Lazy<WibuLcGatewayApi.GatewayCall>(CreateGatewayCall);
            _codeMeterWrapper = new Lazy<WibuLcGatewayApi.CodeMeterWrapper>(CreateCodeMeterWrapper);
        }

        protected T Config { get; }

        protected ITextSink Log => Config.Log;

        protected WibuLcGatewayApi.GatewayCall GatewayCall => _gatewayCall.Value;

        protected WibuLcGatewayApi.CodeMeterWrapper CodeMeterWrapper => _codeMeterWrapper.Value;

        private WibuLcGatewayApi.GatewayCall CreateGatewayCall()
        {
            return new WibuLcGatewayApi.GatewayCall(Config.ServerUrl);
        }

        private WibuLcGatewayApi.CodeMeterWrapper CreateCodeMeterWrapper()
        {
            var cmContainerType = new WibuLcGatewayApi.JsonCmContainerType
            {
                FirmCode = Config.FirmCode,
                CmActId = Config.CmActId
            };
            return new WibuLcGatewayApi.CodeMeterWrapper(cmContainerType);
        }

        /// <summary>
        /// The derived handlers' Execute methods catch only InvalidSingleOperationException, so an
        /// override returning another type would escape them.
        /// </summary>
        protected virtual Exception CreateException(string message, Exception innerException = null)
        {
            return new InvalidSingleOperationException(message, innerException);
        }

        /// <summary>
        /// Returns an error text for the gateway result; the handlers treat a null or empty text as
        /// success.
        /// </summary>
        protected string GetError(WibuLcGatewayApi.JsonReturnType value, WibuLcGatewayApi.JsonMessage.JsonReturnMessage message)
        {
            return WibuHelper.GetError(value, message);
        }
    }
}
