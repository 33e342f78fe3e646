/*
 * Supplies addresses to an export from a file read by a BatchReader through a stream opened with
 * decryption added. Read fills a caller's array one page at a time, reporting each address. Once
 * Cancel is called or the job state leaves Synching, Read throws CancelException. TotalRead keeps
 * a count across all pages, while Read returns only the current page's count.
 */
using System;
using System.Threading;

using TalmeRia.AddressLists;
using TalmeRia.Core;
using TalmeRia.Exceptions;
using TalmeRia.IO;

namespace TalmeRia.Integration
{
    public class BatchExporter : AbstractExporter
    {
		/// <summary>
		/// Expects info to be the file name and returns that file's read stream wrapped by
		/// QBAddressList.AddDecryption.
		/// </summary>
		private static readonly CreateStreamHandler createDecryptStream = delegate(object info)
		{
			string fileName = (string)info;
			return QBAddressList.AddDecryption(System.IO.File.OpenRead(fileName));
		};

		private BatchReader reader;
        private int totalRead;
        private bool cancelRequested = false;
        private bool disposed;

        public BatchExporter(string encryptedFileName)
        {
			reader = new BatchReader(createDecryptStream, encryptedFileName);
        }

        /// <summary>
        /// Fills slots from offset onward and returns how many were filled; this is fewer than
        /// length when the reader gives null at the end.
        /// </summary>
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
            int numRead = 0;
            for (int i = offset; i < offset + length; i++)
            {
				// Checked before each address, so Cancel or any job state other than Synching stops
				// the read with a CancelException.
				if (cancelRequested || JobControl.State != SynchState.Synching)
                {
                    throw new CancelException();
                }
                BasicAddress addr = reader.GetNext();
                if (addr == null)
                {
                    break;
                }
                ReportAddressProcessed(addr, null, "Address read");
                addresses[i] = addr;
				totalRead++;//Want State info to have a total records, not just page records.
                numRead++;
                // Tests the array index, not the count read. With offset 5, the first yield comes
                // at index 20, after 16 addresses.
                if ((i%20) == 0) //Yield after twenty addresses
                {
					Thread.Sleep(0);
                }
            }
            return numRead;
        }

        public override int Count
        {
            get
            {
                // Asks the reader on every access; no length is cached here.
                return reader.Length();
            }
        }

        public override void Cancel()
        {
            cancelRequested = true;
        }

        /// <summary>
        /// The reader is closed only on the first call; later calls just set the flag again.
        /// </summary>
        public override void Dispose()
        {
            if (!disposed)
            {
                reader.Close();
            }
            disposed = true;
        }


        public override bool IsDisposed
        {
            get { return disposed; }
        }

		public int TotalRead
		{
			get { return totalRead; }
			set { totalRead = value; }
		}
    }
}
