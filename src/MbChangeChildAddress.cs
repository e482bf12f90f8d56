/*
 * A Windows Forms user control, hosted through the FDT interfaces, lets the user move a child
 * device of this Modbus channel from one bus address to another. Init casts the supplied DTM to
 * reach the channel, the control-support kernel, the parameter manager and its dialog container.
 * It then registers the control with the channel, loads the address list and applies the language.
 * The channel returns the list as "address*systemTag" pairs, which are kept in two combo boxes
 * whose indexes must stay paired. OK and Apply validate the chosen address and the new one, then
 * ask the channel to change it. SetAddressInfo takes status pushed from outside and shows it in
 * the status strip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using DRAVEVIO.COMDTM.MODBUS.ControlLib;
using System.Drawing;
using System.Windows.Forms;
using Jigfdt.Fdt100;
using ABBCMInterfaceNet;
using ABBCMFDTComponentNet;
using System.Threading;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Resources;
using System.Globalization;

namespace DRAVEVIO.COMDTM.MODBUS
{
    /// <summary>
    /// Change Child Address User control
    /// </summary>
    public sealed class MbChangeChildAddress : UserControl, IDtmActiveXControl, IUINotify, _IUINotify
    {        
        /// <summary>
        /// Flag to monitor configured state
        /// </summary>
        private bool _IsConfigured = true;
        /// <summary>
        /// Initializing Device DTM
        /// </summary>
        private cSerialCommDTMMain m_objDtm;
        /// <summary>
        /// Store Invoke Id
        /// </summary>
        private string m_sControlInvokeId;
        /// <summary>
        /// Storing Channel DTM object
        /// </summary>
        private cSerialCommDTMChannel m_objDtmChannel;
        /// <summary>
        /// Store Base DTM Controlsupport Object
        /// </summary>
        private SyroMexLib.IBaseDtmControlSupport objsupport;
        /// <summary>
        /// Store Parameter Manager Object
        /// </summary>
        private cSerialCommDTMPM m_objParameterManager;
        /// <summary>
        /// Initializing Dialogue
        /// </summary>
        private IFdtDialog UsrDlg;
        /// <summary>
        /// Store Dialog User Message
        /// </summary>
        private string UsrMsg;
        /// <summary>
        /// Initializing Resource Manager Object
        /// </summary>
        private ResourceManager rsManager;
        /// <summary>
        /// Store Language Selection
        /// </summary>
        private Int64 LangSel = 1033L;
        /// <summary>
        /// Store Poll Address
        /// </summary>
        private string m_PollAddress = String.Empty;
        /// <summary>
        /// Store Tag
        /// </summary>
        private string m_Tag = String.Empty;

        /// <summary>
        /// Initializing Control
        /// </summary>
        public MbChangeChildAddress()
        {
            // InitializeComponent must run first because every control used below is created
            // there; the header texts and captions set here are defaults that ChangeLanguage later
            // replaces with resource strings during Init.
            InitializeComponent();

            commHeader1.LblHeaderDesc = "Communication DTM";
            commHeader1.LblHeaderDevice = "Modbus Communication";
            commHeader1.WindowText = "Device DTM Address";           
         
            //Set Visible State and Visible Button
            ButActionControl.SetButtonCaptions("Close", "Cancel", "Apply", "Help");
            // ChangeLanguage later passes localized captions to SetButtonCaptions in this same
            // order, so the caption order and the handlers wired below must stay in step.
            ButActionControl.VisibleButtons(true, true, true, true);

            // DropDownList stops free typing, so cbOldAddr.Text is either empty or the text of a
            // loaded item. That lets ValidateInput treat non-empty Text as meaning SelectedItem is
            // set.
            cbOldAddr.DropDownStyle = ComboBoxStyle.DropDownList;

            //Button Event Handlers
            ButActionControl.OnLittleFClicked += new CommButtonControl.LittleFClick(ButActionControl_OnLittleFClicked);
            ButActionControl.OnRingFClicked += new CommButtonControl.RingFClick(ButActionControl_OnRingFClicked);
            ButActionControl.OnMiddleFClicked += new CommButtonControl.MiddleFClick(ButActionControl_OnMiddleFClicked);
            ButActionControl.OnIndexFClicked += new CommButtonControl.IndexFClick(ButActionControl_OnIndexFClicked);

            //Statusbar images
            commStatusStrip1.GetStatusStrip.Items["pnlIconDataSet"].Image = commStatusStrip1.GetImageList.Images[DTMConstants.IconDataset];
        }

        /// <summary>
        /// OK Name Button Click Handler
        /// 1. Check Input Validations
        /// 2. Change device address
        /// Close User Control
        /// </summary>
        private void ButActionControl_OnIndexFClicked()
        {
            // Any exception from validation or from the channel shows the failure message and
            // still requests close, so a failed OK never leaves the control open.
            try
            {
                // ValidateInput shows its own message for each rejected case, so false simply
                // skips the change and leaves the control open.
                if (ValidateInput())
                {
                    //Changing device address
                    m_objDtmChannel.ChangeDTMAddress(cbOldAddr.SelectedItem.ToString(), cbOldSysTag.SelectedItem.ToString(), numUpDown.Value.ToString(CultureInfo.CurrentCulture));
                    // The channel receives three strings: the selected old address, the tag at the
                    // same index in the hidden cbOldSysTag, and the new value in the current
                    // culture. For example, old 5 with tag "DevA" and new 12 becomes ("5", "DevA",
                    // "12"). Close is requested only after ChangeDTMAddress returns.
                    objsupport.CloseRequest(m_sControlInvokeId);//Close
                }
            }
            catch (Exception Ex)
            {
                Trace.WriteLine("MbChangeChildAddress:On OK -> " + Ex.Message);
                ShowChangeFailed();
                objsupport.CloseRequest(m_sControlInvokeId);//Close
            }
        }

        /// <summary>
        /// Apply Name Button Click Handler
        /// 1.Check input validity
        /// 2.Change device address
        /// Keep User Control Open
        /// </summary>
        private void ButActionControl_OnRingFClicked()
        {
            try
            {
                if (ValidateInput())
                {
                    // The old address, tag and new value are read once here, so all three come
                    // from the same selection before the lists are rebuilt below.
                    string oldDtmAddr = cbOldAddr.SelectedItem.ToString();
                    string oldDtmSysTag = cbOldSysTag.SelectedItem.ToString();
                    string newDtmAddr = numUpDown.Value.ToString(CultureInfo.CurrentCulture);
                    
                    //Changing device address
                    m_objDtmChannel.ChangeDTMAddress(oldDtmAddr, oldDtmSysTag, newDtmAddr);
                    // After the change both lists are cleared together and reloaded from the
                    // channel, so the moved device appears under its new address. Clearing both
                    // keeps the address and tag indexes paired, because UpdateList only appends.
                    cbOldAddr.Items.Clear();
                    cbOldSysTag.Items.Clear();
                    UpdateList();
                }
            }
            catch (Exception Ex)
            {
                Trace.WriteLine("MbChangeChildAddress:On Apply -> " + Ex.Message);
                ShowChangeFailed();
            }
        }

        /// <summary>
        /// Tells the user that the device address could not be changed
        /// </summary>
        private void ShowChangeFailed()
        {
            // Builds an FDT user-message document and shows it through the container's dialog
            // interface, with the DTM's systemTag passed as the owner. Every message in this
            // control uses the same pattern with a different text line.
            UsrMsg = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
            "<FDT xmlns=\"x-schema:FDTUserMessageSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
            " <FDTUserMessage messageType= \"messageQuestion\" " +
            "messageButtons=\"buttonsOk\" messageDefault=\"buttonCancel\" title=\"Information\">" +
            "  <TextLine fdt:string= \"Address could not be changed.\" />" + "</FDTUserMessage></FDT>";
            UsrDlg.UserDialog(m_objDtm.systemTag, UsrMsg);
        }

        /// <summary>
        /// Check Input Validations
        /// Throw Messages on failures
        /// </summary>
        /// <returns>return boolean bValid</returns>
        private bool ValidateInput()
        {
            bool bValid = true;
            if (string.IsNullOrEmpty(numUpDown.Value.ToString(CultureInfo.CurrentCulture)))
            {
                UsrMsg = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                "<FDT xmlns=\"x-schema:FDTUserMessageSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
                " <FDTUserMessage messageType= \"messageQuestion\" " +
                "messageButtons=\"buttonsOk\" messageDefault=\"buttonCancel\" title=\"Information\">" +
                "  <TextLine fdt:string= \"New address not set.\" />" + "</FDTUserMessage></FDT>";
                UsrDlg.UserDialog(m_objDtm.systemTag, UsrMsg);
                return false;
            }

            // Text is empty when the channel reported no children or nothing is selected. Stopping
            // here protects the SelectedItem dereference in the next check and in both click
            // handlers.
            if (string.IsNullOrEmpty(cbOldAddr.Text))
            {
                UsrMsg = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                "<FDT xmlns=\"x-schema:FDTUserMessageSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
                " <FDTUserMessage messageType= \"messageQuestion\" " +
                "messageButtons=\"buttonsOk\" messageDefault=\"buttonCancel\" title=\"Information\">" +
                "  <TextLine fdt:string= \"Please set address to be changed.\" />" + "</FDTUserMessage></FDT>";
                UsrDlg.UserDialog(m_objDtm.systemTag, UsrMsg);
                return false;
            }


            // Both sides are plain integer strings, so picking 7 in the list and entering 7
            // compares "7" with "7" and is rejected.
            if (cbOldAddr.SelectedItem.ToString() == numUpDown.Value.ToString(CultureInfo.CurrentCulture))
            {
                UsrMsg = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                "<FDT xmlns=\"x-schema:FDTUserMessageSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
                " <FDTUserMessage messageType= \"messageQuestion\" " +
                "messageButtons=\"buttonsOk\" messageDefault=\"buttonCancel\" title=\"Information\">" +
                "  <TextLine fdt:string= \"Old and New address are same\" />" + "</FDTUserMessage></FDT>";
                UsrDlg.UserDialog(m_objDtm.systemTag, UsrMsg);
                return false;
            }


            // The duplicate scan runs last; it also matches the address being changed, but that
            // case has already been rejected by the check above.
            if (!CheckNewAddress())
            {
                UsrMsg = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                "<FDT xmlns=\"x-schema:FDTUserMessageSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
                " <FDTUserMessage messageType= \"messageQuestion\" " +
                "messageButtons=\"buttonsOk\" messageDefault=\"buttonCancel\" title=\"Information\">" +
                "  <TextLine fdt:string= \"Address already exist, please enter distinct address.\" />" + "</FDTUserMessage></FDT>";
                UsrDlg.UserDialog(m_objDtm.systemTag, UsrMsg);
                return false;
            }

            return bValid;
        }

        /// <summary>
        /// Returns false when the new value's text equals any loaded child address. For example,
        /// with the list {3, 5, 9}, a new value of 9 returns false and 4 returns true. An empty
        /// list returns true.
        /// </summary>
        private bool CheckNewAddress()
        {
            bool validAddress = true;
            for (int i = 0; i <= cbOldAddr.Items.Count - 1; i++)
            {
               if (cbOldAddr.Items[i].ToString().Equals(numUpDown.Value.ToString(CultureInfo.CurrentCulture)))
               {
                return false;
               }
            }

            return validAddress;
        }

        /// <summary>
        /// Cancel Name Button Click Handler
        /// Close User Control
        /// </summary>
        private void ButActionControl_OnMiddleFClicked()
        {
            // Cancel changes nothing and only asks the kernel to close the control for this invoke
            // id.
            objsupport.CloseRequest(m_sControlInvokeId);//Close
        }

        /// <summary>
        /// Reloads the lists only while the last status from SetAddressInfo reported the configured
        /// state; _IsConfigured starts true, so the reload runs before any status arrives.
        /// </summary>
        private void RefreshList()
        {
            if (_IsConfigured)
            {
                cbOldAddr.Items.Clear();
                cbOldSysTag.Items.Clear();
                UpdateList();
            }
        }

        /// <summary>
        /// Help Name Button Click Handler
        /// Open help file using Process
        /// </summary>
        private void ButActionControl_OnLittleFClicked()
        {
            Process objhelpProcess = new Process();
            string appPath = m_objDtm.g_AppPath;
            // Only language 1031 selects the _DE help file; every other value, including the 1033
            // default, selects the _EN file. Both are looked up under g_AppPath\Resource.
            if (LangSel.Equals(1031L))
            {
                objhelpProcess.StartInfo.FileName = appPath + @"\Resource\DRAVEVIO_DTM_Help_MODBUS_CommDTM_DE.chm";
            }
            else
            {
                objhelpProcess.StartInfo.FileName = appPath + @"\Resource\DRAVEVIO_DTM_Help_MODBUS_CommDTM_EN.chm";
            }
            // If the process cannot start, for example because the file is missing, the exception
            // is caught and the user sees "Help File not available." instead.
            try
            {
                objhelpProcess.Start();
            }
            catch (System.Exception)
            {
                UsrMsg = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                "<FDT xmlns=\"x-schema:FDTUserMessageSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
                " <FDTUserMessage messageType= \"messageQuestion\" " +
                "messageButtons=\"buttonsOk\" messageDefault=\"buttonCancel\" title=\"Information\">" +
                "  <TextLine fdt:string= \"Help File not available.\" />" + "</FDTUserMessage></FDT>";
                UsrDlg.UserDialog(m_objDtm.systemTag, UsrMsg);
            }
        }

        /// <summary>
        /// UserControl interface Initialisation
        /// Initializes the global variable
        /// </summary>
        /// <param name="invokeId">Invoke Id</param>
        /// <param name="functionCall">Function Call</param>
        /// <param name="dtm">Dtm</param>
        /// <returns>NA</returns>
        bool IDtmActiveXControl.Init(string invokeId, string functionCall, IDtm dtm)
        {
            try
            {
                // The order matters. The DTM-derived fields must be set before
                // ChangeChildAddrRequest and UpdateList, which use m_objDtmChannel, and before any
                // message, which needs UsrDlg and m_objDtm.
                Size = new Size(758, 644);
                //Initializing Device DTM
                m_objDtm = (cSerialCommDTMMain)dtm;
                //Storing Invoke Id
                m_sControlInvokeId = invokeId;

                //Initializing Channel DTM
                m_objDtmChannel = m_objDtm.objChannelforCtrls;
                //Initializing Base DTM Support and Parameter Manager
                objsupport = (SyroMexLib.IBaseDtmControlSupport)m_objDtm.DtmKernel;
                // The parameter manager's container is cast to IFdtDialog; every user message in
                // this control goes through UsrDlg.
                m_objParameterManager = (cSerialCommDTMPM)m_objDtm.DtmKernel.ParameterManager;
                UsrDlg = (IFdtDialog)m_objParameterManager.m_Fdt_Container;


                // The control passes itself by ref to the channel; PrepareToRelease later calls
                // ResetCtrlHandle on the same channel.
                object sender = this;

                m_objDtmChannel.ChangeChildAddrRequest(ref sender);

                // UpdateList appends to the combo boxes, which are still empty at this point, so
                // no clear is needed.
                UpdateList();
                Trace.WriteLine(m_objDtm.g_Language.ToString(CultureInfo.CurrentCulture));

                // A language of 0 becomes 1033. ChangeLanguage maps only 1031 to German, so any
                // other value gives English.
                LangSel = m_objDtm.g_Language;
                if (LangSel.Equals(0L))
                {
                    LangSel = 1033L;
                }
                Trace.WriteLine("MbDTMAddress - Calling change language");
                ChangeLanguage(LangSel);                
                Trace.WriteLine("MbDTMAddress - IDtmActiveXControl.Init - Complete");
                // Setting Text on a DropDownList selects the matching item. The items are ints, so
                // Items[0].ToString() matches exactly, and SelectedIndexChanged then selects the
                // paired tag.
                if (cbOldAddr.Items.Count > 0)
                {
                    cbOldAddr.Text = cbOldAddr.Items[0].ToString();
                }
                return true;
            }
            catch (System.Exception Ex)
            {
                Trace.WriteLine("MbchildAddress:Init -> " + Ex.Message);
                // Any failure returns false to the caller; fields that were already assigned keep
                // their values.
                return false;
            }
        }

        /// <summary>
        /// Parses the channel string, whose entries are separated by ';' and each hold
        /// "address*systemTag". For example, "3*DevA;12*DevB" adds 3 and 12 to cbOldAddr and DevA
        /// and DevB to cbOldSysTag at the same indexes. Segments whose address part is not an
        /// integer, such as an empty trailing segment, are skipped.
        /// </summary>
        private void UpdateList()
        {
            try
            {
                string totalDevices = m_objDtmChannel.GetChildAddressWithSystemTag();
                string[] valueArray = totalDevices.Split(';');
                foreach (string s in valueArray)
                {
                    string[] addrArray = s.Split('*');
                    int outint;
                    if (int.TryParse(addrArray[0].Trim(), out outint))
                    {
                        cbOldAddr.Items.Add(outint);
                        // An entry without '*' throws here after its address was already added to
                        // cbOldAddr; the empty catch below then ends the loop, so later entries
                        // are not loaded.
                        cbOldSysTag.Items.Add(addrArray[1].Trim());
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Language Change Event Handler
        /// Change the controls text as per selected language
        /// </summary>
        /// <param name="language">language</param>
        private void ChangeLanguage(Int64 language)
        {
            // Maps 1033 and any unknown value to en-US and 1031 to de-de.
            string pcLangCulture = string.Empty;
            string pcResDLLPath = m_objDtm.g_AppPath + @"\Resource";
            string pcLangSel = language.ToString(CultureInfo.CurrentCulture);

            if (pcLangSel.Equals("1033"))
            {
                pcLangCulture = "en-US";                
            }

            else if (pcLangSel.Equals("1031"))
            {
                pcLangCulture = "de-de";
            }
            else
            {
                pcLangCulture = "en-US";
            }

            CultureInfo objculture = new CultureInfo(pcLangCulture);
            // Changing the thread cultures also affects every CurrentCulture formatting of the new
            // address in validation and in ChangeDTMAddress. The UI culture decides which resource
            // set GetString reads.
            Thread.CurrentThread.CurrentCulture = objculture;
            Thread.CurrentThread.CurrentUICulture = objculture;
            // Reads the "DRAVEVIO DTM Comm MODBUS" .resources files from g_AppPath\Resource.
            // rsManager must exist before SetAddressInfo or setUserRightsinStatusBar runs, since
            // both call GetString on it.
            rsManager = ResourceManager.CreateFileBasedResourceManager("DRAVEVIO DTM Comm MODBUS", pcResDLLPath, null);

            //Header Info
            commHeader1.LblHeaderDeviceName = rsManager.GetString("HEAD-DEV-NAME");
            commHeader1.LblHeaderDescName = rsManager.GetString("HEAD-DESC-NAME");
            commHeader1.LblHeaderDevice = rsManager.GetString("HEAD-DEV");
            commHeader1.LblHeaderDesc = rsManager.GetString("HEAD-DESC");
            commHeader1.WindowText = rsManager.GetString("ADDR-WIN-TEXT");

            //Change Address Info
            lblNewAddr.Text = rsManager.GetString("ADDR-NEW");
            lblOldAddress.Text = rsManager.GetString("ADDR-CUR");

            //Device Info
            grpDeviceInfo.Text = rsManager.GetString("ADDR-GRP-DEV-INFO");

            //Change All Caption
            ButActionControl.SetButtonCaptions(rsManager.GetString("BTN-OK"), rsManager.GetString("BTN-CANCEL"), rsManager.GetString("BTN-APPLY"), rsManager.GetString("BTN-HELP"));

            //StatusBar
            commStatusStrip1.GetStatusStrip.Items["pnlIconDataSet"].Image = commStatusStrip1.GetImageList.Images[DTMConstants.IconDataset];            
            // These status texts come from resources; SetAddressInfo may later replace UserRights
            // with the rights reported by the caller.
            commStatusStrip1.UserRights = rsManager.GetString("USER-RIGHTS");
            commStatusStrip1.DataState = rsManager.GetString("DATA-STATE");


        }

        /// <summary>
        /// Prepare to release
        /// Release references
        /// </summary>
        bool IDtmActiveXControl.PrepareToRelease()
        {
            // The kernel and the channel are notified before the references are cleared, because
            // both calls need those fields.
            objsupport.ActiveXControlCloseRequest(m_sControlInvokeId);
            m_objDtmChannel.ResetCtrlHandle("ChangeChildDTMAddress");
            m_objDtm = null;
            m_objDtmChannel = null;
            objsupport = null;
            return true;
        }

        /// <summary>
        /// Set Input combobox selection
        /// </summary>
        private void cbOldAddr_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps the hidden tag box on the same index as the address box. This depends on
            // UpdateList filling both lists in parallel, and ChangeDTMAddress reads the tag from
            // it.
            cbOldSysTag.SelectedIndex = cbOldAddr.SelectedIndex;
        }

        /// <summary>
        /// Refresh List Button Click Handler
        /// </summary>
        [Obsolete]
        private void btnUpdateAddr_Click(object sender, EventArgs e)
        {
            // Clears and reloads both lists in the same way as Apply does after a change.
            cbOldAddr.Items.Clear();
            cbOldSysTag.Items.Clear();
            UpdateList();
        }


        #region IUINotify Members

        /// <summary>
        /// Set Address Info
        /// </summary>
        /// <param name="addressInfo"></param>
        object _IUINotify.SetAddressInfo(ref string addressInfo)
        {
            try
            {
                // With a null XmlResolver, any external DTD or entity referenced in addressInfo is
                // not fetched while parsing.
                XmlDocument objXmlDocument = new XmlDocument();
                objXmlDocument.XmlResolver = null;
                // After PrepareToRelease has cleared the channel, status is ignored but success is
                // still returned.
                if (m_objDtmChannel != null)
                {
                    objXmlDocument.LoadXml(addressInfo);

                    XmlNodeList nodeOfStatusInfo = objXmlDocument.GetElementsByTagName("StatusInfo");
                    if (nodeOfStatusInfo.Count > 0)
                    {
                        // Attributes are read by position, not by name: 0 is compared with
                        // CONFIGURED, 1 is the connection state and 3 is the user rights. A
                        // StatusInfo element with fewer than four attributes throws, and the catch
                        // returns enmFailure.
                        string sConnected = nodeOfStatusInfo[0].Attributes[1].Value;
                        if (nodeOfStatusInfo[0].Name.Equals("StatusInfo"))
                        {
                            // The raw value is shown first and is replaced by localized text only
                            // when it equals CONNECTED or NOTCONNECTED; any other value stays raw.
                            commStatusStrip1.GetStatusStrip.Items["pnlConnectionState"].Text = nodeOfStatusInfo[0].Attributes[1].Value;
                            if (sConnected.Equals(DTMConstants.CONNECTED))
                            {
                                commStatusStrip1.GetStatusStrip.Items["pnlConnectionState"].Text = rsManager.GetString("CON");
                                commStatusStrip1.GetStatusStrip.Items["imgConnectState"].Image = commStatusStrip1.GetImageList.Images[DTMConstants.IconConnect];

                            }
                            else if (sConnected.Equals(DTMConstants.NOTCONNECTED))
                            {
                                commStatusStrip1.GetStatusStrip.Items["pnlConnectionState"].Text = rsManager.GetString("NOT-CON");
                                commStatusStrip1.GetStatusStrip.Items["imgConnectState"].Image = commStatusStrip1.GetImageList.Images[DTMConstants.IconDisconnected];
                            }

                            setUserRightsinStatusBar(nodeOfStatusInfo[0].Attributes[3].Value);

                            // Only _IsConfigured differs between the two branches; it decides
                            // whether RefreshList reloads the lists.
                            if (nodeOfStatusInfo[0].Attributes[0].Value.Equals(DTMConstants.CONFIGURED))
                            {
                                grpDeviceInfo.Enabled = true;
                                _IsConfigured = true;
                            }
                            else
                            {
                                grpDeviceInfo.Enabled = true;
                                _IsConfigured = false;
                            }
                        }
                    }
                }
                // Success is returned even when no StatusInfo element was found.
                return enmGeneral.generalEOK;
            }
            catch (System.Exception Ex)
            {
                Trace.WriteLine("MbChangeChildAddress:SetAddressInfo -> " + Ex.Message);
                return enmGeneral.enmFailure;
            }
        }

        /// <summary>
        /// Set User Rights in Status Bar
        /// </summary>
        /// <param name="p"></param>
        private void setUserRightsinStatusBar(string userRights)
        {
            // The rights value is used as a resource key. If there is no matching string,
            // GetString returns null and the raw value is shown; otherwise the localized text is
            // shown.
            if (string.IsNullOrEmpty(rsManager.GetString(userRights)))
            {
                commStatusStrip1.UserRights = userRights;
            }
            else
            {
                commStatusStrip1.UserRights = rsManager.GetString(userRights);
            }
        }

        /// <summary>
        /// Transaction Notify
        /// </summary>
        /// <param name="InvokeID"></param>
        /// <param name="response"></param>
        /// <param name="slaveID"></param>
        /// <param name="sysTime"></param>
        /// <param name="crc"></param>
        /// <param name="byteCount"></param>
        object _IUINotify.TransactionNotify(ref string InvokeID, ref string response, ref short slaveID, ref string sysTime, ref string crc, ref int byteCount)
        {
            throw new Exception("The method or operation is not implemented.");
        }        
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Holds components added by the layout code; Dispose releases it when it is not null.
        /// </summary>
        private IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private CommHeader commHeader1;
        private Panel pnlDeviceInfo;
        private GroupBox grpDeviceInfo;
        private CommStatusStrip commStatusStrip1;
        private Panel pnlStatus;
        private Panel panel1;
        private CommButtonControl ButActionControl;
        private Label lblOldAddress;
        /// <summary>
        /// cbOldAddr holds int addresses and cbOldSysTag holds the tags at matching indexes;
        /// cbOldSysTag is hidden and only carries the tag for the change call.
        /// </summary>
        private ComboBox cbOldAddr;
        private Label lblNewAddr;
        private ComboBox cbOldSysTag;
        /// <summary>
        /// Limited to the range 1 to 247 with a starting value of 1; ValidateInput and both click
        /// handlers read its Value.
        /// </summary>
        private NumericUpDown numUpDown;
        private Button btnUpdateAddr;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released, and only when called with disposing true.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a one-column table with four rows: the header, the device group with the
        /// address controls, the button panel fixed at 38 pixels, and the status strip panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.pnlDeviceInfo = new Panel();
            this.grpDeviceInfo = new GroupBox();
            this.cbOldSysTag = new ComboBox();
            this.btnUpdateAddr = new Button();
            this.numUpDown = new NumericUpDown();
            this.lblNewAddr = new Label();
            this.cbOldAddr = new ComboBox();
            this.lblOldAddress = new Label();
            this.commHeader1 = new CommHeader();
            this.pnlStatus = new Panel();
            this.commStatusStrip1 = new CommStatusStrip();
            this.panel1 = new Panel();
            this.ButActionControl = new CommButtonControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnlDeviceInfo.SuspendLayout();
            this.grpDeviceInfo.SuspendLayout();
            ((ISupportInitialize)(this.numUpDown)).BeginInit();
            this.pnlStatus.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = Color.FromArgb(240, 240, 240);
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.pnlDeviceInfo, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.commHeader1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pnlStatus, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 2);
            this.tableLayoutPanel1.Location = new Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new Size(680, 234);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // pnlDeviceInfo
            // 
            this.pnlDeviceInfo.Controls.Add(this.grpDeviceInfo);
            this.pnlDeviceInfo.Location = new Point(3, 99);
            this.pnlDeviceInfo.Name = "pnlDeviceInfo";
            this.pnlDeviceInfo.Size = new Size(674, 63);
            this.pnlDeviceInfo.TabIndex = 1;
            // 
            // grpDeviceInfo
            // 
            this.grpDeviceInfo.Controls.Add(this.cbOldSysTag);
            this.grpDeviceInfo.Controls.Add(this.btnUpdateAddr);
            this.grpDeviceInfo.Controls.Add(this.numUpDown);
            this.grpDeviceInfo.Controls.Add(this.lblNewAddr);
            this.grpDeviceInfo.Controls.Add(this.cbOldAddr);
            this.grpDeviceInfo.Controls.Add(this.lblOldAddress);
            this.grpDeviceInfo.Dock = DockStyle.Fill;
            this.grpDeviceInfo.Location = new Point(0, 0);
            this.grpDeviceInfo.Name = "grpDeviceInfo";
            this.grpDeviceInfo.Size = new Size(674, 63);
            this.grpDeviceInfo.TabIndex = 0;
            this.grpDeviceInfo.TabStop = false;
            this.grpDeviceInfo.Text = "DeviceDTM information";
            // 
            // cbOldSysTag
            // 
            this.cbOldSysTag.FormattingEnabled = true;
            this.cbOldSysTag.Location = new Point(245, 22);
            this.cbOldSysTag.Name = "cbOldSysTag";
            this.cbOldSysTag.Size = new Size(183, 21);
            this.cbOldSysTag.TabIndex = 9;
            this.cbOldSysTag.Visible = false;
            // 
            // btnUpdateAddr
            // 
            this.btnUpdateAddr.Location = new Point(19, 37);
            this.btnUpdateAddr.Name = "btnUpdateAddr";
            this.btnUpdateAddr.Size = new Size(97, 20);
            this.btnUpdateAddr.TabIndex = 10;
            this.btnUpdateAddr.Text = "Refresh List";
            this.btnUpdateAddr.UseVisualStyleBackColor = true;
            this.btnUpdateAddr.Visible = false;
            this.btnUpdateAddr.Click += new EventHandler(this.btnUpdateAddr_Click);
            // 
            // numUpDown
            // 
            this.numUpDown.Location = new Point(557, 21);
            this.numUpDown.Maximum = new decimal(new int[] { 247, 0, 0, 0 });
            this.numUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numUpDown.Name = "numUpDown";
            this.numUpDown.Size = new Size(67, 20);
            this.numUpDown.TabIndex = 9;
            this.numUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblNewAddr
            // 
            this.lblNewAddr.AutoSize = true;
            this.lblNewAddr.Location = new Point(434, 21);
            this.lblNewAddr.Name = "lblNewAddr";
            this.lblNewAddr.Size = new Size(70, 13);
            this.lblNewAddr.TabIndex = 7;
            this.lblNewAddr.Text = "New Address";
            // 
            // cbOldAddr
            // 
            this.cbOldAddr.FormattingEnabled = true;
            this.cbOldAddr.Location = new Point(150, 21);
            this.cbOldAddr.Name = "cbOldAddr";
            this.cbOldAddr.Size = new Size(65, 21);
            this.cbOldAddr.TabIndex = 6;
            this.cbOldAddr.SelectedIndexChanged += new EventHandler(this.cbOldAddr_SelectedIndexChanged);
            // 
            // lblOldAddress
            // 
            this.lblOldAddress.AutoSize = true;
            this.lblOldAddress.Location = new Point(6, 21);
            this.lblOldAddress.Name = "lblOldAddress";
            this.lblOldAddress.Size = new Size(101, 13);
            this.lblOldAddress.TabIndex = 5;
            this.lblOldAddress.Text = "Address To Change";
            // 
            // commHeader1
            // 
            this.commHeader1.BackColor = Color.FromArgb(216, 216, 216);
            this.commHeader1.Dock = DockStyle.Fill;
            this.commHeader1.LblHeaderDesc = null;
            this.commHeader1.LblHeaderDevice = null;
            this.commHeader1.Location = new Point(3, 3);
            this.commHeader1.Name = "commHeader1";
            this.commHeader1.Size = new Size(674, 90);
            this.commHeader1.TabIndex = 0;
            this.commHeader1.WindowText = null;
            // 
            // pnlStatus
            // 
            this.pnlStatus.BorderStyle = BorderStyle.FixedSingle;
            this.pnlStatus.Controls.Add(this.commStatusStrip1);
            this.pnlStatus.Location = new Point(3, 206);
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.Size = new Size(674, 25);
            this.pnlStatus.TabIndex = 3;
            // 
            // commStatusStrip1
            // 
            this.commStatusStrip1.BackColor = Color.FromArgb(240, 240, 240);
            this.commStatusStrip1.Location = new Point(0, -5);
            this.commStatusStrip1.Name = "commStatusStrip1";
            this.commStatusStrip1.Size = new Size(672, 30);
            this.commStatusStrip1.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.ButActionControl);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(3, 168);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(674, 32);
            this.panel1.TabIndex = 4;
            // 
            // ButActionControl
            // 
            this.ButActionControl.BackColor = Color.FromArgb(240, 240, 240);
            this.ButActionControl.Dock = DockStyle.Right;
            this.ButActionControl.Location = new Point(22, 0);
            this.ButActionControl.Name = "ButActionControl";
            this.ButActionControl.Size = new Size(650, 30);
            this.ButActionControl.TabIndex = 3;
            // 
            // MbChangeChildAddress
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(250, 250, 250);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "MbChangeChildAddress";
            this.Size = new Size(685, 248);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.pnlDeviceInfo.ResumeLayout(false);
            this.grpDeviceInfo.ResumeLayout(false);
            this.grpDeviceInfo.PerformLayout();
            ((ISupportInitialize)(this.numUpDown)).EndInit();
            this.pnlStatus.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
