// Stand-in for the third-party UtilityLibrary OutlookBar side-bar control, which no registry
// serves. It holds only what MainVps uses: bands with a header each, the open band's items drawn
// with their large icon and text, a click on an item, and an item dragged and dropped on the bar.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace UtilityLibrary.WinControls
{
    public delegate void OutlookBarItemClickedHandler(OutlookBarBand band, OutlookBarItem item);
    public delegate void OutlookBarItemDroppedHandler(OutlookBarBand band, OutlookBarItem item);

    public class OutlookBarItem
    {
        public OutlookBarItem(string text, int imageIndex)
        {
            Text = text;
            ImageIndex = imageIndex;
        }

        public string Text { get; set; }
        public int ImageIndex { get; set; }
    }

    public class OutlookBarBand
    {
        public OutlookBarBand(string text)
        {
            Text = text;
            Items = new ArrayList();
            Background = SystemColors.AppWorkspace;
            TextColor = Color.White;
        }

        public string Text { get; set; }
        public ImageList SmallImageList { get; set; }
        public ImageList LargeImageList { get; set; }
        public ArrayList Items { get; private set; }
        public Color Background { get; set; }
        public Color TextColor { get; set; }
    }

    public class OutlookBar : Control
    {
        const int HeaderHeight = 22;
        const int ItemHeight = 76;

        int currentBand;
        OutlookBarItem pressedItem;
        Point pressedAt;

        public OutlookBar()
        {
            Bands = new ArrayList();
            AllowDrop = true;
            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public ArrayList Bands { get; private set; }

        public event OutlookBarItemClickedHandler ItemClicked;
        public event OutlookBarItemDroppedHandler ItemDropped;

        public void SetCurrentBand(int index)
        {
            currentBand = index;
            Invalidate();
        }

        // Bands up to the open one stack at the top, the rest at the bottom.
        Rectangle HeaderBounds(int index)
        {
            int top = index <= currentBand
                ? index * HeaderHeight
                : Height - (Bands.Count - index) * HeaderHeight;
            return new Rectangle(0, top, Width, HeaderHeight);
        }

        Rectangle ItemBounds(int index)
        {
            return new Rectangle(0, (currentBand + 1) * HeaderHeight + index * ItemHeight, Width, ItemHeight);
        }

        OutlookBarBand CurrentBand
        {
            get { return currentBand < Bands.Count ? (OutlookBarBand)Bands[currentBand] : null; }
        }

        int HeaderAt(Point p)
        {
            for (int i = 0; i < Bands.Count; i++)
            {
                if (HeaderBounds(i).Contains(p)) return i;
            }
            return -1;
        }

        OutlookBarItem ItemAt(Point p)
        {
            OutlookBarBand band = CurrentBand;
            if (band == null || HeaderAt(p) >= 0) return null;
            for (int i = 0; i < band.Items.Count; i++)
            {
                if (ItemBounds(i).Contains(p)) return (OutlookBarItem)band.Items[i];
            }
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            OutlookBarBand band = CurrentBand;
            using (SolidBrush back = new SolidBrush(band != null ? band.Background : BackColor))
            {
                e.Graphics.FillRectangle(back, ClientRectangle);
            }
            StringFormat centered = new StringFormat();
            centered.Alignment = StringAlignment.Center;
            centered.LineAlignment = StringAlignment.Center;
            for (int i = 0; i < Bands.Count; i++)
            {
                Rectangle r = HeaderBounds(i);
                e.Graphics.FillRectangle(SystemBrushes.Control, r);
                ControlPaint.DrawBorder3D(e.Graphics, r, Border3DStyle.Raised);
                e.Graphics.DrawString(((OutlookBarBand)Bands[i]).Text, Font, SystemBrushes.ControlText, r, centered);
            }
            if (band == null) return;
            using (SolidBrush text = new SolidBrush(band.TextColor))
            {
                for (int i = 0; i < band.Items.Count; i++)
                {
                    OutlookBarItem item = (OutlookBarItem)band.Items[i];
                    Rectangle r = ItemBounds(i);
                    if (band.LargeImageList != null && item.ImageIndex < band.LargeImageList.Images.Count)
                    {
                        Size s = band.LargeImageList.ImageSize;
                        band.LargeImageList.Draw(e.Graphics, r.X + (r.Width - s.Width) / 2, r.Y + 4, item.ImageIndex);
                    }
                    e.Graphics.DrawString(item.Text, Font, text, new Rectangle(r.X, r.Bottom - 24, r.Width, 24), centered);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            pressedItem = ItemAt(e.Location);
            pressedAt = e.Location;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (pressedItem == null || e.Button != MouseButtons.Left) return;
            Size drag = SystemInformation.DragSize;
            if (Math.Abs(e.X - pressedAt.X) > drag.Width || Math.Abs(e.Y - pressedAt.Y) > drag.Height)
            {
                OutlookBarItem item = pressedItem;
                pressedItem = null;
                DoDragDrop(item, DragDropEffects.Move);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            int header = HeaderAt(e.Location);
            if (header >= 0)
            {
                SetCurrentBand(header);
            }
            else if (pressedItem != null && pressedItem == ItemAt(e.Location) && ItemClicked != null)
            {
                ItemClicked(CurrentBand, pressedItem);
            }
            pressedItem = null;
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            e.Effect = e.Data.GetDataPresent(typeof(OutlookBarItem)) ? DragDropEffects.Move : DragDropEffects.None;
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            OutlookBarItem item = (OutlookBarItem)e.Data.GetData(typeof(OutlookBarItem));
            if (item != null && ItemDropped != null)
            {
                ItemDropped(CurrentBand, item);
            }
        }
    }
}
