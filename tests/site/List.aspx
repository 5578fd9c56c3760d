<%@ Page Language="C#" Inherits="AutoSuggest.AutoSuggestListPage" %>
<%@ Register Assembly="AutoSuggest" Namespace="AutoSuggest" TagPrefix="as" %>
<asp:XmlDataSource ID="Colors" runat="server" DataFile="~/colors.xml" />
<as:AutoSuggestList ID="AutoSuggestList" runat="server" DataSourceID="Colors" DataTextField="name" DataValueField="code" />
