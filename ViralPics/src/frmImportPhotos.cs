/*
 * btnBrowse_Click fills lstFiles with chosen paths, and btnImport_Click walks that list: each file
 * gets the next number after ViralDB.GetFilePhotoID, is copied into the page's folder under that
 * number, and is saved as a Photo through ViralDB.SavePhotoFromFile. The page given to the
 * constructor supplies the folder and the PageID for every save.
 */
using System;
using System.IO;
using System.Windows.Forms;
using FlickrNet;
using ViralPicsDorronor;
using ViralPicsDorronor.FBJeetLib;

namespace ViralPics
{
    /// <summary>
    /// Imports image files into a page's queue: each file is copied into the page's folder and
    /// saved as a queued, downloaded photo whose URLs are the copy's file:// URL.
    /// </summary>
    public partial class frmImportPhotos : Form
    {
        readonly Page page;

        public frmImportPhotos(Page page)
        {
            InitializeComponent();
            this.page = page;
            this.Text = "Import Photos for " + page.FBScreenName;
        }

        private void frmImportPhotos_Load(object sender, EventArgs e)
        {
            this.Icon = Globals.Splash.Icon;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Multiselect = true;
                dialog.Filter = "Images|*.jpg;*.jpeg;*.png;*.gif;*.bmp|All files|*.*";
                // AddRange appends to whatever is already listed and drops no repeats, so a file
                // picked twice is copied and saved twice.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    lstFiles.Items.AddRange(dialog.FileNames);
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            if (lstFiles.Items.Count == 0)
            {
                MessageBox.Show("Please add the photo files to import.", "No Photos", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            string folder = page.GetPageFolderPath();
            // Does nothing if the folder already exists; File.Copy below needs it in place.
            Directory.CreateDirectory(folder);
            int photoID = ViralDB.GetFilePhotoID();
            int count = 0;
            foreach (string file in lstFiles.Items)
            {
                // The number is raised before use: if GetFilePhotoID returns 40, three files
                // become 41, 42 and 43, each copied as that number plus the source file's
                // extension.
                photoID++;
                string copy = Path.Combine(folder, photoID + Path.GetExtension(file));
                // Overwrites any file already there with the same number and extension.
                File.Copy(file, copy, true);
                string url = new Uri(copy).AbsoluteUri;

                Photo photo = new Photo();
                photo.PhotoId = photoID.ToString();
                photo.Title = Path.GetFileNameWithoutExtension(file);
                photo.Description = "";
                photo.OwnerName = "";
                photo.SquareThumbnailUrl = photo.ThumbnailUrl = photo.SmallUrl = url;
                photo.MediumUrl = photo.Medium640Url = photo.LargeUrl = url;
                // The final message counts what each save returns, not how many files were listed.
                count += ViralDB.SavePhotoFromFile(photo, page.PageID, photoID);
            }

            MessageBox.Show(count + " photos imported to the Queue.", "Imported", MessageBoxButtons.OK, MessageBoxIcon.Information);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
