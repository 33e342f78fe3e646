/*
 * Reads address records one at a time from a CSV export, taken either from a zip archive or from a
 * stream that a caller-supplied handler opens. Each constructor runs the stream handler once, only
 * to count records. GetNext then opens a second stream on its first call, checks the header row
 * against the expected column names, and maps each later row into a BasicOutputAddress with its
 * answer and input parts. GetNext returns null when rows run out or the source file is missing,
 * and Close releases the reading stream.
 */
namespace TalmeRia.Integration
{
    using System;
    using System.Collections;
    using System.IO;
    using TalmeRia.Core;
    using TalmeRia.IO;
    using TalmeRia.Util;
    using ICSharpCode.SharpZipLib.Checksum;
    using ICSharpCode.SharpZipLib.Zip;
    using Exception = System.Exception;

    /// <summary>
    /// Reads addresses from a csv export (usually inside a zip file).
    /// </summary>
    public class BatchReader : IIntegrationReader
    {
        /// <summary>
        /// Leaves createStream unset, so a subclass must call InitReader before GetNext or Length
        /// can work.
        /// </summary>
        protected BatchReader() { }

        public BatchReader(String zipName) {
            InitReader(zipName);
        }

        /// <summary>
        /// The handler opens the zip and skips entries named export-response.txt, leaving the
        /// stream on the first other entry. If every entry has that name, the loop ends at the end
        /// of the archive. CountItems then runs the handler once.
        /// </summary>
        protected void InitReader(String zipName) {
            createStream = (o) =>
            {
                // A missing zip throws FileNotFoundException. Inside GetNext that makes it return
                // null, but during construction (through CountItems) it propagates to the caller.
                ZipInputStream zipInputStream = new ZipInputStream(File.Open(zipName, FileMode.Open));
                ZipEntry entry;
                while ((entry = zipInputStream.GetNextEntry()) != null)   
                    if (entry.Name != "export-response.txt")
                        break;
                return zipInputStream;
            };
            CountItems();
        }

        /// <summary>
        /// The handler is called with info each time a stream is needed: once here for counting,
        /// and once more on the first GetNext.
        /// </summary>
        public BatchReader(CreateStreamHandler createStreamHandler, object info) {
            createStream = createStreamHandler;
            createStreamInfo = info;
            CountItems();
        }

        private Stream stream;
        private CreateStreamHandler createStream;
        private Object createStreamInfo;
        private CsvReader reader;
        /// <summary>
        /// Set once by CountItems during construction and not changed as records are read.
        /// </summary>
        private int length;
        /// <summary>
        /// Set by Close so that a second Close does nothing.
        /// </summary>
        private bool clean;

        /// <summary>
        /// Header names the export must supply. The array is sorted in place on the first read so
        /// it can be compared with a sorted copy of the file's header.
        /// </summary>
        private String[] expectedKeys = new String[]
            {"Userdata","Userdata2","Userdata3","Userdata4","Userdata5","Userdata6","Userdata7","Userdata8",
            "Deliveryaddressline1answer","Deliveryaddressline2answer","Citynameanswer","Statecodeanswer","Zipplus4answer","Firmnameanswer", "Unparsednameinput", "Foreignid",
            "Deliveryaddressline1input","Deliveryaddressline2input","Citynameinput","Statecodeinput","Zipcodeinput","Zip4addoninput","Firmorrecipientinput","Lastlineinput",
            "Foreignid","Unparsednameinput","Firstnameinput","Middlenameinput","Lastnameinput","Dpvconfirmationind", "Nameinputparsedyn","Modified","Listpk","Zipclasstype",
            "Dpvfootnote1", "Dpvfootnote2", "Dpvfootnote3"
            };

