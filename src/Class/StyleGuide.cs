/*
 * Provides one fixed table of colours and integer layout values for the player's forms, looked up
 * by StyleGuideType key. Colour keys are answered by GetPropertyColor and integer keys by
 * GetPropertyInt. Each method falls back to a default for any key it does not handle, so asking
 * the wrong method for a key never throws. Values live in private fields or literal returns with
 * no setters, so every instance gives the same answers, and callers such as the subtitle window
 * only read them.
 */
using System.Drawing;

using LOGGER = Logger.Logger;
using LTYPE = Logger.Logger.LogMessageType;

namespace VisualPlayer.Class
{
    /// <summary>
    /// Colour and integer keys share this one enum, so the key decides which lookup method to call,
    /// not the type.
    /// </summary>
    public enum StyleGuideType
    {
        /// <summary>
        /// Colour keys are answered by GetPropertyColor; passed to GetPropertyInt, they yield 0.
        /// </summary>
        PopupMainBackgroundColor,
        PopupSeparatorAreaBackgroundColor,
        PopupButtonAreaBackgroundColor,
        SubtitlePanelColor,
        ListBoxBackgroundColor,
        FileLabelBackgroundColor,
        ToolsLabelBackgroundColor,
        HelpLabelBackgroundColor,
        TextBlueForegroundColor,
        TextBlackForegroundColor,
        ActiveTextBackgroundColor,
        InactiveTextBackgroundColor,
        ButtonYellowBackgroundColor,

        /// <summary>
        /// Integer keys are answered by GetPropertyInt; passed to GetPropertyColor, they yield
        /// colDefaultColor.
        /// </summary>
        PopupSeparatorAreaHeight,
        PopupButtonAreaHeight,
        PopupSeparatorAreaDY,
        PopupButtonAreaDY,
        /// <summary>
        /// Each popup button has a DX and DY pair, both read through GetPropertyInt.
        /// </summary>
        PopupButtonCancelDX, PopupButtonCancelDY,
        PopupButtonApplyDX, PopupButtonApplyDY,
        PopupButtonHelpDX, PopupButtonHelpDY,
        PopupMarginTop,
        PopupMarginBottom,
        PopupMarginRight,
        PopupMarginLeft,
        PopupMarginControl,

        SubtitleMarginTop,
        SubtitleMarginBottom,
        SubtitleMarginRight,
        SubtitleMarginLeft,
        SubtitleMarginBetween,

        /// <summary>
        /// This group mixes kinds: the border colour goes to GetPropertyColor and the border width
        /// goes to GetPropertyInt.
        /// </summary>
        PleaseWaitBorderColor,
        PleaseWaitBorderWidth,
    };

    /// <summary>
    /// Holds no state beyond the colour fields, so any instance can be created and handed to a form
    /// that needs the style values.
    /// </summary>
    public class StyleGuide
    {
        #region Field Members

        // Please Wait Form
        private Color colPleaseWaitBorderColor = Color.FromArgb(121, 121, 121);

        // Popup Form
        private Color colPopupMainBackgroundColor = Color.FromArgb(229, 240, 250);
        private Color colPopupSeparatorAreaBackgroundColor = Color.FromArgb(157, 157, 161);
        private Color colPopupButtonAreaBackgroundColor = Color.FromArgb(255, 255, 255);

        // Subtitle Form
        private Color colSubtitlePanelColor = Color.FromArgb(229, 240, 250);

        // Fallback for properties without a colour of their own
        private Color colDefaultColor = Color.FromArgb(229, 240, 250);

        // Custom Controls
        private Color colListBoxBackgroundColor = Color.FromArgb(242, 242, 242);
        /// <summary>
        /// The three label backgrounds currently hold the same value as the popup main background.
        /// Each is still a separate field, so one can change without the others.
        /// </summary>
        private Color colFileLabelBackgroundColor = Color.FromArgb(229, 240, 250);
        private Color colToolsLabelBackgroundColor = Color.FromArgb(229, 240, 250);
        private Color colHelpLabelBackgroundColor = Color.FromArgb(229, 240, 250);

        private Color colActiveTextBackgroundColor = Color.FromArgb(229, 240, 250);
        /// <summary>
        /// Inactive text gets a different background from active text, so the two states can be
        /// told apart.
        /// </summary>
        private Color colInactiveTextBackgroundColor = Color.FromArgb(179, 210, 239);
        private Color colTextBlueForegroundColor = Color.FromArgb(16, 76, 172);
        private Color colTextBlackForegroundColor = Color.Black;
        private Color colButtonYellowBackgroundColor = Color.FromArgb(245, 224, 147);

