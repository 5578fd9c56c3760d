using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.IO;
using System.Collections.Specialized;
using System.Drawing;
using System.Web.UI.Design.WebControls;

namespace AutoSuggest {
	/// <summary>
	/// Text is the value property for parameters and validators. Parameters are parsed from inner
	/// markup rather than treated as child controls.
	/// </summary>
	[DefaultProperty("Text")]
	[ControlValueProperty("Text")]
	[ParseChildren(true)]
	[PersistChildren(false)]
	[ToolboxData("<{0}:AutoSuggestTextBox runat=server></{0}:AutoSuggestTextBox>")]
	public class AutoSuggestTextBox : AutoSuggestListBase, IPostBackDataHandler {
		#region Data members
		
		/// <summary>Path to the script file.</summary>
		private string myScriptPath = "~/autosuggest.js";

		/// <summary>Down button (image).</summary>
		private string myDownImagePath = "~/arrow-down.gif";

		/// <summary>Down button (hover image).</summary>
		private string myDownHoverImagePath = "~/arrow-down-d.gif";

		/// <summary>Up button (image).</summary>
		private string myUpImagePath = "~/arrow-up.gif";

		/// <summary>Up button (hover image).</summary>
		private string myUpHoverImagePath = "~/arrow-up-d.gif";

		/// <summary>Drop-down button (image).</summary>
		private string myDropDownImagePath = "~/drop-down.png";

		/// <summary>Drop-down button (hover image).</summary>
		private string myDropDownHoverImagePath = "~/drop-down_h.png";

		/// <summary>Drop-down button (pressed image).</summary>
		private string myDropDownPressedImagePath = "~/drop-down_p.png";

		/// <summary>First delimiter for multiple autocomplete entries. Set both to blank for single autocomplete.</summary>
		private string myMultiSelectDelimiter1 = ";";

		/// <summary>Second delimiter for multiple autocomplete entries. Set both to blank for single autocomplete.</summary>
		private string myMultiSelectDelimiter2 = ",";
		
		/// <summary>Item Background Color</summary>
		private System.Drawing.Color myItemBackColor = System.Drawing.Color.FromArgb(255, 255, 240);

		/// <summary>Arrow Background Color</summary>
		private System.Drawing.Color myArrowBackColor = System.Drawing.Color.FromArgb(101, 98, 145);

		/// <summary>Item Fore Color</summary>
		private System.Drawing.Color myItemForeColor = System.Drawing.Color.Black;

		/// <summary>Text of control</summary>
		private string myText;

		/// <summary>Text of selected Item</summary>
		private string mySelectedText = string.Empty;

		/// <summary>Value of selected Item</summary>
		private string mySelectedValue = string.Empty;
		
		/// <summary>Index of Selected Item</summary>
		private int mySelectedIndex = -1;

		/// <summary>Item Selected Fore Color</summary>
		private System.Drawing.Color mySelectedItemForeColor = System.Drawing.Color.FromArgb(240, 0, 0);

		/// <summary>Item Selected Back Color</summary>
		private System.Drawing.Color mySelectedItemBackColor = System.Drawing.Color.FromArgb(214, 215, 231);

		/// <summary>Item Font Name</summary>
		private string myItemFontNames = "verdana,arial,helvetica";

		/// <summary>Item Font Size</summary>
		private Unit myItemFontSize = Unit.Parse("10px");

		/// <summary>AutoComplete Timeout, in milliseconds.  0: Autocomplete never times out</summary>
		private int myTimeOut = 0;

		/// <summary>Time, in milliseconds, between the last char typed and the actual query</summary>
		private int myResponseTime = 500;

		/// <summary>Number of entries autocomplete will show at a time</summary>
		private int myEntryLimit = 10;

		/// <summary>Number of characters needed to be typed before suggestions are shown.  Effective if > 1</summary>
		private int myStartCheck = 0;

		/// <summary>Whether the autocomplete should be limited to the beginning of keyword</summary>
		private bool myLimitStart = false;

		/// <summary>Whether exact matches should be displayed first if LimitStart = false</summary>
		private bool myMatchFirst = false;

		/// <summary>Whether control should restrict to existing members of array</summary>
		private bool myRestrictTyping = false;

		/// <summary>Whether the script should re-send the AJAX request after each typed character.</summary>
		private bool myFullRefresh = false;

		/// <summary>Whether control should use IFrame element to fix suggestion list positioning (MS IE only)</summary>
		private bool myUseIFrame = true;

		/// <summary>Whether control should use scroll or up/down arrow-buttons</summary>
		private bool myUseScroll = true;

		/// <summary>Whether mouse support is enabled</summary>
		private bool myUseMouse = true;

		/// <summary>Whether the first item should not be selected by default</summary>
		private bool myNoDefault = true;

		/// <summary>Whether the control should use a drop-down button</summary>
		private bool myUseDropDownButton;

		/// <summary>Whether the suggestions should be filtered based on the current input value</summary>
		private bool myFilterSuggestions = true;

		/// <summary>Whether the textbox should be readonly but still allow suggestion selection</summary>
		private bool myReadOnly;

		/// <summary>Whether the suggestion list should be visible while the script is filling the list</summary>
		private bool myFillVisible = true;

		/// <summary>Indicates the Url to retrieve value/Text pairs from.</summary>
		private string myAjaxUrl = string.Empty;

		/// <summary>Javascript function to run on the client when an item from the suggestion list is selected</summary>
		private string myClientItemSelectedCallback = "function(index, control) { /*alert('Selected key: \"' + control.keywords[index] + '\" with value: \"' + control.values[index] + '\"');*/ }";

		/// <summary>Indicates the parameters to pass to the Ajax page querystring.</summary>
		private ParameterCollection myParameters = new ParameterCollection();
		
		/// <summary>Indicates if text changed on the server side and an event must be raised.</summary>
		private bool myTextChanged;

		/// <summary>Indicates if selected text changed on the server side and an event must be raised.</summary>
		private bool mySelectedTextChanged;

