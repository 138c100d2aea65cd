namespace ViralPics
{
    partial class AddPage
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
            this.label1 = new System.Windows.Forms.Label();
            this.lbl1 = new System.Windows.Forms.Label();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.btnSubmit = new System.Windows.Forms.Button();
            this.lstPages = new System.Windows.Forms.CheckedListBox();
            this.btnAddPages = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("MS Reference Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Gray;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(364, 50);
            this.label1.TabIndex = 0;
            this.label1.Text = "Your Default browser will open to log you in to Facebook. On successful login you" +
    " will receive a Code, Please enter that Code into below box.";
            // 
            // lbl1
            // 
            this.lbl1.AutoSize = true;
            this.lbl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl1.Location = new System.Drawing.Point(12, 68);
            this.lbl1.Name = "lbl1";
            this.lbl1.Size = new System.Drawing.Size(48, 13);
            this.lbl1.TabIndex = 1;
            this.lbl1.Text = "Code : ";
            // 
            // txtCode
            // 
            this.txtCode.Location = new System.Drawing.Point(66, 65);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new System.Drawing.Size(190, 20);
            this.txtCode.TabIndex = 2;
            // 
            // btnSubmit
            // 
            this.btnSubmit.Location = new System.Drawing.Point(263, 60);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(113, 30);
            this.btnSubmit.TabIndex = 3;
            this.btnSubmit.Text = "Submit Code";
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // lstPages
            // 
            this.lstPages.CheckOnClick = true;
            this.lstPages.Location = new System.Drawing.Point(12, 100);
            this.lstPages.Name = "lstPages";
            this.lstPages.Size = new System.Drawing.Size(364, 124);
            this.lstPages.TabIndex = 4;
            // 
            // btnAddPages
            // 
            this.btnAddPages.Enabled = false;
            this.btnAddPages.Location = new System.Drawing.Point(263, 232);
            this.btnAddPages.Name = "btnAddPages";
            this.btnAddPages.Size = new System.Drawing.Size(113, 30);
            this.btnAddPages.TabIndex = 5;
            this.btnAddPages.Text = "Add Pages";
            this.btnAddPages.UseVisualStyleBackColor = true;
            this.btnAddPages.Click += new System.EventHandler(this.btnAddPages_Click);
            // 
            // AddPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(388, 274);
            this.Controls.Add(this.btnAddPages);
            this.Controls.Add(this.lstPages);
            this.Controls.Add(this.btnSubmit);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.lbl1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddPage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add Facebook Pages";
            this.Load += new System.EventHandler(this.AddPage_Load);
            this.Shown += new System.EventHandler(this.AddPage_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbl1;
        private System.Windows.Forms.TextBox txtCode;
        private System.Windows.Forms.Button btnSubmit;
        private System.Windows.Forms.CheckedListBox lstPages;
        private System.Windows.Forms.Button btnAddPages;
    }
}
