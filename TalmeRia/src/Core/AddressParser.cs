/*
 * Sorts a block of address lines into a BasicAddress, reading the last three entries as city,
 * state and ZIP and the ones before them as candidates for name, firm and delivery lines.
 * Candidates are matched against name, a full name joined from first, middle and last, and
 * companyName; when none matches, fields are filled bottom-up instead. Too few filled candidates
 * give null.
 */
using System;
using System.Text;
using TalmeRia.Integration;

namespace TalmeRia.Core {
	public class AddressParser {

		public BasicAddress Parse(string[] lines, string companyName, string name, string first, string middle, string last, string entityName, string listId) {

			// With fewer than four entries this is zero or less, so the count stays 0 and Parse
			// returns null before any fixed index is read.
			int length = lines.Length - 3;
			int count = 0;

			for(int i = 0; i < length; i++) {
				if(null != lines[i] && lines[i] != string.Empty) {
					count++;
				}
			}

			if(count == 1) {

				int j = length;
				bool empty = true;
				if(lines[j] != TalmeRia.Utils.StringEmptyOrNull) { empty = false; }
				if(lines[++j] != TalmeRia.Utils.StringEmptyOrNull) { empty = false; }
				if(lines[++j] != TalmeRia.Utils.StringEmptyOrNull) { empty = false; }

				if(empty) {
					return null;
				}
			}

			if(count < 1) {
				return null;
			}

			bool foundSelfName = false;

			StringBuilder sb = new StringBuilder();
			if(first != null && first != string.Empty) {
				sb.Append(first);
			}

			if(first != TalmeRia.Utils.StringEmptyOrNull && middle != TalmeRia.Utils.StringEmptyOrNull) {
				sb.Append(" ");
			}

			if(middle != null && middle != string.Empty) {
				sb.Append(middle);
			}

			if(last != TalmeRia.Utils.StringEmptyOrNull) {
				if(middle != TalmeRia.Utils.StringEmptyOrNull || first != TalmeRia.Utils.StringEmptyOrNull) {
					sb.Append(" ");
				}
			}

			if(last != null && last != string.Empty) {
				sb.Append(last);
			}

			string selfName = sb.ToString().Trim();

			BasicAddress addr = new BasicAddress();

			//this is for 4 line addresses
			if(count == 4) {
				// The four non-empty candidates are the first four non-empty entries.
				string[] filled = Array.FindAll(lines, l => l != null && l != string.Empty);
				addr.UnparsedName = filled[0];
				addr.RecipientOrFirm = filled[1];
				addr.DeliveryLine1 = filled[2];
				addr.DeliveryLine2 = filled[3];
				foundSelfName = true;
			} else {

				// UnparsedName and RecipientOrFirm keep the first candidate matching name or
				// companyName. Any unmatched filled candidate becomes DeliveryLine1, then
				// DeliveryLine2, but only after some match, so when a match occurs the candidates
				// above it and a third delivery candidate are dropped.
				for(int i = 0; i < lines.Length - 3; i++) {
					bool setLine = true;
					string line = lines[i];
					if(null != line) {
						if(line.Equals(name, StringComparison.OrdinalIgnoreCase)) {
							foundSelfName = true;
							setLine = false;
							if(addr.UnparsedName == null || addr.UnparsedName == string.Empty) {
								addr.UnparsedName = line;
							}
						}
						// One pass of Replace collapses each doubled space, so "Ann  Lee" matches
						// "Ann Lee".
						if(line.Equals(selfName, StringComparison.OrdinalIgnoreCase) || line.Replace("  ", " ").Equals(selfName, StringComparison.OrdinalIgnoreCase)) {

							if(line.Replace("  ", " ").Equals(selfName, StringComparison.OrdinalIgnoreCase)) {
								line = line.Replace("  ", " ");
							}

							setLine = false;
							foundSelfName = true;
							if(line.Equals(selfName)) {
								addr.First = first;
								addr.Middle = middle;
								addr.Last = last;
							} else {
								// Only a case-insensitive match reaches here, so each part is cut
								// from the line where it occurs and keeps the line's casing: line
								// "ann lee" with first "Ann" sets First to "ann".
								if(first != null && first != string.Empty) {
									int index = line.IndexOf(first, StringComparison.OrdinalIgnoreCase);
									if(index > -1) {
										addr.First = line.Substring(index, first.Length);
									}
								}
								if(middle != null && middle != string.Empty) {
									int index = line.IndexOf(middle, StringComparison.OrdinalIgnoreCase);
									if(index > -1) {
										addr.Middle = line.Substring(index, middle.Length);
									}
								}
								if(last != null && last != string.Empty) {
									int index = line.IndexOf(last, StringComparison.OrdinalIgnoreCase);
									if(index > -1) {
										addr.Last = line.Substring(index, last.Length);
									}
								}
							}
						} else if(line.Equals(companyName, StringComparison.OrdinalIgnoreCase)) {
							setLine = false;
							foundSelfName = true;
							if(addr.RecipientOrFirm == null || addr.RecipientOrFirm == string.Empty) {
								addr.RecipientOrFirm = line;
							}
						}

						if(setLine) {
							if(foundSelfName) {
								if(addr.DeliveryLine1 == null || addr.DeliveryLine1 == string.Empty) {
									addr.DeliveryLine1 = line;
								} else if(addr.DeliveryLine2 == null || addr.DeliveryLine2 == string.Empty) {
									addr.DeliveryLine2 = line;
								}
							}
						}
					}
				}
			}

			// The last three entries are copied even when empty, and Lastline joins them with
			// single spaces.
			int index_ = length;
			addr.City = lines[index_];
			addr.State = lines[++index_];
			addr.ZipCode = lines[++index_];
			addr.Lastline = addr.City + " " + addr.State + " " + addr.ZipCode;

			if(foundSelfName) {
				return addr;
			}

			// Without any match, candidates not equal to TalmeRia.Utils.StringEmptyOrNull are
			// walked bottom-up into the first of DeliveryLine1, RecipientOrFirm and UnparsedName
			// still equal to it, so the lowest candidate becomes the delivery line.
			for(int i = length - 1; i >= 0; i--) {
				if(lines[i] == TalmeRia.Utils.StringEmptyOrNull) {
					continue;
				}
				if(addr.DeliveryLine1 == TalmeRia.Utils.StringEmptyOrNull) {
					addr.DeliveryLine1 = lines[i];
				} else if(addr.RecipientOrFirm == TalmeRia.Utils.StringEmptyOrNull) {
					addr.RecipientOrFirm = lines[i];
				} else if(addr.UnparsedName == TalmeRia.Utils.StringEmptyOrNull) {
					addr.UnparsedName = lines[i];
				}

			}

			return addr;
		}
	}

	public class AddressParserException : Exception {
		private Exception e;
		public AddressParserException() {
		}

		public AddressParserException(string message)
			: base(message) {
		}

		/// <summary>
		/// Keeps the wrapped exception as InnerException and in e, and reuses its message; a null
		/// argument throws while Message is read.
		/// </summary>
		public AddressParserException(Exception originalException)
			: base(originalException.Message, originalException) {
			this.e = originalException;
		}
	}
}
