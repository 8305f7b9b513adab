/*
 * Tests when the visual player acts on calls at all: before and after Open, across Reset and
 * Dispose, and from a thread other than the forms thread. The thread test runs calls on a
 * short-lived thread. It then expects their effects only after the test thread pumps messages with
 * Host.PumpUntil.
 */
using System.Threading;
using System.Windows.Forms;
using Xunit;

using ContentWindow;
using NCommon;
using VisualPlayer.Forms;

namespace VisualPlayer.Tests
{
    public class LifecycleTests
    {
        [Fact]
        public void AnnotationsAreIgnoredBeforeOpenAndHandledAfter()
        {
            // With open set to false the player has no parent yet. Annotations sent at this point
            // are dropped and nothing is logged.
            using (Host host = new Host(open: false))
            {
                PlayerAnnotation video = Host.Video(1);

                host.ShowVideo(video);
                Assert.False(video.iForm.Visible);
                Assert.Equal("", host.Log);

                // Once Open gets the parent form, the same annotation is handled and the video
                // shows.
                host.Visual.Open(host.Parent);
                host.ShowVideo(video);
                Assert.True(video.iForm.Visible);
            }
        }

        [Fact]
        public void ResetHidesAndForgetsEveryWindowAndDisposeResets()
        {
            using (Host host = new Host())
            {
                PlayerAnnotation video = Host.Video(1);
                PlayerAnnotation image = new PlayerAnnotation
                {
                    iId = 2, iType = TAnnotationType.atImage, iFilename = ImageWindowTests.ImageFile(40, 30)
                };
                // Puts one window of each kind on screen: video, image, subtitle, note and study
                // content. Reset can then be checked against all of them.
                host.ShowVideo(video);
                host.Send(TAnnotationCallType.actcShow, image);
                host.Send(TAnnotationCallType.actcReplace, image);
                host.Send(TAnnotationCallType.actcReplace, new PlayerAnnotation { iId = 3, iType = TAnnotationType.atSubtitle, iData = "" });
                host.Visual.ShowNote = true;
                host.Visual.SetPropertyBool(VisualPlayerProperty.Html, true);
                host.Visual.SetProperty(VisualPlayerProperty.Html, null);
                ImageControl imageWindow = host.Owned<ImageControl>();
                SubtitleWindow subtitles = host.Owned<SubtitleWindow>();
                TextControl note = host.Owned<TextControl>();
                StudyContentForm content = Host.Open<StudyContentForm>();
                Assert.True(imageWindow.Visible && subtitles.Visible && content.Visible);

                // Reset only hides the video and image windows. It disposes the subtitle, note and
                // content windows.
                host.Visual.Reset();

                Assert.False(video.iForm.Visible);
                Assert.False(imageWindow.Visible);
                Assert.True(subtitles.IsDisposed && note.IsDisposed && content.IsDisposed);
                // Ids shown before Reset are forgotten. These calls find nothing, and both windows
                // stay hidden.
                host.Send(TAnnotationCallType.actcShowHide, video);
                host.Send(TAnnotationCallType.actcReplace, image);
                Assert.False(video.iForm.Visible || imageWindow.Visible);

                PlayerAnnotation next = Host.Video(4);
                host.ShowVideo(next);
                // Dispose also hides a video that was shown after the earlier Reset.
                host.Visual.Dispose();
                Assert.False(next.iForm.Visible);
            }
        }

        [Fact]
        public void CallsFromThePlayersThreadTakeEffectOnTheFormsThread()
        {
            using (Host host = new Host())
            {
                PlayerAnnotation video = Host.Video(1);
                // Reading Handle creates the form's window handle here on the test thread, before
                // the other thread touches the form.
                Assert.NotEqual(System.IntPtr.Zero, video.iForm.Handle);

                OnPlayerThread(() =>
                {
                    host.ShowVideo(video);
                    host.Visual.ShowSubtitle = true;
                    host.Visual.ShowNote = true;
                });
                // Join has returned, but this thread has not pumped messages yet, so none of the
                // calls have taken effect.
                Assert.False(video.iForm.Visible);
                Assert.True(Host.PumpUntil(() => video.iForm.Visible && host.Owned<SubtitleWindow>() != null
                    && host.Owned<TextControl>() != null));

                OnPlayerThread(() => host.Visual.Reset());
                // Reset from the other thread has not run yet either. The video stays visible
                // until messages are pumped.
                Assert.True(video.iForm.Visible);
                Assert.True(Host.PumpUntil(() => !video.iForm.Visible && host.Owned<SubtitleWindow>() == null
                    && host.Owned<TextControl>() == null));
            }
        }

        /// <summary>
        /// Starts the call on a new thread and waits for it to finish. This thread stays blocked in
        /// Join meanwhile, so any work handed to the forms thread waits until messages are pumped
        /// again.
        /// </summary>
        private static void OnPlayerThread(ThreadStart call)
        {
            Thread player = new Thread(call);
            player.Start();
            player.Join();
        }
    }
}
