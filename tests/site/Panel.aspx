<%@ Page Language="C#" %>
<%@ Register Assembly="AutoSuggest" Namespace="AutoSuggest" TagPrefix="as" %>
<html><body><form id="Form1" runat="server">
<asp:ScriptManager ID="Scripts" runat="server" />
<asp:UpdatePanel ID="Panel" runat="server"><ContentTemplate>
	<as:AutoSuggestTextBox ID="Box" runat="server"><Items><asp:ListItem Text="Oslo" /></Items></as:AutoSuggestTextBox>
	<asp:Button ID="Send" runat="server" Text="Send" />
</ContentTemplate></asp:UpdatePanel>
</form></body></html>