		/// <summary>Indicates if selected value changed on the server side and an event must be raised.</summary>
		private bool mySelectedValueChanged;

		/// <summary>Indicates if selected index changed on the server side and an event must be raised.</summary>
		private bool mySelectedIndexChanged;
		
		#endregion Data members
		#region Rendering

		/// <summary>
		/// Adds the script file include once per page. On a partial (async) postback the page-level
		/// registration does not reach the browser, so the block is registered through
		/// ScriptManager against this control instead.
		/// </summary>
		protected override void OnPreRender(EventArgs e) {
			string scriptPath = this.ResolveUrl(this.ScriptPath);
			string script = "<script type=\"text/javascript\" src=\"" + scriptPath + "\"></script>";

			ScriptManager scriptManager = ScriptManager.GetCurrent(this.Page);

			if (scriptManager != null && scriptManager.IsInAsyncPostBack) {

				// If the control is running within the context of an UpdatePanel, we
				// need to register the script block on a lower level than the Page.
				ScriptManager.RegisterClientScriptBlock(this, typeof(AutoSuggestTextBox), "autosuggest", script, false);
			} else {

				// Register the script block normally (without the use of UpdatePanels).
				if (!this.Page.ClientScript.IsClientScriptBlockRegistered("autosuggest")) {
					// The key is registered against the Page type and checked with the same key
					// first. Several instances on one page therefore share a single script
					// include.
					Page.ClientScript.RegisterClientScriptBlock(typeof(System.Web.UI.Page), "autosuggest", script);
				}
			}

			base.OnPreRender(e);
		}

		/// <summary>
		/// Renders the input markup directly, without the outer tag a WebControl would normally
		/// write, and then the setup script. During an async postback, inline script in the
		/// returned markup is not run, so the script is captured into a string and registered as a
		/// startup script keyed by UniqueID. That gives one registration per control instance.
		/// </summary>
		protected override void Render(HtmlTextWriter writer) {
			RenderContents(writer);

			ScriptManager scriptManager = ScriptManager.GetCurrent(this.Page);

			if (scriptManager != null && scriptManager.IsInAsyncPostBack && !this.DesignMode) {
				StringWriter stringWriter = new StringWriter();

				RenderScript(new HtmlTextWriter(stringWriter));

				string script = stringWriter.ToString();

				ScriptManager.RegisterStartupScript(this, typeof(AutoSuggestTextBox), this.UniqueID, script, false);
			} else {
				// In the designer no script is written, so the design surface shows only the
				// input.
				if (!this.DesignMode)
					RenderScript(writer);
			}
		}

		/// <summary>
		/// Nothing is written when the control is not visible. The hidden fields are then not
		/// registered either, so a postback brings no selection data for it.
		/// </summary>
		protected override void RenderContents(HtmlTextWriter output) {
			base.RenderContents(output);
			if (this.Visible) {
				output.WriteLine();
				output.WriteBeginTag("input");
				output.WriteAttribute("type", "text");
				output.WriteAttribute("value", Text, true);
				output.WriteAttribute("id", this.ClientID);
				// The name must equal UniqueID. LoadPostData looks up the typed text under that
				// key.
				output.WriteAttribute("name", this.UniqueID);
				// Turns off the browser's own autocomplete so it does not cover the suggestion
				// list.
				output.WriteAttribute("autocomplete", "off");

				if (!this.Enabled)
					output.WriteAttribute("disabled", "disabled");

				if(this.CssClass != string.Empty)
					output.WriteAttribute("class", this.CssClass);

				if (this.ToolTip != string.Empty)
					output.WriteAttribute("title", this.ToolTip);

				// The style attribute is always written, even when empty, so the
				// WriteStyleAttribute calls below end up inside its quotes. The closing quote is
				// written after them.
				output.Write(" style=\"");

				if (this.Width != Unit.Empty)
					output.WriteStyleAttribute("width", this.Width.ToString());

				if (this.Height != Unit.Empty)
					output.WriteStyleAttribute("height", this.Height.ToString());

				if(this.Font.Name != string.Empty)
					output.WriteStyleAttribute("font-family", this.Font.Name);

				if(this.Font.Size != FontUnit.Empty)
					output.WriteStyleAttribute("font-size", this.Font.Size.ToString());

				if(this.BackColor != Color.Empty)
					output.WriteStyleAttribute("background-color", ColorTranslator.ToHtml(this.BackColor));

				if(this.ForeColor != Color.Empty)
					output.WriteStyleAttribute("color", ColorTranslator.ToHtml(this.ForeColor));

				if(this.BorderColor != Color.Empty)
					output.WriteStyleAttribute("border-color", ColorTranslator.ToHtml(this.BorderColor));

				if(this.BorderStyle != BorderStyle.NotSet)
					output.WriteStyleAttribute("border-style", this.BorderStyle.ToString());

				if(this.BorderWidth != Unit.Empty)
					output.WriteStyleAttribute("border-width", this.BorderWidth.ToString());

				output.WriteLine("\" />");

				// These hidden fields use the names UniqueID plus "$SelectedText",
				// "$SelectedValue" and "$SelectedIndex". LoadPostData reads back exactly these
				// names. Renaming either side stops the selection from surviving a postback and
				// stops its change events.
				this.Page.ClientScript.RegisterHiddenField(this.UniqueID + "$SelectedText", this.SelectedText);
				this.Page.ClientScript.RegisterHiddenField(this.UniqueID + "$SelectedValue", this.SelectedValue);
				this.Page.ClientScript.RegisterHiddenField(this.UniqueID + "$SelectedIndex", this.SelectedIndex.ToString());
			}
		}

