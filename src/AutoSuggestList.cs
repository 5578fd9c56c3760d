namespace AutoSuggest
{
	/// <summary>
	/// The list that an AutoSuggestListPage serves: declared on the page with
	/// ID="AutoSuggestList", it holds Items from markup or from its data source, and the page
	/// writes them as XML in place of the control's own markup.
	/// </summary>
	public class AutoSuggestList : AutoSuggestListBase
	{
	}
}
