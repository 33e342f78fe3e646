using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TalmeRia.Gui
{
	/// <summary>
	/// Shows a piece of HTML as text: line breaks are kept and other markup is dropped, since
	/// Mono's WebBrowser has no engine to draw it.
	/// </summary>
	public class Browser : Form
	{
		private TextBox page = new TextBox();

		public Browser(string html)
		{
			Text = Properties.Resources.DAQI_Title;
			ClientSize = new System.Drawing.Size(400, 300);
			page.Multiline = true;
			page.ReadOnly = true;
			page.ScrollBars = ScrollBars.Vertical;
			page.Dock = DockStyle.Fill;
			string text = Regex.Replace(html, @"<br\s*/?>(\r?\n)?", Environment.NewLine, RegexOptions.IgnoreCase);
			page.Text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", ""));
			Controls.Add(page);
		}
	}
}
