/*
 * Records one version change, with its from and to versions, an update type and a UTC timestamp,
 * and reads and writes it as XML. The Version fields are hidden from the serializer and carried as
 * strings through proxy properties. The timestamp is stored in UTC, with a local-time view on top.
 * A single static XmlSerializer is created lazily by either constructor or by Save and Load, and
 * instances sort by timestamp.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using TalmeRia.Util;
using TalmeRia.Update;
using TalmeRia.Logs;

namespace TalmeRia.Settings
{
	public class UpdateInfo : IComparable
	{
        private Version fromVersion;
        private Version toVersion;
        private UpdateType lastUpdateType;
        private DateTime date;
        private static XmlSerializer serializer;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fromVersion"></param>
        /// <param name="toVersion"></param>
        public UpdateInfo(Version fromVersion, Version toVersion)
        {
            this.fromVersion = fromVersion;
            this.toVersion = toVersion;
            this.date = DateTime.UtcNow;

            // Built from this.GetType(), so whichever instance is constructed first, base or
            // derived, fixes the type the shared serializer handles.
            if (serializer == null)
            {
                serializer = new XmlSerializer(this.GetType());
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
		public UpdateInfo()
		{
            // The deserializer calls this constructor, so a document with no Date element keeps
            // the time the object was created.
            this.date = DateTime.UtcNow;

            if (serializer == null)
            {
                serializer = new XmlSerializer(this.GetType());
            }
		}

        [XmlIgnore]
        public Version FromVersion
        {
            get
            {
                return fromVersion;
            }
            set
            {
                fromVersion = value;
            }
        }

        [XmlIgnore]
        public Version ToVersion
        {
            get
            {
                return toVersion;
            }
            set
            {
                toVersion = value;
            }
        }

        [XmlElement(ElementName = "FromVersion")]
        public string FromVersionString
        {
            get
            {
                if (fromVersion != null)
                {
                    return fromVersion.ToString();
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Null and empty both give a null version. Anything else is parsed, so "1.2.3"
                // becomes version 1.2.3, and a string that can't be parsed throws, which Load
                // catches and turns into null.
                if (value != null && value != "")
                {
                    fromVersion = new Version(value);
                }
                else
                {
                    fromVersion = null;
                }
            }
        }

        [XmlElement(ElementName = "ToVersion")]
        public string ToVersionString
        {
            get
            {
                if (toVersion != null)
                {
                    return toVersion.ToString();
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (value != null && value != "")
                {
                    toVersion = new Version(value);
                }
                else
                {
                    toVersion = null;
                }
            }
        }

        public UpdateType LastUpdateType
        {
            get
            {
                return lastUpdateType;
            }
            set
            {
                lastUpdateType = value;
            }
        }

        [XmlElement(ElementName = "Date")]
        public DateTime DateUtc
        {
            get
            {
                return date;
            }
            set
            {
                date = value;
            }
        }

        [XmlIgnore]
        public DateTime DateLocal
        {
            get
            {
                return this.date.ToLocalTime();
            }
            set
            {
                // ToUniversalTime treats an Unspecified kind as local time, while a value already
                // marked UTC is stored unchanged.
                this.date = value.ToUniversalTime();
            }
        }

        /// <summary>
        /// Replacing this changes what Save and Load use, since they create a serializer only when
        /// none is set.
        /// </summary>
        public static XmlSerializer Serializer
        {
            get
            {
                return serializer;
            }
            set
            {
                serializer = value;
            }
        }

        public static void Save(XmlTextWriter textWriter, UpdateInfo updateInfo)
        {
            if (serializer == null)
            {
                serializer = new XmlSerializer(typeof(UpdateInfo));
            }

            serializer.Serialize(textWriter, updateInfo);
        }

        public static UpdateInfo Load(XmlReader xmlReader)
        {
            if (serializer == null)
            {
                serializer = new XmlSerializer(typeof(UpdateInfo));
            }

            try
            {
                // Returns null, rather than throwing, when the reader is not at an element this
                // serializer recognizes.
                if (serializer.CanDeserialize(xmlReader) == true)
                {
                    return (UpdateInfo)serializer.Deserialize(xmlReader);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                // Any deserialization failure is logged and also reported as null, so callers see
                // the same result as for an unrecognized document.
                Logger.LogException(e);
                return null;
            }
        }

        #region IComparable Members

        /// <summary>
        /// Orders by UTC timestamp, earlier first, and equal timestamps compare as 0. An argument
        /// that is not an UpdateInfo makes the cast throw.
        /// </summary>
        public int CompareTo(object obj)
        {
            UpdateInfo updateInfo = (UpdateInfo)obj;

            return this.DateUtc.CompareTo(updateInfo.DateUtc);
        }

        #endregion
	}
}
