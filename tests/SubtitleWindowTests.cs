/*
 * Tests the subtitle window. With no visible video it floats as a normal sizable window. Over a
 * visible video it becomes a borderless, transparent overlay across the bottom strip of the video.
 * It also checks that subtitles can be turned off and on, and how the toggle annotation behaves.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

using NCommon;
using VisualPlayer.Class;
using VisualPlayer.Forms;

namespace VisualPlayer.Tests
{
    public class SubtitleWindowTests
    {
        /// <summary>
        /// A small RTF document with one font and one paragraph. The text box shows it as "Hello
        /// subtitle".
        /// </summary>
        private const string Rtf = @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0\fs24 Hello subtitle\par}";

        private static PlayerAnnotation Subtitle(string rtf = Rtf)
        {
            return new PlayerAnnotation { iId = 7, iType = TAnnotationType.atSubtitle, iData = rtf };
        }

        /// <summary>
        /// Finds the rich text box by name, searching nested controls. Indexing [0] throws if it is
        /// not found.
        /// </summary>
        private static RichTextBox TextBox(SubtitleWindow window)
        {
            return (RichTextBox)window.Controls.Find("txtSubtitle", true)[0];
        }

        [Fact]
        public void WithNoVideoTheSubtitleFloatsAndHidesOnHideAndDuration()
        {
            using (Host host = new Host())
            {
                host.Send(TAnnotationCallType.actcReplace, Subtitle());

                SubtitleWindow window = host.Owned<SubtitleWindow>();
                Assert.True(window.Visible);
                Assert.Contains("Hello subtitle", TextBox(window).Text);
                Assert.Equal(FormBorderStyle.Sizable, window.FormBorderStyle);
                // A floating window is a quarter of the parent's width and a third of its height,
                // using integer division. For example, an 800x600 parent gives 200x200.
                Assert.Equal(new Size(host.Parent.Width / 4, host.Parent.Height / 3), window.Size);

                // Closing the window only hides it.
                window.Close();
                Assert.False(window.IsDisposed);

                host.Send(TAnnotationCallType.actcHide, Subtitle());
                Assert.False(window.Visible);

                host.Send(TAnnotationCallType.actcReplace, Subtitle());
                // Duration hides the window and clears the subtitle text.
                host.Send(TAnnotationCallType.actcDuration, Subtitle());
                Assert.False(window.Visible);
                Assert.Equal("", TextBox(window).Text);
            }
        }

        [Fact]
        public void WithNoStyleGuideTheWindowStillShowsTheSubtitle()
        {
            StyleGuide none = null;
            // The constructor takes its StyleGuide by ref. A null guide still lets the subtitle
            // text be set and shown.
            using (SubtitleWindow window = new SubtitleWindow(ref none))
            {
                window.SetProperty(SubtitleWinProperty.Subtitle, Rtf);
                Assert.Contains("Hello subtitle", TextBox(window).Text);
            }
        }

        [Fact]
        public void OverAVisibleVideoTheSubtitleIsAnOverlayInItsBottomStrip()
        {
            using (Host host = new Host())
            {
                host.Visual.SetProperty(VisualPlayerProperty.SubtitleTitleText, "Subtitles");
                Form video = host.ShowVideo(Host.Video(1, 640, 480));

                host.Send(TAnnotationCallType.actcReplace, Subtitle());

                SubtitleWindow window = host.Owned<SubtitleWindow>();
                Assert.True(window.Visible);
                Assert.Equal("Subtitles", window.Text);
                Assert.Equal(FormBorderStyle.None, window.FormBorderStyle);
                Assert.Equal(Color.FromArgb(1, 1, 1), window.TransparencyKey);
                Assert.Equal(window.TransparencyKey, window.BackColor);
                // The overlay is 96% of the video form's width and 20% of its height, truncated.
                // For example, a 700x500 form gives 672x100.
                Assert.Equal(new Size((int)(video.Width * 0.96), (int)(video.Height * 0.2)), window.Size);
                Rectangle videoClient = video.RectangleToScreen(video.ClientRectangle);
                // The overlay sits 20 pixels in from the client left edge, with its bottom edge on
                // the client bottom.
                Assert.Equal(new Point(videoClient.Left + 20, videoClient.Bottom - (int)(video.Height * 0.2)), window.Location);

                RichTextBox text = TextBox(window);
                text.Select(0, 1);
                Assert.Equal(Color.White, text.SelectionColor);
                // The text is white, and its font size is 5% of the video form's height. For
                // example, a height of 500 gives 25, compared to 2 decimal places.
                Assert.Equal((float)(video.Height * 0.05), text.SelectionFont.Size, 2);
            }
        }

        [Fact]
        public void DisabledSubtitlesShowNothingAndToggleFollowsTheSetting()
        {
            using (Host host = new Host())
            {
                host.Visual.SetProperty(VisualPlayerProperty.SubtitleTitleText, "Subtitles");
                // While subtitles are disabled, a subtitle Replace opens no window, and neither
                // does a toggle.
                host.Visual.DisableSubtitles();
                host.Send(TAnnotationCallType.actcReplace, Subtitle());
                Assert.Null(host.Owned<SubtitleWindow>());

                PlayerAnnotation toggle = new PlayerAnnotation { iId = 8, iType = TAnnotationType.atSubtitleToggle };
                host.Send(TAnnotationCallType.actcReplace, toggle);
                Assert.Null(host.Owned<SubtitleWindow>());

                host.Visual.EnableSubtitles();
                host.Send(TAnnotationCallType.actcReplace, toggle);
                SubtitleWindow window = host.Owned<SubtitleWindow>();
                Assert.True(window.Visible);
                // A window opened by the toggle gets an empty title, even though a subtitle title
                // text is set.
                Assert.Equal("", window.Text);

                // Duration on the toggle disposes the window rather than hiding it.
                host.Send(TAnnotationCallType.actcDuration, toggle);
                Assert.True(window.IsDisposed);

                // Setting the Subtitle flag opens a visible window. Turning ShowSubtitle off
                // removes it again.
                host.Visual.SetPropertyBool(VisualPlayerProperty.Subtitle, true);
                Assert.True(host.Owned<SubtitleWindow>().Visible);
                host.Visual.ShowSubtitle = false;
                Assert.Null(host.Owned<SubtitleWindow>());
            }
        }
    }
}
