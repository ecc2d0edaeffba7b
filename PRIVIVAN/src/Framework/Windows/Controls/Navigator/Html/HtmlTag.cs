/*
 * A mutable pair that ties the raw HTML text of a tag to its Tag value; the constructor and
 * setters store what they are given without checks.
 */
namespace PRIVIVAN.Framework.Windows.Controls.Navigator.Html {
    public class HtmlTag {
        #region Campos

        private string htmlCode;
        private Tag tag;

        #endregion Campos

        #region Propiedades

        public string HtmlCode {
            get { return htmlCode; }
            set { htmlCode = value; }
        }

        public Tag Tag {
            get { return tag; }
            set { tag = value; }
        }

        #endregion Propiedades

        #region Constructores

        public HtmlTag(string htmlCode, Tag tag) {
            this.htmlCode = htmlCode;
            this.tag = tag;
        }

        #endregion Constructores
    }
}
