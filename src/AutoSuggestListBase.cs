/*
 * An abstract data-bound list control that holds its entries in a ListItemCollection, filled from
 * markup or from a data source. PerformDataBinding turns each data record into a ListItem and
 * appends it to Items. The view-state overrides save, track and restore Items next to the base
 * state, so the list survives postbacks. Both delimiter settings are only stored here for
 * subclasses that produce the AJAX output.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
namespace AutoSuggest
{
    /// <summary>
    /// ParseChildren(true) makes inner markup set properties, so an Items element with ListItem
    /// children fills the Items collection marked as an InnerProperty.
    /// </summary>
    [ParseChildren(true), DefaultProperty("Items"), PersistChildren(false)]
    public abstract class AutoSuggestListBase : DataBoundControl
    {
        private string myTextValueDelimiter;
        private ListItemCollection myItems;
        private string myDataValueField;
        private string myDataTextFormatString;
        private string myDataTextField;
        private string myItemDelimiter;
        public AutoSuggestListBase()
        {
            // These start values match the DefaultValue attributes on the properties below.
            myItemDelimiter = "|";
            myTextValueDelimiter = ",";
            myDataTextField = string.Empty;
            myDataTextFormatString = string.Empty;
            myDataValueField = string.Empty;
            myItems = new ListItemCollection();
        }

        /// <summary>
        /// New items are appended to whatever Items already holds, and each record adds at most one
        /// item. Example: with DataTextField "Name" and DataValueField "Id", a record with Name
        /// "Oslo" and Id 3 adds ListItem("Oslo", "3"); with no DataValueField it adds
        /// ListItem("Oslo").
        /// </summary>
        protected override void PerformDataBinding(IEnumerable dataSource)
        {
            if (dataSource != null && !DesignMode)
            {
                foreach (Object item in dataSource)
                {
                    Object dataText = null;
                    Object dataValue = null;
                    // The format string is used only when a text field is also set; a format
                    // string on its own is ignored.
                    if (DataTextFormatString != string.Empty && DataTextField != string.Empty)
                        dataText = DataBinder.GetPropertyValue(item, DataTextField, DataTextFormatString);
                    else if (DataTextField != string.Empty)
                        dataText = DataBinder.GetPropertyValue(item, DataTextField);
                    if (DataValueField != string.Empty)
                        dataValue = DataBinder.GetPropertyValue(item, DataValueField);
                    // A record whose text is null adds nothing, even if it has a value.
                    if (dataText != null)
                    {
                        if (dataValue != null)
                            Items.Add(new ListItem(dataText.ToString(), dataValue.ToString()));
                        else
                            Items.Add(new ListItem(dataText.ToString()));
                    }
                }
            }
        }
        /// <summary>
        /// Items keep their own view state, as a ListControl's do: a bound list is not bound again
        /// on a postback, so its rows come back from there. Declared items are added before
        /// tracking starts and so are not saved twice.
        /// </summary>
        protected override void TrackViewState()
        {
            base.TrackViewState();
            ((IStateManager)Items).TrackViewState();
        }
        protected override object SaveViewState()
        {
            // Base state goes in First and item state in Second; LoadViewState unpacks them in
            // that same order.
            return new Pair(base.SaveViewState(), ((IStateManager)Items).SaveViewState());
        }
        protected override void LoadViewState(object savedState)
        {
            // The saved state is expected to be the Pair that SaveViewState builds.
            Pair state = (Pair)savedState;
            base.LoadViewState(state.First);
            ((IStateManager)Items).LoadViewState(state.Second);
        }
        [MergableProperty(false), NotifyParentProperty(true), Category("Data"), Description("The collection of items in the list."), PersistenceMode(PersistenceMode.InnerProperty)]
        public ListItemCollection Items
        {
            get
            {
                 // Items has no setter, so the one collection created in the constructor is always
                 // the one returned; callers add to it or clear it in place.
                 return myItems;
            }
        }
        /// <summary>
        /// Going by its description, this string separates entries in the AJAX output, while
        /// TextValueDelimiter separates an entry's text from its value.
        /// </summary>
        [DefaultValue("|"), Category("AJAX Output"), Description("Indicates the character that delimits entries in the AJAX output.")]
        public string ItemDelimiter
        {
            get {
                return myItemDelimiter;
            }
            set {
                myItemDelimiter = value;
            }
        }
        [TypeConverter(typeof(System.Web.UI.Design.DataFieldConverter)), Description("The field in the data source which provides the item value."), Category("Data"), DefaultValue(""), NotifyParentProperty(true)]
        public string DataValueField
        {
            get {
                return myDataValueField;
            }
            set {
                myDataValueField = value;
            }
        }
        [DefaultValue(""), Description("The formatting applied to the text field. For example, {0:d}."), Category("Data")]
        public string DataTextFormatString
        {
            get {
                return myDataTextFormatString;
            }
            set {
                myDataTextFormatString = value;
            }
        }
        [Description("The field in the data source which provides the item text."), TypeConverter(typeof(System.Web.UI.Design.DataFieldConverter)), Category("Data"), NotifyParentProperty(true), DefaultValue("")]
        public string DataTextField
        {
            get {
                return myDataTextField;
            }
            set {
                myDataTextField = value;
            }
        }
        [DefaultValue(","), Description("Indicates the character that delimits text and values in the AJAX output."), Category("AJAX Output")]
        public string TextValueDelimiter
        {
            get {
                return myTextValueDelimiter;
            }
            set {
                myTextValueDelimiter = value;
            }
        }
    }
}
