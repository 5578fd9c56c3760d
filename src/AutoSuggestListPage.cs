/*
 * Serves a list of suggestions as a small XML document in place of normal page output, with every
 * list setting and item kept on the AutoSuggestList field. OnLoad marks the response as XML, then
 * Render writes the items between listdata tags, joined by ItemDelimiter. If any item's text
 * differs from its value, each item is written as its text, then TextValueDelimiter, then its
 * value. The public properties only forward to AutoSuggestList, so that field must be set before
 * any of them is used.
 */
using System;
using System.Security;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls.Adapters;

namespace AutoSuggest
{
	public class AutoSuggestListPage : System.Web.UI.Page
	{
		/// <summary>
		/// Backs every property below; while it is null, each property access throws.
		/// </summary>
		protected AutoSuggestList AutoSuggestList;

		protected override void OnLoad (EventArgs e)
		{
			// Added before base.OnLoad, so the header is in place before any load handlers or
			// rendering run.
			Response.AddHeader ("Content-Type", "text/xml");
			base.OnLoad (e);
		}

		protected override void Render (System.Web.UI.HtmlTextWriter output)
		{
			if (!this.DesignMode) {
				output.WriteLine ("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
				output.WriteLine ("<listdata>");

				// One mismatch switches the whole list to pairs, so the scan stops at the first.
				// For ("a","a") and ("b","2") every item, including "a", is written as a pair.
				bool needsTextValuePair = false;
				foreach (ListItem listItem in Items) {
					if (listItem.Text != listItem.Value) {
						needsTextValuePair = true;
						break;
					}
				}

				// With an item delimiter ";" and a pair delimiter "|", the items ("a","1") and
				// ("b","b") are written as "a|1;b|b". Texts and values are escaped for XML.
				if (needsTextValuePair) {
					// Only the first item omits the leading delimiter, so no delimiter trails the
					// last. An empty Items leaves nothing between the tags.
					for (int i = 0; i < Items.Count; ++i) {
						if (i == 0) {
							output.Write (SecurityElement.Escape (Items [i].Text) + TextValueDelimiter + SecurityElement.Escape (Items [i].Value));
						} else if (i != (Items.Count - 1)) {
							output.Write (ItemDelimiter + SecurityElement.Escape (Items [i].Text) + TextValueDelimiter + SecurityElement.Escape (Items [i].Value));
						} else {
							output.Write (ItemDelimiter + SecurityElement.Escape (Items [i].Text) + TextValueDelimiter + SecurityElement.Escape (Items [i].Value));
						}
					}
				} else {
					for (int i = 0; i < Items.Count; ++i) {
						if (i == 0) {
							output.Write (SecurityElement.Escape (Items [i].Text));
						} else if (i != (Items.Count - 1)) {
							output.Write (ItemDelimiter + SecurityElement.Escape (Items [i].Text));
						} else {
							output.Write (ItemDelimiter + SecurityElement.Escape (Items [i].Text));
						}
					}
				}
		
				// The items share one line, and the closing tag goes on the next.
				output.Write (Environment.NewLine + "</listdata>");
			} else if (this.DesignMode) {
				// In the designer the page renders its controls as usual.
				base.Render (output);
			}
		}


		public string TextValueDelimiter {
			get {
				return AutoSuggestList.TextValueDelimiter;
			}
			set {
				AutoSuggestList.TextValueDelimiter = value;
			}
		}

		public string ItemDelimiter {
			get {
				return AutoSuggestList.ItemDelimiter;
			}
			set {
				AutoSuggestList.ItemDelimiter = value;
			}
		}

		/// <summary>
		/// Render reads the items from here.
		/// </summary>
		public ListItemCollection Items {
			get {
				return AutoSuggestList.Items;
			}
		}

		public string DataSourceID {
			get {
				return AutoSuggestList.DataSourceID;
			}

			set {
				AutoSuggestList.DataSourceID = value;
			}
		}

		public string DataMember {
			get {
				return AutoSuggestList.DataMember;
			}

			set {
				AutoSuggestList.DataMember = value;
			}
		}

		public string DataTextField {
			get {
				return AutoSuggestList.DataTextField;
			}

			set {
				AutoSuggestList.DataTextField = value;
			}
		}

		public string DataTextFormatString {
			get {
				return AutoSuggestList.DataTextFormatString;
			}

			set {
				AutoSuggestList.DataTextFormatString = value;
			}
		}


		public string DataValueField {
			get {
				return AutoSuggestList.DataValueField;
			}

			set {
				AutoSuggestList.DataValueField = value;
			}
		}
	}
}
