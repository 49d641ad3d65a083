using Dapper;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Windows.Forms;
using Convertor;
using System.Data;
namespace Moadian_Win
{
    public partial class MainFrm : Form
    {
        public MainFrm()
        {
            InitializeComponent();
        }

        internal void LoadFactors()
        {
            DataRow head = Model.GetHead().Rows[0];
            API = head["moadianapi"].ToString();
            cliectID = head["clientid"].ToString();
            CompanyFa = head["nameco"].ToString();
            CompanyCode = head["codemeli"].ToString();
            Text = CompanyFa;
            grid.DataSource = Model.GetFactors();
        }

        private void InitializeComponent()
        {
            grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 35 };
            foreach (var (text, click) in new (string, EventHandler)[]
            {
                ("Settings", (s, e) => new SettingFrm().ShowDialog()),
                ("Public key", (s, e) => new GenPublicKey().ShowDialog()),
                ("OpenSSL", (s, e) => new GenOpensslFrm().ShowDialog()),
            })
            {
                var button = new Button { Text = text, AutoSize = true };
                button.Click += click;
                buttons.Controls.Add(button);
            }
            Controls.Add(grid);
            Controls.Add(buttons);
            Load += (s, e) => LoadFactors();
            Width = 900;
            Height = 500;
        }

        internal DataGridView grid;
    }
}
