<%@ Page Language="C#" Inherits="AutoSuggest.AutoSuggestListPage" %>
<%@ Register Assembly="AutoSuggest" Namespace="AutoSuggest" TagPrefix="as" %>
<as:AutoSuggestList ID="AutoSuggestList" runat="server" />
