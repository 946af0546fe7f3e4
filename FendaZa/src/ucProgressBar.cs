using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace FendaZa
{
    /// <summary>
    /// The "checking for updates" strip: its image with a band that runs across it while Animate runs.
    /// Animate runs on its own thread until bAnimate is set false.
    /// </summary>
    internal class ucProgressBar : PictureBox
    {
        #region Private Members

        private delegate void dlgRefresh();

        private const int _iBandWidth = 40;
        private const int _iStep = 8;
        private const int _iInterval = 50;

        private volatile bool _bAnimate;
        private volatile int _iOffset = -1;

        #endregion

        #region External Members

        /// <summary>
        /// Keeps the animation running; false stops it. May be set from any thread.
        /// </summary>
        public bool bAnimate
        {
            get { return _bAnimate; }
            set { _bAnimate = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Moves the band across the strip until bAnimate is set false or the control is gone.
        /// </summary>
        public void Animate()
        {
            Thread.CurrentThread.IsBackground = true;
            _bAnimate = true;
            try
            {
                while (_bAnimate && !this.IsDisposed)
                {
                    _iOffset = (_iOffset + _iStep) % Math.Max(1, this.Width + _iBandWidth);
                    RefreshAsync();
                    Thread.Sleep(_iInterval);
                }
            }
            finally
            {
                _iOffset = -1;
                RefreshAsync();
            }
        }

        private void RefreshAsync()
        {
            try
            {
                if (this.IsHandleCreated && !this.IsDisposed)
                    this.BeginInvoke(new dlgRefresh(this.Invalidate));
            }
            catch
            {
                // The handle went away between the check and the call.
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            if (_iOffset >= 0)
            {
                using (Brush oBrush = new SolidBrush(Color.FromArgb(128, SystemColors.Highlight)))
                {
                    pe.Graphics.FillRectangle(oBrush, _iOffset - _iBandWidth, 0, _iBandWidth, this.Height);
                }
            }
        }

        #endregion
    }
}
