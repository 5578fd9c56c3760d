<%@ Page Language="C#" %>
<%@ Register Assembly="AutoSuggest" Namespace="AutoSuggest" TagPrefix="as" %>
<html><body><form id="Form1" runat="server">
<as:AutoSuggestTextBox ID="Changed" runat="server" TextValueDelimiter=";" ItemDelimiter="#"
	MultiSelectDelimiter1=":" MultiSelectDelimiter2="/" ItemBackColor="#102030" ArrowBackColor="#112233"
	ItemForeColor="#445566" SelectedItemForeColor="#778890" SelectedItemBackColor="#AABBCC" ItemFontNames="Arial"
	ItemFontSize="12px" TimeOut="3000" ResponseTime="200" EntryLimit="5" StartCheck="2" LimitStart="true"
	MatchFirst="true" RestrictTyping="true" FullRefresh="true" UseIFrame="false" UseScroll="false" UseMouse="false"
	NoDefault="false" FilterSuggestions="false" FillVisibile="false" ReadOnly="true" UseDropDownButton="true"
	DownImagePath="~/i/0.gif" DownHoverImagePath="~/i/1.gif" UpImagePath="~/i/2.gif" UpHoverImagePath="~/i/3.gif"
	DropDownImagePath="~/i/4.png" DropDownHoverImagePath="~/i/5.png" DropDownPressedImagePath="~/i/6.png" />
<as:AutoSuggestTextBox ID="Defaults" runat="server" />
<as:AutoSuggestTextBox ID="Single" runat="server" MultiSelectDelimiter1="" MultiSelectDelimiter2="" />
<as:AutoSuggestTextBox ID="Second" runat="server" MultiSelectDelimiter2="/" />
</form></body></html>
