// Stand-in for the maker's sxBindableObject (base class of DSM.Core.sxDSMComputer), written from its callers:
// a data-binding base that tells bound controls when a property changed.
using System;
using System.ComponentModel;

namespace CalnoRix.Collections
{
    public class sxBindableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string sPropertyName)
        {
            PropertyChangedEventHandler eveHandler = PropertyChanged;
            if (eveHandler != null)
            {
                eveHandler(this, new PropertyChangedEventArgs(sPropertyName));
            }
        }
    }
}
