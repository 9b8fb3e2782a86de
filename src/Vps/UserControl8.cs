using System;
using System.Windows.Forms;

namespace Vps
{
    public partial class UserControl8 : UserControl
    {
        public UserControl8()
        {
            InitializeComponent();
        }
    }
}
