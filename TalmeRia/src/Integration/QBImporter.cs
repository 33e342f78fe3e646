/*
 * Pushes locally checked addresses back into QuickBooks list entities through RequestManager
 * tickets. Write filters each address and passes the ones that qualify to Put, which queues a
 * QuickBooks query for the entity's ListID on the ticket opened in the constructor and keeps the
 * address in addressTable. Replies arrive in PutResponse, which turns each entity it finds into
 * addresses through the subclass, compares them with the kept ones in DoPut, and queues modify
 * requests on a second ticket whose replies QbModifyResponse reports through addressModRqTable.
 * StepOneByOne handles addresses left without a usable reply, and Cancel sets a flag that every
 * loop here checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using TalmeRia.Core;
using TalmeRia.Webservices;
using TalmeRia.Qbfc5;
using System.Xml;
using TalmeRia.Properties;
using System.Xml.XPath;
using TalmeRia.Settings;
using Interop.QBFC6;
using TalmeRia.Exceptions;
using TalmeRia.Logs;
using System.Threading;

namespace TalmeRia.Integration
{
	internal abstract class QBImporter : AbstractImporter
	{
		/// <summary>
		/// Passed to every RequestManager.OpenTicket call, so all tickets opened here target the
		/// same company file.
		/// </summary>
		protected string							companyFileName;

		/// <summary>
		/// Maps ForeignId to the BasicOutputAddress queued by Put. PutResponse removes each entry
		/// it gets a status-0 reply for, and StepOneByOne handles the rest and then empties the
		/// table.
		/// </summary>
		private Hashtable							addressTable;
		/// <summary>
		/// Maps the RequestID of each queued modify request to a ModRqInfo, so QbModifyResponse can
		/// report both the QuickBooks and the local address along with the reason.
		/// </summary>
		private Hashtable							addressModRqTable;
		/// <summary>
		/// Key for the query ticket whose replies are routed to PutResponse; Put, Flush and Dispose
		/// all use it.
		/// </summary>
		private object								putTicket;
		private EntityQueryType						entityType;
		private AddressListSettings					listSettings;
		/// <summary>
		/// Set only by Cancel; Write, PutResponse, QbModifyResponse and StepOneByOne check it and
		/// throw CancelException.
		/// </summary>
		protected bool								cancelRequested;
		private bool								disposed;
		protected bool								canCreateNew = true;

		protected QBImporter (string companyFileName, AddressListSettings listSettings, EntityQueryType entityType)
		{
			this.companyFileName	= companyFileName;
			this.entityType			= entityType;
			this.listSettings		= listSettings;

			addressTable			= new Hashtable();
			addressModRqTable		= new Hashtable();

			// Ticket names here and in the other methods are built from ToString(), and
			// RequestManager uses them as keys.
			putTicket				= "QBImporterPutTicket" + this.ToString();
					
			try
			{
				// Registers PutResponse as the callback for every reply to requests queued on
				// putTicket. If this fails, the half-built object closes its ticket before the
				// exception propagates.
				RequestManager.OpenTicket(
					putTicket, 
					new Response(this.PutResponse),
					companyFileName);
			}
			catch(Exception)
			{
				this.Dispose();
				throw;
			}
		}

		/// <summary>
		/// Safety net for when Dispose was never called; Dispose itself closes the ticket at most
		/// once.
		/// </summary>
		~QBImporter()
		{
			if(!disposed)
				Dispose();
		}

		public override void Flush ()
		{
			// Makes RequestManager send whatever Put has queued on putTicket, so the remaining
			// replies reach PutResponse.
			RequestManager.ForceRequests(putTicket);
		}

 		public override void Write(BasicAddress[] addresses, int offset, int length)
		{
			// Rejects a length larger than the array and an offset past its last element. The loop
			// then runs from offset up to offset + length - 1.
			if(length > addresses.Length)
				throw new ArgumentOutOfRangeException("length");
			if(offset >= addresses.Length)
				throw new ArgumentOutOfRangeException("offset");

			BasicOutputAddress outputAddress = null;
			try
			{
				for (int i = offset ; i < offset + length; i++)
				{
					// Checked before each address, so a cancel takes effect at the next element
					// and not in the middle of one.
					if(cancelRequested)
						throw new CancelException();

					outputAddress		= (BasicOutputAddress)addresses[i];
					// Compares case-insensitively, so both "U" and "u" mark a unique ZIP.
					bool isUniqueZip	= outputAddress.ZipClassType.Equals("U", StringComparison.CurrentCultureIgnoreCase);

					if(outputAddress.IsDpvConfirmed  && !isUniqueZip)
					{
						// An address whose Modified time is earlier than the list's LastExport is
						// skipped without querying QuickBooks.
						if(outputAddress.Modified < listSettings.LastExport)
						{
							base.ReportAddressSkipped(null, outputAddress, "Has not changed since last sync");
						}
						else
						{
							if(listSettings.ForceUpdate)
							{
								// This marker makes DoPut accept the update even when Userdata2
								// does not match the value QuickBooks holds.
								outputAddress.TempDevField = "OVERRIDE_USER_FORCED";
							}

							Put(outputAddress, putTicket);
						}
					}
					else if(!outputAddress.IsDpvConfirmed)
					{
						// Only addresses that fail the DPV check are counted; unique-ZIP skips do
						// not add to BadAddressCount.
						listSettings.BadAddressCount++;
						base.ReportAddressSkipped(null, outputAddress, "Not DPV Confirmed");
					}
					else if(isUniqueZip)
					{
						base.ReportAddressSkipped(null, outputAddress, "Unique Zip");
					}
					// Yields the rest of the time slice on each index divisible by 20; for offset
					// 5 and length 40 that happens at i = 20 and i = 40.
					if(i % 20 == 0) Thread.Sleep(0);
				}
			}
			catch(UnanticpatedStatusCodeException ex)
			{
				// Builds a readable status block; the "X" format adds the code in hex, so 3120
				// also shows as C30.
				string statusMessage = "Unanticipated Status Code" + Environment.NewLine;
				statusMessage += "\tStatus Code: " + ex.Response.StatusCode + " (" + ex.Response.StatusCode.ToString("X") + ")" + Environment.NewLine;
				statusMessage += "\tSeverity: " + ex.Response.StatusSeverity.ToString() + Environment.NewLine;
				statusMessage += "\tMessage: " + ex.Response.StatusMessage + Environment.NewLine;

				// The failing address is attached to the exception's Data before it is rethrown
				// unchanged.
				if(outputAddress != null && ex.Data != null)
				{
					string prefix = this.GetType().ToString() + ".Update: ";
					ex.Data.Add(prefix + "StatusCode: ", statusMessage);
					ex.Data.Add(prefix + "Answer Address: ", outputAddress.ToString());
				}
				throw;
			}
			catch(EmptyListException)
			{
				throw;
			}
			catch(CancelException)
			{
				throw;
			}
			catch(Exception ex)
			{
				// Collects the output address and, when present, its input address for diagnosis.
				StringBuilder dump = new StringBuilder();
				dump.AppendLine("Error dump for exception");
				dump.AppendLine("Output Address: ");
				if(outputAddress != null)
				{
					dump.AppendLine(outputAddress.ToString());
					if(outputAddress.Inputs != null)
					{
						dump.AppendLine("Input Address: ");
						dump.AppendLine(outputAddress.Inputs.ToString());
					}
				}
				else
				{
					dump.AppendLine("null");
				}

				// The dump travels with the exception in Data; when Data is null it is logged here
				// instead.
				if(ex.Data != null)
				{
					ex.Data.Add("QBImportDetails", dump.ToString());
				}
				else
				{
					Logger.LogException(ex);
					Logger.Log(dump.ToString());
				}
				throw;
			}
		}
		public override void Cancel()
		{
			// Only raises the flag; work already queued keeps running until a loop checks it.
			cancelRequested = true;
		}

		public override void Dispose()
		{
			if(!disposed)
			{
				try
				{
					// Errors from closing are swallowed, and disposed is set either way, so a
					// second Dispose or the finalizer does nothing.
					RequestManager.CloseTicket(putTicket);
				}
				catch(Exception)
				{}
			}
			disposed = true;
		}

		public override bool IsDisposed
		{
			get { return disposed; }
		}

		/// <summary>
		/// Returns the first name source that is set: RecipientOrFirm, then UnparsedName, then
		/// First, Middle and Last joined with spaces.
		/// </summary>
		protected string GetEntryName(BasicOutputAddress address)
		{
			string entryName = null;

			if (address.Inputs.RecipientOrFirm != Utils.StringEmptyOrNull)
				entryName = address.Inputs.RecipientOrFirm;
			else if (address.Inputs.UnparsedName != Utils.StringEmptyOrNull)
				entryName = address.Inputs.UnparsedName;
			else if (address.Inputs.First != Utils.StringEmptyOrNull || address.Inputs.Last != Utils.StringEmptyOrNull ||
				address.Inputs.Middle != Utils.StringEmptyOrNull)
			{
				// The spaces are always added, so First "Ann", an empty or null Middle and Last
				// "Lee" give "Ann  Lee" with two spaces.
				entryName = address.Inputs.First + " " + address.Inputs.Middle + " " + address.Inputs.Last;
			}

			// When no source gives a name, the address is reported as an error and null is
			// returned, which callers must handle.
			if(entryName == null || entryName == string.Empty)
			{
				base.ReportAddressError(null,
					address,
					"Could not create address: missing required name element");
				return null;
			}

			return entryName;
			
		}
		/// <summary>
		/// Subclass turns one QuickBooks reply detail, together with the whole reply as XML, into
		/// the addresses that PutResponse compares.
		/// </summary>
		protected abstract BasicAddress[] MakeAddresses(IQBBase detail, XPathNavigator xml, List<UserMapping> userMappings);
		/// <summary>
		/// Subclass builds one address from a modify reply, used by QbModifyResponse to report the
		/// result.
		/// </summary>
		protected abstract BasicAddress MakeAddress(IQBBase detail, XPathNavigator xml, List<UserMapping> userMappings);
		/// <summary>
		/// Must append exactly one modify request, because DoPut reads the last request in the list
		/// as the one just added.
		/// </summary>
		protected abstract void AppendUpdate(BasicAddress address, IMsgSetRequest request);
		/// <summary>
		/// Subclass decides whether to create the entity and returns true only when it did;
		/// StepOneByOne then records it on TalmeRia.
		/// </summary>
		protected abstract bool CreateNew(BasicOutputAddress address);
		/// <summary>
		/// Subclass adds the entity-specific fields to fetch, ahead of the shared field list Put
		/// adds.
		/// </summary>
		protected abstract void AddIncludedElement(IBSTRList includeRetList);

		/// <summary>
		/// Callback for replies on putTicket. It queues modify requests on its own ticket so their
		/// replies go to QbModifyResponse.
		/// </summary>
		public void PutResponse(IMsgSetResponse setresponse, object[] data)
		{
			if(setresponse != null && 
				setresponse.ResponseList != null)
			{
				string ticketName = "PutResponseCommitTicket" + this.ToString();
				IMsgSetRequest request =  RequestManager.OpenTicket(
					ticketName,
					new Response(this.QbModifyResponse),
					companyFileName);

				try
				{
					// The whole reply is parsed once as XML and the same navigator is passed to
					// every MakeAddresses call.
					string strResponse = setresponse.ToXMLString();
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(strResponse);
					XPathNavigator xml = doc.CreateNavigator();

					for (int i = 0; i < setresponse.ResponseList.Count; i++)
					{
						if(cancelRequested)
							throw new CancelException();

						if(setresponse.ResponseList != null)
						{
							IResponse response = setresponse.ResponseList.GetAt(i);
							//If we didn't get an error
							if (response.StatusCode == 0)
							{	
								//create an address from the detail
								BasicAddress[] outputAddresses = MakeAddresses(response.Detail, xml, listSettings.UserMappings);

								if(outputAddresses != null && outputAddresses.Length > 0)
								{
									foreach(BasicAddress modQueryAddress in outputAddresses)
									{
										if (cancelRequested)
											throw new CancelException();
										if(modQueryAddress != null)
										{
											//Get the address that the user had on their computer
											BasicOutputAddress originalAddress = (BasicOutputAddress)addressTable[modQueryAddress.ForeignId];

											// DoRequests is called only when DoPut actually
											// appended a modify request.
											if(originalAddress != null && DoPut(modQueryAddress, originalAddress, response.Detail, request))
											{
												RequestManager.DoRequests(ticketName);
											}
											// Removed whether or not an update was queued, so only
											// addresses with no matching status-0 reply remain for
											// StepOneByOne.
											addressTable.Remove(modQueryAddress.ForeignId);
										}
										else
										{
											base.ReportAddressSkipped(null, null, "Address value null or insufficient");
										}
										System.Threading.Thread.Sleep(0);
									}
								}
							}
						}
					}
					// Sends any modify requests still queued on the commit ticket before it is
					// closed in the finally block.
					RequestManager.ForceRequests(ticketName);
				}
				finally
				{
					addressModRqTable.Clear();
					RequestManager.CloseTicket(ticketName);
				}

				//If there are objects that we could mod query, or are creating new,
				//we have an addressTable that we need to process one by one
				if(addressTable.Count > 0)
					StepOneByOne();

									
				addressModRqTable.Clear();
			}
		}

		/// <summary>
		/// Pairs each reply with its request by position: the entry found is the one whose
		/// RequestID stored by DoPut equals the index i.
		/// </summary>
		private void QbModifyResponse(IMsgSetResponse setresponse, object[] data)
		{
			try
			{
				if(setresponse != null && 
					setresponse.ResponseList != null)
				{
					string strResponse = setresponse.ToXMLString();
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(strResponse);
					XPathNavigator xml = doc.CreateNavigator();

					for (int i = 0; i < setresponse.ResponseList.Count; i++)
					{
						if(cancelRequested)
							throw new CancelException();

						IResponse response = setresponse.ResponseList.GetAt(i);
						int id = i;
						if(response != null)
						{
							ModRqInfo info = (ModRqInfo)addressModRqTable[id];
							// Each entry is removed once it is read, and the finally block empties
							// the table even if a reply throws.
							addressModRqTable.Remove(id);

							try
							{
								if (response.StatusCode == 0)
								{
									//create an address from the detail
									BasicAddress address = MakeAddress(response.Detail, xml, listSettings.UserMappings);
									base.ReportAddressUpdated(info.QbAddress, info.DsAddress, info.Reason, address);
								}
								else
								{
									Logger.LogBadStatusCode(response.StatusCode, response.StatusSeverity, response.StatusMessage);
									string msg = "Status code: " + response.StatusCode + " Severity: " +
										response.StatusSeverity + " StatusMessage: " + response.StatusMessage;
									base.ReportAddressError(info.QbAddress, info.DsAddress, msg);
								}
							}
							catch(Exception ex)
							{
								// Attaches both addresses and the update reason to the exception
								// before rethrowing it.
								if(ex.Data != null)
								{
									if(info.QbAddress != null)
										ex.Data.Add("QbModifyResponse.QbAddress", info.QbAddress.ToString());
									if(info.DsAddress != null)
										ex.Data.Add("QbModifyResponse.DsAddress", info.DsAddress.ToString());
									if(info.Reason != null)
										ex.Data.Add("QbModifyResponse.UpdateReason", info.Reason);
									
								}

								throw;
							}
						}

					}
				}
			}
			finally
			{
				addressModRqTable.Clear();
			}
		}

		/// <summary>
		/// currentData is the entity as QuickBooks returned it and address is the local copy. The
		/// method returns true only when it appended a modify request to request.
		/// </summary>
		private bool DoPut(BasicAddress currentData, BasicOutputAddress address,
			IQBBase detail, IMsgSetRequest request)
		{
			if(currentData != null)
			{
				// The update is allowed when Userdata2 matches, which the reason text calls an
				// edit-sequence match, or when TempDevField carries one of the two override
				// markers.
				if(currentData.Userdata2 == address.Userdata2 || address.TempDevField == "OVERRIDE"
				   || address.TempDevField == "OVERRIDE_USER_FORCED")
				{
					// An equal address needs no request and is reported as skipped.
					if(!BasicAddress.AreEqual(currentData, address))
					{
						string updateReason = "";
						// A Userdata2 match takes priority over the override markers when the
						// reason is chosen.
						if(currentData.Userdata2 == address.Userdata2)
						{
							updateReason = "Policy determined by edit sequences matching.";
						}
						else if(address.TempDevField == "OVERRIDE")
						{
							updateReason = "Policy determined by interactive, conflict resolution, and/or OVERRIDE command";
						}
						else if(address.TempDevField == "OVERRIDE_USER_FORCED")
						{
							updateReason = "User forced TalmeRia changes into QuickBooks";
						}
						// Copies QuickBooks's current Userdata2 into the local address so that the
						// appended update carries the value QuickBooks now holds.
						address.Userdata2 = currentData.Userdata2;
				


						//Add the request to the request Set
						AppendUpdate(address, request);
						//Get the request to get the request id
						int id = request.RequestList.GetAt(request.RequestList.Count-1).RequestID;
						//Save the request in the table so we can report back to the listener with the modifierd
						//and unmodified address
						ModRqInfo info = new ModRqInfo(currentData, address, updateReason);
						addressModRqTable.Add(id ,info);
						return true;
					}
					else
					{
						base.ReportAddressSkipped(currentData, address, "Address did not change");
					}
				}
				else
				{
					string updateReason = "";

					//Both quickbooks and talmeria have changed since last exported.. a CONFLICT!!!!
					//Report changes to the user
					if(address.Modified > listSettings.LastExport && !BasicAddress.AreEqual(currentData, address))
					{				
						updateReason = "Conflict. Changed on both TalmeRia and QuickBooks.";

						Conflict conflict = new Conflict(address.ForeignId, 
							"", currentData, address);
						base.ReportConflict(conflict);
					}
					else
					{
						updateReason = "No edit sequence match";
						base.ReportAddressSkipped(currentData, address, updateReason);
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Handles addresses that got no usable query reply, one at a time. A failure in one
		/// address is reported and the loop goes on to the next, except for exceptions that are
		/// rethrown.
		/// </summary>
		private void StepOneByOne()
		{
			BasicOutputAddress outputAddress;
			foreach(object address in addressTable.Values)
			{
				if(cancelRequested)
					throw new CancelException();

				outputAddress = (BasicOutputAddress)address;

				try
				{
					//skip validating insert only addresses
					if(!outputAddress.ForeignId.Contains("-"))
					{
						if(!outputAddress.IsBlank)
						{
							// A proxy is taken for each address, using the stored user
							// credentials.
							ServicesProxy proxy = ServicesProxy.GetProxy(UserSettings.Settings.Username, UserSettings.Settings.Password);

							
							WsListdetailRecord query = new WsListdetailRecord();
							WsListdetailRecord recordFromTalmeRia = null;

							query.customerid = listSettings.CompanySettings.CustomerInfo.PrimaryKey.ToString();
							query.listpk = listSettings.ListPk;
							query.foreignid = outputAddress.ForeignId;
							
							try
							{
								recordFromTalmeRia = proxy.ListDetail.findEntityByForeignIdWs(query);

								// Creation is tried only when TalmeRia knows the record and
								// returns a foreignid; otherwise the address is skipped.
								if(recordFromTalmeRia != null && recordFromTalmeRia.foreignid != null)
								{
									//if we don't have permission, forget it
									if(CreateNew(outputAddress))
									{
										//Otherwise, set the fields, and add it
										recordFromTalmeRia.foreignid = outputAddress.ForeignId;
										// The TalmeRia record is updated with the id and user data
										// of the address after creation, then stored back.
										recordFromTalmeRia.userdata = outputAddress.Userdata;
										recordFromTalmeRia.userdata2 = outputAddress.Userdata2;
										
										try
										{
											proxy.ListDetail.storeEntityWs(recordFromTalmeRia);
											string message = string.Format(Properties.Resources.AddressCreated, outputAddress.ForeignId);
											base.ReportAddressCreated(null, outputAddress, message);
										}
										catch(TalmeRia.Webservices.ObjectNotFoundException) {}
										catch(ListNotFoundException) {}
										catch(Exception ex)
										{
											//We were able to add the row, but are unable to
											//put the address into the Talmeria database, so
											//we have to remove the row from quickbooks

											Logger.LogException(ex);
											string message = "Failed to update created record on talmeria";
											base.ReportAddressSkipped(null, outputAddress, message);

											// When the store fails after creation, the new
											// QuickBooks entity is deleted on a separate ticket
											// with no callback, and the ticket is closed even if
											// the delete throws.
											string rollbackTicketName = "StepOneByOne.Rollback" + this.ToString();
											IMsgSetRequest rollbackRequest = RequestManager.OpenTicket(rollbackTicketName,
												null, companyFileName);

											try
											{
												IListDel listDel = rollbackRequest.AppendListDelRq();
												// Maps the entity type to the matching QuickBooks
												// list-delete type.
												switch(entityType)
												{
													case EntityQueryType.Customer:		listDel.ListDelType.SetValue(ENListDelType.ldtCustomer);	break;
													case EntityQueryType.Employee:		listDel.ListDelType.SetValue(ENListDelType.ldtEmployee);	break;
													case EntityQueryType.Other:			listDel.ListDelType.SetValue(ENListDelType.ldtOtherName);	break;
													case EntityQueryType.Vendor:		listDel.ListDelType.SetValue(ENListDelType.ldtVendor);		break;
												}
												listDel.ListID.SetValue(outputAddress.ForeignId);

												RequestManager.DoRequestsNow(rollbackTicketName);
											}
											finally
											{
												RequestManager.CloseTicket(rollbackTicketName);
											}
										}
									}
								}
								else
								{
									string message = "Entity Not found on TalmeRia";
									base.ReportAddressSkipped(null, outputAddress, message);
								}
							}
							catch(TalmeRia.Webservices.ObjectNotFoundException e)
							{
								Logger.LogException(e);
								string message = "Entity Not found on TalmeRia";
								base.ReportAddressSkipped(null, outputAddress, message);
							}
							catch(ListNotFoundException lnfe)
							{
								Logger.LogException(lnfe);
								string message = "List Not found on TalmeRia";
								base.ReportAddressSkipped(null, outputAddress, message);
							}
							catch(Exception ex)
							{
								// Adds the TalmeRia query and reply to the exception before
								// rethrowing it, which ends the whole loop.
								if(ex.Data != null)
								{
									if(query != null)
										ex.Data.Add("ListdetailRecord Request", query);
									if(recordFromTalmeRia != null)
										ex.Data.Add("ListdetailRecord Response", recordFromTalmeRia);
								}
								
								throw;
							}
						}
					}
					else
					{
						//step one by one... each object on its own
						string oneByOneTicket = "StepOneByOne" + this.ToString();
						IMsgSetRequest request = RequestManager.OpenTicket(oneByOneTicket,
							null, companyFileName);

						try
						{
							// Asks only for the id and timestamp fields, because here the code
							// only needs to know whether the ListID still exists.
							EntityQuery query = new EntityQuery(this.entityType, request);
							query.OwnerIDList.Add("0");
							query.listQuery.ListIDList.Add(outputAddress.ForeignId);
							query.IncludeRetElementList.Add("ListID");
							query.IncludeRetElementList.Add("EditSequence");
							query.IncludeRetElementList.Add("TimeCreated");
							query.IncludeRetElementList.Add("TimeModified");

							// DoRequestsNow returns the reply directly, since this ticket was
							// opened with no callback.
							IMsgSetResponse singleResponse = RequestManager.DoRequestsNow(oneByOneTicket);
							
							if(singleResponse.ResponseList != null)
							{
								for(int singleResponseIndex = 0;
									singleResponseIndex < singleResponse.ResponseList.Count;
									singleResponseIndex++)
								{
									if(cancelRequested)
										throw new CancelException();

									IResponse response = singleResponse.ResponseList.GetAt(singleResponseIndex);

									// A status of 0 means the entity exists, and the address is
									// reported as skipped.
									if(response.StatusCode == 0)
									{
										base.ReportAddressSkipped(null, outputAddress, "Step one-by-one statuscode 0");

									}
									else if(response.StatusCode == 500 && !outputAddress.ForeignId.Contains("-"))
									{
										if(!outputAddress.IsBlank)
										{
											ServicesProxy proxy = ServicesProxy.GetProxy(UserSettings.Settings.Username, UserSettings.Settings.Password);

							
											WsListdetailRecord talmeriaQuery = new WsListdetailRecord();
											WsListdetailRecord recordFromTalmeRia = null;

											talmeriaQuery.customerid = listSettings.CompanySettings.CustomerInfo.PrimaryKey.ToString();
											talmeriaQuery.listpk = listSettings.ListPk;
											talmeriaQuery.foreignid = outputAddress.ForeignId;
						
											try
											{
												recordFromTalmeRia = proxy.ListDetail.findEntityByForeignIdWs(talmeriaQuery);

												if(recordFromTalmeRia != null && recordFromTalmeRia.foreignid != null)
												{
													//if we don't have permission, forget it
													if(CreateNew(outputAddress))
													{
														//Otherwise, set the fields, and add it
														recordFromTalmeRia.foreignid = outputAddress.ForeignId;
														recordFromTalmeRia.userdata = outputAddress.Userdata;
														recordFromTalmeRia.userdata2 = outputAddress.Userdata2;
														
														try
														{
															proxy.ListDetail.storeEntityWs(recordFromTalmeRia);
															string message = string.Format(Properties.Resources.AddressCreated, outputAddress.ForeignId);
															base.ReportAddressCreated(null, outputAddress, message);
														}
														catch(TalmeRia.Webservices.ObjectNotFoundException) {}
														catch(ListNotFoundException) {}
														catch(Exception ex)
														{
															//We were able to add the row, but are unable to
															//put the address into the Talmeria database, so
															//we have to remove the row from quickbooks

															Logger.LogException(ex);
															string message = "Failed to update created record on talmeria";
															base.ReportAddressSkipped(null, outputAddress, message);

															request.ClearRequests();

															IListDel listDel = request.AppendListDelRq();
															switch(entityType)
															{
																case EntityQueryType.Customer:		listDel.ListDelType.SetValue(ENListDelType.ldtCustomer);	break;
																case EntityQueryType.Employee:		listDel.ListDelType.SetValue(ENListDelType.ldtEmployee);	break;
																case EntityQueryType.Other:			listDel.ListDelType.SetValue(ENListDelType.ldtOtherName);	break;
																case EntityQueryType.Vendor:		listDel.ListDelType.SetValue(ENListDelType.ldtVendor);		break;
															}
															listDel.ListID.SetValue(outputAddress.ForeignId);

															RequestManager.DoRequestsNow(oneByOneTicket);
														}
													}
												}
												else
												{
													string message = "Entity Not found on TalmeRia";
													base.ReportAddressSkipped(null, outputAddress, message);
												}
											}
											catch(TalmeRia.Webservices.ObjectNotFoundException e)
											{
												Logger.LogException(e);
												string message = "Entity Not found on TalmeRia";
												base.ReportAddressSkipped(null, outputAddress, message);
											}
											catch(ListNotFoundException lnfe)
											{
												Logger.LogException(lnfe);
												string message = "List Not found on TalmeRia";
												base.ReportAddressSkipped(null, outputAddress, message);
											}
											catch(Exception ex)
											{
												if(ex.Data != null)
												{
													if(talmeriaQuery != null)
														ex.Data.Add("ListdetailRecord Request", talmeriaQuery);
													if(recordFromTalmeRia != null)
														ex.Data.Add("ListdetailRecord Response", recordFromTalmeRia);
												}
								
												throw;
											}
										}
										else
										{
											base.ReportAddressSkipped(null, outputAddress, "Address data is blank");
										}
									}
									else if (response.StatusCode == 500) // This also happens if they deleted the address
									{
										// The address is reported as skipped because the entity is
										// taken to have been deleted, not as an error.
										base.ReportAddressSkipped(null, outputAddress, "Assumed to have been deleted.. address contains a valid foreign id but does not exist");
									}
									else
									{
										// Any other status is wrapped in an exception only to log
										// it and to report its message; it is not thrown.
										UnanticpatedStatusCodeException ex = new UnanticpatedStatusCodeException(response);
										if(ex.Data != null)
										{
											if(outputAddress != null)
												ex.Data.Add("address", outputAddress.ToString());
											else
												ex.Data.Add("address", "null");
										}
										
										Logger.LogException(ex);
										base.ReportAddressSkipped(null, outputAddress, ex.Message);
									}
								}
							}
						}
						finally
						{
							RequestManager.CloseTicket(oneByOneTicket);
						}
					}
				}
				catch(UnanticpatedStatusCodeException ex)
				{
					Logger.LogException(ex);
					base.ReportAddressSkipped(null, outputAddress, ex.Message);
				}
			}
			// Emptied so that a later PutResponse starts with only the addresses Put queues after
			// this.
			addressTable.Clear();
		}
		/// <summary>
		/// Queues one QuickBooks query for the address's ListID on the given ticket; the reply goes
		/// to that ticket's callback, which for putTicket is PutResponse.
		/// </summary>
		public void Put(BasicOutputAddress address, object ticket)
		{
			IMsgSetRequest request = RequestManager.GetRequest(ticket);
	
			EntityQuery query = new EntityQuery(this.entityType, request);
			query.OwnerIDList.Add("0");
			query.listQuery.ListIDList.Add(address.ForeignId);
			// Subclass fields come first, then the shared fields that MakeAddresses and DoPut rely
			// on, including EditSequence and TimeModified.
			AddIncludedElement(query.IncludeRetElementList);
			query.IncludeRetElementList.Add("ListID");
			query.IncludeRetElementList.Add("EditSequence");
			query.IncludeRetElementList.Add("TimeCreated");
			query.IncludeRetElementList.Add("TimeModified");
			query.IncludeRetElementList.Add("Name");
			query.IncludeRetElementList.Add("FullName");
			query.IncludeRetElementList.Add("CompanyName");
			query.IncludeRetElementList.Add("FirstName");
			query.IncludeRetElementList.Add("MiddleName");
			query.IncludeRetElementList.Add("LastName");
			query.IncludeRetElementList.Add("Contact");
			query.IncludeRetElementList.Add("IsActive");
			// Stored before the request is sent so PutResponse can find it. A second address with
			// the same ForeignId while the first is still stored makes Hashtable.Add throw
			// ArgumentException.
			addressTable.Add(address.ForeignId, address);

			RequestManager.DoRequests(ticket);
		}
	}
}
