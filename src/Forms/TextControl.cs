using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using DockHelper;

namespace VisualPlayer.Forms
{
	/// <summary>
	/// Summary description for TextControl.
	/// </summary>
	public class TextControl : Form
	{
        #region Form Members

        private System.Windows.Forms.RichTextBox richTextBox1;

        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        // Helper for snap-to-dock of control to parent.
        private FormDockHelper m_dockHelper;

        #endregion

        #region Construct, Initialize, and Close Methods
        /// <summary>
        /// Parameter constructor.
        /// </summary>
        /// <param name="dockForm"> A blank form which is the parent window. Docking
        /// actions of the instantiated popup are relative to the client area of 
        /// the parent window.</param>
        /// <param name="dockLoc"> One of the <see cref="DockLocation"/> values describing
        /// where this window is to be docked - ie  the Center of the parent window.</param>
        public TextControl(Form dockForm, FormDockHelper.DockLocation dockLoc)
        {
            InitializeComponent();

            // Instantiate the utility class that handles positioning of this instance.
            // As the position of the parent window changes set this control to follow.
            m_dockHelper = new FormDockHelper(this, dockForm, dockLoc, false);
            this.SizeChanged += new EventHandler(this.TextControl_SizeChanged);
            this.Closing += new CancelEventHandler(this.TextControl_Closing);
            // Text box matches the client area because it is not docked or anchored.
            this.richTextBox1.Size = new Size(this.ClientSize.Width, this.ClientSize.Height);
        }

        public FormDockHelper Docker
        {
            get { return m_dockHelper; }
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            //
            // richTextBox1
            //
            this.richTextBox1.Location = new System.Drawing.Point(0, 0);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.TabIndex = 0;
            this.richTextBox1.Text = "richTextBox1";
            //
            // TextControl
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.richTextBox1);
            this.Name = "TextControl";
            this.ShowInTaskbar = false;
            this.Text = "Additional info";
            this.ResumeLayout(false);
        }
        #endregion

        #region Event Handlers
        private void TextControl_SizeChanged(object sender, System.EventArgs e)
        {
            this.richTextBox1.Size = new Size(this.ClientSize.Width, this.ClientSize.Height);
        }

        /// <summary>
        /// Every close request, including shutdown, only hides the window so it can be shown again
        /// with its text intact.
        /// </summary>
        private void TextControl_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Form f = (Form)sender;
            f.Hide();
            e.Cancel = true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Set/Get the text contained in the RichTextBox control.
        /// </summary>
        public string TextData
        {
            get
            {
                return this.richTextBox1.Text;
            }

            set
            {
                // Clears first so old formatting does not carry over into the new text.
                this.richTextBox1.Clear();
                this.richTextBox1.Text = value;
            }
        }
        #endregion
    }
}
