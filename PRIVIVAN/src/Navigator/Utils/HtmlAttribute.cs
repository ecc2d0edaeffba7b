/*
 * Holds one attribute as written in markup together with its Attribute kind. It extracts the text
 * after the first '=' with surrounding double quotes removed, and converts that text to a number
 * or a Color on request.
 */
using System;
using System.Drawing;
using System.Globalization;

namespace PRIVIVAN.Navigator.Utils
{
	public class HtmlAttribute
	{
		private string htmlCode;
		private Attribute attribute;
		private string value;

		public string Value
		{get{return this.value;}
			set{this.value = value;}
		}
		
		public string HtmlCode
		{
			get{return this.htmlCode;}
			set{this.htmlCode = value;}
		}

		public Attribute Attribute
		{
			get{return this.attribute;}
			set{this.attribute = value;}
		}

		/// <summary>
		/// For size="3" the '=' is at index 4, so the value is Substring(5,3), which is "3" with
		/// its quotes, trimmed to 3. With no '=' or with empty code, Value stays null and the
		/// converters throw.
		/// </summary>
		public HtmlAttribute (string htmlCode,Attribute attribute)
		{
			this.htmlCode = htmlCode;
			this.attribute = attribute;

			if (htmlCode.Length>0)
			{
				int i=0;
				while (i<htmlCode.Length && htmlCode[i]!='=') i++;

				if (i<htmlCode.Length)
				{
					this.value=htmlCode.Substring(i+1,htmlCode.Length-i-1);
					this.value = this.value.TrimStart('\"');
					this.value = this.value.TrimEnd('\"');
				}
			}
		}

		public float ToFloat()
	    {
	        return float.Parse(value);
	    }
		
		public int ToInt()
	    {
	        return int.Parse(value);
	    }

		/// <summary>
		/// "#RRGGBB" is read as three two-digit hex pairs; for example "#102030" gives 16, 32 and
		/// 48. Text that is too short or not hex falls back to Black, as does an unknown color
		/// name. An empty value throws on value[0].
		/// </summary>
		public Color ToColor()
	    {
	        Color color;
	
	        if (this.value[0]=='#')
	        {
	            try
	            {
	                color = Color.FromArgb(int.Parse(this.value.Substring(1,2),
	                                                 NumberStyles.AllowHexSpecifier,CultureInfo.InvariantCulture),
	                                       int.Parse(this.value.Substring(3,2),
	                                                 NumberStyles.AllowHexSpecifier,CultureInfo.InvariantCulture),
	                                       int.Parse (this.value.Substring(5,2),
	                                                  NumberStyles.AllowHexSpecifier,CultureInfo.InvariantCulture));
	            }
	            catch (ArgumentOutOfRangeException)
	            {
	                color = Color.Black;
	            }
	            catch (FormatException)
	            {
	                color=Color.Black;
	            }
	        }
	        else
	        {
	            color = Color.FromName(this.value);
	            if (!color.IsKnownColor)
	            {
	                color = Color.Black;
	            }
	        }
	
	        return color;
	    }

		
	}
}
