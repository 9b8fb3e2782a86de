using System;
using System.Windows.Forms;

namespace Vps
{
    public partial class UserControl1 : UserControl
    {
        public UserControl1()
        {
            InitializeComponent();
        }
    }
}
