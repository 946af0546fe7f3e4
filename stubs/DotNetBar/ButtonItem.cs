// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set), written from its callers:
// a button item. Text, Image (above the text for eImagePosition.Top) and FontBold show on the
// item's button; the other settings are kept.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class ButtonItem : BaseItem
    {
        #region Fields
        private bool _bFontBold;
        private eImagePosition _eImagePosition = eImagePosition.Left;
        #endregion

        #region Properties
        public bool FontBold
        {
            get { return _bFontBold; }
            set
            {
                _bFontBold = value;
                btnView.Font = new Font(btnView.Font, value ? FontStyle.Bold : FontStyle.Regular);
            }
        }

        public Image Image
        {
            get { return btnView.Image; }
            set { btnView.Image = value; }
        }

        public eImagePosition ImagePosition
        {
            get { return _eImagePosition; }
            set
            {
                _eImagePosition = value;
                btnView.TextImageRelation = value == eImagePosition.Top ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
            }
        }

        public eButtonStyle ButtonStyle { get; set; }

        public int ImagePaddingHorizontal { get; set; }

        public bool SplitButton { get; set; }

        public int SubItemsExpandWidth { get; set; }
        #endregion
    }
}
