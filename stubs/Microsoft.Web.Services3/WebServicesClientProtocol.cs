// Stands in for Microsoft Web Services Enhancements (WSE) 3.0, Microsoft.Web.Services3.dll:
// a SOAP client protocol that sends its username token in a WS-Security header.
using System.Web.Services.Protocols;
using System.Xml;
using Microsoft.Web.Services3.Design;
using Microsoft.Web.Services3.Security.Tokens;

namespace Microsoft.Web.Services3
{
    public class WebServicesClientProtocol : SoapHttpClientProtocol
    {
        public const string SecurityNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";

        private SecurityToken clientToken;
        private Policy policy;

        public void SetClientCredential<TSecurityToken>(TSecurityToken clientToken) where TSecurityToken : SecurityToken
        {
            this.clientToken = clientToken;
        }

        public void SetPolicy(Policy policy)
        {
            this.policy = policy;
        }

        /// <summary>
        /// Adds &lt;wsse:Security&gt; with the client token to the message headers when the policy
        /// asks for a username token, before the envelope is written.
        /// </summary>
        protected override XmlWriter GetWriterForMessage(SoapClientMessage message, int bufferSize)
        {
            if (policy != null && clientToken is UsernameToken)
            {
                foreach (PolicyAssertion assertion in policy.Assertions)
                {
                    if (assertion is UsernameOverTransportAssertion)
                    {
                        XmlDocument document = new XmlDocument();
                        XmlElement security = document.CreateElement("wsse", "Security", SecurityNamespace);
                        security.AppendChild(clientToken.GetXml(document));
                        SoapUnknownHeader header = new SoapUnknownHeader();
                        header.Element = security;
                        message.Headers.Add(header);
                        break;
                    }
                }
            }
            return base.GetWriterForMessage(message, bufferSize);
        }
    }
}
