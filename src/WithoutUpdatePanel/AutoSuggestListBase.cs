/*
 * An abstract data-bound control that turns each record of a data source into a ListItem and
 * appends it to its Items collection. The text and value of each item are read from the record by
 * field name through DataBinder. The text can also be run through a format string. ItemDelimiter
 * and TextValueDelimiter hold separator strings for the AJAX output and are only stored here.
 */
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
 
namespace AutoSuggest
{
	[ParseChildren(true), PersistChildren(false), DefaultProperty("Items")]
	public abstract class AutoSuggestListBase : DataBoundControl
	{
		/// <summary>
		/// Bound items are appended to whatever is already in this collection, because binding
		/// never clears it, so they follow any items declared in markup.
		/// </summary>
		private ListItemCollection myItems;
		private string myDataValueField;
		private string myDataTextFormatString;
		private string myDataTextField;
		/// <summary>
		/// These defaults match the DefaultValue attributes on the matching properties, so the
		/// designer treats them as unchanged.
		/// </summary>
		private string myItemDelimiter = "|";
		private string myTextValueDelimiter = ",";

		public AutoSuggestListBase()
		{
			this.myDataTextField = string.Empty;
			this.myDataTextFormatString = string.Empty;
			this.myDataValueField = string.Empty;
			this.myItems = new ListItemCollection();
		}

		protected override void PerformDataBinding(IEnumerable dataSource)
		{
			// Nothing is added in design mode, and nothing is added when the data source is null.
			if (dataSource != null && !DesignMode)
			{
				foreach (object currentItem in dataSource)
				{
					object formattedText = null;
					object val = null;

					// The format string applies only when a text field is also set; for example,
					// "{0:d}" on a DateTime field gives short-date text.
					if ((DataTextFormatString != string.Empty) && (DataTextField != string.Empty))
						formattedText = DataBinder.GetPropertyValue(currentItem, 
							DataTextField, DataTextFormatString);
					else if (DataTextField != string.Empty)               
						formattedText = DataBinder.GetPropertyValue(currentItem, DataTextField);

					if (DataValueField != string.Empty)
						val = DataBinder.GetPropertyValue(currentItem, DataValueField);

					// A record is skipped when no text field is set or its text comes back null;
					// without a value, the ListItem's value falls back to its text.
					if (formattedText != null)
					{
						if (val != null)
							Items.Add(new ListItem(formattedText.ToString(), val.ToString())); 
						else
							Items.Add(new ListItem(formattedText.ToString()));
					}
				}
			}
		}

		[Category("Data"),
		DefaultValue(""),
		Description("The field in the data source which provides the item text."),
		NotifyParentProperty(true),
		TypeConverter(typeof(DataFieldConverter))]
		public string DataTextField
		{
			get { return this.myDataTextField; }
			set { this.myDataTextField = value; }
		}

		[Category("Data"),
		DefaultValue(""),
		Description("The field in the data source which provides the item value."),
		NotifyParentProperty(true),
		TypeConverter(typeof(DataFieldConverter))]
		public string DataValueField
		{
			get { return this.myDataValueField; }
			set { this.myDataValueField = value; }
		}

		[Category("Data"),
		DefaultValue(""),
		Description("The formatting applied to the text field. For example, {0:d}.")]
		public string DataTextFormatString
		{
			get { return this.myDataTextFormatString; }
			set { this.myDataTextFormatString = value; }
		}

		[Category("Data"),
		MergableProperty(false),
		NotifyParentProperty(true),
		PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty),
		Description("The collection of items in the list.")]
		public ListItemCollection Items
		{
			get { return this.myItems; }
		}
		
		[Category("AJAX Output"),
		DefaultValue("|"),
		Description("Indicates the character that delimits entries in the AJAX output.")]
		public string ItemDelimiter
		{
			get { return this.myItemDelimiter; }
			set { this.myItemDelimiter = value; }
		}

		[Category("AJAX Output"),
		DefaultValue(","),
		Description("Indicates the character that delimits text and values in the AJAX output.")]
		public string TextValueDelimiter
		{
			get { return this.myTextValueDelimiter; }
			set { this.myTextValueDelimiter = value; }
		}

	}
}
