using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace TalmeRia.Tests.Setup
{
    /// <summary>
    /// Drives the program's forms as a user does: runs form code on an STA thread, finds the forms and dialogs the
    /// program opens, and clicks in them on their own thread.
    /// </summary>
    internal static class Ui
    {
        private static readonly Dictionary<TalmeRia.Core.Monitor, Thread> uiThreads = new Dictionary<TalmeRia.Core.Monitor, Thread>();

        /// <summary>
        /// Runs the action on a new STA thread, as the program's UI thread is, and rethrows what it throws.
        /// </summary>
        public static void Sta(Action action)
        {
            ExceptionDispatchInfo failure = null;
            Thread thread = new Thread(() =>
            {
                try { action(); }
                catch (Exception e) { failure = ExceptionDispatchInfo.Capture(e); }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null) failure.Throw();
        }

        /// <summary>
        /// Starts the program's tray form on its own UI thread, runs whileStarting (e.g. answering the start-up's
        /// dialogs) and waits until the start-up made the JobControl.
        /// </summary>
        public static TalmeRia.Core.Monitor StartMonitor(Action whileStarting = null)
        {
            // A process starts the program once: the updater the start-up makes is a singleton that refuses a second.
            typeof(TalmeRia.Core.Monitor).Assembly.GetType("TalmeRia.Update.AutoUpdater").GetField("self", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            TalmeRia.Core.Monitor monitor = null;
            Thread ui = new Thread(() => { monitor = new TalmeRia.Core.Monitor(); Application.Run(monitor); });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            if (whileStarting != null) whileStarting();
            Until(() => monitor != null && monitor.JobControl != null);
            uiThreads[monitor] = ui;
            return monitor;
        }

        /// <summary>
        /// Ends the program as its Exit menu item does, unless it was already asked to end, and waits until its UI thread
        /// is gone, so that the end of its message loop does not end the next start's.
        /// </summary>
        public static void Quit(TalmeRia.Core.Monitor monitor, bool ending = false)
        {
            if (!ending)
                monitor.Quit();
            try
            {
                Until(() => !uiThreads[monitor].IsAlive);
            }
            catch (TimeoutException)
            {
                // The program does not end: it must not outlive the test that failed here.
                uiThreads[monitor].Abort();
                throw;
            }
        }

        /// <summary>
        /// Waits for an open form of type T (its title matching, when one is given) that is shown.
        /// </summary>
        public static T WaitFor<T>(string title = null) where T : Form
        {
            T found = null;
            Until(() => (found = Forms().OfType<T>().FirstOrDefault(f => !f.IsDisposed && f.Visible && (title == null || f.Text == title))) != null);
            return found;
        }

        /// <summary>
        /// Waits for a message box with this title and presses its default button.
        /// </summary>
        public static void Answer(string title)
        {
            Form box = WaitFor<Form>(title);
            box.Invoke(new MethodInvoker(() => ((Button)box.AcceptButton ?? box.Controls.OfType<Button>().First()).PerformClick()));
        }

        public static void Until(Func<bool> condition, int seconds = 60)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); !condition(); Thread.Sleep(100))
                if (DateTime.Now > end) throw new TimeoutException();
        }

        public static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Calls a form's private event handler, as the control wired to it does (for controls without PerformClick).
        /// </summary>
        public static void Handle(object form, string handler)
        {
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });
        }

        /// <summary>
        /// Clicks a grid cell: it becomes the current cell, a check box toggles and a combo opens, filled by the form.
        /// </summary>
        public static void ClickCell(FlexCell.Grid grid, int row, int col)
        {
            DataGridView view = grid.Controls.OfType<DataGridView>().Single();
            view.CurrentCell = view[col, row];
            typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { new DataGridViewCellEventArgs(col, row) });
        }

        /// <summary>
        /// Picks an item of the combo that ClickCell opened.
        /// </summary>
        public static void Pick(FlexCell.Grid grid, int index)
        {
            ComboBox combo = grid.Controls.OfType<DataGridView>().Single().Controls.OfType<ComboBox>().Single();
            combo.SelectedIndex = index;
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(combo, new object[] { EventArgs.Empty });
            combo.DroppedDown = false;
        }

        private static Form[] Forms()
        {
            try { return Application.OpenForms.Cast<Form>().ToArray(); }
            catch (InvalidOperationException) { return new Form[0]; }
        }
    }
}
