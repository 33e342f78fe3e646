using TalmeRia.Core;
using System;

namespace TalmeRia.Integration
{
    /// <summary>
    /// Encapsulates the necessary information across a SynchronizationStateChange to a modal dialog
    /// that doesn't lock the thread.
    /// </summary>
    public class SyncStateChangeEventArgs : EventArgs
    {
        private SynchronizationStates syncState;
        private OutputCode rejectCode;
        private DialogMessage syncMessage;
        private DialogMessage rejectMessage;

        /// <summary>
        /// This constructor is internal, so only code in this assembly can set the state and code.
        /// Other code has the message-only constructor below.
        /// </summary>
        internal SyncStateChangeEventArgs(SynchronizationStates syncState, OutputCode rejectCode, DialogMessage syncMessage, DialogMessage rejectMessage)
        {
            this.syncState = syncState;
            this.rejectCode = rejectCode;
            this.SyncMessage = syncMessage;
            this.RejectMessage = rejectMessage;
        }

        /// <summary>
        /// Carries only a message, e.g. "Uploading file"; the state and the code keep their default.
        /// </summary>
        public SyncStateChangeEventArgs(string stateMessage)
        {
            this.syncMessage = new DialogMessage(string.Empty, stateMessage);
        }

        /// <summary>
        /// Gets the synchronization state.
        /// </summary>
        public SynchronizationStates SyncState { get { return syncState; } }

        /// <summary>
        /// Gets the % success of reject code from the SynchronizationStateChange
        /// </summary>
        public OutputCode RejectCode { get { return rejectCode; } }

        /// <summary>
        /// Gets the DialogMesssage that contains the title and the synchronization message
        /// </summary>
        public DialogMessage SyncMessage
        {
            get { return syncMessage; }
            set { syncMessage = value; }
        }

        /// <summary>
        /// The two messages have public setters while SyncState and RejectCode are read-only, so a
        /// handler can replace the dialog text but not the state.
        /// </summary>
        public DialogMessage RejectMessage
        {
            get { return rejectMessage; }
            set { rejectMessage = value; }
        }
    }
}
