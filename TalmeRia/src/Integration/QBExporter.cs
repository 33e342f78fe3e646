using System;
using System.Collections.Generic;
using TalmeRia.Core;
using TalmeRia.Exceptions;
using TalmeRia.Qbfc5;
using Interop.QBFC6;
using System.Xml;
using System.Xml.XPath;
using TalmeRia.Settings;

namespace TalmeRia.Integration
{
	/// <summary>
	/// Reads one entity type from the company file through its own request ticket. Read fills the
	/// caller's array from batches fetched by GetSet. Dispose must be called so the ticket gets
	/// closed.
	/// </summary>
	internal abstract class QBExporter : AbstractExporter
	{
		string companyFileName;
		bool fullSync;
		DateTime from;

		string qbTicket;
		int count;
		int totalRead = 0;

		BasicAddress[] addressBuffer;
		int addressBufferLocation;

		AddressListSettings listSettings;

		protected abstract String GetIteratorId(IResponse response);
		private EntityQueryType entityType;

		bool hasCount = false;
		protected bool cancelRequested = false;
		/// <summary>
		/// Make an array of addresses from the given response
		/// </summary>
		/// <param name="response">the response, assumed to be a valid response
		///    from the query type the integration is useing</param>
		/// <param name="userMapping">the user mapping settings</param>
		/// <returns></returns>
		protected abstract BasicAddress[] MakeAddresses(IQBBase detail,XPathNavigator xml, List<UserMapping> userMapping);

		/// <summary>
		/// Add the given element to the query list of elements to return.
		/// </summary>
		/// <param name="includeRetList"></param>
		protected abstract void AddIncludedElement(IBSTRList includeRetList);



		/// <summary>
		/// Initialize variuos settings.
		/// MUST call Dispose when done with the exporter.
		/// </summary>
		/// <param name="listType"></param>
		/// <param name="fullSync"></param>
		/// <param name="from"></param>
		protected QBExporter(AddressListSettings listSettings, EntityQueryType entityType, bool fullSync, DateTime from)
		{
			this.listSettings = listSettings;
			this.companyFileName = listSettings.CompanySettings.CompanyFile;
			this.fullSync = fullSync;
			this.from = from;
			this.entityType = entityType;
			// The ticket name is keyed on this instance's GetHashCode.
			this.qbTicket = "QBExporter.Ticket." + this.GetHashCode().ToString();
			
			// Open a ticket, if there is a problem, dispoe
			// and throw it over the fence
			try
			{
				RequestManager.OpenTicket(qbTicket, null, companyFileName);
			}
			catch (Exception)
			{
				// Dispose tries to close the ticket before the exception is rethrown, and the
				// constructor then returns no object.
				this.Dispose();
				throw;
			}
			hasCount = false;

		}

		/// <summary>
		/// Destructor. If I didn't get disposed by now, do it.
		/// </summary>
		~QBExporter()
		{
			// The finalizer only runs the same Dispose. It calls QuickBooks on the finalizer
			// thread if Dispose was never called.
			if (!disposed)
			{
				this.Dispose();
			}
		}


		/// <summary>
		/// Get the given length of addresses, starting at 
		/// the offet
		/// </summary>
		/// <param name="addresses"></param>
		/// <param name="offset"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		public override int Read(BasicAddress[] addresses, int offset, int length)
		{
			if (length > addresses.Length)
			{
				throw new ArgumentOutOfRangeException("length");
			}
			if (offset >= addresses.Length)
			{
				throw new ArgumentOutOfRangeException("offset");
			}
			int read = 0;
			// index runs from offset up to length, so length acts as an end position. With offset
			// 2 and length 10, at most 8 addresses go into slots 2 to 9.
			for (int index = offset; index < length; index++)
			{
				// A Cancel request stops here and returns what was read so far. A JobControl state
				// other than Synching throws instead.
				if (this.cancelRequested)
				{
					break;
				}
				if (JobControl.State != SynchState.Synching)
				{
					throw new CancelException();
				}
				// we have read the entire count of entities, and every address made from them.
				if (totalRead >= Count && (addressBuffer == null || addressBufferLocation == addressBuffer.Length))
				{
					break;
				}

				// first time map the buffer or we have
				// used up all the addresses
				if (addressBuffer == null || addressBufferLocation == addressBuffer.Length)
				{
					// This might actually read less that the number
					// requested, depending on how many addresses are left
					// for the current iterator.
					addressBuffer = GetSet(length);
					addressBufferLocation= 0;
				}

				// Make sure we got something,
				// and move to the next address in the buffer.
				if (addressBuffer != null  && addressBuffer.Length > 0)
				{
					BasicAddress address = addressBuffer[addressBufferLocation];
					addresses[index] = address;
					this.ReportAddressProcessed(address, null, "Address read from QB");
					addressBufferLocation++;
					read++;
					// Count is of entities: a customer read with Both gives its billing and then its
					// shipping address, and the second one is not counted again.
					if (address == null || addressBufferLocation < 2 || addressBuffer[addressBufferLocation - 2] == null || addressBuffer[addressBufferLocation - 2].ForeignId != address.ForeignId)
						totalRead++;
                }
                else
                    break;
			}
			return read;
		}

