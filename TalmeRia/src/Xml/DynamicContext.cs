using System.Collections;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace TalmeRia.Xml.XPath
{
	/// <summary>
	/// An XPath context whose variables are set at run time, e.g. $id in a user mapping query.
	/// Functions other than the XPath core ones are not known.
	/// </summary>
	public class DynamicContext : XsltContext
	{
		private Hashtable variables = new Hashtable();

		public void SetVariable(string name, object value)
		{
			variables[name] = new Variable(value);
		}

		public override IXsltContextVariable ResolveVariable(string prefix, string name)
		{
			Variable variable = (Variable)variables[name];
			if (variable == null)
				throw new XPathException("Undefined variable $" + name);
			return variable;
		}

		public override IXsltContextFunction ResolveFunction(string prefix, string name, XPathResultType[] argTypes)
		{
			return null;
		}

		public override bool Whitespace
		{
			get { return true; }
		}

		public override bool PreserveWhitespace(XPathNavigator node)
		{
			return true;
		}

		public override int CompareDocument(string baseUri, string nextbaseUri)
		{
			return 0;
		}

		private class Variable : IXsltContextVariable
		{
			private object value;

			public Variable(object value)
			{
				this.value = value;
			}

			public object Evaluate(XsltContext context)
			{
				return value;
			}

			public bool IsLocal
			{
				get { return false; }
			}

			public bool IsParam
			{
				get { return false; }
			}

			public XPathResultType VariableType
			{
				get { return value is string ? XPathResultType.String : XPathResultType.Any; }
			}
		}
	}
}
