/*
 * Writes addresses as quoted CSV rows to a local file, then on Flush zips that file and uploads it
 * to the TalmeRia service, either as a new list or as a merge into an existing list. The
 * constructor opens the file at once, appending to it or truncating it, and the first Put writes a
 * header row only when the file was empty. Flush closes the writer before zipping, so Put is
 * refused afterwards. Flush returns the list key, which a new upload sets and a server report of a
 * missing list clears. RemoveFiles closes and deletes the data file.
 */
using System.IO;

namespace TalmeRia.Integration
{
    using System;
    using System.Net;
    using ICSharpCode.SharpZipLib.Checksum;
    using ICSharpCode.SharpZipLib.Zip;
    using TalmeRia.Core;

    using Logger = TalmeRia.Logs.Logger;
    using TalmeRia.Util;

    /// <summary> Writes addresses to a csv file, which is zipped and uploaded on Flush.
    /// </summary>
    public class BatchWriter : IIntegrationWriter
    {
        private String filename;
        private string user;
        private string pass;
        private String originZip;
        private StreamWriter streamWriter;
        private FileStream fileStream;
        private long customerPk;
        private long storePk;
        private long companyPk;
        private long mapPk;
        /// <summary>
        /// Counts rows written by this instance only; rows already in an appended file are not
        /// included.
        /// </summary>
        private int itemsWritten;
        private bool isFullSync;
        private long? listPk;
        /// <summary>
        /// Static, so setting Host changes the upload target for every writer.
        /// </summary>
        private static String host = "talmeria.com";
        private bool clean;

        protected BatchWriter() {}
        public BatchWriter(string user, string pass, String originZip, long customerPk, long storePk, long companyPk, long mapPk, String filename, long? listPk, bool keepCurrent, bool isFullSync)
        {
            // Runs first, so the data file is created or opened for append before any credentials
            // are stored.
            InitBatchWriter(filename, listPk, keepCurrent);
            this.user = user;
            this.pass = pass;
            this.originZip = originZip;
            this.customerPk = customerPk;
            this.companyPk = companyPk;
            this.storePk = storePk;
            this.mapPk = mapPk;
            this.listPk = listPk;
            this.isFullSync = isFullSync;
        }

        protected void InitBatchWriter(String filename, long? listPk, bool keepCurrent) {
            this.filename = filename;
            if (keepCurrent)
                fileStream = new FileStream(filename, FileMode.Append);
            else
                fileStream = new FileStream(filename, FileMode.Create);
            // The buffer holds 262144 bytes, so rows can stay in memory until Close flushes them.
            streamWriter = new StreamWriter(new BufferedStream(fileStream, 262144));
            itemsWritten = 0;
            // Overrides the field initializer. A truncated file always has length 0 and gets a
            // header, while a non-empty appended file keeps its existing header.
            putFirst = fileStream.Length == 0;
        }

        /// <summary>
        /// The header row is written on the first Put into an empty file; a file appended to
        /// already has it.
        /// </summary>
        private bool putFirst = true;

