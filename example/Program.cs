// A short example that does the media player's part: it opens the visual player on a main form
// and sends it, from the command line, the annotation events and properties a player would.
using System;
using System.Drawing;
using System.Windows.Forms;

using NCommon;
using STM.OperationInterfaces;
using VisualPlayer;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Printed to standard error by Send when it meets an argument it does not know.
        /// </summary>
        private const string Usage = "Example [--dock] [--title TEXT] [--teaser TEXT] [--video WIDTHxHEIGHT] "
            + "[--subtitle RTF] [--image FILE] [--note TEXT] [--content TARGET]";

        [STAThread]
        public static void Main(string[] args)
        {
            // The parent stands in for the media player's main window: a manually placed 420 by
            // 300 form at (20, 20) that the visual player is opened on.
            Form parent = new Form();
            parent.Text = "Media player";
            parent.StartPosition = FormStartPosition.Manual;
            parent.Location = new Point(20, 20);
            parent.Size = new Size(420, 300);

            CVisualPlayer visualPlayer = new CVisualPlayer();
            visualPlayer.PlayerInterface = new StandInPlayer(0, 10000, 20000, 30000);
            visualPlayer.Open(parent);

            // The arguments are sent only once the parent is first displayed, from inside the
            // message loop that Application.Run starts.
            parent.Shown += (sender, e) => Send(visualPlayer, args);
            Application.Run(parent);
            // Run returns when the parent closes. Only then is the visual player disposed.
            visualPlayer.Dispose();
        }

        /// <summary>
        /// Walks the arguments in order. Every option except --dock takes the next argument as its
        /// value and skips it. For example, "--dock --title Hi" sets docking at index 0, then reads
        /// "Hi" as the title and jumps past it.
        /// </summary>
        private static void Send(CVisualPlayer visualPlayer, string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                // The value is null when the option is the last argument.
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--dock":
                        visualPlayer.DockWindows = true;
                        // continue skips the i++ below, because --dock takes no value.
                        continue;
                    case "--title":
                        visualPlayer.SetProperty(VisualPlayerProperty.TitleText, value);
                        break;
                    case "--teaser":
                        visualPlayer.ShowTeaser = true;
                        visualPlayer.SetProperty(VisualPlayerProperty.TeaserText, value);
                        break;
                    case "--video":
                        // The value has the form WIDTHxHEIGHT. For example, "640x360" gives width
                        // 640 and height 360.
                        string[] size = value.Split('x');
                        // A video track comes with its own window: a form filled by a picture box,
                        // handed over as iForm and iOwner.
                        Form videoForm = new Form();
                        PictureBox picture = new PictureBox();
                        picture.Dock = DockStyle.Fill;
                        picture.BackColor = Color.DarkSlateBlue;
                        videoForm.Controls.Add(picture);
                        PlayerAnnotation video = new PlayerAnnotation
                        {
                            iId = 1, iType = TAnnotationType.atVideo, iAVQTrackType = TAVQTrackType.avqtVideo,
                            iForm = videoForm, iOwner = picture,
                            VideoWidth = int.Parse(size[0]), VideoHeight = int.Parse(size[1])
                        };
                        // A video is sent as show and then show/hide, the same pair Host.ShowVideo
                        // sends.
                        Annotate(visualPlayer, TAnnotationCallType.actcShow, video);
                        Annotate(visualPlayer, TAnnotationCallType.actcShowHide, video);
                        break;
                    case "--subtitle":
                        // Each kind of annotation keeps a fixed id (video 1, subtitle 2, image 3,
                        // note 4), so repeating an option reuses its id.
                        Annotate(visualPlayer, TAnnotationCallType.actcReplace,
                            new PlayerAnnotation { iId = 2, iType = TAnnotationType.atSubtitle, iData = value });
                        break;
                    case "--image":
                        PlayerAnnotation image = new PlayerAnnotation { iId = 3, iType = TAnnotationType.atImage, iFilename = value };
                        // The image property is set before the image annotation is shown and then
                        // replaced.
                        visualPlayer.SetProperty(VisualPlayerProperty.Image, "Image");
                        Annotate(visualPlayer, TAnnotationCallType.actcShow, image);
                        Annotate(visualPlayer, TAnnotationCallType.actcReplace, image);
                        break;
                    case "--note":
                        // The note is switched on before its text arrives as a replace.
                        visualPlayer.ShowNote = true;
                        Annotate(visualPlayer, TAnnotationCallType.actcReplace,
                            new PlayerAnnotation { iId = 4, iType = TAnnotationType.atText, iData = value });
                        break;
                    case "--content":
                        // The Html property is first switched on as a flag, then given the content
                        // target.
                        visualPlayer.SetPropertyBool(VisualPlayerProperty.Html, true);
                        visualPlayer.SetProperty(VisualPlayerProperty.Html, value);
                        break;
                    default:
                        Console.Error.WriteLine(Usage);
                        // An unknown option ends the message loop, and the return ignores the rest
                        // of the arguments.
                        Application.Exit();
                        return;
                }
                i++;
            }
        }

        /// <summary>
        /// Wraps a call and its annotation in the event arguments the player would raise and hands
        /// them to HandleAnnotations.
        /// </summary>
        private static void Annotate(CVisualPlayer visualPlayer, TAnnotationCallType call, IPlayerAnnotation annotation)
        {
            visualPlayer.HandleAnnotations(new PlayerAnnotationEventArgs(call, annotation));
        }
    }
}
