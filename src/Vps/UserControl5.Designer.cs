namespace Vps
{
    partial class UserControl5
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
            this.btnSave = new System.Windows.Forms.Button();
            this.txtWebPath = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.btnSelDataPath = new System.Windows.Forms.Button();
            this.txtPhpIniFile = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnIniSel = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.btnSetAuthor = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(15, 91);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // txtWebPath
            // 
            this.txtWebPath.Location = new System.Drawing.Point(131, 32);
            this.txtWebPath.Name = "txtWebPath";
            this.txtWebPath.Size = new System.Drawing.Size(479, 21);
            this.txtWebPath.TabIndex = 0;
            this.txtWebPath.Text = "D:\\wwwroot";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 37);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 12);
            this.label4.TabIndex = 14;
            this.label4.Text = "网站默认路经：";
            // 
            // btnSelDataPath
            // 
            this.btnSelDataPath.Location = new System.Drawing.Point(616, 35);
            this.btnSelDataPath.Name = "btnSelDataPath";
            this.btnSelDataPath.Size = new System.Drawing.Size(75, 23);
            this.btnSelDataPath.TabIndex = 1;
            this.btnSelDataPath.Text = "选择路径";
            this.btnSelDataPath.UseVisualStyleBackColor = true;
            this.btnSelDataPath.Click += new System.EventHandler(this.btnSelDataPath_Click);
            // 
            // txtPhpIniFile
            // 
            this.txtPhpIniFile.Location = new System.Drawing.Point(131, 59);
            this.txtPhpIniFile.MaxLength = 150;
            this.txtPhpIniFile.Name = "txtPhpIniFile";
            this.txtPhpIniFile.Size = new System.Drawing.Size(479, 21);
            this.txtPhpIniFile.TabIndex = 2;
            this.txtPhpIniFile.Text = "C:\\PHP\\php5isapi.dll";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(23, 63);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(77, 12);
            this.label5.TabIndex = 21;
            this.label5.Text = "PHPINI文件：";
            // 
            // btnIniSel
            // 
            this.btnIniSel.Location = new System.Drawing.Point(616, 58);
            this.btnIniSel.Name = "btnIniSel";
            this.btnIniSel.Size = new System.Drawing.Size(75, 23);
            this.btnIniSel.TabIndex = 3;
            this.btnIniSel.Text = "选择路径";
            this.btnIniSel.UseVisualStyleBackColor = true;
            this.btnIniSel.Click += new System.EventHandler(this.btnIniSel_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // btnSetAuthor
            // 
            this.btnSetAuthor.Location = new System.Drawing.Point(96, 91);
            this.btnSetAuthor.Name = "btnSetAuthor";
            this.btnSetAuthor.Size = new System.Drawing.Size(75, 23);
            this.btnSetAuthor.TabIndex = 5;
            this.btnSetAuthor.Text = "设置权限";
            this.btnSetAuthor.UseVisualStyleBackColor = true;
            this.btnSetAuthor.Click += new System.EventHandler(this.btnSetAuthor_Click);
            // 
            // UserControl5
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnSetAuthor);
            this.Controls.Add(this.btnIniSel);
            this.Controls.Add(this.txtPhpIniFile);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.btnSelDataPath);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtWebPath);
            this.Name = "UserControl5";
            this.Size = new System.Drawing.Size(854, 548);
            this.Load += new System.EventHandler(this.UserControl5_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.TextBox txtWebPath;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Button btnSelDataPath;
        private System.Windows.Forms.TextBox txtPhpIniFile;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnIniSel;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Button btnSetAuthor;
    }
}
