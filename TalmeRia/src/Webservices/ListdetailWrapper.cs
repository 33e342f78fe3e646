/*
 * Subclasses the list-detail service client so any HttpWebRequest it creates has KeepAlive off and
 * does not reuse connections.
 */
using System;
using System.Net;

namespace TalmeRia.Webservices {
	public class ListdetailWrapper : ListdetailEFService {
		protected override WebRequest GetWebRequest(Uri uri) {
			WebRequest request = base.GetWebRequest(uri);
			if (request is HttpWebRequest)
			{ ((HttpWebRequest)request).KeepAlive = false; }
			return request;
		}
	}
}
