/*
 * Shows subtitle text, given as RTF, in a read-only, borderless rich text box set inside a panel
 * that fills the control. Callers configure everything through SetProperty, passing a
 * SubtitlePropertyType and a boxed value. The four margins are kept in fields that the Location
 * and Size cases read, and a font size is kept and reapplied to every new text. The subtitle
 * window sets colour and margins first, then Location, then Size, so the text box is inset by the
 * margins from the start.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace VisualPlayer.Control
{
    public enum SubtitlePropertyType
    {
        MarginTopTextBox,
        MarginBottomTextBox,
        MarginLeftTextBox,
        MarginRightTextBox,
        PanelColour,
        Size,
        Location,
        Text,
        Font
    };

    /// <summary>
    /// Summary description for SubtitleControl.
    /// </summary>
    public class SubtitleControl : UserControl
    {
        private  System.Windows.Forms.Panel     pnlSubtitle;
        private  System.Windows.Forms.RichTextBox     txtSubtitle;

        /// <summary>
        /// Holds the last text passed in, so the Font case can reload it when the size is set to 0
        /// or less.
        /// </summary>
        private  string        m_subtitle;
        /// <summary>
        /// A value of 0 means no font override, and Text then loads the RTF unchanged. Any positive
        /// value restyles all the text at that many pixels.
        /// </summary>
        private  float         m_fontSize  = 0;
        /// <summary>
        /// The margins inset the text box within the panel. All start at 0, so until they are set
        /// the text box fills the panel.
        /// </summary>
        private  int           m_marginTopTextBox;
        private  int           m_marginLeftTextBox;
        private  int           m_marginRightTextBox;
        private  int           m_marginBottomTextBox;

        public  bool        bVideoWindow;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region Construct, Initialize, and Close Methods

        /// <summary>
        /// Public construct and constructor.
        /// </summary>
        public SubtitleControl()
        {
            InitializeComponent();
            m_marginTopTextBox    = 0;
            m_marginLeftTextBox   = 0;
            m_marginRightTextBox  = 0;
            m_marginBottomTextBox = 0;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Microsoft Visual Studio Generated Code
        /// <summary>
        /// Required method for Designer support. Do not
        /// modify the contents of this method with the code
        /// editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlSubtitle = new System.Windows.Forms.Panel();
            this.txtSubtitle = new System.Windows.Forms.RichTextBox();
            this.pnlSubtitle.SuspendLayout();
            this.SuspendLayout();

            //
            // pnlSubtitle
            //
            this.pnlSubtitle.BackColor = System.Drawing.Color.Transparent;
            this.pnlSubtitle.Controls.Add(this.txtSubtitle);
            this.pnlSubtitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSubtitle.Location = new System.Drawing.Point(0, 0);
            this.pnlSubtitle.Name = "pnlSubtitle";
            this.pnlSubtitle.Size = new System.Drawing.Size(356, 216);
            this.pnlSubtitle.TabIndex = 0;
            //
            // txtSubtitle
            //
            this.txtSubtitle.BackColor = System.Drawing.Color.White;
            this.txtSubtitle.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSubtitle.Dock = System.Windows.Forms.DockStyle.None;
            this.txtSubtitle.ForeColor = System.Drawing.Color.FromArgb(1, 1, 1);
            this.txtSubtitle.Location = new System.Drawing.Point(0, 0);
            this.txtSubtitle.Margin = new System.Windows.Forms.Padding(0);
            this.txtSubtitle.Name = "txtSubtitle";
            this.txtSubtitle.ReadOnly = true;
            this.txtSubtitle.Size = new System.Drawing.Size(356, 216);
            this.txtSubtitle.TabIndex = 0;
            this.txtSubtitle.Text = "";
            this.txtSubtitle.ContentsResized += new ContentsResizedEventHandler(ResizeParent);
            //
            // SubtitleControl
            //
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pnlSubtitle);
            this.Name = "SubtitleControl";
            this.Size = new System.Drawing.Size(356, 216);
            this.pnlSubtitle.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Set a poperty value.
        /// </summary>
        /// <param name="property">Property to be set.</param>
        /// <param name="item">Instance of the property to be set.</param>
        public void SetProperty(SubtitlePropertyType property, object item)
        {
            try
            {
                // Each cast unboxes item, so item must be a boxed value of exactly that case's
                // type. For example, an int passed for Font throws InvalidCastException, which the
                // catch passes on to the caller.
                switch (property)
                {
                    case SubtitlePropertyType.Size:
                        this.Size = (Size)item;
                        pnlSubtitle.Size = (Size)item;
                        // A 296 by 80 size with every margin at 5 gives a 286 by 70 text box. The
                        // bottom and right margins only take effect here, so a Size call must
                        // follow any change to them.
                        txtSubtitle.Size = new Size(pnlSubtitle.Width - (m_marginLeftTextBox + m_marginRightTextBox),
                                                    pnlSubtitle.Height - (m_marginTopTextBox + m_marginBottomTextBox));
                        break;
                 
                    case SubtitlePropertyType.Location:
                        this.Location = (Point)item;
                        // Only the text box is offset by the margins; the control's own location
                        // is used as given.
                        txtSubtitle.Location = new Point(m_marginLeftTextBox, m_marginTopTextBox);
                        break;

                    case SubtitlePropertyType.PanelColour:
                        txtSubtitle.BackColor = (Color)item;
                        break;

                    case SubtitlePropertyType.MarginTopTextBox:
                        m_marginTopTextBox = (int)item;
                        // The top and left margins move the text box at once, but its size is not
                        // recomputed until the next Size call.
                        txtSubtitle.Location = new Point(m_marginLeftTextBox, m_marginTopTextBox);
                        break;

                    case SubtitlePropertyType.MarginBottomTextBox:
                        m_marginBottomTextBox = (int)item;
                        break;

                    case SubtitlePropertyType.MarginLeftTextBox:
                        m_marginLeftTextBox = (int)item;
                        txtSubtitle.Location = new Point(m_marginLeftTextBox, m_marginTopTextBox);
                        break;

                    case SubtitlePropertyType.MarginRightTextBox:
                        m_marginRightTextBox = (int)item;
                        break;

                    // The text is expected as RTF; when a font size is set, an empty or null
                    // string clears the box instead, while with no font size the Rtf setter
                    // receives the string as given, null as the empty string.
                    case SubtitlePropertyType.Text:
                        m_subtitle = (string)item;
                        if (m_fontSize > 0)
                        {
                            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
                            pnlSubtitle.BorderStyle = System.Windows.Forms.BorderStyle.None;
                            txtSubtitle.BorderStyle = System.Windows.Forms.BorderStyle.None;

                            // Reset all fonts to specified size.
                            string s = (string)item;
                            if ((s != null) && (s.Length > 0))
                                txtSubtitle.Rtf = s;
                            else
                                txtSubtitle.Clear();
                            // Selecting the first character reads the font of the loaded text. An
                            // empty box has no text to select, so the box's own font is used
                            // instead.
                            txtSubtitle.SelectionStart = 0;
                            txtSubtitle.SelectionLength = 1;
                            Font f = txtSubtitle.TextLength > 0 ? txtSubtitle.SelectionFont : txtSubtitle.Font;
            
                            // The whole text is then restyled as white on black, in the same
                            // family and style, at m_fontSize pixels.
                            txtSubtitle.SelectAll();
                            txtSubtitle.SelectionBackColor = Color.Black;
                            txtSubtitle.SelectionFont = new Font(f.FontFamily.Name, m_fontSize, f.Style, GraphicsUnit.Pixel); 
                            txtSubtitle.SelectionColor = Color.White;

                            txtSubtitle.DeselectAll();
                        }
                        else
                        {
                            txtSubtitle.Rtf = (string)item ?? string.Empty;
                        }
                        break;

                    case SubtitlePropertyType.Font:
                        // Store font size to be applied when any text is set.
                        m_fontSize = (float)item;
                        // A positive size restyles the text already in the box the same way the
                        // Text case does, and the stored size also applies to every later text.
                        if (m_fontSize > 0)
                        {
                            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
                            pnlSubtitle.BorderStyle = System.Windows.Forms.BorderStyle.None;
                            txtSubtitle.BorderStyle = System.Windows.Forms.BorderStyle.None;

                            // Reset all fonts to specified size.
                            txtSubtitle.SelectionStart = 0;
                            txtSubtitle.SelectionLength = 1;
                            Font f = txtSubtitle.TextLength > 0 ? txtSubtitle.SelectionFont : txtSubtitle.Font;

                            txtSubtitle.SelectAll();
                            txtSubtitle.SelectionBackColor = Color.Black;
                            txtSubtitle.SelectionFont = new Font(f.FontFamily.Name, m_fontSize, f.Style, GraphicsUnit.Pixel); 
                            txtSubtitle.SelectionColor = Color.White;

                            txtSubtitle.DeselectAll();
                        }
                        else 
                        {
                            // A size of 0 or less reloads the stored RTF, replacing the restyled
                            // text with that RTF's own formatting.
                            txtSubtitle.Rtf = m_subtitle ?? string.Empty;
                        }
                        break;
                }
            }
            // On exception hand over control to calling method with exceptiuon.
            catch
            {
                throw;
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles the text box's ContentsResized event and only ever grows the parent. For
        /// example, content 200 high in a parent 180 high sets the parent to 250; a parent already
        /// 250 or taller is left alone.
        /// </summary>
        private void ResizeParent(object sender, ContentsResizedEventArgs e)
        {
            if (e.NewRectangle.Height + 50 > this.Parent.Height)
            {
                this.Parent.Height = e.NewRectangle.Height + 50;
            }
        }
        #endregion
    }
}
