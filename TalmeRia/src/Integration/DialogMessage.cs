namespace TalmeRia.Integration
{
    /// <summary>
    /// The title and the message of a synchronization dialog.
    /// </summary>
    public class DialogMessage
    {
        private string title;
        private string message;

        public DialogMessage(string title, string message)
        {
            this.title = title;
            this.message = message;
        }

        public string Title
        {
            get { return title; }
        }

        public string Message
        {
            get { return message; }
        }
    }
}
