// Stand-in for the maker's sxBindableObject (base class of DSM.Core.sxDSMComputer), written from its callers:
// a data-binding base; bound lists (BindingList) see it as INotifyPropertyChanged. The callers raise no change.
using System.ComponentModel;

namespace CalnoRix.Collections
{
    public class sxBindableObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Nothing raises it, so no handler is kept.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { }
            remove { }
        }
    }
}
