/*
 * Subtitle is pinned to 5, so no member has 2 to 4 and HtmlCloseText is 12.
 */
namespace VisualPlayer
{
    public enum VisualPlayerProperty
    {
        None,
        TitleText,
        Subtitle = 5,
        SubtitleTitleText,
        Image,
        Text,
        TeaserText,
        Html,
        HtmlHeight,
        HtmlCloseText
    };
}