		/// <summary>
		/// Count the number of addresses to return.
		/// The first time this is called, the qb count is done.
		/// </summary>
		public override int Count
		{
			get
			{
				// First time here, take the count
				if (!hasCount)
				{
					FindCount();
					hasCount = true;
				}
								
				// Stays 0 if FindCount got no response.
				return count;
			}
		}


		/// <summary>
		/// Cancel whatever goes on next time an export is requested.
		/// This sort of emulates cancel on the requests.
		/// </summary>
		public override void Cancel()
		{
			this.cancelRequested = true;
		}


		#region IDisposable Members

		bool disposed;
		string iteratorId;

		public override bool IsDisposed
		{
			get { return disposed; }
		}

		public override void Dispose()
		{
			if (!disposed)
			{
				
				// An open iterator is stopped here, because the ticket is closed below and no
				// further set can be requested.

				try
				{
					// Errors here are swallowed, so the ticket close below still runs.
					IMsgSetRequest set = RequestManager.GetRequest(qbTicket);
					EntityQuery query = new EntityQuery(entityType, set);
					bool hasIterator = query.iterator != null;
					if (hasIterator && iteratorId != null)
					{
						set.ClearRequests();
						EntityQuery finisher = new EntityQuery(entityType, set);
						finisher.AppendQueryRq(set);
						finisher.iterator.SetValue(ENiterator.itStop);
						finisher.iteratorID.SetValue(iteratorId);
						finisher.listQuery.listFilter.MaxReturned.SetValue(1);
						this.iteratorId = null;
						RequestManager.DoRequestsNow(qbTicket);
					}
				}
				catch (Exception)
				{ }

				
				// Close the ticket.
				try
				{
					RequestManager.CloseTicket(qbTicket);
				}
				catch (Exception)
				{}
			}
			// Set even when closing failed, so a second Dispose does nothing.
			disposed = true;
			
		}

		#endregion

		/// <summary>
		/// Get the next set of addresses.
		/// </summary>
		/// <param name="maxToGet">max number returned</param>
		/// <returns></returns>
		protected virtual BasicAddress[] GetSet(int maxToGet)
		{
			if (this.cancelRequested)
			{
				throw new CancelException();
			}

			IMsgSetRequest set = RequestManager.GetRequest(qbTicket);
			EntityQuery query = new EntityQuery(entityType, set);
			bool hasIterator = query.iterator != null;
			// The paging branches: when the query has an iterator field, pages go on by iterator
			// ID. Otherwise they go on by a name range that starts at the last name seen.
			query.OwnerIDList.Add("0");

			// The owner list will not work with an iterator,
			// so we need to track the date modified.
			
			if (hasIterator)
			{
				if (iteratorId == null)
				{
					if (!fullSync)
					{
						
						// The modified-date filter is set only on the iterator's first request.
						// Later requests continue the same iterator.
						query.listQuery.listFilter.FromModifiedDate.SetValue(from, false);
					}
					query.iterator.SetValue(ENiterator.itStart);
				}
				else
				{
					query.iterator.SetValue(ENiterator.itContinue);
					query.iteratorID.SetValue(iteratorId);
				}
			}
			else
			{
				if (!fullSync)
				{
					query.listQuery.listFilter.FromModifiedDate.SetValue(from,false);
				}
				// If we are not using an interator, we will ignore the first element, so
				// request one extra.
				maxToGet++;
				if (iteratorId != null)
				{
					query.listQuery.listFilter.ORNameFilter.NameRangeFilter.FromName.SetValue(iteratorId);
				}
			}
			query.listQuery.listFilter.MaxReturned.SetValue(maxToGet);
			// Asking for metadata together with the data also returns retCount.
			query.metaData.SetValue(ENmetaData.mdMetaDataAndResponseData);
			IncludeRetElements(query.IncludeRetElementList);
			IMsgSetResponse response = RequestManager.DoRequestsNow(qbTicket);
			// The requests are cleared once sent, so the next call on this ticket starts with an
			// empty set.
			set.ClearRequests();
			int responseCount = response.ResponseList.Count;

			String xmlResults = response.ToXMLString();
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(xmlResults);
			XPathNavigator nav = xmlDoc.CreateNavigator();
			
			List<BasicAddress> addresses = new List<BasicAddress>(responseCount);
			for (int loc = 0; loc < responseCount; loc++)
			{
				if (this.cancelRequested)
				{
					throw new CancelException();
				}
				IResponse currentResponse = response.ResponseList.GetAt(loc);
			
				if (currentResponse.StatusCode == 0)
				{
					// Updated from every successful response. On the name-range path this value is
					// the next FromName.
					iteratorId = GetIteratorId(currentResponse);
					try
					{
						try
						{
							BasicAddress[] addressResults = MakeAddresses(currentResponse.Detail, nav, listSettings.UserMappings);
							if (addressResults != null && addressResults.Length > 0)
							{
								addresses.AddRange(addressResults);
							}
						}
						catch (AddressParserException exc)
						{
							ReportError(exc);
						}
						if (JobControl.State != SynchState.Synching)
						{
							throw new CancelException();
						}
					}
					catch (CancelException exc)
					{
						// Closes the ticket before the cancel goes up to the caller.
						this.Dispose();
						throw exc;
					}
				}
				else if (currentResponse.StatusCode == 1 ||
					currentResponse.StatusCode == 3391)
				{
					// No more to request
					break;
				}
				else
				{
					// an error
					ReportError(new Exception("Status: Code = " + currentResponse.StatusCode.ToString() + "\n\n" + currentResponse.StatusMessage));
				}

				if (JobControl.State != SynchState.Synching)
				{
					throw new CancelException();
				}				
			}

			// If we are not using an iterator, and we got the max, we need
			// to remove the last element
			// because QB returns data in odd sets some times.
			// This wil make sure we get good data.
			if (!hasIterator && addresses.Count == maxToGet)
			{
				addresses.RemoveAt(maxToGet - 1);
			}
			return addresses.ToArray();
			
		}

