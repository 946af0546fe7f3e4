/*
 * Reads product details for one catalog number from a product XML document and opens the resulting
 * web pages in a browser. The constructor loads the document once. Init finds the catalog element
 * whose number attribute matches and hands it to SetData, which copies each child's text into a
 * field. Any empty URL is replaced by the sURLCalnoRix resource. Init must succeed before the
 * getters or GoTo methods are used: until then every field is null, and each GoTo method throws
 * its "url is empty" error.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;

namespace FendaZa
{
    public class sxProductXML
    {
        #region Private and Internal Members

        /// <summary>
        /// Loaded once in the constructor and only read after that, so Init can be called again
        /// with another catalog number without reloading the file.
        /// </summary>
        private XmlDocument _oXmlDoc;

        /// <summary>
        /// Set by Init before the lookup, so it holds the requested number even when no matching
        /// node is found.
        /// </summary>
        private string _sCatalogNumber;
        private string _sDownloadURL;
        /// <summary>
        /// Unlike the URL fields, this has no fallback: it keeps the node's text as is, which may
        /// be an empty string.
        /// </summary>
        private string _sRecentVersion;
        private string _sProductURL;
        private string _sBuyNowURL;
        private string _sFeedBackURL;
        private string _sReleaseNotesURL;
        private string _sHelpURL;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        ///

        internal sxProductXML()
        {
            try
            {
                _oXmlDoc = new XmlDocument();
                _oXmlDoc = sxXMLHelper.LoadXMLDocumentIgnoreProxy(Properties.Resources.sProductsXMLPath);
            }
            catch (Exception ex)
            {
                // Callers get a plain Exception that carries only the load error's message, not
                // its original type.
                throw new Exception(ex.Message);
            }
        }

        #region Internal References

        internal string sCatalogNumber
        {
            get { return _sCatalogNumber; }
        }

        internal string sProductURL
        {
            get { return _sProductURL; }
        }

        internal string sDownloadURL
        {
            get { return _sDownloadURL; }
        }

        internal string sRecentVersion
        {
            get { return _sRecentVersion; }
        }

        internal string sBuyNowURL
        {
            get { return _sBuyNowURL; }
        }

        internal string sReleaseNotesURL
        {
            get { return _sReleaseNotesURL; }
        }

        internal string sFeedBackURL
        {
            get { return _sFeedBackURL; }
        }

        internal string sHelpURL
        {
            get { return _sHelpURL; }
        }

        /// <summary>
        /// Set data based on a XMLNode
        /// </summary>
        /// <param name="node"></param>
        /// 
        private void SetData(XmlNode node)
        {
            // SelectSingleNode returns null when a child element is missing, so reading InnerText
            // then throws and control goes to the catch below.
            try
            {
                _sProductURL = node.SelectSingleNode(Properties.Resources.sNodeProductURL).InnerText;
                // An element present but empty, such as an empty product URL element, gives ""
                // here, so the fallback resource URL is used.
                if (string.IsNullOrEmpty(_sProductURL))
                {
                    _sProductURL = Properties.Resources.sURLCalnoRix;
                }

                _sFeedBackURL = node.SelectSingleNode(Properties.Resources.sNodeFeedBackURL).InnerText;
                if (string.IsNullOrEmpty(_sFeedBackURL))
                {
                    _sFeedBackURL = Properties.Resources.sURLCalnoRix;
                }

                _sDownloadURL = node.SelectSingleNode(Properties.Resources.sNodeDownloadLastVersionURL).InnerText;
                if (string.IsNullOrEmpty(_sDownloadURL))
                {
                    _sDownloadURL = Properties.Resources.sURLCalnoRix;
                }

                _sBuyNowURL = node.SelectSingleNode(Properties.Resources.sNodeBuyNowURL).InnerText;
                if (string.IsNullOrEmpty(_sBuyNowURL))
                {
                    _sBuyNowURL = Properties.Resources.sURLCalnoRix;
                }

                // The one value taken without an empty check, so sRecentVersion can be empty after
                // a successful Init.
                _sRecentVersion = node.SelectSingleNode(Properties.Resources.sNodeRecentVersion).InnerText;

                _sReleaseNotesURL = node.SelectSingleNode(Properties.Resources.sNodeReleaseNotesURL).InnerText;
                if (string.IsNullOrEmpty(_sReleaseNotesURL))
                {
                    _sReleaseNotesURL = Properties.Resources.sURLCalnoRix;
                }

                _sHelpURL = node.SelectSingleNode(Properties.Resources.sNodeHelpURL).InnerText;
                if (string.IsNullOrEmpty(_sHelpURL))
                {
                    _sHelpURL = Properties.Resources.sURLCalnoRix;
                }
            }
            catch (Exception ex)
            {
                // Every URL field is reset to the fallback, including ones already read from the
                // node, so the GoTo methods still have a target after the exception.
                // _sRecentVersion is not reset and keeps whatever value it had before.
                SetDefaultURL();
                throw new Exception("Couldn't set the data for the specified node.", ex);
            }
        }

        /// <summary>
        /// Set default Calnorix Url,
        /// </summary>
        private void SetDefaultURL()
        {
            _sProductURL = Properties.Resources.sURLCalnoRix;
            _sFeedBackURL = Properties.Resources.sURLCalnoRix;
            _sDownloadURL = Properties.Resources.sURLCalnoRix;
            _sBuyNowURL = Properties.Resources.sURLCalnoRix;
            _sReleaseNotesURL = Properties.Resources.sURLCalnoRix;
            _sHelpURL = Properties.Resources.sURLCalnoRix;
        }
        
        /// <summary>
        /// Initialize data
        /// </summary>
        /// <param name="sCatalogNumber">the catalog number like MCRO11_0001</param>
        /// 
        internal void Init(string sCatalogNumber)
        {
            try
            {
                _sCatalogNumber = sCatalogNumber;
                // Get the nodes list
                XmlNodeList list = _oXmlDoc.SelectNodes(string.Format("{0}/{1}", Properties.Resources.sXmlRootElement, Properties.Resources.sNodeCatalog));
                // Get the node that containes the specific product number
                XmlNode oNode = null;
                foreach (XmlNode node in list)
                {
                    // The first element with a matching number wins, and later duplicates are
                    // ignored. An element without the number attribute makes Attributes return
                    // null, and the resulting exception ends the whole Init.
                    if (node.Attributes[Properties.Resources.sAttributeNumber].Value == sCatalogNumber)
                    {
                        oNode = node;
                        break;
                    }
                }
                // Checks if the XML node wasn't founded
                if (oNode == null)
                {
                    // When nothing matches, the URL fields keep their values from any earlier
                    // Init, while _sCatalogNumber already holds the new number.
                    throw new Exception("XML node is null.");
                }

                // Set data based on the found node
                SetData(oNode);
            }
            catch (Exception ex)
            {
                // Only ex.Message is kept. For a SetData failure that is just "Couldn't set the
                // data for the specified node.", without the message of the exception inside it.
                throw new Exception("Couldn't initialize the Xml file." + Environment.NewLine + ex.Message);
            }
        }        

        /// <summary>
        /// Go to FeedbackURL in the specified product XML
        /// </summary>
        internal void GoToFeedBackURL()
        {
            try
            {
                // Starts Internet Explorer with the URL as its command-line argument. Disposing
                // the Process object at the end of the using block frees only the handle, not the
                // browser that was launched.
                using (Process proc = new Process())
                {
                    proc.StartInfo.FileName = "iexplore";
                    proc.StartInfo.Arguments = _sFeedBackURL;
                    // The check runs after StartInfo is filled in but before Start, so nothing is
                    // launched when the URL is null or empty.
                    if (string.IsNullOrEmpty(_sFeedBackURL))
                        throw new Exception("FeedBack url is empty");
                    proc.Start();
                }
            }
            catch (Exception ex) { throw new Exception("Couldn't load FeedBack URL" + Environment.NewLine + ex.Message); }
        }
        
        /// <summary>
        /// Go to buy now URL in the specified product XML
        /// </summary>       
        internal void GoToBuyNowURL()
        {
            try
            {
                // Same launch steps as GoToFeedBackURL, using the buy-now URL, and the error is
                // rethrown with its own prefix.
                using (Process proc = new Process())
                {
                    proc.StartInfo.FileName = "iexplore";
                    proc.StartInfo.Arguments = _sBuyNowURL;
                    if (string.IsNullOrEmpty(_sBuyNowURL))
                        throw new Exception("Buy Now url is empty");
                    proc.Start();
                }
            }
            catch (Exception ex) { throw new Exception("Couldn't load Buy now URL" + Environment.NewLine + ex.Message); }
        }

        /// <summary>
        /// Opens the help URL the same way. No earlier Init means _sHelpURL is null, and the empty
        /// check throws.
        /// </summary>
        internal void GoToHelpURL()
        {
            try
            {
                using (Process proc = new Process())
                {
                    proc.StartInfo.FileName = "iexplore";
                    proc.StartInfo.Arguments = _sHelpURL;
                    if (string.IsNullOrEmpty(_sHelpURL))
                        throw new Exception("Help url is empty");
                    proc.Start();
                }
            }
            catch (Exception ex) { throw new Exception("Couldn't load Help URL" + Environment.NewLine + ex.Message); }
        }

        /// <summary>
        /// Go to download last version URL in the specified product XML
        /// </summary>
        internal void GoToDownloadLastVersionURL()
        {
            try
            {
                // Same launch steps, using the download URL, which falls back to the resource URL
                // when its element is empty.
                using (Process proc = new Process())
                {
                    proc.StartInfo.FileName = "iexplore";
                    proc.StartInfo.Arguments = _sDownloadURL;
                    if (string.IsNullOrEmpty(_sDownloadURL))
                        throw new Exception("Download url is empty");
                    proc.Start();
                }
            }
            catch (Exception ex) { throw new Exception("Couldn't load Download URL" + Environment.NewLine + ex.Message); }
        }

        /// <summary>
        /// Go to product URL in the specified product XML
        /// </summary>
        internal void GoToProductURL()
        {
            try
            {
                // Same launch steps, using the product URL.
                using (Process proc = new Process())
                {
                    proc.StartInfo.FileName = "iexplore";
                    proc.StartInfo.Arguments = _sProductURL;
                    if (string.IsNullOrEmpty(_sProductURL))
                        throw new Exception("Product url is empty");
                    proc.Start();
                }
            }
            catch (Exception ex) { throw new Exception("Couldn't load Product URL" + Environment.NewLine + ex.Message); }
        }

        /// <summary>
        /// Go to release notes URL in the specified product XML
        /// </summary>
        internal void GoToReleaseNotesURL()
        {
            try
            {
                using (Process proc = new Process())
                {
                    proc.StartInfo.FileName = "iexplore";
                    proc.StartInfo.Arguments = _sReleaseNotesURL;
                    if (string.IsNullOrEmpty(_sProductURL))
                        throw new Exception("ReleaseNotes URL is empty");
                    proc.Start();
                }
            }
            catch (Exception ex) { throw new Exception("Couldn't load ReleaseNotes URL" + Environment.NewLine + ex.Message); }
        }
        #endregion
    }
}
