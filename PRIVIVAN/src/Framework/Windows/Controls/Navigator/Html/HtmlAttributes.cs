/*
 * Maps HTML attribute text to Attribute values by matching a fixed table of names against the
 * start of the input. Find walks the table in the order the constructor fills it and returns a new
 * HtmlAttribute that keeps the whole input text but takes the matched entry's Attribute. Dispose
 * empties the table, and after that Find returns null for any input.
 */
using System;
using System.Collections.Generic;

namespace PRIVIVAN.Framework.Windows.Controls.Navigator.Html {
    internal class HtmlAttributes : IDisposable {
        #region Campos

        List<HtmlAttribute> attributes;

        #endregion Campos

        #region Constructores

        public HtmlAttributes() {
            attributes = new List<HtmlAttribute>();

            attributes.Add(new HtmlAttribute("none", Attribute.None));
            attributes.Add(new HtmlAttribute("align", Attribute.Align));
            attributes.Add(new HtmlAttribute("color", Attribute.Color));
            attributes.Add(new HtmlAttribute("bgcolor", Attribute.BgColor));
            attributes.Add(new HtmlAttribute("face", Attribute.Face));
            attributes.Add(new HtmlAttribute("size", Attribute.Size));
            attributes.Add(new HtmlAttribute("src", Attribute.Src));
            attributes.Add(new HtmlAttribute("width", Attribute.Width));
            attributes.Add(new HtmlAttribute("height", Attribute.Height));
            attributes.Add(new HtmlAttribute("index", Attribute.Index));
            attributes.Add(new HtmlAttribute("href", Attribute.Href));
        }

        #endregion Constructores

        #region Metodos Publicos

        /// <summary>
        /// The match is a case-sensitive prefix test. "width=10" gives Width with HtmlCode
        /// "width=10". "Width=10", or text with leading spaces, matches no entry and gives null.
        /// </summary>
        public HtmlAttribute Find(string htmlCode) {
            foreach (HtmlAttribute att in attributes) {
                if (htmlCode.StartsWith(att.HtmlCode)) {
                    return new HtmlAttribute(htmlCode, att.Attribute);
                }
            }
            return null;
        }

        public void Dispose() {
            attributes.Clear();
        }

        #endregion Metodos Publicos
    }
}
