// Stand-in for CalnoRix.Controls.ucTemplate1 (the maker's template user control), written from its callers (the
// designer code of DSM.Console.DLL.ucSchedule): a spacing frame filling the control, holding a styled DotNetBar panel
// that derived controls reach as sxSpacingFrame1 and panelEx1.
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace CalnoRix.Controls
{
    public class ucTemplate1 : UserControl
    {
        #region Fields
        protected Panel sxSpacingFrame1;
        protected PanelEx panelEx1;
        #endregion

        #region Constructors
        public ucTemplate1()
        {
            InitializeComponent();
        }
        #endregion

        #region Functions
        private void InitializeComponent()
        {
            this.sxSpacingFrame1 = new Panel();
            this.panelEx1 = new PanelEx();
            this.sxSpacingFrame1.SuspendLayout();
            this.SuspendLayout();
            // 
            // sxSpacingFrame1
            // 
            this.sxSpacingFrame1.Controls.Add(this.panelEx1);
            this.sxSpacingFrame1.Dock = DockStyle.Fill;
            this.sxSpacingFrame1.Location = new Point(0, 0);
            this.sxSpacingFrame1.Name = "sxSpacingFrame1";
            this.sxSpacingFrame1.Padding = new Padding(3);
            this.sxSpacingFrame1.Size = new Size(150, 150);
            this.sxSpacingFrame1.TabIndex = 0;
            // 
            // panelEx1
            // 
            this.panelEx1.Dock = DockStyle.Fill;
            this.panelEx1.Location = new Point(3, 3);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new Size(144, 144);
            this.panelEx1.TabIndex = 0;
            // 
            // ucTemplate1
            // 
            this.Controls.Add(this.sxSpacingFrame1);
            this.Name = "ucTemplate1";
            this.Size = new Size(150, 150);
            this.sxSpacingFrame1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
