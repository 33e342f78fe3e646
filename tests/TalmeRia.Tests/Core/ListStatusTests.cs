/*
 * Checks the List Status window after a sync. It integrates one list, runs a sync through the
 * monitor and opens the window from the tray menu. The grid is then read through a private field
 * found by reflection. All grid work runs inside monitor.Invoke so it happens on the monitor's UI
 * thread, and the monitor is quit in finally however the asserts end.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TalmeRia.Gui;
using TalmeRia.Settings;
using TalmeRia.Tests.Service;
using TalmeRia.Tests.Setup;
using TalmeRia.Tests.Sync;
using Xunit;
using Monitor = TalmeRia.Core.Monitor;

namespace TalmeRia.Tests.Core
{
    [Collection("Server")]
    public class ListStatusTests
    {
        private readonly ServerFixture server;

        public ListStatusTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void ShowsTheListsFiguresAfterASyncAndCollapsesTheCompany()
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            Monitor monitor = Ui.StartMonitor();
            try
            {
                // The list's report object is held here and read only after the sync, inside the
                // Invoke below.
                SyncReport report = env.Integrate("Vendor").Lists["Vendor"].Report;
                ExportTests.SynchronizeNow(monitor);
                monitor.Invoke(new MethodInvoker(monitor.Notify.ContextMenu.MenuItems.Cast<MenuItem>().First(m => m.Text == "List Status").PerformClick));
                monitor.Invoke(new MethodInvoker(() =>
                {
                    ListStatus status = Application.OpenForms.OfType<ListStatus>().Single();
                    FlexCell.Grid grid = (FlexCell.Grid)typeof(ListStatus).GetField("grid1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(status);

                    // Row 3 is the company, row 4 its one list.
                    Assert.Equal("Vendor", grid.Cell(4, 2).Text);
                    // Columns 4, 5, 6, 7, 8 and 10 of the list's row are compared in order with
                    // imported, updated, zero, good (total minus bad), bad and total; for example
                    // 3 items with 1 bad would give 2 in column 7.
                    Assert.Equal(new[] { report.ImportProcessed, report.Updated, 0, report.TotalItems - report.BadAddresses, report.BadAddresses, report.TotalItems }.Select(n => n.ToString()),
                        new[] { 4, 5, 6, 7, 8, 10 }.Select(c => grid.Cell(4, c).Text));
                    Assert.Equal(3, report.TotalItems);
                    Assert.Equal(3, report.ImportProcessed);

                    DataGridView view = grid.Controls.OfType<DataGridView>().Single();
                    // The company cell is selected before the private click handler is called, so
                    // the handler acts on the company row; the assert below shows that this hides
                    // its list row 4.
                    view.CurrentCell = view[1, 3];
                    typeof(ListStatus).GetMethod("grid1_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(status, new object[] { grid, EventArgs.Empty });
                    Assert.False(grid.Row(4).Visible);
                    status.Close();
                }));
            }
            finally
            {
                Ui.Quit(monitor);
            }
        }
    }
}
