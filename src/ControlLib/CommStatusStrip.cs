/*
 * Status strip of six labels, with an image list keyed by DTMConstants icon names. Two labels are
 * set through the DataState and UserRights properties; the others are reached by name through
 * GetStatusStrip and their images by key through GetImageList.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.COMDTM.MODBUS.ControlLib
{
    /// <summary>
    /// Status strip of the DTM windows: data set state, connection state and user rights.
    /// The windows set the items' texts and images, found by name and image key.
    /// </summary>
    public class CommStatusStrip : UserControl
    {
        private readonly StatusStrip statusStrip = new StatusStrip();
        private readonly ImageList imageList = new ImageList();
        private readonly ToolStripStatusLabel pnlDataState = new ToolStripStatusLabel();
        private readonly ToolStripStatusLabel pnlUserRights = new ToolStripStatusLabel();

        public CommStatusStrip()
        {
            // The icons are blank placeholders.
            foreach (string key in new string[] { DTMConstants.IconDataset, DTMConstants.IconConnect, DTMConstants.IconDisconnected })
            {
                imageList.Images.Add(key, new Bitmap(16, 16));
            }
            pnlDataState.Name = "pnlDataState";
            pnlUserRights.Name = "pnlUserRights";
            // Spring makes this label fill the width left over, so with right alignment the user
            // rights text sits at the right edge.
            pnlUserRights.Spring = true;
            pnlUserRights.TextAlign = ContentAlignment.MiddleRight;
            // These names are how the windows find the items in statusStrip.Items. Only
            // pnlDataState and pnlUserRights also have a property of their own.
            statusStrip.Items.AddRange(new ToolStripItem[]
            {
                new ToolStripStatusLabel() { Name = "pnlIconDataSet" },
                pnlDataState,
                new ToolStripStatusLabel() { Name = "pnlDataSetState" },
                new ToolStripStatusLabel() { Name = "imgConnectState" },
                new ToolStripStatusLabel() { Name = "pnlConnectionState" },
                pnlUserRights
            });
            statusStrip.SizingGrip = false;
            statusStrip.Dock = DockStyle.Fill;
            Controls.Add(statusStrip);
        }

        public StatusStrip GetStatusStrip
        {
            get { return statusStrip; }
        }

        public ImageList GetImageList
        {
            get { return imageList; }
        }

        /// <summary>
        /// Write-only: the text can be set, but not read back through this property.
        /// </summary>
        public string UserRights
        {
            set { pnlUserRights.Text = value; }
        }

        public string DataState
        {
            set { pnlDataState.Text = value; }
        }
    }
}
