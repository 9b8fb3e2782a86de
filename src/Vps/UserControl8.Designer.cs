namespace Vps
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    partial class UserControl8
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
            this.txtDbName = new TextBox();
            this.label2 = new Label();
            this.txtUserName = new TextBox();
            this.label3 = new Label();
            this.txtPassword = new TextBox();
            this.label4 = new Label();
            this.txtDbSize = new TextBox();
            this.label5 = new Label();
            this.txtLogSize = new TextBox();
            this.btnAdd = new Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(13, 17);
            this.label1.Name = "label1";
            this.label1.Text = "数据库名称：";
            this.txtDbName.Location = new Point(131, 12);
            this.txtDbName.MaxLength = 50;
            this.txtDbName.Name = "txtDbName";
            this.txtDbName.Size = new Size(300, 21);
            this.txtDbName.TabIndex = 0;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(13, 44);
            this.label2.Name = "label2";
            this.label2.Text = "数据库用户：";
            this.txtUserName.Location = new Point(131, 39);
            this.txtUserName.MaxLength = 50;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new Size(300, 21);
            this.txtUserName.TabIndex = 1;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(13, 71);
            this.label3.Name = "label3";
            this.label3.Text = "数据库密码：";
            this.txtPassword.Location = new Point(131, 66);
            this.txtPassword.MaxLength = 50;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new Size(300, 21);
            this.txtPassword.TabIndex = 2;
            this.label4.AutoSize = true;
            this.label4.Location = new Point(13, 98);
            this.label4.Name = "label4";
            this.label4.Text = "数据大小(MB)：";
            this.txtDbSize.Location = new Point(131, 93);
            this.txtDbSize.Name = "txtDbSize";
            this.txtDbSize.Size = new Size(100, 21);
            this.txtDbSize.TabIndex = 3;
            this.txtDbSize.Text = "50";
            this.label5.AutoSize = true;
            this.label5.Location = new Point(13, 125);
            this.label5.Name = "label5";
            this.label5.Text = "日志大小(MB)：";
            this.txtLogSize.Location = new Point(131, 120);
            this.txtLogSize.Name = "txtLogSize";
            this.txtLogSize.Size = new Size(100, 21);
            this.txtLogSize.TabIndex = 4;
            this.txtLogSize.Text = "20";
            this.btnAdd.Location = new Point(15, 155);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(75, 23);
            this.btnAdd.TabIndex = 5;
            this.btnAdd.Text = "添加";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.txtLogSize);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtDbSize);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtDbName);
            this.Controls.Add(this.label1);
            this.Name = "UserControl8";
            this.Size = new Size(854, 548);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Label label1;
        private TextBox txtDbName;
        private Label label2;
        private TextBox txtUserName;
        private Label label3;
        private TextBox txtPassword;
        private Label label4;
        private TextBox txtDbSize;
        private Label label5;
        private TextBox txtLogSize;
        private Button btnAdd;
    }
}
