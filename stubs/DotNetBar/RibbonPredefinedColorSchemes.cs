// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set), written from its callers:
// the global colour-scheme switch. The stand-in controls draw with system colours, so the chosen
// scheme changes nothing.
using DevComponents.DotNetBar.Rendering;

namespace DevComponents.DotNetBar
{
    public static class RibbonPredefinedColorSchemes
    {
        public static void ChangeOffice2007ColorTable(eOffice2007ColorScheme eScheme)
        {
        }
    }
}