		/// <summary>
		/// Writes a script block that builds the client object "&lt;ClientID&gt;AutoSuggest" over
		/// the input with id ClientID. A setting is emitted only when it differs from the default
		/// written in its field initializer. Those defaults are assumed to match the client
		/// script's own defaults, so a changed initializer must be matched by a changed literal in
		/// its comparison here.
		/// </summary>
		protected void RenderScript(HtmlTextWriter output) {
			if (this.Visible) {
				bool different = false;

				// Stops at the first item whose text and value differ. For example, items
				// ("Red","Red") and ("Blue","b") make different true, and the array is written as
				// [text, value] pairs. If every pair matches, only the texts are written.
				foreach (ListItem item in this.Items) {
					different = (item.Text != item.Value);
					if (different) break;
				}

				// Write Items Javascript
				output.WriteBeginTag("script");
				output.WriteAttribute("type", "text/javascript");
				output.WriteLine(">");

				// A local item array is written only when there is no AJAX address, empty when the
				// list has no items. When AjaxUrl is set, the items are ignored and suggestions
				// come from the server.
				if (this.AjaxUrl == string.Empty) {
					output.Write("var " + this.ClientID + "Items = [");
					if (different) {
						// The first entry has no leading comma and the last has no trailing
						// newline. For example, three items give "['a', '1']", ", ['b', '2']", ",
						// ['c', '3']".
						for (int i = 0; i < this.Items.Count; i++) {
							if (i == 0)
								output.WriteLine("['" + HttpUtility.JavaScriptStringEncode(this.Items[i].Text) + "', '" + HttpUtility.JavaScriptStringEncode(this.Items[i].Value) + "']");
							else {
								if (i != this.Items.Count - 1)
									output.WriteLine(", ['" + HttpUtility.JavaScriptStringEncode(this.Items[i].Text) + "', '" + HttpUtility.JavaScriptStringEncode(this.Items[i].Value) + "']");
								else
									output.Write(", ['" + HttpUtility.JavaScriptStringEncode(this.Items[i].Text) + "', '" + HttpUtility.JavaScriptStringEncode(this.Items[i].Value) + "']");
							}
						}
					} else {
						for (int i = 0; i < this.Items.Count; i++) {
							if (i == 0)
								output.WriteLine("'" + HttpUtility.JavaScriptStringEncode(this.Items[i].Text) + "'");
							else {
								if (i != this.Items.Count - 1)
									output.WriteLine(", '" + HttpUtility.JavaScriptStringEncode(this.Items[i].Text) + "'");
								else
									output.Write(", '" + HttpUtility.JavaScriptStringEncode(this.Items[i].Text) + "'");
							}
						}
					}
					output.WriteLine("];");
				}

				if (this.AjaxUrl == string.Empty) {
					// With no AJAX address, this references the "<ClientID>Items" variable
					// declared above.
					output.WriteLine("var " + this.ClientID + "AutoSuggest = new autosuggest('" + this.ClientID + "', "+ this.ClientID + "Items, null, " + this.ClientItemSelectedCallback + ");");
				} else {
					// A "?" is appended to the resolved address, so AjaxUrl should not already
					// carry a query string. ClientItemSelectedCallback is written as raw script,
					// not quoted.
					output.WriteLine("var " + this.ClientID + "AutoSuggest = new autosuggest('" + this.ClientID + "', '', '" + this.ResolveUrl(this.AjaxUrl) + "?', " + this.ClientItemSelectedCallback + ");");
				}
				// The delimiter values and font names are written between single quotes without
				// encoding, so they must not contain a quote or a backslash.
				if (TextValueDelimiter != ",")
					output.WriteLine(this.ClientID + "AutoSuggest.item_delimiter = '" + TextValueDelimiter + "';");

				if (ItemDelimiter != "|")
					output.WriteLine(this.ClientID + "AutoSuggest.ajax_delimiter = '" + ItemDelimiter + "';");

				if (MultiSelectDelimiter1 != ";" || MultiSelectDelimiter2 != ",")
					output.WriteLine(this.ClientID + "AutoSuggest.text_delimiter = ['" + MultiSelectDelimiter1 + "', '" + MultiSelectDelimiter2 + "'];");

				if (!ItemBackColor.Equals(System.Drawing.Color.FromArgb(255, 255, 240)))
					output.WriteLine(this.ClientID + "AutoSuggest.bg_color = '" + System.Drawing.ColorTranslator.ToHtml(ItemBackColor) + "';");

				if (!ArrowBackColor.Equals(System.Drawing.Color.FromArgb(101, 98, 145)))
					output.WriteLine(this.ClientID + "AutoSuggest.ar_color = '" + System.Drawing.ColorTranslator.ToHtml(ArrowBackColor) + "';");

				if (!ItemForeColor.Equals(System.Drawing.Color.Black))
					output.WriteLine(this.ClientID + "AutoSuggest.text_color = '" + System.Drawing.ColorTranslator.ToHtml(ItemForeColor) + "';");

				if (!SelectedItemForeColor.Equals(System.Drawing.Color.FromArgb(240, 0, 0)))
					output.WriteLine(this.ClientID + "AutoSuggest.htext_color = '" + System.Drawing.ColorTranslator.ToHtml(SelectedItemForeColor) + "';");

				if (!SelectedItemBackColor.Equals(System.Drawing.Color.FromArgb(214, 215, 231)))
					output.WriteLine(this.ClientID + "AutoSuggest.hcolor = '" + System.Drawing.ColorTranslator.ToHtml(SelectedItemBackColor) + "';");

				if (ItemFontNames != "verdana,arial,helvetica")
					output.WriteLine(this.ClientID + "AutoSuggest.font = '" + ItemFontNames + "';");

				// An empty Unit is treated like the default and is not sent, so the client keeps
				// its own size.
				if (ItemFontSize != Unit.Parse("10px") && ItemFontSize != Unit.Empty)
					output.WriteLine(this.ClientID + "AutoSuggest.font_size = '" + ItemFontSize.ToString() + "';");

				if (this.TimeOut != 0)
					output.WriteLine(ClientID + "AutoSuggest.time_out = " + TimeOut.ToString() + ";");

				if (ResponseTime != 500)
					output.WriteLine(ClientID + "AutoSuggest.response_time = " + ResponseTime.ToString() + ";");

				if (EntryLimit != 10)
					output.WriteLine(ClientID + "AutoSuggest.entry_limit = " + EntryLimit.ToString() + ";");

				if (StartCheck != 0)
					output.WriteLine(ClientID + "AutoSuggest.start_check = " + StartCheck.ToString() + ";");

				if (StartCheck != 0)
					output.WriteLine(ClientID + "AutoSuggest.start_check = " + StartCheck.ToString() + ";");

				if (LimitStart)
					output.WriteLine(ClientID + "AutoSuggest.limit_start = true;");

				if (MatchFirst)
					output.WriteLine(ClientID + "AutoSuggest.match_first = true;");

				if (RestrictTyping)
					output.WriteLine(ClientID + "AutoSuggest.restrict_typing = true;");

				if (FullRefresh)
					output.WriteLine(ClientID + "AutoSuggest.full_refresh = true;");

				if (!UseIFrame)
					output.WriteLine(ClientID + "AutoSuggest.use_iframe = false;");

				if (!UseScroll)
					output.WriteLine(ClientID + "AutoSuggest.use_scroll = false;");

				if (!UseMouse)
					output.WriteLine(ClientID + "AutoSuggest.use_mouse = false;");

				if (!NoDefault)
					output.WriteLine(ClientID + "AutoSuggest.no_default = false;");

				if (!FilterSuggestions)
					output.WriteLine(ClientID + "AutoSuggest.filter_suggestions = false;");

				if (!FillVisibile)
					output.WriteLine(ClientID + "AutoSuggest.fill_visible = false;");

				if (ReadOnly)
					output.WriteLine(ClientID + "AutoSuggest.read_only = true;");

				if (UseDropDownButton)
					output.WriteLine(ClientID + "AutoSuggest.use_dropdown_button = true;");

				//Write parameters.
				foreach (Parameter param in Parameters) {
					// Looks up the control first in this control's naming container, then in each
					// ancestor in turn, stopping at the first match. If no match is found, the
					// parameter is silently left out.
					if (param is ControlParameter) {
						Control paramControl = this.Parent.FindControl(((ControlParameter)param).ControlID);

						if (paramControl == null) {
							Control parent = this.Parent;
							while (parent != null && paramControl == null) {
								parent = parent.Parent;
								if (parent != null)
									paramControl = parent.FindControl(((ControlParameter)param).ControlID);
							}
						}
						if (paramControl != null)
							output.WriteLine(this.ClientID + "AutoSuggest.parameters[" + this.ClientID + "AutoSuggest.parameters.length] = ['@" + paramControl.ClientID + "', '" + param.Name + "'];");

					} else if (param is FormParameter) {
						output.WriteLine(this.ClientID + "AutoSuggest.parameters[" + this.ClientID + "AutoSuggest.parameters.length] = ['@" + ((FormParameter)param).FormField + "', '" + param.Name + "'];");
					} else if (param is QueryStringParameter) {
						// Values from the query string, cookie, session and profile are read at
						// render time. They are passed through JavaScriptStringEncode before being
						// placed in quotes.
						output.WriteLine(this.ClientID + "AutoSuggest.parameters[" + this.ClientID + "AutoSuggest.parameters.length] = ['" + param.Name + "', '" + HttpUtility.JavaScriptStringEncode(Page.Request.QueryString[((QueryStringParameter)param).QueryStringField]) + "'];");
					} else if (param is CookieParameter) {
						output.WriteLine(this.ClientID + "AutoSuggest.parameters[" + this.ClientID + "AutoSuggest.parameters.length] = ['" + param.Name + "', '" + HttpUtility.JavaScriptStringEncode(Page.Request.Cookies[((CookieParameter)param).CookieName]?.Value) + "'];");
					} else if (param is SessionParameter) {
						output.WriteLine(this.ClientID + "AutoSuggest.parameters[" + this.ClientID + "AutoSuggest.parameters.length] = ['" + param.Name + "', '" + HttpUtility.JavaScriptStringEncode(Convert.ToString(Page.Session[((SessionParameter)param).SessionField])) + "'];");
					} else if (param is ProfileParameter) {
						output.WriteLine(this.ClientID + "AutoSuggest.parameters[" + this.ClientID + "AutoSuggest.parameters.length] = ['" + param.Name + "', '" + HttpUtility.JavaScriptStringEncode(Convert.ToString(HttpContext.Current.Profile[((ProfileParameter)param).PropertyName])) + "'];");
					} else {
						// Any other parameter type sends its DefaultValue, written without
						// encoding.
						output.WriteLine(this.ClientID + "AutoSuggest.parameters[" + this.ClientID + "AutoSuggest.parameters.length] = ['" + param.Name + "', '" + param.DefaultValue + "'];");
					}
				}

				// The image indexes 0 to 6 are fixed slots: down, down hover, up, up hover,
				// drop-down, drop-down hover, drop-down pressed. Only paths that differ from their
				// defaults are resolved and sent.
				if (DownImagePath != "~/arrow-down.gif")
					output.WriteLine(this.ClientID + "AutoSuggest.image[0] = '" + this.ResolveUrl(DownImagePath) + "';");

				if (DownHoverImagePath != "~/arrow-down-d.gif")
					output.WriteLine(this.ClientID + "AutoSuggest.image[1] = '" + this.ResolveUrl(DownHoverImagePath) + "';");

				if (UpImagePath != "~/arrow-up.gif")
					output.WriteLine(this.ClientID + "AutoSuggest.image[2] = '" + this.ResolveUrl(UpImagePath) + "';");

				if (UpHoverImagePath != "~/arrow-up-d.gif")
					output.WriteLine(this.ClientID + "AutoSuggest.image[3] = '" + this.ResolveUrl(UpHoverImagePath) + "';");

				if (DropDownImagePath != "~/drop-down.png")
					output.WriteLine(this.ClientID + "AutoSuggest.image[4] = '" + this.ResolveUrl(DropDownImagePath) + "';");

				if (DropDownHoverImagePath != "~/drop-down_h.png")
					output.WriteLine(this.ClientID + "AutoSuggest.image[5] = '" + this.ResolveUrl(DropDownHoverImagePath) + "';");

				if (DropDownPressedImagePath != "~/drop-down_p.png")
					output.WriteLine(this.ClientID + "AutoSuggest.image[6] = '" + this.ResolveUrl(DropDownPressedImagePath) + "';");

				output.Write("</script>");
			}
		}

