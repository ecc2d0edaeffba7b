/*
 * Lays out and paints a small subset of HTML onto a GDI+ Graphics surface. Parse cuts HtmlCode
 * into tokens with GetNextToken. Predraw walks those tokens while an HtmlContext holds stacks of
 * font, color, background and alignment, and builds HtmlLine rows of HtmlBloc pieces: text, images
 * and list markers, wrapped at MaximumWidth. Draw stacks the lines top to bottom, paints those
 * that meet the clip and records anchor positions for the rest. Draw runs Parse and Predraw itself
 * when the parsed and predrawed flags or the NeedParse and NeedPredraw flags on HtmlPainterInfo
 * call for it; without Caching each stage's output is dropped after use, so the next call redoes
 * it.
 */
using System;
using System.Drawing;
using PRIVIVAN.Framework.Windows.Controls.Navigator.Html;
using PRIVIVAN.Framework.Windows.Controls.Navigator.Painters;
using System.Collections.Generic;
using System.IO;

namespace PRIVIVAN.Framework.Windows.Controls.Navigator.Painters {

	public class HtmlPainter {

		#region Variables

		/// <summary>
		/// Filled by Parse in input order; each token's HtmlCode is cut from the front of the
		/// remaining input, so the tokens follow the source text in sequence.
		/// </summary>
		private List<HtmlToken> tokens;
		/// <summary>
		/// Rows built by Predraw through AddNewLine; Draw places them one below another using each
		/// row's height.
		/// </summary>
		private List<HtmlLine> lines;
		private HtmlTags htmlTags;
		private HtmlPainterInfo htmlPainterInfo;

		/// <summary>
		/// True once lines match the current tokens; Parse clears it, and so does Draw when Caching
		/// is off.
		/// </summary>
		private bool predrawed;
		private bool parsed;

		#endregion

		#region Properties

