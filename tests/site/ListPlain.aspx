<%@ Page Language="C#" Inherits="AutoSuggest.AutoSuggestListPage" %>
<%@ Register Assembly="AutoSuggest" Namespace="AutoSuggest" TagPrefix="as" %>
<as:AutoSuggestList ID="AutoSuggestList" runat="server" ItemDelimiter=";" TextValueDelimiter="=">
	<Items><asp:ListItem Text="x" /><asp:ListItem Text="y" Value="y" /><asp:ListItem Text="z" /><asp:ListItem Text="R&D" /></Items>
</as:AutoSuggestList>
