/*
 * Holds a name paired with an integer key, as a plain settings value with read/write properties.
 */
namespace TalmeRia.Settings
{
    public class NameValuePair
    {
        private string _name;
        private int _pk;

        /// <summary>
        /// Starts with an empty name and a key of zero rather than null values.
        /// </summary>
        public NameValuePair()
        {
            _name = "";
            _pk = 0;
        }

        #region Accessors

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int PrimaryKey
        {
            get { return _pk; }
            set { _pk = value; }
        }

        #endregion
    }
}
