/*
 * Integration tests that load the example page over HTTP, post it back the way a browser would,
 * and check the returned HTML for the popup's markup, its status text and its embedded close
 * image. Shown loads the page and clicks btnShow. The close and send tests then post again from
 * the page that Shown returned, so its hidden state carries into the next request. IsValidXml is
 * tested directly on a new PopupPanel, without the host.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace ASP.Web.UI.PopupControl.Tests
{
    // Drives example/Default.aspx through the host that tests/run starts on EXAMPLE_PORT.
    public class PopupPanelTests {
        /// <summary>
        /// When EXAMPLE_PORT is unset, the tests use port 8080.
        /// </summary>
        static readonly Uri Page = new Uri("http://127.0.0.1:" + (Environment.GetEnvironmentVariable("EXAMPLE_PORT") ?? "8080") + "/Default.aspx");

        static string Get() {
            using (WebClient client = new WebClient()) {
                return client.DownloadString(Page);
            }
        }

        // Posts the form back as a browser does: its hidden fields, then the given ones.
        static string Post(string page, NameValueCollection form) {
            // The pattern only matches hidden inputs whose attributes come in the order name, id,
            // value. Because the indexer replaces values, a hidden field overrides a caller field
            // with the same name.
            foreach (Match hidden in Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"")) {
                form[hidden.Groups[1].Value] = HttpUtility.HtmlDecode(hidden.Groups[2].Value);
            }
            using (WebClient client = new WebClient()) {
                // The fields are sent form-urlencoded, and the response bytes are read as UTF-8.
                return Encoding.UTF8.GetString(client.UploadValues(Page, form));
            }
        }

        static string Shown() {
            return Post(Get(), new NameValueCollection { { "btnShow", "Show popup" } });
        }

        static string Status(string page) {
            // If lblStatus is missing, the failed match yields an empty string, so the assertion
            // fails rather than throwing.
            return Regex.Match(page, "<span id=\"lblStatus\">([^<]*)</span>").Groups[1].Value;
        }

        [Fact]
        public void PageLoadsWithPopupHidden() {
            string page = Get();
            Assert.Contains("name=\"btnShow\"", page);
            Assert.DoesNotContain("pagedimmer", page);
            Assert.DoesNotContain("pupMessage$txtMessage", page);
        }

        [Fact]
        public void ShowPopupWindowRendersHeaderCloseImageAndContents() {
            string page = Shown();
            Assert.Contains("id='pagedimmer'", page);
            Assert.Contains(">Message</span>", page);
            Assert.Contains("name=\"pupMessage$txtMessage\"", page);
            Assert.Contains("name=\"pupMessage$btnSend\"", page);
            // The src value is HTML-encoded (for example, &amp;), so it is decoded before being
            // resolved against Page.
            string src = Regex.Match(page, "<input type=\"image\" name=\"pupMessage\\$imgbtnClose\" [^>]*src=\"([^\"]*)\"").Groups[1].Value;
            Assert.Contains("WebResource.axd", src);
            using (WebClient client = new WebClient()) {
                Assert.NotEmpty(client.DownloadData(new Uri(Page, HttpUtility.HtmlDecode(src))));
                Assert.Equal("image/png", client.ResponseHeaders["Content-Type"]);
            }
        }

        [Fact]
        public void CloseImageButtonRaisesCloseWindowClickBubblesCommandAndHides() {
            // An image button click posts its x and y coordinates under the button's name; those
            // two fields are what mark it as clicked.
            string page = Post(Shown(), new NameValueCollection { { "pupMessage$imgbtnClose.x", "4" }, { "pupMessage$imgbtnClose.y", "7" } });
            Assert.Equal("Popup closed, command CloseClicked from pupMessage$imgbtnClose", Status(page));
            Assert.DoesNotContain("pagedimmer", page);
        }

        [Fact]
        public void ControlsInsidePopupPostBackAndHidePopupWindowHides() {
            string page = Post(Shown(), new NameValueCollection { { "pupMessage$txtMessage", "hello popup" }, { "pupMessage$btnSend", "Send" } });
            Assert.Equal("You typed: hello popup", Status(page));
            Assert.DoesNotContain("pagedimmer", page);
        }

        [Fact]
        public void IsValidXml() {
            PopupPanel panel = new PopupPanel();
            Assert.True(panel.IsValidXml("<FileAccess><Count>0</Count></FileAccess>"));
            // An unclosed Count element and an empty string must both be rejected.
            Assert.False(panel.IsValidXml("<FileAccess><Count>0</FileAccess>"));
            Assert.False(panel.IsValidXml(""));
        }
    }
}
