/*
 * A time-of-day picker: a check box turns a masked hh:mm box on or off, and unchecking it also
 * empties the box. Init and sText load a stored time string, keeping its first five characters and
 * checking the box. dtHour parses the box text back into a DateTime.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DSM.Console.DLL
{
    public partial class ucSchedule : CalnoRix.Controls.ucTemplate1
    {
        private DateTime _dtHour;
        public ucSchedule()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Swallows every key except numeric characters and backspace; casting the char '\b' (8) to
        /// Keys matches Keys.Back.
        /// </summary>
        private void maskedTextBoxAdv1_KeyPress(object sender, KeyPressEventArgs e)
        {
            Keys key = (Keys)e.KeyChar;
            if (!Char.IsNumber(e.KeyChar) && key != Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void mtxtTime_ButtonClearClick(object sender, CancelEventArgs e)
        {
            mtxtTime.Text = string.Empty;
        }

        private void chkSchedule1_CheckedChanged_1(object sender, EventArgs e)
        {
            if (chkSchedule1.Checked)
            {
                mtxtTime.Enabled = true;
            }
            else
            {
                mtxtTime.Enabled = false;
                mtxtTime.Text = string.Empty;
            }
        }

        /// <summary>
        /// A null or empty string means no time is set; otherwise a value such as "08:30:00" shows
        /// as "08:30".
        /// </summary>
        public void Init(string sTime)
        {
            if (System.String.IsNullOrEmpty(sTime))
            {
                chkSchedule1.Checked = false;
                mtxtTime.Text = string.Empty;
            }
            else
            {
                chkSchedule1.Checked = true;
                mtxtTime.Text = sTime.Substring(0, 5);
            }
        }

        public DateTime dtHour
        {
            get
            {
                // On failure TryParse stores DateTime.MinValue in _dtHour, so both paths return
                // that field; "14:05" yields today's date at 14:05.
                if (DateTime.TryParse(mtxtTime.Text, out _dtHour))
                {
                    return _dtHour;
                }
                return _dtHour;
            }
        }

        public string sText
        {
            get { return mtxtTime.Text; }
            set 
            {
                // Strings under five characters go into the box as they are and uncheck it.
                if (value.Length < 5)
                {
                    mtxtTime.Text = value;
                    chkSchedule1.Checked = false;
                }
                else
                {
                    mtxtTime.Text = value.Substring(0, 5);
                    chkSchedule1.Checked = true;
                }
            }
        }

        public bool bIsChecked
        {
            get { return chkSchedule1.Checked; }
            set { chkSchedule1.Checked = value; }
        }
    }
}
