/*
 * Carries the mutable state of a layout pass over HTML-like markup. It tracks the width limit, the
 * height already laid out, the size of the line being filled, and the HtmlLine under construction.
 * It also keeps stacks of fonts, alignments, text and background colors, and ordered-list
 * numbering. The anchor fields record whether text is being written inside a link, along with its
 * target and its id. All of this state is read-write through public properties, including the
 * stack objects themselves, and Dispose only empties the stacks.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace PRIVIVAN.Navigator.Utils
{
    public class HtmlContext : IDisposable
    {
        // current maximum width
        private float maximumWidth;
        // the height of the part of the image already computed
        private float processedHeight;
        // the current width / height of the current line
        private float currentWidth;
        /// <summary>
        /// Nothing in this class updates the sizes after the constructor; they change only through
        /// their properties.
        /// </summary>
        private float currentHeight;

        // font stack
        private Stack<Font> currentFont;
        // paragraph alignment stack
        private Stack<HorizontalAlignment> currentHorizontalAlignment;
        // color stack
        private Stack<Color> currentTextColor;
        /// <summary>
        /// Line and bloc background colors are kept on separate stacks, so each can be pushed and
        /// popped on its own.
        /// </summary>
        private Stack<Color> currentLineBackgroundColor;
        private Stack<Color> currentBlocBackgroundColor;
        // order list stack
        private Stack<int> currentOLValue;
        /// <summary>
        /// Kept beside currentOLValue as a separate object, so keeping the two depths equal is up
        /// to the code that pushes and pops them.
        /// </summary>
        private Stack<bool> currentOLAutoNum;

        // current working line
        private HtmlLine currentLine;

        // list management data
        private int ulStep;

        // true if we are writing an anchor URL
        private bool anchorMode;

        // when anchorMode is true, contains the anchor name
        private string anchor;

        // when anchorMode is true, contains the current anchor id
        private int anchorId;

        public float MaximumWidth
        {
            get { return maximumWidth; }
            set { maximumWidth = value; }
        }

        public float ProcessedHeight
        {
            get { return processedHeight; }
            set { processedHeight = value; }
        }

        public float CurrentWidth
        {
            get { return currentWidth; }
            set { currentWidth = value; }
        }

        public float CurrentHeight
        {
            get { return currentHeight; }
            set { currentHeight = value; }
        }

        public Stack<Font> CurrentFont
        {
            get { return currentFont; }
            // The setter replaces the whole stack object, and Dispose later clears whichever stack
            // is current at that time.
            set { currentFont = value; }
        }

        public Stack<HorizontalAlignment> CurrentHorizontalAlignment
        {
            get { return currentHorizontalAlignment; }
            set { currentHorizontalAlignment = value; }
        }

        public Stack<Color> CurrentTextColor
        {
            get { return currentTextColor; }
            set { currentTextColor = value; }
        }

        public Stack<Color> CurrentLineBackgroundColor
        {
            get { return currentLineBackgroundColor; }
            set { currentLineBackgroundColor = value; }
        }

        public Stack<Color> CurrentBlocBackgroundColor
        {
            get { return currentBlocBackgroundColor; }
            set { currentBlocBackgroundColor = value; }
        }

        public Stack<int> CurrentOLValue
        {
            get { return currentOLValue; }
            set { currentOLValue = value; }
        }

        public Stack<bool> CurrentOLAutoNum
        {
            get { return currentOLAutoNum; }
            set { currentOLAutoNum = value; }
        }

        public HtmlLine CurrentLine
        {
            get { return currentLine; }
            set { currentLine = value; }
        }

        public int UlStep
        {
            get { return ulStep; }
            set { ulStep = value; }
        }

        public bool AnchorMode
        {
            get { return anchorMode; }
            set { anchorMode = value; }
        }

        public string Anchor
        {
            get { return anchor; }
            set { anchor = value; }
        }

        public int AnchorId
        {
            get { return anchorId; }
            set { anchorId = value; }
        }

        /// <summary>
        /// Every stack starts empty, so a Peek or Pop before the first Push throws
        /// InvalidOperationException. currentLine starts null.
        /// </summary>
        public HtmlContext(float maximumWidth)
        {
            this.maximumWidth = maximumWidth;
            this.processedHeight = 0;
            this.currentWidth = 0;
            this.currentHeight = 0;
            this.currentFont = new Stack<Font>();
            this.currentHorizontalAlignment = new Stack<HorizontalAlignment>();
            this.currentTextColor = new Stack<Color>();
            this.currentLineBackgroundColor = new Stack<Color>();
            this.currentBlocBackgroundColor = new Stack<Color>();
            this.currentOLValue = new Stack<int>();
            this.currentOLAutoNum = new Stack<bool>();
            this.ulStep = 0;
            this.anchorMode = false;
            // Anchor starts as an empty string rather than null.
            this.anchor = "";
            this.anchorId = 0;
        }

        public void Dispose()
        {
            // Clear only drops the references: Font objects still on the stack are not disposed
            // here. currentLine is neither cleared nor disposed.
            currentFont.Clear();
            currentHorizontalAlignment.Clear();
            currentTextColor.Clear();
            currentLineBackgroundColor.Clear();
            currentBlocBackgroundColor.Clear();
            currentOLValue.Clear();
            currentOLAutoNum.Clear();
        }
    }
}
