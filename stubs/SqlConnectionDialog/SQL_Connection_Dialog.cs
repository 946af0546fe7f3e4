// Stand-in for SQL_Connection_Dialog (a SQL Server connection dialog library), written from its caller
// (sxDSMManager.SetConnectionStringFromAPI): server, database, user and password boxes, OK and Cancel; OK yields
// "Server=...;Database=...;User ID=...;Password=..." (Integrated Security=True when no user is given).
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;

namespace SQL_Connection_Dialog
{
    public class SQL_Connection_Dialog : Form
    {
        #region Fields
        private TextBox txtServer;
        private TextBox txtDatabase;
        private TextBox txtUser;
        private TextBox txtPassword;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        #region Constructors
        public SQL_Connection_Dialog()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>
        /// Built from the boxes; setting it fills the boxes from the string's Server/Data Source, Database/Initial
        /// Catalog, User ID and Password.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                var lParts = new List<string>();
                lParts.Add(Pair("Server", txtServer.Text.Trim()));
                if (txtDatabase.Text.Trim().Length > 0) lParts.Add(Pair("Database", txtDatabase.Text.Trim()));
                if (txtUser.Text.Trim().Length > 0)
                {
                    lParts.Add(Pair("User ID", txtUser.Text.Trim()));
                    lParts.Add(Pair("Password", txtPassword.Text));
                }
                else
                {
                    lParts.Add("Integrated Security=True");
                }
                return String.Join(";", lParts);
            }
            set
            {
                var oBuilder = new DbConnectionStringBuilder();
                oBuilder.ConnectionString = value ?? String.Empty;
                txtServer.Text = Get(oBuilder, "Server", "Data Source", "Address", "Addr");
                txtDatabase.Text = Get(oBuilder, "Database", "Initial Catalog");
                txtUser.Text = Get(oBuilder, "User ID", "UID", "User");
                txtPassword.Text = Get(oBuilder, "Password", "PWD");
            }
        }
        #endregion

        #region Functions
        private static string Pair(string sKey, string sValue)
        {
            var oBuilder = new DbConnectionStringBuilder();
            oBuilder[sKey] = sValue;
            return oBuilder.ConnectionString;
        }

        private static string Get(DbConnectionStringBuilder oBuilder, params string[] arrKeys)
        {
            object oValue;
            foreach (string sKey in arrKeys)
            {
                if (oBuilder.TryGetValue(sKey, out oValue)) return Convert.ToString(oValue);
            }
            return String.Empty;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (txtServer.Text.Trim().Length == 0)
            {
                MessageBox.Show(this, "Enter the server name.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                DialogResult = DialogResult.None;
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            var oLayout = new TableLayoutPanel();
            txtServer = new TextBox { Name = "txtServer", Dock = DockStyle.Fill };
            txtDatabase = new TextBox { Name = "txtDatabase", Dock = DockStyle.Fill };
            txtUser = new TextBox { Name = "txtUser", Dock = DockStyle.Fill };
            txtPassword = new TextBox { Name = "txtPassword", Dock = DockStyle.Fill, UseSystemPasswordChar = true };
            btnOK = new Button { Name = "btnOK", Text = "OK", Anchor = AnchorStyles.Right };
            btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Left };
            btnOK.Click += btnOK_Click;

            oLayout.Dock = DockStyle.Fill;
            oLayout.Padding = new Padding(8);
            oLayout.ColumnCount = 2;
            oLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90F));
            oLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            string[] arrLabels = { "Server:", "Database:", "User name:", "Password:" };
            TextBox[] arrBoxes = { txtServer, txtDatabase, txtUser, txtPassword };
            for (int i = 0; i < arrLabels.Length; i++)
            {
                oLayout.Controls.Add(new Label { Text = arrLabels[i], AutoSize = true, Anchor = AnchorStyles.Left }, 0, i);
                oLayout.Controls.Add(arrBoxes[i], 1, i);
            }
            oLayout.Controls.Add(btnOK, 0, arrLabels.Length);
            oLayout.Controls.Add(btnCancel, 1, arrLabels.Length);

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(360, 180);
            Controls.Add(oLayout);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SQL_Connection_Dialog";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "SQL Server connection";
        }
        #endregion
    }
}
