/*
 * Breaks one text line into a list of fields, either by the fixed widths in FieldsLength or by the
 * SplitChars separator, with quoting marked by SpecialChars. Callers fill the two lists through
 * their getters and set SplitChars or FixedLength before calling the public Split, which can also
 * trim each field and strip surrounding double quotes.
 */
using System;
using System.Collections.Generic;

namespace BelvoTia.OpenBSBase.OBSTools
{
    public class StringSplitter
    {
        #region Properties
        private string splitChars = string.Empty;
        public string SplitChars
        {
            get { return this.splitChars; }
            set { this.splitChars = value == null ? string.Empty : value; }
        }

        /// <summary>
        /// Searched with BinarySearch, so the characters must be added in sorted order.
        /// </summary>
        private List<char> specialChars;
        public List<char> SpecialChars
        {
            get { return this.specialChars; }
            protected set { this.specialChars = value; }
        }

        private List<int> fieldsLength;
        public List<int> FieldsLength
        {
            get { return this.fieldsLength; }
            protected set { this.fieldsLength = value; }
        }

        private bool fixedLength;
        public bool FixedLength
        {
            get { return this.fixedLength; }
            set { this.fixedLength = value; }
        }
        #endregion

        #region ctor

        public StringSplitter()
        {
            this.splitChars = string.Empty;
            this.specialChars = new List<char>(1);
            this.fieldsLength = new List<int>();
            this.fixedLength = false;
        }

        #endregion

        #region methods

        private List<string> Split(string line)
        {
            List<string> fields = new List<string>();
            int i = 0;
            int j = 0;

            if (this.fixedLength)
            {
                // Each width yields exactly one field padded with spaces to that width, and widths
                // starting past the end of the line yield all-space fields, so the field count
                // equals FieldsLength.Count.
                foreach (int fieldLength in this.FieldsLength)
                {
                    if (j < line.Length)
                    {
                        if ((j + fieldLength) < line.Length)
                        {
                            fields.Add(line.Substring(j, fieldLength).PadRight(fieldLength));
                        }
                        else
                        {
                            fields.Add(line.Substring(j).PadRight(fieldLength));
                        }
                        j = j + fieldLength;
                        i++;
                    }
                    else
                    {
                        fields.Add(string.Empty.PadLeft(fieldLength));
                    }
                }
            }
            else
            {
                // Trailing separator characters are removed first, so no empty trailing fields are
                // produced from them.
                line = line.TrimEnd(this.splitChars.ToCharArray());
                bool inString = false;
                int start = -1;
                for (int pos = 0; pos < (line.Length); pos++)
                {
                    // A special character opens a quoted part only at the line start or right
                    // after a separator, and closes it when followed by a separator or at the line
                    // end; separators inside are not split on. With separator ",", quote '"' and
                    // line a,"b,c",d the fields are a, "b,c" and d.
                    if (this.specialChars.BinarySearch(line[pos]) >= 0)
                    {
                        if (pos + this.splitChars.Length < line.Length)
                        {
                            if ((line.Substring((pos + 1), this.splitChars.Length).CompareTo(this.splitChars) == 0) && inString)
                            {
                                inString = false;
                            }
                            else if (pos > 0)
                            {
                                if (line.Substring((pos - 1), this.splitChars.Length).CompareTo(this.splitChars) == 0)
                                {
                                    inString = true;
                                }
                            }
                            else
                            {
                                inString = true;
                            }
                        }
                        else
                        {
                            inString = false;
                        }
                    }

                    if (!inString)
                    {
                        if ((pos + this.splitChars.Length) < line.Length)
                        {
                            if (line.Substring(pos, this.splitChars.Length).CompareTo(this.splitChars) == 0)
                            {
                                fields.Add(line.Substring((start + 1), (pos - (start + 1))));
                                start = pos;
                            }

                        }
                        else if (pos == line.Length - 1)
                        {
                            // At the last character of the line, the rest of the line becomes the
                            // last field.
                            fields.Add(line.Substring(start + 1));
                        }
                    }
                }
                // Appending 100 empty strings means indexes up to 99 past the last real field
                // return "" rather than throwing.
                for (int ni = 0; ni < 100; ni++)
                {
                    fields.Add(string.Empty);
                }
            }
            return fields;
        }

        public List<string> Split(string line, bool trim)
        {
            List<string> fields;
            if (!trim)
            {
                fields = Split(line);
            }
            else
            {
                // The empty array trims trailing whitespace before splitting; each field then
                // loses surrounding whitespace and double quotes, turning "b,c" into b,c and
                // removing fixed-width padding.
                fields = Split(line.TrimEnd(new char[] { }));
                for (int i = 0; i < fields.Count; i++)
                {
                    fields[i] = fields[i].Trim().Trim(new char[] { '\"' }).Trim();
                }
            }
            return fields;
        }

        #endregion
    }
}
