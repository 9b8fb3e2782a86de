/*
 * Checks that choosing a side-bar item on the main form leaves exactly one panel of the matching
 * type in panel2, and that choosing another item swaps that panel out and disposes it.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using UtilityLibrary.WinControls;
using Xunit;

namespace Vps.Tests
{
    public class MainVpsTests
    {
        [Fact]
        public void ClickingASideBarItemPutsItsPanelIntoPanel2()
        {
            using (MainVps form = new MainVps())
            {
                // The click handler is private, so it is found by reflection and invoked with a
                // band and an item, as the side bar would pass them.
                MethodInfo clicked = typeof(MainVps).GetMethod("OnOutlookBarItemClicked", BindingFlags.Instance | BindingFlags.NonPublic);
                Panel panel2 = MessageBoxes.Field<Panel>(form, "panel2");

                clicked.Invoke(form, new object[] { new OutlookBarBand("配置信息"), new OutlookBarItem("网站参数配置", 0) });
                Control first = Assert.IsType<UserControl5>(Assert.Single(panel2.Controls.Cast<Control>()));

                clicked.Invoke(form, new object[] { new OutlookBarBand("MYSQL数据库管理"), new OutlookBarItem("添加MYSQL数据库", 0) });
                Assert.IsType<UserControl3>(Assert.Single(panel2.Controls.Cast<Control>()));
                // Without this check, a panel that was only removed from panel2 would still pass
                // the Single assertion above.
                Assert.True(first.IsDisposed);
            }
        }
    }
}
