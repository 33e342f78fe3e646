// Stands in for the ThreadMessaging library's ProcessChannel, a named queue between processes
// (on Windows: a memory-mapped file and named semaphores). Here a channel is a spool folder named
// after the channel under the system temp folder. Each message is one file, written under a
// temporary name and then renamed, and messages are read in name (= sending) order. The receiving
// process writes its process id into the folder; Send fails while that process is not running.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace ThreadMessaging
{
    public class ProcessChannel
    {
        private int capacity;
        private int maxBytes;
        private string folder;
        private string receiverFile;
        private bool receiving;

        public ProcessChannel(int capacity, string name, int maxBytes)
        {
            this.capacity = capacity;
            this.maxBytes = maxBytes;
            folder = Path.Combine(Path.GetTempPath(), name);
            receiverFile = Path.Combine(folder, "receiver.pid");
            Directory.CreateDirectory(folder);
        }

        /// <summary>
        /// Queues the message. Throws SemaphoreFailedException if within the timeout no receiver
        /// runs or the channel stays full.
        /// </summary>
        public void Send(string message, TimeSpan timeout)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(message);
            if (bytes.Length > maxBytes)
                throw new ArgumentException("The message is longer than " + maxBytes + " bytes.", "message");
            DateTime deadline = DateTime.UtcNow + timeout;
            while (!ReceiverRuns() || Directory.GetFiles(folder, "*.msg").Length >= capacity)
            {
                if (DateTime.UtcNow >= deadline)
                    throw new SemaphoreFailedException("No receiver took the message on channel " + folder + " in time.");
                Thread.Sleep(2);
            }
            string file = Path.Combine(folder, DateTime.UtcNow.Ticks.ToString("D19") + "-" + Guid.NewGuid().ToString("N"));
            File.WriteAllBytes(file + ".tmp", bytes);
            File.Move(file + ".tmp", file + ".msg");
        }

        /// <summary>
        /// Makes this process the channel's receiver and returns the oldest message, or null if
        /// none arrives within the timeout.
        /// </summary>
        public string Receive(TimeSpan timeout)
        {
            if (!receiving)
            {
                File.WriteAllText(receiverFile, Process.GetCurrentProcess().Id.ToString());
                receiving = true;
            }
            DateTime deadline = DateTime.UtcNow + timeout;
            while (true)
            {
                string[] files = Directory.GetFiles(folder, "*.msg");
                if (files.Length > 0)
                {
                    Array.Sort(files, StringComparer.Ordinal);
                    string message = File.ReadAllText(files[0], Encoding.UTF8);
                    File.Delete(files[0]);
                    return message;
                }
                if (DateTime.UtcNow >= deadline)
                    return null;
                Thread.Sleep(20);
            }
        }

        private bool ReceiverRuns()
        {
            try
            {
                return !Process.GetProcessById(int.Parse(File.ReadAllText(receiverFile))).HasExited;
            }
            catch (Exception)
            {
                // no receiver file yet, or its process has ended
                return false;
            }
        }
    }

    /// <summary>
    /// Send could not place the message in time (the original's semaphore wait timed out).
    /// </summary>
    public class SemaphoreFailedException : Exception
    {
        public SemaphoreFailedException(string message)
            : base(message)
        { }
    }
}
