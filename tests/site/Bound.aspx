<%@ Page Language="C#" %>
<%@ Register Assembly="AutoSuggest" Namespace="AutoSuggest" TagPrefix="as" %>
<html><body><form id="Form1" runat="server">
<asp:XmlDataSource ID="Colors" runat="server" DataFile="~/colors.xml" />
<as:AutoSuggestTextBox ID="Bound" runat="server" DataSourceID="Colors" DataTextField="name" DataValueField="code" />
<as:AutoSuggestTextBox ID="Formatted" runat="server" DataSourceID="Colors" DataTextField="name" DataTextFormatString="Color {0}" />
<as:AutoSuggestTextBox ID="NoText" runat="server" DataSourceID="Colors" DataValueField="code" />
<asp:Button ID="Send" runat="server" Text="Send" />
</form></body></html>
