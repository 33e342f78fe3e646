/*
 * Keeps one shared collection of pending list detail updates and persists it as XML in a file in
 * the current working directory. Load creates the shared instance on first use, either empty when
 * the file is missing or by deserializing the file, and retries through a decryption stream if the
 * plain read throws. Save writes the object back, and GetNewInstance swaps in an empty instance.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using TalmeRia.Logs;
using TalmeRia.Core;
using TalmeRia.IO;
using TalmeRia.Util.Cryptography;

namespace TalmeRia.Settings
{
    public class PendingListdetailUpdates
    {
        public const string PendingListdetailFile = "PendingDSUpdates.xml";
        private static object syncRoot = new object();
        static PendingListdetailUpdates instance = null;

        static XmlSerializer serializer = new XmlSerializer(typeof(PendingListdetailUpdates));
        
        SynchronizedList<PendingListdetailUpdate> pendingUpdates = new SynchronizedList<PendingListdetailUpdate>();

        /// <summary>
        /// Private, so callers outside the class get the shared instance through Load or
        /// GetNewInstance.
        /// </summary>
        private PendingListdetailUpdates()
        {

        }

        internal void Save()
        {
            lock (syncRoot)
            {
                // FileMode.Create overwrites any existing file, and the XML is written without
                // encryption, so a later Load reads it on the plain path.
                using (FileStream stream = new FileStream(PendingListdetailFile, FileMode.Create))
                {
                    serializer.Serialize(stream, this);
                }
            }
        }

        internal static PendingListdetailUpdates Load()
        {
            lock (syncRoot)
            {
                try
                {
                    // Only the first successful call reads the file; later calls return the cached
                    // instance even if the file has changed since.
                    if (PendingListdetailUpdates.instance == null)
                    {
                        if (!File.Exists(PendingListdetailFile))
                        {
                            PendingListdetailUpdates.instance = new PendingListdetailUpdates();
                        }
                        else
                        {
                            using (FileStream stream = new FileStream(PendingListdetailFile, FileMode.Open))
                            {
                                PendingListdetailUpdates.instance = (PendingListdetailUpdates)serializer.Deserialize(stream);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Reached when the plain read fails; the same file is read again through a
                    // decryption stream that uses the named key container.
                    bool decryptSuccess = false;
                    try
                    {
                        using (FileStream stream = new FileStream(PendingListdetailFile, FileMode.Open))
                        using (Stream decryptedStream = Encryption.CreateDecryptionStream(stream, "DAQI_RSA_KEY_CONTAINER"))
                        {
                            PendingListdetailUpdates.instance = (PendingListdetailUpdates)serializer.Deserialize(decryptedStream);
                            decryptSuccess = true;
                        }
                    }
                    catch (Exception)
                    {
                        decryptSuccess = false;
                    }
                    
                    // If decryption also fails, its own exception is dropped, and the exception
                    // from the plain read is logged and rethrown, with the shared instance left
                    // null.
                    if (decryptSuccess == false)
                    {
                        Logger.LogException(e);
                        throw;
                    }
                }

                return PendingListdetailUpdates.instance;
            }
        }

        /// <summary>
        /// Replaces the shared instance with an empty one without reading or writing the file.
        /// </summary>
        public static PendingListdetailUpdates GetNewInstance()
        {
            PendingListdetailUpdates.instance = new PendingListdetailUpdates();

            return PendingListdetailUpdates.instance;
        }

        public SynchronizedList<PendingListdetailUpdate> PendingUpdates
        {
            get
            {
                return pendingUpdates;
            }
            set
            {
                pendingUpdates = value;
            }
        }
    }
}
