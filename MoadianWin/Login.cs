/*
 * Checks the typed user name and password with Model.Getuser. On a match it hides itself, shows
 * MainFrm modally and closes when that window closes; otherwise it reports the failure and stays
 * open.
 */
using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;

namespace Moadian_Win
{
    public partial class Login : Form
    {
        public Login()
        {
            InitializeComponent();
        }

        internal bool CheckUser() => Model.Getuser(txtUser.Text, txtPass.Text);

        private void btnLogin_Click(object sender, EventArgs e)
        {
            if (!CheckUser())
            {
                MessageBox.Show("Wrong user or password");
                return;
            }
            Hide();
            new MainFrm().ShowDialog();
            Close();
        }

        private void InitializeComponent()
        {
            txtUser = new TextBox();
            txtPass = new TextBox { UseSystemPasswordChar = true };
            btnLogin = new Button { Text = "Login", Left = 115, Top = FormFields.Add(this, ("User", txtUser), ("Password", txtPass)) };
            btnLogin.Click += btnLogin_Click;
            Controls.Add(btnLogin);
            AcceptButton = btnLogin;
            Text = "Login";
        }

        internal TextBox txtUser;
        internal TextBox txtPass;
        private Button btnLogin;
    }
}
