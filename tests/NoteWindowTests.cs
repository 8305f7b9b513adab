/*
 * Tests the note window for atText annotations. A note appears only when the Text property is on.
 * Hide, or the user closing the window, only hides it. Turning ShowNote off disposes it.
 */
using Xunit;

using NCommon;
using VisualPlayer.Forms;

namespace VisualPlayer.Tests
{
    public class NoteWindowTests
    {
        [Fact]
        public void NoteShowsTextHidesOnCloseAndIsDisposedWhenSwitchedOff()
        {
            using (Host host = new Host())
            {
                PlayerAnnotation text = new PlayerAnnotation { iId = 6, iType = TAnnotationType.atText, iData = "Remember the verbs" };
                // With the Text flag switched on, an atText Replace opens the note. The second
                // test shows that without it nothing opens.
                host.Visual.SetPropertyBool(VisualPlayerProperty.Text, true);

                host.Send(TAnnotationCallType.actcReplace, text);

                TextControl note = host.Owned<TextControl>();
                Assert.True(note.Visible);
                Assert.Equal("Remember the verbs", note.TextData);

                host.Send(TAnnotationCallType.actcHide, text);
                Assert.False(note.Visible);

                host.Send(TAnnotationCallType.actcReplace, text);
                // Closing the note hides it without disposing it, so the same window can be shown
                // again later.
                note.Close();
                Assert.False(note.Visible);
                Assert.False(note.IsDisposed);

                // Switching ShowNote off disposes the window instead of hiding it.
                host.Visual.ShowNote = false;
                Assert.True(note.IsDisposed);
            }
        }

        [Fact]
        public void WithoutShowNoteATextShowsNothing()
        {
            using (Host host = new Host())
            {
                host.Send(TAnnotationCallType.actcReplace, new PlayerAnnotation { iId = 6, iType = TAnnotationType.atText, iData = "Hidden" });

                Assert.Null(host.Owned<TextControl>());
            }
        }
    }
}
