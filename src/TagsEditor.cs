/*
 * Dialog for one download's tags. The caller assigns AudioTag to fill seven text boxes and the
 * artwork checkbox, shows the form, and after OK reads AudioTag for a new Tags built from them.
 * ArtWorkFile, UploadDate and VideoPlayList have no box and are carried over from the Tags last
 * assigned.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FreeYouTubeToMp3Downloader
{
    /// <summary>
    /// Edits the tags of one download. The Tags given in AudioTag is not changed; reading
    /// AudioTag back gives a new Tags with the edited values.
    /// </summary>
    public class TagsEditor : Form
    {
        /// <summary>
        /// Starts as an empty Tags so AudioTag can be read before it is set; only its fields
        /// without a box are read back.
        /// </summary>
        private Tags mTag = new Tags();
        private TextBox txtTitle = new TextBox();
        private TextBox txtArtist = new TextBox();
        private TextBox txtAlbum = new TextBox();
        private TextBox txtYear = new TextBox();
        private TextBox txtTrackNo = new TextBox();
        private TextBox txtGenre = new TextBox();
        private TextBox txtComment = new TextBox();
        private CheckBox chkAddArtwork = new CheckBox();

        public TagsEditor()
        {
            string[] captions = { "Title:", "Artist:", "Album:", "Year:", "Track:", "Genre:", "Comment:" };
            // Parallel to captions: index i gives the row, 28 pixels below the previous one. The
            // seventh row lands at y 180, and the checkbox follows at 208.
            TextBox[] boxes = { txtTitle, txtArtist, txtAlbum, txtYear, txtTrackNo, txtGenre, txtComment };
            for (int i = 0; i < boxes.Length; i++)
            {
                Label lbl = new Label();
                lbl.Text = captions[i];
                lbl.SetBounds(12, 15 + i * 28, 70, 20);
                boxes[i].SetBounds(85, 12 + i * 28, 290, 20);
                Controls.Add(lbl);
                Controls.Add(boxes[i]);
            }
            chkAddArtwork.Text = "Add artwork";
            chkAddArtwork.SetBounds(85, 208, 290, 20);

            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.SetBounds(219, 240, 75, 23);
            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(300, 240, 75, 23);
            Controls.AddRange(new Control[] { chkAddArtwork, btnOK, btnCancel });

            Text = "Edit Tags";
            ClientSize = new Size(387, 275);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            // Enter closes with OK and Esc with Cancel, through the buttons' DialogResult values.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public Tags AudioTag
        {
            get
            {
                // Each read builds a new Tags, so two reads give two separate objects and the
                // assigned one is never changed.
                Tags pTag = new Tags();
                pTag.Title = txtTitle.Text;
                pTag.Artist = txtArtist.Text;
                pTag.Album = txtAlbum.Text;
                pTag.Year = txtYear.Text;
                pTag.TrackNo = txtTrackNo.Text;
                pTag.Genre = txtGenre.Text;
                pTag.Comment = txtComment.Text;
                pTag.AddArtwork = chkAddArtwork.Checked;
                pTag.ArtWorkFile = mTag.ArtWorkFile;
                pTag.UploadDate = mTag.UploadDate;
                pTag.VideoPlayList = mTag.VideoPlayList;
                return pTag;
            }
            set
            {
                // value must not be null: mTag is set first, then the next line throws
                // NullReferenceException.
                mTag = value;
                txtTitle.Text = value.Title;
                txtArtist.Text = value.Artist;
                txtAlbum.Text = value.Album;
                txtYear.Text = value.Year;
                txtTrackNo.Text = value.TrackNo;
                txtGenre.Text = value.Genre;
                txtComment.Text = value.Comment;
                chkAddArtwork.Checked = value.AddArtwork;
            }
        }
    }
}
