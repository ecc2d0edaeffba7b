/*
 * The base StringWriter reports UTF-16; this override returns the Encoding passed to the
 * constructor, which an XmlWriter over this writer uses in its XML declaration.
 */
using System.Text;
using System.IO;

namespace BelvoTia.OpenBSBase.OBSTools
{
    // StringWriter that reports the encoding given at construction
    public class StringWriterWithEncoding : StringWriter
    {
        private Encoding _enc = null;
        public StringWriterWithEncoding(Encoding NewEncoding)
            : base()
        {
            _enc = NewEncoding;
        }
        public override Encoding Encoding
        {
            get { return _enc; }
        }
    }
}
