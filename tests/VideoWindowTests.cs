/*
 * Tests video forms shown through the visual player. It covers title, icon and size, hide and
 * re-show, forgetting an id after Delete, the default size, the teaser, the ShowVideo switch,
 * duplicate ids, an invite with no form, and mouse-wheel resizing. host.ShowVideo returns the form
 * it shows, which the tests then inspect.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

using NCommon;

namespace VisualPlayer.Tests
{
    public class VideoWindowTests
    {
        [Fact]
        public void ShownVideoGetsTitleIconAndSizeThenHidesAndIsForgotten()
        {
            using (Host host = new Host())
            {
                host.Visual.SetProperty(VisualPlayerProperty.TitleText, "Lesson video");
                PlayerAnnotation video = Host.Video(1, 400, 200);

                // The form takes the TitleText and the parent's icon. Its client size is the
                // 400x200 given to Host.Video.
                Form form = host.ShowVideo(video);

                Assert.True(form.Visible);
                Assert.Equal("Lesson video", form.Text);
                Assert.Same(host.Parent.Icon, form.Icon);
                Assert.Equal(new Size(400, 200), form.ClientSize);
                Assert.Equal(FormWindowState.Normal, form.WindowState);

                host.Send(TAnnotationCallType.actcHide, video);
                Assert.False(form.Visible);

                // Replace shows a hidden video again.
                host.Send(TAnnotationCallType.actcReplace, video);
                Assert.True(form.Visible);

                host.Send(TAnnotationCallType.actcHide, video);
                // After Delete the id is forgotten. The ShowHide that follows does nothing, and
                // the form stays hidden.
                host.Send(TAnnotationCallType.actcDelete, video);
                host.Send(TAnnotationCallType.actcShowHide, video);
                Assert.False(form.Visible);
            }
        }

        [Fact]
        public void UnknownSizeIsDefaultCutToHalfTheWorkingArea()
        {
            using (Host host = new Host())
            {
                Rectangle area = Screen.FromControl(host.Parent).WorkingArea;

                // A width of 0 counts as an unknown size, and the given height of 300 is not used.
                // Each side becomes min(768 or 480, half the working area). For example, a
                // 1920x1040 area gives 768x480.
                Form form = host.ShowVideo(Host.Video(1, 0, 300));

                Assert.Equal(new Size(System.Math.Min(768, area.Width / 2), System.Math.Min(480, area.Height / 2)),
                    form.ClientSize);
            }
        }

        [Fact]
        public void TeaserFillsTheShownVideo()
        {
            using (Host host = new Host())
            {
                host.Visual.ShowTeaser = true;
                host.Visual.SetProperty(VisualPlayerProperty.TeaserText, "Coming next");

                Form form = host.ShowVideo(Host.Video(1));

                // The teaser is the form's first control: a label that fills the form and shows
                // TeaserText.
                Label teaser = Assert.IsType<Label>(form.Controls[0]);
                Assert.Equal("Coming next", teaser.Text);
                Assert.Equal(DockStyle.Fill, teaser.Dock);
            }
        }

        [Fact]
        public void VideoStaysHiddenWhileShowVideoIsOff()
        {
            using (Host host = new Host())
            {
                PlayerAnnotation video = Host.Video(1);
                Form form = host.ShowVideo(video);

                // With ShowVideo off, ShowHide leaves the video hidden.
                host.Visual.ShowVideo = false;
                host.Send(TAnnotationCallType.actcShowHide, video);

                Assert.False(form.Visible);
            }
        }

        [Fact]
        public void SecondShowOfAnIdIsAnErrorAndTheFirstStays()
        {
            using (Host host = new Host())
            {
                PlayerAnnotation first = Host.Video(1);
                PlayerAnnotation second = Host.Video(1);
                host.Send(TAnnotationCallType.actcShow, first);

                // A second Show with the same id logs an error from HandleAnnotations. The first
                // form stays visible, and the second one is never shown.
                host.Send(TAnnotationCallType.actcShow, second);
                host.Send(TAnnotationCallType.actcShowHide, second);

                Assert.Contains("Error VisualPlayer: HandleAnnotations exc=", host.Log);
                Assert.True(first.iForm.Visible);
                Assert.False(second.iForm.Visible);
            }
        }

        [Fact]
        public void InviteWithNoFormIsAWarning()
        {
            using (Host host = new Host())
            {
                // An atInvite that carries no form only logs a warning. The assertion below checks
                // that no error is logged.
                host.Send(TAnnotationCallType.actcShow, new PlayerAnnotation
                {
                    iId = 1, iType = TAnnotationType.atInvite, iAVQTrackType = TAVQTrackType.avqtVideo
                });

                Assert.Contains("Warning VisualPlayer: iForm == null", host.Log);
                Assert.DoesNotContain("Error", host.Log);
            }
        }

        [Fact]
        public void MouseWheelShrinksForwardAndGrowsBack()
        {
            using (Host host = new Host())
            {
                PlayerVideoForm form = (PlayerVideoForm)host.ShowVideo(Host.Video(1, 400, 200));

                // A wheel delta of 120 takes the 400x200 client size down to 380x190, a 5% cut.
                form.Wheel(120);
                Assert.Equal(new Size(380, 190), form.ClientSize);

                // A delta of -240 brings 380x190 up to 418x209, which is 110% of each side.
                form.Wheel(-240);
                Assert.Equal(new Size(418, 209), form.ClientSize);
            }
        }
    }
}
