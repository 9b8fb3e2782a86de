using System;
using System.Windows.Forms;

namespace Vps
{
    public partial class UserControl2 : UserControl
    {
        public UserControl2()
        {
            InitializeComponent();
        }
    }
}
