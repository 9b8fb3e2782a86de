using System;
using System.Windows.Forms;

namespace Vps
{
    public partial class UserControl3 : UserControl
    {
        public UserControl3()
        {
            InitializeComponent();
        }
    }
}
