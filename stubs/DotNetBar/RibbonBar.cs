// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set), written from its callers:
// a ribbon bar: a row of item buttons aligned by HorizontalItemAlignment.
namespace DevComponents.DotNetBar
{
    public class RibbonBar : ItemContainerControl
    {
        private eHorizontalItemsAlignment _eHorizontalItemAlignment = eHorizontalItemsAlignment.Left;

        public eHorizontalItemsAlignment HorizontalItemAlignment
        {
            get { return _eHorizontalItemAlignment; }
            set { _eHorizontalItemAlignment = value; PerformLayout(); }
        }

        public bool AutoOverflowEnabled { get; set; }

        public eDotNetBarStyle Style { get; set; }

        public bool TitleVisible { get; set; }

        protected override bool bVertical
        {
            get { return false; }
        }

        protected override eHorizontalItemsAlignment eAlignment
        {
            get { return _eHorizontalItemAlignment; }
        }
    }
}