        #endregion Field Members

        #region Methods

        /// <summary>
        /// Maps a colour key to its field by switch. Keys without a case, including every integer
        /// key and any value cast to StyleGuideType from outside the enum, return colDefaultColor.
        /// For example, GetPropertyColor(StyleGuideType.PopupMarginTop) returns colDefaultColor.
        /// </summary>
        public Color GetPropertyColor(StyleGuideType property)
        {
            switch (property)
            {
                case StyleGuideType.PopupMainBackgroundColor:
                    return colPopupMainBackgroundColor;

                case StyleGuideType.PopupSeparatorAreaBackgroundColor:
                    return colPopupSeparatorAreaBackgroundColor;

                case StyleGuideType.PopupButtonAreaBackgroundColor:
                    return colPopupButtonAreaBackgroundColor;

                case StyleGuideType.SubtitlePanelColor:
                    return colSubtitlePanelColor;

                case StyleGuideType.ListBoxBackgroundColor:
                    return colListBoxBackgroundColor;

                case StyleGuideType.PleaseWaitBorderColor:
                    return colPleaseWaitBorderColor;

                case StyleGuideType.FileLabelBackgroundColor:
                    return colFileLabelBackgroundColor;

                case StyleGuideType.ToolsLabelBackgroundColor:
                    return colToolsLabelBackgroundColor;

                case StyleGuideType.HelpLabelBackgroundColor:
                    return colHelpLabelBackgroundColor;

                case StyleGuideType.ActiveTextBackgroundColor:
                    return colActiveTextBackgroundColor;

                case StyleGuideType.InactiveTextBackgroundColor:
                    return colInactiveTextBackgroundColor;

                case StyleGuideType.TextBlueForegroundColor:
                    return colTextBlueForegroundColor;

                case StyleGuideType.TextBlackForegroundColor:
                    return colTextBlackForegroundColor;

                case StyleGuideType.ButtonYellowBackgroundColor:
                    return colButtonYellowBackgroundColor;

                default:
                    return colDefaultColor;
            }
        }

        /// <summary>
        /// Returns literal layout values with no fields behind them, so changing a value means
        /// editing its case. Any key without a case, including every colour key, returns 0, which a
        /// caller cannot tell apart from a real zero.
        /// </summary>
        public int GetPropertyInt(StyleGuideType property)
        {
            switch (property)
            {
                case StyleGuideType.PopupSeparatorAreaDY:
                    return 40;

                case StyleGuideType.PopupButtonAreaDY:
                    return 40;

                // Cancel and Help share DX 8 while Apply uses 16; all three buttons use DY 10.
                case StyleGuideType.PopupButtonCancelDX:
                    return 8;

                case StyleGuideType.PopupButtonCancelDY:
                    return 10;

                case StyleGuideType.PopupButtonApplyDX:
                    return 16;

                case StyleGuideType.PopupButtonApplyDY:
                    return 10;

                case StyleGuideType.PopupButtonHelpDX:
                    return 8;

                case StyleGuideType.PopupButtonHelpDY:
                    return 10;

                case StyleGuideType.PopupSeparatorAreaHeight:
                    return 1;

                case StyleGuideType.PopupButtonAreaHeight:
                    return 40;

                case StyleGuideType.PopupMarginTop:
                    return 8;

                case StyleGuideType.PopupMarginBottom:
                    return 8;

                case StyleGuideType.PopupMarginRight:
                    return 8;

                case StyleGuideType.PopupMarginLeft:
                    return 8;

                // The subtitle window passes these four margins to SubtitleControl before sizing
                // it. With a 296 by 80 client area and 5 on each side, the text box becomes 286 by
                // 70.
                case StyleGuideType.SubtitleMarginTop:
                    return 5;

                case StyleGuideType.SubtitleMarginBottom:
                    return 5;

                case StyleGuideType.SubtitleMarginRight:
                    return 5;

                case StyleGuideType.SubtitleMarginLeft:
                    return 5;

                case StyleGuideType.SubtitleMarginBetween:
                    return 5;

                case StyleGuideType.PopupMarginControl:
                    return 8;

                case StyleGuideType.PleaseWaitBorderWidth:
                    return 1;

                default:
                    return 0;
            }
        }

        #endregion Methods
    }
}
