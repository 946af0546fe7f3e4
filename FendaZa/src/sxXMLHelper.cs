using System;
using System.IO;
using System.Net;
using System.Xml;

namespace FendaZa
{
    /// <summary>
    /// Loads XML documents such as the product catalogue.
    /// </summary>
    internal static class sxXMLHelper
    {
        /// <summary>
        /// Loads an XML document from a URL (http, file) without going through a proxy. A relative path is
        /// taken from the program's folder.
        /// </summary>
        /// <param name="sPath">URL or path of the document</param>
        internal static XmlDocument LoadXMLDocumentIgnoreProxy(string sPath)
        {
            try
            {
                Uri oUri;
                if (!Uri.TryCreate(sPath, UriKind.Absolute, out oUri))
                    oUri = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sPath));

                WebRequest oRequest = WebRequest.Create(oUri);
                oRequest.Proxy = null;

                XmlDocument oXmlDoc = new XmlDocument();
                using (WebResponse oResponse = oRequest.GetResponse())
                using (Stream oStream = oResponse.GetResponseStream())
                {
                    oXmlDoc.Load(oStream);
                }
                return oXmlDoc;
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while loading the XML document " + sPath + "." + Environment.NewLine + ex.Message);
            }
        }
    }
}
