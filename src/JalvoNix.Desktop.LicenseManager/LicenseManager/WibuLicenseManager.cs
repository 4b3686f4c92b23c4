/*
 * Wraps the CodeMeter API to list licenses on local and network servers, to borrow and return
 * licenses between a server container and a local client container, and to exchange remote update
 * buffers. Each public operation opens a handle through CmAccess2 for each step, calls the
 * matching Cm function, and releases the handle. The resulting byte buffers are passed to the next
 * step and logged through Logging. When a call fails, the private helpers release the handle they
 * were given and then throw an Exception carrying the last CodeMeter error code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Timers;

using CodeMeter;

namespace LicenseManager
{
    public class WibuLicenseManager
    {
        /// <summary>
        /// This firm code goes into every transfer request and filters containers and box contents.
        /// </summary>
        uint firmCode;
        /// <summary>
        /// One API object serves all calls; each handle obtained from it is released on its own
        /// after its step.
        /// </summary>
        Api cmApi = null;
        Logging logging;

        public WibuLicenseManager(uint firmCode, string baseLogPath)
        {
            this.firmCode = firmCode;
            this.logging = new Logging(baseLogPath, firmCode);

            cmApi = new Api();
        }

        /// <summary>
        /// Lists licenses from localhost first. When includeRemoteServers is set, it then lists
        /// each server that CmGetServers reports over IPv4 or IPv6. Results from each server are
        /// appended in that order without merging. A server that cannot be opened adds nothing. A
        /// null cmContainer lists licenses from every visible container.
        /// </summary>
        public CmLicense[] ListAllLicenses(bool includeRemoteServers, bool includeUserInformation, CmContainer cmContainer)
        {
            List<string> servers = new List<string>();

            servers.Add("localhost");

            if (includeRemoteServers)
                foreach (string s in cmApi.CmGetServers(CmGetServersOption.CmGetServersOptionIpV4 | CmGetServersOption.CmGetServersOptionIpV6))
                    servers.Add(s);

            CmLicense[] licenses = new CmLicense[0];

            foreach (string server in servers)
                licenses = licenses.Concat(ListLicensesSingleServer(server, includeUserInformation, cmContainer)).ToArray();

            return licenses;
        }

        /// <summary>
        /// Borrows serverLicense into the local client container in five dependent steps. The
        /// client's request feeds the server transfer, the transfer's update is imported on the
        /// client, and the client's receipt is confirmed on the server. Each handle is reopened for
        /// its step and released after it. The request, update and receipt are logged with the
        /// extensions WibuCmRaC, WibuCmRaU and WibuCmRaR.
        /// </summary>
        public void BorrowLicense(CmContainer borrowClientContainer, CmLicense serverLicense, uint borrowSeconds)
        {
            byte[] request, update, receipt;
            CmTimeExtended expirationTime;

            // 1) create request from borrow client CmContainer
            // ************************************************
            var hcmseClient = GetHandleContainer(borrowClientContainer, false);

            request = CreatePushRequest(hcmseClient);
            logging.WriteFile("WibuCmRaC", request, borrowClientContainer);
            cmApi.CmRelease(hcmseClient);

            // 2 Borrow on server license
            // **************************
            expirationTime = new CmTimeExtended(DateTime.Now.AddSeconds(borrowSeconds));
            var hcmseServerLicense = GetHandleLicense(serverLicense, true);

            // The transfer is requested with the commit flag. Its result is the update that step 3
            // must import on the client.
            update = DoBorrow(hcmseServerLicense, request, expirationTime);
            logging.WriteFile("WibuCmRaU", update, borrowClientContainer);
            cmApi.CmRelease(hcmseServerLicense);


            // 3) Import update into borrow client container (add the borrowed license)
            // *************************************************************************
            hcmseClient = GetHandleContainer(borrowClientContainer, false);
            ImportUpdate(hcmseClient, update);

            // 4) create receipt for server License
            // ************************************
            receipt = CreateReceipt(hcmseClient);
            logging.WriteFile("WibuCmRaR", receipt, borrowClientContainer);
            cmApi.CmRelease(hcmseClient);

            // 5) confirm
            // **********
            hcmseServerLicense = GetHandleLicense(serverLicense, true);

            // The receipt from step 4 is sent back to the server license. ImportLtReceipt performs
            // only this step.
            DoConfirmTransfer(hcmseServerLicense, receipt);
            cmApi.CmRelease(hcmseServerLicense);
        }
        /// <summary>
        /// Runs only the confirmation step of a transfer, for a receipt received as text. The text
        /// is converted to UTF-8 bytes before it reaches the server license handle.
        /// </summary>
        public void ImportLtReceipt(CmLicense serverLicense, string receipt)
        {
            var hcmseServerLicense = GetHandleLicense(serverLicense, true);

            DoConfirmTransfer(hcmseServerLicense, UTF8Encoding.UTF8.GetBytes(receipt));
            cmApi.CmRelease(hcmseServerLicense);
        }

        /// <summary>
        /// Returns a borrowed client license with the same five-step exchange as BorrowLicense,
        /// using return requests in place of borrow requests. The server license is not passed in.
        /// It is looked up from the client license's transfer data before the request is built, so
        /// its server must be reachable through ListAllLicenses at that moment.
        /// </summary>
        public void ReturnLicense(CmLicense clientLicense)
        {
            byte[] request, update, receipt;

            // 1) create request from borrow client CmContainer
            // ************************************************
            var hcmseClientLicense = GetHandleLicense(clientLicense, false);
            // This must run while the client license handle is open, because it reads that
            // handle's transfer data. If nothing matches, it releases the handle and throws.
            CmLicense serverLicense = GetServerLicenseForClientLicense(hcmseClientLicense);

            request = CreateReturnRequest(hcmseClientLicense);
            logging.WriteFile("WibuCmRaC", request, clientLicense.CmContainer);
            cmApi.CmRelease(hcmseClientLicense);

            // 2 Return on server license
            // **************************
            var hcmseServerLicense = GetHandleLicense(serverLicense, true);

            update = DoReturn(hcmseServerLicense, request);
            logging.WriteFile("WibuCmRaU", update, clientLicense.CmContainer);
            cmApi.CmRelease(hcmseServerLicense);


            // 3) Import update into borrow client container (remove the borrowed license)
            // ****************************************************************************
            var hcmseClient = GetHandleContainer(clientLicense.CmContainer, false);
            ImportUpdate(hcmseClient, update);

            // 4) create receipt for server License
            // ************************************
            receipt = CreateReceipt(hcmseClient);
            logging.WriteFile("WibuCmRaR", receipt, clientLicense.CmContainer);
            cmApi.CmRelease(hcmseClient);

            // 5) confirm
            // **********
            hcmseServerLicense = GetHandleLicense(serverLicense, true);

            DoConfirmTransfer(hcmseServerLicense, receipt);
            cmApi.CmRelease(hcmseServerLicense);
        }

        public void RenewLicense(CmLicense clientLicense, uint borrowSeconds)
        {
            throw new Exception("Not implemented in CodeMeter 6.0.");
        }

        /// <summary>
        /// Returns containers whose identifier equals cmContainerId and whose firm code matches
        /// this instance. It searches the local machine when server is null and the named server
        /// otherwise. The identifier is CmActId, extended with "-" and TelephoneId when that value
        /// is nonzero. A container without box info matches only when cmContainerId is "1000".
        /// Results come back ordered by each container's ToString text.
        /// </summary>
        public CmContainer[] GetCmContainers(string cmContainerId, string server)
        {
            var option = CmAccessOption.CmAccessLocal;
            if (server != null)
                option = CmAccessOption.CmAccessAnyNet;

            var ha = new CmAccess2();
            ha.Ctrl |= CmAccess.Option.CmAccessSubSystem;

            if (server != null)
                ha.Servername = server;

            // This subsystem handle is used only to list the visible boxes and is released right
            // after.
            var hcmseSystem = cmApi.CmAccess2(option, ha);
            var boxes = cmApi.CmGetBoxes(hcmseSystem, CmGetBoxesOption.CmGetBoxesOptionVisible);

            cmApi.CmRelease(hcmseSystem);

            SortedList<string, CmContainer> result = new SortedList<string, CmContainer>();



            foreach (var box in boxes)
            {
                var hcc = new CmContainer(box.BoxMask, box.SerialNumber);


                var haItem = new CmAccess2();
                haItem.SerialNumber = box.SerialNumber;
                haItem.BoxMask = box.BoxMask;
                haItem.Ctrl |= CmAccess.Option.CmAccessNoLegacy;

                ha.Ctrl |= CmAccess.Option.CmAccessWithListExt;

                if (server != null)
                    haItem.Servername = server;

                HCMSysEntry hcmseItem = cmApi.CmAccess2(option, haItem);
                // Each box is opened by its own mask and serial to read its box or dongle info.
                // That handle is released before the identifier is compared.
                CmActLicenseInfo2 cmActLicenseInfo = (CmActLicenseInfo2)cmApi.CmGetInfo(hcmseItem, CmGetInfoOption.CmGetInfoOptionBoxOrDongleInfo);
                cmApi.CmRelease(hcmseItem);

                if (cmActLicenseInfo != null)
                {
                    string cmId = cmActLicenseInfo.CmActId;
                    // For example, CmActId "ABC" with TelephoneId 7 gives "ABC-7", while
                    // TelephoneId 0 leaves "ABC".
                    if (cmActLicenseInfo.TelephoneId != 0)
                        cmId = string.Format("{0}-{1}", cmActLicenseInfo.CmActId, cmActLicenseInfo.TelephoneId);

                    // SortedList.Add throws ArgumentException if two matching containers produce
                    // the same ToString text.
                    if (cmId == cmContainerId && cmActLicenseInfo.FirmCode == firmCode)
                        result.Add(hcc.ToString(), hcc);
                }
                else
                {
                    if (cmContainerId == "1000")
                        result.Add(hcc.ToString(), hcc);
                }
            }

            // Copies the values into a plain array in key order. An empty array means nothing
            // matched.
            CmContainer[] hccs = new CmContainer[result.Count];

            for (int i = 0; i < result.Count; i++)
                hccs[i] = result.Values[i];

            return hccs;
        }

        /// <summary>
        /// Returns the local containers with cmContainerId. If none exist, it imports the license
        /// file at lifFileName to create one. After that import it requires exactly one match and
        /// throws otherwise. If one or more containers already exist, they are returned as found
        /// and the file is not read.
        /// </summary>
        public CmContainer[] GetBorrowClientCmContainers(string cmContainerId, string lifFileName)
        {
            CmContainer[] cmContainer = GetCmContainers(cmContainerId, null);

            if (cmContainer.Length == 0)
            {
                if (lifFileName == null)
                    throw new Exception("No local borrow CmContainer found.");

                // The file is read as text, turned into UTF-8 bytes by RegisterCmContainer and
                // imported through ImportLif before the second search.
                RegisterCmContainer(ReadFileToBuffer(lifFileName));

                cmContainer = GetCmContainers(cmContainerId, null);

                if (cmContainer.Length != 1)
                    throw new Exception("Automatic creation of local borrow CmContainer failed.");

                return cmContainer;
            }
            else
                return cmContainer;
        }

        /// <summary>
        /// Creates a remote update request for this firm code on the container and returns it as
        /// UTF-8 text. SetRemoteUpdateBuffer imports the matching update text into the same
        /// container.
        /// </summary>
        public string GetRemoteContextBuffer(CmContainer cmContainer)
        {
            var hcmseFirmItem = GetHandleFirmItem(cmContainer, false);

            byte[] request = CreateRequestToFsb(hcmseFirmItem);
            cmApi.CmRelease(hcmseFirmItem);

            return UTF8Encoding.UTF8.GetString(request);
        }

        public void SetRemoteUpdateBuffer(string update, CmContainer cmContainer)
        {
            var hcmseClient = GetHandleContainer(cmContainer, false);

            ImportUpdateFromFsb(hcmseClient, UTF8Encoding.UTF8.GetBytes(update));
            cmApi.CmRelease(hcmseClient);
        }
        /// <summary>
        /// Registers a license file given as text by importing its UTF-8 bytes through the local
        /// subsystem.
        /// </summary>
        public void RegisterCmContainer(string lif)
        {
            ImportLif(UTF8Encoding.UTF8.GetBytes(lif));
        }

        /// <summary>
        /// Opens a handle on a whole container by box mask and serial. Access is local by default;
        /// isRemote selects shared access instead. Throws when CmAccess2 returns null. Every call
        /// in this class passes false.
        /// </summary>
        private HCMSysEntry GetHandleContainer(CmContainer cmContainer, bool isRemote)
        {
            CmAccess2 ha = new CmAccess2();

            ha.BoxMask = cmContainer.Mask;
            ha.SerialNumber = cmContainer.Serial;
            ha.Ctrl |= CmAccess.Option.CmAccessNoLegacy;
            ha.Ctrl |= CmAccess.Option.CmAccessWithListExt;

            CmAccessOption option = CmAccessOption.CmAccessLocal;

            if (isRemote)
                option = CmAccessOption.CmAccessShared;

            HCMSysEntry hcmseClient = cmApi.CmAccess2(option, ha);

            if (hcmseClient == null)
                throw new Exception(string.Format("CmContainer {0} not found.", cmContainer.ToString()));

            return hcmseClient;
        }
        /// <summary>
        /// Works like GetHandleContainer but also targets this firm code with product code 0.
        /// GetRemoteContextBuffer creates its request from this handle.
        /// </summary>
        private HCMSysEntry GetHandleFirmItem(CmContainer cmContainer, bool isRemote)
        {
            CmAccess2 ha = new CmAccess2();

            ha.BoxMask = cmContainer.Mask;
            ha.SerialNumber = cmContainer.Serial;
            ha.FirmCode = firmCode;
            ha.ProductCode = 0;
            ha.Ctrl |= CmAccess.Option.CmAccessNoLegacy;
            ha.Ctrl |= CmAccess.Option.CmAccessWithListExt;

            CmAccessOption option = CmAccessOption.CmAccessLocal;

            if (isRemote)
                option = CmAccessOption.CmAccessShared;

            HCMSysEntry hcmseClient = cmApi.CmAccess2(option, ha);

            if (hcmseClient == null)
                throw new Exception(string.Format("CmContainer {0} not found.", cmContainer.ToString()));

            return hcmseClient;
        }

        /// <summary>
        /// Opens a handle on one license identified by firm code, product code, product item
        /// reference and container. The borrow, return and receipt flows open server licenses with
        /// shared access and client licenses locally.
        /// </summary>
        private HCMSysEntry GetHandleLicense(CmLicense license, bool isRemote)
        {
            CmAccess2 ha = new CmAccess2();

            ha.FirmCode = license.FirmCode;
            ha.ProductCode = license.ProductCode;
            ha.ProductItemReference = license.ProductItemReference;
            ha.BoxMask = license.CmContainer.Mask;
            ha.SerialNumber = license.CmContainer.Serial;
            ha.Ctrl |= CmAccess.Option.CmAccessNoLegacy;
            ha.Ctrl |= CmAccess.Option.CmAccessWithListExt;

            CmAccessOption option = CmAccessOption.CmAccessLocal;

            if (isRemote)
                option = CmAccessOption.CmAccessShared;

            HCMSysEntry hcmseLicense = cmApi.CmAccess2(option, ha);

            if (hcmseLicense == null)
                throw new Exception(string.Format("License {0}:{1} not found.", license.FirmCode, license.ProductCode));

            return hcmseLicense;
        }

        /// <summary>
        /// Finds the server license that a client license was borrowed from. The client's transfer
        /// data names the server container through TransferBoxMask and TransferSerialNumber. All
        /// servers are searched for borrow-server licenses in that container with the same firm and
        /// product code. The first license whose transfer history holds the client's TransferId is
        /// returned. On success the client handle stays open; when nothing matches, it is released
        /// before the exception.
        /// </summary>
        private CmLicense GetServerLicenseForClientLicense(HCMSysEntry hcmseClientLicense)
        {
            CmBoxEntry2 cmBoxEntry = (CmBoxEntry2)cmApi.CmGetInfo(hcmseClientLicense, CmGetInfoOption.CmGetInfoOptionLtLicenseData);
            CmContainer boxContainer = new CmContainer(cmBoxEntry.TransferBoxMask, cmBoxEntry.TransferSerialNumber);

            foreach (CmLicense serverLicense in ListAllLicenses(true, false, boxContainer))
            {
                if (serverLicense.LicenseBorrowType == CmLicenseBorrowType.BorrowServer)
                {
                    if (cmBoxEntry.FirmCode == serverLicense.FirmCode && cmBoxEntry.ProductCode == serverLicense.ProductCode &&
                        cmBoxEntry.TransferBoxMask == serverLicense.Mask && cmBoxEntry.TransferSerialNumber == serverLicense.Serial)
                    {
                        CmAccess2 ha = new CmAccess2();

                        ha.Servername = serverLicense.Server;
                        ha.BoxMask = serverLicense.Mask;
                        ha.SerialNumber = serverLicense.Serial;
                        ha.FirmCode = serverLicense.FirmCode;
                        ha.ProductCode = serverLicense.ProductCode;
                        ha.ProductItemReference = serverLicense.ProductItemReference;
                        ha.Ctrl |= CmAccess.Option.CmAccessNoLegacy;
                        ha.Ctrl |= CmAccess.Option.CmAccessWithListExt;

                        // The license is opened by server name with shared access, so its history
                        // is read from the server that reported it.
                        var hcmseServerLicense = cmApi.CmAccess2(CmAccessOption.CmAccessShared, ha);
                        var transferhistory = (CmLtHistory[])cmApi.CmGetInfo(hcmseServerLicense, CmGetInfoOption.CmGetInfoOptionLtLicenseHistory);

                        cmApi.CmRelease(hcmseServerLicense);

                        // Transfer IDs are byte arrays, so CompareTransferId compares their
                        // contents rather than their references.
                        foreach (var history1 in transferhistory)
                            if (CompareTransferId(history1.TransferId, cmBoxEntry.TransferId))
                                return serverLicense;
                    }
                }
            }

            cmApi.CmRelease(hcmseClientLicense);
            throw new Exception("Server License not found.");
        }

        /// <summary>
        /// Builds a borrow request from the client container handle. The bytes go to DoBorrow on
        /// the server license.
        /// </summary>
        private byte[] CreatePushRequest(HCMSysEntry hcmseClient)
        {
            CmLtRequest ltRequest = new CmLtRequest();

            ltRequest.FirmCode = firmCode;

            byte[] cmLtRequest;
            CmLtFlags ltFlags = CmLtFlags.CmLtCommandCreateBorrowRequest;

            if (!cmApi.CmLtCreateContext(hcmseClient, ltFlags, ltRequest, null, out cmLtRequest))
            {
                var errorCode = cmApi.CmGetLastErrorCode2();
                cmApi.CmRelease(hcmseClient);

                throw new Exception(errorCode.ToString());
            }

            return cmLtRequest;
        }
        /// <summary>
        /// Builds a return request from the client license handle for DoReturn.
        /// </summary>
        private byte[] CreateReturnRequest(HCMSysEntry hcmseClientLicense)
        {
            CmLtRequest ltRequest = new CmLtRequest();

            ltRequest.FirmCode = firmCode;

            byte[] cmLtRequest;
            CmLtFlags ltFlags = CmLtFlags.CmLtCommandCreateReturnRequest;

            if (!cmApi.CmLtCreateContext(hcmseClientLicense, ltFlags, ltRequest, null, out cmLtRequest))
            {
                var errorCode = cmApi.CmGetLastErrorCode2();
                cmApi.CmRelease(hcmseClientLicense);

                throw new Exception(errorCode.ToString());
            }

            return cmLtRequest;
        }
        /// <summary>
        /// Builds a remote update request from a firm item handle for GetRemoteContextBuffer.
        /// </summary>
        private byte[] CreateRequestToFsb(HCMSysEntry hcmseFirmItem)
        {
            CmLtRequest ltRequest = new CmLtRequest();

            ltRequest.FirmCode = firmCode;

            byte[] cmLtRequest;
            CmLtFlags ltFlags = CmLtFlags.CmLtCommandCreateRemoteUpdateRequest;

            if (!cmApi.CmLtCreateContext(hcmseFirmItem, ltFlags, ltRequest, null, out cmLtRequest))
            {
                var errorCode = cmApi.CmGetLastErrorCode2();
                cmApi.CmRelease(hcmseFirmItem);

                throw new Exception(errorCode.ToString());
            }

            return cmLtRequest;
        }
        /// <summary>
        /// Creates a receipt on the client after an update has been imported. Both BorrowLicense
        /// and ReturnLicense pass it to DoConfirmTransfer.
        /// </summary>
        private byte[] CreateReceipt(HCMSysEntry hcmseClient)
        {
            CmLtRequest ltRequest = new CmLtRequest();

            ltRequest.FirmCode = firmCode;

            byte[] cmLtReceipt;
            CmLtFlags ltFlags = CmLtFlags.CmLtCommandCreateBorrowRequest;

            if (!cmApi.CmLtCreateReceipt(hcmseClient, ltFlags, ltRequest, out cmLtReceipt))
            {
                var errorCode = cmApi.CmGetLastErrorCode2();
                cmApi.CmRelease(hcmseClient);

                throw new Exception(errorCode.ToString());
            }

            return cmLtReceipt;
        }
        /// <summary>
        /// Imports a transfer update into the client container. On failure the client handle is
        /// released and the error code is thrown.
        /// </summary>
        private void ImportUpdate(HCMSysEntry hcmseClient, byte[] update)
        {
            CmLtFlags ltFlags = CmLtFlags.CmLtCommandCreateBorrowRequest;

            if (!cmApi.CmLtImportUpdate(hcmseClient, ltFlags, update))
            {
                var errorCode = cmApi.CmGetLastErrorCode2();
                cmApi.CmRelease(hcmseClient);

                throw new Exception(errorCode.ToString());
            }
        }
        /// <summary>
        /// Imports a remote update answer. It uses the remote update command flag, not the borrow
        /// flag that ImportUpdate uses.
        /// </summary>
        private void ImportUpdateFromFsb(HCMSysEntry hcmseClient, byte[] update)
        {
            CmLtFlags ltFlags = CmLtFlags.CmLtCommandCreateRemoteUpdateRequest;

            if (!cmApi.CmLtImportUpdate(hcmseClient, ltFlags, update))
            {
                var errorCode = cmApi.CmGetLastErrorCode2();
                cmApi.CmRelease(hcmseClient);

                throw new Exception(errorCode.ToString());
            }
        }

        /// <summary>
        /// Executes the borrow on the server license with the commit flag and the given expiration.
        /// Returns the update for the client.
        /// </summary>
        private byte[] DoBorrow(HCMSysEntry hcmseServerLicense, byte[] request, CmTime BorrowExpTime)
        {
            CmLtTransfer ltTransfer = new CmLtTransfer();
            ltTransfer.BorrowExpirationTime = BorrowExpTime;
            ltTransfer.Ctrl = CmLtTransfer.Option.CmLtTransferFlagsCommit;

            byte[] cmLtUpdate;
            CmLtFlags ltFlags = CmLtFlags.CmLtCommandCreateBorrowRequest;

            if (!cmApi.CmLtDoTransfer(hcmseServerLicense, ltFlags, ltTransfer, request, out cmLtUpdate))
            {
                var errorCode = cmApi.CmGetLastErrorCode2();
                cmApi.CmRelease(hcmseServerLicense);

                throw new Exception(errorCode.ToString());
            }

            return cmLtUpdate;
        }
        /// <summary>
        /// Works like DoBorrow but for a return request, and sets no expiration.
        /// </summary>
        private byte[] DoReturn(HCMSysEntry hcmseServerLicense, byte[] request)
        {
            CmLtTransfer ltTransfer = new CmLtTransfer();

            ltTransfer.Ctrl = CmLtTransfer.Option.CmLtTransferFlagsCommit;

            byte[] cmLtUpdate;
            CmLtFlags ltFlags = CmLtFlags.CmLtCommandCreateReturnRequest;

            if (!cmApi.CmLtDoTransfer(hcmseServerLicense, ltFlags, ltTransfer, request, out cmLtUpdate))
            {
                var errorCode = cmApi.CmGetLastErrorCode2();
                cmApi.CmRelease(hcmseServerLicense);

                throw new Exception(errorCode.ToString());
            }

            return cmLtUpdate;
        }
        /// <summary>
        /// Sends a client receipt to the server license to confirm a borrow or a return.
        /// </summary>
        private void DoConfirmTransfer(HCMSysEntry hcmseServerLicense, byte[] receipt)
        {
            CmLtFlags ltFlags = CmLtFlags.CmLtCommandCreateBorrowRequest;

            if (!cmApi.CmLtConfirmTransfer(hcmseServerLicense, ltFlags, receipt))
            {
                var errorCode = cmApi.CmGetLastErrorCode2();
                cmApi.CmRelease(hcmseServerLicense);

                throw new Exception(errorCode.ToString());
            }
        }
        /// <summary>
        /// Returns true only when both arrays have the same length and equal bytes at every index.
        /// Two empty arrays compare equal.
        /// </summary>
        private bool CompareTransferId(byte[] transferId1, byte[] transferId2)
        {
            if (transferId1.Length != transferId2.Length)
                return false;

            for (int i = 0; i < transferId1.Length; i++)
                if (transferId1[i] != transferId2[i])
                    return false;

            return true;
        }

        private string ReadFileToBuffer(string fileName)
        {
            return File.ReadAllText(fileName);
        }
        private void WriteFileFromBuffer(string fileName, string buffer)
        {
            File.WriteAllText(fileName, buffer);
        }

        /// <summary>
        /// Imports a license file through a local subsystem handle. The validation result is
        /// ignored, and the handle is released on both success and failure.
        /// </summary>
        private void ImportLif(byte[] update)
        {
            CmAccess2 ha2 = new CmAccess2();
            ha2.Ctrl = CmAccess.Option.CmAccessSubSystem;

            HCMSysEntry hcmseSystem = cmApi.CmAccess2(CmAccessOption.CmAccessLocal, ha2);

            if (hcmseSystem == null)
                throw new Exception("Subsystem Access Failed.");

            CmFas[] validationResult;

            if (!cmApi.CmExecuteRemoteUpdate(hcmseSystem, CmExecuteRemoteUpdateOption.CmExecuteRemoteUpdateOptionImportLicense, update, null, out validationResult))
            {
                var errorCode = cmApi.CmGetLastErrorCode2();
                cmApi.CmRelease(hcmseSystem);

                throw new Exception(errorCode.ToString());
            }

            cmApi.CmRelease(hcmseSystem);
        }

        /// <summary>
        /// Lists licenses on one server. The name "localhost" uses local access; any other name
        /// uses network access. A server that cannot be opened gives an empty array instead of an
        /// error. Only the container matching cmContainer's mask and serial is searched, unless
        /// cmContainer is null.
        /// </summary>
        public CmLicense[] ListLicensesSingleServer(string server, bool includeUserInformation, CmContainer cmContainer)
        {
            List<CmLicense> cmLicenses = new List<CmLicense>();

            CmAccess2 ha = new CmAccess2();

            ha.Ctrl = CmAccess.Option.CmAccessSubSystem;
            ha.Servername = server;

            CmAccessOption option = CmAccessOption.CmAccessLocal;

            if (server != "localhost")
                option = CmAccessOption.CmAccessAnyNet;

            HCMSysEntry hcmseSystem = cmApi.CmAccess2(option, ha);

            if (hcmseSystem != null)
            {
                CmBoxInfo[] cmBoxes = cmApi.CmGetBoxes(hcmseSystem, CmGetBoxesOption.CmGetBoxesOptionVisible);

                foreach (CmBoxInfo boxInfo in cmBoxes)
                {
                    if (cmContainer == null || (cmContainer.Mask == boxInfo.BoxMask && cmContainer.Serial == boxInfo.SerialNumber))
                        ListLicensesSingleContainer(server, hcmseSystem, cmLicenses, boxInfo);
                }

                // Usage data is read through the same subsystem handle. This must therefore run
                // after all licenses are collected and before the release below.
                if (includeUserInformation)
                    GetCurrentUsageInformation(cmLicenses, hcmseSystem);

                cmApi.CmRelease(hcmseSystem);
            }

            return cmLicenses.ToArray();
        }

        /// <summary>
        /// Appends one license to cmLicenses for each qualifying entry of this firm code in
        /// boxInfo. Entries with a zero firm code, a zero product code or an invalid transfer
        /// status are skipped.
        /// </summary>
        private void ListLicensesSingleContainer(string server, HCMSysEntry hcmseSystem, List<CmLicense> cmLicenses, CmBoxInfo boxInfo)
        {
            CmBoxEntry2[] cmBoxEntries;

            cmBoxEntries = cmApi.CmGetBoxContents2(hcmseSystem, CmGetBoxContentsOption.CmBoxContentsTransferLicenses, firmCode, boxInfo);

            foreach (var cmBoxEntry in cmBoxEntries)
            {
                if (cmBoxEntry.FirmCode != 0 && cmBoxEntry.ProductCode != 0 && (cmBoxEntry.TransferStatus != CmBoxEntry2.Status.CmBoxEntryTransferInvalid))
                {
                    CmAccess2 ha = new CmAccess2();

                    ha.Servername = server;
                    ha.BoxMask = boxInfo.BoxMask;
                    ha.SerialNumber = boxInfo.SerialNumber;
                    ha.FirmCode = cmBoxEntry.FirmCode;
                    ha.ProductCode = cmBoxEntry.ProductCode;
                    ha.ProductItemReference = cmBoxEntry.ProductItemRef;
                    ha.Ctrl |= CmAccess.Option.CmAccessNoLegacy;
                    ha.Ctrl |= CmAccess.Option.CmAccessWithListExt;

                    HCMSysEntry hcmseLicense = cmApi.CmAccess2(CmAccessOption.CmAccessShared, ha);

                    if (hcmseLicense != null)
                    {
                        // All three info blocks are read while the handle is open, because
                        // customData is used after the release below.
                        CmLtTransferOptions cmLtTransferOptions = (CmLtTransferOptions)cmApi.CmGetInfo(hcmseLicense, CmGetInfoOption.CmGetInfoOptionLtLicenseData2);
                        CmBoxEntry2 cmBoxEntryMaster = (CmBoxEntry2)cmApi.CmGetInfo(hcmseLicense, CmGetInfoOption.CmGetInfoOptionLtLicenseData);
                        CmEntryData[] customData = (CmEntryData[])cmApi.CmGetInfo(hcmseLicense, CmGetInfoOption.CmGetInfoOptionCustomData);

                        // Only entries whose ProductItemRef equals their ModuleRef become
                        // licenses. Other entries are released and skipped.
                        if (cmBoxEntryMaster.ProductItemRef != cmBoxEntryMaster.ModuleRef)
                            cmApi.CmRelease(hcmseLicense);
                        else
                        {
                            CmLicenseBorrowType licenseBorrowType = CmLicenseBorrowType.StandardLicense;

                            uint maxBorrowPeriod = 0;

                            // The type is StandardLicense by default. Borrow transfer options with
                            // a depth above zero make it BorrowServer and supply its maximum
                            // borrow period. A nonzero borrow expiration on the entry then makes
                            // it BorrowClient, overriding the server result.
                            if (cmLtTransferOptions != null && (cmLtTransferOptions.TransferType == CmLtTransferOptions.eTransferType.CmLtTransferOptionsValueBorrow) && cmLtTransferOptions.TransferDepth > 0)
                            {
                                licenseBorrowType = CmLicenseBorrowType.BorrowServer;
                                maxBorrowPeriod = cmLtTransferOptions.MaxBorrowPeriod;
                            }

                            if (cmBoxEntry.TransferBorrowExpirationTime.SecondsSince01_01_2000 != 0)
                            {
                                licenseBorrowType = CmLicenseBorrowType.BorrowClient;
                            }

                            uint borrowedLicenses = 0;
                            if (licenseBorrowType == CmLicenseBorrowType.BorrowServer)
                            {
                                // Only borrow servers count lent licenses. The count comes from
                                // this handle's transfer history, so it must be read before the
                                // release.
                                borrowedLicenses = GetAmountOfBorrowedLicenses(hcmseLicense);
                            }

                            cmApi.CmRelease(hcmseLicense);

                            string localName = "";
                            string pcCode1 = null;

                            foreach (var cd in customData)
                            {
                                // These are the upper 16 bits of Ctrl. For example, Ctrl
                                // 0x00010000 gives 1, so that entry cannot set pcCode1.
                                uint reserved = (cd.Ctrl & 0xFFFF0000) >> 16;

                                // localName is decoded as UTF-16 and cut to DataLen characters. If
                                // several custom data entries exist, the last one wins.
                                if (CmConvert.ToGlobalEntryOption(cd.Ctrl) == GlobalEntryOption.CmEntryOptionCustomData)
                                    localName = Encoding.Unicode.GetString(cd.Data).Substring(0, (int)cd.DataLen);

                                // pcCode1 is taken only from a license file identification entry
                                // whose upper bits are zero and whose DataLen is 29. It is decoded
                                // as ASCII.
                                if (CmConvert.ToGlobalEntryOption(cd.Ctrl) == GlobalEntryOption.CmEntryOptionLicenseFileIdentification && reserved == 0 && cd.DataLen == 29)
                                {
                                    pcCode1 = Encoding.ASCII.GetString(cd.Data).Substring(0, (int)cd.DataLen);
                                }
                            }

                            CmLicense lic = new CmLicense(server, new CmContainer(boxInfo.BoxMask, boxInfo.SerialNumber),
                                cmBoxEntryMaster.FirmCode, cmBoxEntryMaster.ProductCode, cmBoxEntryMaster.ProductItemRef,
                                cmBoxEntryMaster.LicenseQuantity, licenseBorrowType, maxBorrowPeriod, localName, borrowedLicenses, pcCode1);

                            // The borrow expiration and the expiration both come from the master
                            // entry and are set after construction.
                            lic.SetBorrowExpirationTime(cmBoxEntryMaster.TransferBorrowExpirationTime);
                            lic.SetExpirationTime(cmBoxEntryMaster.ExpirationTime);

                            cmLicenses.Add(lic);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills in usage figures for licenses collected from the same server. For each license,
        /// the net cluster entry with the same item reference, serial, mask and firm code supplies
        /// the total and free counts. Borrowing users with those same keys supply distinct names in
        /// the form "user(address)". If several clusters match, the last one's values remain.
        /// </summary>
        private void GetCurrentUsageInformation(List<CmLicense> licenses, HCMSysEntry hcmseSystem)
        {
            CmNetInfoCluster[] netInfoClusters = (CmNetInfoCluster[])cmApi.CmGetInfo(hcmseSystem, CmGetInfoOption.CmGetInfoOptionNetClusterInfo);
            CmNetInfoUserExt[] netInfoUsers = (CmNetInfoUserExt[])cmApi.CmGetInfo(hcmseSystem, CmGetInfoOption.CmGetInfoOptionBorrowingUserInfo);

            foreach (CmLicense lic in licenses)
            {
                foreach (CmNetInfoCluster cluster in netInfoClusters)
                {
                    if (lic.ProductItemReference == cluster.ProductItemRef &&
                        lic.Serial == cluster.Serial && lic.Mask == cluster.Mask &&
                        lic.FirmCode == cluster.FirmCode)
                    {
                        List<String> userNames = new List<string>();

                        foreach (CmNetInfoUserExt user in netInfoUsers)
                        {
                            if (lic.ProductItemReference == user.ProductItemRef &&
                                lic.Serial == user.Serial && lic.Mask == user.Mask &&
                                lic.FirmCode == user.FirmCode)
                            {
                                userNames.Add(string.Format("{0}({1})", user.Credential.Username, user.ClientAddress));
                            }
                        }

                        // Licenses lent to borrow clients are added back to the cluster total. A
                        // cluster total of 5 with 2 borrowed gives 7.
                        uint totalLicenses = cluster.TotalLicenses + lic.BorrowedLicenses;

                        lic.SetLicenseStatus(totalLicenses, cluster.FreeLicenses, userNames.Distinct().ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Counts transfer history entries whose status is normally finished. Three entries, two of
        /// them finished, give 2.
        /// </summary>
        private uint GetAmountOfBorrowedLicenses(HCMSysEntry hcmseLicense)
        {
            CmLtHistory[] transferHistory = (CmLtHistory[])cmApi.CmGetInfo(hcmseLicense, CmGetInfoOption.CmGetInfoOptionLtLicenseHistory);
            uint licenseAmount = 0;

            foreach (var th in transferHistory)
            {
                if (th.Status == CmLtHistory.HistoryStatus.CmLtHistoryNormallyFinished)
                    licenseAmount++;
            }

            return licenseAmount;
        }
    }
}
