using System;
using System.Windows.Forms;

namespace Vps
{
    public partial class UserControl4 : UserControl
    {
        public UserControl4()
        {
            InitializeComponent();
        }
    }
}
