using Newtonsoft.Json.Linq;
using System;
using System.Net;
using System.Text.RegularExpressions;

namespace CAMV2.V2_Class
{
    /// <summary>Reads a PCPartPicker list (the parts of a build) from its link.</summary>
    public static class PcPartPickerAPI
    {
        /// <summary>
        /// The patterns are non-greedy and Singleline, so each match can span line breaks and ends
        /// at the first closing tag.
        /// </summary>
        private static readonly Regex ProductRow = new Regex("<tr class=\"tr__product\">(.*?)</tr>", RegexOptions.Singleline);
        private static readonly Regex Component = new Regex("<td class=\"td__component\">(.*?)</td>", RegexOptions.Singleline);
        private static readonly Regex Name = new Regex("<td class=\"td__name\">(.*?)</td>", RegexOptions.Singleline);
        private static readonly Regex Tag = new Regex("<[^>]*>");

        /// <summary>
        /// 讀取PCPartPicker清單頁面: { "success": bool, "parts": [ { "type": 零件類別, "h2": 零件名稱 } ] }
        /// </summary>
        public static JToken GetPartsDescribe(string link)
        {
            JArray parts = new JArray();
            try
            {
                Uri uri = new Uri(link);
                // Only hosts ending in pcpartpicker.com are downloaded; any other link gives
                // success false.
                if (uri.Host.EndsWith("pcpartpicker.com"))
                {
                    string html;
                    using (WebClient client = new WebClient())
                        html = client.DownloadString(uri);

                    foreach (Match row in ProductRow.Matches(html))
                    {
                        Match type = Component.Match(row.Groups[1].Value);
                        Match name = Name.Match(row.Groups[1].Value);
                        // Rows that lack either cell are skipped.
                        if (type.Success && name.Success)
                            parts.Add(new JObject() { { "type", PlainText(type.Groups[1].Value) }, { "h2", PlainText(name.Groups[1].Value) } });
                    }
                }
            }
            catch (Exception)
            {
            }
            // Every exception gives this same result, and success is true only when at least one
            // part was read.
            return new JObject() { { "success", parts.Count > 0 }, { "parts", parts } };
        }

        private static string PlainText(string html)
        {
            // Tags are stripped before entities are decoded, so an encoded "&lt;b&gt;" stays as
            // the text "<b>".
            return WebUtility.HtmlDecode(Tag.Replace(html, "")).Trim();
        }
    }
}
