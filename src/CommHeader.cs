/*
 * A header control: a white table whose top row shows a device picture, a device and description
 * label pair, and a company picture, with a caption row spanning all three columns beneath. Each
 * public value property stores its string and copies it straight into the matching bold label. The
 * name-only setters change just the prompt labels. Clicking either picture starts a process named
 * by a fixed address string.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.COMDTM.MODBUS.ControlLib;
using System.Diagnostics;

namespace DRAVEVIO.COMDTM.MODBUS
{
    public class CommHeader : UserControl
    {
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private PictureBox picDevImage;
        private PictureBox picCompanyImage;
        private Label lblDescVal;
        private Label lblDeviceVal;
        private Label lblDesc;
        private Label lblDevice;
        private Panel pnlWindowText;
        private Label lblWindowCaption;

        /// <summary>
        /// Backing fields stay null until their property is set, while the labels still show the
        /// designer's placeholder text.
        /// </summary>
        private String mStr_WindowText;
        private String mStr_lblHeaderDevice;
        private String mStr_lblHeaderDesc;

        private String URL = "www.vendor.example";
        private String URLDevice = "www.vendor.example/fieldbus";
        /// <summary>
        /// InitializeComponent must run first, because the following lines use controls it creates.
        /// </summary>
        public CommHeader()
        {
            InitializeComponent();
            this.pnlWindowText.BorderStyle = BorderStyle.FixedSingle; 
            this.picCompanyImage.Cursor = Cursors.Hand;
            this.picDevImage.Cursor = Cursors.Hand;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The columns are 88 px, the remainder, and 78 px. At 751 px wide, the middle column gets
        /// 751 - 88 - 78 = 585 px, and 3 px margins on each side leave panel2 at 579 px.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CommHeader));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel1 = new Panel();
            this.picDevImage = new PictureBox();
            this.panel2 = new Panel();
            this.lblDescVal = new Label();
            this.lblDeviceVal = new Label();
            this.lblDesc = new Label();
            this.lblDevice = new Label();
            this.panel3 = new Panel();
            this.picCompanyImage = new PictureBox();
            this.pnlWindowText = new Panel();
            this.lblWindowCaption = new Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.picDevImage)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            ((ISupportInitialize)(this.picCompanyImage)).BeginInit();
            this.pnlWindowText.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = Color.White;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 88F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 78F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.pnlWindowText, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Top;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 58F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 19F));
            this.tableLayoutPanel1.Size = new Size(751, 90);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.picDevImage);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(82, 52);
            this.panel1.TabIndex = 0;
            // 
            // picDevImage
            // 
            this.picDevImage.BackColor = Color.FromArgb(216, 216, 216);
            this.picDevImage.Dock = DockStyle.Fill;
            this.picDevImage.Image = ((Image)(resources.GetObject("picDevImage.Image")));
            this.picDevImage.Location = new Point(0, 0);
            this.picDevImage.Name = "picDevImage";
            this.picDevImage.Size = new Size(80, 50);
            this.picDevImage.SizeMode = PictureBoxSizeMode.CenterImage;
            this.picDevImage.TabIndex = 0;
            this.picDevImage.TabStop = false;
            this.picDevImage.Click += new EventHandler(this.picDevImage_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.FromArgb(216, 216, 216);
            this.panel2.BorderStyle = BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.lblDescVal);
            this.panel2.Controls.Add(this.lblDeviceVal);
            this.panel2.Controls.Add(this.lblDesc);
            this.panel2.Controls.Add(this.lblDevice);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(91, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(579, 52);
            this.panel2.TabIndex = 1;
            // 
            // lblDescVal
            // 
            this.lblDescVal.AutoSize = true;
            this.lblDescVal.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblDescVal.Location = new Point(185, 24);
            this.lblDescVal.Name = "lblDescVal";
            this.lblDescVal.Size = new Size(41, 13);
            this.lblDescVal.TabIndex = 3;
            this.lblDescVal.Text = "label4";
            // 
            // lblDeviceVal
            // 
            this.lblDeviceVal.AutoSize = true;
            this.lblDeviceVal.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblDeviceVal.Location = new Point(185, 11);
            this.lblDeviceVal.Name = "lblDeviceVal";
            this.lblDeviceVal.Size = new Size(41, 13);
            this.lblDeviceVal.TabIndex = 2;
            this.lblDeviceVal.Text = "label3";
            // 
            // lblDesc
            // 
            this.lblDesc.AutoSize = true;
            this.lblDesc.Location = new Point(38, 24);
            this.lblDesc.Name = "lblDesc";
            this.lblDesc.Size = new Size(66, 13);
            this.lblDesc.TabIndex = 1;
            this.lblDesc.Text = "Description :";
            // 
            // lblDevice
            // 
            this.lblDevice.AutoSize = true;
            this.lblDevice.Location = new Point(38, 11);
            this.lblDevice.Name = "lblDevice";
            this.lblDevice.Size = new Size(47, 13);
            this.lblDevice.TabIndex = 0;
            this.lblDevice.Text = "Device :";
            // 
            // panel3
            // 
            this.panel3.BackColor = Color.FromArgb(216, 216, 216);
            this.panel3.BackgroundImageLayout = ImageLayout.Zoom;
            this.panel3.BorderStyle = BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.picCompanyImage);
            this.panel3.Location = new Point(676, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(72, 52);
            this.panel3.TabIndex = 2;
            // 
            // picCompanyImage
            // 
            this.picCompanyImage.BackColor = Color.FromArgb(216, 216, 216);
            this.picCompanyImage.BackgroundImageLayout = ImageLayout.Center;
            this.picCompanyImage.Image = ((Image)(resources.GetObject("picCompanyImage.Image")));
            this.picCompanyImage.Location = new Point(3, 6);
            this.picCompanyImage.Name = "picCompanyImage";
            this.picCompanyImage.Size = new Size(64, 38);
            this.picCompanyImage.SizeMode = PictureBoxSizeMode.Zoom;
            this.picCompanyImage.TabIndex = 0;
            this.picCompanyImage.TabStop = false;
            this.picCompanyImage.Click += new EventHandler(this.picCompanyImage_Click);
            // 
            // pnlWindowText
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.pnlWindowText, 3);
            this.pnlWindowText.Controls.Add(this.lblWindowCaption);
            this.pnlWindowText.Location = new Point(3, 61);
            this.pnlWindowText.Name = "pnlWindowText";
            this.pnlWindowText.Size = new Size(745, 26);
            this.pnlWindowText.TabIndex = 4;
            // 
            // lblWindowCaption
            // 
            this.lblWindowCaption.Anchor = AnchorStyles.None;
            this.lblWindowCaption.AutoSize = true;
            this.lblWindowCaption.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblWindowCaption.Location = new Point(60, 5);
            this.lblWindowCaption.Name = "lblWindowCaption";
            this.lblWindowCaption.Size = new Size(208, 16);
            this.lblWindowCaption.TabIndex = 4;
            this.lblWindowCaption.Text = "Communication Configuration";
            // 
            // CommHeader
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(216, 216, 216);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "CommHeader";
            this.Size = new Size(751, 92);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((ISupportInitialize)(this.picDevImage)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            ((ISupportInitialize)(this.picCompanyImage)).EndInit();
            this.pnlWindowText.ResumeLayout(false);
            this.pnlWindowText.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

         #region Properties

        public string WindowText
        {
            get
            {
                return mStr_WindowText;
            }
            set
            {
                mStr_WindowText = value;
                this.lblWindowCaption.Text = value; 
            }
        }

        public string LblHeaderDevice
        {
            get
            {
                return mStr_lblHeaderDevice;
            }
            set
            {
                mStr_lblHeaderDevice = value;
                this.lblDeviceVal.Text = value;
            }

        }

        /// <summary>
        /// Write-only: this only relabels the prompt, and LblHeaderDevice's stored value is
        /// unchanged.
        /// </summary>
        public string LblHeaderDeviceName
        {
            set
            {
                this.lblDevice.Text = value;
            }

        }

        public string LblHeaderDescName
        {
            set
            {
                this.lblDesc.Text = value;
            }
        }

        public string LblHeaderDesc
        {
            get
            {
                return mStr_lblHeaderDesc;
            }
            set
            {
                mStr_lblHeaderDesc = value;
                this.lblDescVal.Text = value;
            }

        }


        #endregion


        #region User Events

        /// <summary>
        /// Each click starts a new process; nothing waits on it, and a failed start throws out of
        /// this handler.
        /// </summary>
        private void picCompanyImage_Click(object sender, EventArgs e)
        {
            Process myProcess = new Process();
            myProcess.StartInfo.FileName = this.URL;
            myProcess.Start(); 
        }

        private void picDevImage_Click(object sender, EventArgs e)
        {
            Process myProcess = new Process();
            myProcess.StartInfo.FileName = this.URLDevice;
            myProcess.Start(); 
        }
        #endregion

       
    }
}