		#endregion Rendering

		#region Events

		/// <summary>
		/// The event is raised only when a handler is attached. It is called from
		/// RaisePostDataChangedEvent after a posted change.
		/// </summary>
		protected void OnTextChanged(EventArgs e) {
			if (this.TextChanged != null)
				this.TextChanged(this, e);
		}

		protected void OnSelectedIndexChanged(EventArgs e) {
			if (this.SelectedIndexChanged != null)
				this.SelectedIndexChanged(this, e);
		}

		protected void OnSelectedValueChanged(EventArgs e) {
			if (this.SelectedValueChanged != null)
				this.SelectedValueChanged(this, e);
		}

		protected void OnSelectedTextChanged(EventArgs e) {
			if (this.SelectedTextChanged != null)
				this.SelectedTextChanged(this, e);
		}

		#endregion Events

		#region Properties

		/// <summary>
		/// Get or sets the relative url to retrieve the value/display pairs for the free
		/// text entry list.
		/// </summary>
		[Description("Indicates the Url to retrieve the suggestions from.")]
		[Category("AJAX Output")]
		[PersistenceModeAttribute(PersistenceMode.Attribute), UrlProperty()]
		[Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string AjaxUrl {
			get {
				return myAjaxUrl;
			}
			set {
				myAjaxUrl = value;
			}
		}

		/// <summary>
		/// Get the parameters for the page querystring.
		/// </summary>
		[Category("AJAX Output")]
		[Description("Indicates the parameters to pass to the Ajax page querystring.")]
		[Editor(typeof(System.Web.UI.Design.WebControls.ParameterCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[MergableProperty(false)]
		[PersistenceModeAttribute(PersistenceMode.InnerProperty)]
		public ParameterCollection Parameters {
			// Read-only. Entries are added through markup or the collection itself, and each one
			// becomes a query-string name/value pair sent by the client script.
			get {
				return myParameters;
			}
		}

		/// <summary>
		/// Gets or sets the current text in the control.
		/// </summary>
		[Description("The text value of the control.")]
		[Category("Appearance")]
		[PersistenceModeAttribute(PersistenceMode.Attribute)]
		public string Text {
			// With view state on, the value lives only in ViewState and the field is ignored.
			// Turning EnableViewState on or off between getting and setting makes the stored value
			// disappear from view. When the ViewState entry is absent, the getter returns an empty
			// string rather than null.
			get {
				if (EnableViewState) {
					if (this.ViewState["Text"] != null)
						return this.ViewState["Text"].ToString();
					else
						return string.Empty;
				} else
					return myText;
			}
			set {
				if(this.EnableViewState)
					this.ViewState["Text"] = value;
				else
					myText = value;
			}
		}

		[Browsable(false)]
		[PersistenceModeAttribute(PersistenceMode.Attribute)]
		public string SelectedText {
			// Same storage rule as Text. When no value is stored, this returns an empty string.
			get {
				if(this.EnableViewState) {
					if (this.ViewState["SelectedText"] != null)
						return this.ViewState["SelectedText"].ToString();
					else
						return string.Empty;
				} else
					return mySelectedText;
			}
			set {
				if(this.EnableViewState)
					this.ViewState["SelectedText"] = value;
				else
					mySelectedText = value;
			}
		}

		[Browsable(false)]
		public string SelectedValue {
			get {
				if(this.EnableViewState) {
					if (this.ViewState["SelectedValue"] != null)
						return this.ViewState["SelectedValue"].ToString();
					else
						return string.Empty;
				} else
					return mySelectedValue;
			}
			set {
				if(this.EnableViewState)
					this.ViewState["SelectedValue"] = value;
				else
					mySelectedValue = value;
			}
		}

		[Browsable(false)]
		public int SelectedIndex {
			// Same storage rule as Text. When no value is stored, this returns -1, meaning no item
			// is selected.
			get {
				if(this.EnableViewState) {
					if (this.ViewState["SelectedIndex"] != null)
						return System.Convert.ToInt32(this.ViewState["SelectedIndex"]);
					else
						return -1;
				} else
					return mySelectedIndex;
			}
			set {
				if(this.EnableViewState)
					this.ViewState["SelectedIndex"] = value;
				else
					mySelectedIndex = value;
			}
		}

		/// <summary>
		/// Get or sets the relative path for the autosuggest.js javascript file used by this control.
		/// </summary>
		[Description("Indicates the path to the autosuggest javascript file used by the control.")]
		[Category("Files")]
		[DefaultValue("~/autosuggest.js")]
		[PersistenceModeAttribute(PersistenceMode.Attribute), UrlProperty()]
		[Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(UITypeEditor))]
		public string ScriptPath {
			get {
				return myScriptPath;
			}
			set {
				myScriptPath = value;
			}
		}

		/// <summary>Get or sets the client callback function to run when an item from the suggestion list is selected.</summary>
		[Description("Indicates the client javascript callback function to execute when the user selects an item from the suggestion list.")]
		[Category("Behavior")]
		[DefaultValue("function(index, control) { /*alert('Selected key: \"' + control.keywords[index] + '\" with value: \"' + control.values[index] + '\"');*/ }")]
		[Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(UITypeEditor))]
		public string ClientItemSelectedCallback {
			get {
				return myClientItemSelectedCallback;
			}
			set {
				myClientItemSelectedCallback = value;
			}
		}

		/// <summary>
		/// Get or sets the image to use for the 'Down' button in this control.
		/// </summary>
		[Description("Indicates the path to the down arrow image file used by the control.")]
		[Category("Files")]
		[DefaultValue("~/arrow-down.gif")]
		[PersistenceModeAttribute(PersistenceMode.Attribute), UrlProperty()]
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string DownImagePath {
			get {
				return myDownImagePath;
			}
			set {
				myDownImagePath = value;
			}
		}

		/// <summary>
		/// Get or sets the image to use for the mouse-over 'Down' button in this control.
		/// </summary>
		[Description("Indicates the path to the down arrow hover image file used by the control.")]
		[Category("Files")]
		[DefaultValue("~/arrow-down-d.gif")]
		[PersistenceModeAttribute(PersistenceMode.Attribute), UrlProperty()]
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string DownHoverImagePath {
			get {
				return myDownHoverImagePath;
			}
			set {
				myDownHoverImagePath = value;
			}
		}

		/// <summary>
		/// Get or sets the image to use for the 'Up' button in this control.
		/// </summary>
		[Description("Indicates the path to the up arrow image file used by the control.")]
		[Category("Files")]
		[DefaultValue("~/arrow-up.gif")]
		[PersistenceModeAttribute(PersistenceMode.Attribute), UrlProperty()]
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string UpImagePath {
			get {
				return myUpImagePath;
			}
			set {
				myUpImagePath = value;
			}
		}

		/// <summary>
		/// Get or sets the image to use for the mouse-over 'Up' button in this control.
		/// </summary>
		[Description("Indicates the path to the up arrow hover image file used by the control.")]
		[Category("Files")]
		[DefaultValue("~/arrow-up-d.gif")]
		[PersistenceModeAttribute(PersistenceMode.Attribute), UrlProperty()]
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string UpHoverImagePath {
			get {
				return myUpHoverImagePath;
			}
			set {
				myUpHoverImagePath = value;
			}
		}

		/// <summary>
		/// Get or sets the image to use for the background image in this control used for the drop-down button.
		/// </summary>
		[Description("Indicates the path to the drop-down image file used by the control.")]
		[Category("Files")]
		[DefaultValue("~/drop-down.png")]
		[PersistenceModeAttribute(PersistenceMode.Attribute), UrlProperty()]
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string DropDownImagePath {
			get {
				return myDropDownImagePath;
			}
			set {
				myDropDownImagePath = value;
			}
		}

		/// <summary>
		/// Get or sets the image to use for the mouse-over background image in this control used for the drop-down button.
		/// </summary>
		[Description("Indicates the path to the drop-down hover image file used by the control.")]
		[Category("Files")]
		[DefaultValue("~/drop-down_h.png")]
		[PersistenceModeAttribute(PersistenceMode.Attribute), UrlProperty()]
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string DropDownHoverImagePath {
			get {
				return myDropDownHoverImagePath;
			}
			set {
				myDropDownHoverImagePath = value;
			}
		}

		/// <summary>
		/// Get or sets the image to use for the pressed background image in this control used for the drop-down button.
		/// </summary>
		[Description("Indicates the path to the drop-down pressed image file used by the control.")]
		[Category("Files")]
		[DefaultValue("~/drop-down_p.png")]
		[PersistenceModeAttribute(PersistenceMode.Attribute), UrlProperty()]
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string DropDownPressedImagePath {
			get {
				return myDropDownPressedImagePath;
			}
			set {
				myDropDownPressedImagePath = value;
			}
		}

		/// <summary>Indicates the first delimiter for multiple autocomplete entries. Set both to blank for single autocomplete.</summary>
		[Description("Indicates the first delimiter for multiple autocomplete entries. Set both to blank for single autocomplete.")]
		[Category("Behavior")]
		[DefaultValue(";")]
		public string MultiSelectDelimiter1 {
			get {
				return myMultiSelectDelimiter1;
			}
			set {
				myMultiSelectDelimiter1 = value;
			}
		}

		/// <summary>Indicates the second delimiter for multiple autocomplete entries. Set both to blank for single autocomplete.</summary>
		[Description("Indicates the second delimiter for multiple autocomplete entries. Set both to blank for single autocomplete.")]
		[Category("Behavior")]
		[DefaultValue(",")]
		public string MultiSelectDelimiter2 {
			get {
				return myMultiSelectDelimiter2;
			}
			set {
				myMultiSelectDelimiter2 = value;
			}
		}

		/// <summary>Indicates the autocomplete timeout, in milliseconds (0: autocomplete never times out).</summary>
		[Description("Indicates the autocomplete timeout, in milliseconds (0: autocomplete never times out).")]
		[Category("Behavior")]
		[DefaultValue(0)]
		public int TimeOut {
			get {
				return myTimeOut;
			}
			set {
				myTimeOut = value;
			}
		}

		/// <summary>Indicates the time, in milliseconds, between the last char typed and the actual query.</summary>
		[Description("Indicates the time, in milliseconds, between the last char typed and the actual query.")]
		[Category("Behavior")]
		[DefaultValue(500)]
		public int ResponseTime {
			get {
				return myResponseTime;
			}
			set {
				myResponseTime = value;
			}
		}

		/// <summary>Indicates the number of entries autocomplete will show at a time.</summary>
		[Description("Indicates the number of entries autocomplete will show at a time.")]
		[Category("Appearance")]
		[DefaultValue(10)]
		public int EntryLimit {
			get {
				return myEntryLimit;
			}
			set {
				myEntryLimit = value;
			}
		}

		/// <summary>Indicates the number of characters needed to be typed before suggestions are shown (effective if > 1).</summary>
		[Description("Indicates the number of characters needed to be typed before suggestions are shown (effective if > 1).")]
		[Category("Behavior")]
		[DefaultValue(0)]
		public int StartCheck {
			get {
				return myStartCheck;
			}
			set {
				myStartCheck = value;
			}
		}

		/// <summary>Indicates whether the autocomplete should be limited to the beginning of keyword.</summary>
		[Description("Indicates whether the autocomplete should be limited to the beginning of keyword.")]
		[Category("Behavior")]
		[DefaultValue(false)]
		public bool LimitStart {
			get {
				return myLimitStart;
			}
			set {
				myLimitStart = value;
			}
		}

		/// <summary>Indicates whether exact matches should be displayed first if LimitStart is false.</summary>
		[Description("Indicates whether exact matches should be displayed first if LimitStart is false.")]
		[Category("Behavior")]
		[DefaultValue(false)]
		public bool MatchFirst {
			get {
				return myMatchFirst;
			}
			set {
				myMatchFirst = value;
			}
		}

		/// <summary>Indicates whether the control should restrict to existing members of array.</summary>
		[Description("Indicates whether the control should restrict to existing members of array.")]
		[Category("Behavior")]
		[DefaultValue(false)]
		public bool RestrictTyping {
			get {
				return myRestrictTyping;
			}
			set {
				myRestrictTyping = value;
			}
		}

		/// <summary>Indicates whether the script should re-send the AJAX request after each typed character.</summary>
		[Description("Indicates whether the script should re-send the AJAX request after each typed character.")]
		[Category("AJAX Output")]
		[DefaultValue(false)]
		public bool FullRefresh {
			get {
				return myFullRefresh;
			}
			set {
				myFullRefresh = value;
			}
		}

		/// <summary>Indicates whether the control should use an IFrame element to fix suggestion list positioning (MS IE only).</summary>
		[Description("Indicates whether the control should use an IFrame element to fix suggestion list positioning (MS IE only).")]
		[Category("Behavior")]
		[DefaultValue(true)]
		public bool UseIFrame {
			get {
				return myUseIFrame;
			}
			set {
				myUseIFrame = value;
			}
		}

		/// <summary>Indicates whether the control should use a scroll bar (true) or a up/down arrow-buttons (false).</summary>
		[Description("Indicates whether the control should use a scroll bar (true) or a up/down arrow-buttons (false).")]
		[Category("Appearance")]
		[DefaultValue(true)]
		public bool UseScroll {
			get {
				return myUseScroll;
			}
			set {
				myUseScroll = value;
			}
		}

		/// <summary>Indicates whether mouse support should be enabled for the control.</summary>
		[Description("Indicates whether mouse support should be enabled for the control.")]
		[Category("Behavior")]
		[DefaultValue(true)]
		public bool UseMouse {
			get {
				return myUseMouse;
			}
			set {
				myUseMouse = value;
			}
		}

		/// <summary>Indicates whether the control should omit selecting the first item in a suggestion list.</summary>
		[Description("Indicates whether the control should omit selecting the first item in a suggestion list.")]
		[Category("Behavior")]
		[DefaultValue(true)]
		public bool NoDefault {
			get {
				return myNoDefault;
			}
			set {
				myNoDefault = value;
			}
		}

		/// <summary>
		/// Indicates whether the control should display a drop-down button. Changing this
		/// property will automatically change the FillVisible, FilterSuggestions, and
		/// ReadOnly properties for the control to behave like a drop-down list or a text box
		/// but the properties can also be changed independently after changing this property
		/// to mix behaviors.
		/// </summary>
		[Description("Indicates whether the control should display a drop-down button. Changing this property will automatically change the FillVisible, FilterSuggestions, and ReadOnly properties for the control to behave like a drop-down list or a text box but the properties can also be changed independently after changing this property to mix behaviors.")]
		[Category("Behavior")]
		[DefaultValue(false)]
		public bool UseDropDownButton {
			get {
				return myUseDropDownButton;
			}
			// The linked properties are changed only in the designer, and only when the value
			// actually flips. At run time, or on markup load, setting this leaves
			// FilterSuggestions, FillVisibile and ReadOnly as they were. That lets declared values
			// for those three take effect no matter what order the attributes appear in.
			set {
				bool previous = myUseDropDownButton;
				myUseDropDownButton = value;
				if (previous != value && this.DesignMode) {
					// Drop-down style: show every suggestion unfiltered, keep the list hidden
					// while it fills, and block typing.
					if (value) {
						this.FilterSuggestions = false;
						this.FillVisibile = false;
						this.ReadOnly = true;
					} else {
						this.FilterSuggestions = true;
						this.FillVisibile = true;
						this.ReadOnly = false;
					}
				}
			}
		}

		/// <summary>Indicates whether the suggestions are filtered based on the value input.</summary>
		[Description("Indicates whether the suggestions are filtered based on the value input.")]
		[Category("Behavior")]
		[DefaultValue(true)]
		public bool FilterSuggestions {
			get {
				return myFilterSuggestions;
			}
			set {
				myFilterSuggestions = value;
			}
		}

		/// <summary>Indicates whether the text input is to be read-only but still allow suggestion selection.</summary>
		[Description("Indicates whether the text input is to be read-only but still allow suggestion selection.")]
		[Category("Behavior")]
		[DefaultValue(false)]
		public bool ReadOnly {
			get {
				return myReadOnly;
			}
			set {
				myReadOnly = value;
			}
		}

		/// <summary>Indicates whether the suggestion list is to be visible while the script is filling the list.</summary>
		[Description("Indicates whether the suggestion list is to be visible while the script is filling the list.")]
		[Category("Behavior")]
		[DefaultValue(true)]
		public bool FillVisibile {
			get {
				return myFillVisible;
			}
			set {
				myFillVisible = value;
			}
		}

		/// <summary>Indicates the background color for the suggestion list.</summary>
		[Description("Indicates the background color for the suggestion list.")]
		[Category("Appearance")]
		[DefaultValue(typeof(System.Drawing.Color), "255, 255, 240")]
		[Editor(typeof(System.Drawing.Design.ColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public System.Drawing.Color ItemBackColor {
			get {
				return myItemBackColor;
			}
			set {
				myItemBackColor = value;
			}
		}

		/// <summary>Indicates the background color for the arrow rows (used if UseScroll is false).</summary>
		[Description("Indicates the background color for the arrow rows (used if UseScroll is false).")]
		[Category("Appearance")]
		[DefaultValue(typeof(System.Drawing.Color), "0x656291")]
		[Editor(typeof(System.Drawing.Design.ColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public System.Drawing.Color ArrowBackColor {
			// The DefaultValue uses hex 0x656291, which is the same color as FromArgb(101, 98,
			// 145) in the field initializer and in RenderScript.
			get {
				return myArrowBackColor;
			}
			set {
				myArrowBackColor = value;
			}
		}

		/// <summary>Indicates the text color for the non-selected suggestions.</summary>
		[Description("Indicates the text color for the non-selected suggestions.")]
		[Category("Appearance")]
		[DefaultValue(typeof(System.Drawing.Color), "0x000000")]
		[Editor(typeof(System.Drawing.Design.ColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public System.Drawing.Color ItemForeColor {
			get {
				return myItemForeColor;
			}
			set {
				myItemForeColor = value;
			}
		}

		/// <summary>Indicates the text color for the selected suggestion.</summary>
		[Description("Indicates the text color for the selected suggestion.")]
		[Category("Appearance")]
		[DefaultValue(typeof(System.Drawing.Color), "0xF00000")]
		[Editor(typeof(System.Drawing.Design.ColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public System.Drawing.Color SelectedItemForeColor {
			get {
				return mySelectedItemForeColor;
			}
			set {
				mySelectedItemForeColor = value;
			}
		}

		/// <summary>Indicates the background color for the selected item in the suggestion list.</summary>
		[Description("Indicates the background color for the selected item in the suggestion list.")]
		[Category("Appearance")]
		[DefaultValue(typeof(System.Drawing.Color), "0xD6D7E7")]
		[Editor(typeof(System.Drawing.Design.ColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public System.Drawing.Color SelectedItemBackColor {
			get {
				return mySelectedItemBackColor;
			}
			set {
				mySelectedItemBackColor = value;
			}
		}

		/// <summary>Indicates the font(s) of suggestion items.</summary>
		[Description("Indicates the font(s) of suggestion items.")]
		[Category("Appearance")]
		[DefaultValue("verdana,arial,helvetica")]
		public string ItemFontNames {
			get {
				return myItemFontNames;
			}
			set {
				myItemFontNames = value;
			}
		}

		/// <summary>Indicates the font size of suggestion items.</summary>
		[Description("Indicates the font size of suggestion items.")]
		[Category("Appearance")]
		[DefaultValue(typeof(Unit), "10px")]
		public Unit ItemFontSize {
			get {
				return myItemFontSize;
			}
			set {
				myItemFontSize = value;
			}
		}
		#endregion Properties

		/// <summary>
		/// Compares each posted field with the value kept from the last render and copies across
		/// only those that differ, setting a flag per field. The flags are read later by
		/// RaisePostDataChangedEvent. A field missing from the post comes back as null, and null
		/// differs from the empty string the getters return, so such a field counts as changed and
		/// is stored as null.
		/// </summary>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection) {
			if (postCollection[this.UniqueID] != this.Text) {
				this.Text = postCollection[this.UniqueID];
				myTextChanged = true;
			}

			if (postCollection[this.UniqueID + "$SelectedText"] != this.SelectedText) {
				this.SelectedText = postCollection[this.UniqueID + "$SelectedText"];
				mySelectedTextChanged = true;
			}

			if (postCollection[this.UniqueID + "$SelectedValue"] != this.SelectedValue) {
				this.SelectedValue = postCollection[this.UniqueID + "$SelectedValue"];
				mySelectedValueChanged = true;
			}

			// The index is compared as text because the posted value is a string. For example, a
			// kept index of -1 renders as "-1" in the hidden field and posts back as "-1", so it
			// counts as unchanged.
			if (postCollection[this.UniqueID + "$SelectedIndex"] != this.SelectedIndex.ToString()) {
				// Convert.ToInt32 turns a null string into 0, and throws on text that is not a
				// whole number.
				this.SelectedIndex = Convert.ToInt32(postCollection[this.UniqueID + "$SelectedIndex"]);
				mySelectedIndexChanged = true;
			}

			// Non-short-circuit OR. The result tells the page whether to call
			// RaisePostDataChangedEvent later, so returning true when any one of the four fields
			// changed is what makes the change events fire at all.
			return myTextChanged | mySelectedIndexChanged | mySelectedTextChanged | mySelectedValueChanged;
		}

		/// <summary>
		/// Runs after every control has loaded its post data, so handlers see the final Text and
		/// Selected* values. Events fire in a fixed order: text, selected text, selected value,
		/// selected index. A handler may rely on the earlier ones having fired first.
		/// </summary>
		public void RaisePostDataChangedEvent() {
			if (myTextChanged)
				this.OnTextChanged(new EventArgs());

			if (mySelectedTextChanged)
				this.OnSelectedTextChanged(new EventArgs());

			if (mySelectedValueChanged)
				this.OnSelectedValueChanged(new EventArgs());

			if (mySelectedIndexChanged)
				this.OnSelectedIndexChanged(new EventArgs());
		}
		
		/// <summary>Fires when the Text property has been changed.</summary>
		[Description("Fires when the Text property has been changed.")]
		[Category("Action")]
		public event EventHandler TextChanged;

		/// <summary>Fires when the SelectedText property has been changed.</summary>
		[Description("Fires when the SelectedText property has been changed.")]
		[Category("Action")]
		public event EventHandler SelectedTextChanged;
		
		/// <summary>Fires when the SelectedValue property has been changed.</summary>
		[Description("Fires when the SelectedValue property has been changed.")]
		[Category("Action")]
		public event EventHandler SelectedValueChanged;
		
		/// <summary>Fires when the SelectedIndex property has been changed.</summary>
		[Description("Fires when the SelectedIndex property has been changed.")]
		[Category("Action")]
		public event EventHandler SelectedIndexChanged;
	}
}
