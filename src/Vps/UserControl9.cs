using System;
using System.Windows.Forms;

namespace Vps
{
    public partial class UserControl9 : UserControl
    {
        public UserControl9()
        {
            InitializeComponent();
        }
    }
}
