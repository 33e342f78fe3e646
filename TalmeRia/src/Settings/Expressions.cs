/*
 * Caches compiled XPath expressions by their text, compiling each once through a navigator over an
 * empty XmlDocument and handing out clones.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.XPath;

namespace TalmeRia.Settings {
	class Expressions {
		static private Hashtable expressions;
		static private XmlDocument doc;
		static private XPathNavigator nav;

		static Expressions() {
			expressions = new Hashtable();
			doc = new XmlDocument();
			nav = doc.CreateNavigator();
		}

		public static XPathExpression GetCompiledExpression(string xpath) {
			if(!expressions.Contains(xpath)) {
				CompileExpression(xpath);
			}
			// Callers get a clone, so SetContext or AddSort on it leaves the cached copy
			// untouched.
			return ((XPathExpression)expressions[xpath]).Clone();
		}

		/// <summary>
		/// Compiled xpaths are a bit faster
		/// </summary>
		/// <param name="xpath"></param>
		/// <returns></returns>
		public static void CompileExpression(string xpath) {
			XPathExpression expression = nav.Compile(xpath);
			expressions.Add(xpath, expression);
		}
	}
}
