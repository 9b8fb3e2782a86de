/*
 * Main window of a WinForms tool that puts an OutlookBar navigation strip in the left panel and,
 * when an item is clicked, shows a matching user control in the right panel. The constructor runs
 * its steps in a fixed order: designer layout first, then the resource managers, then image lists
 * cut from embedded bitmap strips, then the bar's bands, which bind those image lists. Clicking
 * the header image or the footer link opens the same web page.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;

using UtilityLibrary.WinControls;

namespace Vps
{
	public class MainVps: System.Windows.Forms.Form
	{

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// When disposing is true, the designer container is released if it exists; the base call
		/// then disposes the form and its child controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainVps));
			this.panel1 = new System.Windows.Forms.Panel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Location = new System.Drawing.Point(0, 44);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(114, 527);
			this.panel1.TabIndex = 0;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(1002, 43);
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			// 
			// panel2
			// 
			this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel2.Location = new System.Drawing.Point(120, 44);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(861, 527);
			this.panel2.TabIndex = 2;
			// 
			// linkLabel1
			// 
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.Location = new System.Drawing.Point(427, 26);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(101, 12);
			this.linkLabel1.TabIndex = 11;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "网站管理助手v1.0";
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.linkLabel1);
			this.groupBox1.Location = new System.Drawing.Point(-12, 571);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(1014, 52);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			// 
			// MainVps
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(978, 618);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "MainVps";
			this.Text = "网站管理助手";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Left column that hosts the OutlookBar; panel2 is the right-hand area whose single child
		/// is replaced on each navigation click.
		/// </summary>
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.GroupBox groupBox1;
		private OutlookBar outlookBar1;
		private System.Resources.ResourceManager rmBitmaps;
		private System.Resources.ResourceManager rmListImages;
		private System.Windows.Forms.ImageList outlookLargeIcons;
		private System.Windows.Forms.ImageList outlookSmallIcons;
		private System.Windows.Forms.ImageList myShortcutsLargeIcons;
		private System.Windows.Forms.ImageList myShortcutsSmallIcons;
		private System.Windows.Forms.ImageList peizhiIcons;
		private System.Windows.Forms.ImageList mssqlIcons;
		private System.Windows.Forms.ImageList mysqlIcons;
		private System.Windows.Forms.ImageList wangzhanIcons;
		/// <summary>
		/// Holds 16x16 images cut from the "ListIcons" strip.
		/// </summary>
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ImageList headerImageList;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Panel panel2;

		public MainVps()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Resources are read from the assembly that defines this form.
			System.Reflection.Assembly dllFromResource = System.Reflection.Assembly.GetAssembly(System.Type.GetType("Vps.MainVps"));

			rmListImages = new System.Resources.ResourceManager("Vps.IconImages", dllFromResource);
			rmBitmaps = new System.Resources.ResourceManager("Menus", dllFromResource);

			// InitializeOutlookBar assigns these image lists to its bands, so they must be loaded
			// first.
			InitializeImageLists();
			// This call needs panel1, which InitializeComponent has already created.
			InitializeOutlookBar();
		}

		/// <summary>
		/// Each list loads one horizontal strip bitmap, makes its background color transparent, and
		/// lets AddStrip slice it into ImageSize tiles. The strip's height must equal the tile
		/// height and its width must be a multiple of the tile width. For example, a 96x48 strip in
		/// a 48x48 list gives images 0 and 1.
		/// </summary>
		private void InitializeImageLists()
		{
			imageList = new System.Windows.Forms.ImageList();
			imageList.ImageSize = new System.Drawing.Size(16, 16);
			Bitmap lib_sysimg = (Bitmap) rmListImages.GetObject("ListIcons");
			// In this strip, silver (192,192,192) is the background color. The 48x48 strips below
			// use magenta instead.
			lib_sysimg.MakeTransparent(System.Drawing.Color.FromArgb(192, 192, 192));
			imageList.Images.AddStrip(lib_sysimg);

			wangzhanIcons = new System.Windows.Forms.ImageList();
			// Uses 32-bit depth so that the transparency survives; the default depth is lower.
			wangzhanIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			wangzhanIcons.ImageSize = new System.Drawing.Size(48, 48);
			lib_sysimg = (Bitmap) rmListImages.GetObject("wangzhanIcons");
			lib_sysimg.MakeTransparent(System.Drawing.Color.FromArgb(255, 0, 255));
			wangzhanIcons.Images.AddStrip(lib_sysimg);

			mysqlIcons = new System.Windows.Forms.ImageList();
			mysqlIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			mysqlIcons.ImageSize = new System.Drawing.Size(48, 48);
			lib_sysimg = (Bitmap) rmListImages.GetObject("mysqlIcons");
			lib_sysimg.MakeTransparent(System.Drawing.Color.FromArgb(255, 0, 255));
			mysqlIcons.Images.AddStrip(lib_sysimg);

			mssqlIcons = new System.Windows.Forms.ImageList();
			mssqlIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			mssqlIcons.ImageSize = new System.Drawing.Size(48, 48);
			lib_sysimg = (Bitmap) rmListImages.GetObject("mssqlIcons");
			lib_sysimg.MakeTransparent(System.Drawing.Color.FromArgb(255, 0, 255));
			mssqlIcons.Images.AddStrip(lib_sysimg);

			peizhiIcons = new System.Windows.Forms.ImageList();
			peizhiIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			peizhiIcons.ImageSize = new System.Drawing.Size(48, 48);
			lib_sysimg = (Bitmap) rmListImages.GetObject("peizhiIcons");
			lib_sysimg.MakeTransparent(System.Drawing.Color.FromArgb(255, 0, 255));
			peizhiIcons.Images.AddStrip(lib_sysimg);

		}

		/// <summary>
		/// Each item's number is an index into its band's image list. The configuration band uses
		/// indices 0 to 2, so its strip must hold at least three tiles, and the other strips at
		/// least two.
		/// </summary>
		private void InitializeOutlookBar()
		{
			outlookBar1 = new OutlookBar();

			OutlookBarBand wangzhanBand = new OutlookBarBand("网站管理");
			wangzhanBand.SmallImageList = wangzhanIcons;
			wangzhanBand.LargeImageList = wangzhanIcons;
			wangzhanBand.Items.Add(new OutlookBarItem("添加网站", 0));
			wangzhanBand.Items.Add(new OutlookBarItem("管理网站", 1));

			wangzhanBand.Background = SystemColors.AppWorkspace;
			wangzhanBand.TextColor = Color.White;

			outlookBar1.Bands.Add(wangzhanBand);

			OutlookBarBand mysqlBand = new OutlookBarBand("MYSQL数据库管理");
			mysqlBand.SmallImageList = mysqlIcons;
			mysqlBand.LargeImageList = mysqlIcons;
			mysqlBand.Items.Add(new OutlookBarItem("添加MYSQL数据库", 0));
			mysqlBand.Items.Add(new OutlookBarItem("管理MYSQL数据库", 1));

			mysqlBand.Background = SystemColors.AppWorkspace;
			mysqlBand.TextColor = Color.White;

			outlookBar1.Bands.Add(mysqlBand);

			OutlookBarBand mssqlBand = new OutlookBarBand("MSSQL数据库管理");
			mssqlBand.SmallImageList = mssqlIcons;
			mssqlBand.LargeImageList = mssqlIcons;
			mssqlBand.Items.Add(new OutlookBarItem("添加MSSQL数据库", 0));
			mssqlBand.Items.Add(new OutlookBarItem("管理MSSQL数据库", 1));

			mssqlBand.Background = SystemColors.AppWorkspace;
			mssqlBand.TextColor = Color.White;

			outlookBar1.Bands.Add(mssqlBand);

			OutlookBarBand peizhiBand = new OutlookBarBand("配置信息");
			peizhiBand.SmallImageList = peizhiIcons;
			peizhiBand.LargeImageList = peizhiIcons;
			peizhiBand.Items.Add(new OutlookBarItem("网站参数配置", 0));
			peizhiBand.Items.Add(new OutlookBarItem("MYSQL数据库参数配置", 1));
			peizhiBand.Items.Add(new OutlookBarItem("MSSQL数据库参数配置", 2));

			peizhiBand.Background = SystemColors.AppWorkspace;
			peizhiBand.TextColor = Color.White;

			outlookBar1.Bands.Add(peizhiBand);

			outlookBar1.Dock = DockStyle.Fill;
			// Selects the band at index 3 of the four added above.
			outlookBar1.SetCurrentBand(3);

			// Hook events
			outlookBar1.ItemClicked += new OutlookBarItemClickedHandler(OnOutlookBarItemClicked);
			outlookBar1.ItemDropped += new OutlookBarItemDroppedHandler(OnOutlookBarItemDropped);

			// With Dock set to Fill, the bar fills panel1's 114x527 area.
			panel1.Controls.AddRange(new Control[] { outlookBar1 });
		}

		/// <summary>
		/// Matches item.Text exactly against the labels set in InitializeOutlookBar. If a label is
		/// renamed there, the matching string here must change too, or the click leaves panel2
		/// empty.
		/// </summary>
		private void OnOutlookBarItemClicked(OutlookBarBand band, OutlookBarItem item)
		{
			// Clear only detaches the old panels from panel2, so they are disposed after it.
			Control[] old = new Control[panel2.Controls.Count];
			panel2.Controls.CopyTo(old, 0);
			panel2.Controls.Clear();
			foreach (Control c in old) c.Dispose();
			// These are separate if statements rather than else-if, but because all the labels
			// differ, at most one control is added per click.
			if(item.Text == "添加网站")
			{
				UserControl1 panel = new UserControl1();
				panel2.Controls.Add(panel);
			}
			if(item.Text == "管理网站")
			{
				UserControl2 panel = new UserControl2();
				panel2.Controls.Add(panel);
			}
			if(item.Text == "添加MYSQL数据库")
			{
				UserControl3 panel = new UserControl3();
				panel2.Controls.Add(panel);
			}
			if(item.Text == "管理MYSQL数据库")
			{
				UserControl4 panel = new UserControl4();
				panel2.Controls.Add(panel);
			}
			if(item.Text == "网站参数配置")
			{
				UserControl5 panel = new UserControl5();
				panel2.Controls.Add(panel);
			}
			if(item.Text == "MYSQL数据库参数配置")
			{
				UserControl6 panel = new UserControl6();
				panel2.Controls.Add(panel);
			}
			if(item.Text == "MSSQL数据库参数配置")
			{
				UserControl7 panel = new UserControl7();
				panel2.Controls.Add(panel);
			}


			if(item.Text == "添加MSSQL数据库")
			{
				UserControl8 panel = new UserControl8();
				panel2.Controls.Add(panel);
			}

			if(item.Text == "管理MSSQL数据库")
			{
				UserControl9 panel = new UserControl9();
				panel2.Controls.Add(panel);
			}


			
		}

		/// <summary>
		/// Only reports the dropped item's text in a message box.
		/// </summary>
		private void OnOutlookBarItemDropped(OutlookBarBand band, OutlookBarItem item)
		{
			string message = "Item : " + item.Text + " was dropped...";
			MessageBox.Show(message);
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Runs the message loop on this form until the form closes. STAThread is required for
			// WinForms.
			Application.Run(new MainVps());
		}

		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
			// Hands the address to the shell, which opens it in the default browser.
			Process.Start("http://www.hostvendor.example");
		}

		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Reuses the image's click handler so that the link and the banner both open the same
			// page.
			pictureBox1_Click(sender, e);
		}
	}
}
