/*
 * Delegate type for showing a titled message as a chosen tooltip kind.
 */
namespace TalmeRia.Logs
{
    public delegate void ShowMessage(string title, string error, ToolTipType type);
}
