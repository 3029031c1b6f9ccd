namespace WindowsFormsApp1
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            this.lblSoftwarePath = new System.Windows.Forms.Label();
            this.txtSoftwarePath = new System.Windows.Forms.TextBox();
            this.btnInstallSSL = new System.Windows.Forms.Button();
            this.btnRenew = new System.Windows.Forms.Button();
            this.btnSetLatest = new System.Windows.Forms.Button();
            this.btnDeleteOld = new System.Windows.Forms.Button();
            this.lblProcessName = new System.Windows.Forms.Label();
            this.txtProcessName = new System.Windows.Forms.TextBox();
            this.btnFindHttpsPorts = new System.Windows.Forms.Button();
            this.lblAppId = new System.Windows.Forms.Label();
            this.txtAppId = new System.Windows.Forms.TextBox();
            this.btnFindPortForAppId = new System.Windows.Forms.Button();
            this.lblHost = new System.Windows.Forms.Label();
            this.txtHost = new System.Windows.Forms.TextBox();
            this.btnFindPortForAppIdAndHost = new System.Windows.Forms.Button();
            this.txtLog = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblSoftwarePath
            // 
            this.lblSoftwarePath.Location = new System.Drawing.Point(12, 15);
            this.lblSoftwarePath.Name = "lblSoftwarePath";
            this.lblSoftwarePath.Size = new System.Drawing.Size(100, 13);
            this.lblSoftwarePath.TabIndex = 0;
            this.lblSoftwarePath.Text = "win-acme folder";
            // 
            // txtSoftwarePath
            // 
            this.txtSoftwarePath.Location = new System.Drawing.Point(120, 12);
            this.txtSoftwarePath.Name = "txtSoftwarePath";
            this.txtSoftwarePath.Size = new System.Drawing.Size(508, 20);
            this.txtSoftwarePath.TabIndex = 1;
            // 
            // btnInstallSSL
            // 
            this.btnInstallSSL.Location = new System.Drawing.Point(12, 40);
            this.btnInstallSSL.Name = "btnInstallSSL";
            this.btnInstallSSL.Size = new System.Drawing.Size(150, 36);
            this.btnInstallSSL.TabIndex = 2;
            this.btnInstallSSL.Text = "Install SSL for new IIS bindings";
            this.btnInstallSSL.UseVisualStyleBackColor = true;
            this.btnInstallSSL.Click += new System.EventHandler(this.button_Click);
            // 
            // btnRenew
            // 
            this.btnRenew.Location = new System.Drawing.Point(168, 40);
            this.btnRenew.Name = "btnRenew";
            this.btnRenew.Size = new System.Drawing.Size(150, 36);
            this.btnRenew.TabIndex = 3;
            this.btnRenew.Text = "Check and renew certificates";
            this.btnRenew.UseVisualStyleBackColor = true;
            this.btnRenew.Click += new System.EventHandler(this.button_Click);
            // 
            // btnSetLatest
            // 
            this.btnSetLatest.Location = new System.Drawing.Point(324, 40);
            this.btnSetLatest.Name = "btnSetLatest";
            this.btnSetLatest.Size = new System.Drawing.Size(150, 36);
            this.btnSetLatest.TabIndex = 4;
            this.btnSetLatest.Text = "Set latest certificate in IIS";
            this.btnSetLatest.UseVisualStyleBackColor = true;
            this.btnSetLatest.Click += new System.EventHandler(this.button_Click);
            // 
            // btnDeleteOld
            // 
            this.btnDeleteOld.Location = new System.Drawing.Point(480, 40);
            this.btnDeleteOld.Name = "btnDeleteOld";
            this.btnDeleteOld.Size = new System.Drawing.Size(148, 36);
            this.btnDeleteOld.TabIndex = 5;
            this.btnDeleteOld.Text = "Delete old certificates";
            this.btnDeleteOld.UseVisualStyleBackColor = true;
            this.btnDeleteOld.Click += new System.EventHandler(this.button_Click);
            // 
            // lblProcessName
            // 
            this.lblProcessName.Location = new System.Drawing.Point(12, 91);
            this.lblProcessName.Name = "lblProcessName";
            this.lblProcessName.Size = new System.Drawing.Size(100, 13);
            this.lblProcessName.TabIndex = 6;
            this.lblProcessName.Text = "Process name";
            // 
            // txtProcessName
            // 
            this.txtProcessName.Location = new System.Drawing.Point(120, 88);
            this.txtProcessName.Name = "txtProcessName";
            this.txtProcessName.Size = new System.Drawing.Size(200, 20);
            this.txtProcessName.TabIndex = 7;
            // 
            // btnFindHttpsPorts
            // 
            this.btnFindHttpsPorts.Location = new System.Drawing.Point(330, 86);
            this.btnFindHttpsPorts.Name = "btnFindHttpsPorts";
            this.btnFindHttpsPorts.Size = new System.Drawing.Size(200, 23);
            this.btnFindHttpsPorts.TabIndex = 8;
            this.btnFindHttpsPorts.Text = "Find HTTPS ports";
            this.btnFindHttpsPorts.UseVisualStyleBackColor = true;
            this.btnFindHttpsPorts.Click += new System.EventHandler(this.button_Click);
            // 
            // lblAppId
            // 
            this.lblAppId.Location = new System.Drawing.Point(12, 121);
            this.lblAppId.Name = "lblAppId";
            this.lblAppId.Size = new System.Drawing.Size(100, 13);
            this.lblAppId.TabIndex = 9;
            this.lblAppId.Text = "Application ID";
            // 
            // txtAppId
            // 
            this.txtAppId.Location = new System.Drawing.Point(120, 118);
            this.txtAppId.Name = "txtAppId";
            this.txtAppId.Size = new System.Drawing.Size(200, 20);
            this.txtAppId.TabIndex = 10;
            // 
            // btnFindPortForAppId
            // 
            this.btnFindPortForAppId.Location = new System.Drawing.Point(330, 116);
            this.btnFindPortForAppId.Name = "btnFindPortForAppId";
            this.btnFindPortForAppId.Size = new System.Drawing.Size(200, 23);
            this.btnFindPortForAppId.TabIndex = 11;
            this.btnFindPortForAppId.Text = "Find ports for application ID";
            this.btnFindPortForAppId.UseVisualStyleBackColor = true;
            this.btnFindPortForAppId.Click += new System.EventHandler(this.button_Click);
            // 
            // lblHost
            // 
            this.lblHost.Location = new System.Drawing.Point(12, 151);
            this.lblHost.Name = "lblHost";
            this.lblHost.Size = new System.Drawing.Size(100, 13);
            this.lblHost.TabIndex = 12;
            this.lblHost.Text = "Host";
            // 
            // txtHost
            // 
            this.txtHost.Location = new System.Drawing.Point(120, 148);
            this.txtHost.Name = "txtHost";
            this.txtHost.Size = new System.Drawing.Size(200, 20);
            this.txtHost.TabIndex = 13;
            // 
            // btnFindPortForAppIdAndHost
            // 
            this.btnFindPortForAppIdAndHost.Location = new System.Drawing.Point(330, 146);
            this.btnFindPortForAppIdAndHost.Name = "btnFindPortForAppIdAndHost";
            this.btnFindPortForAppIdAndHost.Size = new System.Drawing.Size(200, 23);
            this.btnFindPortForAppIdAndHost.TabIndex = 14;
            this.btnFindPortForAppIdAndHost.Text = "Find port for application ID and host";
            this.btnFindPortForAppIdAndHost.UseVisualStyleBackColor = true;
            this.btnFindPortForAppIdAndHost.Click += new System.EventHandler(this.button_Click);
            // 
            // txtLog
            // 
            this.txtLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLog.Location = new System.Drawing.Point(12, 180);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtLog.Size = new System.Drawing.Size(616, 290);
            this.txtLog.TabIndex = 15;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 482);
            this.Controls.Add(this.lblSoftwarePath);
            this.Controls.Add(this.txtSoftwarePath);
            this.Controls.Add(this.btnInstallSSL);
            this.Controls.Add(this.btnRenew);
            this.Controls.Add(this.btnSetLatest);
            this.Controls.Add(this.btnDeleteOld);
            this.Controls.Add(this.lblProcessName);
            this.Controls.Add(this.txtProcessName);
            this.Controls.Add(this.btnFindHttpsPorts);
            this.Controls.Add(this.lblAppId);
            this.Controls.Add(this.txtAppId);
            this.Controls.Add(this.btnFindPortForAppId);
            this.Controls.Add(this.lblHost);
            this.Controls.Add(this.txtHost);
            this.Controls.Add(this.btnFindPortForAppIdAndHost);
            this.Controls.Add(this.txtLog);
            this.Name = "Form1";
            this.Text = "AutoSSL";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblSoftwarePath;
        private System.Windows.Forms.TextBox txtSoftwarePath;
        private System.Windows.Forms.Button btnInstallSSL;
        private System.Windows.Forms.Button btnRenew;
        private System.Windows.Forms.Button btnSetLatest;
        private System.Windows.Forms.Button btnDeleteOld;
        private System.Windows.Forms.Label lblProcessName;
        private System.Windows.Forms.TextBox txtProcessName;
        private System.Windows.Forms.Button btnFindHttpsPorts;
        private System.Windows.Forms.Label lblAppId;
        private System.Windows.Forms.TextBox txtAppId;
        private System.Windows.Forms.Button btnFindPortForAppId;
        private System.Windows.Forms.Label lblHost;
        private System.Windows.Forms.TextBox txtHost;
        private System.Windows.Forms.Button btnFindPortForAppIdAndHost;
        private System.Windows.Forms.TextBox txtLog;
    }
}
