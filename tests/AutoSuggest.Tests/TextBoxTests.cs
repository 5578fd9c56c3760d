/*
 * Fetches and posts test pages through the shared host and checks what the text boxes write. The
 * checks cover the input element, its three hidden selection fields, the items array, the script
 * constructor call, option and parameter lines, change events on postback, and the script blocks
 * returned by an async postback. Count matches literal substrings. Chosen builds a postback form
 * in which item 1, "Banana", has been picked, and Events reads the span the Post page fills as its
 * events fire.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace AutoSuggest.Tests
{
    [Collection("host")]
    public class TextBoxTests
    {
        /// <summary>
        /// Tests put a client ID in front of this, e.g. "var Plain" + Setup gives "var
        /// PlainAutoSuggest = new autosuggest(".
        /// </summary>
        const string Setup = "AutoSuggest = new autosuggest(";
        readonly Host host;

        public TextBoxTests(Host host)
        {
            this.host = host;
        }

        /// <summary>
        /// Regex.Escape makes characters such as '(' and '$' count literally; matches do not
        /// overlap.
        /// </summary>
        static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

        [Fact]
        public void DeclaredBox_WritesInputHiddenFieldsAndItems()
        {
            string html = host.Get("Declared.aspx");
            Assert.Contains("<input type=\"text\" value=\"\" id=\"Plain\" name=\"Plain\" autocomplete=\"off\"", html);
            Dictionary<string, string> hidden = Host.HiddenFields(html);
            Assert.Equal("", hidden["Plain$SelectedText"]);
            Assert.Equal("", hidden["Plain$SelectedValue"]);
            Assert.Equal("-1", hidden["Plain$SelectedIndex"]);
            Assert.Contains("var PlainItems = ['O\\u0027Neil'\n, 'Ann'];\nvar Plain" + Setup + "'Plain', PlainItems, null, function(index, control)", html);
        }

        [Fact]
        public void DeclaredBoxes_ShareOneScriptIncludeAndWritePairsOnlyWhenATextDiffersFromItsValue()
        {
            string html = host.Get("Declared.aspx");
            // The page has several boxes, but the script include must appear exactly once.
            Assert.Equal(1, Count(html, "<script type=\"text/javascript\" src=\"/autosuggest.js\"></script>"));
            // Because 'Blue' has the value 'b', every item is written as a pair, including ['Red',
            // 'Red'].
            Assert.Contains("var PairsItems = [['Red', 'Red']\n, ['Blue', 'b']];", html);
        }

        [Fact]
        public void BoxWithNoItems_DeclaresAnEmptyArrayBeforeTheConstructor()
        {
            // Even with no items, the array variable is declared so that the constructor receives
            // a defined value.
            Assert.Contains("var EmptyItems = [];\nvar Empty" + Setup + "'Empty', EmptyItems, null,", host.Get("Declared.aspx"));
        }

        [Fact]
        public void BoundBox_WritesTextAndValueFields()
        {
            Assert.Contains("var BoundItems = [['Red', '#FF0000']\n, ['Green', 'Green']\n, ['Blue', '#0000FF']];", host.Get("Bound.aspx"));
        }

        [Fact]
        public void BoundBox_FormatsTheTextAndSkipsRowsWithNoText()
        {
            string html = host.Get("Bound.aspx");
            // Formatted applies its text format to each row; NoText has rows with no text, which
            // are all skipped, leaving an empty array.
            Assert.Contains("var FormattedItems = ['Color Red'\n, 'Color Green'\n, 'Color Blue'];", html);
            Assert.Contains("var NoTextItems = [];", html);
        }

        [Fact]
        public void BoundBox_WritesEachRowOnceAfterTwoPostbacks()
        {
            string html = host.Get("Bound.aspx");
            // Each round posts back the hidden fields of the previous response, so rows added
            // again on each postback would show up as duplicates.
            for (int i = 0; i < 2; i++)
            {
                Dictionary<string, string> form = Host.HiddenFields(html);
                form["Send"] = "Send";
                html = host.Post("Bound.aspx", form);
            }
            Assert.Contains("var BoundItems = [['Red', '#FF0000']\n, ['Green', 'Green']\n, ['Blue', '#0000FF']];", html);
            Assert.Equal(1, Count(html, "'Color Red'"));
        }

        [Fact]
        public void AjaxBox_WritesTheResolvedUrlAndNoItems()
        {
            string html = host.Get("Ajax.aspx");
            // Inside the container Inner, the id joins with '_' and the name with '$', and the
            // hidden field names follow the name.
            Assert.Contains("id=\"Inner_Box\" name=\"Inner$Box\"", html);
            Assert.Contains("Inner$Box$SelectedIndex", Host.HiddenFields(html).Keys);
            // With a list URL, the items argument is '' and the URL is written resolved from the
            // application root.
            Assert.Contains("var Inner_Box" + Setup + "'Inner_Box', '', '/List.aspx?', function(index, control)", html);
            Assert.DoesNotContain("Inner_BoxItems", html);
        }

        [Fact]
        public void AjaxBox_WritesALinePerParameterKind()
        {
            string html = host.Get("Ajax.aspx?city=O'Neil");
            const string add = "Inner_BoxAutoSuggest.parameters[Inner_BoxAutoSuggest.parameters.length] = ";
            // One line per parameter in this order, each appending a name/value pair to the
            // parameters array; the query value is escaped like item text, and the parameter that
            // must not be written is absent.
            Assert.Contains(add + "['@Outside', 'near'];\n" + add + "['@Inner_Box', 'self'];\n" + add + "['@field', 'f'];\n"
                + add + "['city', 'O\\u0027Neil'];\n" + add + "['c', ''];\n" + add + "['s', ''];\n" + add + "['n', '5'];\n</script>", html);
            Assert.DoesNotContain("'gone'", html);
        }

        /// <summary>
        /// Starts from the page's own hidden fields and adds the button name, so the post raises
        /// Send's postback with the selection changed.
        /// </summary>
        static Dictionary<string, string> Chosen(string html)
        {
            Dictionary<string, string> form = Host.HiddenFields(html);
            form["Box"] = "Banana";
            form["Box$SelectedText"] = "Banana";
            form["Box$SelectedValue"] = "2";
            form["Box$SelectedIndex"] = "1";
            form["Send"] = "Send";
            return form;
        }

        /// <summary>
        /// Lazy match of the first Events span; yields "" when there is none.
        /// </summary>
        static string Events(string html) => Regex.Match(html, "<span id=\"Events\">(.*?)</span>").Groups[1].Value;

        [Fact]
        public void Postback_SetsTheValuesAndRaisesTheChangeEventsInOrder()
        {
            string html = host.Post("Post.aspx", Chosen(host.Get("Post.aspx")));
            // The four events fire in this order, and each handler already sees all four values
            // set (Banana|Banana|2|1).
            Assert.Equal("TextChanged(Banana|Banana|2|1) SelectedTextChanged(Banana|Banana|2|1) "
                + "SelectedValueChanged(Banana|Banana|2|1) SelectedIndexChanged(Banana|Banana|2|1) ", Events(html));
            Assert.Contains("value=\"Banana\" id=\"Box\"", html);
            Dictionary<string, string> form = Chosen(html);
            // A quote and an ampersand in the typed text must be HTML-encoded in the value
            // attribute.
            form["Box"] = "5\" & 6";
            Assert.Contains("value=\"5&quot; &amp; 6\" id=\"Box\"", host.Post("Post.aspx", form));
        }

        [Fact]
        public void UnchangedPostback_RaisesNoEvent()
        {
            string html = host.Post("Post.aspx", Chosen(host.Get("Post.aspx")));
            // These hidden fields come from the response and already hold the chosen selection, so
            // posting them back with the same text changes nothing.
            Dictionary<string, string> form = Host.HiddenFields(html);
            form["Box"] = "Banana";
            form["Send"] = "Send";
            Assert.Equal("", Events(host.Post("Post.aspx", form)));
        }

        [Fact]
        public void Options_WriteTheirLinesWhenChangedAndNoneAtTheirDefaults()
        {
            // Changed sets every option and must write each of these lines, while Defaults leaves
            // all of them at their defaults and must write none.
            string html = host.Get("Options.aspx");
            string[] lines = {
                "item_delimiter = ';'", "ajax_delimiter = '#'", "text_delimiter = [':', '/']", "bg_color = '#102030'",
                "ar_color = '#112233'", "text_color = '#445566'", "htext_color = '#778890'", "hcolor = '#AABBCC'",
                "font = 'Arial'", "font_size = '12px'", "time_out = 3000", "response_time = 200", "entry_limit = 5",
                "start_check = 2", "limit_start = true", "match_first = true", "restrict_typing = true",
                "full_refresh = true", "use_iframe = false", "use_scroll = false", "use_mouse = false",
                "no_default = false", "filter_suggestions = false", "fill_visible = false", "read_only = true",
                "use_dropdown_button = true", "image[0] = '/i/0.gif'", "image[1] = '/i/1.gif'", "image[2] = '/i/2.gif'",
                "image[3] = '/i/3.gif'", "image[4] = '/i/4.png'", "image[5] = '/i/5.png'", "image[6] = '/i/6.png'" };
            foreach (string line in lines)
                Assert.Contains("\nChangedAutoSuggest." + line + ";\n", html);
            Assert.DoesNotContain("\nDefaultsAutoSuggest.", html);
            Assert.Contains("\nSingleAutoSuggest.text_delimiter = ['', ''];\n", html);
            Assert.Contains("\nSecondAutoSuggest.text_delimiter = [';', '/'];\n", html);
        }

        [Fact]
        public void AsyncPostback_ReturnsTheScriptIncludeAndTheSetupScriptThroughScriptManager()
        {
            Dictionary<string, string> form = Host.HiddenFields(host.Get("Panel.aspx"));
            // ScriptManager reads the update panel and the control that triggered the post from
            // this field; together with __ASYNCPOST and the async header, this gets a
            // pipe-delimited delta response.
            form["Scripts"] = "Panel|Send";
            form["__ASYNCPOST"] = "true";
            form["Send"] = "Send";
            string delta = host.Post("Panel.aspx", form, true);
            Assert.Contains("|scriptBlock|ScriptContentWithTags|{\"type\":\"text/javascript\",\"src\":\"/autosuggest.js\"", delta);
            Assert.Contains("|scriptStartupBlock|ScriptContentWithTags|{\"type\":\"text/javascript\",\"text\":\"\\nvar BoxItems = [\\u0027Oslo\\u0027\\n];\\n"
                + "var BoxAutoSuggest = new autosuggest(\\u0027Box\\u0027, BoxItems, null,", delta);
        }
    }
}
