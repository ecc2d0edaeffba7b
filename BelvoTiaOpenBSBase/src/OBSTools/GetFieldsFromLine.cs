/*
 * Splits one text line into a list of string fields, either by fixed widths or by a separator
 * string. With IsFixed set, the line is sliced by the widths in FieldsLength. Otherwise it is cut
 * at each SplitChars occurrence, except inside a section opened by a SpecialChars character placed
 * after a separator; that section lasts until a special char followed by the separator. The public
 * Split optionally trims the line, lets the private Split do the cutting, then strips spaces and
 * double quotes from each field.
 */
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSResources;
using System;
using System.Collections.Generic;

namespace BelvoTia.OpenBSBase.OBSTools
{
  public class GetFieldsFromLine
  {
    private string splitChars;
    /// <summary>
    /// Characters that open and close a quoted section. Split looks them up with BinarySearch, so
    /// the list must stay sorted ascending or lookups can miss.
    /// </summary>
    private List<char> specialChars;
    /// <summary>
    /// Widths used only in fixed mode, applied in list order from the start of the line.
    /// </summary>
    private List<int> fieldsLength;
    private bool isFixed;
    private Dictionary<string, string> notMatchingChars;

    #region Public properties

    public string SplitChars
    {
      get
      {
        return this.splitChars;
      }
      set
      {
        // Null is stored as empty so Split can always read Length and call ToCharArray on it.
        this.splitChars = value ?? "";
      }
    }

    public List<char> SpecialChars
    {
      get
      {
        return this.specialChars;
      }
      protected set
      {
        this.specialChars = value;
      }
    }

    public List<int> FieldsLength
    {
      get
      {
        return this.fieldsLength;
      }
      protected set
      {
        this.fieldsLength = value;
      }
    }

    public bool IsFixed
    {
      get
      {
        return isFixed;
      }
      set
      {
        isFixed = value;
      }
    }

    public Dictionary<string, string> NotMatchingChars
    {
      get
      {
        return this.notMatchingChars;
      }
      protected set
      {
        this.notMatchingChars = value;
      }
    }

    #endregion Public properties

    #region Public Enumerations

    public enum fieldsName
    {
      BeginningLine = 0,
      Account = 1,
      Journal = 2
    }

    #endregion Public Enumerations

    #region Public methods

    public GetFieldsFromLine()
    {
      this.splitChars = "";
      this.specialChars = new List<char>(1);
      this.fieldsLength = new List<int>();
      this.isFixed = false;
      this.notMatchingChars = new Dictionary<string, string>();
    }

    /// <summary>
    /// Returns the fields of line, which must not be null. Fixed mode gives exactly one entry per
    /// width. Separator mode appends 20 empty strings after the parsed fields, so callers can index
    /// past the last real field without a range check.
    /// </summary>
    private List<string> Split(string line)
    {
      List<string> listField = new List<string>();
      int numberField = 0;
      int indexDeb = 0;
      if (this.isFixed)
      {
        // Example: "ABCDE" with widths 2, 2, 3, 1 gives "AB", "CD", "E" and "". A width reaching
        // past the end takes the remainder, and one starting at or beyond the end gives an empty
        // field.
        foreach (int length in this.fieldsLength)
        {
          if (indexDeb < line.Length)
          {
            if ((indexDeb + length) < line.Length)
            {
              listField.Add(line.Substring(indexDeb, length));
            }
            else
            {
              listField.Add(line.Substring(indexDeb));
            }
            indexDeb += length;
            numberField++;
          }
          else
          {
            listField.Add("");
          }
        }
      }
      else
      {
        //j'enlève les séparateurs en fin de ligne
        line = line.TrimEnd(this.splitChars.ToCharArray());

        // findChar is true inside a special-char section, where separators are not split on.
        // indexLastSplitChar is the position of the last separator used, -1 before any, and each
        // field starts one past it.
        bool findChar = false;
        int indexLastSplitChar = -1;
        // Trace with separator ; and special char " on the line "a;b";c: the quote at 0 opens a
        // section, so the ; at 2 is skipped. The quote at 4 is followed by ; and closes it, the ;
        // at 5 cuts the field "a;b" with its quotes kept, and c at the last position becomes the
        // final field.
        for (int i = 0; i < line.Length; i++)
        {
          // A special char directly followed by the separator closes a section, and one preceded
          // by it or at position 0 opens one. One too near the line end closes it, and any other
          // leaves the state unchanged.
          if (this.specialChars.BinarySearch(line[i]) >= 0)
          {
            //si le caractère n'est pas le dernier et 
            //si j'ai un séparateur juste derrière
            if (i + this.splitChars.Length < line.Length)
            {
              if (line.Substring(i + 1, this.splitChars.Length).CompareTo(this.splitChars) == 0)
              {
                findChar = false;
              }
              else
              {
                if (i > 0)
                {
                  //si j'ai un séparateur juste avant
                  if (line.Substring(i - 1, this.splitChars.Length).CompareTo(this.splitChars) == 0)
                  {
                    findChar = true;
                  }
                }
                else
                {//si le séparateur est le premier
                  findChar = true;
                }
              }
            }
            else
            {
              findChar = false;
            }
          }

          if (!findChar)
          {//si je trouve le séparateur que je cherche
            // At the last character of the line, the text after the last separator is taken as
            // the final field.
            if ((i + this.splitChars.Length) < line.Length)
            {
              // Empty fields are kept: with ;, "A;;C" gives "A", "" and "C". Trailing separators
              // were trimmed above, so "A;B;;" yields only "A" and "B" before the padding.
              if (line.Substring(i, this.splitChars.Length).CompareTo(this.splitChars) == 0)
              {
                listField.Add(line.Substring((indexLastSplitChar + 1), (i - (indexLastSplitChar + 1))));
                indexLastSplitChar = i;
              }
            }
            else if (i == line.Length - 1)
            {
              listField.Add(line.Substring(indexLastSplitChar + 1));
            }
          }
        }
        // The padding is added even for an empty line, which therefore yields 20 empty strings.
        for (int j = 0; j < 20; j++)
        {//je remplis la liste pour étre sur d'avoir 20 éléments
          listField.Add(string.Empty);
        }
      }
      return listField;
    }


    /// <summary>
    /// With trim, the whole line is trimmed before splitting, so fixed widths count from the first
    /// non-blank char. Each field then loses surrounding spaces and double quotes; the quoted field
    /// "a;b" from the trace above becomes a;b.
    /// </summary>
    public List<string> Split(string line, bool trim)
    {
      List<string> listField;

      if (!trim)
      {
        listField = Split(line);
      }
      else
      {
        listField = Split(line.Trim());
        for (int index = 0; index < listField.Count; index++)
        {
          listField[index] = listField[index].Trim().Trim('"').Trim();
        }
      }
      return listField;
    }

    #endregion Public methods
  }
}
