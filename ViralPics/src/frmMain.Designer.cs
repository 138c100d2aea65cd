namespace ViralPics
{
    partial class frmMain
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.content = new System.Windows.Forms.WebBrowser();
            this.sidebox = new System.Windows.Forms.WebBrowser();
            this.sysmenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cntxExit = new System.Windows.Forms.ToolStripMenuItem();
            this.notify = new System.Windows.Forms.NotifyIcon(this.components);
            this.sysmenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // content
            // 
            this.content.AllowWebBrowserDrop = false;
            this.content.Dock = System.Windows.Forms.DockStyle.Fill;
            this.content.IsWebBrowserContextMenuEnabled = false;
            this.content.Location = new System.Drawing.Point(230, 0);
            this.content.Name = "content";
            this.content.ScriptErrorsSuppressed = true;
            this.content.Size = new System.Drawing.Size(1104, 736);
            this.content.TabIndex = 9;
            this.content.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.content_DocumentCompleted);
            // 
            // sidebox
            // 
            this.sidebox.AllowWebBrowserDrop = false;
            this.sidebox.Dock = System.Windows.Forms.DockStyle.Left;
            this.sidebox.IsWebBrowserContextMenuEnabled = false;
            this.sidebox.Location = new System.Drawing.Point(0, 0);
            this.sidebox.MaximumSize = new System.Drawing.Size(230, 1300);
            this.sidebox.MinimumSize = new System.Drawing.Size(20, 20);
            this.sidebox.Name = "sidebox";
            this.sidebox.ScrollBarsEnabled = false;
            this.sidebox.Size = new System.Drawing.Size(230, 736);
            this.sidebox.TabIndex = 8;
            this.sidebox.WebBrowserShortcutsEnabled = false;
            this.sidebox.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.sidebox_DocumentCompleted);
            // 
            // sysmenu
            // 
            this.sysmenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cntxExit});
            this.sysmenu.Name = "sysmenu";
            this.sysmenu.Size = new System.Drawing.Size(93, 26);
            // 
            // cntxExit
            // 
            this.cntxExit.Name = "cntxExit";
            this.cntxExit.Size = new System.Drawing.Size(92, 22);
            this.cntxExit.Text = "E&xit";
            this.cntxExit.Click += new System.EventHandler(this.cntxExit_Click);
            // 
            // notify
            // 
            this.notify.Icon = ((System.Drawing.Icon)(resources.GetObject("notify.Icon")));
            this.notify.Visible = true;
            this.notify.DoubleClick += new System.EventHandler(this.notify_DoubleClick);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1334, 736);
            this.Controls.Add(this.content);
            this.Controls.Add(this.sidebox);
            this.Name = "frmMain";
            this.Text = "ViralPics by Valtevia";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Shown += new System.EventHandler(this.frmMain_Shown);
            this.sysmenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.WebBrowser content;
        private System.Windows.Forms.WebBrowser sidebox;
        private System.Windows.Forms.ContextMenuStrip sysmenu;
        private System.Windows.Forms.ToolStripMenuItem cntxExit;
        private System.Windows.Forms.NotifyIcon notify;
    }
}