        /// <summary>
        /// Each row has 18 quoted columns in the same order as the header; a null property is
        /// written as "". Rows go through the buffer and reach disk only on Close.
        /// </summary>
        public void Put(BasicAddress address)
        {
            // Close (also called by Flush and RemoveFiles) sets clean, so writing after a flush
            // fails here.
            if (clean)
                throw new IOException("Cannot write to a closed stream");

            if (putFirst)
            {
                putFirst = false;
                streamWriter.Write("\"DeliveryLine1\"");
                streamWriter.Write(",");
                streamWriter.Write("\"DeliveryLine2\"");
                streamWriter.Write(",");
                streamWriter.Write("\"Lastline\"");
                streamWriter.Write(",");
                streamWriter.Write("\"Building Or Firm\"");
                streamWriter.Write(",");
                streamWriter.Write("\"Unparsed Name\"");
                streamWriter.Write(",");
                streamWriter.Write("\"Foreign Id\"");
                streamWriter.Write(",");
                streamWriter.Write("\"Userdata\"");
                streamWriter.Write(",");
                streamWriter.Write("\"Userdata2\"");
                streamWriter.Write(",");
                streamWriter.Write("\"Userdata3\"");
                streamWriter.Write(",");
                streamWriter.Write("\"Userdata4\"");
                streamWriter.Write(",");
                streamWriter.Write("\"Userdata5\"");
                streamWriter.Write(",");
                streamWriter.Write("\"Userdata6\"");
                streamWriter.Write(",");
                streamWriter.Write("\"Userdata7\"");
                streamWriter.Write(",");
                streamWriter.Write("\"Userdata8\"");
                streamWriter.Write(",");
                streamWriter.Write("\"First\"");
                streamWriter.Write(",");
                streamWriter.Write("\"Middle\"");
                streamWriter.Write(",");
                streamWriter.Write("\"Last\"");
                streamWriter.WriteLine();
            }
            try
            {
                streamWriter.Write("\"" + address.DeliveryLine1 + "\"");
                streamWriter.Write(",");
                streamWriter.Write("\"" + address.DeliveryLine2 + "\"");
                streamWriter.Write(",");
                streamWriter.Write("\"" + address.Lastline + "\"");
                streamWriter.Write(",");
                streamWriter.Write("\"" + address.RecipientOrFirm + "\"");
                streamWriter.Write(",");
                streamWriter.Write("\"" + address.UnparsedName + "\"");
                streamWriter.Write(",");
                streamWriter.Write("\"" + address.ForeignId + "\"");
                streamWriter.Write(",");
                streamWriter.Write("\"" + address.Userdata + "\"");
                streamWriter.Write(",");
                streamWriter.Write("\"" + address.Userdata2 + "\"");
                streamWriter.Write(",");
                streamWriter.Write("\"" + address.Userdata3 + "\"");
                streamWriter.Write(",");
                streamWriter.Write("\"" + address.Userdata4 + "\"");
                streamWriter.Write(",");
                streamWriter.Write("\"" + address.Userdata5 + "\"");
                streamWriter.Write(",");
                streamWriter.Write("\"" + address.Userdata6 + "\"");
                streamWriter.Write(",");
                streamWriter.Write("\"" + address.Userdata7 + "\"");
                streamWriter.Write(",");
                streamWriter.Write("\"" + address.Userdata8 + "\"");
                streamWriter.Write(",");
                streamWriter.Write("\"" + address.First + "\"");
                streamWriter.Write(",");
                streamWriter.Write("\"" + address.Middle + "\"");
                streamWriter.Write(",");
                streamWriter.Write("\"" + address.Last + "\"");
                streamWriter.WriteLine();
                // Counted only after the whole row, including its line break, has been written.
                itemsWritten++;
            }
            catch (Exception e)
            {
                // Attaches the row's text to the exception for diagnosis, and the bare throw keeps
                // the original stack trace.
                if (e.Data != null)
                    e.Data.Add("BatchWriterDetails", address != null ? address.ToString() : "Address parameter is null");
                throw;
            }
        }

        /// <summary>
        /// Read by UploadFile each time a proxy is created.
        /// </summary>
        public static string Host { get { return host; } set { host = value; } }

        public string Username
        {
            get { return user; }
            set { user = value; }
        }

        public string Password
        {
            get { return pass; }
            set { pass = value; }
        }

