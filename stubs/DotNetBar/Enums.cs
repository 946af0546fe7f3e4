// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set), written from its callers:
// the enums the designers and forms assign. Only the members the callers name.
namespace DevComponents.DotNetBar
{
    public enum eButtonColor { BlueOrb, BlueWithBackground, OrangeWithBackground }

    public enum eHotTrackingStyle { Image, Underline }

    public enum eGradientType { GlassAngle45 }

    public enum eStyleBorderType { Solid, Etched }

    public enum eCornerType { Square, Rounded }

    public enum eBorderType { SingleLine }

    public enum eStyleTextAlignment { Center }

    public enum eColorSchemePart { PanelText, PanelBackground, PanelBackground2, PanelBorder }

    public enum eDotNetBarStyle { Office2007 }

    public enum eOrientation { Horizontal, Vertical }

    public enum eHorizontalItemsAlignment { Left, Right }

    public enum eButtonStyle { ImageAndText }

    public enum eImagePosition { Left, Top }

    /// <summary>False forces a wizard button off; Auto lets the wizard decide from the page order.</summary>
    public enum eWizardButtonState { Auto, False }
}

namespace DevComponents.DotNetBar.Rendering
{
    public enum eOffice2007ColorScheme { Black, Silver }
}
