/*
 * Constructing a CertificatePolicy adds a process-wide ServicePointManager callback. Under it a
 * server certificate passes only when validation reports no SSL policy errors; each new instance
 * adds another callback.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace TalmeRia.Security
{
	public class CertificatePolicy
	{
		/// <summary>
		/// Instantiates a new instance of the CertificatePolicy class.
		/// </summary>
		public CertificatePolicy()
		{
			ServicePointManager.ServerCertificateValidationCallback += new RemoteCertificateValidationCallback(ValidateCertificate);
		}


		private bool ValidateCertificate(Object sender,
								 X509Certificate certificate,
								 X509Chain chain,
								 SslPolicyErrors sslPolicyErrors)
		{
			return sslPolicyErrors == SslPolicyErrors.None;
		}

	}
}
