namespace ViralPics
{
    partial class frmPhotoSetting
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
            this.picPreview = new System.Windows.Forms.PictureBox();
            this.grpSettings = new System.Windows.Forms.GroupBox();
            this.lblQuotes = new System.Windows.Forms.Label();
            this.txtQuotes = new System.Windows.Forms.TextBox();
            this.lblFont = new System.Windows.Forms.Label();
            this.txtFont = new System.Windows.Forms.TextBox();
            this.numFontSize = new System.Windows.Forms.NumericUpDown();
            this.cmbPosition = new System.Windows.Forms.ComboBox();
            this.btnFontColor = new System.Windows.Forms.Button();
            this.btnBackColor = new System.Windows.Forms.Button();
            this.grpPost = new System.Windows.Forms.GroupBox();
            this.lblCaption = new System.Windows.Forms.Label();
            this.txtCaption = new System.Windows.Forms.TextBox();
            this.btnPost = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFontSize)).BeginInit();
            this.grpSettings.SuspendLayout();
            this.grpPost.SuspendLayout();
            this.SuspendLayout();
            // 
            // picPreview
            // 
            this.picPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picPreview.Location = new System.Drawing.Point(12, 12);
            this.picPreview.Name = "picPreview";
            this.picPreview.Size = new System.Drawing.Size(400, 300);
            this.picPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picPreview.TabIndex = 0;
            this.picPreview.TabStop = false;
            // 
            // grpSettings
            // 
            this.grpSettings.Controls.Add(this.lblQuotes);
            this.grpSettings.Controls.Add(this.txtQuotes);
            this.grpSettings.Controls.Add(this.lblFont);
            this.grpSettings.Controls.Add(this.txtFont);
            this.grpSettings.Controls.Add(this.numFontSize);
            this.grpSettings.Controls.Add(this.cmbPosition);
            this.grpSettings.Controls.Add(this.btnFontColor);
            this.grpSettings.Controls.Add(this.btnBackColor);
            this.grpSettings.Location = new System.Drawing.Point(424, 12);
            this.grpSettings.Name = "grpSettings";
            this.grpSettings.Size = new System.Drawing.Size(300, 300);
            this.grpSettings.TabIndex = 1;
            this.grpSettings.TabStop = false;
            this.grpSettings.Text = "Quote on Photos";
            // 
            // lblQuotes
            // 
            this.lblQuotes.Location = new System.Drawing.Point(10, 20);
            this.lblQuotes.Name = "lblQuotes";
            this.lblQuotes.Size = new System.Drawing.Size(280, 16);
            this.lblQuotes.Text = "Quotes (one a line; one is drawn on each photo) :";
            // 
            // txtQuotes
            // 
            this.txtQuotes.Location = new System.Drawing.Point(10, 40);
            this.txtQuotes.Multiline = true;
            this.txtQuotes.Name = "txtQuotes";
            this.txtQuotes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtQuotes.Size = new System.Drawing.Size(280, 130);
            this.txtQuotes.TabIndex = 2;
            this.txtQuotes.TextChanged += new System.EventHandler(this.Settings_Changed);
            // 
            // lblFont
            // 
            this.lblFont.Location = new System.Drawing.Point(10, 184);
            this.lblFont.Name = "lblFont";
            this.lblFont.Size = new System.Drawing.Size(40, 16);
            this.lblFont.Text = "Font :";
            // 
            // txtFont
            // 
            this.txtFont.Location = new System.Drawing.Point(55, 181);
            this.txtFont.Name = "txtFont";
            this.txtFont.Size = new System.Drawing.Size(160, 20);
            this.txtFont.TabIndex = 3;
            this.txtFont.TextChanged += new System.EventHandler(this.Settings_Changed);
            // 
            // numFontSize
            // 
            this.numFontSize.Location = new System.Drawing.Point(225, 181);
            this.numFontSize.Minimum = new decimal(new int[] { 6, 0, 0, 0 });
            this.numFontSize.Maximum = new decimal(new int[] { 200, 0, 0, 0 });
            this.numFontSize.Name = "numFontSize";
            this.numFontSize.Size = new System.Drawing.Size(65, 20);
            this.numFontSize.TabIndex = 4;
            this.numFontSize.Value = new decimal(new int[] { 24, 0, 0, 0 });
            this.numFontSize.ValueChanged += new System.EventHandler(this.Settings_Changed);
            // 
            // cmbPosition
            // 
            this.cmbPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPosition.Items.AddRange(new object[] { "Top", "Middle", "Bottom" });
            this.cmbPosition.Location = new System.Drawing.Point(10, 215);
            this.cmbPosition.Name = "cmbPosition";
            this.cmbPosition.Size = new System.Drawing.Size(100, 21);
            this.cmbPosition.TabIndex = 5;
            this.cmbPosition.SelectedIndexChanged += new System.EventHandler(this.Settings_Changed);
            // 
            // btnFontColor
            // 
            this.btnFontColor.Location = new System.Drawing.Point(120, 213);
            this.btnFontColor.Name = "btnFontColor";
            this.btnFontColor.Size = new System.Drawing.Size(80, 25);
            this.btnFontColor.TabIndex = 6;
            this.btnFontColor.Text = "Text Color";
            this.btnFontColor.Click += new System.EventHandler(this.btnColor_Click);
            // 
            // btnBackColor
            // 
            this.btnBackColor.Location = new System.Drawing.Point(210, 213);
            this.btnBackColor.Name = "btnBackColor";
            this.btnBackColor.Size = new System.Drawing.Size(80, 25);
            this.btnBackColor.TabIndex = 7;
            this.btnBackColor.Text = "Band Color";
            this.btnBackColor.Click += new System.EventHandler(this.btnColor_Click);
            // 
            // grpPost
            // 
            this.grpPost.Controls.Add(this.lblCaption);
            this.grpPost.Controls.Add(this.txtCaption);
            this.grpPost.Controls.Add(this.btnPost);
            this.grpPost.Controls.Add(this.btnDelete);
            this.grpPost.Location = new System.Drawing.Point(424, 12);
            this.grpPost.Name = "grpPost";
            this.grpPost.Size = new System.Drawing.Size(300, 300);
            this.grpPost.TabIndex = 8;
            this.grpPost.TabStop = false;
            this.grpPost.Text = "Post Photo";
            // 
            // lblCaption
            // 
            this.lblCaption.Location = new System.Drawing.Point(10, 20);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(280, 16);
            this.lblCaption.Text = "Caption :";
            // 
            // txtCaption
            // 
            this.txtCaption.Location = new System.Drawing.Point(10, 40);
            this.txtCaption.Multiline = true;
            this.txtCaption.Name = "txtCaption";
            this.txtCaption.Size = new System.Drawing.Size(280, 190);
            this.txtCaption.TabIndex = 9;
            // 
            // btnPost
            // 
            this.btnPost.Location = new System.Drawing.Point(190, 245);
            this.btnPost.Name = "btnPost";
            this.btnPost.Size = new System.Drawing.Size(100, 35);
            this.btnPost.TabIndex = 10;
            this.btnPost.Text = "Post Now";
            this.btnPost.Click += new System.EventHandler(this.btnPost_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(10, 245);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(100, 35);
            this.btnDelete.TabIndex = 11;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(540, 322);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 30);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(636, 322);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 30);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Cancel";
            // 
            // frmPhotoSetting
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(736, 364);
            this.Controls.Add(this.picPreview);
            this.Controls.Add(this.grpSettings);
            this.Controls.Add(this.grpPost);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPhotoSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Photo Settings";
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFontSize)).EndInit();
            this.grpSettings.ResumeLayout(false);
            this.grpSettings.PerformLayout();
            this.grpPost.ResumeLayout(false);
            this.grpPost.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.PictureBox picPreview;
        private System.Windows.Forms.GroupBox grpSettings;
        private System.Windows.Forms.Label lblQuotes;
        private System.Windows.Forms.TextBox txtQuotes;
        private System.Windows.Forms.Label lblFont;
        private System.Windows.Forms.TextBox txtFont;
        private System.Windows.Forms.NumericUpDown numFontSize;
        private System.Windows.Forms.ComboBox cmbPosition;
        private System.Windows.Forms.Button btnFontColor;
        private System.Windows.Forms.Button btnBackColor;
        private System.Windows.Forms.GroupBox grpPost;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.TextBox txtCaption;
        private System.Windows.Forms.Button btnPost;
        public System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