        /// <summary>
        /// Zip/Upload data, deletes the data file when it is complete.
        /// To delete everything use RemoveFiles.
        /// </summary>
        /// <returns></returns>
        public virtual long? Flush()
        {

            // Flushes buffered rows and releases the file so it can be reopened for reading below.
            // After this the writer cannot take more rows.
            Close();

            // For example "batch.csv" gives "batch.csv.zip" in the same directory.
            string zip = filename + ".zip";
            Crc32 crc = new Crc32();
            crc.Reset();
            ZipOutputStream stream = new ZipOutputStream(File.Create(zip));
            stream.SetLevel(6);
            FileStream inputStream = null;
            try
            {
                inputStream = File.OpenRead(filename);
                // The entry is named with filename exactly as given, so any directory part is
                // stored inside the archive.
                ZipEntry entry = new ZipEntry(filename);
                entry.DateTime = DateTime.Now;
                entry.Size = inputStream.Length;
                // An empty data file is reported as FileNotFoundException. The catch below removes
                // the half-made zip and passes that exception to the caller, so nothing is
                // uploaded.
                if (inputStream.Length == 0)
                {
                    Close();
                    throw new FileNotFoundException();
                }
                stream.PutNextEntry(entry);
                int count = 0;
                long fileSize = inputStream.Length;
                // The file is copied in 6000-byte chunks, and the CRC-32 is updated over exactly
                // the bytes read each time.
                byte[] buffer = new byte[6000];
                while (count < fileSize)
                {
                    int read = inputStream.Read(buffer, 0, buffer.Length);
                    count += read;
                    crc.Update(new ArraySegment<byte>(buffer, 0, read));
                    stream.Write(buffer, 0, read);
                }
                inputStream.Close();
                // The checksum and size are set from the copied data before Finish completes the
                // archive.
                entry.Crc = crc.Value;
                stream.Finish();
                stream.Close();
            }
            catch (FileNotFoundException)
            {
                stream.Finish();
                stream.Close();
                File.Delete(zip);
                throw;
            }
            finally
            {
                // Both files are released on every way out, so they can be written or deleted again.
                if (inputStream != null)
                    inputStream.Close();
                stream.Close();
            }
            // The data file is deleted only after a successful upload, so a failed upload, or a
            // merge into a list the server reports missing, leaves it on disk. The zip is always
            // deleted.
            try
            {
                // UploadFile may replace listPk, either with a new key from the server or with
                // null when the target list is missing. The deletion check below sees that updated
                // value.
                UploadFile(zip);
                if (listPk.HasValue && File.Exists(filename))
                    File.Delete(filename);
            }
            finally
            {
                if (File.Exists(zip))
                    File.Delete(zip);
            }
            // Null when a new upload returned none or a merge target was not found; otherwise the
            // key of the list that received the data.
            return listPk;
        }

        /// <summary>
        /// With no listPk, the zip is sent as a new list and the returned key is stored. With a
        /// listPk, the zip is merged into that list, with isFullSync passed as the override flag,
        /// and Epoch is then called for the same list.
        /// </summary>
        protected void UploadFile(String zipName)
        {
            TalmeRiaProxy p = new TalmeRiaProxy();
            p.Host = host;
            try
            {
                Logger.Log("Uploading " + zipName + " User: " + user + " custpk: " + customerPk + " storepk:" +
                    storePk + " mapPk: " + mapPk);
                if (!listPk.HasValue)
                    listPk = p.UploadFile(zipName, "", user, pass, customerPk, storePk, companyPk, mapPk, null);
                else
                {
                    Logger.Log("Merging into listpk: " + listPk + ".  Override on TalmeRia: " + isFullSync);
                    p.MergeCurrent(zipName, user, pass, customerPk, storePk, companyPk, listPk.Value, isFullSync);
                    p.Epoch(user, pass, customerPk, storePk, companyPk, listPk.Value);
                }
            }
            catch (WebException)
            {
                throw;
            }
            catch (LoginException)
            {
                throw;
            }
            catch (Exception e)
            {
                //Not really a problem, probably a check pack was aborted or deleted.
                //Don't want to forward the exception.
                if (e.Message.Contains("javax.ejb.ObjectNotFoundException: " + listPk))
                {
                    Logger.Log("Listpk " + listPk + " not found.");
                    // Clearing the key makes Flush return null and keeps the data file on disk.
                    listPk = null;
                }
                else
                    throw;
            }
        }

        public int Length()
        {
            // Rows written since construction. This count is not reset by Flush.
            return itemsWritten;
        }

        public void Close()
        {
            if (!clean)
            {
                // Each step is wrapped separately so that one failing step does not stop the later
                // ones from running.
                try
                {
                    streamWriter.Flush();
                }
                catch (Exception) { }
                try
                {
                    streamWriter.Close();
                }
                catch (Exception) { }
                try
                {
                    fileStream.Close();
                }
                catch (Exception) { }
                // Marks the writer closed, which makes repeated Close calls no-ops and makes Put
                // throw.
                clean = true;
            }
        }

        public virtual void RemoveFiles()
        {
            // Closes first so the open file handle does not block the delete. Only the data file
            // is removed; Flush already deletes the zip.
            Close();
            if (File.Exists(filename))
                File.Delete(filename);
        }
    }
}
