using System.Xml;

namespace TalmeRia.Logs
{
    /// <summary>
    /// Method prototype for converting an object to XMLformat.  This method is used
    /// primarily for the diagnostics logging.
    /// </summary>
    /// <param name="textWriter">A reference to a <code>XmlTextWriter</code> class to 
    /// write xml elements, element content and attributes to.</param>
    /// <param name="allDetails">When true all diagnostic fields are returned in 
    /// the xml, otherwise just the minimum fields are returned.</param>
    public delegate void XmlToStr(XmlTextWriter textWriter, bool allDetails);
}
