/*
 * Requests the list pages from the shared host and compares the XML they return: how items are
 * separated, and when text and value are written together.
 */
using Xunit;

namespace AutoSuggest.Tests
{
    [Collection("host")]
    public class ListPageTests
    {
        readonly Host host;

        public ListPageTests(Host host)
        {
            this.host = host;
        }

        [Fact]
        public void ListPage_ServesBoundItemsAsXml()
        {
            Assert.Equal("text/xml", host.Send("List.aspx").Content.Headers.ContentType.MediaType);
            // A bound list with some texts differing from their values writes text,value pairs
            // joined by '|', even Green,Green.
            Assert.Equal("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<listdata>\nRed,#FF0000|Green,Green|Blue,#0000FF\n</listdata>",
                host.Get("List.aspx?q=r"));
        }

        [Fact]
        public void ListPage_JoinsTextAndValueOnlyWhenSomeTextDiffersFromItsValue()
        {
            // When every text equals its value, only the texts are written, joined by ';', and the
            // '&' is XML-escaped.
            Assert.EndsWith("<listdata>\nx;y;z;R&amp;D\n</listdata>", host.Get("ListPlain.aspx"));
        }

        [Fact]
        public void ListPage_WritesAnEmptyListdataForNoItems()
        {
            Assert.EndsWith("<listdata>\n\n</listdata>", host.Get("ListEmpty.aspx"));
        }
    }
}
