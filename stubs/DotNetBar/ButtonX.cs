// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set), written from its callers:
// the styled button. A Button that shows Image, HoverImage while the mouse is over it and
// PressedImage while it is held down, each drawn at ImageFixedSize when that is set.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class ButtonX : Button
    {
        #region Fields
        private Image _oImage;
        private Image _oHoverImage;
        private Image _oPressedImage;
        private Size _oImageFixedSize = Size.Empty;
        private bool _bHover;
        private bool _bPressed;
        #endregion

        #region Properties
        /// <summary>
        /// In this stub ColorTable and HotTrackingStyle are only stored and change nothing on
        /// screen, unlike DotNetBar, where ColorTable picks the button's color scheme and
        /// HotTrackingStyle picks the highlight shown while the mouse is over it.
        /// </summary>
        public eButtonColor ColorTable { get; set; }

        public eHotTrackingStyle HotTrackingStyle { get; set; }

        public new Image Image
        {
            get { return _oImage; }
            set { _oImage = value; ShowStateImage(); }
        }

        public Image HoverImage
        {
            get { return _oHoverImage; }
            set { _oHoverImage = value; ShowStateImage(); }
        }

        public Image PressedImage
        {
            get { return _oPressedImage; }
            set { _oPressedImage = value; ShowStateImage(); }
        }

        public Size ImageFixedSize
        {
            get { return _oImageFixedSize; }
            set { _oImageFixedSize = value; ShowStateImage(); }
        }
        #endregion

        #region Mouse states
        protected override void OnMouseEnter(System.EventArgs e)
        {
            _bHover = true;
            ShowStateImage();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            _bHover = false;
            _bPressed = false;
            ShowStateImage();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _bPressed = e.Button == MouseButtons.Left;
            ShowStateImage();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _bPressed = false;
            ShowStateImage();
            base.OnMouseUp(e);
        }

        private void ShowStateImage()
        {
            Image oImage = _oImage;
            if (_bPressed && _oPressedImage != null)
                oImage = _oPressedImage;
            else if (_bHover && _oHoverImage != null)
                oImage = _oHoverImage;

            Image oOld = base.Image;
            if (oImage != null && _oImageFixedSize.Width > 0 && _oImageFixedSize.Height > 0 && oImage.Size != _oImageFixedSize)
                oImage = new Bitmap(oImage, _oImageFixedSize);
            base.Image = oImage;

            // A scaled copy made here is ours to free.
            if (oOld != null && oOld != oImage && oOld != _oImage && oOld != _oHoverImage && oOld != _oPressedImage)
                oOld.Dispose();
        }
        #endregion
    }
}
