using System;
using System.Collections;
using System.Collections.Generic;

using Interop.QBFC6;

using TalmeRia.Settings;

namespace TalmeRia.Core {
	/// <summary>
	/// Manage requests to the integration library
	/// </summary>
	public class RequestManager {

		/// <summary>
		/// Tickets are handles to integration library sessions
		/// </summary>
		class Ticket {

			private QBSessionManager session;
			private IMsgSetRequest request;
			private ArrayList data = new ArrayList();
			private Response response;

			public QBSessionManager Session {
				get { return session; }
				set { session = value; }
			}
			public IMsgSetRequest Request {
				get { return request; }
				set { request = value; }
			}
			public ArrayList Data {
				get { return data; }
				set { data = value; }
			}
			public Response ResponseCallback {
				get { return response; }
				set { response = value; }
			}
		}

		/// <summary>
		/// Maps ticket to session objects. Synchronized, as each ticket is written under its own lock.
		/// </summary>
		static public Hashtable tickets = Hashtable.Synchronized(new Hashtable());

		/// <summary>
		/// Get the maximum number of request before executing
		/// </summary>
		static public int MaxRequests {
			get {
				// Queued requests are sent once their count reaches this value from user settings.
				return UserSettings.Settings.MaxToValidate;
			}
			set {
				UserSettings.Settings.MaxToValidate = value;
			}
		}

		/// <summary>
		/// Request a request object for a particular ticket
		/// </summary>
		/// <returns></returns>
		static public IMsgSetRequest OpenTicket(object ticket, Response callback, string companyFile) {
			// The caller's ticket object is both the lock and the key into tickets. A ticket must
			// not be opened twice, since Hashtable.Add throws on a duplicate key.
			lock(ticket) {
				Ticket info = new Ticket();
				info.ResponseCallback = callback;

				QBSessionManager session = null;
				Synchronizer.Connect(companyFile, ENOpenMode.omDontCare, out session);
				info.Session = session;
				// Message set version 5.0 for the US edition.
				info.Request = info.Session.CreateMsgSetRequest("US", 5, 0);
				// roeContinue keeps the remaining requests running after one of them fails.
				info.Request.Attributes.OnError = ENRqOnError.roeContinue;
				tickets.Add(ticket, info);

				return info.Request;
			}
		}

		/// <summary>
		/// Get an existing request object for a particular ticket
		/// </summary>
		/// <param name="ticket"></param>
		/// <returns></returns>
		static public IMsgSetRequest GetRequest(object ticket) {
			lock(ticket) {
				Ticket info = (Ticket)tickets[ticket];
				return info.Request;
			}
		}

		/// <summary>
		/// Set the response callback to a subprocess
		/// </summary>
		/// <param name="ticket"></param>
		/// <param name="response"></param>
		static public void SetCallback(object ticket, Response response) {
			lock(ticket) {
				Ticket info = (Ticket)tickets[ticket];
				info.ResponseCallback = response;
			}
		}

		/// <summary>
		/// Force requests to execute
		/// </summary>
		/// <param name="ticket"></param>
		/// <returns></returns>
		static public IMsgSetResponse DoRequestsNow(object ticket) {
			// Unlike ForceRequests, the response is returned and the callback is not called. The
			// result is null when nothing was queued.
			lock(ticket) {
				Ticket info = (Ticket)tickets[ticket];
				IMsgSetResponse response = null;
				// Calls on the session are made under its own lock as well as the ticket lock.
				lock(info.Session) {
					info.Request.Attributes.OnError = ENRqOnError.roeContinue;
					if(info.Request.RequestList.Count > 0) {
						response = info.Session.DoRequests(info.Request);
					}
				}
				info.Request.ClearRequests();

				return response;
			}
		}

		/// <summary>
		/// Execute requests if necessary
		/// </summary>
		/// <param name="ticket"></param>
		static public void DoRequests(object ticket) {
			lock(ticket) {
				Ticket info = (Ticket)tickets[ticket];
				// Below MaxRequests nothing is sent, so requests accumulate into batches.
				if(info.Request.RequestList.Count >= MaxRequests) {
					IMsgSetResponse response = null;
					lock(info.Session) {
						info.Request.Attributes.OnError = ENRqOnError.roeContinue;
						response = info.Session.DoRequests(info.Request);
					}
					if(null != response) {
						// The callback receives every data item added to this ticket, because this
						// method does not clear Data.
						info.ResponseCallback(response, info.Data.ToArray());
					}
					info.Request.ClearRequests();
				}
			}
		}

		/// <summary>
		/// Execute requests NOW
		/// </summary>
		/// <param name="ticket"></param>
		static public void ForceRequests(object ticket) {
			lock(ticket) {
				Ticket info = (Ticket)tickets[ticket];
				IMsgSetResponse response = null;
				lock(info.Session) {
					info.Request.Attributes.OnError = ENRqOnError.roeContinue;
					if(info.Request.RequestList.Count > 0) {
						response = info.Session.DoRequests(info.Request);
					}
				}
				if(null != response) {
					info.ResponseCallback(response, info.Data.ToArray());
				}
				info.Request.ClearRequests();
			}
		}

		/// <summary>
		/// Close down a request session
		/// </summary>
		/// <param name="ticket"></param>
		static public void CloseTicket(object ticket) {
			lock(ticket) {
				tickets.Remove(ticket);
				// Removes the ticket, then closes the Synchronizer connection.
				Synchronizer.Close();
			}
		}

		/// <summary>
		/// Add a data item that will passed into the response callback.
		/// </summary>
		/// <param name="ticket"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		static public int AddData(object ticket, object data) {
			lock(ticket) {
				Ticket info = (Ticket)tickets[ticket];
				// Returns the index to pass to GetData later.
				return info.Data.Add(data);
			}
		}

		/// <summary>
		/// Get a data item that was passed to the response callback
		/// </summary>
		/// <param name="ticket"></param>
		/// <param name="location"></param>
		/// <returns></returns>
		static public Object GetData(object ticket, int location) {
			lock(ticket) {
				Ticket info = (Ticket)tickets[ticket];
				return info.Data[location];
			}
		}
	}
}
