using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;

namespace Moadian_Win
{
    public partial class Login : Form
    {
    }
}
