// Stands in for the policy classes of WSE 3.0 (Microsoft.Web.Services3.Design).
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Web.Services3.Design
{
    public abstract class PolicyAssertion
    {
    }

    /// <summary>
    /// Asks for a username token in the message; the transport (https) protects it.
    /// </summary>
    public class UsernameOverTransportAssertion : PolicyAssertion
    {
    }

    public class Policy
    {
        private Collection<PolicyAssertion> assertions;

        public Policy(params PolicyAssertion[] assertions)
        {
            this.assertions = new Collection<PolicyAssertion>(new List<PolicyAssertion>(assertions));
        }

        public Collection<PolicyAssertion> Assertions
        {
            get { return assertions; }
        }
    }
}
