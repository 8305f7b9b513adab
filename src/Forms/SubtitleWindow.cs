using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using DockHelper;
using VisualPlayer.Class;
using VisualPlayer.Control;
using System.Runtime.InteropServices;

using LOGGER  = Logger.Logger;
using LTYPE   = Logger.Logger.LogMessageType;

namespace VisualPlayer.Forms
{
    /// <summary>
    /// Keys for SubtitleWindow.SetProperty and GetPropertyBool; Visible is only meaningful for
    /// reading.
    /// </summary>
    public enum SubtitleWinProperty
    {
        TitleText,
        Subtitle,
        Visible,
    };

    /// <summary>
    /// Summary description for SubtitleWindow.
    /// </summary>
    public class SubtitleWindow : Form
    {
        #region Form Members

	    public  SubtitleControl subtitleUI;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        // Helper for snap-to-dock of control to parent.
        private FormDockHelper  m_dockHelper;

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

        #region Construct, Initialize, and Close Methods
        /// <summary>
        /// Parameter constructor.
        /// </summary>
        /// <param name="styleGuide"> A StyleGuide object that specifies globalised
        /// properties such as colours for the subtitle form and its subobjects.</param>
        public SubtitleWindow(ref StyleGuide styleGuide)
        {
            InitializeComponent();
            // DPI scaling is set after designer init so it overrides the designer's font based
            // scaling.
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

            // Instantiate the utility class that handles positioning of this instance.
            // As the position of the parent window changes set this control to follow.
            m_dockHelper = new FormDockHelper(this, null, FormDockHelper.DockLocation.Bottom, false);

            // Create an instance of the subtitle user control.
            subtitleUI = new SubtitleControl();

            //  The UserControl is a container control so set its parent.
            subtitleUI.Parent = this.Owner;

            // Setting style guide properties, if a StyleGuide is defined.
            if (styleGuide != null)
            {
                subtitleUI.SetProperty(SubtitlePropertyType.PanelColour, styleGuide.GetPropertyColor(StyleGuideType.SubtitlePanelColor)); 
                subtitleUI.SetProperty(SubtitlePropertyType.MarginTopTextBox, styleGuide.GetPropertyInt(StyleGuideType.SubtitleMarginTop));
                subtitleUI.SetProperty(SubtitlePropertyType.MarginLeftTextBox, styleGuide.GetPropertyInt(StyleGuideType.SubtitleMarginLeft));
                subtitleUI.SetProperty(SubtitlePropertyType.MarginRightTextBox, styleGuide.GetPropertyInt(StyleGuideType.SubtitleMarginRight));
                subtitleUI.SetProperty(SubtitlePropertyType.MarginBottomTextBox, styleGuide.GetPropertyInt(StyleGuideType.SubtitleMarginBottom));
            }
            // Location and Size are set after the margins so the text box picks up the final
            // insets.
            subtitleUI.SetProperty(SubtitlePropertyType.Location, new Point(0, 0));
            subtitleUI.SetProperty(SubtitlePropertyType.Size, new Size(this.ClientSize.Width, this.ClientSize.Height));

            // Set up the subTitle control to fill the form.
            this.Controls.Add(subtitleUI);
            subtitleUI.Enabled = true;
            subtitleUI.Visible = true;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubtitleWindow));
            this.SuspendLayout();
            //
            // SubtitleWindow
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(296, 80);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SubtitleWindow";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.TransparencyKey = System.Drawing.Color.FromArgb(1, 1, 1);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SubtitleWindow_Closing);
            this.Load += new System.EventHandler(this.SubtitleWindow_Load);
            this.Resize += new System.EventHandler(this.SubtitleWindow_Resize);
            this.ResumeLayout(false);
        }
        #endregion
        #region Event Handlers
        private void SubtitleWindow_Load(object sender, System.EventArgs e)
        {
            IntPtr systemMenuHandle = GetSystemMenu(this.Handle, 0);
            int nuOfMenuItems = GetMenuItemCount(systemMenuHandle);
            RemoveMenu(systemMenuHandle, nuOfMenuItems - 1, MF_BYPOSITION | 0x00000002);
            RemoveMenu(systemMenuHandle, nuOfMenuItems - 2, MF_BYPOSITION | 0x00000002);
            DrawMenuBar(this.Handle);
        }

        /// <summary>
        /// Keeps the subtitle panel filling the client area after each resize.
        /// </summary>
        private void SubtitleWindow_Resize(object sender, System.EventArgs e)
        {
            this.subtitleUI.SetProperty(SubtitlePropertyType.Size, new Size(this.ClientSize.Width, this.ClientSize.Height));
        }

        /// <summary>
        /// Only user closes are cancelled; application or system shutdown still closes the window.
        /// </summary>
        private void SubtitleWindow_Closing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if ( e.CloseReason == CloseReason.UserClosing)
                e.Cancel = true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Set the window title text or the subtitle text.
        /// </summary>
        /// <param name="property">Subtitle window property to set.</param>
        public void SetProperty(SubtitleWinProperty property, string text)
        {
            switch (property)
            {
                case SubtitleWinProperty.TitleText:
                    this.Text = text;
                    break;

                case SubtitleWinProperty.Subtitle:
                    this.subtitleUI.SetProperty(SubtitlePropertyType.Text, text);
                    break;
            }
        }

        /// <summary>
        /// Returns bool value for given property.
        /// </summary>
        public bool GetPropertyBool(SubtitleWinProperty property)
        {
            bool b = false;

            if (property == SubtitleWinProperty.Visible)
                b = this.Visible;

            return b;
        }
        #endregion
    }
}
