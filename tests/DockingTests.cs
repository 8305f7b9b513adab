/*
 * Checks where the visual player places its windows when DockWindows is on. The note window sits
 * at the parent's top-right corner, and the image window starts at that same point. A subtitle
 * window then appears below the parent's client area, spans the parent's width, and pushes the
 * image window to its right. Once a video is shown, the video takes the parent's side spot, the
 * note shares it, and the image window moves beside the video. Each of these placements is also
 * checked after the parent is moved.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

using NCommon;
using VisualPlayer.Forms;

namespace VisualPlayer.Tests
{
    public class DockingTests
    {
        [Fact]
        public void DockedWindowsSitBesideTheParentFollowItAndImagesMoveOntoTheVideo()
        {
            using (Host host = new Host())
            {
                // Docking and the note are switched on before any annotation is sent.
                host.Visual.DockWindows = true;
                host.Visual.ShowNote = true;
                host.Send(TAnnotationCallType.actcReplace, new PlayerAnnotation { iId = 6, iType = TAnnotationType.atText, iData = "Note" });
                PlayerAnnotation image = new PlayerAnnotation { iId = 5, iType = TAnnotationType.atImage, iFilename = ImageWindowTests.ImageFile(150, 100) };
                // The image is sent as show and then replace, as the example program does.
                host.Send(TAnnotationCallType.actcShow, image);
                host.Send(TAnnotationCallType.actcReplace, image);
                TextControl note = host.Owned<TextControl>();
                ImageControl imageWindow = host.Owned<ImageControl>();
                Assert.Equal(new Point(host.Parent.Right, host.Parent.Top), note.Location);
                Assert.Equal(note.Location, imageWindow.Location);

                // A subtitle with empty text still brings up the subtitle window.
                host.Send(TAnnotationCallType.actcReplace, new PlayerAnnotation { iId = 7, iType = TAnnotationType.atSubtitle, iData = "" });
                SubtitleWindow subtitles = host.Owned<SubtitleWindow>();
                // The parent's client rectangle is taken in screen coordinates, so its bottom is
                // where the subtitle window must start.
                Rectangle parentClient = host.Parent.RectangleToScreen(host.Parent.ClientRectangle);
                Assert.Equal(new Point(parentClient.Left, parentClient.Bottom), subtitles.Location);
                Assert.Equal(host.Parent.Width, subtitles.Width);
                Assert.Equal(new Point(subtitles.Right, subtitles.Top), imageWindow.Location);

                // No messages are pumped after the move, so the docked windows must follow within
                // the events raised by setting Location.
                host.Parent.Location = new Point(150, 120);
                parentClient = host.Parent.RectangleToScreen(host.Parent.ClientRectangle);
                Assert.Equal(new Point(parentClient.Left, parentClient.Bottom), subtitles.Location);
                Assert.Equal(new Point(host.Parent.Right, host.Parent.Top), note.Location);

                // Host.Video(1) is a 400 by 200 video track.
                Form video = host.ShowVideo(Host.Video(1));
                Assert.Equal(new Point(host.Parent.Right, host.Parent.Top), video.Location);
                Assert.Equal(new Point(video.Right, video.Top), imageWindow.Location);

                host.Parent.Location = new Point(200, 140);
                Assert.Equal(new Point(host.Parent.Right, host.Parent.Top), video.Location);
                Assert.Equal(video.Location, note.Location);
                Assert.Equal(new Point(video.Right, video.Top), imageWindow.Location);
            }
        }
    }
}
