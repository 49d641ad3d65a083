/*
 * Edits the tax API address and client id, prefilled from MainFrm's static fields. Save writes
 * them through Model.set_Setting and copies them back into those fields only when it returns true,
 * so Send and Inquiry use the new values at once.
 */
using System.Windows.Forms;

namespace Moadian_Win
{
    public partial class SettingFrm : Form
    {
        public SettingFrm()
        {
            InitializeComponent();
            txtApi.Text = MainFrm.API;
            txtClientId.Text = MainFrm.clientID;
        }

        internal bool SaveSetting()
        {
            if (!Model.set_Setting(txtApi.Text, txtClientId.Text)) return false;
            MainFrm.API = txtApi.Text;
            MainFrm.clientID = txtClientId.Text;
            return true;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (SaveSetting()) Close();
        }

        private void InitializeComponent()
        {
            txtApi = new TextBox();
            txtClientId = new TextBox();
            btnSave = new Button { Text = "Save", Left = 115, Top = FormFields.Add(this, ("Tax API", txtApi), ("Client id", txtClientId)) };
            btnSave.Click += btnSave_Click;
            Controls.Add(btnSave);
            Text = "Settings";
        }

        internal TextBox txtApi;
        internal TextBox txtClientId;
        private Button btnSave;
    }
}
