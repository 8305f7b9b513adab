/*
 * Tests the image annotation window from start to finish. Each test builds a Host, sends
 * annotation calls through host.Send, then finds the resulting ImageControl with host.Owned and
 * checks its state and host.Log. An image appears only after Show registers the id and Replace
 * loads the file. After Delete, the id is no longer known.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

using NCommon;
using VisualPlayer.Forms;

namespace VisualPlayer.Tests
{
    public class ImageWindowTests
    {
        /// <summary>
        /// Writes a blank PNG of the given size to a new temp file and returns its path. The bitmap
        /// is disposed once Save returns. LifecycleTests also uses this helper.
        /// </summary>
        public static string ImageFile(int width, int height)
        {
            string file = Path.GetTempFileName();
            using (Bitmap picture = new Bitmap(width, height))
                picture.Save(file, ImageFormat.Png);
            return file;
        }

        [Fact]
        public void ImageShowsThePictureWithTitleHidesAndIsForgotten()
        {
            using (Host host = new Host())
            {
                host.Visual.SetProperty(VisualPlayerProperty.Image, "Map");
                PlayerAnnotation image = new PlayerAnnotation { iId = 5, iType = TAnnotationType.atImage, iFilename = ImageFile(120, 80) };

                // Show alone puts nothing on screen. The following Replace is what loads the file
                // into a window.
                host.Send(TAnnotationCallType.actcShow, image);
                host.Send(TAnnotationCallType.actcReplace, image);

                ImageControl window = host.Owned<ImageControl>();
                Assert.True(window.Visible);
                Assert.Equal("Map", window.Text);
                Assert.Same(host.Parent.Icon, window.Icon);
                Assert.Equal(new Size(120, 80), window.Picture.Size);
                // For a 120x80 picture, the test expects a 300x200 limit on the window size.
                Assert.Equal(new Size(300, 200), window.MaximumSize);

                // Replacing the file on the same id reuses the same window. Its client area
                // resizes to the new 150x100 picture.
                image.iFilename = ImageFile(150, 100);
                host.Send(TAnnotationCallType.actcReplace, image);
                Assert.Equal(new Size(150, 100), window.ClientSize);

                host.Send(TAnnotationCallType.actcHide, image);
                Assert.False(window.Visible);

                // After Delete the id is forgotten. The next Replace only logs a warning, and the
                // window stays hidden.
                host.Send(TAnnotationCallType.actcDelete, image);
                host.Send(TAnnotationCallType.actcReplace, image);
                Assert.False(window.Visible);
                Assert.Contains("Warning VisualPlayer: atImage: imageDic does not contains key", host.Log);
            }
        }

        [Fact]
        public void FileThatCannotBeReadIsAnErrorAndShowsNothing()
        {
            using (Host host = new Host())
            {
                // A file path that does not exist makes the load fail during Replace.
                PlayerAnnotation image = new PlayerAnnotation { iId = 5, iType = TAnnotationType.atImage, iFilename = "/nonexistent/map.png" };

                host.Send(TAnnotationCallType.actcShow, image);
                host.Send(TAnnotationCallType.actcReplace, image);

                // The failure is logged as an error from HandleReplacement, and no image window is
                // created.
                Assert.Contains("Error VisualPlayer: HandleReplacement: System.IO.FileNotFoundException", host.Log);
                Assert.Null(host.Owned<ImageControl>());
            }
        }
    }
}
