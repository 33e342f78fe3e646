using System;
using TalmeRia.Core;

namespace TalmeRia.Jobs
{
    /// <summary>
    /// The export job (QuickBooks list to the service). Placeholder: the behaviour comes with issue 9.
    /// </summary>
    public class ExtractJob : Job
    {
        public ExtractJob(string jobname, ListCredential cred) : base(jobname, cred) { }

        public override void Init() { throw new NotImplementedException(); }

        public override void Run() { throw new NotImplementedException(); }

        public override void Shutdown() { throw new NotImplementedException(); }
    }
}
