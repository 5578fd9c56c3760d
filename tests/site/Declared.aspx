<%@ Page Language="C#" %>
<%@ Register Assembly="AutoSuggest" Namespace="AutoSuggest" TagPrefix="as" %>
<html><body><form id="Form1" runat="server">
<as:AutoSuggestTextBox ID="Plain" runat="server">
	<Items><asp:ListItem Text="O'Neil" /><asp:ListItem Text="Ann" Value="Ann" /></Items>
</as:AutoSuggestTextBox>
<as:AutoSuggestTextBox ID="Pairs" runat="server">
	<Items><asp:ListItem Text="Red" Value="Red" /><asp:ListItem Text="Blue" Value="b" /></Items>
</as:AutoSuggestTextBox>
<as:AutoSuggestTextBox ID="Empty" runat="server" />
</form></body></html>
