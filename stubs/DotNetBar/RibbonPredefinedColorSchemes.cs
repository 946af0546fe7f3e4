// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set), written from its callers:
// the global colour-scheme switch. The stand-in controls draw with system colours, so the chosen
// scheme is only kept.
using DevComponents.DotNetBar.Rendering;

namespace DevComponents.DotNetBar
{
    public static class RibbonPredefinedColorSchemes
    {
        private static eOffice2007ColorScheme _eCurrentScheme = eOffice2007ColorScheme.Blue;

        public static eOffice2007ColorScheme eCurrentScheme
        {
            get { return _eCurrentScheme; }
        }

        public static void ChangeOffice2007ColorTable(eOffice2007ColorScheme eScheme)
        {
            _eCurrentScheme = eScheme;
        }
    }
}
