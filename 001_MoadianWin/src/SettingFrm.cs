using System.Windows.Forms;

namespace Moadian_Win
{
    public partial class SettingFrm : Form
    {
    }
}
