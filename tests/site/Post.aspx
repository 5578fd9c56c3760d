<%@ Page Language="C#" %>
<%@ Register Assembly="AutoSuggest" Namespace="AutoSuggest" TagPrefix="as" %>
<script runat="server">
	void Log(string name) {
		Events.Text += name + "(" + Box.Text + "|" + Box.SelectedText + "|" + Box.SelectedValue + "|" + Box.SelectedIndex + ") ";
	}
	protected void Page_Load(object sender, EventArgs e) {
		Box.TextChanged += delegate { Log("TextChanged"); };
		Box.SelectedTextChanged += delegate { Log("SelectedTextChanged"); };
		Box.SelectedValueChanged += delegate { Log("SelectedValueChanged"); };
		Box.SelectedIndexChanged += delegate { Log("SelectedIndexChanged"); };
	}
</script>
<html><body><form id="Form1" runat="server">
<as:AutoSuggestTextBox ID="Box" runat="server">
	<Items><asp:ListItem Text="Apple" Value="1" /><asp:ListItem Text="Banana" Value="2" /></Items>
</as:AutoSuggestTextBox>
<asp:Button ID="Send" runat="server" Text="Send" />
<asp:Label ID="Events" runat="server" EnableViewState="false" />
</form></body></html>
