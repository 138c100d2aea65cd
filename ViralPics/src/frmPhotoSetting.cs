/*
 * Lets a user edit how a page's quotes are drawn on its photos, or review one photo before posting
 * it, with a live preview in both cases. The first constructor loads the page's PhotoSettings into
 * the controls, and OK writes them back with ReadSettings. The second constructor picks the photo
 * by URL, keeps its bytes in imageData and hides the settings group, so ShowPreview draws with the
 * page's saved settings. Post hands the photo to FBPhotoPoster.PostPhoto and reports back through
 * markScheduled. Delete hides the photo in the database. The caller tells the outcomes apart by
 * DialogResult: OK for saved or posted, Abort for hidden.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ViralPicsDorronor;
using ViralPicsDorronor.FBJeetLib;

namespace ViralPics
{
    /// <summary>
    /// With a page alone: edits how the page's quotes are drawn on its photos (phSettings and
    /// arrQuotes) with a preview. With a photo's URL: shows that photo as it will be posted, with
    /// its caption editable, and posts or hides it.
    /// </summary>
    public partial class frmPhotoSetting : Form
    {
        readonly Page page;
        readonly VPhoto vphoto;
        readonly MarkScheduledDelegate markScheduled;
        /// <summary>
        /// Null in settings mode, and also when the photo has no PhotoData and the download fails;
        /// ShowPreview then draws on a gray canvas.
        /// </summary>
        byte[] imageData;

        public frmPhotoSetting(Page page)
        {
            InitializeComponent();
            grpPost.Visible = false;

            // These assignments can raise change events before page is set below, which is why
            // ShowPreview returns while page is null.
            txtQuotes.Lines = page.arrQuotes.ToArray();
            txtFont.Text = page.phSettings.FontName;
            numFontSize.Value = (decimal)page.phSettings.FontSize;
            cmbPosition.SelectedIndex = page.phSettings.Position;
            btnFontColor.BackColor = Color.FromArgb(page.phSettings.FontColor);
            btnBackColor.BackColor = Color.FromArgb(page.phSettings.BackColor);
            this.page = page;
            ShowPreview();
        }

        public frmPhotoSetting(Page page, List<VPhoto> photos, MarkScheduledDelegate markScheduled, string url)
        {
            InitializeComponent();
            this.page = page;
            this.markScheduled = markScheduled;
            grpSettings.Visible = false;
            btnOK.Visible = false;

            // First throws when no photo in the list has this URL.
            vphoto = photos.First(p => p.Url == url);
            imageData = vphoto.PhotoData ?? MiscFunctions.GetImageFromURL(url);
            txtCaption.Text = vphoto.caption ?? "";
            ShowPreview();
        }

        public Page GetPage()
        {
            return page;
        }

        /// <summary>The settings as the controls show them.</summary>
        PhotoSettings ReadSettings()
        {
            PhotoSettings settings = new PhotoSettings();
            settings.FontName = txtFont.Text;
            settings.FontSize = (float)numFontSize.Value;
            settings.Position = cmbPosition.SelectedIndex;
            settings.FontColor = btnFontColor.BackColor.ToArgb();
            settings.BackColor = btnBackColor.BackColor.ToArgb();
            // Blank lines are dropped, so Quotes[0], which the preview uses, is the first
            // non-empty line.
            settings.Quotes = txtQuotes.Lines.Where(q => q.Trim().Length > 0).ToList();
            return settings;
        }

        /// <summary>Draws the first quote on the photo, or on a blank canvas when there is none.</summary>
        void ShowPreview()
        {
            if (page == null)
                return;
            // In photo mode the settings controls are hidden, so the page's saved settings are
            // used; in settings mode the controls are read, so the preview shows unsaved edits.
            PhotoSettings settings = vphoto == null ? ReadSettings() : page.phSettings;
            byte[] data = imageData;
            if (data == null)
            {
                using (var blank = new Bitmap(640, 480))
                using (var ms = new MemoryStream())
                {
                    using (var g = Graphics.FromImage(blank)) { g.Clear(Color.Gray); }
                    blank.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    data = ms.ToArray();
                }
            }
            // With no quote, the image is shown as it is. PostPhoto picks a quote at random, so
            // the posted photo can carry a different quote than this preview.
            if (settings.Quotes.Count > 0)
                data = FBPhotoPoster.DrawQuote(data, settings.Quotes[0], settings);
            // The stream is left open because Image.FromStream needs it for as long as the image
            // lives.
            picPreview.Image = Image.FromStream(new MemoryStream(data));
        }

        private void Settings_Changed(object sender, EventArgs e)
        {
            ShowPreview();
        }

        private void btnColor_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = button.BackColor;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The band colour gets alpha 128 and the font colour alpha 255; for example,
                    // picking pure red for the band stores 0x80FF0000.
                    button.BackColor = Color.FromArgb(button == btnBackColor ? 128 : 255, dialog.Color);
                    ShowPreview();
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // This only changes the Page object; the caller reads it back through GetPage.
            page.phSettings = ReadSettings();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>Posts the photo now, with the caption as edited here.</summary>
        private void btnPost_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // The caption is set before posting so PostPhoto uses it, and it stays on vphoto even
            // when the post fails.
            vphoto.caption = txtCaption.Text;
            FBPhotoPoster.PostPhoto(page, vphoto);
            Cursor = Cursors.Default;

            // PostPhoto catches its own errors and records them in IsError and Reason, so the
            // outcome is read from Posted.
            if (!vphoto.Posted)
            {
                MessageBox.Show("The photo could not be posted: " + vphoto.Reason, "Not Posted", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (markScheduled != null)
                markScheduled(vphoto);
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>Hides the photo from the page's lists.</summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            ViralDB.HidePhotoFromID(vphoto.ID);
            DialogResult = DialogResult.Abort;
            Close();
        }
    }
}
