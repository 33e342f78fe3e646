/*
 * The kinds of tooltip that a ShowMessage callback can be asked to display.
 */
namespace TalmeRia.Logs
{
    public enum ToolTipType
    {
        Error, Info, None, Warning, Fatal
    }
}
