/*
 * Renders an ASP.NET text input with an inline script that builds a client-side autosuggest
 * object, and reads the user's typing and selection back on postback. During PreRender the shared
 * script file is registered once per page. Render then writes the input, three hidden fields for
 * the selected text, value and index, and a script block that creates the client object and sets
 * only the options that differ from their defaults. Suggestions come either from Items, written as
 * a static array, or from AjaxUrl, with Parameters added as pairs. On postback LoadPostData
 * records in private flags which of the four posted values changed, and RaisePostDataChangedEvent
 * turns those flags into the matching events.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Specialized;
using System.Web.UI.Design;

namespace AutoSuggest
{
    /// <summary>
    /// ParseChildren(true) with PersistChildren(false) maps inner markup to properties, such as the
    /// Parameters collection, rather than to child controls. ControlValueProperty("Text") lets
    /// parameters on other controls read this control's Text as its value.
    /// </summary>
    [ParseChildren(true), DefaultProperty("Text"), 
        ToolboxData("<{0}:AutoSuggestTextBox runat=server></{0}:AutoSuggestTextBox>"),
        ControlValueProperty("Text"), PersistChildren(false)]
    public class AutoSuggestTextBox : AutoSuggestListBase, IPostBackDataHandler
    {
        /// <summary>
        /// Default paths are application-relative and pass through ResolveUrl before reaching the
        /// page. RenderScript compares each image path against these same literals, and the
        /// DefaultValue attributes repeat them. A changed default must be changed in all three
        /// places, or the new value would never be sent to the client.
        /// </summary>
        private string myScriptPath = "~/autosuggest.js";
        private string myDownImagePath = "~/arrow-down.gif";
        private string myDownHoverImagePath = "~/arrow-down-d.gif";
        private string myUpImagePath = "~/arrow-up.gif";
        private string myUpHoverImagePath = "~/arrow-up-d.gif";
        private string myDropDownImagePath = "~/drop-down.png";
        private string myDropDownHoverImagePath = "~/drop-down_h.png";
        private string myDropDownPressedImagePath = "~/drop-down_p.png";
        /// <summary>
        /// Default multi-select separators. RenderScript sends both to the client when either
        /// differs from these values. Per the property descriptions, setting both to blank gives
        /// single-entry completion.
        /// </summary>
        private string myMultiSelectDelimiter1 = ";";
        private string myMultiSelectDelimiter2 = ",";
        /// <summary>
        /// Item colors start at the same values that RenderScript treats as client defaults.
        /// Changing one here without changing the comparison there would keep the new default from
        /// ever reaching the browser.
        /// </summary>
        private Color myItemBackColor = Color.FromArgb(255, 255, 240);
        private Color myArrowBackColor = Color.FromArgb(101, 98, 145);
        private Color myItemForeColor = Color.Black;
        /// <summary>
        /// Backing fields for Text and the selection, used only when view state is disabled;
        /// otherwise the properties use ViewState. myText starts as null, unlike the other string
        /// fields. With view state off, a postback of an empty box therefore already differs from
        /// it and counts as a text change.
        /// </summary>
        private string myText;
        private string mySelectedText = string.Empty;
        private string mySelectedValue = string.Empty;
        /// <summary>
        /// -1 stands for no selection, the same value the SelectedIndex getter returns when view
        /// state holds no entry.
        /// </summary>
        private int mySelectedIndex = -1;
        private Color mySelectedItemForeColor = Color.FromArgb(240, 0, 0);
        private Color mySelectedItemBackColor = Color.FromArgb(214, 215, 231);
        private string myItemFontNames = "verdana,arial,helvetica";
        private Unit myItemFontSize = Unit.Parse("10px");
        /// <summary>
        /// 0 means the list never times out, 500 ms is the delay before a query, and 10 is the
        /// number of visible entries. Each is written to the script only when it differs from these
        /// values.
        /// </summary>
        private int myTimeOut = 0;
        private int myResponseTime = 500;
        private int myEntryLimit = 10;
        private int myStartCheck = 0;
        private bool myLimitStart = false;
        private bool myMatchFirst = false;
        private bool myRestrictTyping = false;
        private bool myFullRefresh = false;
        private bool myUseIFrame = true;
        private bool myUseScroll = true;
        private bool myUseMouse = true;
        private bool myNoDefault = true;
        private bool myUseDropDownButton = false;
        private bool myFilterSuggestions = true;
        private bool myReadOnly = false;
        private bool myFillVisible = true;
        /// <summary>
        /// Empty means suggestions come from Items as a static array. Any other value switches
        /// RenderScript to the AJAX form, and Items are not written at all.
        /// </summary>
        private string myAjaxUrl = string.Empty;
        /// <summary>
        /// JavaScript source written verbatim as the fourth constructor argument, so it must be a
        /// valid function expression, not a quoted string. The default body does nothing because
        /// its only statement is commented out.
        /// </summary>
        private string myClientItemSelectedCallback = "function(index, control) { /*alert('Selected key: \"' + control.keywords[index] + '\" with value: \"' + control.values[index] + '\"');*/ }";
        /// <summary>
        /// Filled from inner markup. Each entry becomes one client name/value pair when the script
        /// is rendered.
        /// </summary>
        private ParameterCollection myParameters = new ParameterCollection();

        // Autopostback vars
        private bool myTextChanged = false;
        /// <summary>
        /// Set by LoadPostData and read by RaisePostDataChangedEvent. A new control instance
        /// handles each request, so the flags begin each postback as false.
        /// </summary>
        private bool mySelectedTextChanged = false;
        private bool mySelectedValueChanged = false;
        private bool mySelectedIndexChanged = false;

        /// <summary>
        /// Registers the script tag under the key "autosuggest" on typeof(Page), so a page holding
        /// several of these controls includes the file once. The first control to register decides
        /// which ScriptPath is used. RegisterClientScriptBlock places the tag near the start of the
        /// form, ahead of each control's inline script that calls the autosuggest constructor.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            if (!Page.ClientScript.IsClientScriptBlockRegistered("autosuggest"))
            {
                string scriptPath = ResolveUrl(ScriptPath);
                string script = "<script type=\"text/javascript\" src=\"" + scriptPath + "\"></script>";
                Page.ClientScript.RegisterClientScriptBlock(typeof(Page), "autosuggest", script);
            }

            base.OnPreRender(e);
        }

        #region Rendering
        /// <summary>
        /// Overrides Render without calling base.Render, so the output is exactly what
        /// RenderContents writes, followed by the script block. In the designer, where DesignMode
        /// is true, only the markup is produced.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            RenderContents(writer);

            if (!DesignMode)
                RenderScript(writer);
        }

        /// <summary>
        /// Writes the text input, named by UniqueID so that LoadPostData can read the typed value
        /// back, plus hidden fields that carry the current selection.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter output)
        {
            // Whatever the base class renders comes before the input.
            base.RenderContents(output);

            // When Visible is false nothing is written, neither the input nor the hidden fields.
            if (Visible == true)
            {
                // Starts the input on a fresh line after any base output.
                output.WriteLine();

                // Start tag
                output.WriteBeginTag("input");

                // Set attributes
                output.WriteAttribute("type", "text");
                // The third argument HTML-encodes Text, so quotes or angle brackets in the value
                // stay inside the attribute.
                output.WriteAttribute("value", Text, true);
                // id is ClientID, which the inline script passes to the constructor to find this
                // element. name is UniqueID, the key the browser posts the value under.
                output.WriteAttribute("id", ClientID);
                output.WriteAttribute("name", UniqueID);
                // Turns off the browser's own list of remembered entries, so it does not open
                // alongside the script's suggestion list.
                output.WriteAttribute("autocomplete", "off");

                // Enabled
                if (Enabled == false)
                    output.WriteAttribute("disabled", "disabled");

                // CssClass
                if (CssClass != string.Empty)
                    output.WriteAttribute("class", CssClass);

                // Tool-tip
                if (ToolTip != string.Empty)
                    output.WriteAttribute("title", ToolTip);
                
                // Set styles
                output.Write(" style=\"");

                // Width
                if (Width != System.Web.UI.WebControls.Unit.Empty)
                    output.WriteStyleAttribute("width", Width.ToString());

                // Height
                if (Height != System.Web.UI.WebControls.Unit.Empty)
                    output.WriteStyleAttribute("height", Height.ToString());

                // Font name
                if (Font.Name != string.Empty)
                    output.WriteStyleAttribute("font-family", Font.Name);

                // Font size
                if (Font.Size != FontUnit.Empty)
                    output.WriteStyleAttribute("font-size", Font.Size.ToString());

                // Font back color
                if (BackColor != Color.Empty)
                    output.WriteStyleAttribute("background-color", ColorTranslator.ToHtml(BackColor));

                // Font fore color
                if (ForeColor != Color.Empty)
                    output.WriteStyleAttribute("color", ColorTranslator.ToHtml(ForeColor));

                // Border color
                if (BorderColor != Color.Empty)
                    output.WriteStyleAttribute("border-color", ColorTranslator.ToHtml(BorderColor));

                // Border style
                if (BorderStyle != BorderStyle.NotSet)
                    output.WriteStyleAttribute("border-style", BorderStyle.ToString());

                // Border width
                if (BorderWidth != Unit.Empty)
                    output.WriteStyleAttribute("border-width", BorderWidth.ToString());

                // End tag
                output.WriteLine("\" />");

                // Hidden field names are UniqueID plus "$SelectedText", "$SelectedValue" and
                // "$SelectedIndex". LoadPostData reads the same three keys, so renaming one side
                // breaks the round trip.
                Page.ClientScript.RegisterHiddenField(UniqueID + "$SelectedText", SelectedText);
                Page.ClientScript.RegisterHiddenField(UniqueID + "$SelectedValue", SelectedValue);
                // The index is sent as text. With no selection it renders as "-1", which
                // LoadPostData later compares as a string.
                Page.ClientScript.RegisterHiddenField(UniqueID + "$SelectedIndex", SelectedIndex.ToString());
            }
        }

        /// <summary>
        /// Emits an inline script that declares the suggestion data and a variable named ClientID +
        /// "AutoSuggest", then assigns options on that object. The option lines follow the
        /// constructor call, so they act on the created object. Each is written only when its
        /// property differs from the default literal compared here; otherwise the client keeps its
        /// own default.
        /// </summary>
        protected void RenderScript(HtmlTextWriter output)
        {
            if (Visible == true)
            {
                // Becomes true if any item's Text differs from its Value, and the break keeps it
                // true once found. For items Red/Red and Blue/b it ends true, so all items are
                // written as pairs. With all pairs equal, or with no items, it stays false and
                // only the texts are written.
                bool different = false;

                foreach (ListItem item in Items)
                {
                    // Ordinal string comparison, so "red" against "Red" already counts as
                    // different.
                    different = !(item.Text == item.Value);
                    if (different == true)
                        break;
                }

                output.WriteBeginTag("script");
                output.WriteAttribute("type", "text/javascript");
                output.WriteLine(">");

                // A static item array is written only when there is no AjaxUrl, empty when there
                // are no items. With an AjaxUrl set, Items are ignored and the script fetches
                // suggestions from the server address.
                if (AjaxUrl == string.Empty)
                {
                    // The first element is written without a comma, later ones with a leading
                    // comma, and the last without a newline, so "];" follows it directly. Every
                    // text and value goes through JavaScriptStringEncode because each sits inside
                    // a single-quoted literal. Red/Red and Blue/b give: var XItems = [['Red',
                    // 'Red'] then , ['Blue', 'b']];
                    output.Write("var " + ClientID + "Items = [");

                    if (different == true)
                    {
                        for (int i = 0; i < Items.Count; i++)
                        {
                            if (i == 0)
                                output.WriteLine("['" + HttpUtility.JavaScriptStringEncode(Items[i].Text) + "', '" + HttpUtility.JavaScriptStringEncode(Items[i].Value) + "']");
                            else if (i != Items.Count - 1)
                                output.WriteLine(", ['" + HttpUtility.JavaScriptStringEncode(Items[i].Text) + "', '" + HttpUtility.JavaScriptStringEncode(Items[i].Value) + "']");
                            else
                                output.Write(", ['" + HttpUtility.JavaScriptStringEncode(Items[i].Text) + "', '" + HttpUtility.JavaScriptStringEncode(Items[i].Value) + "']");
                        }
                    }
                    else
                    {
                        // Text-only form: since each value equals its text, writing the text once
                        // keeps the array flat, for example ['Red' , 'Blue'].
                        for (int i = 0; i < Items.Count; i++)
                        {
                            if (i == 0)
                                output.WriteLine("'" + HttpUtility.JavaScriptStringEncode(Items[i].Text) + "'");
                            else if (i != Items.Count - 1)
                                output.WriteLine(", '" + HttpUtility.JavaScriptStringEncode(Items[i].Text) + "'");
                            else
                                output.Write(", '" + HttpUtility.JavaScriptStringEncode(Items[i].Text) + "'");
                        }
                    }

                    // Closes the array even when Items is empty, giving an empty array literal.
                    output.WriteLine("];");
                }

                // With no AjaxUrl, the constructor receives the ClientID plus "Items" variable
                // declared above. The AJAX form passes an empty list and appends "?" to the
                // resolved URL, so the script can add query values after it.
                if (AjaxUrl == string.Empty)
                    output.WriteLine("var " + ClientID + "AutoSuggest = new autosuggest('" + ClientID + "', " + ClientID + "Items, null, " + ClientItemSelectedCallback + ");");
                else
                    output.WriteLine("var " + ClientID + "AutoSuggest = new autosuggest('" + ClientID + "', '', '" + ResolveUrl(AjaxUrl) + "?', " + ClientItemSelectedCallback + ");");
                // Delimiters are written only when they differ from "," and "|", the values this
                // code treats as the script's defaults.
                if (TextValueDelimiter != ",")
                    output.WriteLine(ClientID + "AutoSuggest.item_delimiter = '" + TextValueDelimiter + "';");
                // ItemDelimiter is sent as the client's ajax_delimiter, and TextValueDelimiter as
                // item_delimiter.
                if (ItemDelimiter != "|")
                    output.WriteLine(ClientID + "AutoSuggest.ajax_delimiter = '" + ItemDelimiter + "';");
                // The multi-select delimiters are written when either differs from its default, as
                // a two-element array.
                if (MultiSelectDelimiter1 != ";" || MultiSelectDelimiter2 != ",")
                    output.WriteLine(ClientID + "AutoSuggest.text_delimiter = ['" + MultiSelectDelimiter1 + "', '" + MultiSelectDelimiter2 + "'];");
                // Colors are sent as ColorTranslator.ToHtml strings. FromArgb(255, 255, 255)
                // becomes "#FFFFFF", while a named color such as Color.White comes out as its
                // name.
                if (ItemBackColor.Equals(Color.FromArgb(255, 255, 240)) == false)
                    output.WriteLine(ClientID + "AutoSuggest.bg_color = '" + ColorTranslator.ToHtml(ItemBackColor) + "';");
                if (ArrowBackColor.Equals(Color.FromArgb(101, 98, 145)) == false)
                    output.WriteLine(ClientID + "AutoSuggest.ar_color = '" + ColorTranslator.ToHtml(ArrowBackColor) + "';");
                // Color.Equals also compares whether a color is a known named one. FromArgb(0, 0,
                // 0) therefore does not equal Color.Black and is written, though it renders the
                // same.
                if (ItemForeColor.Equals(Color.Black) == false)
                    output.WriteLine(ClientID + "AutoSuggest.text_color = '" + ColorTranslator.ToHtml(ItemForeColor) + "';");
                if (SelectedItemForeColor.Equals(Color.FromArgb(240, 0, 0)) == false)
                    output.WriteLine(ClientID + "AutoSuggest.htext_color = '" + ColorTranslator.ToHtml(SelectedItemForeColor) + "';");
                if (SelectedItemBackColor.Equals(Color.FromArgb(214, 215, 231)) == false)
                    output.WriteLine(ClientID + "AutoSuggest.hcolor = '" + ColorTranslator.ToHtml(SelectedItemBackColor) + "';");
                if (ItemFontNames != "verdana,arial,helvetica")
                    output.WriteLine(ClientID + "AutoSuggest.font = '" + ItemFontNames + "';");
                // Also skipped when ItemFontSize is Unit.Empty, so clearing it leaves the client
                // default. Otherwise Unit.ToString gives text such as "12px" or "1.2em".
                if (ItemFontSize != System.Web.UI.WebControls.Unit.Parse("10px") && ItemFontSize != System.Web.UI.WebControls.Unit.Empty)
                    output.WriteLine(ClientID + "AutoSuggest.font_size = '" + ItemFontSize.ToString() + "';");
                // Numbers are written as bare JavaScript numbers. For example, TimeOut 3000 yields
                // XAutoSuggest.time_out = 3000;.
                if (TimeOut != 0)
                    output.WriteLine(ClientID + "AutoSuggest.time_out = " + TimeOut.ToString() + ";");
                if (ResponseTime != 500)
                    output.WriteLine(ClientID + "AutoSuggest.response_time = " + ResponseTime.ToString() + ";");
                if (EntryLimit != 10)
                    output.WriteLine(ClientID + "AutoSuggest.entry_limit = " + EntryLimit.ToString() + ";");
                if (StartCheck != 0)
                    output.WriteLine(ClientID + "AutoSuggest.start_check = " + StartCheck.ToString() + ";");
                if (StartCheck != 0)
                    output.WriteLine(ClientID + "AutoSuggest.start_check = " + StartCheck.ToString() + ";");
                // Booleans are written only in the direction that departs from their default: true
                // for those that default to false, and false for those that default to true.
                if (LimitStart == true)
                    output.WriteLine(ClientID + "AutoSuggest.limit_start = true;");
                if (MatchFirst == true)
                    output.WriteLine(ClientID + "AutoSuggest.match_first = true;");
                if (RestrictTyping == true)
                    output.WriteLine(ClientID + "AutoSuggest.restrict_typing = true;");
                if (FullRefresh == true)
                    output.WriteLine(ClientID + "AutoSuggest.full_refresh = true;");
                if (UseIFrame == false)
                    output.WriteLine(ClientID + "AutoSuggest.use_iframe = false;");
                if (UseScroll == false)
                    output.WriteLine(ClientID + "AutoSuggest.use_scroll = false;");
                if (UseMouse == false)
                    output.WriteLine(ClientID + "AutoSuggest.use_mouse = false;");
                if (NoDefault == false)
                    output.WriteLine(ClientID + "AutoSuggest.no_default = false;");
                if (FilterSuggestions == false)
                    output.WriteLine(ClientID + "AutoSuggest.filter_suggestions = false;");
                if (FillVisibile == false)
                    output.WriteLine(ClientID + "AutoSuggest.fill_visible = false;");
                if (ReadOnly == true)
                    output.WriteLine(ClientID + "AutoSuggest.read_only = true;");
                if (UseDropDownButton == true)
                    output.WriteLine(ClientID + "AutoSuggest.use_dropdown_button = true;");
                // Each parameter adds one two-element array at parameters.length, keeping markup
                // order. Control and form entries put an '@'-prefixed element id or form field
                // name first and the parameter name second. The other kinds put the name first
                // and, second, a value read on the server during this render, so it is fixed into
                // the page.
                foreach (Parameter param in Parameters)
                {
                    // Only the subclasses tested below get special handling, and any other kind
                    // sends its DefaultValue. A missing query string key, cookie or session entry
                    // reaches JavaScriptStringEncode or Convert.ToString as null and comes out as
                    // an empty string.
                    if (param is ControlParameter)
                    {
                        // Look up the control the parameter refers to...
                        Control paramSource = Parent.FindControl(((ControlParameter)param).ControlID);
                        // When the parent's FindControl misses, the search climbs one ancestor at
                        // a time and asks each one. It stops at the first hit or past the root, so
                        // a control in an outer naming container can still be found. A control
                        // that is never found adds no entry.
                        if (paramSource == null)
                        {
                            // We haven't been able to find the control yet, so we need to look for it in the 
                            // naming container hierarchy...
                            Control curr = Parent;
                            // curr is moved up before searching, so the parent itself is not
                            // searched twice.
                            while (curr != null && paramSource == null)
                            {
                                curr = curr.Parent;
                                if (curr != null)
                                    paramSource = curr.FindControl(((ControlParameter)param).ControlID);
                            }
                        }

                        // If we have resolved the reference to the control, pass its client id to the script
                        if (paramSource != null)
                            output.WriteLine(ClientID + "AutoSuggest.parameters[" + ClientID + "AutoSuggest.parameters.length] = ['@" + paramSource.ClientID + "', '" + param.Name + "'];");
                    }
                    else if (param is FormParameter)
                        output.WriteLine(ClientID + "AutoSuggest.parameters[" + ClientID + "AutoSuggest.parameters.length] = ['@" + ((FormParameter)param).FormField + "', '" + param.Name + "'];");
                    else if (param is QueryStringParameter) 
                        output.WriteLine(ClientID + "AutoSuggest.parameters[" + ClientID + "AutoSuggest.parameters.length] = ['" + param.Name + "', '" + HttpUtility.JavaScriptStringEncode(Page.Request.QueryString[((QueryStringParameter)param).QueryStringField]) + "'];");
                    else if (param is CookieParameter) 
                        output.WriteLine(ClientID + "AutoSuggest.parameters[" + ClientID + "AutoSuggest.parameters.length] = ['" + param.Name + "', '" + HttpUtility.JavaScriptStringEncode(Page.Request.Cookies[((CookieParameter)param).CookieName]?.Value) + "'];");
                    else if (param is SessionParameter) 
                        output.WriteLine(ClientID + "AutoSuggest.parameters[" + ClientID + "AutoSuggest.parameters.length] = ['" + param.Name + "', '" + HttpUtility.JavaScriptStringEncode(Convert.ToString(Page.Session[((SessionParameter)param).SessionField])) + "'];");
                    else if (param is ProfileParameter) 
                        output.WriteLine(ClientID + "AutoSuggest.parameters[" + ClientID + "AutoSuggest.parameters.length] = ['" + param.Name + "', '" + HttpUtility.JavaScriptStringEncode(Convert.ToString(HttpContext.Current.Profile[((ProfileParameter)param).PropertyName])) + "'];");
                    else
                        output.WriteLine(ClientID + "AutoSuggest.parameters[" + ClientID + "AutoSuggest.parameters.length] = ['" + param.Name + "', '" + param.DefaultValue + "'];");
                }
                // Image slots 0 to 6 are down, down hover, up, up hover, drop-down, drop-down
                // hover and drop-down pressed. Each slot is overwritten only when its path has
                // changed, and the path is resolved to a URL the browser can load.
                if (DownImagePath != "~/arrow-down.gif")
                    output.WriteLine(ClientID + "AutoSuggest.image[0] = '" + ResolveUrl(DownImagePath) + "';");
                if (DownHoverImagePath != "~/arrow-down-d.gif")
                    output.WriteLine(ClientID + "AutoSuggest.image[1] = '" + ResolveUrl(DownHoverImagePath) + "';");
                if (UpImagePath != "~/arrow-up.gif")
                    output.WriteLine(ClientID + "AutoSuggest.image[2] = '" + ResolveUrl(UpImagePath) + "';");
                if (UpHoverImagePath != "~/arrow-up-d.gif")
                    output.WriteLine(ClientID + "AutoSuggest.image[3] = '" + ResolveUrl(UpHoverImagePath) + "';");
                if (DropDownImagePath != "~/drop-down.png")
                    output.WriteLine(ClientID + "AutoSuggest.image[4] = '" + ResolveUrl(DropDownImagePath) + "';");
                if (DropDownHoverImagePath != "~/drop-down_h.png")
                    output.WriteLine(ClientID + "AutoSuggest.image[5] = '" + ResolveUrl(DropDownHoverImagePath) + "';");
                if (DropDownPressedImagePath != "~/drop-down_p.png")
                    output.WriteLine(ClientID + "AutoSuggest.image[6] = '" + ResolveUrl(DropDownPressedImagePath) + "';");
                
                // Ends the block without a newline. The script element is complete whenever
                // Visible is true, even with no items and no options.
                output.Write("</script>");
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Each On... method invokes its event only when it has subscribers.
        /// RaisePostDataChangedEvent is the caller in this class.
        /// </summary>
        protected void OnTextChanged(EventArgs e)
        {
            if (TextChanged != null)
                TextChanged(this, e);
        }

        protected void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(this, e);
        }

        protected void OnSelectedValueChanged(EventArgs e)
        {
            if (SelectedValueChanged != null)
                SelectedValueChanged(this, e);
        }

        protected void OnSelectedTextChanged(EventArgs e)
        {
            if (SelectedTextChanged != null)
                SelectedTextChanged(this, e);
        }
        #endregion
        #region Properties

        #region Ajax
        /// <summary>
        /// Resolved with ResolveUrl at render time, so "~/" paths work. A "?" is appended after it
        /// in the constructor call, and any non-empty value replaces the static Items array.
        /// </summary>
        [Category("AJAX Output"), Description("Indicates the Url to retrieve the suggestions from."),
        UrlProperty(), Editor(typeof(UrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
        PersistenceMode(PersistenceMode.Attribute)]
        public string AjaxUrl
        {
            get 
            {
                return myAjaxUrl;
            }
            set 
            {
                myAjaxUrl = value;
            }
        }

        /// <summary>
        /// Get-only: markup and the designer add entries to the existing collection rather than
        /// replacing it.
        /// </summary>
        [Category("AJAX Output"), 
        Description("Indicates the parameters to pass to the Ajax page querystring."),
        MergableProperty(false),
        PersistenceMode(PersistenceMode.InnerProperty),
        Editor(typeof(System.Web.UI.Design.WebControls.ParameterCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public ParameterCollection Parameters
        {
            get 
            {
                return myParameters;
            }
        }
        #endregion
        #region Appearance
        /// <summary>
        /// With view state enabled, the value survives round trips and reads as empty when unset.
        /// With it disabled, the plain field is used and reads as null when unset. The choice is
        /// made on every access, so both getter and setter follow the current EnableViewState.
        /// </summary>
        [Category("Appearance"), Description("The text value of the control."),
        PersistenceMode(PersistenceMode.Attribute)]
        public string Text
        {
            get 
            {
                // A stored null is never returned in this branch; a missing entry reads as
                // string.Empty.
                if (EnableViewState == true)
                {
                    if (ViewState["Text"] != null)
                        return ViewState["Text"].ToString();
                    else
                        return string.Empty;
                }
                else
                    return myText;
            }
            set 
            {
                if (EnableViewState == true)
                    ViewState["Text"] = value;
                else
                    myText = value; 
            }
        }

        /// <summary>
        /// Filled from the posted hidden field and echoed back into it on render. Storage follows
        /// the same rule as Text, but the field also starts empty, so both stores read as empty
        /// when unset.
        /// </summary>
        [Browsable(false), PersistenceMode(PersistenceMode.Attribute)]
        public string SelectedText
        {
            get 
            {
                if (EnableViewState == true)
                {
                    if (ViewState["SelectedText"] != null)
                        return ViewState["SelectedText"].ToString();
                    else
                        return string.Empty;
                }
                else
                    return mySelectedText;
            }
            set 
            {
                if (EnableViewState == true)
                    ViewState["SelectedText"] = value;
                else
                    mySelectedText = value;
            }
        }

        /// <summary>
        /// Same storage rule as SelectedText, carried in the "$SelectedValue" hidden field.
        /// </summary>
        [Browsable(false)]
        public string SelectedValue
        {
            get 
            {
                if (EnableViewState == true)
                {
                    if (ViewState["SelectedValue"] != null)
                        return ViewState["SelectedValue"].ToString();
                    else
                        return string.Empty;
                }
                else
                    return mySelectedValue;
            }
            set 
            {
                if (EnableViewState == true)
                    ViewState["SelectedValue"] = value;
                else
                    mySelectedValue = value;
            }
        }

        /// <summary>
        /// View state holds the value as an object, and Convert.ToInt32 reads it back. Both stores
        /// give -1 when nothing is selected.
        /// </summary>
        [Browsable(false)]
        public int SelectedIndex
        {
            get 
            {
                if (EnableViewState == true)
                {
                    if (ViewState["SelectedIndex"] != null)
                        return Convert.ToInt32(ViewState["SelectedIndex"]);
                    else
                        return -1;
                }
                else
                    return mySelectedIndex;
            }
            set 
            {
                if (EnableViewState == true)
                    ViewState["SelectedIndex"] = value;
                else
                    mySelectedIndex = value;
            }
        }

        /// <summary>
        /// Read in OnPreRender. Only the first control on a page to register the shared key has its
        /// path used.
        /// </summary>
        [Category("Files"), Description("Indicates the path to the autosuggest javascript file used by the control."),
        Editor(typeof(UrlEditor), typeof(System.Drawing.Design.UITypeEditor)), UrlProperty(), 
        DefaultValue("~/autosuggest.js")]
        public string ScriptPath
        {
            get 
            {
                return myScriptPath;
            }
            set 
            {
                myScriptPath = value;    
            }
        }

        /// <summary>
        /// Its text becomes code in the page, not a string, so a syntax error here breaks the whole
        /// inline script block.
        /// </summary>
        [Category("Behavior"), Description("Indicates the client javascript callback function to execute when the user selects an item from the suggestion list."),
        Editor(typeof(MultilineStringEditor), typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue("function(index, control) { /*alert('Selected key: \"' + control.keywords[index] + '\" with value: \"' + control.values[index] + '\"');*/ }")]
        public string ClientItemSelectedCallback
        {
            get 
            {
                return myClientItemSelectedCallback;
            }
            set 
            {
                myClientItemSelectedCallback = value;
            }
        }

        /// <summary>
        /// Sent to client image slot 0 only when it differs from the literal default in
        /// RenderScript.
        /// </summary>
        [Category("Files"), Description("Indicates the path to the down arrow image file used by the control."),
        Editor(typeof(ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)), UrlProperty(),
        DefaultValue("~/arrow-down.gif")]
        public string DownImagePath
        {
            get 
            {
                return myDownImagePath;
            }
            set
            {
                myDownImagePath = value;
            }
        }

        /// <summary>
        /// Sent to client image slot 1 only when changed.
        /// </summary>
        [Category("Files"), Description("Indicates the path to the down arrow hover image file used by the control."),
        Editor(typeof(ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)), UrlProperty(),
        DefaultValue("~/arrow-down-d.gif")]
        public string DownHoverImagePath
        {
            get 
            {
                return myDownHoverImagePath;
            }
            set
            {
                myDownHoverImagePath = value;
            }
        }

        /// <summary>
        /// Sent to client image slot 2 only when changed.
        /// </summary>
        [Category("Files"), Description("Indicates the path to the up arrow image file used by the control."),
        Editor(typeof(ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)), UrlProperty(),
        DefaultValue("~/arrow-up.gif")]
        public string UpImagePath
        {
            get 
            {
                return myUpImagePath;
            }
            set
            {
                myUpImagePath = value;
            }
        }

        /// <summary>
        /// Sent to client image slot 3 only when changed.
        /// </summary>
        [Category("Files"), Description("Indicates the path to the up arrow hover image file used by the control."),
        Editor(typeof(ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)), UrlProperty(),
        DefaultValue("~/arrow-up-d.gif")]
        public string UpHoverImagePath
        {
            get 
            {
                return myUpHoverImagePath;
            }
            set
            {
                myUpHoverImagePath = value;
            }
        }

        /// <summary>
        /// Sent to client image slot 4 only when changed.
        /// </summary>
        [Category("Files"), Description("Indicates the path to the drop-down image file used by the control."),
        Editor(typeof(ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)), UrlProperty(),
        DefaultValue("~/drop-down.png")]
        public string DropDownImagePath
        {
            get 
            {
                return myDropDownImagePath;
            }
            set
            {
                myDropDownImagePath = value;
            }
        }

        /// <summary>
        /// Sent to client image slot 5 only when changed.
        /// </summary>
        [Category("Files"), Description("Indicates the path to the drop-down hover image file used by the control."),
        Editor(typeof(ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)), UrlProperty(),
        DefaultValue("~/drop-down_h.png")]
        public string DropDownHoverImagePath
        {
            get 
            {
                return myDropDownHoverImagePath;
            }
            set
            {
                myDropDownHoverImagePath = value;
            }
        }

        /// <summary>
        /// Sent to client image slot 6 only when changed.
        /// </summary>
        [Category("Files"), Description("Indicates the path to the drop-down pressed image file used by the control."),
        Editor(typeof(ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)), UrlProperty(),
        DefaultValue("~/drop-down_p.png")]
        public string DropDownPressedImagePath
        {
            get 
            {
                return myDropDownPressedImagePath;
            }
            set
            {
                myDropDownPressedImagePath = value;
            }
        }

        /// <summary>
        /// First element of the client's text_delimiter pair. Changing either delimiter sends both.
        /// </summary>
        [Category("Behavior"), Description("Indicates the first delimiter for multiple autocomplete entries. " +
        "Set both to blank for single autocomplete."), DefaultValue(";")]
        public string MultiSelectDelimiter1
        {
            get 
            {
                return myMultiSelectDelimiter1;
            }
            set 
            {
                myMultiSelectDelimiter1 = value;
            }
        }

        /// <summary>
        /// Second element of the client's text_delimiter pair.
        /// </summary>
        [Category("Behavior"), Description("Indicates the second delimiter for multiple autocomplete entries. " +
        "Set both to blank for single autocomplete."), DefaultValue(",")]
        public string MultiSelectDelimiter2
        {
            get 
            {
                return myMultiSelectDelimiter2;
            }
            set 
            {
                myMultiSelectDelimiter2 = value;
            }
        }

        /// <summary>
        /// Written as time_out only when non-zero.
        /// </summary>
        [Category("Behavior"), Description("Indicates the autocomplete timeout, in milliseconds " +
        "(0: autocomplete never times out)."), DefaultValue(0)]
        public int TimeOut
        {
            get 
            {
                return myTimeOut;
            }
            set 
            {
                myTimeOut = value;
            }
        }

        /// <summary>
        /// Written as response_time only when it is not 500.
        /// </summary>
        [Category("Behavior"), Description("Indicates the time, in milliseconds, " +
        "between the last char typed and the actual query."), DefaultValue(500)]
        public int ResponseTime
        {
            get 
            {
                return myResponseTime;
            }
            set 
            {
                myResponseTime = value;
            }
        }

        /// <summary>
        /// Written as entry_limit only when it is not 10.
        /// </summary>
        [Category("Appearance"), Description("Indicates the number of entries autocomplete will show at a time."),
        DefaultValue(10)]
        public int EntryLimit
        {
            get 
            {
                return myEntryLimit;
            }
            set 
            {
                myEntryLimit = value;
            }
        }

        /// <summary>
        /// Written as start_check only when non-zero.
        /// </summary>
        [Category("Behavior"), Description("Indicates the number of characters needed to be typed before " +
        "suggestions are shown (effective if > 1)."), DefaultValue(0)]
        public int StartCheck
        {
            get 
            {
                return myStartCheck;
            }
            set 
            {
                myStartCheck = value;
            }
        }

        [Category("Behavior"), Description("Indicates whether the autocomplete " +
        "should be limited to the beginning of keyword."), DefaultValue(false)]
        public bool LimitStart
        {
            get 
            {
                return myLimitStart;
            }
            set 
            {
                myLimitStart = value;
            }
        }

        [Category("Behavior"), Description("Indicates whether exact matches should be displayed " +
        "first if LimitStart is false."), DefaultValue(false)]
        public bool MatchFirst
        {
            get 
            {
                return myMatchFirst;
            }
            set 
            {
                myMatchFirst = value;
            }
        }

        [Category("Behavior"), Description("Indicates whether the control should restrict to existing members of array."), 
        DefaultValue(false)]
        public bool RestrictTyping
        {
            get 
            {
                return myRestrictTyping;
            }
            set 
            {
                myRestrictTyping = value;
            }
        }

        /// <summary>
        /// Written as full_refresh only when true.
        /// </summary>
        [Category("AJAX Output"), Description("Indicates whether the script should re-send the AJAX " +
        "request after each typed character."), DefaultValue(false)]
        public bool FullRefresh
        {
            get
            {
                return myFullRefresh;
            }
            set 
            {
                myFullRefresh = value;
            }
        }

        [Category("Behavior"), Description("Indicates whether the control should use an IFrame element to " +
        "fix suggestion list positioning (MS IE only)."), 
        DefaultValue(true)]
        public bool UseIFrame
        {
            get
            {
                return myUseIFrame;
            }
            set 
            {
                myUseIFrame = value;
            }
        }

        [Category("Appearance"), Description("Indicates whether the control should " +
        "use a scroll bar (true) or a up/down arrow-buttons (false)."), DefaultValue(true)]
        public bool UseScroll
        {
            get
            {
                return myUseScroll;
            }
            set 
            {
                myUseScroll = value;
            }
        }

        [Category("Behavior"), Description("Indicates whether mouse support should be enabled for the control."),
        DefaultValue(true)]
        public bool UseMouse
        {
            get
            {
                return myUseMouse;
            }
            set 
            {
                myUseMouse = value;
            }
        }

        [Category("Behavior"), Description("Indicates whether the control should omit selecting the first " +
        "item in a suggestion list."), DefaultValue(true)]
        public bool NoDefault
        {
            get
            {
                return myNoDefault;
            }
            set 
            {
                myNoDefault = value;
            }
        }
        [Category("Behavior"), Description("Indicates whether the control should display a drop-down button. " +
        "Changing this property will automatically change the FillVisible, FilterSuggestions, and ReadOnly " +
        "properties for the control to behave like a drop-down list or a text box but the properties can also be " +
        "changed independently after changing this property to mix behaviors."), DefaultValue(false)]
        public bool UseDropDownButton
        {
            get
            {
                return myUseDropDownButton;
            }
            set 
            {
                // The linked properties change only in the designer and only when the value
                // actually flips. At run time, or when set to its current value,
                // FilterSuggestions, FillVisibile and ReadOnly keep whatever was set. For example,
                // switching to true in the designer turns off filtering, hides the list while it
                // fills and makes the input read-only, giving drop-down-list behaviour.
                bool previous = myUseDropDownButton;
                myUseDropDownButton = value;
                if (previous != value && DesignMode == true)
                {
                    if (value == true)
                    {
                        FilterSuggestions = false;
                        FillVisibile = false;
                        ReadOnly = true;
                    }
                    else
                    {
                        FilterSuggestions = true;
                        FillVisibile = true;
                        ReadOnly = false;
                    }
                }
            }
        }

        [Category("Behavior"), Description("Indicates whether the suggestions are filtered based on the " +
        "value input."), DefaultValue(true)]
        public bool FilterSuggestions
        {
            get
            {
                return myFilterSuggestions;
            }
            set 
            {
                myFilterSuggestions = value;
            }
        }

        [Category("Behavior"), Description("Indicates whether the text input is to be read-only but " +
        "still allow suggestion selection."), DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                return myReadOnly;
            }
            set 
            {
                myReadOnly = value;
            }
        }

        [Category("Behavior"), Description("Indicates whether the suggestion list is to be visible while the " +
        "script is filling the list."), DefaultValue(true)]
        public bool FillVisibile
        {
            get
            {
                return myFillVisible;
            }
            set 
            {
                myFillVisible = value;
            }
        }

        /// <summary>
        /// The DefaultValue must match the initializer and the RenderScript comparison, so that the
        /// designer and the script treat the same color as the default.
        /// </summary>
        [Category("Appearance"), Description("Indicates the background color for the suggestion list."),
        Editor(typeof(ColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(typeof(Color), "255, 255, 240")]
        public Color ItemBackColor
        {
            get
            {
                return myItemBackColor;
            }
            set
            {
                myItemBackColor = value;
            }
        }

        /// <summary>
        /// The hex form 0x656291 is the same color as the initializer FromArgb(101, 98, 145).
        /// </summary>
        [Category("Appearance"), Description("Indicates the background color for the arrow rows (used if UseScroll " +
        "is false)."), Editor(typeof(ColorEditor), typeof(System.Drawing.Design.UITypeEditor)), 
        DefaultValue(typeof(Color), "0x656291")]
        public Color ArrowBackColor
        {
            get
            {
                return myArrowBackColor;
            }
            set
            {
                myArrowBackColor = value;
            }
        }

        [Category("Appearance"), Description("Indicates the text color for the non-selected suggestions."),
        Editor(typeof(ColorEditor), typeof(System.Drawing.Design.UITypeEditor)), 
        DefaultValue(typeof(Color), "0x000000")]
        public Color ItemForeColor
        {
            get
            {
                return myItemForeColor;
            }
            set
            {
                myItemForeColor = value;
            }
        }

        /// <summary>
        /// 0xF00000 is the same color as the initializer FromArgb(240, 0, 0).
        /// </summary>
        [Category("Appearance"), Description("Indicates the text color for the selected suggestion."),
        Editor(typeof(ColorEditor), typeof(System.Drawing.Design.UITypeEditor)), 
        DefaultValue(typeof(Color), "0xF00000")]
        public Color SelectedItemForeColor
        {
            get
            {
                return mySelectedItemForeColor;
            }
            set
            {
                mySelectedItemForeColor = value;
            }
        }

        /// <summary>
        /// 0xD6D7E7 is the same color as the initializer FromArgb(214, 215, 231).
        /// </summary>
        [Category("Appearance"), Description("Indicates the background color for the selected item in the suggestion list."),
        Editor(typeof(ColorEditor), typeof(System.Drawing.Design.UITypeEditor)), 
        DefaultValue(typeof(Color), "0xD6D7E7")]
        public Color SelectedItemBackColor
        {
            get
            {
                return mySelectedItemBackColor;
            }
            set
            {
                mySelectedItemBackColor = value;
            }
        }

        [Category("Appearance"), Description("Indicates the font(s) of suggestion items."),
        DefaultValue("verdana,arial,helvetica")]
        public string ItemFontNames
        {
            get
            {
                return myItemFontNames;
            }
            set
            {
                myItemFontNames = value;
            }
        }

        /// <summary>
        /// Units compare by value and type, so "10pt" differs from the "10px" default and is
        /// written to the script.
        /// </summary>
        [Category("Appearance"), Description("Indicates the font size of suggestion items."),
        DefaultValue(typeof(Unit), "10px")]
        public Unit ItemFontSize
        {
            get
            {
                return myItemFontSize;
            }
            set
            {
                myItemFontSize = value;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// This method loads the PostBack Data for controls that implement IPostBackDataHandler.
        /// </summary>
        public bool LoadPostData(System.String postDataKey, NameValueCollection postCollection)
        {
            // postDataKey is not used; the box value is read directly under UniqueID, the input's
            // name. Assignments go through the properties, so values land in view state or in the
            // fields, depending on EnableViewState.
            if (postCollection[UniqueID] != Text)
            {
                Text = postCollection[UniqueID];
                myTextChanged = true;
            }

            // The hidden fields carry what the client script last stored, so a selection made in
            // the browser arrives here even if the box text was not edited.
            if (postCollection[UniqueID + "$SelectedText"] != SelectedText)
            {
                SelectedText = postCollection[UniqueID + "$SelectedText"];
                mySelectedTextChanged = true;
            }

            if (postCollection[UniqueID + "$SelectedValue"] != SelectedValue)
            {
                SelectedValue = postCollection[UniqueID + "$SelectedValue"];
                mySelectedValueChanged = true;
            }

            // The index is compared as text: a stored -1 becomes "-1", so a posted "-1" is no
            // change, while "2" is. A missing field posts null, which differs from any number, and
            // Convert.ToInt32 turns it into 0.
            if (postCollection[UniqueID + "$SelectedIndex"] != SelectedIndex.ToString())
            {
                SelectedIndex = Convert.ToInt32(postCollection[UniqueID + "$SelectedIndex"]);
                mySelectedIndexChanged = true;
            }

            // Returning true makes the page call RaisePostDataChangedEvent later in the lifecycle,
            // after every control has loaded its post data.
            return (myTextChanged || mySelectedIndexChanged || mySelectedTextChanged || mySelectedValueChanged);
        }

        /// <summary>
        /// This method fires events for controls that implement IPostBackDataHandler when PostBack Data has changed.
        /// </summary>
        public void RaisePostDataChangedEvent()
        {
            // Events fire in a fixed order: text, selected text, selected value, then selected
            // index, each at most once per postback. Handlers see the property values already
            // updated by LoadPostData.
            if (myTextChanged == true)
                OnTextChanged(new EventArgs());

            if (mySelectedTextChanged == true)
                OnSelectedTextChanged(new EventArgs());

            if (mySelectedValueChanged == true)
                OnSelectedValueChanged(new EventArgs());

            if (mySelectedIndexChanged == true)
                OnSelectedIndexChanged(new EventArgs());
        }
        
        #region Events
        /// <summary>
        /// Raised when the posted box value differs from the stored Text.
        /// </summary>
        [Category("Action"), Description("Fires when the Text property has been changed.")]
        public event EventHandler TextChanged;

        /// <summary>
        /// Raised when the posted "$SelectedText" field differs from the stored SelectedText.
        /// </summary>
        [Category("Action"), Description("Fires when the SelectedText property has been changed.")]
        public event EventHandler SelectedTextChanged;

        /// <summary>
        /// Raised when the posted "$SelectedValue" field differs from the stored SelectedValue.
        /// </summary>
        [Category("Action"), Description("Fires when the SelectedValue property has been changed.")]
        public event EventHandler SelectedValueChanged;

        /// <summary>
        /// Raised when the posted "$SelectedIndex" text differs from the stored index as a string.
        /// </summary>
        [Category("Action"), Description("Fires when the SelectedIndex property has been changed.")]
        public event EventHandler SelectedIndexChanged;
        #endregion
    }
}
