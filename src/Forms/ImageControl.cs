using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using DockHelper;
using System.Runtime.InteropServices;

namespace VisualPlayer.Forms
{
	/// <summary>
	/// Summary description for ImageControl.
	/// </summary>
	public class ImageControl : Form
	{
        #region Form Members

        /// <summary>
        /// Anchored on all sides and stretched, so the image scales with the window.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBox1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        // Helper for snap-to-dock of control to parent.
        private FormDockHelper m_dockHelper;

        #endregion

        #region Unmanaged Code Members

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, int bRevert);

        [DllImport("user32.dll")]
        private static extern int GetMenuItemCount(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int RemoveMenu(IntPtr hMenu, int nPosition, int wFlags);

        [DllImport("user32.dll")]
        private static extern int DrawMenuBar(IntPtr hWnd);

        const int MF_BYPOSITION = 0x00000400;
        #endregion  //Unmanaged Code Members
        
        // Dimensions of desktop working area.
        int wndWidth = 640;
        int wndHeight = 480;

        #region Construct, Initialize, and Close Methods
        /// <summary>
        /// Parameter constructor.
        /// </summary>
        /// <param name="dockForm"> A blank form which is the parent window. Docking
        /// actions of the instantiated popup are relative to the client area of 
        /// the parent window.</param>
        /// <param name="dockLoc"> One of the <see cref="DockLocation"/> values describing
        /// where this window is to be docked - ie  the Center of the parent window.</param>
        public ImageControl(Form dockForm, FormDockHelper.DockLocation dockLoc)
        {
            // Docking keeps the aspect ratio, so resizing the window preserves the image
            // proportions.
            InitializeComponent();

            // Instantiate the utility class that handles positioning of this instance.
            // As the position of the parent window changes set this control to follow.
            m_dockHelper = new FormDockHelper(this, dockForm, dockLoc, true);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageControl));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();

            //
            // pictureBox1
            //
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			    | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(100, 50);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            //
            // ImageControl
            //
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(176, 126);
            this.Controls.Add(this.pictureBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImageControl";
            this.Load += new System.EventHandler(this.ImageControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Removes the last two system menu entries once the handle exists, as in VideoForm.
        /// </summary>
        private void ImageControl_Load(object sender, System.EventArgs e)
        {
            IntPtr systemMenuHandle = GetSystemMenu(this.Handle, 0);
            int nuOfMenuItems = GetMenuItemCount(systemMenuHandle);
            RemoveMenu(systemMenuHandle, nuOfMenuItems - 1, MF_BYPOSITION | 0x00000002);
            RemoveMenu(systemMenuHandle, nuOfMenuItems - 2, MF_BYPOSITION | 0x00000002);
            DrawMenuBar(this.Handle);

            // Recalculate PictureBox dimensions.
            this.pictureBox1.Location = new Point(0, 0);
            this.pictureBox1.Size = new Size(this.ClientSize.Width, this.ClientSize.Height);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Set/Get the image picture contained in the PictureBox control.
        /// </summary>
        public Image Picture
        {
            get
            {
                return this.pictureBox1.Image;
            }

            // Setting an image resizes the window to it; null clears the picture and keeps the size.
            set
            {
                this.pictureBox1.Image = value;
                if (value != null)
                    ResetImageDimension();
            }
        }

        /// <summary>
        /// Set or get the desktop working area width.
        /// </summary>
        public int WorkingAreaWidth
        {
            get
            {
                return wndWidth;
            }

            set
            {
                wndWidth = value;
            }
        }

        /// <summary>
        /// Set or get the desktop working area height.
        /// </summary>
        public int WorkingAreaHeight
        {
            get
            {
                return wndHeight;
            }

            set
            {
                wndHeight = value;
            }
        }

        /// <summary>
        /// Client size becomes the image's pixel size, and the docker's stored aspect ratio is
        /// refreshed after the window size changes.
        /// </summary>
        private void ResetImageDimension()
        {
            this.ClientSize = new System.Drawing.Size(this.pictureBox1.Image.Width, this.pictureBox1.Image.Height);

            this.pictureBox1.Size = new Size(this.ClientSize.Width, this.ClientSize.Height);

            // Must follow the client size change so the docker's aspect ratio matches the new
            // image.
            m_dockHelper.UpdateAspectRatio();
        }
        #endregion
    }
}
