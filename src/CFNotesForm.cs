using System.Windows.Forms;

namespace JalnoTra
{
    /**
     * 查房备注窗口
     */
    public class CFNotesForm : Form
    {
    }
}