		private void IncludeRetElements(IBSTRList includeRetElementList)
		{
			// Only the listed elements come back. A mapping's LocalField missing from this list
			// would be absent from the response.
			this.AddIncludedElement(includeRetElementList);
			includeRetElementList.Add("ListID");
			includeRetElementList.Add("EditSequence");
			includeRetElementList.Add("TimeCreated");
			includeRetElementList.Add("TimeModified");
			includeRetElementList.Add("Name");
			includeRetElementList.Add("FullName");
			includeRetElementList.Add("CompanyName");
			includeRetElementList.Add("FirstName");
			includeRetElementList.Add("MiddleName");
			includeRetElementList.Add("LastName");
			includeRetElementList.Add("Contact");
			includeRetElementList.Add("IsActive");
			if (listSettings.UserMappings.Count > 0)
			{
				foreach (UserMapping map in listSettings.UserMappings)
				{
					includeRetElementList.Add(map.LocalField);
				}
			}
		}

		/// <summary>
		/// Crete and fill a query to find the count.
		/// </summary>
		private void FindCount()
		{
			IMsgSetRequest set = RequestManager.GetRequest(qbTicket);
			EntityQuery query = new EntityQuery(entityType, set);
			query.OwnerIDList.Add("0");
			IncludeRetElements(query.IncludeRetElementList);
			// The same owner, element and date filters as GetSet, so Count matches the rows that
			// get paged through.
			if (!this.fullSync)
			{
				query.listQuery.listFilter.FromModifiedDate.SetValue(from, false);
			}
			// Metadata only: retCount comes back without any rows.
			query.metaData.SetValue(ENmetaData.mdMetaDataOnly);

			IMsgSetResponse response = RequestManager.DoRequestsNow(qbTicket);
			if (response.ResponseList != null && response.ResponseList.GetAt(0) != null)
			{
				count = response.ResponseList.GetAt(0).retCount;
			}
		}



		/// <summary>
		/// Query QuickBooks for the total number of entries of this type
		/// in the company file.
		/// </summary>
		/// <returns></returns>

		public int TotalInQB()
        {
			// This uses its own ticket named from the current ticks, with no date filter. The
			// ticket is closed in finally even when the query throws.
			string ticket = "TotalInQB_" + DateTime.UtcNow.Ticks;
            IMsgSetRequest set = RequestManager.OpenTicket(ticket, null, companyFileName);
            int count;
            try
            {
                EntityQuery query = new EntityQuery(entityType, set);
                query.metaData.SetValue(ENmetaData.mdMetaDataOnly);
                IMsgSetResponse response = RequestManager.DoRequestsNow(ticket);
                if (response.ResponseList != null && response.ResponseList.GetAt(0) != null)
                {
                    count = response.ResponseList.GetAt(0).retCount;
                }
                else 
                    count = 0;
            }
            finally
            {
                RequestManager.CloseTicket(ticket);
            }

            return count;
        }
    }
	
}
