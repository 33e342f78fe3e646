/*
 * Adds address records to the QuickBooks Other Name list through QBFC requests, and supplies the
 * Other Name versions of the address-building, update and include hooks that its QBImporter base
 * calls. CreateNew reuses one request ticket and builds a fresh add request on each attempt. When
 * QuickBooks returns a status above 3000 other than 3180 and 3090, it retries under a numbered
 * name; on success it moves the new ListID into the address. The canCreateNew and cancelRequested
 * flags it reads come from the base class, and a 3180 response clears canCreateNew so later calls
 * stop before sending anything.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Runtime.InteropServices;
using Interop.QBFC6;
using TalmeRia.Core;
using TalmeRia.Exceptions;
using TalmeRia.Logs;
using TalmeRia.Settings;
using TalmeRia.Qbfc5;

namespace TalmeRia.Integration
{
	class OtherNameImporter : QBImporter
	{
		public OtherNameImporter(string companyFileName, AddressListSettings listSettings)
			: base(companyFileName, listSettings, EntityQueryType.Other)
		{
		}

		/// <summary>
		/// Returns true only when QuickBooks accepted the add. Every skip path reports the address
		/// through ReportAddressSkipped and returns false, while unexpected status codes and other
		/// COM errors are thrown.
		/// </summary>
		protected override bool CreateNew(BasicOutputAddress address)
		{
			Logger.LogFine("OtherName.CreateNew");
			// Once a 3180 response has cleared canCreateNew, every later address is skipped here
			// without opening a ticket.
			if (!canCreateNew)
			{
				this.ReportAddressSkipped(null, address, "Couldn't add address: List limit reached. Press F2 in QuickBooks to see limits under 'List Information' and 'Total Names'");
				return false;
			}

			string requestTicket = "CreateNewTicket" + this.ToString();
			// The ticket opened here is closed in the finally block on every exit, including the
			// returns and throws inside the loop.
			IMsgSetRequest requestMsgSet = RequestManager.OpenTicket(requestTicket, null, companyFileName);
			try
			{
				string orgName = GetEntryName(address);
				// A null entry name means nothing is sent; the finally block still closes the
				// ticket.
				if (orgName == null)
				{
					return false;
				}

				// newNumber counts the numbered retries, and initialOrgName keeps the unnumbered
				// base they are built from.
				int newNumber = 1;
				string initialOrgName = orgName;

				string newItemName = orgName;
				bool again = true;
				do
				{
					// Cancellation is checked before each attempt, so a retry sequence stops
					// between requests.
					if (cancelRequested)
					{
						throw new CancelException();
					}

					orgName = newItemName;
					try
					{
						again = false;
						// The message set is reused across attempts, so clearing it keeps exactly
						// one add request in it and lets the response be read at index 0.
						requestMsgSet.ClearRequests();

						IOtherNameAdd otherNameAdd = requestMsgSet.AppendOtherNameAddRq();
						otherNameAdd.CompanyName.SetValue(address.RecipientOrFirm);
						otherNameAdd.Name.SetValue(orgName);

						string personName = null;
						if (address.NameInputParsedInd)
						{
							string ppName = "";
							if (!string.IsNullOrEmpty(address.First))
							{
								string firstName = address.First;
								// First and last names are cut to 25 characters for the request,
								// while ppName keeps the full text.
								if (firstName.Length > 25)
								{
									firstName = firstName.Remove(25);
								}
								otherNameAdd.FirstName.SetValue(firstName);
								ppName += address.First + " ";
							}

							if (!string.IsNullOrEmpty(address.Middle))
							{
								string middle = address.Middle;
								// A middle name longer than five characters is reduced to its
								// first character.
								if (middle.Length > 5)
								{
									middle = middle.Remove(1);
								}

								otherNameAdd.MiddleName.SetValue(middle);
								ppName += address.Middle;
								ppName = ppName.Trim() + " ";
							}

							if (!string.IsNullOrEmpty(address.Last))
							{
								string lastName = address.Last;
								if (lastName.Length > 25)
								{
									lastName = lastName.Remove(25);
								}
								otherNameAdd.LastName.SetValue(lastName);
								ppName += address.Last;
								ppName.Trim();
							}

							// personName is set only when at least one name part was present;
							// otherwise the unparsed name below is used instead.
							if (!string.IsNullOrEmpty(ppName))
							{
								personName = ppName;
							}
						}

						// Drops an unparsed name that only repeats the firm, ignoring case, so the
						// firm is not written on two address lines; this changes the caller's
						// address object.
						if (address.UnparsedName != null &&
							address.UnparsedName.Equals(address.RecipientOrFirm, StringComparison.OrdinalIgnoreCase))
						{
							address.UnparsedName = null;
						}

						if (personName == null)
						{
							personName = address.UnparsedName;
						}

						// Non-empty lines are packed upward into Addr1 to Addr4. With no person
						// name, firm "Acme", DeliveryLine1 "1 Main St" and an empty DeliveryLine2,
						// Addr1 is Acme, Addr2 is 1 Main St and Addr3 and Addr4 stay unset.
						List<string> lines = new List<string>();

						if (!string.IsNullOrEmpty(personName))
						{
							lines.Add(personName);
						}

						if (!string.IsNullOrEmpty(address.RecipientOrFirm))
						{
							lines.Add(address.RecipientOrFirm);
						}

						if (!string.IsNullOrEmpty(address.DeliveryLine1))
						{
							lines.Add(address.DeliveryLine1);
						}

						if (!string.IsNullOrEmpty(address.DeliveryLine2))
						{
							lines.Add(address.DeliveryLine2);
						}

						if (lines.Count >= 1)
						{
							otherNameAdd.OtherNameAddress.Addr1.SetValue(lines[0]);
						}
						if (lines.Count >= 2)
						{
							otherNameAdd.OtherNameAddress.Addr2.SetValue(lines[1]);
						}
						if (lines.Count >= 3)
						{
							otherNameAdd.OtherNameAddress.Addr3.SetValue(lines[2]);
						}
						if (lines.Count >= 4)
						{
							otherNameAdd.OtherNameAddress.Addr4.SetValue(lines[3]);
						}

						otherNameAdd.OtherNameAddress.City.SetValue(address.City);
						otherNameAdd.OtherNameAddress.State.SetValue(address.State);
						otherNameAdd.OtherNameAddress.PostalCode.SetValue(address.ZipCode);

						// Sends the request synchronously; only the first response is inspected
						// because the set holds a single request.
						IMsgSetResponse responseMsgSet = RequestManager.DoRequestsNow(requestTicket);
						IResponse response = responseMsgSet.ResponseList.GetAt(0);

						if (response.StatusCode == 0)
						{
							IOtherNameRet otherNameRet = (IOtherNameRet)response.Detail;
							// Keeps the previous ForeignId in Inputs before replacing it with the
							// ListID QuickBooks gave the new record.
							address.Inputs.ForeignId = address.ForeignId;
							address.ForeignId = otherNameRet.ListID.GetValue();
							return true;
						}
						else if (response.StatusCode == 3100 ||
							(response.StatusCode > 3000 && response.StatusCode != 3180 && response.StatusCode != 3090))
						{
							// Each retry numbers the original name, not the last attempt, so the
							// names run Org, Org{1}, Org{2}. With DuplicateEntryLmit 3, a failed
							// Org{2} makes newNumber 4 and the address is skipped before Org{3} is
							// tried.
							newItemName = initialOrgName + "{" + newNumber + "}";
							newNumber++;
							if (newNumber > UserSettings.Settings.DuplicateEntryLmit)
							{
								string tell = "Couldn't create record in QuickBooks, Too many new imports, currently " + newNumber + ", share this name";

								this.ReportAddressSkipped(null, address, tell);
								return false;
							}
							again = true;
						}
						else if (response.StatusCode == 3180)
						{
							string tell = "Couldn't create record in QuickBooks: List limit reached. Press F2 in QuickBooks to see limits under 'List Information' and 'Total Names'";
							this.ReportAddressSkipped(null, address, tell);
							// Clearing canCreateNew makes later CreateNew calls skip at the top
							// without contacting QuickBooks.
							canCreateNew = false;
							return false;
						}
						else if (response.StatusCode == 3090)
						{
							string tell = "Couldn't create record in QuickBooks: " + response.StatusMessage;
							this.ReportAddressSkipped(null, address, tell);
							return false;
						}else
						{
							// Any other status is raised as an exception with the address text
							// attached to its Data.
							UnanticpatedStatusCodeException exception = new UnanticpatedStatusCodeException(response);
							if (exception.Data != null)
							{
								if (address != null)
								{
									exception.Data.Add("address", address.ToString());
								}
								else
								{
									exception.Data.Add("address", "null");
								}
							}
							throw exception;
						}
					}
					catch (COMException exception)
					{
						Logger.LogException(exception);
						//check for string too long
						uint code = (uint)exception.ErrorCode;
						// continue in a do-while jumps to the loop condition. Because again was
						// set false at the start of this attempt, the loop ends and the method
						// returns false after the ticket is closed.
						if (code == 0x80040304)
						{
							string companyNameTooLong = "Couldn't create record in QuickBooks: String too long";
							this.ReportAddressSkipped(null, address, companyNameTooLong);
							continue;
						}
						if (exception.Data != null)
						{
							if (address != null)
							{
								exception.Data.Add("address", address.ToString());
							}
							else
							{
								exception.Data.Add("address", "null");
							}
						}
						// Other COM errors are rethrown with the address attached, keeping the
						// original stack trace.
						throw;
					}
				} while (again);
			}
			finally
			{
				RequestManager.CloseTicket(requestTicket);
			}
			// Reached only when the string-too-long path leaves the loop.
			return false;
		}

		/// <summary>
		/// These overrides hand the Other Name specific work of building and updating addresses to
		/// AddressMaker.
		/// </summary>
		protected override BasicAddress[] MakeAddresses(IQBBase detail, XPathNavigator xml,
			List<UserMapping> userMappings)
		{
			return AddressMaker.MakeOtherNameAddresses(detail, xml, userMappings);
		}
		protected override BasicAddress MakeAddress(IQBBase detail, XPathNavigator xml,
			List<UserMapping> userMappings)
		{
			return AddressMaker.MakeOtherNameAddress(detail, xml, userMappings);
		}

		protected override void AppendUpdate(BasicAddress address, IMsgSetRequest requestMsgSet)
		{
			AddressMaker.AppendOtherNameUpdate(address, requestMsgSet);
		}

		/// <summary>
		/// Asks for the OtherNameAddress element to be included in returned records.
		/// </summary>
		protected override void AddIncludedElement(IBSTRList includeRetList)
		{
			includeRetList.Add("OtherNameAddress");
		}
	}
}
