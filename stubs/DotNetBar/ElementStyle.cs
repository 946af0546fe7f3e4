// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set), written from its callers:
// the style objects the designers fill in. Plain properties; the stand-in controls draw in the
// ordinary WinForms way.
using System.Drawing;

namespace DevComponents.DotNetBar
{
    public class ElementStyle
    {
        public Color BackColor { get; set; } = Color.Empty;
        public int BackColorGradientAngle { get; set; }
        public eGradientType BackColorGradientType { get; set; }
        public Image BackgroundImage { get; set; }
        public eStyleBorderType BorderTop { get; set; }
        public eStyleBorderType BorderBottom { get; set; }
        public eStyleBorderType BorderLeft { get; set; }
        public eStyleBorderType BorderRight { get; set; }
        public int BorderTopWidth { get; set; }
        public int BorderBottomWidth { get; set; }
        public int BorderLeftWidth { get; set; }
        public int BorderRightWidth { get; set; }
        public Color BorderColor { get; set; } = Color.Empty;
        public Color BorderColor2 { get; set; } = Color.Empty;
        public Color BorderTopColor { get; set; } = Color.Empty;
        public string Class { get; set; } = string.Empty;
        public eCornerType CornerType { get; set; }
        public bool WordWrap { get; set; }
        public eStyleTextAlignment TextAlignment { get; set; }
        public eColorSchemePart TextColorSchemePart { get; set; }
        public int PaddingTop { get; set; }
        public int PaddingBottom { get; set; }
        public int PaddingLeft { get; set; }
        public int PaddingRight { get; set; }
    }
}
