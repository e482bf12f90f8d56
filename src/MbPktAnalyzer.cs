/*
 * Shows live Modbus traffic from a communication DTM as rows in a monitor grid, with the raw XML
 * of a selected row in a text pane and an optional CSV log file. The framework calls Init first,
 * which stores the DTM, its kernel support object and its channel, registers this control with the
 * channel through ProtocolAnalyzeRequest, and loads localized captions into rsManager. The channel
 * then calls back through _IUINotify. SetAddressInfo updates the status strip and turns the panels
 * on or off, and TransactionNotify turns each XML notification into a grid row and a log line.
 * Init must run before these callbacks and the button handlers, since they read m_objDtm,
 * m_objDtmChannel, objsupport and rsManager. PrepareToRelease drops those references.
 */
#define TRACE
#pragma warning disable 1570, 1591

namespace DRAVEVIO.COMDTM.MODBUS
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Resources;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using ABBCMFDTComponentNet;
    using DRAVEVIO.COMDTM.MODBUS.ControlLib;
    using Jigfdt.Fdt100;

  /// <summary>
    /// Analyzer Control for Modbus.
  /// </summary>
  public sealed class MbPktAnalyzer : UserControl, IDtmActiveXControl, ABBCMInterfaceNet.IUINotify, ABBCMInterfaceNet._IUINotify
  {
    /// <summary>
    /// Owns the tool tip created in InitializeComponent, so Dispose releases it along with the
    /// container.
    /// </summary>
    private IContainer components = null;

    private TableLayoutPanel tableLayoutPanel1;

    private CommHeader commHeader1;

    private Panel panel1;

    private DataGridView grid;

    private Panel pnlButton;

    private CommButtonControl commButtonControl1;

    private Panel panel3;

    private CheckBox chkWriteToFile;

    private CommStatusStrip commStatusStrip1;

    private Panel panel2;

    private ToolTip toolTip1;

    private Panel pnlXml;

    private RichTextBox richTextXML;

    private DataGridViewTextBoxColumn reqRes;

    private DataGridViewTextBoxColumn TimeStamp;

    private DataGridViewTextBoxColumn command;

    private DataGridViewTextBoxColumn ByteCount;

    private DataGridViewTextBoxColumn Data;

    private DataGridViewTextBoxColumn crc;

    private DataGridViewTextBoxColumn Respcode;

    private DataGridViewTextBoxColumn xmlResponse;

    private DataGridViewTextBoxColumn InvokeId;

    /// <summary>
    /// Language id used to pick resources and the help file; it starts at 1033 and is replaced in
    /// Init by the DTM's g_Language value.
    /// </summary>
    private long LangSel = 1033;

    private cSerialCommDTMMain m_objDtm = null;

    /// <summary>
    /// Window id given by the framework in Init; it is passed back when the control asks the kernel
    /// to close it.
    /// </summary>
    private string m_sControlInvokeId = null;

    private cSerialCommDTMChannel m_objDtmChannel = null;

    /// <summary>
    /// Kernel interface taken from the DTM in Init and used for close requests; it is null before
    /// Init and after PrepareToRelease.
    /// </summary>
    private SyroMexLib.IBaseDtmControlSupport objsupport = null;

    /// <summary>
    /// Row index from the last grid hit test; it is -1 when the mouse was not over a row, for
    /// example on a column header.
    /// </summary>
    private int intSelectedRow;

    /// <summary>
    /// Localized string source built by ChangeLanguage; it is null until Init runs, and later
    /// handlers read captions and status texts from it.
    /// </summary>
    private ResourceManager rsManager;

    /// <summary>
    /// Initializes a new instance of the <see cref="MbPktAnalyzer"/> class.
    /// </summary>
    public MbPktAnalyzer()
    {
      InitializeComponent();
      // English captions shown until ChangeLanguage replaces them with localized text in Init.
      this.commHeader1.WindowText = " Communication Monitor";
      this.commHeader1.LblHeaderDevice = "MODBUS Communication";
      this.commHeader1.LblHeaderDesc = "Communication DTM";
      // Shows only the last two buttons. ChangeLanguage later relabels these two as Close and
      // Help.
      this.commButtonControl1.VisibleButtons(false, false, true, true);
      this.commButtonControl1.SetButtonCaptions(string.Empty, "Clear", "Close", "Help");
      this.grid.ColumnCount = 8;

      // Button events are routed to the help, close and clear handlers below.
      this.commButtonControl1.OnLittleFClicked += new CommButtonControl.LittleFClick(this.commButtonControl1_OnLittleFClicked);
      this.commButtonControl1.OnRingFClicked += new CommButtonControl.RingFClick(this.commButtonControl1_OnRingFClicked);
      this.commButtonControl1.OnMiddleFClicked += new CommButtonControl.MiddleFClick(this.commButtonControl1_OnMiddleFClicked);
      // The traffic columns are read-only, so logged values can be viewed but not edited in place.
      this.grid.Columns["reqRes"].ReadOnly = true;
      this.grid.Columns["TimeStamp"].ReadOnly = true;
      this.grid.Columns["command"].ReadOnly = true;
      this.grid.Columns["ByteCount"].ReadOnly = true;
      this.grid.Columns["Data"].ReadOnly = true;
      this.grid.Columns["Respcode"].ReadOnly = true;
      this.grid.Columns["xmlResponse"].ReadOnly = true;
    }

    /// <summary>
    /// Releases the resources used by the control.
    /// </summary>
    /// <param name="disposing">true to release managed resources</param>
    protected override void Dispose(bool disposing)
    {
      // The container holds the tool tip, so it is disposed only on an explicit Dispose and not
      // from a finalizer.
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Lays out six stacked rows: a fixed 94-pixel header, the traffic grid, the XML pane, a
    /// 26-pixel check-box row, a 38-pixel button row and a 20-pixel status row. The grid's mouse
    /// events and the check box's events are wired here.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      this.tableLayoutPanel1 = new TableLayoutPanel();
      this.commHeader1 = new CommHeader();
      this.panel1 = new Panel();
      this.grid = new DataGridView();
      this.reqRes = new DataGridViewTextBoxColumn();
      this.TimeStamp = new DataGridViewTextBoxColumn();
      this.command = new DataGridViewTextBoxColumn();
      this.ByteCount = new DataGridViewTextBoxColumn();
      this.Data = new DataGridViewTextBoxColumn();
      this.crc = new DataGridViewTextBoxColumn();
      this.Respcode = new DataGridViewTextBoxColumn();
      this.xmlResponse = new DataGridViewTextBoxColumn();
      this.InvokeId = new DataGridViewTextBoxColumn();
      this.pnlXml = new Panel();
      this.richTextXML = new RichTextBox();
      this.pnlButton = new Panel();
      this.commButtonControl1 = new CommButtonControl();
      this.panel3 = new Panel();
      this.chkWriteToFile = new CheckBox();
      this.panel2 = new Panel();
      this.commStatusStrip1 = new CommStatusStrip();
      this.toolTip1 = new ToolTip(this.components);
      this.tableLayoutPanel1.SuspendLayout();
      this.panel1.SuspendLayout();
      ((ISupportInitialize)this.grid).BeginInit();
      this.pnlXml.SuspendLayout();
      this.pnlButton.SuspendLayout();
      this.panel3.SuspendLayout();
      this.panel2.SuspendLayout();
      this.SuspendLayout();

      // tableLayoutPanel1
      this.tableLayoutPanel1.ColumnCount = 1;
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      this.tableLayoutPanel1.Controls.Add(this.commHeader1, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.pnlXml, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.pnlButton, 0, 4);
      this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 5);
      this.tableLayoutPanel1.Location = new Point(0, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 6;
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 94F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
      this.tableLayoutPanel1.Size = new Size(657, 620);
      this.tableLayoutPanel1.TabIndex = 0;

      // commHeader1
      this.commHeader1.BackColor = Color.FromArgb(216, 216, 216);
      this.commHeader1.LblHeaderDesc = null;
      this.commHeader1.LblHeaderDevice = null;
      this.commHeader1.Location = new Point(3, 3);
      this.commHeader1.Name = "commHeader1";
      this.commHeader1.Size = new Size(651, 88);
      this.commHeader1.TabIndex = 0;
      this.commHeader1.WindowText = null;

      // panel1
      this.panel1.Controls.Add(this.grid);
      this.panel1.Location = new Point(3, 97);
      this.panel1.Name = "panel1";
      this.panel1.Size = new Size(651, 341);
      this.panel1.TabIndex = 1;

      // grid
      this.grid.AllowUserToOrderColumns = true;
      this.grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.grid.Columns.AddRange(new DataGridViewColumn[]
      {
        this.reqRes,
        this.TimeStamp,
        this.command,
        this.ByteCount,
        this.Data,
        this.crc,
        this.Respcode,
        this.xmlResponse,
        this.InvokeId
      });
      this.grid.Dock = DockStyle.Fill;
      this.grid.Location = new Point(0, 0);
      this.grid.Name = "grid";
      this.grid.Size = new Size(651, 341);
      this.grid.TabIndex = 0;
      this.grid.MouseClick += new MouseEventHandler(this.grid_MouseClick);
      this.grid.MouseUp += new MouseEventHandler(this.grid_MouseUp);

      // reqRes
      this.reqRes.HeaderText = "Tx/Rx - SlaveId";
      this.reqRes.Name = "reqRes";
      this.reqRes.Resizable = DataGridViewTriState.True;
      this.reqRes.Width = 110;

      // TimeStamp
      this.TimeStamp.HeaderText = "TimeStamp";
      this.TimeStamp.Name = "TimeStamp";

      // command
      this.command.HeaderText = "Function Code";
      this.command.Name = "command";
      this.command.Width = 50;

      // ByteCount
      this.ByteCount.HeaderText = "Byte Count";
      this.ByteCount.Name = "ByteCount";
      this.ByteCount.Width = 50;

      // Data
      this.Data.HeaderText = "ByteArray";
      this.Data.Name = "Data";

      // crc
      this.crc.HeaderText = "CRC";
      this.crc.Name = "crc";
      this.crc.Width = 50;

      // Respcode
      this.Respcode.HeaderText = "Resp Code";
      this.Respcode.Name = "Respcode";
      this.Respcode.Width = 50;

      // xmlResponse
      this.xmlResponse.HeaderText = "XMLResponse";
      this.xmlResponse.Name = "xmlResponse";

      // InvokeId
      this.InvokeId.HeaderText = "InvokeId";
      this.InvokeId.Name = "InvokeId";

      // pnlXml
      this.pnlXml.BorderStyle = BorderStyle.FixedSingle;
      this.pnlXml.Controls.Add(this.richTextXML);
      this.pnlXml.Location = new Point(3, 444);
      this.pnlXml.Name = "pnlXml";
      this.pnlXml.Size = new Size(651, 80);
      this.pnlXml.TabIndex = 2;

      // richTextXML
      this.richTextXML.BorderStyle = BorderStyle.FixedSingle;
      this.richTextXML.Dock = DockStyle.Fill;
      this.richTextXML.Location = new Point(0, 0);
      this.richTextXML.Name = "richTextXML";
      this.richTextXML.Size = new Size(649, 78);
      this.richTextXML.TabIndex = 0;
      this.richTextXML.Text = string.Empty;

      // pnlButton
      this.pnlButton.Controls.Add(this.commButtonControl1);
      this.pnlButton.Dock = DockStyle.Fill;
      this.pnlButton.Location = new Point(3, 556);
      this.pnlButton.Name = "pnlButton";
      this.pnlButton.Size = new Size(651, 32);
      this.pnlButton.TabIndex = 6;

      // commButtonControl1
      this.commButtonControl1.BackColor = Color.FromArgb(240, 240, 240);
      this.commButtonControl1.BorderStyle = BorderStyle.FixedSingle;
      this.commButtonControl1.Dock = DockStyle.Fill;
      this.commButtonControl1.Location = new Point(0, 0);
      this.commButtonControl1.Name = "commButtonControl1";
      this.commButtonControl1.Size = new Size(651, 32);
      this.commButtonControl1.TabIndex = 4;

      // panel3
      this.panel3.BorderStyle = BorderStyle.FixedSingle;
      this.panel3.Controls.Add(this.chkWriteToFile);
      this.panel3.Dock = DockStyle.Fill;
      this.panel3.Location = new Point(3, 530);
      this.panel3.Name = "panel3";
      this.panel3.Size = new Size(651, 20);
      this.panel3.TabIndex = 7;

      // chkWriteToFile
      this.chkWriteToFile.AutoSize = true;
      this.chkWriteToFile.Location = new Point(3, 2);
      this.chkWriteToFile.Name = "chkWriteToFile";
      this.chkWriteToFile.Size = new Size(86, 17);
      this.chkWriteToFile.TabIndex = 5;
      this.chkWriteToFile.Text = "Write To File";
      this.chkWriteToFile.UseVisualStyleBackColor = true;
      this.chkWriteToFile.CheckedChanged += new EventHandler(this.chkWriteToFile_CheckedChanged);
      this.chkWriteToFile.MouseHover += new EventHandler(this.chkWriteToFile_MouseHover);

      // panel2
      this.panel2.BorderStyle = BorderStyle.FixedSingle;
      this.panel2.Controls.Add(this.commStatusStrip1);
      this.panel2.Location = new Point(3, 594);
      this.panel2.Name = "panel2";
      this.panel2.Size = new Size(651, 23);
      this.panel2.TabIndex = 8;

      // commStatusStrip1
      this.commStatusStrip1.BackColor = Color.FromArgb(240, 240, 240);
      this.commStatusStrip1.Location = new Point(0, -5);
      this.commStatusStrip1.Name = "commStatusStrip1";
      this.commStatusStrip1.Size = new Size(649, 25);
      this.commStatusStrip1.TabIndex = 1;

      // MbPktAnalyzer
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackColor = Color.FromArgb(240, 240, 240);
      this.Controls.Add(this.tableLayoutPanel1);
      this.Name = "MbPktAnalyzer";
      this.Size = new Size(659, 630);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      ((ISupportInitialize)this.grid).EndInit();
      this.pnlXml.ResumeLayout(false);
      this.pnlButton.ResumeLayout(false);
      this.panel3.ResumeLayout(false);
      this.panel3.PerformLayout();
      this.panel2.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private void commButtonControl1_OnMiddleFClicked()
    {
      // Empties the XML pane and the grid, so no earlier transaction stays visible after Clear.
      richTextXML.Text = string.Empty;
      this.grid.Rows.Clear();
      foreach (DataGridViewRow row in grid.SelectedRows)
      {
        grid.Rows.Remove(row);
      }
    }

    private void commButtonControl1_OnRingFClicked()
    {
      // Asks the DTM kernel to close the window registered under this control's invoke id.
      objsupport.CloseRequest(m_sControlInvokeId);
    }

    /// <summary>
    /// Handles the ClickEvent of the Rectangle_Help.
    /// </summary>
    private void commButtonControl1_OnLittleFClicked()
    {
      Process proc = new Process();

      // Get Help File
      string sHelpPath = m_objDtm.g_AppPath;

      // Only 1031 selects the _DE help file; every other language id, including the default 1033,
      // opens the _EN file.
      if (LangSel.Equals(1031))
      {
        proc.StartInfo.FileName = sHelpPath + "\\Resource\\DRAVEVIO_DTM_Help_MODBUS_CommDTM_DE.chm";
      }
      else
      {
        proc.StartInfo.FileName = sHelpPath + "\\Resource\\DRAVEVIO_DTM_Help_MODBUS_CommDTM_EN.chm";
      }

      // Any failure to start the help viewer, such as a missing file, is reported in a message box
      // instead of escaping the handler.
      try
      {
        proc.Start();
      }
      catch (Exception)
      {
        MessageBox.Show("Help File not found in Specified Path", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }
    }

    /// <summary>
    /// Initiate the Analyzer request when the control is loaded and active.
    /// The control instance is sent to the Channel DTM
    /// </summary>
    private void InitiateAnalyzing()
    {
      // The channel takes the control by reference as an object, so the instance is boxed into a
      // local first.
      object thisObject = this;
      m_objDtmChannel.ProtocolAnalyzeRequest(ref thisObject);
    }

    /// <summary>
    /// This method is just to provide the control the instance of the DTM
    /// and also the control's invokeid
    /// </summary>
    /// <param name="invokeId">unique window id</param>
    /// <param name="functionCall">function to be performed</param>
    /// <param name="dtm">instance of the dtm</param>
    /// <returns>return true/false</returns>
    bool IDtmActiveXControl.Init(string invokeId, string functionCall, IDtm dtm)
    {
      // Runs once when the framework opens the window. The DTM must be set first, because the
      // kernel support, the channel and the language all come from it.
      Size = new Size(758, 644);
      m_objDtm = ((cSerialCommDTMMain)dtm);
      objsupport = (SyroMexLib.IBaseDtmControlSupport)m_objDtm.DtmKernel;
      m_sControlInvokeId = invokeId;
      m_objDtmChannel = m_objDtm.objChannelforCtrls;

      // Seeds the grid with one row. TransactionNotify inserts new rows before the last row, so
      // this seed row stays at the bottom.
      grid.Rows.Add(1);
      // Registers this control with the channel so that it receives transaction and status
      // callbacks.
      this.InitiateAnalyzing();
      this.LangSel = m_objDtm.g_Language;
      // Runs after LangSel is read from the DTM, so the resources match the DTM's language and not
      // the 1033 default.
      this.ChangeLanguage();
      return true;
    }

    /// <summary>
    /// Change Language Method
    /// </summary>
    private void ChangeLanguage()
    {
      string sResourcePath = m_objDtm.g_AppPath + "\\Resource";
      // A language id of 0 falls back to 1033.
      if (this.LangSel.Equals(0))
      {
        this.LangSel = 1033;
      }

      // The numeric id becomes the culture string, for example 1033 gives "1033", which
      // Globalization uses to select the resource set.
      string strCulture = this.LangSel.ToString(CultureInfo.CurrentCulture);
      Globalization.SetCulture(strCulture);
      this.rsManager = Globalization.SetResource(sResourcePath);

      commHeader1.WindowText = rsManager.GetString("CM-MONITOR");
      commHeader1.LblHeaderDevice = rsManager.GetString("LIVE-HEAD-DEV");
      commHeader1.LblHeaderDesc = rsManager.GetString("LIVE-HEAD-DESC");
      commHeader1.LblHeaderDeviceName = rsManager.GetString("HEAD-DEV-NAME");
      commHeader1.LblHeaderDescName = rsManager.GetString("HEAD-DESC-NAME");
      this.commButtonControl1.SetButtonCaptions(string.Empty, string.Empty, this.rsManager.GetString("BTN-CLOSE"), this.rsManager.GetString("BTN-HELP1"));
      this.chkWriteToFile.Text = this.rsManager.GetString("CM-WRITE-FILE");

      this.commStatusStrip1.UserRights = this.rsManager.GetString("USER-RIGHTS");
      this.commStatusStrip1.DataState = this.rsManager.GetString("DATA-STATE");
      // The data-set panel always gets the same constant text and icon, whatever the language.
      this.commStatusStrip1.GetStatusStrip.Items["pnlDataSetState"].Text = DTMConstants.DATASET;
      this.commStatusStrip1.GetStatusStrip.Items["pnlIconDataSet"].Image = this.commStatusStrip1.GetImageList.Images[DTMConstants.IconDataset];
    }

    #region IDtmActiveXControl Members

    /// <summary>
    /// Method to notify the control that the control can be prepared to get
    /// closed. This is called upto all individual control of DTM by Framework
    /// </summary>
    /// <returns>true if control is allowed to be closed</returns>
    bool IDtmActiveXControl.PrepareToRelease()
    {
        // The channel handle is reset only when the kernel accepts the close request. The
        // references are cleared and true is returned either way.
        if (objsupport.ActiveXControlCloseRequest(m_sControlInvokeId).Equals(true))
        {
            m_objDtmChannel.ResetCtrlHandle("CommunicationMonitor");
        }       

      // After these lines the handlers that use the DTM, channel or kernel can no longer work, so
      // the control is expected to be closing.
      this.m_objDtm = null;
      this.m_objDtmChannel = null;
      this.objsupport = null;
      return true;
    }

    #endregion IDtmActiveXControl Members

    /// <summary>
    /// Appends a time-stamped entry to the log file.
    /// </summary>
    /// <param name="pLogString">The string that has to be written</param>
    /// <param name="pNewLine">New Line character</param>
    internal void WriteToLog(string pLogString, bool pNewLine)
    {
      // If the message is empty,there is no need to log anything.
      // Nor add the NEW LINE info.
      if (string.IsNullOrEmpty(pLogString.Trim()))
      {
        // Whitespace-only text writes nothing, not even a newline. TransactionNotify relies on
        // this: its default log text " " means that an unrecognized notification is never logged.
        // pLogString must not be null, because Trim is called on it.
        return;
      }

      string sDateTimeStr = string.Empty;
      string sLogString = string.Empty;
      // The log path is the application's Resource folder plus a fixed file name. The tool tip and
      // the check-box caption show the same path.
      string csvFilePath = m_objDtm.g_AppPath + "\\Resource\\Modbus-LogPort.csv";

      // Capturing the current system time
      sDateTimeStr = DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss.ffffff", CultureInfo.CurrentCulture);
      // The timestamp is wrapped as "* <timestamp> *" and is also sent to the trace listeners,
      // whether or not the file write succeeds.
      sDateTimeStr = "* " + sDateTimeStr + " *";
      Trace.WriteLine(sDateTimeStr);

      try
      {
        // Append mode creates the file if needed and adds to its end. The stream is closed after
        // each entry.
        using (FileStream iFile = new FileStream(csvFilePath, FileMode.Append, FileAccess.Write, FileShare.Write))
        {
          // To show if any New Line or Empty string is to be send
          if (pNewLine)
          {
            // A new entry starts on a new line, with the timestamp in the first CSV column and an
            // empty second column, for example "* <timestamp> *,,ConnectRequest". Without pNewLine
            // the text is appended to the current line as it is.
            sLogString = Environment.NewLine + sDateTimeStr + ",," + pLogString;
          }
          else
          {
            sLogString = pLogString;
          }

          byte[] buffer = new UTF8Encoding(true).GetBytes(sLogString);
          iFile.Write(buffer, 0, buffer.Length);
        }
      }
      catch (IOException Ex)
      {
        // Only I/O failures are shown to the user; other exception types are not caught here.
        MessageBox.Show("ERRROR: " + Ex.Message);
      }
    }

    private void grid_MouseUp(object sender, MouseEventArgs e)
    {
      // The hit test maps the mouse position to a grid cell. Clicking a cell makes it current and
      // switches the grid to full-row selection.
      DataGridView.HitTestInfo hit = this.grid.HitTest(e.X, e.Y);
      if (hit.Type == DataGridViewHitTestType.Cell)
      {
        this.grid.CurrentCell = this.grid.Rows[hit.RowIndex].Cells[hit.ColumnIndex];
        this.grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      }

      // The row index is stored even when the hit missed a cell, so a click on the header or on
      // empty space sets -1.
      this.intSelectedRow = hit.RowIndex;
    }

    private void grid_MouseClick(object sender, MouseEventArgs e)
    {
      // Repeats the hit test so that intSelectedRow reflects this click before the XML is read.
      this.grid_MouseUp(sender, e);
      if (this.intSelectedRow != -1)
      {
        try
        {
          // Shows the stored XML of the clicked row. An empty cell gives an empty string, and any
          // error reading the row leaves the pane unchanged.
          this.richTextXML.Text = Convert.ToString(this.grid.Rows[this.intSelectedRow].Cells["xmlResponse"].Value, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
        }
      }
    }

    private void chkWriteToFile_MouseHover(object sender, EventArgs e)
    {
      // The tool tip shows the full path of the CSV log file.
      this.toolTip1.SetToolTip((Control)sender, m_objDtm.g_AppPath + "\\Resource\\Modbus-LogPort.csv");
    }

    #region IUINotify Members

    object  ABBCMInterfaceNet._IUINotify.SetAddressInfo(ref string addressInfo)
    {
      try
      {
        XmlDocument objXmlDocument = new XmlDocument();
        // Setting XmlResolver to null stops LoadXml from resolving external resources while it
        // parses the notification.
        objXmlDocument.XmlResolver = null;

        // Without a channel the XML is not parsed, and the call still reports success.
        if (m_objDtmChannel != null)
        {
          objXmlDocument.LoadXml(addressInfo);
          XmlNodeList elements;
          elements = objXmlDocument.GetElementsByTagName("StatusInfo");
          if (elements.Count > 0)
          {
            if (elements[0].Name.Equals("StatusInfo"))
            {
              // Setting the Status and dataset in status bar.
              string strPnlConnectionState = elements[0].Attributes[1].Value;

              commStatusStrip1.GetStatusStrip.Items["pnlConnectionState"].Text = strPnlConnectionState;

              // Known states replace the raw text with a localized caption and an icon; any other
              // value stays as the raw text.
              if (strPnlConnectionState.Equals(DTMConstants.CONNECTED))
              {
                commStatusStrip1.GetStatusStrip.Items["pnlConnectionState"].Text = rsManager.GetString("CON");
                commStatusStrip1.GetStatusStrip.Items["imgConnectState"].Image = commStatusStrip1.GetImageList.Images[DTMConstants.IconConnect];
              }

              if (strPnlConnectionState.Equals(DTMConstants.NOTCONNECTED))
              {
                commStatusStrip1.GetStatusStrip.Items["pnlConnectionState"].Text = rsManager.GetString("NOT-CON");
                commStatusStrip1.GetStatusStrip.Items["imgConnectState"].Image = commStatusStrip1.GetImageList.Images[DTMConstants.IconDisconnected];
              }

              setUserRightsinStatusBar(elements[0].Attributes[3].Value);

              commStatusStrip1.GetStatusStrip.Items["pnlIconDataSet"].Image = commStatusStrip1.GetImageList.Images[DTMConstants.IconDataset];

              string dataState = elements[0].Attributes[0].Value;
              // A configured data set disables the grid panel, the XML pane and the log check box.
              // Any other state enables all three.
              if (dataState.Equals(DTMConstants.CONFIGURED))
              {
                this.pnlXml.Enabled = false;
                this.panel1.Enabled = false;
                this.chkWriteToFile.Enabled = false;
              }
              else
              {
                this.pnlXml.Enabled = true;
                this.panel1.Enabled = true;
                this.chkWriteToFile.Enabled = true;
              }
            }
          }
        }
        // Success is also returned when no StatusInfo element is present; in that case nothing
        // changes.
        return ABBCMInterfaceNet.enmGeneral.None;
      }
      catch (Exception Ex)
      {
        Trace.WriteLine("MbPktAnalyzer:SetAddressInfo -> " + Ex.Message);
      }

      // Any exception, including malformed XML, is traced and reported as enmFailure.
      return ABBCMInterfaceNet.enmGeneral.enmFailure;
    }

    private void setUserRightsinStatusBar(string userRights)
    {
      // Treats the value as a resource key; when no localized text exists, the raw value is shown
      // instead.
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
    /// Adds a row to the monitor grid for each transaction notified by the communication DTM
    /// (connect, data exchange request/response, communication error, disconnect)
    /// and optionally writes it to the log file.
    /// </summary>
    /// <param name="InvokeID">unique ID</param>
    /// <param name="response">commdtm response of Transaction</param>
    /// <param name="slaveID">slave address</param>
    /// <param name="sysTime">time stamp of the transaction</param>
    /// <param name="crc">CRC of the frame</param>
    /// <param name="byteCount">number of data send and received</param>
    /// <returns>true, or false if the notification could not be read</returns>
    object ABBCMInterfaceNet._IUINotify.TransactionNotify(ref string InvokeID, ref string response, ref short slaveID, ref string sysTime, ref string crc, ref int byteCount)
    {
      // Each notification adds one row per recognized element and sets strLog for the file.
      // Connect, Tx/Rx data, error and disconnect elements are checked one after another, so one
      // document can add several rows, but a data-exchange request excludes the response branch.
      // The method returns true, or false after tracing any exception.
      try
      {
        XmlDocument objXmlDocument = new XmlDocument();
        objXmlDocument.XmlResolver = null;

        XmlNodeList elements;
        string strCommand, strProtocolStatus, strDataLength, strData, strCRC, strResponseCode, networkStatus;
        string strLog = " ";

        // Port-access notifications are not XML. The raw text goes into the Data column of a new
        // "OnlineRequest" row, and nothing is logged.
        if (InvokeID.Equals("PORT-ACCESS"))
        {
          // Inserting at RowCount - 1 keeps the bottom row last. For example, with RowCount 3 the
          // new row goes to index 2, RowCount becomes 4, and RowCount - 2 addresses it.
          this.grid.Rows.Insert(grid.RowCount - 1, 1);
          grid.Rows[grid.RowCount - 2].Cells["reqRes"].Value = "OnlineRequest";
          grid.Rows[grid.RowCount - 2].Cells["Data"].Value = response;
          return true;
        }

        // Anything that is not well-formed XML throws here and ends the call with false.
        objXmlDocument.LoadXml(response);

        elements = objXmlDocument.GetElementsByTagName("ConnectRequest");
        if (elements.Count > 0)
        {
          if (elements[0].Name.Equals("ConnectRequest"))
          {
            int result = this.grid.RowCount;

            // This branch handles a grid with no rows; Init seeds one row, so normally the insert
            // branch below is used.
            if (result.Equals(0))
            {
              this.grid.Rows.Add();
              this.grid.Rows[grid.RowCount].Cells["reqRes"].Value = "ConnectRequest";
            }
            else
            {
              this.grid.Rows.Insert(grid.RowCount - 1, 1);
              grid.Rows[grid.RowCount - 2].Cells["reqRes"].Value = "ConnectRequest";
            }

            strDataLength = " ";
            strLog = "ConnectRequest";
          }
        }

        elements = objXmlDocument.GetElementsByTagName("ConnectResponse");
        if (elements.Count > 0)
        {
          if (elements[0].Name.Equals("ConnectResponse"))
          {
            // The protocol status is read but not shown; only the label and the crc argument are
            // stored.
            strProtocolStatus = elements[0].Attributes[2].Value;

            int result = this.grid.RowCount;

            if (result.Equals(0))
            {
              this.grid.Rows.Add();
              this.grid.Rows[grid.RowCount].Cells["reqRes"].Value = "ConnectResponse";
              this.grid.Rows[grid.RowCount].Cells["crc"].Value = crc;
            }
            else
            {
              this.grid.Rows.Insert(grid.RowCount - 1, 1);
              grid.Rows[grid.RowCount - 2].Cells["reqRes"].Value = "ConnectResponse";
              grid.Rows[grid.RowCount - 2].Cells["crc"].Value = crc;
            }

            strDataLength = " ";
            strLog = "ConnectResponse";
          }
        }

        elements = objXmlDocument.GetElementsByTagName("DataExchangeRequest");
        if (elements.Count > 0)
        {
          if (elements[0].Name.Equals("DataExchangeRequest"))
          {
            // Attribute 0 holds the function code and attribute 1 the protocol status. The data
            // string comes from the first attribute of the first child, or is empty when the
            // element has no children.
            strCommand = elements[0].Attributes[0].Value;
            strProtocolStatus = elements[0].Attributes[1].Value;

            if (elements[0].HasChildNodes)
            {
              strData = elements[0].ChildNodes[0].Attributes[0].Value;
            }
            else
            {
              strData = "";
            }

            int result = this.grid.RowCount;

            if (result.Equals(0))
            {
              this.grid.Rows.Add();
              this.grid.Rows[grid.RowCount].Cells["reqRes"].Value = "Tx - " + slaveID;
              // The row label and log label are "Tx - " plus the slave id, for example "Tx - 5"
              // for slave 5.
              networkStatus = "Tx - " + slaveID;

              this.grid.Rows[grid.RowCount].Cells["ByteCount"].Value = byteCount.ToString(CultureInfo.CurrentCulture);
              if (sysTime != null)
              {
                this.grid.Rows[grid.RowCount].Cells["TimeStamp"].Value = sysTime.ToString(CultureInfo.CurrentCulture);
              }

              this.grid.Rows[grid.RowCount].Cells["command"].Value = strCommand;

              // The Data cell is left blank when the request carries no data.
              if (!(string.IsNullOrEmpty(strData)))
              {
                this.grid.Rows[grid.RowCount].Cells["Data"].Value = strData;
              }

              this.grid.Rows[grid.RowCount].Cells["xmlResponse"].Value = response;
            }
            else
            {
              this.grid.Rows.Insert(grid.RowCount - 1, 1);

              networkStatus = "Tx - " + slaveID;
              grid.Rows[grid.RowCount - 2].Cells["reqRes"].Value = "Tx - " + slaveID;

              grid.Rows[grid.RowCount - 2].Cells["ByteCount"].Value = byteCount.ToString(CultureInfo.CurrentCulture);
              if (sysTime != null)
              {
                grid.Rows[grid.RowCount - 2].Cells["TimeStamp"].Value = sysTime.ToString(CultureInfo.CurrentCulture);
              }

              grid.Rows[grid.RowCount - 2].Cells["command"].Value = strCommand;

              if (!(string.IsNullOrEmpty(strData)))
              {
                grid.Rows[grid.RowCount - 2].Cells["Data"].Value = strData;
              }

              grid.Rows[grid.RowCount - 2].Cells["xmlResponse"].Value = response;
            }

            strDataLength = " ";

            // The CSV line is label, function code, byte count, data, crc and a blank column, for
            // example "Tx - 5,3,8,<data>,<crc>, ".
            strLog = networkStatus + "," + strCommand + "," + byteCount + "," + strData + "," + crc + "," + strDataLength;
          }
        }
        else
        {
          elements = objXmlDocument.GetElementsByTagName("DataExchangeResponse");
          if (elements.Count > 0)
          {
            if (elements[0].Name.Equals("DataExchangeResponse"))
            {
              strCommand = elements[0].Attributes[0].Value;
              strProtocolStatus = elements[0].Attributes[1].Value;

              // When the first child is fdt:CommunicationData, it supplies the data and the nested
              // first child of the second child supplies the code. Otherwise the data is empty and
              // the code comes from the first child's own first child.
              if (elements[0].ChildNodes[0].Name.Equals("fdt:CommunicationData"))
              {
                strData = elements[0].ChildNodes[0].Attributes[0].Value;
                strCRC = elements[0].ChildNodes[1].ChildNodes[0].Attributes[0].Value;
              }
              else
              {
                strData = string.Empty;
                strCRC = elements[0].ChildNodes[0].ChildNodes[0].Attributes[0].Value;
              }

              int result = this.grid.RowCount;

              if (result.Equals(0))
              {
                this.grid.Rows.Add();
                grid.Rows[grid.RowCount].Cells["reqRes"].Value = "Rx - " + slaveID;
                networkStatus = "Rx - " + slaveID;
                this.grid.Rows[grid.RowCount].Cells["ByteCount"].Value = byteCount.ToString(CultureInfo.CurrentCulture);
                if (sysTime != null)
                {
                  grid.Rows[grid.RowCount].Cells["TimeStamp"].Value = sysTime.ToString(CultureInfo.CurrentCulture);
                }

                grid.Rows[grid.RowCount].Cells["command"].Value = strCommand;

                if (!(string.IsNullOrEmpty(strData)))
                {
                  grid.Rows[grid.RowCount].Cells["Data"].Value = strData;
                }

                grid.Rows[grid.RowCount].Cells["crc"].Value = crc;
                // The value read from the nested element goes into the response-code column, while
                // the crc argument fills the CRC column.
                grid.Rows[grid.RowCount].Cells["respCode"].Value = strCRC;
                grid.Rows[grid.RowCount].Cells["xmlResponse"].Value = response;
              }
              else
              {
                this.grid.Rows.Insert(grid.RowCount - 1, 1);
                grid.Rows[grid.RowCount - 2].Cells["reqRes"].Value = "Rx - " + slaveID;
                networkStatus = "Rx - " + slaveID;
                grid.Rows[grid.RowCount - 2].Cells["ByteCount"].Value = byteCount.ToString(CultureInfo.CurrentCulture);
                if (sysTime != null)
                {
                  grid.Rows[grid.RowCount - 2].Cells["TimeStamp"].Value = sysTime.ToString(CultureInfo.CurrentCulture);
                }

                grid.Rows[grid.RowCount - 2].Cells["command"].Value = strCommand;

                if (!(string.IsNullOrEmpty(strData)))
                {
                  grid.Rows[grid.RowCount - 2].Cells["Data"].Value = strData;
                }

                grid.Rows[grid.RowCount - 2].Cells["crc"].Value = crc;
                grid.Rows[grid.RowCount - 2].Cells["respCode"].Value = strCRC;
                grid.Rows[grid.RowCount - 2].Cells["xmlResponse"].Value = response;
              }

              // The receive log line ends with that nested value in place of the blank column used
              // for requests.
              strLog = networkStatus + "," + strCommand + "," + byteCount + "," + strData + "," + crc + "," + strCRC;
            }
          }
        }

        elements = objXmlDocument.GetElementsByTagName("fdt:CommunicationError");
        if (elements.Count > 0)
        {
          if (elements[0].Name.Equals("fdt:CommunicationError"))
          {
            // Error attributes are read by position: 0 is the command, 2 the data length and 3 the
            // response code.
            strCommand = elements[0].Attributes[0].Value;
            strDataLength = elements[0].Attributes[2].Value;
            strResponseCode = elements[0].Attributes[3].Value;

            int result = this.grid.RowCount;

            if (result.Equals(0))
            {
              this.grid.Rows.Add();
              grid.Rows[grid.RowCount].Cells["reqRes"].Value = "ResponseError";
              grid.Rows[grid.RowCount].Cells["command"].Value = strCommand;
              grid.Rows[grid.RowCount].Cells["crc"].Value = crc;
              grid.Rows[grid.RowCount].Cells["respCode"].Value = strResponseCode;
            }
            else
            {
              this.grid.Rows.Insert(grid.RowCount - 1, 1);
              grid.Rows[grid.RowCount - 2].Cells["reqRes"].Value = "ResponseError";
              grid.Rows[grid.RowCount - 2].Cells["command"].Value = strCommand;
              grid.Rows[grid.RowCount - 2].Cells["crc"].Value = crc;
              grid.Rows[grid.RowCount - 2].Cells["respCode"].Value = strResponseCode;
            }

            // The double comma leaves the byte-count column empty, so the data length lines up
            // under the data column of request and response lines.
            strLog = "ResponseError," + strCommand + ",," + strDataLength + "," + strResponseCode;
          }
        }

        elements = objXmlDocument.GetElementsByTagName("DisconnectResponse");
        if (elements.Count > 0)
        {
          if (elements[0].Name.Equals("DisconnectResponse"))
          {
            strProtocolStatus = elements[0].Attributes[0].Value;

            // The disconnect row is labeled with the slave id, for example "Disconnect-5", and
            // only the protocol status is logged.
            if (grid.RowCount.Equals(0))
            {
              this.grid.Rows.Add();
              this.grid.Rows[grid.RowCount].Cells["reqRes"].Value = "Disconnect-" + slaveID;
              this.grid.Rows[grid.RowCount].Cells["crc"].Value = crc;
            }
            else
            {
              this.grid.Rows.Insert(grid.RowCount - 1, 1);
              this.grid.Rows[grid.RowCount - 2].Cells["reqRes"].Value = "Disconnect-" + slaveID;
              this.grid.Rows[grid.RowCount - 2].Cells["crc"].Value = crc;
            }

            strLog = "Disconnect," + strProtocolStatus;
          }
        }

        // Scrolls to the bottom row after every notification, so the newest entries stay in view.
        grid.FirstDisplayedScrollingRowIndex = this.grid.Rows[grid.RowCount - 1].Index;

        // The log file is written only while the check box is checked. Each recognized
        // notification starts a new timestamped line.
        if (chkWriteToFile.CheckState == CheckState.Checked)
        {
          this.WriteToLog(strLog, true);
        }

        return true;
      }
      catch (Exception Ex)
      {
        Trace.WriteLine("MbPktAnalyzer:TransactionNotify -> " + Ex.Message);
      }

      // Returned as a boxed bool, unlike SetAddressInfo, which returns enmGeneral values.
      return false;
    }

    #endregion IUINotify Members

    private void chkWriteToFile_CheckedChanged(object sender, EventArgs e)
    {
      // While logging is on, the caption also shows the target file path. Unchecking restores the
      // plain localized caption, which needs rsManager from Init.
      if (chkWriteToFile.CheckState == CheckState.Checked)
      {
        chkWriteToFile.Text = rsManager.GetString("CM-WRITE-FILE") + " -> " +
                              m_objDtm.g_AppPath + "\\Resource\\Modbus-LogPort.csv";
      }
      else
      {
        chkWriteToFile.Text = rsManager.GetString("CM-WRITE-FILE");
      }
    }
  }
}
