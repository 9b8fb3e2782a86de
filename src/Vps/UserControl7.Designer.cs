namespace Vps
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    partial class UserControl7
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.txtRootUser = new TextBox();
            this.label2 = new Label();
            this.txtRootPw = new TextBox();
            this.label3 = new Label();
            this.txtMsSqlDb = new TextBox();
            this.label4 = new Label();
            this.txtMsSqlServer = new TextBox();
            this.label5 = new Label();
            this.txtDataPath = new TextBox();
            this.btnSelDataPath = new Button();
            this.label6 = new Label();
            this.txtDataBakePath = new TextBox();
            this.btnSelPath = new Button();
            this.btnSave = new Button();
            this.label7 = new Label();
            this.txtConnStr = new TextBox();
            this.btnTest = new Button();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(13, 17);
            this.label1.Name = "label1";
            this.label1.Text = "MSSQL管理员用户：";
            this.txtRootUser.Location = new Point(131, 12);
            this.txtRootUser.Name = "txtRootUser";
            this.txtRootUser.ReadOnly = true;
            this.txtRootUser.Size = new Size(479, 21);
            this.txtRootUser.TabIndex = 0;
            this.txtRootUser.Text = "sa";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(13, 44);
            this.label2.Name = "label2";
            this.label2.Text = "MSSQL管理员密码：";
            this.txtRootPw.Location = new Point(131, 39);
            this.txtRootPw.MaxLength = 50;
            this.txtRootPw.Name = "txtRootPw";
            this.txtRootPw.Size = new Size(479, 21);
            this.txtRootPw.TabIndex = 1;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(13, 71);
            this.label3.Name = "label3";
            this.label3.Text = "MSSQL数据库：";
            this.txtMsSqlDb.Location = new Point(131, 66);
            this.txtMsSqlDb.Name = "txtMsSqlDb";
            this.txtMsSqlDb.Size = new Size(479, 21);
            this.txtMsSqlDb.TabIndex = 2;
            this.txtMsSqlDb.Text = "master";
            this.label4.AutoSize = true;
            this.label4.Location = new Point(13, 98);
            this.label4.Name = "label4";
            this.label4.Text = "MSSQL服务器：";
            this.txtMsSqlServer.Location = new Point(131, 93);
            this.txtMsSqlServer.Name = "txtMsSqlServer";
            this.txtMsSqlServer.Size = new Size(479, 21);
            this.txtMsSqlServer.TabIndex = 3;
            this.txtMsSqlServer.Text = "127.0.0.1";
            this.label5.AutoSize = true;
            this.label5.Location = new Point(13, 125);
            this.label5.Name = "label5";
            this.label5.Text = "MSSQL数据路径：";
            this.txtDataPath.Location = new Point(131, 120);
            this.txtDataPath.MaxLength = 200;
            this.txtDataPath.Name = "txtDataPath";
            this.txtDataPath.Size = new Size(479, 21);
            this.txtDataPath.TabIndex = 4;
            this.btnSelDataPath.Location = new Point(616, 119);
            this.btnSelDataPath.Name = "btnSelDataPath";
            this.btnSelDataPath.Size = new Size(75, 23);
            this.btnSelDataPath.TabIndex = 5;
            this.btnSelDataPath.Text = "选择路径";
            this.btnSelDataPath.Click += new EventHandler(this.btnSelDataPath_Click);
            this.label6.AutoSize = true;
            this.label6.Location = new Point(13, 152);
            this.label6.Name = "label6";
            this.label6.Text = "MSSQL备份路径：";
            this.txtDataBakePath.Location = new Point(131, 147);
            this.txtDataBakePath.MaxLength = 200;
            this.txtDataBakePath.Name = "txtDataBakePath";
            this.txtDataBakePath.Size = new Size(479, 21);
            this.txtDataBakePath.TabIndex = 6;
            this.btnSelPath.Location = new Point(616, 146);
            this.btnSelPath.Name = "btnSelPath";
            this.btnSelPath.Size = new Size(75, 23);
            this.btnSelPath.TabIndex = 7;
            this.btnSelPath.Text = "选择路径";
            this.btnSelPath.Click += new EventHandler(this.btnSelPath_Click);
            this.btnSave.Location = new Point(15, 180);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(75, 23);
            this.btnSave.TabIndex = 8;
            this.btnSave.Text = "保存";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.label7.AutoSize = true;
            this.label7.Location = new Point(13, 227);
            this.label7.Name = "label7";
            this.label7.Text = "MSSQL连接串：";
            this.txtConnStr.Location = new Point(131, 222);
            this.txtConnStr.MaxLength = 250;
            this.txtConnStr.Name = "txtConnStr";
            this.txtConnStr.Size = new Size(479, 21);
            this.txtConnStr.TabIndex = 9;
            this.btnTest.Location = new Point(15, 255);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new Size(110, 23);
            this.btnTest.TabIndex = 17;
            this.btnTest.Text = "测试数据库连接";
            this.btnTest.Click += new EventHandler(this.btnTest_Click);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.txtConnStr);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnSelPath);
            this.Controls.Add(this.txtDataBakePath);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.btnSelDataPath);
            this.Controls.Add(this.txtDataPath);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtMsSqlServer);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtMsSqlDb);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtRootPw);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtRootUser);
            this.Controls.Add(this.label1);
            this.Name = "UserControl7";
            this.Size = new Size(854, 548);
            this.Load += new EventHandler(this.UserControl7_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Label label1;
        private TextBox txtRootUser;
        private Label label2;
        private TextBox txtRootPw;
        private Label label3;
        private TextBox txtMsSqlDb;
        private Label label4;
        private TextBox txtMsSqlServer;
        private Label label5;
        private TextBox txtDataPath;
        private Button btnSelDataPath;
        private Label label6;
        private TextBox txtDataBakePath;
        private Button btnSelPath;
        private Button btnSave;
        private Label label7;
        private TextBox txtConnStr;
        private Button btnTest;
        private FolderBrowserDialog folderBrowserDialog1;
    }
}