		/// <summary>
		/// Replacing the info object does not reset parsed or predrawed, so whether the new content
		/// is parsed again depends on the new object's NeedParse and NeedPredraw flags.
		/// </summary>
		public HtmlPainterInfo HtmlPainterInfo {
			get {
				return htmlPainterInfo;
			}
			set {
				htmlPainterInfo = value;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// A null info is replaced by a default one with empty HTML code, so the other methods read
		/// htmlPainterInfo without a null check.
		/// </summary>
		public HtmlPainter(HtmlPainterInfo htmlPainterInfo) {
			htmlTags = new HtmlTags();
			tokens = new List<HtmlToken>();
			lines = new List<HtmlLine>();
			if (htmlPainterInfo != null) {
				this.htmlPainterInfo = htmlPainterInfo;
			} else {
				this.htmlPainterInfo = new HtmlPainterInfo(null, "", null, 0f);
			}
			predrawed = false;
			parsed = false;
		}

		/// <summary>
		/// Does nothing while Enable is false. Each pass takes one token, then removes that token's
		/// text from the front, so the next GetNextToken call starts right after it.
		/// </summary>
		public void Parse() {
			if (htmlPainterInfo.Enable) {
				tokens.Clear();
				lines.Clear();
				string htmlCode = htmlPainterInfo.HtmlCode;
				while (htmlCode.Length > 0) {
					tokens.Add(GetNextToken(htmlCode));
					htmlCode = htmlCode.Remove(0, tokens[tokens.Count - 1].HtmlCode.Length);
				}
				parsed = true;
				htmlPainterInfo.NeedParse = false;
				// New tokens make any existing lines stale, so the next Draw must run Predraw
				// again.
				predrawed = false;
			}
		}

		public float MeasureHtml(Graphics graphics) {
			return Predraw(graphics);
		}

		/// <summary>
		/// Builds the lines and returns the total height. When Enable is false it returns the
		/// height stored by the last layout, unchanged.
		/// </summary>
		public float Predraw(Graphics graphics) {
			if (htmlPainterInfo.Enable) {
				if ( !parsed || htmlPainterInfo.NeedParse ) {
					Parse();
				}
				lines.Clear();
				// Each style stack is seeded with one base entry. The Restore helpers never pop
				// below one entry, so an unmatched closing tag falls back to these defaults.
				HtmlContext context = new HtmlContext(htmlPainterInfo.MaximumWidth);
				// Cloned so the font on the stack is a separate object from the caller's
				// DefaultFont.
				context.CurrentFont.Push((Font)htmlPainterInfo.DefaultFont.Clone());
				context.CurrentHorizontalAlignment.Push(HorizontalAlignment.Left);
				context.CurrentTextColor.Push(Color.Black);
				context.CurrentBlocBackgroundColor.Push(Color.Transparent);
				context.CurrentLineBackgroundColor.Push(Color.Transparent);
				// Base counter 0 and auto-numbering off, so an LI outside any list gets a bullet
				// marker, not a number.
				context.CurrentOLValue.Push(0);
				context.CurrentOLAutoNum.Push(false);
				AddNewLine(context, 0);
				foreach (HtmlToken token in tokens) {
					// Tags with no case here add nothing and leave the context unchanged.
					switch (token.HtmlTag.Tag) {
						case Tag.Text  : TagText(graphics, context, token); break;
						case Tag.Img   : TagImg(graphics, context, token); break;
						case Tag.ABegin: TagABegin(graphics, context, token); break;
						case Tag.AEnd  : TagAEnd(graphics, context, token); break;
						case Tag.Br    : TagBr(graphics, context, token); break;

						// Headers use fixed bold sizes in points, from 24 for H1 down to 10 for
						// H6, in the current font family.
						case Tag.H1Begin: TagHBegin(graphics, context, token, 24); break;
						case Tag.H2Begin: TagHBegin(graphics, context, token, 20); break;
						case Tag.H3Begin: TagHBegin(graphics, context, token, 16); break;
						case Tag.H4Begin: TagHBegin(graphics, context, token, 14); break;
						case Tag.H5Begin: TagHBegin(graphics, context, token, 12); break;
						case Tag.H6Begin: TagHBegin(graphics, context, token, 10); break;

						case Tag.H1End  :
						case Tag.H2End  :
						case Tag.H3End  :
						case Tag.H4End  :
						case Tag.H5End  :
						case Tag.H6End  : TagHEnd(graphics, context, token); break;

						case Tag.CenterBegin: TagCenterBegin(graphics, context, token); break;
						case Tag.CenterEnd: TagCenterEnd(graphics, context, token); break;

						case Tag.PBegin: TagPBegin(graphics, context, token); break;
						case Tag.PEnd  : TagPEnd(graphics, context, token); break;

						case Tag.BodyBegin: TagBodyBegin(graphics, context, token); break;
						case Tag.BodyEnd  : TagBodyEnd(graphics, context, token); break;

						// List tags reuse paragraph spacing. The indent is applied after TagPBegin
						// and removed before TagPEnd, so the spacer lines follow the outer depth.
						// For example, a top-level UL sees UlStep 0 at both ends and gets spacers,
						// while a nested UL sees UlStep 1 and gets none.
						case Tag.UlBegin  : TagPBegin(graphics, context, token); ApplyIndent(context, false); break;
						case Tag.UlEnd    : RestoreIndent(context); TagPEnd(graphics, context, token); break;
						case Tag.OlBegin  : TagPBegin(graphics, context, token); ApplyIndent(context, true); break;
						case Tag.OlEnd    : RestoreIndent(context); TagPEnd(graphics, context, token); break;
						case Tag.LiBegin  : TagLi(graphics, context, token); break;

						case Tag.SpanBegin:
						case Tag.DivBegin: TagBlocBegin(graphics, context, token); break;

						case Tag.SpanEnd  :
						case Tag.DivEnd   : TagBlocEnd(graphics, context, token); break;

						case Tag.FontBegin: TagFontBegin(graphics, context, token); break;
						case Tag.FontEnd  : TagFontEnd(graphics, context, token); break;

						case Tag.BBegin: context.CurrentFont.Push(new Font(context.CurrentFont.Peek().FontFamily, context.CurrentFont.Peek().Size, context.CurrentFont.Peek().Style | FontStyle.Bold)); break;
						case Tag.IBegin: context.CurrentFont.Push(new Font(context.CurrentFont.Peek().FontFamily, context.CurrentFont.Peek().Size, context.CurrentFont.Peek().Style | FontStyle.Italic)); break;
						case Tag.UBegin: context.CurrentFont.Push(new Font(context.CurrentFont.Peek().FontFamily, context.CurrentFont.Peek().Size, context.CurrentFont.Peek().Style | FontStyle.Underline)); break;
						case Tag.BEnd    :
						case Tag.IEnd    :
						case Tag.UEnd    : RestoreFont(context); break;

					}
				}
				// AddNewLine adds a line's height only when it replaces that line, so the last
				// line's height is added here.
				context.ProcessedHeight += context.CurrentLine.Size.Height;
				// Stored on the info object so a later call made while Enable is false can still
				// return it.
				htmlPainterInfo.ProcessedHeight = context.ProcessedHeight;
				predrawed = true;
				htmlPainterInfo.NeedPredraw = false;
				// Without caching, the tokens are dropped after layout. Parsed is reset, so a
				// later Predraw parses the HtmlCode again.
				if ( !htmlPainterInfo.Caching ) {
					tokens.Clear();
					parsed = false;
				}
			}
			return htmlPainterInfo.ProcessedHeight;
		}

		/// <summary>
		/// Paints the laid-out lines starting at y = 0, after running any stale stage first.
		/// </summary>
		public void Draw(Graphics graphics) {
			if (htmlPainterInfo.Enable) {
				if ( !parsed || htmlPainterInfo.NeedParse ) {
					Parse();
				}
				if ( !predrawed || htmlPainterInfo.NeedPredraw ) {
					Predraw(graphics);
				}
				// Anchors are rebuilt on every draw from the line positions.
				htmlPainterInfo.Anchors.Links.Clear();
				float y = 0f;
				if( htmlPainterInfo.BackgroundColor != Color.Transparent ) {
					using ( SolidBrush backgroundBrush = new SolidBrush( htmlPainterInfo.BackgroundColor ) ) {
						graphics.FillRectangle( backgroundBrush, graphics.ClipBounds );
					}
				}
				// y grows by each line's height. Lines outside the clip are not painted, but
				// UpdateAnchors still records their link areas at the right y, so every link is
				// registered.
				foreach (HtmlLine line in lines) {
					RectangleF lineRect = new RectangleF(0, y, line.Size.Width, line.Size.Height);
					if (graphics.ClipBounds.IntersectsWith(lineRect)) {
						line.DrawLine(graphics, y, htmlPainterInfo.Anchors);
					} else {
						line.UpdateAnchors(y, htmlPainterInfo.Anchors);
					}
					y += line.Size.Height;
				}
				// With caching off, both stages are thrown away, so the next Draw parses and lays
				// out again.
				if ( !htmlPainterInfo.Caching ) {
					lines.Clear();
					predrawed = false;
					parsed = false;
				}
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Puts one run of text on the current line and wraps it when it does not fit. It first
		/// breaks after space, '.', '_', '-', '\' or '/', and splits by character only when a
		/// single piece is wider than a whole line. Example with MaximumWidth 100 and an empty
		/// line: "aaa bbb" measures 120, so "aaa " is gathered in sn; "aaa bbb" does not fit, so
		/// "aaa " is placed and a new line starts; "bbb" then fits and is placed after the loop.
		/// </summary>
		private void TagText(Graphics graphics, HtmlContext context, HtmlToken token) {
			string s = token.HtmlCode;
			string sn = string.Empty;
			int noBreak = 0;
			RectangleF r = MeasureExactString(graphics, s, context.CurrentFont.Peek());
			// The test uses >=, so text that ends exactly at the width also goes through wrapping.
			if (r.Width + context.CurrentWidth >= context.MaximumWidth) {
				while (noBreak < s.Length) {
					// Moves noBreak to the next break character, or to the end of s.
					while (noBreak < s.Length && s[noBreak] != ' ' && s[noBreak] != '.' && s[noBreak] != '_' && s[noBreak] != '-' && s[noBreak] != '\\' && s[noBreak] != '/') {
						noBreak++;
					}
					RectangleF rr = MeasureExactString(graphics, sn + s.Substring(0, noBreak), context.CurrentFont.Peek());
					// The piece fits: it is added to sn together with its break character, and s
					// keeps only what follows.
					if (rr.Width < context.MaximumWidth - context.CurrentWidth) {
						if (noBreak < s.Length) {
							sn += s.Substring(0, noBreak + 1);
							s = s.Substring(noBreak + 1, s.Length - noBreak - 1);
						} else {
							sn += s.Substring(0, noBreak);
							s = string.Empty;
						}
						noBreak = 0;
					} else if (sn != string.Empty) {
						AddTextBloc(graphics, context, sn);
						noBreak = 0;
						sn = string.Empty;
						AddNewLine(context, 0);
						// Inside a list, continuation lines get the indent blocs plus an empty
						// marker so their text lines up with the item text.
						if (context.UlStep > 0) {
							AddSpecialBloc(graphics, context, "");
						}
					} else {
						AddNewLine(context, 0);
						if (context.UlStep > 0) {
							AddSpecialBloc(graphics, context, "");
						}
						noBreak = 0;
						// Stops at the first prefix that is too wide, or at the end of s. Example:
						// 50 px free and 12 px characters give prefix widths 0, 12, 24, 36, 48,
						// 60, so noBreak stops at 5 and noBreak - 1 = 4 characters (48 px) are
						// placed.
						while (noBreak < s.Length && MeasureExactString(graphics, s.Substring(0, noBreak), context.CurrentFont.Peek()).Width < context.MaximumWidth - context.CurrentWidth) {
							noBreak++;
						}
						if (noBreak > 1) {
							AddTextBloc(graphics, context, s.Substring(0, noBreak - 1));
							s = s.Substring(noBreak - 1, s.Length - noBreak + 1);
							noBreak = 0;
						} else {
							// Not even one character fits, so the rest is placed whole and runs
							// past the width.
							AddTextBloc(graphics, context, s);
							noBreak = 0;
							s = string.Empty;
						}
					}
				}
			}
			// Whatever sn still holds is the last part; if no wrapping happened, s is still the
			// whole token.
			if (sn != string.Empty) {
				s = sn;
			}
			AddTextBloc(graphics, context, s);
		}

		/// <summary>
		/// The background is pushed and popped around the image. The alignment is set only on the
		/// current line and is not stacked. A Src path is used first and Index only when there is
		/// no Src.
		/// </summary>
		private void TagImg(Graphics graphics, HtmlContext context, HtmlToken token) {
			ApplyBlocBgColor(token.FindAttribute(Attribute.BgColor), context);
			ForceAlign(token.FindAttribute(Attribute.Align), context);
			HtmlAttribute attribute = token.FindAttribute(Attribute.Src);
			if (attribute != null) {
				AddImageBloc(graphics, context, token, attribute.Value);
			} else {
				attribute = token.FindAttribute(Attribute.Index);
				if (attribute != null) {
					AddImageBloc(graphics, context, token, attribute.ToInt());
				}
			}
			RestoreBlocBgColor(context);
		}

		/// <summary>
		/// Each link pushes one entry on the background, alignment, text color and font stacks, and
		/// TagAEnd pops all four. AnchorId goes up by one per link, so links are numbered in
		/// document order, and the id matching AnchorHoverId gets the hover color.
		/// </summary>
		private void TagABegin(Graphics graphics, HtmlContext context, HtmlToken token) {
			ApplyBlocBgColor(token.FindAttribute(Attribute.BgColor), context);
			ApplyAlign(token.FindAttribute(Attribute.Align), context);
			ForceAlign(token.FindAttribute(Attribute.Align), context);
			context.AnchorMode = true;
			context.AnchorId += 1;
			if ( htmlPainterInfo.Enabled ) {
				if ( context.AnchorId == htmlPainterInfo.AnchorHoverId ) {
					context.CurrentTextColor.Push( htmlPainterInfo.AnchorHoverColor );
				} else {
					context.CurrentTextColor.Push( htmlPainterInfo.AnchorColor );
				}
				context.CurrentFont.Push( new Font( context.CurrentFont.Peek().FontFamily, context.CurrentFont.Peek().Size, context.CurrentFont.Peek().Style | FontStyle.Underline ) );
			} else {
				context.CurrentTextColor.Push( htmlPainterInfo.AnchorDisabledColor );
				// The disabled branch still pushes a font, with the style unchanged, so the
				// RestoreFont in TagAEnd has a matching entry.
				context.CurrentFont.Push( new Font( context.CurrentFont.Peek().FontFamily, context.CurrentFont.Peek().Size, context.CurrentFont.Peek().Style ) );
			}
         // Without href, Anchor keeps its value from the previous TagAEnd, which is the empty
         // string.
         HtmlAttribute attribute = token.FindAttribute(Attribute.Href);
         if (attribute != null)
         {
            context.Anchor = attribute.Value;
			}
		}

		private void TagAEnd(Graphics graphics, HtmlContext context, HtmlToken token) {
			context.AnchorMode = false;
			context.Anchor = "";
			RestoreFont(context);
			RestoreColor(context);
			RestoreBlocBgColor(context);
			RestoreAlign(context);
		}

		/// <summary>
		/// An empty line is given 5 px of height so that several BR tags in a row still leave
		/// visible space.
		/// </summary>
		private void TagBr(Graphics graphics, HtmlContext context, HtmlToken token) {
			SizeF s = context.CurrentLine.Size;
			if (s.Height == 0) {
				context.CurrentLine.Size = new SizeF(context.CurrentLine.Size.Width, 5f);
			}
			AddNewLine(context, 0);
			if (context.UlStep > 0) {
				AddSpecialBloc(graphics, context, "");
			}
		}

		/// <summary>
		/// Starts each item on a new line. In a numbered list the counter on top of its stack is
		/// raised and shown, so items read "  1.", "  2." and so on. Otherwise the marker depends
		/// on nesting depth 1 to 4, and any other depth, including 0, gets "*".
		/// </summary>
		private void TagLi(Graphics graphics, HtmlContext context, HtmlToken token) {
			AddNewLine(context, 0);
			if (context.CurrentOLAutoNum.Peek()) {
				int currentOlValue = context.CurrentOLValue.Pop();
				currentOlValue++;
				context.CurrentOLValue.Push(currentOlValue);
				AddSpecialBloc(graphics, context, "  " + currentOlValue + ".");
			} else {
				switch (context.UlStep) {
					case 1 :
            		AddSpecialBloc(graphics, context, "  .");
            		break;
					case 2 :
            		AddSpecialBloc(graphics, context, "  -");
            		break;
					case 3 :
            		AddSpecialBloc(graphics, context, "  +");
            		break;
					case 4 :
            		AddSpecialBloc(graphics, context, "  #");
            		break;
					default :
            		AddSpecialBloc(graphics, context, "  *");
            		break;
				}
			}
		}

		/// <summary>
		/// Line background and alignment are pushed before the new lines are made, because
		/// AddNewLine copies them from the stack tops. At the top level a 5 px spacer line comes
		/// before the paragraph's first line; inside a list there is no spacer.
		/// </summary>
		private void TagPBegin(Graphics graphics, HtmlContext context, HtmlToken token) {
			ApplyLineBgColor(token.FindAttribute(Attribute.BgColor), context);
			ApplyAlign(token.FindAttribute(Attribute.Align), context);
			if (context.UlStep == 0) {
				AddNewLine(context, 5);
				AddNewLine(context, 0);
			}
			TagBlocBegin(graphics, context, token);
		}

		/// <summary>
		/// The bottom spacer is added before the line background and alignment are popped, so it
		/// keeps the paragraph's background; the line after it uses the outer values. TagBlocEnd
		/// pops the second alignment entry pushed by TagBlocBegin.
		/// </summary>
		private void TagPEnd(Graphics graphics, HtmlContext context, HtmlToken token) {
			TagBlocEnd(graphics, context, token);
			if (context.UlStep == 0) {
				AddNewLine(context, 5);
				RestoreLineBgColor(context);
				RestoreAlign(context);
				AddNewLine(context, 0);
			} else {
				RestoreLineBgColor(context);
				RestoreAlign(context);
			}
		}

		/// <summary>
		/// Works like a paragraph with 1 px spacers, and also sets the painter's overall
		/// background, which is not stacked and stays after BODY ends.
		/// </summary>
		private void TagBodyBegin(Graphics graphics, HtmlContext context, HtmlToken token) {
			ApplyBackgroundColor(token.FindAttribute(Attribute.BgColor), context);
			ApplyLineBgColor(token.FindAttribute(Attribute.BgColor), context);
			ApplyAlign(token.FindAttribute(Attribute.Align), context);
			if (context.UlStep == 0) {
				AddNewLine(context, 1);
				AddNewLine(context, 0);
			}
			TagBlocBegin(graphics, context, token);
		}

		private void TagBodyEnd(Graphics graphics, HtmlContext context, HtmlToken token) {
			TagBlocEnd(graphics, context, token);
			if (context.UlStep == 0) {
				AddNewLine(context, 1);
				RestoreLineBgColor(context);
				RestoreAlign(context);
				AddNewLine(context, 0);
			} else {
				RestoreLineBgColor(context);
				RestoreAlign(context);
			}
		}

		private void TagHBegin(Graphics graphics, HtmlContext context, HtmlToken token, int fontSize) {
			TagPBegin(graphics, context, token);
			string fontFamily = context.CurrentFont.Peek().FontFamily.GetName(0);
			Font font = new Font(fontFamily, fontSize, FontStyle.Bold);
			context.CurrentFont.Push(font);
		}

		private void TagHEnd(Graphics graphics, HtmlContext context, HtmlToken token) {
			RestoreFont(context);
			TagPEnd(graphics, context, token);
		}

		/// <summary>
		/// Centers only the line already started, without pushing an alignment, so later lines fall
		/// back to the stacked alignment. CenterEnd pops only the background and color.
		/// </summary>
		private void TagCenterBegin(Graphics graphics, HtmlContext context, HtmlToken token) {
			ApplyColor(token.FindAttribute(Attribute.Color), context);
			ApplyBlocBgColor(token.FindAttribute(Attribute.BgColor), context);
			context.CurrentLine.Alignment = HorizontalAlignment.Center;
		}

		private void TagCenterEnd(Graphics graphics, HtmlContext context, HtmlToken token) {
			RestoreBlocBgColor(context);
			RestoreColor(context);
		}

		/// <summary>
		/// Always pushes one entry on the color, background and alignment stacks, even with no
		/// attribute, so TagBlocEnd's three pops stay paired. ApplyAlign sets the alignment for
		/// later lines; ForceAlign also changes the line already started.
		/// </summary>
		private void TagBlocBegin(Graphics graphics, HtmlContext context, HtmlToken token) {
			ApplyColor(token.FindAttribute(Attribute.Color), context);
			ApplyBlocBgColor(token.FindAttribute(Attribute.BgColor), context);
			ApplyAlign(token.FindAttribute(Attribute.Align), context);
			ForceAlign(token.FindAttribute(Attribute.Align), context);
		}

		private void TagBlocEnd(Graphics graphics, HtmlContext context, HtmlToken token) {
			RestoreAlign(context);
			RestoreBlocBgColor(context);
			RestoreColor(context);
		}

		/// <summary>
		/// Size and face default to the current font's. Only the Bold bit of the current style is
		/// kept, so italic or underline from outer tags is dropped inside FONT (Bold|Italic becomes
		/// Bold). The size is read in points.
		/// </summary>
		private void TagFontBegin(Graphics graphics, HtmlContext context, HtmlToken token) {
			ApplyColor(token.FindAttribute(Attribute.Color), context);
			float fontSize = context.CurrentFont.Peek().Size;
			string fontFace = context.CurrentFont.Peek().FontFamily.GetName(0);
			HtmlAttribute attribute = token.FindAttribute(Attribute.Size);
			if (attribute != null) {
				fontSize = attribute.ToFloat();
			}
			attribute = token.FindAttribute(Attribute.Face);
			if (attribute != null) {
				fontFace = attribute.Value;
			}
			Font font = new Font(fontFace, fontSize, context.CurrentFont.Peek().Style & FontStyle.Bold);
			context.CurrentFont.Push(font);
		}

		private void TagFontEnd(Graphics graphics, HtmlContext context, HtmlToken token) {
			RestoreColor(context);
			RestoreFont(context);
		}

		/// <summary>
		/// Scans for a '&lt;' that htmlTags.Find recognises. If plain text comes first, the token
		/// is that text up to the '&lt;'. If the tag is at the start, the token runs through its
		/// '&gt;'. If no tag is found, the rest of the input is text. Example: "ab&lt;b&gt;c" gives
		/// "ab", then "&lt;b&gt;", then "c".
		/// </summary>
		private HtmlToken GetNextToken(string htmlCode) {
			int length = 0;
			HtmlTag htmlTag = null;
			while (length < htmlCode.Length && htmlTag == null) {
				if (htmlCode[length] == '<') {
					htmlTag = htmlTags.Find(htmlCode.Substring(length, htmlCode.Length - length));
					if (htmlTag == null) {
						length ++;
					}
				} else {
					length ++;
				}
			}
			if (htmlTag != null) {
				if (htmlTag.Tag == Tag.Text || length > 0) {
					// The tag object returned by Find is changed into a text tag for the text that
					// comes before it.
					htmlTag.Tag = Tag.Text;
					htmlTag.HtmlCode = htmlCode.Substring(0, length);
				} else {
					while (length < htmlCode.Length && htmlCode[length] != '>') {
						length ++;
					}
					// Also takes the '>' itself. A tag with no closing '>' runs to the end of the
					// input.
					if (length < htmlCode.Length) {
						length ++;
					}
				}
			} else {
				htmlTag = new HtmlTag(htmlCode.Substring(0,length), Tag.Text);
			}
			return new HtmlToken(htmlCode.Substring(0, length), htmlTag);
		}

		/// <summary>
		/// Adds the old line's height to ProcessedHeight before replacing it. The new line copies
		/// alignment and line background from the stack tops, spans MaximumWidth and starts at the
		/// given height (0 for normal lines, 5 or 1 for spacers); later blocs can make it taller
		/// through UpdateLineHeight.
		/// </summary>
		private void AddNewLine(HtmlContext context, int height) {
			if (context.CurrentLine != null) {
				context.ProcessedHeight += context.CurrentLine.Size.Height;
			}
			context.CurrentLine = new HtmlLine();
			context.CurrentLine.Size = new SizeF(context.MaximumWidth, 5);
			context.CurrentWidth = (float)0;
			context.CurrentHeight = (float)0;
			context.CurrentLine.Alignment = context.CurrentHorizontalAlignment.Peek();
			context.CurrentLine.BackgroundColor = context.CurrentLineBackgroundColor.Peek();
			context.CurrentLine.Size = new SizeF(context.MaximumWidth, height);
			lines.Add(context.CurrentLine);
		}

		/// <summary>
		/// Adds a text bloc sized by the exact ink bounds. FontOffset is the exact rectangle's
		/// origin relative to the layout origin at (0,0). Ascent in pixels is Size * cell ascent /
		/// em height; for example Size 10, ascent 1600 and em height 2048 give 7.8125.
		/// </summary>
		private void AddTextBloc(Graphics graphics, HtmlContext context, string text) {
			StringFormat stringFormat = new StringFormat();
			try {
				stringFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
				stringFormat.Alignment = StringAlignment.Near;
				stringFormat.LineAlignment = StringAlignment.Near;
				RectangleF exactRect = MeasureExactString(graphics, text, context.CurrentFont.Peek());
				RectangleF layoutRect = new RectangleF(new PointF(0, 0) ,graphics.MeasureString(text, context.CurrentFont.Peek(), 10000, stringFormat));
				int ascent = context.CurrentFont.Peek().FontFamily.GetCellAscent(context.CurrentFont.Peek().Style);
				float ascentPixel = (context.CurrentFont.Peek().Size * ascent) / context.CurrentFont.Peek().FontFamily.GetEmHeight(context.CurrentFont.Peek().Style);
				int descent = context.CurrentFont.Peek().FontFamily.GetCellDescent(context.CurrentFont.Peek().Style);
				float descentPixel = (context.CurrentFont.Peek().Size * descent) / context.CurrentFont.Peek().FontFamily.GetEmHeight(context.CurrentFont.Peek().Style);
				// Adds a highter line spacing, if needed
				float lineSpacing = ( ascentPixel + exactRect.Height - 3 * descentPixel ) / 2 + context.CurrentFont.Peek().GetHeight();
				// The line keeps the largest spacing and height of all its blocs, so the tallest
				// piece sets the row.
				UpdateLineSpacing( context, lineSpacing );
				UpdateLineHeight(context, exactRect.Size.Height);
				HtmlBloc bloc = new HtmlBloc(context.CurrentLine);
				bloc.Text = text;
				// The bloc holds its own clone, so RestoreFont can dispose of the stack entry
				// without affecting blocs already laid out.
				bloc.Font = (Font)context.CurrentFont.Peek().Clone();
				bloc.Size = exactRect.Size;
				bloc.FontOffset = new SizeF(exactRect.X - layoutRect.X, exactRect.Y - layoutRect.Y);
				bloc.LineSpacing = lineSpacing;
				bloc.LineSpacing = ((ascentPixel + (float)bloc.Size.Height / 2 - ascentPixel / 2 - (3 * descentPixel) / 2) / 2 + context.CurrentFont.Peek().GetHeight() );
				bloc.TextColor = context.CurrentTextColor.Peek();
				bloc.BackgroundColor = context.CurrentBlocBackgroundColor.Peek();
				// Link fields are set only between A begin and A end.
				if (context.AnchorMode) {
					bloc.Anchor = context.Anchor;
					bloc.AnchorId = context.AnchorId;
				}
				context.CurrentLine.Blocs.Add(bloc);
				// CurrentWidth is what TagText and the image methods compare with MaximumWidth to
				// decide when to wrap.
				context.CurrentWidth += exactRect.Size.Width;
			} finally {
				if (stringFormat != null) {
					((IDisposable)stringFormat).Dispose();
				}
			}
		}

		/// <summary>
		/// Writes UlStep blank blocs 10 px wide, so depth 2 indents by 20 px, and then the marker.
		/// The marker is sized from the fixed string "00000", whatever its text, so items and
		/// continuation lines at the same depth start at the same x.
		/// </summary>
		private void AddSpecialBloc(Graphics graphics, HtmlContext context, string text) {
			StringFormat stringFormat = new StringFormat();
			try {
				HtmlBloc bloc;
				for (int i=0; i<context.UlStep; i++) {
					bloc = new HtmlBloc(context.CurrentLine);
					bloc.Text = "";
					bloc.Font = (Font)context.CurrentFont.Peek().Clone();
					bloc.Size = new SizeF(10, 5);
					bloc.BackgroundColor = context.CurrentBlocBackgroundColor.Peek();
					context.CurrentLine.Blocs.Add(bloc);
					context.CurrentWidth += bloc.Size.Width;
				}
				stringFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
				stringFormat.Alignment = StringAlignment.Near;
				stringFormat.LineAlignment = StringAlignment.Near;
				RectangleF exactRect = MeasureExactString(graphics, "00000", context.CurrentFont.Peek());
				RectangleF layoutRect = new RectangleF(new PointF(0, 0), graphics.MeasureString("00000", context.CurrentFont.Peek(), 10000, stringFormat));
				int ascent = context.CurrentFont.Peek().FontFamily.GetCellAscent(context.CurrentFont.Peek().Style);
				float ascentPixel = (context.CurrentFont.Peek().Size * ascent) / context.CurrentFont.Peek().FontFamily.GetEmHeight(context.CurrentFont.Peek().Style);
				int descent = context.CurrentFont.Peek().FontFamily.GetCellDescent(context.CurrentFont.Peek().Style);
				float descentPixel = (context.CurrentFont.Peek().Size * descent) / context.CurrentFont.Peek().FontFamily.GetEmHeight(context.CurrentFont.Peek().Style);
				// Adds a highter line spacing, if needed
				float lineSpacing = ( ascentPixel + exactRect.Height - 3 * descentPixel ) / 2 + context.CurrentFont.Peek().GetHeight();
				UpdateLineSpacing( context, lineSpacing );
				UpdateLineHeight(context, exactRect.Size.Height);
				bloc = new HtmlBloc(context.CurrentLine);
				bloc.Text = text;
				bloc.Font = (Font)context.CurrentFont.Peek().Clone();
				bloc.Size = exactRect.Size;
				bloc.FontOffset = new SizeF(exactRect.X - layoutRect.X, exactRect.Y - layoutRect.Y);
				bloc.LineSpacing = lineSpacing;
				bloc.LineSpacing = ((ascentPixel + (float)bloc.Size.Height / 2 - ascentPixel / 2 - (3 * descentPixel) / 2) / 2 + context.CurrentFont.Peek().GetHeight() );
				bloc.TextColor = context.CurrentTextColor.Peek();
				bloc.BackgroundColor = context.CurrentBlocBackgroundColor.Peek();
				context.CurrentLine.Blocs.Add(bloc);
				context.CurrentWidth += exactRect.Size.Width;
			} finally {
				if (stringFormat != null) {
					((IDisposable)stringFormat).Dispose();
				}
			}
		}

		/// <summary>
		/// Nothing is added when the file does not exist. Width and Height attributes override the
		/// image's own size. The image moves to a new line only when it would pass MaximumWidth
		/// (&gt;, where text uses &gt;=). The bloc keeps the file name; the loaded image is
		/// disposed once its size has been read.
		/// </summary>
		private void AddImageBloc(Graphics graphics, HtmlContext context, HtmlToken token, string filename) {
			FileInfo fi = new FileInfo(filename);
			if(fi.Exists) {
				using(System.Drawing.Image image = System.Drawing.Image.FromFile(filename)) {
					if(image != null) {
						HtmlBloc bloc = new HtmlBloc(context.CurrentLine);
						int width = image.Width;
						int height = image.Height;
						HtmlAttribute attribute = token.FindAttribute(Attribute.Width);
						if (attribute != null) {
							width = attribute.ToInt();
						}
						attribute = token.FindAttribute(Attribute.Height);
						if (attribute != null) {
							height = attribute.ToInt();
						}
						if (context.CurrentWidth + width > context.MaximumWidth) {
							AddNewLine(context, 0);
							if (context.UlStep > 0) {
								AddSpecialBloc(graphics, context, "");
							}
						}
						UpdateLineHeight(context, height);
						bloc.Size = new SizeF(width, height);
						bloc.ImageFile = filename;
						bloc.BackgroundColor = context.CurrentBlocBackgroundColor.Peek();
						if (context.AnchorMode) {
							bloc.Anchor = context.Anchor;
							bloc.AnchorId = context.AnchorId;
						}
						context.CurrentLine.Blocs.Add(bloc);
						context.CurrentWidth += bloc.Size.Width;
					}
				}
			}
		}

		/// <summary>
		/// Same placement as the file version, but only for an index below the ImageList count; the
		/// bloc keeps the list and the index.
		/// </summary>
		private void AddImageBloc(Graphics graphics, HtmlContext context, HtmlToken token, int imageIndex) {
			if (htmlPainterInfo.ImageList != null) {
				if (imageIndex < htmlPainterInfo.ImageList.Images.Count) {
					using (System.Drawing.Image image = (System.Drawing.Image)htmlPainterInfo.ImageList.Images[imageIndex]) {
						if(image != null) {
							HtmlBloc bloc = new HtmlBloc(context.CurrentLine);
							int width = image.Width;
							int height = image.Height;
							HtmlAttribute attribute = token.FindAttribute(Attribute.Width);
							if (attribute != null) {
								width = attribute.ToInt();
							}
							attribute = token.FindAttribute(Attribute.Height);
							if (attribute != null) {
								height = attribute.ToInt();
							}
							if (context.CurrentWidth + width > context.MaximumWidth) {
								AddNewLine(context, 0);
								if (context.UlStep > 0) {
									AddSpecialBloc(graphics, context, "");
								}
							}
							UpdateLineHeight(context, height);
							bloc.Size = new SizeF(width, height);
							bloc.ImageList = htmlPainterInfo.ImageList;
							bloc.ImageIndex = imageIndex;
							bloc.BackgroundColor = context.CurrentBlocBackgroundColor.Peek();
							if (context.AnchorMode) {
								bloc.Anchor = context.Anchor;
								bloc.AnchorId = context.AnchorId;
							}
							context.CurrentLine.Blocs.Add(bloc);
							context.CurrentWidth += bloc.Size.Width;
						}
					}
				}
			}
		}

		/// <summary>
		/// Only raises the spacing; a smaller value leaves the line unchanged.
		/// </summary>
		private void UpdateLineSpacing(HtmlContext context, float lineSpacing) {
			if (context.CurrentLine.LineSpacing < lineSpacing) {
				context.CurrentLine.LineSpacing = lineSpacing;
			}
		}

		private void UpdateLineHeight(HtmlContext context, float height) {
			SizeF s = context.CurrentLine.Size;
			if (s.Height < height) {
				context.CurrentLine.Size = new SizeF(context.CurrentLine.Size.Width, height);
			}
		}

		/// <summary>
		/// Each list pushes its own auto-number flag and a counter starting at 0, so a nested OL
		/// starts from 1, and the outer list continues its count once the inner one is popped.
		/// </summary>
		private void ApplyIndent(HtmlContext context, bool autoNum) {
			context.UlStep ++;
			context.CurrentOLAutoNum.Push(autoNum);
			context.CurrentOLValue.Push(0);
		}

		/// <summary>
		/// UlStep always goes down by one, while the two stacks never lose their base entry.
		/// </summary>
		private void RestoreIndent(HtmlContext context) {
			context.UlStep --;
			if (context.CurrentOLAutoNum.Count > 1) {
				context.CurrentOLAutoNum.Pop();
			}
			if (context.CurrentOLValue.Count > 1) {
				context.CurrentOLValue.Pop();
			}
		}

		/// <summary>
		/// Pushes a copy of the top when there is no attribute, so the paired RestoreColor always
		/// has an entry to remove.
		/// </summary>
		private void ApplyColor(HtmlAttribute attribute, HtmlContext context) {
			if (attribute != null) {
				context.CurrentTextColor.Push(attribute.ToColor());
			} else {
				context.CurrentTextColor.Push(context.CurrentTextColor.Peek());
			}
		}

		private void ApplyBlocBgColor(HtmlAttribute attribute, HtmlContext context) {
			if (attribute != null) {
				context.CurrentBlocBackgroundColor.Push(attribute.ToColor());
			} else {
				context.CurrentBlocBackgroundColor.Push(context.CurrentBlocBackgroundColor.Peek());
			}
		}

		/// <summary>
		/// Changes the info object directly rather than a stack, so the color stays until another
		/// BODY bgcolor replaces it.
		/// </summary>
		private void ApplyBackgroundColor(HtmlAttribute attribute, HtmlContext context) {
			if (attribute != null) {
				htmlPainterInfo.BackgroundColor = attribute.ToColor();
			}
		}
		private void ApplyLineBgColor(HtmlAttribute attribute, HtmlContext context) {
			if (attribute != null) {
				context.CurrentLineBackgroundColor.Push(attribute.ToColor());
			} else {
				context.CurrentLineBackgroundColor.Push(context.CurrentLineBackgroundColor.Peek());
			}
		}

		/// <summary>
		/// Changes only the current line. The value must be exactly "center", "left" or "right"
		/// (case-sensitive); anything else is ignored.
		/// </summary>
		private void ForceAlign(HtmlAttribute attribute, HtmlContext context) {
			if (attribute != null) {
				if (attribute.Value == "center") {
					context.CurrentLine.Alignment = HorizontalAlignment.Center;
				} else if (attribute.Value == "left") {
					context.CurrentLine.Alignment = HorizontalAlignment.Left;
				} else if (attribute.Value == "right") {
					context.CurrentLine.Alignment = HorizontalAlignment.Right;
				}
			}
		}
		/// <summary>
		/// Always pushes exactly one entry, the top copied when the value is missing or not
		/// recognised, so RestoreAlign stays paired.
		/// </summary>
		private void ApplyAlign(HtmlAttribute attribute, HtmlContext context) {
			if (attribute != null) {
				if (attribute.Value == "center") {
					context.CurrentHorizontalAlignment.Push(HorizontalAlignment.Center);
				} else if (attribute.Value == "left") {
					context.CurrentHorizontalAlignment.Push(HorizontalAlignment.Left);
				} else if (attribute.Value == "right") {
					context.CurrentHorizontalAlignment.Push(HorizontalAlignment.Right);
				} else {
					context.CurrentHorizontalAlignment.Push(context.CurrentHorizontalAlignment.Peek());
				}
			} else {
				context.CurrentHorizontalAlignment.Push(context.CurrentHorizontalAlignment.Peek());
			}
		}

		/// <summary>
		/// These helpers leave the base entry in place, so extra closing tags cannot empty a stack.
		/// </summary>
		private void RestoreColor(HtmlContext context) {
			if (context.CurrentTextColor.Count > 1) {
				context.CurrentTextColor.Pop();
			}
		}
		private void RestoreBlocBgColor(HtmlContext context) {
			if (context.CurrentBlocBackgroundColor.Count > 1) {
				context.CurrentBlocBackgroundColor.Pop();
			}
		}
		private void RestoreLineBgColor(HtmlContext context) {
			if (context.CurrentLineBackgroundColor.Count > 1) {
				context.CurrentLineBackgroundColor.Pop();
			}
		}

		private void RestoreAlign(HtmlContext context) {
			if (context.CurrentHorizontalAlignment.Count > 1) {
				context.CurrentHorizontalAlignment.Pop();
			}
		}
		
		/// <summary>
		/// The popped font is disposed; the base font is never popped here.
		/// </summary>
		private void RestoreFont(HtmlContext context) {
			if (context.CurrentFont.Count > 1) {
				context.CurrentFont.Pop().Dispose();
			}
		}

		/// <summary>
		/// Returns the bounds of the whole string measured as a single character range in a 100000
		/// x 1000 layout box. Empty text, a null graphics or a null font give an empty rectangle.
		/// </summary>
		private RectangleF MeasureExactString(Graphics graphics, string text, Font font) {
			if (text != string.Empty && graphics != null && font != null) {
				using (StringFormat stringFormat = new StringFormat()) {
					CharacterRange[] ranges = { new CharacterRange(0, text.Length ) };
					stringFormat.SetMeasurableCharacterRanges(ranges);
					stringFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
					stringFormat.Alignment = StringAlignment.Near;
					stringFormat.LineAlignment = StringAlignment.Near;
					graphics.MeasureString(text, font, 100000, stringFormat);
					Region[] rs = graphics.MeasureCharacterRanges(text, font, new RectangleF(0, 0, 100000, 1000), stringFormat );
					RectangleF r = rs[0].GetBounds(graphics);
					// Italic text is widened by the difference between italic and regular "M"
					// widths plus 1, so the slanted overhang is counted; for example 12.4 and 11.9
					// add 1.5.
					if (font.Italic) {
						using (Font nonItalic = new Font(font, FontStyle.Regular)) {
							r.Width += graphics.MeasureString("M", font).Width - graphics.MeasureString("M", nonItalic).Width + 1;
						}
					}
					return r;
				}
			}
			return new RectangleF(0, 0, 0, 0);
		}

		#endregion

	}
}
