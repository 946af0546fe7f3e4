/*
 * Event argument types for domain selection: the first pairs a domain with its checked state and
 * keeps the domain name taken when it is built, while the second carries only a domain, with no
 * setter.
 */
using System;
using DSM.Core;

namespace DSM.Wizard.DLL
{
    public class sxSetDomainSelectionEventArgs : EventArgs
    {
        /// <summary>
        /// Setting this replaces the domain but leaves sDomain at the name captured by the
        /// constructor.
        /// </summary>
        public sxDSMDomain oDomain
        {
            get { return _oDomain; }
            set { _oDomain = value; }
        }
        public string sDomain
        {
            get { return _sDomain; }
        }
        public bool bIsSelected
        {
            get { return _bIsSelected; }
        }
        public sxSetDomainSelectionEventArgs(sxDSMDomain oDomain, bool bChecked)
        {
            _oDomain = oDomain;
            _bIsSelected = bChecked;
            // The name is read once here, so a null domain makes construction throw.
            _sDomain = _oDomain.sDomainName;

        }
        #region private fields

        private sxDSMDomain _oDomain;
        private string _sDomain;
        private bool _bIsSelected;
        #endregion
    }

    /// <summary>
    /// Carries the domain added to or removed from the selected list; its bIsSelected is the new state.
    /// </summary>
    public class sxDeleteDomainEventArgs : EventArgs
    {
        public sxDSMDomain oDomain
        {
            get { return _oDomain; }
        }
        public sxDeleteDomainEventArgs(sxDSMDomain oDomain)
        {
            _oDomain = oDomain;
        }
        #region private fields

        private sxDSMDomain _oDomain;
        #endregion
    }
}
