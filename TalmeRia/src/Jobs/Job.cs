using System.Collections.Generic;
using System.Text;
using TalmeRia.Core;

namespace TalmeRia.Jobs
{
    /// <summary>
    /// All jobs derive from this class.
    /// </summary>
    public abstract class Job
    {
        #region protected member variables

        /// <summary>
        /// The name of this job is jobname.
        /// </summary>
        protected string jobname;

        /// <summary>
        /// This is the credential of the list this job works on. ToString prints it.
        /// </summary>
        protected ListCredential listCredential;
        
        #endregion
        
        #region public member variables
        
        /// <summary>
        /// Has this job finished.
        /// </summary>
        public bool IsDone;

        /// <summary>
        /// Should this job be terminated immediately.
        /// </summary>
        public bool Kill;

        #endregion

        #region constructors

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="jobname"></param>
        /// <param name="listCredential"></param>
        public Job(string jobname, ListCredential listCredential)
        {
            this.jobname = jobname;
            this.listCredential = listCredential;
        }

        #endregion

        #region methods
        
        /// <summary>
        /// Override this to initialize the job.
        /// </summary>
        public abstract void Init();

        /// <summary>
        /// Override this to do the work.
        /// </summary>
        public abstract void Run();
        
        public abstract void Shutdown();

        /// <summary>
        /// Returns string representation of this object.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            
            // base.ToString() gives the concrete job's type name, so the output identifies which
            // kind of job it is.
            sb.AppendLine(base.ToString());
            sb.AppendLine("Jobname: " + this.jobname);
            sb.AppendLine("List: " + listCredential);
            sb.AppendLine("IsDone: " + this.IsDone);
            sb.AppendLine("Kill: " + this.Kill);

            return sb.ToString();
        }

        #endregion
    }
}
