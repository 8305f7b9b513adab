// Stand-in for NCommon, the media player's shared types: the annotation the player hands to
// CVisualPlayer.HandleAnnotations, and the enums of its calls. The player is a host program and
// is not rebuilt; only the members that VisualPlayer uses are here.
using System.Windows.Forms;

namespace NCommon
{
    public enum TAnnotationCallType
    {
        actcShow,
        actcShowHide,
        actcHide,
        actcDelete,
        actcReplace,
        actcDuration
    };

    public enum TAnnotationType
    {
        atVideo,
        atImage,
        atText,
        atSubtitle,
        atSubtitleToggle,
        atSubtitleUpdate,
        atInvite,
        atBlackBarTop,
        atBlackBarBottom
    };

    /// <summary>
    /// The track an annotation lies on; avqtNone is an annotation on no video track.
    /// </summary>
    public enum TAVQTrackType
    {
        avqtNone,
        avqtVideo,
        avqtVideoVQA,
        avqtVideostream,
        avqtVidechroma
    };

    public enum TProperty
    {
        prRESERVED_VALUE_1,
        prEnableSubtitleButton
    };

    public enum TEventCall
    {
        etcSetBookMark,
        etcPlay,
        etcStop,
        etcPause,
        etcCall_TTSman
    };

    public enum TError { };

    public enum TEventCallback { };

    public enum PlayerStatus { };

    /// <summary>
    /// An annotation event's subject: a video track with the player's own video window (iForm)
    /// and its picture control (iOwner), an image file, a note text or subtitle RTF (iData).
    /// </summary>
    public interface IPlayerAnnotation
    {
        uint iId { get; }
        TAnnotationType iType { get; }
        TAVQTrackType iAVQTrackType { get; }
        Form iForm { get; }
        Control iOwner { get; }
        int VideoWidth { get; }
        int VideoHeight { get; }
        string iData { get; }
        string iFilename { get; }
    }

    /// <summary>
    /// The annotation object the player hands in.
    /// </summary>
    public class PlayerAnnotation : IPlayerAnnotation
    {
        public uint iId { get; set; }
        public TAnnotationType iType { get; set; }
        public TAVQTrackType iAVQTrackType { get; set; }
        public Form iForm { get; set; }
        public Control iOwner { get; set; }
        public int VideoWidth { get; set; }
        public int VideoHeight { get; set; }
        public string iData { get; set; }
        public string iFilename { get; set; }
    }
}
