<%@ Page Language="C#" %>
<%@ Register Assembly="AutoSuggest" Namespace="AutoSuggest" TagPrefix="as" %>
<script runat="server">
	// Every change event of every box comes here; all four values are final by then, so each
	// box is shown once, in the label beside it.
	void Box_Changed(object sender, EventArgs e) {
		AutoSuggestTextBox box = (AutoSuggestTextBox)sender;
		Label target = box.ID == "InPanel" ? PanelResult : Result;
		if (!target.Text.Contains(box.ID + ":"))
			target.Text += HttpUtility.HtmlEncode(box.ID + ": Text=" + box.Text + ", SelectedText=" + box.SelectedText
				+ ", SelectedValue=" + box.SelectedValue + ", SelectedIndex=" + box.SelectedIndex) + "<br />";
	}
</script>
<!DOCTYPE html>
<html>
<head><title>AutoSuggest example</title></head>
<body>
<form id="Form1" runat="server">
	<asp:ScriptManager ID="Scripts" runat="server" />
	<p>Declared items:
	<as:AutoSuggestTextBox ID="Declared" runat="server" OnTextChanged="Box_Changed" OnSelectedTextChanged="Box_Changed"
		OnSelectedValueChanged="Box_Changed" OnSelectedIndexChanged="Box_Changed">
		<Items>
			<asp:ListItem Text="Apple" Value="1" />
			<asp:ListItem Text="Apricot" Value="2" />
			<asp:ListItem Text="Banana" Value="3" />
			<asp:ListItem Text="Cherry" Value="4" />
		</Items>
	</as:AutoSuggestTextBox></p>
	<p>Bound to colors.xml:
	<asp:XmlDataSource ID="Colors" runat="server" DataFile="~/colors.xml" />
	<as:AutoSuggestTextBox ID="Bound" runat="server" DataSourceID="Colors" DataTextField="name" DataValueField="code"
		OnTextChanged="Box_Changed" OnSelectedTextChanged="Box_Changed" OnSelectedValueChanged="Box_Changed"
		OnSelectedIndexChanged="Box_Changed" /></p>
	<p>From Suggest.aspx over AJAX:
	<as:AutoSuggestTextBox ID="Ajax" runat="server" AjaxUrl="~/Suggest.aspx" OnTextChanged="Box_Changed"
		OnSelectedTextChanged="Box_Changed" OnSelectedValueChanged="Box_Changed" OnSelectedIndexChanged="Box_Changed">
		<Parameters>
			<asp:ControlParameter Name="q" ControlID="Ajax" />
		</Parameters>
	</as:AutoSuggestTextBox></p>
	<p><asp:Button ID="Submit" runat="server" Text="Submit" /></p>
	<p><asp:Label ID="Result" runat="server" EnableViewState="false" /></p>
	<asp:UpdatePanel ID="Panel" runat="server">
		<ContentTemplate>
			<p>Inside an UpdatePanel:
			<as:AutoSuggestTextBox ID="InPanel" runat="server" OnTextChanged="Box_Changed"
				OnSelectedTextChanged="Box_Changed" OnSelectedValueChanged="Box_Changed" OnSelectedIndexChanged="Box_Changed">
				<Items>
					<asp:ListItem Text="Oslo" />
					<asp:ListItem Text="Ottawa" />
					<asp:ListItem Text="Paris" />
				</Items>
			</as:AutoSuggestTextBox>
			<asp:Button ID="PanelSubmit" runat="server" Text="Submit in panel" /></p>
			<p><asp:Label ID="PanelResult" runat="server" EnableViewState="false" /></p>
		</ContentTemplate>
	</asp:UpdatePanel>
</form>
</body>
</html>
