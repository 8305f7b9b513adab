/*
 * Checks that StyleGuide returns set values for keys read as their own type. A key read as the
 * other type gets the default value.
 */
using System.Drawing;
using Xunit;

using VisualPlayer.Class;

namespace VisualPlayer.Tests
{
    public class StyleGuideTests
    {
        [Fact]
        public void ListedKeysGiveTheirValuesAndOthersTheDefaults()
        {
            StyleGuide style = new StyleGuide();

            // These keys are read as their own type: two colours and three integers, each with its
            // set value.
            Assert.Equal(Color.FromArgb(157, 157, 161), style.GetPropertyColor(StyleGuideType.PopupSeparatorAreaBackgroundColor));
            Assert.Equal(Color.FromArgb(121, 121, 121), style.GetPropertyColor(StyleGuideType.PleaseWaitBorderColor));
            Assert.Equal(40, style.GetPropertyInt(StyleGuideType.PopupButtonAreaHeight));
            Assert.Equal(1, style.GetPropertyInt(StyleGuideType.PopupSeparatorAreaHeight));
            Assert.Equal(5, style.GetPropertyInt(StyleGuideType.SubtitleMarginLeft));

            // A margin key read as a colour gives the default (229, 240, 250). A colour key read
            // as an integer gives 0.
            Assert.Equal(Color.FromArgb(229, 240, 250), style.GetPropertyColor(StyleGuideType.SubtitleMarginTop));
            Assert.Equal(0, style.GetPropertyInt(StyleGuideType.SubtitlePanelColor));
        }
    }
}
