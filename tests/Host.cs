using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using NCommon;
using STM.OperationInterfaces;

namespace VisualPlayer.Tests
{
    /// <summary>
    /// The player's video window as the player makes it: a form with its picture control, which
    /// receives the mouse wheel.
    /// </summary>
    public class PlayerVideoForm : Form
    {
        public readonly PictureBox Picture = new PictureBox();

        public PlayerVideoForm()
        {
            Picture.Dock = DockStyle.Fill;
            Controls.Add(Picture);
        }

        public void Wheel(int delta)
        {
            OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, 0, 0, delta));
        }
    }

    /// <summary>
    /// Does the media player's part: a shown main form, the stand-in player, and a visual player
    /// opened on that form; what the visual player logs is kept.
    /// </summary>
    public class Host : IDisposable
    {
        public readonly Form Parent = new Form();
        public readonly StandInPlayer Player = new StandInPlayer(0, 1000, 2000, 3000);
        public readonly CVisualPlayer Visual = new CVisualPlayer();
        private readonly StringWriter _log = new StringWriter();
        private readonly TextWriter _standardError = Console.Error;

        public Host(bool open = true)
        {
            Console.SetError(_log);
            Parent.StartPosition = FormStartPosition.Manual;
            Parent.Bounds = new Rectangle(100, 100, 600, 400);
            Parent.Icon = SystemIcons.Application;
            Parent.Show();
            Visual.PlayerInterface = Player;
            if (open)
                Visual.Open(Parent);
        }

        public string Log
        {
            get { return _log.ToString(); }
        }

        public void Send(TAnnotationCallType call, IPlayerAnnotation annotation)
        {
            Visual.HandleAnnotations(new PlayerAnnotationEventArgs(call, annotation));
        }

        public static PlayerAnnotation Video(uint id, int width = 400, int height = 200,
            TAVQTrackType track = TAVQTrackType.avqtVideo)
        {
            PlayerVideoForm form = new PlayerVideoForm();
            return new PlayerAnnotation
            {
                iId = id, iType = TAnnotationType.atVideo, iAVQTrackType = track,
                iForm = form, iOwner = form.Picture, VideoWidth = width, VideoHeight = height
            };
        }

        /// <summary>
        /// Shows a video track as the player does: show, then show/hide.
        /// </summary>
        public Form ShowVideo(PlayerAnnotation video)
        {
            Send(TAnnotationCallType.actcShow, video);
            Send(TAnnotationCallType.actcShowHide, video);
            return video.iForm;
        }

        public T Owned<T>() where T : Form
        {
            return Parent.OwnedForms.OfType<T>().FirstOrDefault(f => !f.IsDisposed);
        }

        public static T Open<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Runs this thread's messages until the condition holds, for at most five seconds.
        /// </summary>
        public static bool PumpUntil(Func<bool> condition)
        {
            for (int i = 0; i < 500 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return condition();
        }

        public void Dispose()
        {
            Console.SetError(_standardError);
            Visual.Dispose();
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
            Parent.Dispose();
        }
    }
}
