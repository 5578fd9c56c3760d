<%@ Page Language="C#" %>
<%@ Register TagPrefix="t" TagName="Inner" Src="~/Inner.ascx" %>
<html><body><form id="Form1" runat="server">
<asp:TextBox ID="Outside" runat="server" />
<t:Inner ID="Inner" runat="server" />
</form></body></html>
