// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set), written from its callers:
// the enums the designers and forms assign. Only the members the callers name.
namespace DevComponents.DotNetBar
{
    public enum eButtonColor { BlueOrb, BlueWithBackground, OrangeWithBackground }

    public enum eHotTrackingStyle { Image, Underline }

    public enum eGradientType { GlassAngle45 }

    public enum eStyleBorderType { None, Solid, Etched }

    public enum eCornerType { Square, Rounded }

    public enum eBorderType { None, SingleLine }

    public enum eStyleTextAlignment { Near, Center, Far }

    public enum eColorSchemePart { None, PanelText, PanelBackground, PanelBackground2, PanelBorder }

    public enum eDotNetBarStyle { Office2007 }

    public enum eOrientation { Horizontal, Vertical }

    public enum eHorizontalItemsAlignment { Left, Center, Right }

    public enum eButtonStyle { Default, ImageAndText }

    public enum eImagePosition { Left, Top }

    /// <summary>True/False force a wizard button on/off; Auto lets the wizard decide from the page order.</summary>
    public enum eWizardButtonState { Auto, True, False }
}

namespace DevComponents.DotNetBar.Rendering
{
    public enum eOffice2007ColorScheme { Blue, Black, Silver }
}
