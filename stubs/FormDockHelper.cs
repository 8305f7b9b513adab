// Stand-in for the DockHelper library: keeps a form placed against another form (its dock form)
// and, on request, keeps its client area at a fixed aspect ratio. Written from its callers in
// VisualPlayer; only the members they call are here.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DockHelper
{
    public class FormDockHelper
    {
        public enum DockLocation
        {
            Undocked,
            Docked,
            SidePanel,
            Bottom
        };

        private readonly Form _form;
        private readonly DockLocation _location;
        private Form _dockForm;
        private Point _dockOffset;
        private Size _clientOffset;
        private bool _keepAspectRatio;
        private double _aspectRatio;
        private bool _resizing;
        private Size _lastClientSize;

        public FormDockHelper(Form form, Form dockForm, DockLocation location, bool keepAspectRatio)
        {
            _form = form;
            _location = location;
            _keepAspectRatio = keepAspectRatio;
            _lastClientSize = form.ClientSize;
            UpdateAspectRatio();
            _form.SizeChanged += new EventHandler(Form_SizeChanged);
            _form.VisibleChanged += new EventHandler(DockForm_Changed);
            Follow(dockForm);
        }

        /// <summary>
        /// From now on the form follows the given form; null leaves it floating.
        /// </summary>
        public void SwitchParentForm(Form dockForm)
        {
            Follow(dockForm);
            UpdateLocation();
        }

        public void SetDockOffset(Point offset)
        {
            _dockOffset = offset;
            UpdateLocation();
        }

        public void SetKeepAspectRatio(bool keepAspectRatio)
        {
            _keepAspectRatio = keepAspectRatio;
        }

        /// <summary>
        /// Stores the form's present client height to width ratio.
        /// </summary>
        public void UpdateAspectRatio()
        {
            if (_form.ClientSize.Width > 0 && _form.ClientSize.Height > 0)
                _aspectRatio = (double)_form.ClientSize.Height / _form.ClientSize.Width;
        }

        /// <summary>
        /// (0, 0) is no limit.
        /// </summary>
        public void UpdateMaxSize(Size maxSize)
        {
            _form.MaximumSize = maxSize;
        }

        /// <summary>
        /// Shrinks the form to the working area of its screen and moves it inside that area.
        /// </summary>
        public void ResizeToFitScreen()
        {
            Rectangle area = Screen.FromControl(_form).WorkingArea;
            Size size = _form.Size;

            if (size.Width > area.Width || size.Height > area.Height)
            {
                if (_keepAspectRatio)
                {
                    double scale = Math.Min((double)area.Width / size.Width, (double)area.Height / size.Height);
                    _form.Size = new Size((int)(size.Width * scale), (int)(size.Height * scale));
                }
                else
                {
                    _form.Size = new Size(Math.Min(size.Width, area.Width), Math.Min(size.Height, area.Height));
                }
            }

            _form.Location = new Point(
                Math.Max(area.Left, Math.Min(_form.Left, area.Right - _form.Width)),
                Math.Max(area.Top, Math.Min(_form.Top, area.Bottom - _form.Height)));
        }

        /// <summary>
        /// Puts the form at its place against the dock form, plus the dock offset. Undocked, or
        /// with no dock form, the form stays where it is.
        /// </summary>
        public void UpdateLocation()
        {
            if (_dockForm == null || _location == DockLocation.Undocked)
                return;

            // The client area is found from the dock form's location: while it moves, Mono still
            // maps its client area to the screen at the place it left.
            Point client = _dockForm.Location + _clientOffset;
            Point place;
            switch (_location)
            {
                case DockLocation.Docked:
                    place = client;
                    break;
                case DockLocation.SidePanel:
                    place = new Point(_dockForm.Right, _dockForm.Top);
                    break;
                default:
                    place = new Point(client.X, client.Y + _dockForm.ClientSize.Height);
                    break;
            }

            _form.Location = new Point(place.X + _dockOffset.X, place.Y + _dockOffset.Y);
        }

        private void Follow(Form dockForm)
        {
            if (_dockForm != null)
            {
                _dockForm.Move -= new EventHandler(DockForm_Changed);
                _dockForm.Resize -= new EventHandler(DockForm_Changed);
            }

            _dockForm = dockForm;

            if (_dockForm != null)
            {
                Point client = _dockForm.PointToScreen(Point.Empty);
                _clientOffset = new Size(client.X - _dockForm.Left, client.Y - _dockForm.Top);
                _dockForm.Move += new EventHandler(DockForm_Changed);
                _dockForm.Resize += new EventHandler(DockForm_Changed);
            }
        }

        /// <summary>
        /// The dock form moved or was resized, or the form was shown.
        /// </summary>
        private void DockForm_Changed(object sender, EventArgs e)
        {
            UpdateLocation();
        }

        /// <summary>
        /// While keep-aspect is on and one side of the client area changed, the other follows it
        /// at the stored ratio; a size set whole, both sides at once, is left as it is.
        /// </summary>
        private void Form_SizeChanged(object sender, EventArgs e)
        {
            Size size = _form.ClientSize;
            Size last = _lastClientSize;
            _lastClientSize = size;
            if (!_keepAspectRatio || _aspectRatio <= 0 || _resizing || (size.Width != last.Width) == (size.Height != last.Height))
                return;

            _resizing = true;
            if (size.Width != last.Width)
                _form.ClientSize = new Size(size.Width, (int)Math.Round(size.Width * _aspectRatio));
            else
                _form.ClientSize = new Size((int)Math.Round(size.Height / _aspectRatio), size.Height);
            _lastClientSize = _form.ClientSize;
            _resizing = false;
        }
    }
}
