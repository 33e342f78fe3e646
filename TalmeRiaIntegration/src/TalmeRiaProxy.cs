namespace TalmeRia.Integration
{
	#region Using Statements

	using System;
	using System.Collections;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;
	using System.Net;
	using TalmeRia.Resource;



	#endregion Using Statements

	/// \brief Access client for the TalmeRia
	/// direct mail extranet
	///
	/// This class allows developers to easily
	/// automate the TalmeRia web application within their businesses
	/// or systems.
	public class TalmeRiaProxy
	{
		#region Fields

		private string _host;
		private string _userAgent;
		/// <summary>
		/// Maps each userId to its UserSession, holding the cookies and the current store and
		/// customer.
		/// </summary>
		private Hashtable _users;
		private bool _debug;
		

		/// Default Filter which filters nothing
		private static StreamFilterHandler _defaultFilter;

		#endregion Fields

		#region ClassConstructor

		/// Creates a new instance of the TalmeRiaProxy class
		public TalmeRiaProxy()
		{
			Init();
		} //TalmeRiaProxy

		/// <summary>
		/// In debug mode, unrecognised server pages open in a modal window instead of being thrown.
		/// </summary>
		public TalmeRiaProxy(bool debugMode)
		{
			_debug = debugMode;
			Init();
		}

		#endregion ClassConstructor

		#region PublicClassMethods

		/// This property gets or sets the hostname for the TalmeRia extranet.
		public string Host
		{
			get
			{
				return _host;
			} //get
			set
			{
				_host = value;
			} //set
		} //Host


		/// Sets the credentials for the user that will be performing actions
		/// with this proxy class
		///
		/// \deprecated Method has been renamed to SetLogOn, use that method instead.  This method
		/// will be removed in a future release.
		[Obsolete("Name changed to preferred terms.  Use \"SetLogOn\" instead.")]
		public void SetLogin(string userId, string password, long customerPK, long storePK, long companyPK)
		{
			SetLogOn(userId, password, customerPK, storePK, companyPK);
		} //SetLogin


		/// Sets the credentials for the user that will be performing actions
		/// with this proxy class
		public void SetLogOn(string userId, string password, long customerPK, long storePK, long companyPK)
		{
			this.LogOn(userId, password, customerPK, storePK, companyPK);
		}


		/// This method attaches a file to a specific list row
		///
		/// This method returns the server's response after attaching the file.
		/// <param name="uploadfile">The path to the local file to attach to the record.</param>
		/// <param name="userId">The username to login as</param>
		/// <param name="password">The password of the user logging in</param>
		/// <param name="relatedRecordPK">The Primary Key ID of the record that the file needs to be attached to</param>
		/// <param name="relatedTable">The table that the Related Record PK is located in </param>
		/// <param name="tablename">The table location of the document.  Only used for Company Assets</param>
		/// <param name="docType">document type, val doc.documentType.pk required at http://host/ds/App/DocumentMaster?task=CreateDocumentMaster.</param> 
		/// <param name="callbackPath">if you need a callback path, enter null to skip</param>
		/// File attachments are limited in size by the web site.  Files over 100 megabytes in size are not accepted.
		/// 
		/// \returns The response page returned by the server
		public string AttachFile(string uploadfile, String userId, String password,string relatedRecordPK, string relatedTable,
			string tablename, AttachDocumentType docType, string callbackPath)
		{
			return AttachFile(uploadfile, userId, password, relatedRecordPK, relatedTable, tablename, docType, callbackPath, null);
		}

		

		public string AttachFile(string uploadfile, String userId, String password,string relatedRecordPK, string relatedTable,
			string tablename, AttachDocumentType docType, string callbackPath, string notes)
		{
			// AttachDocumentType.None has no server type ID and is rejected before any request is
			// made.
			if (docType == AttachDocumentType.None)
			{ throw new ArgumentException("docType"); }
			UserSession user = null;
			// Passing -1 for all three keys reuses the session's current customer, store and
			// company.
			user = LogOn(userId, password, -1, -1, -1); // dont change customer or store

			if (callbackPath != null)
			{
				callbackPath = "&callBackURL=" + UrlEncode(callbackPath) + "&key=" + relatedRecordPK;
			}
			else
			{
				callbackPath = "";
			}

			// The init page must be requested first. It fixes the related table and record on the
			// server session, and the upload below relies on that.
			string path = "https://" + _host + "/ds/App/Document?task=CreateCombinedDocument&method=init&relatedTableName="
				+ relatedTable + "&relatedRecordID=" + relatedRecordPK + callbackPath;
			String resp = BasicWebRequest(user, path);
			CheckForErrors(resp);
			Uri serverUri = new Uri("https://" + _host + "/ds/App/Document?task=CreateResultsCombinedDocument");
			// The boundary is "----------" followed by the current tick count in hex, so each
			// request gets a different one.
			string boundary = "----------" + DateTime.Now.Ticks.ToString("x", System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
			HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(serverUri);
			// A value of -1 disables both timeouts, so a large upload or slow server reply waits
			// indefinitely.
			webRequest.Timeout = -1; //infinite;
			webRequest.ReadWriteTimeout = -1; // infinite;
			webRequest.CookieContainer = user.Cookies;
			webRequest.ContentType = "multipart/form-data; boundary=" + boundary;
			webRequest.Method = "POST";
			webRequest.UserAgent = _userAgent;
			webRequest.KeepAlive = true;

			String formDataName = "document";

			StringBuilder string_Builder = new StringBuilder();
			string_Builder.Append("--");
			string_Builder.Append(boundary);
			string_Builder.Append("\r\n");
			string_Builder.Append("Content-Disposition: form-data; name=\"");
			string_Builder.Append(formDataName);
			string_Builder.Append("\"; filename=\"");
			string_Builder.Append(Path.GetFileName(uploadfile));
			string_Builder.Append("\"");
			// The comparison is case sensitive: only ".zip" gets an explicit Content-Type line.
			// Any other extension, ".ZIP" included, is sent without one.
			if (Path.GetExtension(uploadfile) == ".zip")
			{
				string_Builder.Append("\r\n");
				string_Builder.Append("Content-Type: ");
				string_Builder.Append("application/zip");
			}
			string_Builder.Append("\r\n");
			string_Builder.Append("\r\n");
			string message = string_Builder.ToString();

			// The part header is UTF-8 because the file name may hold non-ASCII characters. The
			// boundary line itself is plain ASCII.
			byte[] separatorBytes = System.Text.Encoding.UTF8.GetBytes(message);
			// This is the boundary plus 6 bytes of CRLFs and dashes. For example, a 25-character
			// boundary gives 31 bytes.
			byte[] endFormDataBytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
			FileStream fileStream = new FileStream(uploadfile, FileMode.Open, FileAccess.Read);
			try
			{
				// ContentLength must equal exactly the bytes written below: header part, file,
				// closing boundary. For example, a 150-byte header, a 1000-byte file and a 31-byte
				// closing line give 1181.
				long contentLength = separatorBytes.Length + fileStream.Length + endFormDataBytes.Length;
				webRequest.ContentLength = contentLength;
				using (Stream stream = webRequest.GetRequestStream())
				{
					stream.Write(separatorBytes, 0, separatorBytes.Length);
					// The buffer is no larger than the file. A zero-length file gives a
					// zero-length buffer, so Read returns 0 at once and only the header and
					// closing boundary are sent.
					Byte[] buffer = new Byte[checked((uint)Math.Min(4096, (int)fileStream.Length))];
					int bytesRead = 0;
					int totalBytesWritten = 0;
					while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
					{
						stream.Write(buffer, 0, bytesRead);
						totalBytesWritten += bytesRead;
					}
					// A short read would leave the body shorter than the declared ContentLength.
					// The request is abandoned with the file name, size and bytes written
					// attached, before the closing boundary is written.
					if (totalBytesWritten != fileStream.Length)
					{
						TalmeRiaException talmeRiaException = new TalmeRiaException(Resources.FileUploadError);
						if (uploadfile != null)
						{
							talmeRiaException.Data.Add("TalmeRia.TalmeRiaProxy.AttachFile.FileName", uploadfile);
						}
						talmeRiaException.Data.Add("TalmeRia.TalmeRiaProxy.AttachFile.FileSize", fileStream.Length);
						talmeRiaException.Data.Add("TalmeRia.TalmeRiaProxy.AttachFile.BytesWritten", totalBytesWritten);

						throw talmeRiaException;
					}
					stream.Write(endFormDataBytes, 0, endFormDataBytes.Length);
					stream.Flush();
				}
			}
			finally
			{
				if (fileStream != null)
				{
					fileStream.Dispose();
				}
			}

			// return result from webResponse
			using (WebResponse webResponse = webRequest.GetResponse())
			{
				using (StreamReader stream = new StreamReader(webResponse.GetResponseStream()))
				{
					resp = stream.ReadToEnd();
					// A successful upload lands on the Create Document Master page. Anything else
					// is checked for a known error, and otherwise raises UnknownResultException
					// with the whole page.
					if (!resp.Contains("<title>Create Document Master</title>"))
					{
						CheckForErrors(resp);
						throw new UnknownResultException(resp);
					}
					// Submitting this URL creates the document master record for the uploaded
					// file. fileType is the extension without its dot, so "report.pdf" sends
					// "pdf". documentTypeID is the enum's numeric value, so enum values must match
					// server type IDs.
					path = "https://" + _host + "/ds/App/DocumentMaster?task=CreateResultsCombinedDocumentMaster&relatedRecordID="
				+ relatedRecordPK
				+ "&relatedTableName="
				+ relatedTable
				+ "&fileType=" + Path.GetExtension(uploadfile).Replace(".", "")
				+ "&tableName=" + tablename
				+ "&documentDate="
				+ DateTime.Now.ToString("M/d/yy", System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat)
				+ "&documentTypeID=" + (Int64)docType
				+ "&fileName=" + UrlEncode(Path.GetFileName(uploadfile))
				+ "&loadOnFindResults=False&loadOnView=False&customSort=10";
					// Notes are sent as the POST body, using the local encoder. Without notes the
					// same URL is requested with an empty body.
					if (notes != null && notes != String.Empty)
					{
						notes = UrlEncode(notes);
						
						byte[] postdata = System.Text.Encoding.UTF8.GetBytes(notes);

						resp = BasicPost(user, path, postdata, "application/x-www-form-urlencoded");
					}
					else
					{
						resp = BasicWebRequest(user, path);
					}

					

					return resp;
				}

			}

		} //AttachFile

		/// This method attaches a file to a specific list row
		///
		/// This method returns the document pk after attaching the file.
		/// <param name="uploadfile">The path to the local file to attach to the record.</param>
		/// <param name="userId">The username to login as</param>
		/// <param name="password">The password of the user logging in</param>
		/// <param name="relatedRecordPK">The Primary Key ID of the record that the file needs to be attached to</param>
		/// <param name="relatedTable">The table that the Related Record PK is located in </param>
		/// <param name="tablename">The table location of the document.  Only used for Company Assets</param>
		/// <param name="docType">document type, val doc.documentType.pk required at http://host/ds/App/DocumentMaster?task=CreateDocumentMaster.</param> 
		/// File attachments are limited in size by the web site.  Files over 100 megabytes in size are not accepted.
		/// 
		/// \returns A system id representing the attachment that was stored
		public long AttachFile(string uploadfile, String userId, String password,string relatedRecordPK, string relatedTable,
			string tablename, AttachDocumentType docType)
		{
			string resp = AttachFile(uploadfile, userId, password, relatedRecordPK, relatedTable, tablename, docType, null);
			// Success is only assumed when the final page is View Document Master. Any other page
			// is passed to CheckForErrors first.
			if (!resp.Contains("<title>View Document Master</title>"))
			{
				CheckForErrors(resp);
				throw new UnknownResultException(resp);
			}
			// The document PK is read from the first "documentID=" link up to its closing quote. A
			// missing link gives "", TryParse fails and the page is reported as an error.
			String documentPk = GetElementContents(resp, "documentID=", "\">");
			long val;
			if (long.TryParse(documentPk, out val))
			{
				return val;
			}
			else
			{
				CheckForErrors(resp);
				throw new UnknownResultException(resp);
			}
		} //AttachFile


		/// <summary>
		/// This method creates a Document Master record for supporting documents managed through the Integration API.
		/// The date is used internally to managed document versions and is only supplied upon creation.
		/// </summary>
		/// <param name="uploadfile">The filename of the file that you're attaching.</param>
		/// <param name="userId">Your TalmeRia login.</param>
		/// <param name="password">Your TalmeRia password.</param>
		/// <param name="relatedRecordPK">Related Record PK.</param>
		/// <param name="relatedTable">The related table of the document master.</param>
		/// <param name="tablename">Custom file location</param>
		/// <param name="fileType">Extension of file.  For example: pdf, docx, zip etc.</param>
		/// <param name="documentId">Document ID record pair with documentType under the Document Store</param>
		/// <param name="docType">The document Type ID.</param>
		/// <param name="notes">Optional notes posted with the document master, or null for none.</param>
		public void CreateDocumentMaster(string uploadfile, string userId, string password,
			string relatedRecordPK, string relatedTable, string tablename, string fileType, long documentId, AttachDocumentType docType, string notes)
		{
			if (docType == AttachDocumentType.None)
			{
				throw new ArgumentException("docType");
			}

			UserSession user = null;
			user = LogOn(userId, password, -1, -1, -1); // dont change customer or store

			// documentDate uses M/d/yy in the invariant culture: no leading zeros and a two-digit
			// year.
			string path = "https://" + _host + "/ds/App/DocumentMaster?task=CreateResultsDocumentMaster&method=init&documentID=" +
				documentId + "&relatedTableName=" + relatedTable + "&relatedRecordID=" + relatedRecordPK + "&documentDate=" +
				DateTime.Now.ToString("M/d/yy", System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat) +
				"&fileName=" + UrlEncode(Path.GetFileName(uploadfile)) + "&fileType=" + fileType +
				"&loadOnFindResults=False&loadOnView=False&documentTypeID=" + (Int64)docType;
			String resp = "";

			if (notes != null && !notes.Equals(String.Empty))
			{
				notes = UrlEncode(notes);

				byte[] postdata = System.Text.Encoding.UTF8.GetBytes(notes);

				resp = BasicPost(user, path, postdata, "application/x-www-form-urlencoded");
			}
			else
			{
				resp = BasicWebRequest(user, path);
			}

			// Any page other than View Document Master after creation is an error.
			if (resp.IndexOf("<title>View Document Master</title>") <= -1)
			{
				CheckForErrors(resp);
				throw new UnknownResultException(resp);
			}
		}

		/// <summary>
		/// This method creates a Document Master record for supporting documents managed through the Integration API.
		/// The date is used internally to managed document versions and is only supplied upon creation.
		/// </summary>
		/// <param name="uploadfile">The filename of the file that you're attaching.</param>
		/// <param name="userId">Your TalmeRia login.</param>
		/// <param name="password">Your TalmeRia password.</param>
		/// <param name="relatedRecordPK">Related Record PK.</param>
		/// <param name="relatedTable">The related table of the document master.</param>
		/// <param name="tablename">Custom file location</param>
		/// <param name="fileType">Extension of file.  For example: pdf, docx, zip etc.</param>
		/// <param name="documentId">Document ID record pair with documentType under the Document Store</param>
		/// <param name="docType">The document Type ID.</param>
		public void CreateDocumentMaster(string uploadfile, string userId, string password,
			string relatedRecordPK, string relatedTable, string tablename, string fileType, long documentId, AttachDocumentType docType)
		{
			this.CreateDocumentMaster(uploadfile, userId, password, relatedRecordPK, relatedTable, tablename, fileType, documentId, docType, null);
		}



		/// This method starts the postal processing job for a list.
		/// <param name="userId">The username to login as</param>
		/// <param name="password">The password of the user logging in</param>
		/// <param name="customerPK">The customer to assign to the login session</param>
		/// <param name="storePK">The store to assign to the login session</param>
		/// <param name="companyPK">The company to assign to the login session</param>
		/// <param name="listPK">The primary key of the list to perform the job to</param>
		public void Epoch(string userId, string password,
			long customerPK, long storePK, long companyPK, long listPK)
		{
			UserSession user = null;
			user = LogOn(userId, password, customerPK, storePK, companyPK);

			String path = "https://" + _host + "/ds/App/PostalJob?task=StartEpoch&listPK=" + listPK;
			String resp = BasicWebRequest(user, path);
			if (!resp.Contains("<title>View List</title>"))
			{
				//this means that the job failed on the page load
				CheckForErrors(resp);
				throw new UnknownResultException(resp);
			}
			return;
		} //Epoch

		/// <summary>
		/// This method uploads a file and merges it into an existing list.
		/// </summary>
		/// <param name="uploadfile">Path to file that will be uploaded and merged</param>
		/// <param name="userId">User Id for the extranet</param>
		/// <param name="password">Password for the extranet</param>
		/// <param name="customerPK">Primary key for the customer.  Use 1 for Default Customer</param>
		/// <param name="storePK">Primary key for the store. Use 1 for Default Store</param>
		/// <param name="companyPK">Primary key for the Company.  Use 1 for Default Company</param>
		/// <param name="listPK">Listpk of an already created list</param>
		/// <param name="removeAddresesInDSButNotInFile">True/False radio button only for custom spec</param>
		public void MergeCurrent(String uploadfile, String userId, String password,
			long customerPK, long storePK, long companyPK, long listPK, bool removeAddresesInDSButNotInFile)
		{
			// A missing file fails here before sign-in, so no server state is touched.
			if (!File.Exists(uploadfile))
			{
				throw new FileNotFoundException(Resources.FileNotFoundMessage);
			}
			UserSession user = null;
			user = LogOn(userId, password, customerPK, storePK, companyPK);

			// page containing the form is retrieved, just to create the proper server
			// environment for this user session in case parameters are required
			String path = "https://" + _host + "/ds/App/PostalJob?task=ImportMergeUpload&listPK=" + listPK;
			String resp = BasicWebRequest(user, path);
			// The form page must load first. It ties the upload that follows to listPK on the
			// server session.
			if (!resp.Contains("<title>Upload File</title>"))
			{
				CheckForErrors(resp);
				throw new UnknownResultException(resp);
			}
			Uri serverUri = new Uri("https://" + _host + "/ds/App/PostalJob?task=ImportMergeUploadResults");
			string boundary = "----------" + DateTime.Now.Ticks.ToString("x", System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
			HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(serverUri);
			webRequest.Timeout = -1; //infinite;
			webRequest.ReadWriteTimeout = -1; // infinite;
			webRequest.CookieContainer = user.Cookies;
			webRequest.ContentType = "multipart/form-data; boundary=" + boundary;
			webRequest.Method = "POST";
			webRequest.UserAgent = _userAgent;
			webRequest.KeepAlive = true;

			String formDataName = "file";
			// The part is always labelled as a zip archive, whatever the file's real type.
			String contentType = "application/x-zip-compressed";
			StringBuilder string_Builder = new StringBuilder();
			string_Builder.Append("--");
			string_Builder.Append(boundary);
			string_Builder.Append("\r\n");
			string_Builder.Append("Content-Disposition: form-data; name=\"");
			string_Builder.Append(formDataName);
			string_Builder.Append("\"; filename=\"");
			string_Builder.Append(Path.GetFileName(uploadfile));
			string_Builder.Append("\"");
			string_Builder.Append("\r\n");
			string_Builder.Append("Content-Type: ");
			string_Builder.Append(contentType);
			string_Builder.Append("\r\n");
			string_Builder.Append("\r\n");
			string message = string_Builder.ToString();

			byte[] separatorBytes = System.Text.Encoding.UTF8.GetBytes(message);
			byte[] endFormDataBytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
			using (FileStream fileStream = new FileStream(uploadfile, FileMode.Open, FileAccess.Read))
			{
				long contentLength = separatorBytes.Length + fileStream.Length + endFormDataBytes.Length;
				webRequest.ContentLength = contentLength;
				using (Stream stream = webRequest.GetRequestStream())
				{
					stream.Write(separatorBytes, 0, separatorBytes.Length);
					Byte[] buffer = new Byte[checked((uint)Math.Min(4096, (int)fileStream.Length))];
					int bytesRead = 0;
					int totalBytesWritten = 0;
					while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
					{
						stream.Write(buffer, 0, bytesRead);
						totalBytesWritten += bytesRead;
					}
					if (totalBytesWritten != fileStream.Length)
					{
						TalmeRiaException talmeRiaException = new TalmeRiaException(Resources.FileUploadError);
						if (uploadfile != null)
						{
							talmeRiaException.Data.Add("TalmeRia.TalmeRiaProxy.MergeCurrent.FileName", uploadfile);
						}
						talmeRiaException.Data.Add("TalmeRia.TalmeRiaProxy.MergeCurrent.FileSize", fileStream.Length);
						talmeRiaException.Data.Add("TalmeRia.TalmeRiaProxy.MergeCurrent.BytesWritten", totalBytesWritten);

						throw talmeRiaException;
					}
					stream.Write(endFormDataBytes, 0, endFormDataBytes.Length);
					stream.Flush();
				}
			}

			// this returns just an example of the result set
			using (WebResponse webResponse = webRequest.GetResponse())
			{
				using (StreamReader stream = new StreamReader(webResponse.GetResponseStream()))
				{
					resp = stream.ReadToEnd();
					// The server answers an upload with a preview page. The merge only happens
					// when that preview is confirmed below.
					if (!resp.Contains("<title>Example of Import</title>"))
					{
						CheckForErrors(resp);
						throw new UnknownResultException(resp);
					}
					string purge = "";
					// purge=purge asks the server to remove addresses that are in the list but not
					// in the file. An empty value keeps them.
					if (removeAddresesInDSButNotInFile)
					{
						purge = "purge";
					}
					path = "https://" + _host + "/ds/App/PostalJob?task=ImportMergeExampleResults&purge=" + purge + "&Submit=Merge";
					resp = BasicWebRequest(user, path);
					CheckForErrors(resp);

				}
			}
			return;
		} //MergeCurrent

		/// <summary>
		/// This method merges information into a list using the current mapping settings.
		/// </summary>
		/// <param name="fileStream">Stream with the content that will be uploaded and merged</param>
		/// <param name="fileLength">Number of bytes that will be sent</param>
		/// <param name="filter">Optional filter wrapped around the upload, or null for none</param>
		/// <param name="fileName">File name reported to the server</param>
		/// <param name="listPK">Listpk of an already created list</param>
		public void MergeCurrent(System.IO.Stream fileStream, long fileLength, StreamFilterHandler filter, string fileName, string userId, string password, long customerPK,
			long storePK, long companyPK, long listPK, bool removeAddresesInDSButNotInFile)
		{
			MergeCurrent(fileStream, fileLength, filter, fileName, userId, password, customerPK, storePK, companyPK, listPK, removeAddresesInDSButNotInFile, true);
		}

		/// <summary>
		/// This method merges information into a list using the current mapping settings.
		/// </summary>
		/// <param name="fileStream">Stream with the content that will be uploaded and merged</param>
		/// <param name="fileLength">Number of bytes that will be sent</param>
		/// <param name="filter">Optional filter wrapped around the upload, or null for none</param>
		/// <param name="fileName">File name reported to the server</param>
		/// <param name="listPK">Listpk of an already created list</param>
		/// <param name="queueValidation">Whether a validation job is run after the merge</param>
		public void MergeCurrent(System.IO.Stream fileStream, long fileLength, StreamFilterHandler filter, string fileName, string userId, string password, long customerPK,
			long storePK, long companyPK, long listPK, bool removeAddresesInDSButNotInFile, bool queueValidation)
		{
			// fileLength must be the exact number of bytes that reach the request after filtering,
			// because ContentLength is set from it before anything is written. If a different
			// count is written, HttpWebRequest fails the request.
			if (fileStream == null)
				throw new ArgumentNullException("fileStream");
			if (fileLength <= 0)
				throw new ArgumentException("fileLength must be greater than 0");

			UserSession user = null;
			user = LogOn(userId, password, customerPK, storePK, companyPK);

			// page containing the form is retrieved, just to create the proper server
			// environment for this user session in case parameters are required
			String path = "https://" + _host + "/ds/App/PostalJob?task=ImportMergeUpload&listPK=" + listPK;
			String resp = BasicWebRequest(user, path);
			if (!resp.Contains("<title>Upload File</title>"))
			{
				CheckForErrors(resp);
				throw new UnknownResultException(resp);
			}
			Uri serverUri = new Uri("https://" + _host + "/ds/App/PostalJob?task=ImportMergeUploadResults");
			string boundary = "----------" + DateTime.Now.Ticks.ToString("x", System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
			HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(serverUri);
			webRequest.Timeout = -1; //infinite;
			webRequest.ReadWriteTimeout = -1; // infinite;
			webRequest.CookieContainer = user.Cookies;
			webRequest.ContentType = "multipart/form-data; boundary=" + boundary;
			webRequest.Method = "POST";
			webRequest.UserAgent = _userAgent;
			webRequest.KeepAlive = true;

			String formDataName = "file";
			String contentType = "application/x-zip-compressed";
			StringBuilder string_Builder = new StringBuilder();
			string_Builder.Append("--");
			string_Builder.Append(boundary);
			string_Builder.Append("\r\n");
			string_Builder.Append("Content-Disposition: form-data; name=\"");
			string_Builder.Append(formDataName);
			string_Builder.Append("\"; filename=\"");
			string_Builder.Append(Path.GetFileName(fileName));
			string_Builder.Append("\"");
			string_Builder.Append("\r\n");
			string_Builder.Append("Content-Type: ");
			string_Builder.Append(contentType);
			string_Builder.Append("\r\n");
			string_Builder.Append("\r\n");
			string message = string_Builder.ToString();

			byte[] separatorBytes = System.Text.Encoding.UTF8.GetBytes(message);
			byte[] endFormDataBytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");

			//File is already compressed, count the compressed filesize
			long contentLength = separatorBytes.Length + fileLength + endFormDataBytes.Length;
			// For example, with a filter that compresses 10000 input bytes to 3000, fileLength
			// must be 3000.
			webRequest.ContentLength = contentLength;
			using (Stream stream = webRequest.GetRequestStream())
			{
				stream.Write(separatorBytes, 0, separatorBytes.Length);

				// The filter wraps an in-memory buffer, not the request stream. After each chunk,
				// the filtered bytes are copied to the request and the buffer is emptied, so
				// memory stays near one chunk.
				if (filter != null)
				{
					int bufsize = 4096;
					NonSeekMemoryStream buf = new NonSeekMemoryStream(bufsize);
					//open protected streams
					using (Stream stub = filter(buf))
					{
						Byte[] buffer = new Byte[bufsize];
						int bytesRead = 0;
						while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
						{
							stub.Write(buffer, 0, bytesRead);

							//move the buffer to the stream
							buf.WriteTo(stream);
							// Resetting both the position and the length is required. Otherwise
							// the next WriteTo would resend bytes already copied.
							buf.Position = 0L;
							buf.SetLength(0);
						}
						stub.Flush();
					}

					//move what's left to the stream
					byte[] finalBuffer = buf.ToArray();
					// This runs after the filter stream is disposed, so trailing bytes the filter
					// emits on close are still sent.
					stream.Write(finalBuffer, 0, finalBuffer.Length);
				}
				else
				{
					// Without a filter, the stream is copied as is. It must yield exactly
					// fileLength bytes from its current position.
					Byte[] buffer = new Byte[4096];
					int bytesRead = 0;
					while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
					{
						stream.Write(buffer, 0, bytesRead);
					}
				}

				stream.Write(endFormDataBytes, 0, endFormDataBytes.Length);
				stream.Flush();

			}

			// this returns just an example of the result set
			using (WebResponse webResponse = webRequest.GetResponse())
			{
				using (StreamReader stream = new StreamReader(webResponse.GetResponseStream()))
				{
					resp = stream.ReadToEnd();
					if (!resp.Contains("<title>Example of Import</title>"))
					{
						CheckForErrors(resp);
						throw new UnknownResultException(resp);
					}
					string purge = "";
					if (removeAddresesInDSButNotInFile)
					{
						purge = "purge";
					}
					// queueValidation is sent as "True" or "False".
					path = "https://" + _host + "/ds/App/PostalJob?task=ImportMergeExampleResults&purge=" + purge + "&Submit=Merge&runValidateJob=" + queueValidation.ToString();
					resp = BasicWebRequest(user, path);
					CheckForErrors(resp);
				}
			}
			return;
		} //MergeCurrent

		/// This method uploads a merge file to the server and returns
		/// the merge template listpk for future use to perform a merge
		/// to any other list.
		///
		/// \param file - path to the file to upload
		/// \param internalFileName - The file name that has to be used to upload
		/// \param userId - username for the login session
		/// \param password - password for the login session
		/// \param customerPK - customer for the login session.
		/// \param storePK - store for the login session.
		/// \param companyPK - company for the login session.
		/// \param mapPK - the mapping primary key that will be
		///                assigned to the file for mapping onto the columns
		///
		/// \returns the primary key of the new list that
		///          contains the mapping information for performing an import
		///          on the SourcePostalRecords table
		public long UploadFile(String file, String internalFileName, String userId, String password,
			long customerPK, long storePK, long companyPK, long mapPK)
		{

			return UploadFile(file, internalFileName, userId, password,
					   customerPK, storePK, companyPK, mapPK, null);
		}

		///////////////////////////////////////////////////////////////////////////////
		/// \brief This method uploads a merge file to the server and returns
		/// the merge template listpk for future use to perform a merge
		/// to any other list.
		///
		/// \param file - path to the file to upload
		/// \param internalFileName - The file name that has to be used to upload
		/// \param userId - username for the login session
		/// \param password - password for the login session
		/// \param customerPK - customer for the login session.
		/// \param storePK - store for the login session.
		/// \param companyPK - company for the login session.
		/// \param mapPK - the mapping primary key that will be
		///                assigned to the file for mapping onto the columns
		/// \param serverPK - the server that the file should be uploaded to
		///                uploads to a default server if serverPK is null
		///                mapPK is a prerequisite requirement for a server specification
		///
		/// \returns the primary key of the new list that
		///          contains the mapping information for performing an import
		///          on the SourcePostalRecords table
		public long UploadFile(String file, String internalFileName, String userId, String password,
			long customerPK, long storePK, long companyPK, long mapPK, Nullable<long> serverPK)
		{
			if (!(File.Exists(file)))
			{
				throw new FileNotFoundException(Resources.FileNotFoundMessage + Environment.NewLine + file);
			}
			UserSession user = null;
			user = LogOn(userId, password, customerPK, storePK, companyPK);


			// page containing the form is retrieved, just to create the proper server
			// environment for this user session in case parameters are required
			String path = "https://" + _host + "/ds/App/PostalJob?task=ImportUploadFile&callURL=StartNew";
			String resp = BasicWebRequest(user, path);

			Uri serverUri = new Uri("https://" + _host + "/ds/App/PostalJob?task=ImportUploadFileResults&Submit=Upload&callURL=StartNew");
			string boundary = "----------" + DateTime.Now.Ticks.ToString("x", System.Globalization.CultureInfo.InvariantCulture.NumberFormat);

			HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(serverUri);
			webRequest.Timeout = -1; //infinite;
			webRequest.ReadWriteTimeout = -1; // infinite;
			webRequest.CookieContainer = user.Cookies;
			webRequest.ContentType = "multipart/form-data; boundary=" + boundary;
			webRequest.Method = "POST";
			webRequest.UserAgent = _userAgent;
			webRequest.KeepAlive = true;


			String formDataName = "file";
			String contentType = "application/x-zip-compressed";
			StringBuilder string_Builder = new StringBuilder();
			string_Builder.Append("--");
			string_Builder.Append(boundary);
			string_Builder.Append("\r\n");
			string_Builder.Append("Content-Disposition: form-data; name=\"");
			string_Builder.Append(formDataName);
			string_Builder.Append("\"; filename=\"");
			string_Builder.Append(Path.GetFileName(file));
			string_Builder.Append("\"");
			string_Builder.Append("\r\n");
			string_Builder.Append("Content-Type: ");
			string_Builder.Append(contentType);
			string_Builder.Append("\r\n");
			string_Builder.Append("\r\n");
			string message = string_Builder.ToString();

			byte[] separatorBytes = System.Text.Encoding.UTF8.GetBytes(message);
			byte[] endFormDataBytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
			using (FileStream fileStream = new FileStream(file, FileMode.Open, FileAccess.Read))
			{
				long contentLength = separatorBytes.Length + fileStream.Length + endFormDataBytes.Length;
				webRequest.ContentLength = contentLength;
				using (Stream stream = webRequest.GetRequestStream())
				{
					stream.Write(separatorBytes, 0, separatorBytes.Length);
					Byte[] buffer = new Byte[checked((uint)Math.Min(4096, (int)fileStream.Length))];
					int bytesRead = 0;
					int totalBytesWritten = 0;
					while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
					{
						stream.Write(buffer, 0, bytesRead);
						totalBytesWritten += bytesRead;
					}
					if (totalBytesWritten != fileStream.Length)
					{
						TalmeRiaException talmeRiaException = new TalmeRiaException(Resources.FileUploadError);
						if (file != null)
						{
							talmeRiaException.Data.Add("TalmeRia.TalmeRiaProxy.UploadFile.FileName", file);
						}
						talmeRiaException.Data.Add("TalmeRia.TalmeRiaProxy.UploadFile.FileSize", fileStream.Length);
						talmeRiaException.Data.Add("TalmeRia.TalmeRiaProxy.UploadFile.BytesWritten", totalBytesWritten);

						throw talmeRiaException;
					}
					stream.Write(endFormDataBytes, 0, endFormDataBytes.Length);
					stream.Flush();

				}
			}


			using (WebResponse webResponse = webRequest.GetResponse())
			{
				using (StreamReader stream = new StreamReader(webResponse.GetResponseStream()))
				{
					resp = stream.ReadToEnd();
					// An archive holding several files leads to a chooser page. internalFileName
					// selects the file to import and is otherwise ignored. If the server still
					// asks for a file, CheckForErrors raises InternalFileNotSuppliedException.
					if (resp.IndexOf("<title>Choose File To Import</title>") > -1)
					{
						//choose the internal file to import from the archive
						resp = BasicWebRequest(user, "https://" + _host + @"/ds/App/PostalJob?task=ImportZipFileChooserResults&fileName="
							+ internalFileName);
					}
					CheckForErrors(resp);

					//set the mapping for the file that was just uploaded
					resp = SetMapping(user, mapPK, serverPK);

					//return the list just created
					long list = 0;
					// 7 is the length of "listPK=". For example, '...listPK=4521"...' yields 4521.
					// long.Parse throws if the text up to the quote is not a number.
					int start = resp.IndexOf("listPK=") + 7;
					int end = resp.IndexOf("\"", start);
					list = long.Parse(resp.Substring(start, end - start), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
					return list;

				}
			}
		} //UploadFile

		public long UploadFile(System.IO.Stream fileStream, long fileLength, StreamFilterHandler filter, string fileName, string internalFileName, string userId, string password,
			long customerPK, long storePK, long companyPK, long mapPK, Nullable<long> serverPK)
		{
			// Failures other than TalmeRiaException and LoginException are wrapped in
			// TalmeRiaException with the original kept as the inner exception. Those two pass
			// through as is.
			try
			{
				if (fileStream == null)
					throw new ArgumentNullException("fileStream");
				if (fileLength <= 0)
					throw new ArgumentException("fileLength must be greater than 0");

				UserSession user = null;
				user = LogOn(userId, password, customerPK, storePK, companyPK);

				// page containing the form is retrieved, just to create the proper server
				// environment for this user session in case parameters are required
				String path = "https://" + _host + "/ds/App/PostalJob?task=ImportUploadFile&callURL=StartNew";
				String resp = BasicWebRequest(user, path);


				Uri serverUri = new Uri("https://" + _host + "/ds/App/PostalJob?task=ImportUploadFileResults&Submit=Upload&callURL=StartNew");
				string boundary = "----------" + DateTime.Now.Ticks.ToString("x", System.Globalization.CultureInfo.InvariantCulture.NumberFormat);

				HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(serverUri);
				webRequest.Timeout = -1; //infinite;
				webRequest.ReadWriteTimeout = -1; // infinite;
				webRequest.CookieContainer = user.Cookies;
				webRequest.ContentType = "multipart/form-data; boundary=" + boundary;
				webRequest.Method = "POST";
				webRequest.UserAgent = _userAgent;
				webRequest.KeepAlive = true;

				String formDataName = "file";
				String contentType = "application/x-zip-compressed";
				StringBuilder string_Builder = new StringBuilder();
				string_Builder.Append("--");
				string_Builder.Append(boundary);
				string_Builder.Append("\r\n");
				string_Builder.Append("Content-Disposition: form-data; name=\"");
				string_Builder.Append(formDataName);
				string_Builder.Append("\"; filename=\"");
				// Unlike the path overload, fileName is sent as given, without Path.GetFileName.
				string_Builder.Append(fileName);
				string_Builder.Append("\"");
				string_Builder.Append("\r\n");
				string_Builder.Append("Content-Type: ");
				string_Builder.Append(contentType);
				string_Builder.Append("\r\n");
				string_Builder.Append("\r\n");
				string message = string_Builder.ToString();

				byte[] separatorBytes = System.Text.Encoding.UTF8.GetBytes(message);
				byte[] endFormDataBytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
				
				//File is already compressed, count the compressed filesize
				long contentLength = separatorBytes.Length + fileLength + endFormDataBytes.Length;
				webRequest.ContentLength = contentLength;
				using (Stream stream = webRequest.GetRequestStream())
				{
					stream.Write(separatorBytes, 0, separatorBytes.Length);

					if (filter != null)
					{
						int bufsize = 4096;
						NonSeekMemoryStream buf = new NonSeekMemoryStream(bufsize);
						//open protected streams
						using (Stream stub = filter(buf))
						{
							Byte[] buffer = new Byte[bufsize];
							int bytesRead = 0;
							while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
							{
								stub.Write(buffer, 0, bytesRead);

								//move the buffer to the stream
								buf.WriteTo(stream);
								buf.Position = 0L;
								buf.SetLength(0);
							}
							stub.Flush();
						}

						//move what's left to the stream
						byte[] finalBuffer = buf.ToArray();
						stream.Write(finalBuffer, 0, finalBuffer.Length);
					}
					else
					{
						Byte[] buffer = new Byte[4096];
						int bytesRead = 0;
						while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
						{
							stream.Write(buffer, 0, bytesRead);
						}
					}

					stream.Write(endFormDataBytes, 0, endFormDataBytes.Length);
					stream.Flush();
				}

				using (WebResponse webResponse = webRequest.GetResponse())
				{
					using (StreamReader stream = new StreamReader(webResponse.GetResponseStream()))
					{
						resp = stream.ReadToEnd();
						if (resp.IndexOf("<title>Choose File To Import</title>") > -1)
						{
							//choose the internal file to import from the archive
							resp = BasicWebRequest(
								user
								, "https://" + _host + @"/ds/App/PostalJob?task=ImportZipFileChooserResults&fileName=" + internalFileName
								);
						}
						CheckForErrors(resp);

						//set the mapping for the file that was just uploaded
						resp = SetMapping(user, mapPK, serverPK);

						//return the list just created
						long list = 0;
						int start = resp.IndexOf("listPK=") + 7;
						int end = resp.IndexOf("\"", start);
						list = long.Parse(resp.Substring(start, end - start), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
						return list;

					}
				}
			}
			catch (TalmeRiaException)
			{
				throw;
			}
			catch (LoginException)
			{
				throw;
			}
			catch (Exception ebase)
			{
				throw new TalmeRiaException(ebase.Message, ebase);
			}
		} //UploadFile

		/// This method sequences a list, then registers the job
		/// for immediate presort processing.
		///
		/// <param name="userId">The username to login as</param>
		/// <param name="password">The password of the user logging in</param>
		/// <param name="customerPK">The customer to assign to the login session</param>
		/// <param name="storePK">The store to assign to the login session</param>
		/// <param name="companyPK">The company to assign to the login session</param>
		public void Presort(String userId, String password,
			long customerPK, long storePK, long companyPK, long listPK, String originZipCode,
			int mailClass, int containerSize, long maxPerContainer)
		{
			Presort(userId, password, customerPK, storePK, companyPK, listPK, originZipCode,
				mailClass, containerSize, maxPerContainer, false);
		}

		/// This method sequences a list, then registers the job
		/// for immediate presort processing.
		///
		/// <param name="userId">The username to login as</param>
		/// <param name="password">The password of the user logging in</param>
		/// <param name="customerPK">The customer to assign to the login session</param>
		/// <param name="storePK">The store to assign to the login session</param>
		/// <param name="companyPK">The company to assign to the login session</param>
		public void Presort(String userId, String password,
			long customerPK, long storePK, long companyPK, long listPK, String originZipCode,
			int mailClass, int containerSize, long maxPerContainer, bool goodAddressesOnly)
		{
			UserSession user = null;
			user = LogOn(userId, password, customerPK, storePK, companyPK);

			// The three steps must run in this order. Sequencing comes first, then the presort
			// page sets up the server session, then the results request starts the job.
			String path = "https://" + _host + "/ds/App/PostalJob?task=SequenceResults&listPK=" + listPK;
			String resp = BasicWebRequest(user, path);
			CheckForErrors(resp);

			path = "https://" + _host + "/ds/App/PostalJob?task=Presort&listPK=" + listPK;
			resp = BasicWebRequest(user, path);
			CheckForErrors(resp);

			// now run presort processes
			// containerSize is sent as containerType and mailClass as rateClassID.
			// goodAddressesOnly is sent as "True" or "False".
			path = "https://" + _host + "/ds/App/PostalJob?&task=PresortResults&submit=Finish"
				+ "&containerType=" + containerSize + "&rateClassID=" + mailClass
				+ "&maxPerContainer=" + maxPerContainer + "&originZipCode=" + originZipCode
				+ "&goodAddressesOnly=" + goodAddressesOnly;
			resp = BasicWebRequest(user, path);
			CheckForErrors(resp);

		} //Presort

		/// This method sets up the export of the list
		/// so that it can be downloaded
		public void ExportList(String userId, String password,
		   long customerPK, long storePK, long companyPK, long listPK)
		{
			UserSession user = null;
			user = LogOn(userId, password, customerPK, storePK, companyPK);

			String path = "https://" + _host + "/ds/App/PostalJob?task=export&listPK=" + listPK;
			String resp = BasicWebRequest(user, path);
			// The options page must load before the submit below, which uses the list it selected.
			if (resp.IndexOf("<title>Export Options</title>") == -1)
			{
				CheckForErrors(resp);
				throw new UnknownResultException(resp);
			}

			resp = BasicWebRequest(user,
				"https://" + _host + "/ds/App/PostalJob?task=exportResults&Submit=Submit");
			// Success is recognised only by this exact message cell, trailing non-breaking space
			// included. CheckForErrors accepts it because it contains "have been created".
			if (resp.IndexOf("<td id=\"message\">Recalculate Postal Stats and Export Jobs have been created.&nbsp;</td>") == -1)
			{
				CheckForErrors(resp);
				throw new UnknownResultException(resp);
			}
		} //ExportList

		/// This method downloads the export to a download location so that
		/// it can be viewed in your application.  A call to ExportList must have been made
		/// prior to calling this method.
		///
		/// \param customerPK the customers primary key
		/// \param companyPK the companies primary key
		/// \param storePK the stores primary key
		/// \param listPK the primary key of the exported list
		/// \param fileName the file name that the file will be saved at.
		///
		/// \returns full path to the downloaded file
		public String DownloadFileNow(String userId, String password,
			long customerPK, long storePK, long companyPK, long listPK, String fileName)
		{
			UserSession user = null;
			user = LogOn(userId, password, customerPK, storePK, companyPK);

			String path = "https://" + _host + "/ds/App/PostalJob?task=DownloadJob&listPK=" + listPK;
			HttpWebRequest httpInit = (HttpWebRequest)HttpWebRequest.Create(new System.Uri(path));
			httpInit.Method = "POST";
			httpInit.UserAgent = _userAgent;
			httpInit.CookieContainer = user.Cookies;
			httpInit.AllowAutoRedirect = true;
			httpInit.Timeout = -1;
			using (HttpWebResponse httpResponse = (HttpWebResponse)httpInit.GetResponse())
			{
				string contentType = httpResponse.ContentType;
				// The server's Content-Type must be exactly "zip". Anything else returns a text
				// starting "Invalid Response Type:" instead of a path, and no file is created.
				// DownloadFile tells the two apart by comparing the result with fileName.
				if (contentType != "zip")
				{ return "Invalid Response Type: " + contentType; }
				using (BinaryReader br = new BinaryReader(httpResponse.GetResponseStream()))
				{
					// FileMode.Create overwrites an existing file at fileName.
					using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
					{
						byte[] buffer = new byte[4096];
						int bytesRead = 0;
						long totalBytesRead = 0;
						while ((bytesRead = br.Read(buffer, 0, buffer.Length)) != 0)
						{
							fs.Write(buffer, 0, bytesRead);
							totalBytesRead += bytesRead;
						}
					} //using (fs)
				} //using (br)
			}

			return fileName;
		} //DownloadFileNow


		/// This method downloads the export to the underlying stream.  A
		/// call to ExportList must have been made prior to calling this method.
		///
		/// \param customerPK the customers primary key
		/// \param companyPK the companies primary key
		/// \param storePK the stores primary key
		/// \param listPK the primary key of the exported list
		/// \param fileStream the target stream to write to
		///
		/// \returns the number of bytes written to the stream.
		public long DownloadFileNow(string userId, string password,
			long customerPK, long storePK, long companyPK, long listPK, System.IO.Stream fileStream, StreamFilterHandler filter)
		{
			if (fileStream == null)
				throw new ArgumentNullException("fileStream");

			UserSession user = null;
			user = LogOn(userId, password, customerPK, storePK, companyPK);

			String path = "https://" + _host + "/ds/App/PostalJob?task=DownloadJob&listPK=" + listPK;
			HttpWebRequest httpInit = (HttpWebRequest)HttpWebRequest.Create(new System.Uri(path));
			httpInit.Method = "POST";
			httpInit.UserAgent = _userAgent;
			httpInit.CookieContainer = user.Cookies;
			httpInit.AllowAutoRedirect = true;
			httpInit.Timeout = -1;
			using (HttpWebResponse httpResponse = (HttpWebResponse)httpInit.GetResponse())
			{
				string contentType = httpResponse.ContentType;
				// Unlike the file overload, a wrong content type throws here.
				if (contentType != "zip")
					throw new TalmeRiaException("Invalid Response Type: " + contentType);

				//decorate stream

				if (filter == null)
				{
					// With no filter given, a shared identity filter is used, created on first
					// need and kept for later calls.
					if (_defaultFilter == null)
						_defaultFilter = delegate(Stream baseStream) { return baseStream; };

					filter = _defaultFilter;
				}
				using (Stream stub = filter(httpResponse.GetResponseStream()))
				{
					byte[] buffer = new byte[4096];
					int bytesRead = 0;
					long totalBytesRead = 0;
					while ((bytesRead = stub.Read(buffer, 0, buffer.Length)) != 0)
					{
						fileStream.Write(buffer, 0, bytesRead);
						totalBytesRead += bytesRead;
					}

					stub.Flush();

					// This counts bytes after the filter, that is, bytes written to fileStream,
					// not bytes received.
					return (totalBytesRead);
				} //using (stub)
			}
		} //DownloadFileNow

		///////////////////////////////////////////////////////////////////////////////
		/// This method checks and if the export is finished, it downloads the
		/// export to a download location so that it can be viewed in your
		/// application.
		///
		/// \param customerPK the customers primary key
		/// \param companyPK the companies primary key
		/// \param storePK the stores primary key
		/// \param listPK the primary key of the list
		/// \param fileName the file name that the file will be saved at.
		/// \returns full path to the downloaded file or the status of the export.
		public string DownloadFile(string userId, string password, long customerPK, long storePK,
					long companyPK, long listPK, string fileName)
		{
			UserSession user = null;
			user = LogOn(userId, password, customerPK, storePK, companyPK);

			string status = this.CheckStatus(user, listPK);

			// For example, "Presort Finished" starts the export and returns that status, and a
			// later call sees "Export Finished" and downloads. The caller must poll until the
			// returned value equals fileName.
			if (status.IndexOf("Finished") > -1 && !status.StartsWith("Export Finished"))
			{
				//recalculate the postal stats
				this.ExportList(userId, password, customerPK, storePK, companyPK, listPK);
				return status;
			}
			else
			{
				if (status.StartsWith("Export Finished"))
				{
					string fn = this.DownloadFileNow(userId, password, customerPK, storePK, companyPK, listPK, fileName);
					// A result that differs from fileName means the download was refused, and the
					// status is returned instead.
					if (fn == null || !fn.Equals(fileName))
						return status;
					else
						return fn;
				}
				else
				{
					return status;
				}
			}

		} //DownloadFile

		///////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// \deprecated Download is obsolete, use <see cref="DownloadFile"/> instead.
		/// </summary>
		[Obsolete("Download is obsolete, use DownloadFile instead.")]
		public string Download(string userId, string password, long customerPK, long storePK,
					long companyPK, long listPK, string fileName)
		{
			return DownloadFile(userId, password, customerPK, storePK, companyPK, listPK, fileName);
		} //Download

		///////////////////////////////////////////////////////////////////////////////
		/// \brief This method returns an object containing statistics for the
		/// given list primary key
		///
		/// \param customerPK the customers primary key
		/// \param companyPK the companies primary key
		/// \param storePK the stores primary key
		/// \param listPK the primary key of the list to check statistics
		public Statistics GetStatistics(string userId, string password,
			long customerPK, long storePK, long companyPK, long listPK)
		{
			UserSession user = null;
			user = LogOn(userId, password, customerPK, storePK, companyPK);

			// get the source screen from the server's html view
			String path = "https://" + _host +
				"/ds/App/List?task=ViewList&listPK=" + listPK;
			String source = BasicWebRequest(user, path);

			// check page validation first
			String check = GetElementContents(source, "<title>", "</title>");
			// Only the View List page is parsed. Any other title is reported as an error.
			if (check != "View List") { CheckForErrors(source); throw new UnknownResultException(source); }

			// fill variable class with values from page source

			String totalRecordsSubmitted = GetElementContents(source, "<td>Total Records Submitted</td>", "</td>");
			// Each value sits in the bold cell after its label cell. For example, "<td>Total
			// DPV</td><td><strong>940</strong>" yields "940".
			totalRecordsSubmitted = GetElementContents(totalRecordsSubmitted, "<td><strong>", "</strong>");

			String totalRecordsProccessed = GetElementContents(source, "<td>Total Records Processed</td>", "</td>");
			totalRecordsProccessed = GetElementContents(totalRecordsProccessed, "<td><strong>", "</strong>");


			String totalDpv = GetElementContents(source, "<td>Total DPV</td>", "</td>");
			totalDpv = GetElementContents(totalDpv, "<td><strong>", "</strong>");


			// If the Accuracy label exists but "%</strong>" does not follow it, GetElementContents
			// throws ArgumentOutOfRangeException, and accuracy becomes "0".
			String accuracy = null;
			try
			{
				// The end marker includes the percent sign, so "98.5%" yields "98.5".
				accuracy = GetElementContents(source, "<td>Accuracy</td>", "</td>");
				accuracy = GetElementContents(accuracy, "<td><strong>", "%</strong>");
			}
			catch (ArgumentOutOfRangeException)
			{
				accuracy = "0";
			}
			
			String corrected = GetElementContents(source, "<td>Corrected</td>", "</td>");
			corrected = GetElementContents(corrected, "<td><strong>", "</strong>");

			// The status is the alt text of the element with id="status". For example, '<img
			// id="status" alt="Export Finished" title=...>' yields "Export Finished".
			String status = GetElementContents(source, "id=\"status\"", "title");
			status = GetElementContents(status, "alt=\"", "\"");

			int processedCount = 0;
			int dpvCount = 0;
			int submittedCount = 0;
			double accuracyLevel = 0;
			int removedCount = 0;

			try
			{
				// Any value that fails to parse counts as 0. The default integer style rejects
				// group separators, so "1,234" also becomes 0.
				dpvCount = int.Parse(totalDpv, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
			}
			catch (OverflowException) { dpvCount = 0; }
			catch (ArgumentNullException) { dpvCount = 0; }
			catch (FormatException) { dpvCount = 0; }

			try
			{
				processedCount = int.Parse(totalRecordsProccessed, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
			}
			catch (OverflowException) { processedCount = 0; }
			catch (ArgumentNullException) { processedCount = 0; }
			catch (FormatException) { processedCount = 0; }
			
			try
			{
				submittedCount = int.Parse(totalRecordsSubmitted, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
			}
			catch (OverflowException) { submittedCount = 0; }
			catch (ArgumentNullException) { submittedCount = 0; }
			catch (FormatException) { submittedCount = 0; }

			// For example, 1000 processed with 940 DPV gives 60 removed. If the processed count
			// failed to parse, the result is negative.
			removedCount = processedCount - dpvCount;

			try
			{
				accuracyLevel = double.Parse(accuracy, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
			}
			catch (OverflowException) { accuracyLevel = 0; }
			catch (ArgumentNullException) { accuracyLevel = 0; }
			catch (FormatException) { accuracyLevel = 0; }

			int correctedCount = 0;
			try
			{
				correctedCount = int.Parse(corrected, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
			}
			catch (OverflowException) { correctedCount = 0; }
			catch (ArgumentNullException) { correctedCount = 0; }
			catch (FormatException) { correctedCount = 0; }

			Statistics stats = new Statistics
			(
				   submittedCount
				   , processedCount
				   , dpvCount
				   , accuracyLevel
				   , removedCount
				   , correctedCount
				   , status
				   );

			return stats;
		} //GetStatistics

		#endregion PublicClassMethods

		#region PrivateClassMethods

		/// <summary>
		/// Called by both constructors. It sets the default host and user agent and starts with no
		/// cached sessions.
		/// </summary>
		private void Init()
		{
			_host = "talmeria.com";
			_userAgent = "TalmeRia Mail Prep Proxy v1.8.3";
			_users = new Hashtable();
		} //Init

		/// <summary>
		/// Returns a cached session for userId or signs in and caches a new one, then moves it to
		/// the requested store, company and customer. A value of -1 for a key means leave that
		/// selection as it is.
		/// </summary>
		internal UserSession
				LogOn(String userId, String password, long customerPK, long storePK, long companyPK)
		{
			if (userId == null)
				throw new ArgumentNullException("userId");

			UserSession user = null;

			// Sessions are keyed by userId only. A second call with the same userId reuses the
			// cached cookies, and the password passed in is ignored.
			if (_users.ContainsKey(userId))
			{
				user = (UserSession)_users[userId];
			}
			else
			{
				String path = "https://" + _host + "/ds/j_security_check";
				// Both values are escaped for the form body. A null password is sent as an empty
				// value.
				String postData = "j_username=" + Uri.EscapeDataString(userId) + "&j_password=" + (password == null ? "" : Uri.EscapeDataString(password));
				byte[] dataBytes =
						System.Text.Encoding.UTF8.GetBytes(postData);
				HttpWebRequest httpRequest =
						(HttpWebRequest)WebRequest.Create(path);
				httpRequest.Method = "POST";
				httpRequest.UserAgent = _userAgent;
				CookieContainer cookies = new CookieContainer();
				httpRequest.CookieContainer = cookies;
				httpRequest.ContentType = "application/x-www-form-urlencoded";
				httpRequest.ContentLength = dataBytes.Length;
				httpRequest.Timeout = -1;
				using (Stream formStream = httpRequest.GetRequestStream())
				{
					formStream.Write(dataBytes, 0, dataBytes.Length);
					formStream.Flush();
				}
				using (HttpWebResponse httpResponse =
						(HttpWebResponse)httpRequest.GetResponse())
				{
					using (StreamReader sr = new StreamReader(httpResponse.GetResponseStream()))
					{
						String str = sr.ReadToEnd();
						// The sign-in reply is checked for the error text before the login-page
						// title. A rejected password raises LoginException, and landing back on
						// the login page raises NotLoggedInException.
						if (str.IndexOf("Login Error") > -1)
						{ throw new LoginException(Resources.InvalidUserPass); }
						else
						{
							if (str.IndexOf("<title>login.html</title>") > -1)
							{ throw new NotLoggedInException(); }

						}
					}
					// The password is kept on the session so the NotLoggedInException handler
					// below can sign in again without the caller.
					user = new UserSession();
					user.Username = userId;
					user.Password = password;
					user.Cookies = cookies;
					// The session is cached before the user PK is read. If reading the user PK
					// fails, the cached session remains without UserPk set.
					_users.Add(userId, user);

					//find out the user id of the person logging in
					path = "https://" + _host + "/ds/App/Main?task=LoginUser";
					String resp = BasicWebRequest(user, path);
					CheckForErrors(resp);
					// The user PK is taken from the link to the user's own profile on the start
					// page. long.Parse throws if that link is missing, because the search then
					// returns "".
					String userPk = GetElementContents(resp, "<a href=\"/ds/App/User?task=ViewUser&amp;userPK=",
						"\">");
					user.UserPk = long.Parse(userPk, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
				}
			}

			// If the server reports the session expired during a switch, the session is dropped
			// from the cache. Sign-in is retried with the customer and store asked for, or those
			// last recorded on the dropped session where -1 was passed, together with the companyPK
			// passed in.
			try
			{
				// Only a store change triggers SwitchStore. The customer is then selected again at
				// once, and the check below skips a second switch because Customer already
				// matches.
				if (storePK != -1 || companyPK != -1)
				{
					if (user.Store != storePK)
					{
						SwitchStore(user, storePK, companyPK);
						SwitchCustomer(user, customerPK);
					}
				}
				if (customerPK != -1)
				{
					if (user.Customer != customerPK)
					{
						SwitchCustomer(user, customerPK);
					}
				}
			}
			catch (NotLoggedInException)
			{
				//remove this user from the users hash
				this._users.Remove(userId);
				//relogon
				return this.LogOn(user.Username, user.Password, customerPK == -1 ? user.Customer : customerPK, storePK == -1 ? user.Store : storePK, companyPK);
			}
			return user;
		} //LogOn

		internal void SwitchStore(UserSession user, long storePK, long companyPK)
		{
			// The store is selected as "S:company-store", so company 1 and store 2 send "S:1-2".
			// Store is only recorded after the page passes CheckForErrors.
			String path = "https://" + _host + "/ds/App/Main?task=LoginUserResults&page=MenuMain&login=S:" + companyPK + "-" + storePK;
			String resp = BasicWebRequest(user, path);
			CheckForErrors(resp);
			user.Store = storePK;
		} //SwitchStore

		internal void SwitchCustomer(UserSession user, long customerPK)
		{
			// The customer is selected as "C:customer-", for example "C:5-".
			String path = "https://" + _host + "/ds/App/Main?task=LoginUserResults&page=MenuMain&login=C:" +
				customerPK.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat)
				+ "-";
			String resp = BasicWebRequest(user, path);
			CheckForErrors(resp);
			user.Customer = customerPK;
		} //SwitchCustomer

		private String SetMapping(UserSession user, long mapPK, Nullable<long> serverPK)
		{
			// set the mapping
			// The first response is ignored. Only the job-creation page is returned, because
			// UploadFile reads the new listPK from it.
			String path = "https://" + _host
				+ "/ds/App/PostalJob?task=ImportMappingInfoResults&callURL=ReviewMappingSummary&mappingSave=predefined&selection=" + mapPK;

			BasicWebRequest(user, path);

			// create the job
			String server = "";
			// With no serverPK, the parameter is left out and the server chooses.
			if (serverPK != null)
			{
				server = "&serverPK=" + serverPK;
			}
			return BasicWebRequest(user, "https://" + _host + "/ds/App/PostalJob?task=CreateJobsResults&Submit=Finish" + server);
		} //SetMapping

		/// <summary>
		/// Every page request is sent as a POST with no body, using the session's cookies. An
		/// expired or rejected session is detected from the page text, not from the HTTP status.
		/// </summary>
		private String BasicWebRequest(UserSession user, string uri)
		{
			string responseString = "";
			HttpWebRequest httpRequest =
					(HttpWebRequest)WebRequest.Create(uri);
			httpRequest.Method = "POST";
			httpRequest.UserAgent = _userAgent;
			httpRequest.CookieContainer = user.Cookies;
			httpRequest.Timeout = -1;
			using (HttpWebResponse httpResponse =
					(HttpWebResponse)httpRequest.GetResponse())
			{
				using (StreamReader srr = new StreamReader(httpResponse.GetResponseStream()))
				{
					// The returned string always starts with the request URI and "<br>", followed
					// by the page body. Every later search over it also sees the URI, so a marker
					// such as "listPK=" is found in the URI first if the URI contains it.
					responseString = uri + "<br>" + srr.ReadToEnd();
				}
			}

			// Login checks run before CheckForErrors, so they surface as LoginException or
			// NotLoggedInException and are never wrapped.
			if (responseString.IndexOf("Login Error") > -1)
			{ throw new LoginException(Resources.InvalidUserPass); }

			if (responseString.IndexOf("<title>login.html</title>") > -1)
			{ throw new NotLoggedInException(); }

			try
			{
				CheckForErrors(responseString);
			}
			catch (UnknownResultException unre)
			{
				// In debug mode an unrecognised page is shown in a modal window and the exception
				// is swallowed, so the caller receives the page text as if the request succeeded.
				// The window needs an STA thread, as WinForms controls require.
				if (_debug)
				{
					WebBrowser exceptionView = new WebBrowser();
					exceptionView.DocumentText = unre.Message;

					Form exceptionForm = new Form();
					exceptionForm.Text = Resources.UnhandledException;
					exceptionForm.Controls.Add(exceptionView);
					exceptionView.Dock = DockStyle.Fill;
					exceptionForm.ShowDialog();
				}
				else
				{
					throw;
				}
			}
			catch (Exception ex)
			{
				// An error whose message begins with "Message: List Not Found" becomes
				// ListNotFoundException, carrying the user name and URI in Data. Every other
				// exception is rethrown unchanged.
				if (ex.Message.StartsWith("Message: List Not Found"))
				{
					ListNotFoundException list = new ListNotFoundException(Resources.ListNotFound);
					if (user.Username != null)
					{
						list.Data.Add("TalmeRia.TalmeRiaProxy.BasicWebRequest.User", user.Username);
					}
					if (uri != null)
					{
						list.Data.Add("TalmeRia.TalmeRiaProxy.BasicWebRequest.URI", uri);
					}
					throw list;
				}
				else
				{
					throw;
				}
			}
			return responseString;
		} //BasicWebRequest

		/// <summary>
		/// Same checks as BasicWebRequest, but the body is sent with the given content type. The
		/// returned string is prefixed with the URI in the same way.
		/// </summary>
		private string BasicPost(UserSession user, string uri, byte[] postdata, string contentType)
		{
			string responseString = "";
			HttpWebRequest httpRequest =
					(HttpWebRequest)WebRequest.Create(uri);
			httpRequest.Method = "POST";
			httpRequest.UserAgent = _userAgent;
			httpRequest.CookieContainer = user.Cookies;
			httpRequest.ContentType = contentType;
			httpRequest.ContentLength = postdata.Length;
			httpRequest.Timeout = -1;

			using (Stream formStream = httpRequest.GetRequestStream())
			{
				formStream.Write(postdata, 0, postdata.Length);
				formStream.Flush();
			}

			using (HttpWebResponse httpResponse =
					(HttpWebResponse)httpRequest.GetResponse())
			{
				using (StreamReader srr = new StreamReader(httpResponse.GetResponseStream()))
				{
					responseString = uri + "<br>" + srr.ReadToEnd();
				}
			}

			if (responseString.IndexOf("Login Error") > -1)
			{ throw new LoginException(Resources.InvalidUserPass); }

			if (responseString.IndexOf("<title>login.html</title>") > -1)
			{ throw new NotLoggedInException(); }

			try
			{
				CheckForErrors(responseString);
			}
			catch (UnknownResultException unre)
			{
				if (_debug)
				{
					WebBrowser exceptionView = new WebBrowser();
					exceptionView.DocumentText = unre.Message;

					Form exceptionForm = new Form();
					exceptionForm.Text = Resources.UnhandledException;
					exceptionForm.Controls.Add(exceptionView);
					exceptionView.Dock = DockStyle.Fill;
					exceptionForm.ShowDialog();
				}
				else
				{
					throw;
				}
			}
			catch (Exception ex)
			{
				if (ex.Message.StartsWith("Message: List Not Found"))
				{
					ListNotFoundException list = new ListNotFoundException(Resources.ListNotFound);
					if (user.Username != null)
					{
						list.Data.Add("TalmeRia.TalmeRiaProxy.BasicWebRequest.User", user.Username);
					}
					if (uri != null)
					{
						list.Data.Add("TalmeRia.TalmeRiaProxy.BasicWebRequest.URI", uri);
					}
					throw list;
				}
				else
				{
					// Unlike BasicWebRequest, any other exception raised by CheckForErrors here is
					// wrapped in TalmeRiaException with the user and URI attached. This includes
					// NotLoggedInException and LoginException coming from that call.
					TalmeRiaException wrappedException = new TalmeRiaException(ex.Message, ex);
					if(ex.Data != null)
					{
						if (user.Username != null)
						{
							wrappedException.Data.Add("TalmeRia.TalmeRiaProxy.BasicWebRequest.User", user.Username);
						}
						if (uri != null)
						{
							wrappedException.Data.Add("TalmeRia.TalmeRiaProxy.BasicWebRequest.URI", uri);
						}
					
					}
					
					throw wrappedException;
				}
			}
			return responseString;
		} //BasicPost
		#endregion PrivateClassMethods

		#region PrivateStaticMethods

		/// <summary>
		/// Turns a server page into an exception, or returns normally if the page shows no error.
		/// Checks run in this order: the message/detail/source cells, then the error page, then the
		/// login markers. The first match decides which exception type the caller sees.
		/// </summary>
		private static void CheckForErrors(string xhtml)
		{

			String msg = GetElementContents(xhtml, "<td id=\"message\">", "</td>");
			String detail = GetElementContents(xhtml, "<td id=\"detail\">", "</td>");
			String source = GetElementContents(xhtml, "<td id=\"source\">", "</td>");
			// This exact message, trailing non-breaking space included, becomes
			// InternalFileNotSuppliedException instead of the generic error below.
			if (msg == "Please select a file.&nbsp;")
			{ throw new InternalFileNotSuppliedException(Resources.MultipleFilesInZip); }
			if ((msg.Length > 0) || (detail.Length > 0) || (source.Length > 0))
			{
				// The message cell also carries success notices. Any text containing "Has Been
				// Created" or "have been created" is therefore not treated as an error, even when
				// detail or source are filled.
				if (!msg.Contains("Has Been Created") &&
						!msg.Contains("have been created"))
				{
					string exdata = Resources.Message + msg
				   + Environment.NewLine + Resources.Detail + detail
				   + Environment.NewLine + Resources.Source + source;
					throw new TalmeRiaException(exdata);
				}
			}
			if (xhtml.IndexOf("<title>error</title>") > -1)
			{
				String errorClass = GetElementContents(xhtml, "<strong id=\"errorClass\">", "</strong>");
				String errorOut = GetElementContents(xhtml, "<pre id=\"errorStackTrace\">", "</pre>");

				// An error page with neither the class nor the stack trace filled becomes
				// UnknownResultException carrying the whole page.
				if (errorClass.Length <= 0 && errorOut.Length <= 0)
				{
					throw new UnknownResultException(xhtml);
				}
				else
				{
					// The server's object-not-found error is reported as ListNotFoundException,
					// with the stack trace text as its message.
					if (errorClass.Equals("class javax.ejb.ObjectNotFoundException"))
					{
						throw new ListNotFoundException(errorOut);
					}
					else if (errorOut != null)
					{
						// Either form of the DB2 deadlock or timeout rollback becomes
						// SqlDeadlockException, so callers can tell it apart from other server
						// errors. The full class and trace text is kept as the inner exception.
						if (errorOut.Contains("nested exception is: com.ibm.db2.jcc.a.SqlException: The current transaction has been rolled back because of a deadlock or timeout.  Reason code \"68\"")
							|| errorOut.Contains("java.sql.SQLException: DB2 SQL error: SQLCODE: -911, SQLSTATE: 40001"))
						{
							Exception inner = new TalmeRiaException(errorClass+Environment.NewLine+errorOut);
							throw new SqlDeadlockException(Resources.DeadLock, inner);
						}
					}

					throw new TalmeRiaException(errorClass + Environment.NewLine + errorOut);

				}
			}
			if (xhtml.IndexOf("Login Error") > -1)
			{ throw new LoginException(Resources.InvalidUserPass); }
			if (xhtml.IndexOf("<title>login.html</title>") > -1)
			{ throw new NotLoggedInException(); }
		} //CheckForErrors

		/// <summary>
		/// Returns the text between the first occurrence of start and the next occurrence of end
		/// after it. For example, ("&lt;b&gt;x&lt;/b&gt;", "&lt;b&gt;", "&lt;/b&gt;") gives "x". A
		/// missing start gives "". If start is found but end is not, Substring throws
		/// ArgumentOutOfRangeException, and GetStatistics relies on that exception.
		/// </summary>
		private static String GetElementContents
				(String haystack, String start, String end)
		{
			int startIndex = haystack.IndexOf(start);
			if (startIndex < 0) { return ""; }
			startIndex += start.Length;
			int endIndex = haystack.IndexOf(end, startIndex);

			return (haystack.Substring(startIndex, endIndex - startIndex));
		} //GetElementContents

		/// <summary>
		/// Returns the list's status text, or "" if the page has no status element.
		/// </summary>
		private string CheckStatus(UserSession user, long listPK)
		{
			//get list page
			String path = "https://" + _host +
				"/ds/App/List?task=ViewList&listPK=" + listPK;
			String source = BasicWebRequest(user, path);

			//grab the status chunk out of it
			String status = GetElementContents(source, "id=\"status\"", "title");
			status = GetElementContents(status, "alt=\"", "\"");


			return status;
		} //CheckStatus

		/// <summary>
		/// Every character except ASCII letters and digits becomes "%" plus two hex digits for each
		/// of its UTF-8 bytes. For example, "a b" becomes "a%20b", "-" becomes "%2D" and a line break becomes "%0A".
		/// </summary>
		private string UrlEncode(string str)
		{
			StringBuilder sb = new StringBuilder(str.Length);
			for (int i = 0; i < str.Length; i++)
			{
				char c = str[i];
				if (IsUnsafeCharacter(c))
				{
					int length = char.IsSurrogatePair(str, i) ? 2 : 1;
					foreach (byte b in Encoding.UTF8.GetBytes(str.Substring(i, length)))
					{
						sb.Append("%");
						sb.Append(b.ToString("X2"));
					}
					i += length - 1;
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		private bool IsUnsafeCharacter(char compareChar)
		{
			if ((compareChar >= '0' && compareChar <= '9') || 
				(compareChar >= 'A' && compareChar <= 'Z') ||
				(compareChar >= 'a' && compareChar <= 'z'))
			{
				return false;
			}

			return true;
		}

		#endregion PrivateStaticMethods
	} //class TalmeRiaProxy
} //namespace TalmeRia
