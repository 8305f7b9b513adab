/*
 * Wraps an existing form and a control shown in it. At construction it attaches a FormDockHelper
 * that docks the form to another form, then strips the last two items of the form's system menu.
 * The Video and PictureBox properties only swap stored references; the dock helper keeps the form
 * given to the constructor.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using DockHelper;

namespace VisualPlayer.Class
{
    public class VideoForm
    {
        private Form m_videoForm;
        private System.Windows.Forms.Control m_pBox;

        private FormDockHelper m_dockHelper;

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

        #endregion Unmanaged Code Members

        public VideoForm(Form dockForm, Form form, System.Windows.Forms.Control picturebox, 
            FormDockHelper.DockLocation dockLoc, bool keepAspect = true)
        {
            // RemoveSysMenu reads form.Handle, which creates the window handle if the form does
            // not have one yet.
            m_dockHelper = new DockHelper.FormDockHelper(form, dockForm, dockLoc, keepAspect);
            m_videoForm = form;
            m_pBox = picturebox;

            RemoveSysMenu(form);
        }

        public FormDockHelper Docker
        {
            get { return m_dockHelper; }
        }

        ~VideoForm()
        {
            m_videoForm = null;
            m_pBox = null;
        }

        public Form Video
        {
            get
            {
                return m_videoForm;
            }
            set
            {
                m_videoForm = value;
            }
        }

        public System.Windows.Forms.Control PictureBox
        {
            get
            {
                return m_pBox;
            }
            set
            {
                m_pBox = value;
            }
        }

        private void RemoveSysMenu(Form form)
        {
            try
            {
                IntPtr ip = GetSystemMenu(form.Handle, 0);
                int icount = GetMenuItemCount(ip);

                // The last item is removed first so that icount - 2 still points at the original
                // second-to-last item; in the other order, the second call would index past the
                // shortened menu. With 7 items, positions 6 and then 5 are removed.
                RemoveMenu(ip, icount - 1, MF_BYPOSITION | 0x00000002);
                RemoveMenu(ip, icount - 2, MF_BYPOSITION | 0x00000002);
                DrawMenuBar(form.Handle);
            }
            catch
            {
                throw;
            }
        }
    }
}
