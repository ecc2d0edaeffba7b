/*
 * Lays out and paints a small subset of HTML with GDI+. Parse splits the HtmlCode of the shared
 * HtmlPainterInfo into tokens. Predraw walks those tokens with an HtmlContext whose stacks hold
 * font, text color, alignment, backgrounds and list state; it turns them into HtmlLine objects
 * made of HtmlBloc pieces and totals their heights. Draw stacks the lines top to bottom, paints
 * those that meet the clip bounds, and passes the rest to UpdateAnchors. Each later stage reruns
 * the earlier ones when its flags or the info's NeedParse/NeedPredraw say they are stale. With
 * Caching off, tokens and lines are discarded after each pass, so the next call rebuilds them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using PRIVIVAN.Navigator.Utils;
using Attribute = PRIVIVAN.Navigator.Utils.Attribute;

namespace PRIVIVAN.Navigator.Painters
{

   public class HtmlPainter
   {
      //*** properties *********************************************************
      private List<HtmlToken> tokens;
      /// <summary>
      /// Lines built by Predraw in top-to-bottom order; Draw places each one at the running sum of
      /// the heights of the lines before it.
      /// </summary>
      private List<HtmlLine> lines;
      private HtmlTags htmlTags;
      private HtmlPainterInfo htmlPainterInfo;
      /// <summary>
      /// True once lines match the current tokens; Parse resets it, and so does Draw when Caching
      /// is off.
      /// </summary>
      private bool predrawed;
      /// <summary>
      /// True while tokens hold a parse of the current HtmlCode; cleared when Caching is off so the
      /// next Predraw or Draw parses again.
      /// </summary>
      private bool parsed;

      public HtmlPainterInfo HtmlPainterInfo
      {
         get
         {
            return htmlPainterInfo;
         }
         set
         {
            htmlPainterInfo = value;
         }
      }

      //*** constructor ********************************************************
      public HtmlPainter(HtmlPainterInfo htmlPainterInfo)
      {
         this.htmlTags = new HtmlTags();
         this.tokens = new List<HtmlToken>();
         this.lines = new List<HtmlLine>();
         if (htmlPainterInfo != null)
         {
            this.htmlPainterInfo = htmlPainterInfo;
         }
         else
         {
            // A null argument is replaced by an info built from null, empty and zero arguments, so
            // later members dereference htmlPainterInfo without null checks.
            this.htmlPainterInfo = new HtmlPainterInfo(null, "", null, 0);
         }
         this.predrawed = false;
         this.parsed = false;
      }

      //*** public *************************************************************
      public void Parse()
      {
         // When disabled, nothing happens and the previous tokens and lines are left as they were.
         if (htmlPainterInfo.Enable)
         {
            this.tokens.Clear();
            this.lines.Clear();
            string tempText = htmlPainterInfo.HtmlCode;
            // Each pass removes the consumed token's text from the front. For example, "ab<br>c"
            // yields "ab", then "<br>", then "c".
            while (tempText.Length > 0)
            {
               this.tokens.Add(ParseNextToken(tempText));
               tempText = tempText.Remove(0, this.tokens[this.tokens.Count - 1].HtmlCode.Length);
            }
            this.parsed = true;
            htmlPainterInfo.NeedParse = false;
            // New tokens invalidate any earlier layout, so the next Draw runs Predraw again.
            this.predrawed = false;
         }
      }

      /// <summary>
      /// Simulate a predraw to measure the html code
      /// Returns the height of the html code.
      /// </summary>
      /// <param name="graphics"></param>
      public float MeasureHtml(Graphics graphics)
      {
         return Predraw(graphics);
      }

      /// <summary>
      /// Predraw the html code.
      /// Return the height of the html code.
      /// </summary>
      /// <param name="graphics"></param>
      public float Predraw(Graphics graphics)
      {
         if (htmlPainterInfo.Enable)
         {
            // Predraw reparses on its own when no parse exists or the info requests one, so
            // callers may call it directly.
            if ((!this.parsed) || (htmlPainterInfo.NeedParse))
            {
               Parse();
            }
            this.lines.Clear();
            // A fresh context per pass means layout state never leaks from one Predraw into the
            // next.
            HtmlContext context = new HtmlContext(htmlPainterInfo.MaximumWidth);

            // Each stack gets a base entry here. The Restore methods never pop the last entry, so
            // these defaults survive unbalanced end tags and Peek never sees an empty stack. The
            // default font is cloned so the stack does not hold the caller's instance.
            context.CurrentFont.Push((Font)htmlPainterInfo.DefaultFont.Clone());
            context.CurrentHorizontalAlignment.Push(HorizontalAlignment.Left);
            context.CurrentTextColor.Push(Color.Black);
            context.CurrentBlocBackgroundColor.Push(Color.Transparent);
            context.CurrentLineBackgroundColor.Push(Color.Transparent);
            context.CurrentOLValue.Push(0);
            context.CurrentOLAutoNum.Push(false);

            // Opens the first line. AddNewLine adds a previous line's height only when CurrentLine
            // is non-null.
            AddNewLine(context, 0);
            foreach (HtmlToken token in this.tokens)
            {
               // Tags without a case here are skipped. They still take part in tokenizing, but
               // they add nothing to the layout.
               switch (token.HtmlTag.Tag)
               {
                  case Tag.Text:
                     TagText(graphics, context, token);
                     break;
                  case Tag.Img:
                     TagImg(graphics, context, token);
                     break;
                  case Tag.ABegin:
                     TagABegin(context, token);
                     break;
                  case Tag.AEnd:
                     TagAEnd(context, token);
                     break;
                  case Tag.Br:
                     TagBr(graphics, context, token);
                     break;
                  case Tag.H1Begin:
                     // Heading levels map to fixed point sizes, from 24 for H1 down to 10 for H6.
                     TagHBegin(context, token, 24);
                     break;
                  case Tag.H2Begin:
                     TagHBegin(context, token, 20);
                     break;
                  case Tag.H3Begin:
                     TagHBegin(context, token, 16);
                     break;
                  case Tag.H4Begin:
                     TagHBegin(context, token, 14);
                     break;
                  case Tag.H5Begin:
                     TagHBegin(context, token, 12);
                     break;
                  case Tag.H6Begin:
                     TagHBegin(context, token, 10);
                     break;
                  case Tag.H1End:
                  case Tag.H2End:
                  case Tag.H3End:
                  case Tag.H4End:
                  case Tag.H5End:
                  case Tag.H6End:
                     TagHEnd(context);
                     break;
                  case Tag.CenterBegin:
                     TagCenterBegin(context, token);
                     break;
                  case Tag.CenterEnd:
                     TagCenterEnd(context);
                     break;
                  case Tag.PBegin:
                     TagPBegin(context, token);
                     break;
                  case Tag.PEnd:
                     TagPEnd(context);
                     break;
                  case Tag.BodyBegin:
                     TagBodyBegin(context, token);
                     break;
                  case Tag.BodyEnd:
                     TagBodyEnd(context);
                     break;
                  // The paragraph is opened before the indent is raised, so at top level TagPBegin
                  // still sees UlStep 0 and adds spacing lines. ApplyIndent with false makes
                  // LiBegin draw bullets instead of numbers.
                  case Tag.UlBegin:
                     TagPBegin(context, token);
                     ApplyIndent(context, false);
                     break;
                  case Tag.UlEnd:
                     // The order reverses the begin order. Because RestoreIndent runs first,
                     // closing a top-level list lets TagPEnd see UlStep 0 and add the trailing
                     // spacing lines.
                     RestoreIndent(context);
                     TagPEnd(context);
                     break;
                  case Tag.OlBegin:
                     TagPBegin(context, token);
                     // Passing true makes each LiBegin inside this list pop, increment and push
                     // the list's counter, starting again from 0.
                     ApplyIndent(context, true);
                     break;
                  case Tag.OlEnd:
                     RestoreIndent(context);
                     TagPEnd(context);
                     break;
                  case Tag.LiBegin:
                     TagLi(graphics, context, token);
                     break;
                  case Tag.SpanBegin:
                  case Tag.DivBegin:
                     TagBlocBegin(context, token);
                     break;
                  case Tag.SpanEnd:
                  case Tag.DivEnd:
                     TagBlocEnd(context);
                     break;
                  case Tag.FontBegin:
                     TagFontBegin(context, token);
                     break;
                  case Tag.FontEnd:
                     TagFontEnd(context);
                     break;
                  case Tag.BBegin:
                     // Bold, italic and underline each push a new font that ORs one style into the
                     // current one. Any of BEnd, IEnd or UEnd pops whatever font is on top.
                     context.CurrentFont.Push(new Font(context.CurrentFont.Peek().FontFamily, context.CurrentFont.Peek().Size, context.CurrentFont.Peek().Style
                        | FontStyle.Bold));
                     break;
                  case Tag.IBegin:
                     context.CurrentFont.Push(new Font(context.CurrentFont.Peek().FontFamily, context.CurrentFont.Peek().Size, context.CurrentFont.Peek().Style
                        | FontStyle.Italic));
                     break;
                  case Tag.UBegin:
                     context.CurrentFont.Push(new Font(context.CurrentFont.Peek().FontFamily, context.CurrentFont.Peek().Size, context.CurrentFont.Peek().Style
                        | FontStyle.Underline));
                     break;
                  case Tag.BEnd:
                  case Tag.IEnd:
                  case Tag.UEnd:
                     RestoreFont(context);
                     break;
               }
            }
            // AddNewLine only adds a line's height when a newer line replaces it, so the final
            // open line is added here.
            context.ProcessedHeight += context.CurrentLine.Size.Height;
            htmlPainterInfo.ProcessedHeight = context.ProcessedHeight;
            this.predrawed = true;
            htmlPainterInfo.NeedPredraw = false;

            // With Caching off the tokens are dropped and parsed is cleared while predrawed stays
            // true. Draw therefore reparses, which clears predrawed, and then predraws again.
            if (!htmlPainterInfo.Caching)
            {
               this.tokens.Clear();
               this.parsed = false;
            }
         }
         // This is also returned when disabled: the value the info already holds, such as the
         // height from an earlier enabled pass.
         return htmlPainterInfo.ProcessedHeight;
      }

      /// <summary>
      /// Draw the html code.
      /// </summary>
      /// <param name="graphics"></param>
      public void Draw(Graphics graphics)
      {
         if (htmlPainterInfo.Enable)
         {
            // Draw runs both earlier stages whenever they are stale, so calling Draw alone is
            // enough to render.
            if ((!this.parsed) || (htmlPainterInfo.NeedParse))
            {
               Parse();
            }
            if ((!this.predrawed) || (htmlPainterInfo.NeedPredraw))
            {
               Predraw(graphics);
            }
            // Links are cleared because every line re-adds its anchors below, using this pass's y
            // positions.
            htmlPainterInfo.Anchors.Links.Clear();
            float y = 0;

            //background
            if (htmlPainterInfo.BackgroundColor != Color.Transparent)
            {
               // The background fills only the clip bounds and is skipped for Transparent.
               // TagBodyBegin can change this color during Predraw.
               using (SolidBrush backBrush = new SolidBrush(htmlPainterInfo.BackgroundColor))
               {
                  graphics.FillRectangle(backBrush, graphics.ClipBounds);
               }
            }

            //lines
            foreach (HtmlLine line in this.lines)
            {
               // The rectangle width is the line's Size.Width, which AddNewLine sets to
               // MaximumWidth.
               RectangleF rectLine = new RectangleF(0, y, line.Size.Width, line.Size.Height);
               // Lines outside the clip are not painted, but UpdateAnchors is still called with
               // their y, so anchors are recorded for them as well.
               if (graphics.ClipBounds.IntersectsWith(rectLine))
               {
                  line.DrawLine(graphics, y, htmlPainterInfo.Anchors);
               }
               else
               {
                  line.UpdateAnchors(y, htmlPainterInfo.Anchors);
               }
               y += line.Size.Height;
            }
            // Without caching, all state is discarded after painting, and the next Draw parses and
            // predraws from scratch.
            if (!htmlPainterInfo.Caching)
            {
               this.lines.Clear();
               this.predrawed = false;
               this.parsed = false;
            }
         }
      }

      //*** private ************************************************************
      private void TagText(Graphics graphics, HtmlContext context, HtmlToken token)
      {
         string text = token.HtmlCode;
         string newString = string.Empty;
         int j = 0;
         // Wrapping runs only when the whole token would reach MaximumWidth from the current x;
         // otherwise the token goes straight to the final AddTextBloc as a single bloc.
         if ((MeasureExactString(graphics, text, context.CurrentFont.Peek()).Width + context.CurrentWidth) >= context.MaximumWidth)
         {
            while (j < text.Length)
            {
               // Advances j to the next break character (space, '.', '_', '-', backslash or '/')
               // or to the end of the text.
               while ((j < text.Length) && !((text[j] == ' ') || (text[j] == '.') || (text[j] == '_') || (text[j] == '-') || (text[j] == '\\') || (text[j] == '/')))
               {
                  j++;
               }
               // Checks whether the pending text plus the next word fits in the room left. For
               // example, with MaximumWidth 100 and CurrentWidth 60, "hello" measuring 32 fits in
               // the 40 left, so "hello " is taken, break character included.
               if (MeasureExactString(graphics, newString + text.Substring(0, j), context.CurrentFont.Peek()).Width < (context.MaximumWidth - context.CurrentWidth))
               {
                  if (j < text.Length)
                  {
                     newString = newString + text.Substring(0, j + 1);
                     text = text.Substring(j + 1, text.Length - j - 1);
                  }
                  else
                  {
                     newString = newString + text.Substring(0, j);
                     text = string.Empty;
                  }
                  j = 0;
               }
               else if (newString != string.Empty)
               {
                  AddTextBloc(graphics, context, newString);
                  j = 0;
                  newString = string.Empty;
                  AddNewLine(context, 0);
                  if (context.UlStep > 0)
                  {
                     AddSpecialBloc(graphics, context, "");
                  }
               }
               else
               {
                  AddNewLine(context, 0);
                  if (context.UlStep > 0)
                  {
                     AddSpecialBloc(graphics, context, "");
                  }
                  j = 0;
                  while ((j < text.Length) && (MeasureExactString(graphics, text.Substring(0, j), context.CurrentFont.Peek()).Width < (context.MaximumWidth - context.CurrentWidth)))
                  {
                     j++;

                  }
                  // j - 1 characters are emitted and the rest is kept for the next iteration. When
                  // j is 0 or 1, the whole remainder is emitted on the line even if it overflows.
                  if (j > 1)
                  {
                     AddTextBloc(graphics, context, text.Substring(0, j - 1));
                     text = text.Substring(j - 1, text.Length - j + 1);
                     j = 0;
                  }
                  else
                  {
                     AddTextBloc(graphics, context, text);
                     j = 0;
                     text = string.Empty;
                  }
               }

            }
         }
         // After wrapping, any pending text is the last piece; without wrapping, newString is
         // empty and the unchanged token text is used.
         if (newString != string.Empty)
         {
            text = newString;
         }
         AddTextBloc(graphics, context, text);
      }

      private void TagImg(Graphics graphics, HtmlContext context, HtmlToken token)
      {
         // The image's BgColor is pushed only for this tag and popped at the end. Align changes
         // just the current line and is not pushed.
         ApplyBlocBgColor(token.FindAttribute(Attribute.BgColor), context);
         ForceAlign(token.FindAttribute(Attribute.Align), context);

         // Src takes precedence over Index. With neither attribute, no bloc is added.
         HtmlAttribute attribute = token.FindAttribute(Attribute.Src);
         if (attribute != null)
         {
            AddImageBloc(graphics, context, token, attribute.Value);
         }
         else
         {
            attribute = token.FindAttribute(Attribute.Index);
            if (attribute != null)
            {
               AddImageBloc(graphics, context, token, attribute.ToInt());
            }
         }
         RestoreBlocBgColor(context);
      }

      private void TagABegin(HtmlContext context, HtmlToken token)
      {
         // Pushes background, alignment, text color and font, and TagAEnd pops each of them. Align
         // is also forced onto the line that is already open.
         ApplyBlocBgColor(token.FindAttribute(Attribute.BgColor), context);
         ApplyAlign(token.FindAttribute(Attribute.Align), context);
         ForceAlign(token.FindAttribute(Attribute.Align), context);
         context.AnchorMode = true;
         // Ids count anchors from 1 in document order within one Predraw. AnchorHoverId is
         // compared against this count.
         context.AnchorId++;
         if (htmlPainterInfo.Enabled)
         {
            if (context.AnchorId == htmlPainterInfo.AnchorHoverId)
            {
               context.CurrentTextColor.Push(htmlPainterInfo.AnchorHoverColor);
            }
            else
            {
               context.CurrentTextColor.Push(htmlPainterInfo.AnchorColor);
            }
            context.CurrentFont.Push(new Font(context.CurrentFont.Peek().FontFamily, context.CurrentFont.Peek().Size, context.CurrentFont.Peek().Style | FontStyle.Underline));
         }
         else
         {
            context.CurrentTextColor.Push(htmlPainterInfo.AnchorDisabledColor);
            // When Enabled is false, a copy of the current font is still pushed, so TagAEnd's
            // RestoreFont pops the anchor's font and not an outer one.
            context.CurrentFont.Push(new Font(context.CurrentFont.Peek().FontFamily, context.CurrentFont.Peek().Size, context.CurrentFont.Peek().Style));
         }
         // Without Href, context.Anchor keeps its current value. That value is empty after any
         // earlier TagAEnd.
         HtmlAttribute attribute = token.FindAttribute(Attribute.Href);
         if (attribute != null)
         {
            context.Anchor = attribute.Value;
         }
      }

      private void TagAEnd(HtmlContext context, HtmlToken token)
      {
         context.AnchorMode = false;
         context.Anchor = "";
         RestoreFont(context);
         RestoreColor(context);
         RestoreBlocBgColor(context);
         RestoreAlign(context);
      }

      private void TagBr(Graphics graphics, HtmlContext context, HtmlToken token)
      {
         // An empty line gets height 5, so consecutive Br tags leave visible gaps instead of
         // zero-height lines.
         if (context.CurrentLine.Size.Height == 0)
         {
            context.CurrentLine.Size = new SizeF(context.CurrentLine.Size.Width, 5);
         }
         AddNewLine(context, 0);
         // Inside a list, the new line starts with indent spacers and an empty marker-width bloc,
         // keeping continued text aligned with the item text.
         if (context.UlStep > 0)
         {
            AddSpecialBloc(graphics, context, "");
         }
      }

      private void TagLi(Graphics graphics, HtmlContext context, HtmlToken token)
      {
         this.AddNewLine(context, 0);
         if (context.CurrentOLAutoNum.Peek())
         {
            // The list's counter is on top of CurrentOLValue. It is popped, incremented and pushed
            // back, so the third item shows "  3.".
            int num = context.CurrentOLValue.Pop();
            num++;
            context.CurrentOLValue.Push(num);
            AddSpecialBloc(graphics, context, "  " + num + ".");
         }
         else
         {
            // The bullet depends on the nesting depth: "." at depth 1, "-" at 2, "+" at 3, "#" at
            // 4, and "*" otherwise, which includes a Li outside any list.
            switch (context.UlStep)
            {
               case 1:
                  AddSpecialBloc(graphics, context, "  .");
                  break;
               case 2:
                  AddSpecialBloc(graphics, context, "  -");
                  break;
               case 3:
                  AddSpecialBloc(graphics, context, "  +");
                  break;
               case 4:
                  AddSpecialBloc(graphics, context, "  #");
                  break;
               default:
                  AddSpecialBloc(graphics, context, "  *");
                  break;
            }
         }
      }

      private void TagPBegin(HtmlContext context, HtmlToken token)
      {
         // Line background and alignment are pushed before the new lines are opened, because
         // AddNewLine reads the tops of those stacks.
         ApplyLineBgColor(token.FindAttribute(Attribute.BgColor), context);
         ApplyAlign(token.FindAttribute(Attribute.Align), context);
         // At top level, a 5-high spacer line comes before the paragraph's first line. Inside
         // lists no extra lines are added, so items stay compact.
         if (context.UlStep == 0)
         {
            AddNewLine(context, 5);
            AddNewLine(context, 0);
         }
         // TagBlocBegin pushes alignment a second time. TagPEnd balances this with TagBlocEnd's
         // RestoreAlign plus its own.
         TagBlocBegin(context, token);
      }

      private void TagPEnd(HtmlContext context)
      {
         TagBlocEnd(context);
         if (context.UlStep == 0)
         {
            // The spacer line is opened before the line background and alignment are restored, so
            // it still uses the paragraph's settings. The line opened after the restore uses the
            // outer ones.
            AddNewLine(context, 5);
            RestoreLineBgColor(context);
            RestoreAlign(context);
            AddNewLine(context, 0);
         }
         else
         {
            RestoreLineBgColor(context);
            RestoreAlign(context);
         }
      }

      private void TagBodyBegin(HtmlContext context, HtmlToken token)
      {
         // Writes the body color straight into the shared info for Draw's background fill.
         // TagBodyEnd does not undo it.
         ApplyBackgroundColor(token.FindAttribute(Attribute.BgColor));
         ApplyLineBgColor(token.FindAttribute(Attribute.BgColor), context);
         ApplyAlign(token.FindAttribute(Attribute.Align), context);
         if (context.UlStep == 0)
         {
            // Same layout as a paragraph, but the spacer lines are only 1 high.
            AddNewLine(context, 1);
            AddNewLine(context, 0);
         }
         TagBlocBegin(context, token);
      }

      private void TagBodyEnd(HtmlContext context)
      {
         TagBlocEnd(context);
         if (context.UlStep == 0)
         {
            AddNewLine(context, 1);
            RestoreLineBgColor(context);
            RestoreAlign(context);
            AddNewLine(context, 0);
         }
         else
         {
            RestoreLineBgColor(context);
            RestoreAlign(context);
         }
      }

      private void TagHBegin(HtmlContext context, HtmlToken token, int fontSize)
      {
         TagPBegin(context, token);
         // The heading font keeps only the family name and is always Bold at the given size, so
         // outer italic or underline does not carry into headings.
         Font font = new Font(context.CurrentFont.Peek().FontFamily.GetName(0), fontSize, FontStyle.Bold);
         context.CurrentFont.Push(font);
      }

      private void TagHEnd(HtmlContext context)
      {
         // The heading font is popped before the paragraph is closed, the reverse of TagHBegin.
         RestoreFont(context);
         TagPEnd(context);
      }

      private void TagCenterBegin(HtmlContext context, HtmlToken token)
      {
         ApplyColor(token.FindAttribute(Attribute.Color), context);
         ApplyBlocBgColor(token.FindAttribute(Attribute.BgColor), context);
         // Only the already open line is centered; nothing is pushed. Lines opened later take
         // their alignment from the stack again.
         context.CurrentLine.Alignment = HorizontalAlignment.Center;
      }

      private void TagCenterEnd(HtmlContext context)
      {
         RestoreBlocBgColor(context);
         RestoreColor(context);
      }

      private void TagBlocBegin(HtmlContext context, HtmlToken token)
      {
         // Every Apply call pushes even when its attribute is absent, so TagBlocEnd's three pops
         // always match these pushes.
         ApplyColor(token.FindAttribute(Attribute.Color), context);
         ApplyBlocBgColor(token.FindAttribute(Attribute.BgColor), context);
         ApplyAlign(token.FindAttribute(Attribute.Align), context);
         ForceAlign(token.FindAttribute(Attribute.Align), context);
      }

      private void TagBlocEnd(HtmlContext context)
      {
         RestoreAlign(context);
         RestoreBlocBgColor(context);
         RestoreColor(context);
      }

      private void TagFontBegin(HtmlContext context, HtmlToken token)
      {
         ApplyColor(token.FindAttribute(Attribute.Color), context);
         float fontSize = context.CurrentFont.Peek().Size;
         string fontFamily = context.CurrentFont.Peek().FontFamily.GetName(0);
         HtmlAttribute attribute = token.FindAttribute(Attribute.Size);
         if (attribute != null)
         {
            fontSize = attribute.ToFloat();
         }
         attribute = token.FindAttribute(Attribute.Face);
         if (attribute != null)
         {
            fontFamily = attribute.Value;
         }
         // Size and Face override the current values. Of the current style only the Bold bit is
         // kept: for example, Bold|Italic becomes Bold.
         Font font = new Font(fontFamily, fontSize, context.CurrentFont.Peek().Style & FontStyle.Bold);
         context.CurrentFont.Push(font);
      }

      private void TagFontEnd(HtmlContext context)
      {
         // Pops the color and font that TagFontBegin pushed. ApplyColor always pushes one color,
         // even without a Color attribute.
         RestoreColor(context);
         RestoreFont(context);
      }

      private HtmlToken ParseNextToken(string htmlCode)
      {
         int i = 0;
         HtmlTag tag = null;
         // Scans for the first '<' that htmlTags.Find recognizes. Any other '<' is stepped over as
         // plain text.
         while ((i < htmlCode.Length) && (tag == null))
         {
            if (htmlCode[i] == '<')
            {
               tag = this.htmlTags.Find(htmlCode.Substring(i, htmlCode.Length - i));
               if (tag == null)
               {
                  i++;
               }
            }
            else
            {
               i++;
            }
         }

         if (tag != null)
         {
            // A tag at the start becomes its own token, running through the first '>'.
            if ((tag.Tag != Tag.Text) && (i == 0))
            {
               while ((i < htmlCode.Length) && (htmlCode[i] != '>'))
               {
                  i++;
               }
               i++;
            }
            else
            {
               // A tag found later means the text before it becomes this token, and the tag is
               // left for the next call. The returned tag object is relabeled as Text to carry
               // that text.
               tag.Tag = Tag.Text;
               tag.HtmlCode = htmlCode.Substring(0, i);
            }
         }
         else
         {
            // No recognized tag remains, so the rest of the input is one text token.
            tag = new HtmlTag(htmlCode.Substring(0, i), Tag.Text);
         }
         return new HtmlToken(htmlCode.Substring(0, i), tag);
      }

      private void AddNewLine(HtmlContext context, int height)
      {
         if (context.CurrentLine != null)
         {
            // The finished line's height is added to the running total at the moment it is
            // replaced.
            context.ProcessedHeight += context.CurrentLine.Size.Height;
         }

         context.CurrentLine = new HtmlLine();
         context.CurrentLine.Size = new SizeF(context.MaximumWidth, 5);
         context.CurrentWidth = 0;
         context.CurrentHeight = 0;
         // Alignment and line background are read from the stacks when the line is created, so
         // later pushes do not change an open line; only ForceAlign and TagCenterBegin do.
         context.CurrentLine.Alignment = context.CurrentHorizontalAlignment.Peek();
         context.CurrentLine.BackgroundColor = context.CurrentLineBackgroundColor.Peek();
         // Normal lines start at height 0 and grow through UpdateLineHeight. The spacer lines from
         // TagPBegin and TagBodyBegin use 5 or 1.
         context.CurrentLine.Size = new SizeF(context.MaximumWidth, height);
         lines.Add(context.CurrentLine);
      }

      private void AddTextBloc(Graphics graphics, HtmlContext context, string text)
      {
         using (StringFormat stringFormat = new StringFormat())
         {
            stringFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
            stringFormat.Alignment = StringAlignment.Near;
            stringFormat.LineAlignment = StringAlignment.Near;
            // bounds is the tight glyph box from character-range measuring, and boundsF is
            // MeasureString's layout box at the origin. Their position difference is stored as
            // FontOffset.
            RectangleF bounds = MeasureExactString(graphics, text, context.CurrentFont.Peek());
            RectangleF boundsF = new RectangleF(new PointF(0, 0), graphics.MeasureString(text, context.CurrentFont.Peek(), 10000, stringFormat));
            int ascent = context.CurrentFont.Peek().FontFamily.GetCellAscent(context.CurrentFont.Peek().Style);
            // Scales the design-unit cell ascent to the font's size. For example, Size 10 with
            // ascent 1854 and em height 2048 gives about 9.05.
            float fontAscentF = context.CurrentFont.Peek().Size * ascent / context.CurrentFont.Peek().FontFamily.GetEmHeight(context.CurrentFont.Peek().Style);
            int descent = context.CurrentFont.Peek().FontFamily.GetCellDescent(context.CurrentFont.Peek().Style);
            float fontDescentF = context.CurrentFont.Peek().Size * descent / context.CurrentFont.Peek().FontFamily.GetEmHeight(context.CurrentFont.Peek().Style);

            // Combines ascent, glyph height, three descents and the font's GetHeight, then halves
            // the result twice. The line keeps the largest such value of its blocs.
            float fontSinkDiffF = (fontAscentF + bounds.Height - 3 * fontDescentF) / 2 + context.CurrentFont.Peek().GetHeight();
            fontSinkDiffF = fontSinkDiffF / 2;

            UpdateLineSpacing(context, fontSinkDiffF);
            // The line's height grows to the tallest bloc, not the sum, since blocs sit side by
            // side.
            UpdateLineHeight(context, bounds.Size.Height);
            HtmlBloc bloc = new HtmlBloc(context.CurrentLine);
            bloc.Text = text;
            // The bloc gets its own font clone, so RestoreFont disposing the stack's font does not
            // affect laid-out blocs.
            bloc.Font = (Font)context.CurrentFont.Peek().Clone();
            bloc.Size = bounds.Size;
            bloc.FontOffset = new SizeF(bounds.X - boundsF.X, bounds.Y - boundsF.Y);
            bloc.LineSpacing = fontSinkDiffF;
            bloc.LineSpacing = (fontAscentF + bounds.Height / 2 - fontAscentF / 2 - 3 * fontDescentF / 2 + context.CurrentFont.Peek().GetHeight()) / 2;
            bloc.TextColor = context.CurrentTextColor.Peek();
            bloc.BackgroundColor = context.CurrentBlocBackgroundColor.Peek();
            // Only blocs laid out between ABegin and AEnd carry an anchor text and id.
            if (context.AnchorMode)
            {
               bloc.Anchor = context.Anchor;
               bloc.AnchorId = context.AnchorId;
            }
            context.CurrentLine.Blocs.Add(bloc);
            // Advances x by the tight glyph width. TagText's wrap test and the image wrap test
            // both read this value.
            context.CurrentWidth += bounds.Size.Width;
         }
      }

      private void AddSpecialBloc(Graphics graphics, HtmlContext context, string text)
      {
         using (StringFormat stringFormat = new StringFormat())
         {
            HtmlBloc newBloc;
            // Adds one 10-wide, 5-high empty bloc per nesting level, so UlStep 2 shifts the marker
            // 20 to the right.
            for (int i = 0; i < context.UlStep; i++)
            {
               newBloc = new HtmlBloc(context.CurrentLine);
               newBloc.Text = "";
               newBloc.Font = (Font)context.CurrentFont.Peek().Clone();
               newBloc.Size = new SizeF(10, 5);
               newBloc.BackgroundColor = context.CurrentBlocBackgroundColor.Peek();
               context.CurrentLine.Blocs.Add(newBloc);
               context.CurrentWidth += newBloc.Size.Width;
            }
            stringFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
            stringFormat.Alignment = StringAlignment.Near;
            stringFormat.LineAlignment = StringAlignment.Near;
            // The marker is sized by "00000", not by its own text. Markers like "  3." and "  *",
            // and the empty continuation blocs, therefore all reserve the same width and item text
            // lines up.
            RectangleF bounds = MeasureExactString(graphics, "00000", context.CurrentFont.Peek());
            RectangleF boundsF = new RectangleF(new PointF(0, 0), graphics.MeasureString("00000", context.CurrentFont.Peek(), 10000, stringFormat));
            int ascent = context.CurrentFont.Peek().FontFamily.GetCellAscent(context.CurrentFont.Peek().Style);
            float fontAscentF = context.CurrentFont.Peek().Size * ascent / context.CurrentFont.Peek().FontFamily.GetEmHeight(context.CurrentFont.Peek().Style);
            int descent = context.CurrentFont.Peek().FontFamily.GetCellDescent(context.CurrentFont.Peek().Style);
            float fontDescentF = context.CurrentFont.Peek().Size * descent / context.CurrentFont.Peek().FontFamily.GetEmHeight(context.CurrentFont.Peek().Style);

            float fontSinkDiffF = (fontAscentF + bounds.Height - 3 * fontDescentF) / 2 + context.CurrentFont.Peek().GetHeight();
            fontSinkDiffF = fontSinkDiffF / 2;

            UpdateLineSpacing(context, fontSinkDiffF);
            UpdateLineHeight(context, bounds.Size.Height);
            newBloc = new HtmlBloc(context.CurrentLine);
            newBloc.Text = text;
            newBloc.Font = (Font)context.CurrentFont.Peek().Clone();
            newBloc.Size = bounds.Size;
            newBloc.FontOffset = new SizeF(bounds.X - boundsF.X, bounds.Y - boundsF.Y);
            newBloc.LineSpacing = fontSinkDiffF;
            newBloc.LineSpacing = (fontAscentF + bounds.Height / 2 - fontAscentF / 2 - 3 * fontDescentF / 2 + context.CurrentFont.Peek().GetHeight()) / 2;
            newBloc.TextColor = context.CurrentTextColor.Peek();
            newBloc.BackgroundColor = context.CurrentBlocBackgroundColor.Peek();
            context.CurrentLine.Blocs.Add(newBloc);
            context.CurrentWidth += bounds.Size.Width;
         }
      }

      private void AddImageBloc(Graphics graphics, HtmlContext context, HtmlToken token, string filename)
      {
         // Only existing files are used; a missing file adds nothing.
         FileInfo fileInfo = new FileInfo(filename);
         if (fileInfo.Exists)
         {
            // The image is loaded only to read its size and is disposed at once. The bloc stores
            // the file name, not the image.
            using (Image image = Image.FromFile(filename))
            {
               if (image != null)
               {
                  HtmlBloc bloc = new HtmlBloc(context.CurrentLine);
                  int imageWidth = image.Width;
                  int imageHeight = image.Height;

                  // Width and Height override the natural size independently, with no aspect-ratio
                  // scaling.
                  HtmlAttribute attribute = token.FindAttribute(Attribute.Width);
                  if (attribute != null)
                  {
                     imageWidth = attribute.ToInt();
                  }
                  attribute = token.FindAttribute(Attribute.Height);
                  if (attribute != null)
                  {
                     imageHeight = attribute.ToInt();
                  }
                  // An image that would pass MaximumWidth starts a new, list-indented line. On
                  // that line it is placed even if it is still wider than MaximumWidth.
                  if ((context.CurrentWidth + imageWidth) > context.MaximumWidth)
                  {
                     AddNewLine(context, 0);
                     if (context.UlStep > 0)
                     {
                        AddSpecialBloc(graphics, context, "");
                     }
                  }
                  UpdateLineHeight(context, imageHeight);
                  bloc.Size = new SizeF(imageWidth, imageHeight);
                  bloc.ImageFile = filename;
                  bloc.BackgroundColor = context.CurrentBlocBackgroundColor.Peek();
                  if (context.AnchorMode)
                  {
                     bloc.Anchor = context.Anchor;
                     bloc.AnchorId = context.AnchorId;
                  }
                  context.CurrentLine.Blocs.Add(bloc);
                  context.CurrentWidth += bloc.Size.Width;
               }
            }
         }
      }

      private void AddImageBloc(Graphics graphics, HtmlContext context, HtmlToken token, int imageIndex)
      {
         // Requires an ImageList and an index below its count. The bloc stores the list and the
         // index rather than the image.
         if ((htmlPainterInfo.ImageList != null) && (imageIndex < htmlPainterInfo.ImageList.Images.Count))
         {
            using (Image image = htmlPainterInfo.ImageList.Images[imageIndex])
            {
               if (image != null)
               {
                  HtmlBloc bloc = new HtmlBloc(context.CurrentLine);
                  int imageWidth = image.Width;
                  int imageHeight = image.Height;

                  HtmlAttribute attribute = token.FindAttribute(Attribute.Width);
                  if (attribute != null)
                  {
                     imageWidth = attribute.ToInt();
                  }
                  attribute = token.FindAttribute(Attribute.Height);
                  if (attribute != null)
                  {
                     imageHeight = attribute.ToInt();
                  }
                  if ((context.CurrentWidth + imageWidth) > context.MaximumWidth)
                  {
                     AddNewLine(context, 0);
                     if (context.UlStep > 0)
                     {
                        AddSpecialBloc(graphics, context, "");
                     }
                  }
                  UpdateLineHeight(context, imageHeight);
                  bloc.Size = new SizeF(imageWidth, imageHeight);
                  bloc.ImageList = htmlPainterInfo.ImageList;
                  bloc.ImageIndex = imageIndex;
                  bloc.BackgroundColor = context.CurrentBlocBackgroundColor.Peek();
                  if (context.AnchorMode)
                  {
                     bloc.Anchor = context.Anchor;
                     bloc.AnchorId = context.AnchorId;
                  }
                  context.CurrentLine.Blocs.Add(bloc);
                  context.CurrentWidth += bloc.Size.Width;
               }
            }
         }
      }

      private void UpdateLineSpacing(HtmlContext context, float lineSpacing)
      {
         // Keeps the largest spacing requested by any bloc on the line.
         if (context.CurrentLine.LineSpacing < lineSpacing)
         {
            context.CurrentLine.LineSpacing = lineSpacing;
         }
      }

      private void UpdateLineHeight(HtmlContext context, float height)
      {
         // Heights only grow, so a line is as tall as its tallest bloc or the height it was opened
         // with.
         if (context.CurrentLine.Size.Height < height)
         {
            context.CurrentLine.Size = new SizeF(context.CurrentLine.Size.Width, height);
         }
      }


      private void ApplyIndent(HtmlContext context, bool autoNum)
      {
         // UlStep is the nesting depth that picks bullets and indent spacers. A counter reset to 0
         // is pushed, so a nested ordered list counts from 1 and the outer list resumes its own
         // count afterwards.
         context.UlStep++;
         context.CurrentOLAutoNum.Push(autoNum);
         context.CurrentOLValue.Push(0);
      }

      private void RestoreIndent(HtmlContext context)
      {
         // Pops the list's autonum flag and counter while keeping the base entries seeded in
         // Predraw.
         context.UlStep--;
         if (context.CurrentOLAutoNum.Count > 1)
         {
            context.CurrentOLAutoNum.Pop();
         }
         if (context.CurrentOLValue.Count > 1)
         {
            context.CurrentOLValue.Pop();
         }
      }

      private void ApplyColor(HtmlAttribute attribute, HtmlContext context)
      {
         if (attribute != null)
         {
            context.CurrentTextColor.Push(attribute.ToColor());
         }
         else
         {
            // An absent attribute pushes a copy of the top, so the matching RestoreColor removes
            // exactly this entry.
            context.CurrentTextColor.Push(context.CurrentTextColor.Peek());
         }
      }

      private void ApplyBlocBgColor(HtmlAttribute attribute, HtmlContext context)
      {
         if (attribute != null)
         {
            context.CurrentBlocBackgroundColor.Push(attribute.ToColor());
         }
         else
         {
            context.CurrentBlocBackgroundColor.Push(context.CurrentBlocBackgroundColor.Peek());
         }
      }

      private void ApplyBackgroundColor(HtmlAttribute attribute)
      {
         if (attribute != null)
         {
            htmlPainterInfo.BackgroundColor = attribute.ToColor();
         }
      }

      private void ApplyLineBgColor(HtmlAttribute attribute, HtmlContext context)
      {
         if (attribute != null)
         {
            context.CurrentLineBackgroundColor.Push(attribute.ToColor());
         }
         else
         {
            context.CurrentLineBackgroundColor.Push(context.CurrentLineBackgroundColor.Peek());
         }
      }

      private void ForceAlign(HtmlAttribute attribute, HtmlContext context)
      {
         if (attribute != null)
         {
            // Comparisons are exact and case-sensitive. Other values leave the current line
            // unchanged.
            if (attribute.Value == "center")
            {
               context.CurrentLine.Alignment = HorizontalAlignment.Center;
            }
            else if (attribute.Value == "left")
            {
               context.CurrentLine.Alignment = HorizontalAlignment.Left;
            }
            else if (attribute.Value == "right")
            {
               context.CurrentLine.Alignment = HorizontalAlignment.Right;
            }
         }
      }

      private void ApplyAlign(HtmlAttribute attribute, HtmlContext context)
      {
         if (attribute != null)
         {
            if (attribute.Value == "center")
            {
               context.CurrentHorizontalAlignment.Push(HorizontalAlignment.Center);
            }
            else if (attribute.Value == "left")
            {
               context.CurrentHorizontalAlignment.Push(HorizontalAlignment.Left);
            }
            else if (attribute.Value == "right")
            {
               context.CurrentHorizontalAlignment.Push(HorizontalAlignment.Right);
            }
            else
            {
               // An unrecognized value still pushes a copy of the top, keeping pushes and
               // RestoreAlign pops paired.
               context.CurrentHorizontalAlignment.Push(context.CurrentHorizontalAlignment.Peek());
            }
         }
         else
         {
            context.CurrentHorizontalAlignment.Push(context.CurrentHorizontalAlignment.Peek());
         }
      }

      private void RestoreColor(HtmlContext context)
      {
         // The last entry is never popped, so an extra end tag leaves the Predraw defaults in
         // place.
         if (context.CurrentTextColor.Count > 1)
         {
            context.CurrentTextColor.Pop();
         }
      }

      private void RestoreBlocBgColor(HtmlContext context)
      {
         if (context.CurrentBlocBackgroundColor.Count > 1)
         {
            context.CurrentBlocBackgroundColor.Pop();
         }
      }

      private void RestoreLineBgColor(HtmlContext context)
      {
         if (context.CurrentLineBackgroundColor.Count > 1)
         {
            context.CurrentLineBackgroundColor.Pop();
         }
      }

      private void RestoreAlign(HtmlContext context)
      {
         if (context.CurrentHorizontalAlignment.Count > 1)
         {
            context.CurrentHorizontalAlignment.Pop();
         }
      }

      private void RestoreFont(HtmlContext context)
      {
         if (context.CurrentFont.Count > 1)
         {
            // Popped fonts are disposed. Every font pushed in this class is a new instance, and
            // blocs keep their own clones.
            context.CurrentFont.Pop().Dispose();
         }
      }

      private RectangleF MeasureExactString(Graphics graphics, string text, Font font)
      {
         // Empty or null text, or a null graphics or font, measures as an empty rectangle at the
         // origin.
         if ((!string.IsNullOrEmpty(text)) && (graphics != null) && (font != null))
         {
            using (StringFormat Format = new StringFormat())
            {
               CharacterRange[] range = { new CharacterRange(0, text.Length) };
               Format.SetMeasurableCharacterRanges(range);

               Format.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
               Format.Alignment = StringAlignment.Near;
               Format.LineAlignment = StringAlignment.Near;
               SizeF s = graphics.MeasureString(text, font, 100000, Format);
               // Measures the one character range that covers the whole text, inside a very wide
               // layout box, to get the tight glyph bounds, trailing spaces included.
               RectangleF MRect = graphics.MeasureCharacterRanges(text, font, new RectangleF(0, 0, 100000, 1000), Format)[0].GetBounds(graphics);

               // Measure italics text
               if (font.Italic)
               {
                  using (Font tf = new Font(font, FontStyle.Regular))
                  {
                     float italx = MRect.Width;
                     s = graphics.MeasureString("M", font);
                     float sizel = s.Width;
                     s = graphics.MeasureString("M", tf);
                     // Widens italic text by how much wider an italic "M" is than a regular one,
                     // plus 1. For example, 12.5 against 11.0 adds 2.5.
                     MRect.Width = italx + (sizel - s.Width + 1);
                  }
               }
               return MRect;
            }
         }
         return new RectangleF(0, 0, 0, 0);
      }
   }
}
