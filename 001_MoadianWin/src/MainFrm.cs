using Dapper;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Windows.Forms;
using Convertor;
namespace Moadian_Win
{
    public partial class MainFrm : Form
    {
    }
}
