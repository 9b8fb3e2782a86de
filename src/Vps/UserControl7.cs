using System;
using System.Windows.Forms;

namespace Vps
{
    public partial class UserControl7 : UserControl
    {
        public UserControl7()
        {
            InitializeComponent();
        }
    }
}
