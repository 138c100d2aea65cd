using System.Windows.Forms;

namespace ViralPics
{
    /// <summary>Shown while the program loads; its Icon is the application's icon.</summary>
    public partial class frmSplash : Form
    {
        public frmSplash()
        {
            InitializeComponent();
        }
    }
}
