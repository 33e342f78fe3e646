using System.IO;

namespace TalmeRia.IO
{
    /// <summary>
    /// This class encapsulates a duo stream event MethodInvoker to delegate the
    /// stat calculation to a FileStreamStatCalculator object
    /// </summary>
    public delegate void StatStreamEventHandler(StatStreamEvent evt);

    /// <summary>
    /// The info argument is untyped, so the handler must cast it itself.
    /// </summary>
    public delegate Stream CreateStreamHandler(object info);
}