        public BasicOutputAddress GetNext()
        {
            BasicOutputAddress address = null;
            try
            {
            // Only the first call opens the stream and validates the header; later calls just read
            // the next row.
            if (stream == null)
            {
                stream = createStream(createStreamInfo);
                reader = new CsvReader(stream);
                String[] keys = reader.GetNextRecord();
                // A source with no header row at all is reported as an empty list, not as a format
                // error.
                if (keys == null)
                    throw new TalmeRia.Exceptions.EmptyListException("Import list from TalmeRia is empty");
                Array.Sort(expectedKeys);

                // The original keys keep the file's column order for SetKeys below; the sorted
                // clone is used only for the comparison.
                String[] sortedKeys = (String[])keys.Clone();
                Array.Sort(sortedKeys);

                //Check headers.
                if (!DsArray.Contains(sortedKeys, expectedKeys))
                {
                    // The details text lists both sorted headers, each name followed by ", ". For
                    // example, file columns Zip,City give "City, Zip, ".
                    Exception invalidExportHeader = new ExportFormatException("Invalid export header in csv.");
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    foreach (string key in sortedKeys)
                    {
                        sb.Append(key);
                        sb.Append(", ");
                    }
                    String s = sb.ToString();
                    // Empties the builder so the expected names can be listed with the same
                    // instance.
                    sb.Remove(0, s.Length);
                    foreach (string key in expectedKeys)
                    {
                        sb.Append(key);
                        sb.Append(", ");
                    }
                    String s2 = sb.ToString();
                    invalidExportHeader.Data.Add("details", "Had header (" + s + ") but was expecting (" + s2 + ") after sorting both headers");
                    throw invalidExportHeader;
                }
                
                // From here on, rows are returned as maps keyed by these header names.
                reader.SetKeys(keys);
                
            }
            // A null map means there are no more rows, so address stays null and the caller sees
            // null.
            Hashtable keyToPropertyMap = reader.GetRecordAsMap();
            if (keyToPropertyMap != null)
            {
                address = new BasicOutputAddress();

                // A Hashtable lookup of a missing key yields null, so an absent column simply
                // leaves the property null.
                address.Userdata = (String)keyToPropertyMap["Userdata"];
                address.Userdata2 = (String)keyToPropertyMap["Userdata2"];
                address.Userdata3 = (String)keyToPropertyMap["Userdata3"];
                address.Userdata4 = (String)keyToPropertyMap["Userdata4"];
                address.Userdata5 = (String)keyToPropertyMap["Userdata5"];
                address.Userdata6 = (String)keyToPropertyMap["Userdata6"];
                address.Userdata7 = (String)keyToPropertyMap["Userdata7"];
                address.Userdata8 = (String)keyToPropertyMap["Userdata8"];
                
                // Only the first Userdata is copied into Inputs; Userdata2 to Userdata8 are set on
                // the address alone.
                address.Inputs.Userdata = address.Userdata;
                address.DeliveryLine1 = (String)keyToPropertyMap["Deliveryaddressline1answer"];
                address.DeliveryLine2 = (String)keyToPropertyMap["Deliveryaddressline2answer"];
                address.City = (String)keyToPropertyMap["Citynameanswer"];
                address.State = (String)keyToPropertyMap["Statecodeanswer"];
                address.ZipCode = (String)keyToPropertyMap["Zipplus4answer"];
                address.RecipientOrFirm = (String)keyToPropertyMap["Firmnameanswer"];
                address.UnparsedName = (String)keyToPropertyMap["Unparsednameinput"];
                address.ForeignId = (String)keyToPropertyMap["Foreignid"];

                // Built from the answer parts, for example "Springfield", "IL", "62704-1234" gives
                // "Springfield IL 62704-1234". A null part becomes an empty string between the
                // spaces.
                address.Lastline = address.City + " " + address.State + " " + address.ZipCode;

                address.Inputs.DeliveryLine1 = (String)keyToPropertyMap["Deliveryaddressline1input"];
                address.Inputs.DeliveryLine2 = (String)keyToPropertyMap["Deliveryaddressline2input"];
                address.Inputs.City = (String)keyToPropertyMap["Citynameinput"];
                address.Inputs.State = (String)keyToPropertyMap["Statecodeinput"];
                // For example "62704" and "1234" give "62704-1234". If the add-on is missing, null
                // concatenates as empty and the result is "62704-".
                address.Inputs.ZipCode = (String)keyToPropertyMap["Zipcodeinput"] + "-" + (String)keyToPropertyMap["Zip4addoninput"];
                address.Inputs.RecipientOrFirm = (String)keyToPropertyMap["Firmorrecipientinput"];
                address.Inputs.Lastline = (String)keyToPropertyMap["Lastlineinput"];
                address.Inputs.ForeignId = (String)keyToPropertyMap["Foreignid"];
                address.Inputs.UnparsedName = (String)keyToPropertyMap["Unparsednameinput"];
                address.Inputs.First = (String)keyToPropertyMap["Firstnameinput"];
                address.Inputs.Middle = (String)keyToPropertyMap["Middlenameinput"];
                address.Inputs.Last = (String)keyToPropertyMap["Lastnameinput"];
                
                // The output name parts are taken from the input columns; the export has no
                // separate name answers.
                address.First = address.Inputs.First;
                address.Middle = address.Inputs.Middle;
                address.Last = address.Inputs.Last;

                address.DpvFootnote1 = (String)keyToPropertyMap["Dpvfootnote1"];
                address.DpvFootnote2 = (String)keyToPropertyMap["Dpvfootnote2"];
                address.DpvFootnote3 = (String)keyToPropertyMap["Dpvfootnote3"];

                address.ZipClassType = (String)keyToPropertyMap["Zipclasstype"];
                String pk = (String)keyToPropertyMap["Listpk"];
                long pkLong;
                // ListPk is set only for a valid Int64, so "42" gives 42, while text such as "abc"
                // or an empty value leaves both ListPk fields at their default.
                if (pk != null && Int64.TryParse(pk, out pkLong))
                {
                    address.ListPk = pkLong;
                    address.Inputs.ListPk = pkLong;
                }

                String dpv = (String)keyToPropertyMap["Dpvconfirmationind"];
                // Only the first character is kept, for example "Y" gives 'Y'. An empty or absent
                // value leaves DpvConfInd unchanged.
                if (dpv != null && dpv.Length > 0)
                {
                    address.DpvConfInd = dpv[0];
                }

                //Null/empty mean autoparse
                if ((String)keyToPropertyMap["Nameinputparsedyn"] != null && (String)keyToPropertyMap["Nameinputparsedyn"] != string.Empty)
                    address.Inputs.NameInputParsedInd = true;
                else address.Inputs.NameInputParsedInd = false;


                // DateTime.Parse throws FormatException on text it cannot read. That exception is
                // not caught here, so it reaches the caller.
                String modified = (String)keyToPropertyMap["Modified"];
                if (modified != TalmeRia.Utils.StringEmptyOrNull)
                    address.ModifiedLocal = DateTime.Parse(modified);
            }
            }
            catch (ICSharpCode.SharpZipLib.SharpZipBaseException e)
            {
                // Zip library errors are rethrown as EmptyListException, with the original kept as
                // the inner exception.
                throw new TalmeRia.Exceptions.EmptyListException(e.Message, e);
            }
            catch (FileNotFoundException)  //This happens when the remote file does not exist.
            {
                // The caller cannot tell this apart from reaching the end of the rows, since both
                // return null.
                return null;
            }
            return address;
        }

        public int Length()
        {
            // The count taken at construction; it does not shrink as GetNext reads rows.
            return length; 
        }

        public void Close()
        {
            // Any error while closing is swallowed, and the reader is marked clean so later calls
            // do nothing.
            if (!clean)
            {
                try
                {
                    stream.Close();
                }
                catch (Exception) { }
                clean = true;
            }
        }

        public void RemoveFiles()
        {
            // Always throws; this reader never deletes its source.
            throw new NotSupportedException("RemoveFiles is not supported");
        }

        private void CountItems()
        {
            // Uses its own stream, which is disposed here, so counting does not move the stream
            // that GetNext reads from.
            using (Stream s = createStream(createStreamInfo))
            {
                CsvReader reader = new CsvReader(s);
                length = reader.Count;
            }
        }
    }

}
