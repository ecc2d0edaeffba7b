/*
 * Turns objects into XML and back by reflection, driven by the BS attribute on each public
 * instance property. Serialize and Deserialize are the core pair. GetXML/SetXML wrap them for
 * strings and SaveAsXml/LoadAsXml wrap them for files; both locate the object by an element named
 * after its type. Nested objects are handled by calling their own ISerializeXMLBS methods, which
 * in the classes shown call back into this class, so a whole tree is written or read recursively
 * on one shared writer or reader. Deserialize matches elements to properties by name, so the names
 * Serialize emits are the contract between the two.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Xml;
using System.IO;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip; 

using System.Reflection;
using System.Globalization;

using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSMetier;

namespace BelvoTia.OpenBSBase.OBSTools
{
    public class HelperXMLBS
    {

        public HelperXMLBS()
        {
        }

        public static XmlReader CreateReader(string filename)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // Whitespace is dropped so Deserialize sees only element and text nodes around values.
            settings.IgnoreWhitespace = true;
            return XmlReader.Create(filename, settings);
        }

        public static XmlWriter CreateWriter(string filename)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.NewLineChars = "\r\n";
            return XmlWriter.Create(filename, settings);
        }


        public static string GetXML(object obj, string name)
        {
            // An object that doesn't implement ISerializeXMLBS gives an empty string rather than
            // an error.
            if (obj is ISerializeXMLBS)
            {
                StringWriterWithEncoding sw = new StringWriterWithEncoding(Encoding.UTF8);
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = Encoding.UTF8;
                XmlWriter writer = XmlWriter.Create(sw, settings);
                writer.WriteStartDocument();
                ((ISerializeXMLBS)obj).Serialize(writer, name, null);
                writer.WriteEndDocument();
                writer.Flush();
                // The writer is closed before the buffer is read, so every pending node is in the
                // string.
                writer.Close();
                return sw.ToString();
            }
            return string.Empty;
        }

        public static bool SetXML(object obj, string xml)
        {
            // An object that doesn't implement ISerializeXMLBS is left untouched and false is
            // returned.
            if (obj is ISerializeXMLBS)
            {
                XmlTextReader xmlReaderA = new XmlTextReader(new StringReader(xml));
                // With no resolver, external entities or DTDs referenced by the text are not
                // fetched.
                xmlReaderA.XmlResolver = null;
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                XmlReader reader = XmlReader.Create(xmlReaderA, settings);

                // Scans forward to the first element named exactly like the object's type, such as
                // AccountParams, and deserializes from there. Text with no such element returns
                // false.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element &&
                        reader.Name.CompareTo(obj.GetType().Name) == 0)
                    {
                        return Deserialize(reader, obj, null);
                    }
                }
                return false;
            }
            return false;
        }

        public static bool LoadAsXml(string filename, Object obj, Object ctrl)
        {
            XmlReader reader = null;
            // The same search as SetXML is run over a file. A missing file, malformed XML or any
            // exception from Deserialize yields false, and the reader is closed in every case.
            try
            {
                reader = CreateReader(filename);
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element &&
                        reader.Name.CompareTo(obj.GetType().Name) == 0)
                    {
                        return Deserialize(reader, obj, ctrl);
                    }
                }
                return false;
            }
            catch (System.Exception)
            {
                return false;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }

        public static bool SaveAsXml(string filename, string startElement, Object obj, Object ctrl)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.NewLineChars = "\r\n";
            XmlWriter writer = null;
            bool serialized = false;
            try
            {
                writer = CreateWriter(filename);
                // The object's element, named after its type, is wrapped in an extra root element
                // called startElement.
                writer.WriteStartDocument();
                writer.WriteStartElement(startElement);
                serialized = Serialize(writer, obj, null, ctrl);
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
            catch (System.Exception)
            {
                // Any exception, such as a file that cannot be created, gives false, and the
                // finally block still closes the writer.
                return false;
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
            // Without an exception the result is Serialize's, which is false when a nested object
            // failed.
            return serialized;
        }

        public static bool Serialize(XmlWriter writer, Object toSerialize, string name, Object ctrl)
        {
            // An empty or null name falls back to the runtime type name, such as AccountParams.
            if (string.IsNullOrEmpty(name)) 
            {
                writer.WriteStartElement(toSerialize.GetType().Name);
            }
            else
            {
                writer.WriteStartElement(name);
            }

            // Every public instance property is visited, but only one carrying exactly one BS
            // attribute produces output. A property marked Ignore matches neither branch below, so
            // nothing is written for it.
            PropertyInfo[] pis = toSerialize.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo pi in pis)
            {
                object[] attrs = pi.GetCustomAttributes(typeof(BSAttribute), false);
                if (attrs.Length == 1)
                {
                    BSAttribute pa = (BSAttribute)(attrs[0]);
                    {
                        if (pa.Type == BSXmlType.Object)
                        {
                            // A null value, or one that doesn't implement ISerializeXMLBS, is
                            // skipped and no element is written.
                            ISerializeXMLBS ser = pi.GetValue(toSerialize, null) as ISerializeXMLBS;
                            if (ser != null)
                            {
                                // The child element takes the attribute's Name if it is set, else
                                // the property name, such as Ref1.
                                if (string.IsNullOrEmpty(pa.Name))
                                {
                                  if (ser.Serialize(writer, pi.Name, ctrl) == false)
                                    {
                                        // A failing child stops serialization at once and returns
                                        // false without writing the closing tags of the open
                                        // elements.
                                        return false;
                                    }
                               
                                }
                                else
                                {
                                  if (ser.Serialize(writer, pa.Name, ctrl) == false)
                                    {
                                        return false;
                                    }
                              
                                }


                            }
                        }
                        if (pa.Type == BSXmlType.Value)
                        {
                            // Value properties are always written under the property name,
                            // whatever the attribute's Name says.
                            writer.WriteStartElement(pi.Name);

                            Object obj = pi.GetValue(toSerialize, null);
                            if (obj == null)
                            {
                                // A null value becomes an empty string and so an empty element.
                                obj = string.Empty;
                            };
                            if (obj.GetType() == typeof(Guid))
                            {
                                // Guid.Empty gives an empty element. Other Guids are wrapped in
                                // braces, which Deserialize strips again.
                                if (Guid.Empty != (Guid)obj)
                                {
                                    writer.WriteString("{" + obj.ToString() + "}");
                                }
                            }
                            else if (obj.GetType() == typeof(bool))
                            {
                                // With BoolTo0or1 a boolean is written as 0 or 1, otherwise as
                                // True or False. Deserialize accepts both forms.
                                if (pa.Extended == BSXmlExtended.BoolTo0or1)
                                {
                                    if ((bool)obj == false)
                                    {
                                        writer.WriteString("0");
                                    }
                                    else
                                    {
                                        writer.WriteString("1");
                                    }
                                }
                                else
                                {
                                    writer.WriteString(obj.ToString());
                                }
                            }
                            else if (obj.GetType() == typeof(DateTime))
                            {
                                //si le format du Joint doit etre en tenant compte des minutes et des secondes
                                if (pa.Extended == BSXmlExtended.FullDate)
                                {
                                    // "s" is the sortable pattern yyyy-MM-ddTHH:mm:ss, with no
                                    // time zone.
                                    writer.WriteString(((DateTime)obj).ToString("s"));
                                }
                                //sinon juste AAAA-MM-JJ
                                else
                                {
                                    // Only the date part is kept, so any time of day is lost on a
                                    // round trip.
                                    writer.WriteString(((DateTime)obj).ToString("yyyy-MM-dd"));
                                }

                            }
                            else if (obj.GetType() == typeof(List<string>))
                            {
                                List<string> ar = (List<string>)obj;
                                if (ar == null)
                                {
                                    break;
                                }
                                // Each item becomes a child element named after the property plus
                                // its index, so a property Tags gives Tags0, Tags1 and so on. An
                                // empty item gives an empty element.
                                for (int i = 0; i < ar.Count; i++)
                                {
                                    writer.WriteStartElement(pi.Name + i);
                                    if (!string.IsNullOrEmpty(ar[i].ToString()))
                                    {
                                        writer.WriteString(ar[i].ToString());
                                    }
                                    writer.WriteEndElement();
                                }
                            }
                            else
                            {
                                // Other types, enums included, use ToString, so
                                // EnumAccountTypes.Autre is written as Autre. An empty result
                                // leaves the element empty.
                                if (!string.IsNullOrEmpty(obj.ToString()))
                                {
                                    writer.WriteString(obj.ToString());
                                }
                            }
                            writer.WriteEndElement();

                        }
                    }
                }
            }
            writer.WriteEndElement();
            return true;
        }

        public static bool Deserialize(XmlReader reader, Object toDeserialize, Object ctrl)
        {
            // i is the index in pis of the property matched by the latest element, or -1 when none
            // matched. reading is true only while that property takes its value from the next text
            // node.
            int i = -1;
            bool reading = true;

            PropertyInfo[] pis = toDeserialize.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);


            // The reader must be positioned on the object's element. The subtree reader visits
            // that element first, then its descendants, and stops when the element ends.
            XmlReader targetNode = reader.ReadSubtree();
            while (targetNode.Read())
            {
                XmlNodeType nType = targetNode.NodeType;
                switch (nType)
                {
                    case XmlNodeType.Element:
                        reading = false;
                        i = -1;
                        // Element names are compared case-insensitively with the attribute's Name
                        // when set (else the property name) and with the property's type name. The
                        // first property in reflection order that matches wins.
                        for (int j = 0; j < pis.Length; j++)
                        {
                            string nameId = pis[j].Name.ToLower();
                            {
                                object[] attrs = pis[j].GetCustomAttributes(typeof(BSAttribute), false);
                                if (attrs.Length == 1)
                                {
                                    BSAttribute pa = (BSAttribute)(attrs[0]);
                                    if (pa.Name != string.Empty)
                                    {
                                        nameId = pa.Name.ToLower();
                                    }
                                }
                            }
                            if ((nameId.CompareTo(targetNode.Name.ToLower()) == 0) ||
                                (pis[j].PropertyType.Name.ToLower().CompareTo(targetNode.Name.ToLower()) == 0))
                            {
                                i = j;
                                break;
                            }
                        }
                        if (i != -1)
                        {

                            // The three checks below handle joints whose two properties share a
                            // type. An element named after that type matches the first property by
                            // type name. Once that one is filled (a non-empty Code1, General1 or
                            // Ref1.FullName), i moves to the following property and isJoint forces
                            // it to be read as a nested object.
                            bool isJoint = false;

                            //correction pour les classes ayant le meme nom de proprietes que les classes dont ils derivent
                            //pour les cas suivant, on corrige le niveau utilisé
                            if (toDeserialize.GetType() == new JournalJoint().GetType() && targetNode.Name == "Journal")
                            {
                                if (((JournalJoint)toDeserialize).Code1 != string.Empty)
                                {
                                    isJoint = true;
                                    i++;
                                }
                            }

                            if (toDeserialize.GetType() == new AccountJoint().GetType() && targetNode.Name == "Account")
                            {
                                if (((AccountJoint)toDeserialize).General1 != string.Empty)
                                {
                                    isJoint = true;
                                    i++;
                                }
                            }

                            if (toDeserialize.GetType() == new ProfitCenterAxisJoint().GetType() && targetNode.Name == "ProfitCenterAxis")
                            {
                                if (((ProfitCenterAxisJoint)toDeserialize).Ref1.FullName != string.Empty)
                                {
                                    isJoint = true;
                                    i++;
                                }
                            }

                            // A matched property without exactly one BS attribute is left alone,
                            // and its text is ignored because reading stays false.
                            object[] attrs = pis[i].GetCustomAttributes(typeof(BSAttribute), false);
                            if (attrs.Length == 1)
                            {
                                if ((((BSAttribute)(attrs[0])).Type == BSXmlType.Object) || isJoint)
                                {
                                    // Nested objects are filled in place, so the property must
                                    // already hold an instance. A null value or a failing child
                                    // makes the whole call return false. The child reads from
                                    // targetNode and consumes its own element before this loop
                                    // resumes.
                                    ISerializeXMLBS ser = pis[i].GetValue(toDeserialize, null) as ISerializeXMLBS;
                                    if ((ser == null) || (ser.Deserialize(targetNode, null, ctrl) == false))
                                    {
                                        return false;
                                    }
                                }
                                else if (pis[i].PropertyType == typeof(List<string>))
                                {
                                    // A new list replaces the property's value. Every text node
                                    // inside the list element, that is from its indexed children,
                                    // is appended in document order, whatever the child names are.
                                    List<string> ar = Activator.CreateInstance(pis[i].PropertyType) as List<string>;
                                    XmlReader targetNodeA = targetNode.ReadSubtree();
                                    while (targetNodeA.Read())
                                    {
                                        nType = targetNodeA.NodeType;
                                        if (nType == XmlNodeType.Text)
                                        {
                                            ar.Add(targetNode.Value);
                                        }
                                    }
                                    pis[i].SetValue(toDeserialize, ar, null);

                                }
                                else
                                {
                                    // Plain values are set when the following text node arrives.
                                    // An empty element has no text node, so the property keeps its
                                    // current value.
                                    reading = true;
                                }
                            }
                        }

                        break;
                    case XmlNodeType.Text:
                        if (reading)
                        {
                            // Braces become spaces and are trimmed off before parsing, so braced
                            // and bare Guid text both parse.
                            if (pis[i].PropertyType == typeof(Guid))
                            {
                                pis[i].SetValue(toDeserialize, new Guid(targetNode.Value.Replace('{', ' ').Replace('}', ' ').Trim()), null);
                            }
                            else if (pis[i].PropertyType == typeof(System.DateTime))
                            {
                                // Dates are parsed with French culture rules and the
                                // AdjustToUniversal style. Both yyyy-MM-dd and the sortable form
                                // written by Serialize are accepted.
                                System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("fr-FR");
                                pis[i].SetValue(toDeserialize, DateTime.Parse(targetNode.Value, culture, DateTimeStyles.AdjustToUniversal), null);
                            }

                            else if (pis[i].PropertyType == typeof(bool))
                            {
                                // Only 0 and false (in any letter case) give false. Any other
                                // text, including 1 or yes, gives true.
                                if (targetNode.Value == "0" || targetNode.Value.ToLower() == "false")
                                {
                                    pis[i].SetValue(toDeserialize, false, null);
                                }
                                else
                                {
                                    pis[i].SetValue(toDeserialize, true, null);
                                }
                            }
                            else if (pis[i].PropertyType.IsEnum)
                            {
                                // Only these four enum types are handled, each parsed by member
                                // name. Text for any other enum type is ignored and the property
                                // keeps its value. An unknown name makes Enum.Parse throw.
                                if (pis[i].PropertyType.Name == "EnumDecimalSeparators")
                                {
                                    pis[i].SetValue(toDeserialize, Enum.Parse(typeof(BelvoTia.OpenBSBase.OBSFormats.EnumDecimalSeparators), targetNode.Value), null);
                                }

                                if (pis[i].PropertyType.Name == "EnumErrors")
                                {
                                    pis[i].SetValue(toDeserialize, Enum.Parse(typeof(BelvoTia.OpenBSBase.OBSError.EnumErrors), targetNode.Value), null);
                                }

                                if (pis[i].PropertyType.Name == "EnumJournalTypes")
                                {
                                    pis[i].SetValue(toDeserialize, Enum.Parse(typeof(BelvoTia.OpenBSBase.OBSMetier.EnumJournalTypes), targetNode.Value), null);
                                }

                                if (pis[i].PropertyType.Name == "EnumAccountTypes")
                                {
                                    pis[i].SetValue(toDeserialize, Enum.Parse(typeof(BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes), targetNode.Value), null);
                                }
                            }
                            else
                            {
                                // Everything else goes through Convert.ChangeType, so text 42
                                // becomes an int for an int property. Text that doesn't convert
                                // throws.
                                pis[i].SetValue(toDeserialize, Convert.ChangeType(targetNode.Value, pis[i].PropertyType), null);
                            }
                        }
                        break;
                }
            }

            // Reaching the end of the subtree counts as success even when no element matched a
            // property.
            return true;
        }

    }
}
