// Stands in for the security tokens of WSE 3.0 (Microsoft.Web.Services3.Security.Tokens).
using System.Xml;

namespace Microsoft.Web.Services3.Security.Tokens
{
    public abstract class SecurityToken
    {
        public abstract XmlElement GetXml(XmlDocument document);
    }

    /// <summary>
    /// This stub's PasswordOption has only SendPlainText, while WSE 3.0 also offers SendHashed and
    /// SendNone, so the option passed at 135 is never read.
    /// </summary>
    public enum PasswordOption
    {
        SendPlainText
    }

    public class UsernameToken : SecurityToken
    {
        private const string PasswordText = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordText";

        private string username;
        private string password;

        public UsernameToken(string username, string password, PasswordOption passwordOption)
        {
            this.username = username;
            this.password = password;
        }

        /// <summary>
        /// &lt;wsse:UsernameToken&gt; with the username and the plain-text password.
        /// </summary>
        public override XmlElement GetXml(XmlDocument document)
        {
            string ns = WebServicesClientProtocol.SecurityNamespace;
            XmlElement token = document.CreateElement("wsse", "UsernameToken", ns);
            XmlElement usernameElement = document.CreateElement("wsse", "Username", ns);
            usernameElement.InnerText = username;
            token.AppendChild(usernameElement);
            XmlElement passwordElement = document.CreateElement("wsse", "Password", ns);
            passwordElement.SetAttribute("Type", PasswordText);
            passwordElement.InnerText = password;
            token.AppendChild(passwordElement);
            return token;
        }
    }
}
