/*
 * Tests the study content windows opened by the Html property. The kind of target picks the
 * window. An uppercase .HTML lesson opens an exercise form. A folder with content.xml opens a
 * dynamic form. A null target opens the study content form, whose buttons drive host.Player and
 * the subtitle setting. Each new target closes the previous window.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using ContentWindow;
using ContentWindow2;
using NCommon;
using VisualPlayer.Forms;

namespace VisualPlayer.Tests
{
    public class StudyContentTests
    {
        /// <summary>
        /// Creates a new random folder under the temp path, with content.xml inside. It returns the
        /// folder path with a trailing separator.
        /// </summary>
        private static string LessonFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            File.WriteAllText(folder + "content.xml", "<lesson>Listen and repeat</lesson>");
            return folder;
        }

        [Fact]
        public void EachKindOfTargetOpensItsWindowAndANewOneClosesTheOld()
        {
            using (Host host = new Host())
            {
                // The Html flag goes on first. The height of 333 set here is applied to the window
                // opened afterwards.
                host.Visual.SetPropertyBool(VisualPlayerProperty.Html, true);
                host.Visual.SetProperty(VisualPlayerProperty.HtmlHeight, "333");

                // An extension written in uppercase as .HTML still selects the exercise window.
                host.Visual.SetProperty(VisualPlayerProperty.Html, "/lessons/NoiseMaker.HTML");
                ExerciseForm exercise = Host.Open<ExerciseForm>();
                Assert.True(exercise.Visible);
                Assert.Contains("Marie", exercise.Text);
                Assert.Equal(333, exercise.Height);

                // With DockWindows on, the next window is placed at the parent's client top-left
                // corner in screen coordinates.
                host.Visual.DockWindows = true;
                // A folder target opens a dynamic content form that shows the text of content.xml.
                // It also disposes the open exercise form.
                host.Visual.SetProperty(VisualPlayerProperty.Html, LessonFolder());
                DynamicContentForm dynamic = Host.Open<DynamicContentForm>();
                Assert.True(exercise.IsDisposed);
                Assert.True(dynamic.Visible);
                Assert.Contains("Listen and repeat", dynamic.Controls.OfType<TextBox>().Single().Text);
                Assert.Equal(host.Parent.RectangleToScreen(host.Parent.ClientRectangle).Location, dynamic.Location);

                // This .html path closes the dynamic form, and the test expects no study content
                // form to be open afterwards.
                host.Visual.SetProperty(VisualPlayerProperty.Html, "/lessons/other.html");
                Assert.True(dynamic.IsDisposed);
                Assert.Null(Host.Open<StudyContentForm>());
            }
        }

        [Fact]
        public void WithoutTheHtmlFlagNothingOpensAndAHeightMustBeANumber()
        {
            using (Host host = new Host())
            {
                // With the Html flag never set, even a null target opens nothing.
                host.Visual.SetProperty(VisualPlayerProperty.Html, null);
                Assert.Null(Host.Open<StudyContentForm>());

                // The height is parsed as a number, so a value like "tall" throws FormatException.
                Assert.Throws<FormatException>(() => host.Visual.SetProperty(VisualPlayerProperty.HtmlHeight, "tall"));
            }
        }

        [Fact]
        public void WhileOpenVideosAreHeldToTheParentSize()
        {
            using (Host host = new Host())
            {
                host.Visual.SetPropertyBool(VisualPlayerProperty.Html, true);
                host.Visual.SetProperty(VisualPlayerProperty.Html, null);

                // A video shown while the content window is open gets the parent's size as its
                // maximum size.
                Form video = host.ShowVideo(Host.Video(1));

                Assert.Equal(host.Parent.Size, video.MaximumSize);
            }
        }

        [Fact]
        public void ContentCommandsDriveThePlayerAndTheSubtitles()
        {
            using (Host host = new Host())
            {
                host.Visual.SetPropertyBool(VisualPlayerProperty.Html, true);
                // A null target, with the flag on, opens the study content form whose named
                // buttons are pressed below.
                host.Visual.SetProperty(VisualPlayerProperty.Html, null);
                StudyContentForm content = Host.Open<StudyContentForm>();
                // Searches nested controls by name and takes the first match.
                Func<string, System.Windows.Forms.Control> find = name => content.Controls.Find(name, true)[0];
                Action<string> press = name => ((Button)find(name)).PerformClick();

                press("Play");
                Assert.Equal(TEventCall.etcPlay, host.Player.State);
                press("Pause");
                Assert.Equal(TEventCall.etcPause, host.Player.State);
                press("Stop");
                Assert.Equal(TEventCall.etcStop, host.Player.State);
                press("Speak");
                Assert.Equal(1, host.Player.SpeakCount);

                ((NumericUpDown)find("Bookmark")).Value = 3;
                // With bookmark 3 selected, the test expects the player position to be 2001.
                press("GotoBookmark");
                Assert.Equal(2001, host.Player.Position);

                ((NumericUpDown)find("FirstLimit")).Value = 2;
                ((NumericUpDown)find("LastLimit")).Value = 4;
                // For limits 2 and 4, the test expects position 1001 and pause limits {1, 3}: one
                // less than each number shown.
                press("BookmarkLimits");
                Assert.Equal(1001, host.Player.Position);
                Assert.Equal(new long[] { 1, 3 }, host.Player.PauseLimits);
                press("ResetLimits");
                Assert.Null(host.Player.PauseLimits);

                // With subtitles switched off, a subtitle Replace opens no window. After
                // SubtitlesOn, the same call shows one.
                press("SubtitlesOff");
                host.Send(TAnnotationCallType.actcReplace, new PlayerAnnotation { iId = 7, iType = TAnnotationType.atSubtitle, iData = "" });
                Assert.Null(host.Owned<SubtitleWindow>());
                press("SubtitlesOn");
                host.Send(TAnnotationCallType.actcReplace, new PlayerAnnotation { iId = 7, iType = TAnnotationType.atSubtitle, iData = "" });
                Assert.True(host.Owned<SubtitleWindow>().Visible);
            }
        }
    }
}
