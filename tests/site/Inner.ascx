<%@ Control Language="C#" %>
<%@ Register Assembly="AutoSuggest" Namespace="AutoSuggest" TagPrefix="as" %>
<as:AutoSuggestTextBox ID="Box" runat="server" AjaxUrl="~/List.aspx">
	<Items><asp:ListItem Text="Ignored" /></Items>
	<Parameters>
		<asp:ControlParameter Name="near" ControlID="Outside" />
		<asp:ControlParameter Name="self" ControlID="Box" />
		<asp:ControlParameter Name="gone" ControlID="Missing" />
		<asp:FormParameter Name="f" FormField="field" />
		<asp:QueryStringParameter Name="city" QueryStringField="city" />
		<asp:CookieParameter Name="c" CookieName="none" />
		<asp:SessionParameter Name="s" SessionField="none" />
		<asp:Parameter Name="n" DefaultValue="5" />
	</Parameters>
</as:AutoSuggestTextBox>
