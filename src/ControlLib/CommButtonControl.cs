/*
 * Right-aligned bar of four buttons that turns their clicks into four parameterless events. The
 * windows set the captions and visibility, always in the left-to-right order index, middle, ring,
 * little.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.COMDTM.MODBUS.ControlLib
{
    /// <summary>
    /// Button bar of the DTM windows: four buttons, named after the fingers from left to right
    /// (index, middle, ring, little).
    /// </summary>
    public class CommButtonControl : UserControl
    {
        public delegate void IndexFClick();
        public delegate void MiddleFClick();
        public delegate void RingFClick();
        public delegate void LittleFClick();

        public event IndexFClick OnIndexFClicked;
        public event MiddleFClick OnMiddleFClicked;
        public event RingFClick OnRingFClicked;
        public event LittleFClick OnLittleFClicked;

        private readonly Button btnIndexF = new Button();
        private readonly Button btnMiddleF = new Button();
        private readonly Button btnRingF = new Button();
        private readonly Button btnLittleF = new Button();

        public CommButtonControl()
        {
            FlowLayoutPanel pnlButtons = new FlowLayoutPanel();
            pnlButtons.Dock = DockStyle.Fill;
            pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            // With a right-to-left flow the first button added sits rightmost, so this order puts
            // LittleF at the right edge and IndexF at the left.
            foreach (Button btn in new Button[] { btnLittleF, btnRingF, btnMiddleF, btnIndexF })
            {
                btn.Size = new Size(90, 24);
                pnlButtons.Controls.Add(btn);
            }
            btnIndexF.Name = "btnIndexF";
            btnMiddleF.Name = "btnMiddleF";
            btnRingF.Name = "btnRingF";
            btnLittleF.Name = "btnLittleF";
            // An event is raised only when a handler is attached; a click with no handler does
            // nothing.
            btnIndexF.Click += delegate { if (OnIndexFClicked != null) OnIndexFClicked(); };
            btnMiddleF.Click += delegate { if (OnMiddleFClicked != null) OnMiddleFClicked(); };
            btnRingF.Click += delegate { if (OnRingFClicked != null) OnRingFClicked(); };
            btnLittleF.Click += delegate { if (OnLittleFClicked != null) OnLittleFClicked(); };
            Controls.Add(pnlButtons);
        }

        public void SetButtonCaptions(string indexF, string middleF, string ringF, string littleF)
        {
            btnIndexF.Text = indexF;
            btnMiddleF.Text = middleF;
            btnRingF.Text = ringF;
            btnLittleF.Text = littleF;
        }

        /// <summary>
        /// A hidden button takes no room in the flow panel, so the visible ones close up toward the
        /// right edge.
        /// </summary>
        public void VisibleButtons(bool indexF, bool middleF, bool ringF, bool littleF)
        {
            btnIndexF.Visible = indexF;
            btnMiddleF.Visible = middleF;
            btnRingF.Visible = ringF;
            btnLittleF.Visible = littleF;
        }
    }
}
