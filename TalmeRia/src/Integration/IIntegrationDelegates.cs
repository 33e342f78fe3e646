/*
 * Delegate types for error reports and per-address import or export notifications.
 */
namespace TalmeRia.Integration
{
    public delegate void ErrorEvent(object sender, ErrorEventArgs error);
    public delegate void ImportExportEvent(object sender, ImportExportRecordEventArgs args);
}
