using System.Windows.Forms;

namespace Moadian_Win
{
    public partial class GenOpensslFrm : Form
    {
    }
}
