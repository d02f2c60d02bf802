using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Text;

namespace org.hs.ui {
    public class GraphicsKit{

        /// <summary>
        /// These buffers are shared by every call and hold MAX_WORDS_PER_LINE entries. Their
        /// contents are only meaningful within a single call. Using the const above its declaration
        /// works because a const is a compile-time value.
        /// </summary>
        static string[] sharedStringArray = new string[MAX_WORDS_PER_LINE];
        
        static float[] sharedFloatArray = new float[MAX_WORDS_PER_LINE];

        const int MAX_WORDS_PER_LINE = 100;

        private GraphicsKit() {
        }

        /// <summary>
        /// Draws the string into the given graphics context.
        /// </summary>
        /// <param name="g">The given Graphics context.</param>
        /// <param name="text">The text to draw.</param>
        /// <param name="font">The font to use.</param>
        /// <param name="brush">The brush to use.</param>
        /// <param name="x">The left x position.</param>
        /// <param name="y">The upper y position.</param>
        /// <param name="lineWidth">The width to use for justification.</param>
        public static void DrawJustifiedString(Graphics g, string text, Font font, Brush brush, 
                                               int x, int y, int lineWidth) {
            DrawOrRenderJustified(g, text, font, brush, x, y, lineWidth, null);
        }
        
        /// <summary>
        /// Computs the list of RenderedWords for word by word drawing.
        /// This is a structure that can be used for hit-testing or drawing.
        /// </summary>
        ///<param name="g">The given Graphics context.</param>
        /// <param name="text">The text to draw.</param>
        /// <param name="font">The font to use.</param>
        /// <param name="brush">The brush to use.</param>
        /// <param name="x">The left x position.</param>
        /// <param name="y">The upper y position.</param>
        /// <param name="lineWidth">The width to use for justification.</param>
        /// <param name="renderedWordList">The receiver of the computation results.</param>
        public static void GetRenderedWordsJustified(  Graphics g, string text, 
                                                        Font font, Brush brush, 
                                                        int x, int y, 
                                                        int lineWidth, List<RenderedElement> renderedWordList) {
            DrawOrRenderJustified(g, text, font, brush, x, y, lineWidth, renderedWordList);
        }

        private static void DrawOrRenderJustified(  Graphics g, string text, 
                                                    Font font, Brush brush, 
                                                    int x, int y, 
                                                    int lineWidth, 
                                                    List<RenderedElement> renderedWordList) {


            //First, split the phrase in words
            int spaceIndex = 0;
            int nextStartIndex = 0;
            int wordCount = 0;
            string word;

            // The text is split on single spaces. The empty strings produced by consecutive spaces
            // are skipped.
            while (nextStartIndex < text.Length) {
                spaceIndex = text.IndexOf(' ', nextStartIndex);
                word = spaceIndex != -1 ? text.Substring(nextStartIndex, spaceIndex - nextStartIndex) : 
                                          text.Substring(nextStartIndex);

                nextStartIndex = spaceIndex != -1 ? spaceIndex + 1 : text.Length;
                if (word.Length > 0)
                    sharedStringArray[wordCount++] = word;
            }

            // With one word or none, the whole original text is drawn unjustified at x, including
            // any surrounding spaces.
            if (wordCount <= 1) {//This if handles the case of a single word or empty line.
                if (renderedWordList == null) {
                    g.DrawString(text, font, brush, x, y);
                } else {
                    renderedWordList.Add(RenderedWord.Create(text, font, brush, x, y));
                }
                return;
            }

            //Count the space the rendered words really would need.
            float requiredWidth = 0;
            int i;
            for (i = 0; i < wordCount; i++) {
                float wordWidth = g.MeasureString(sharedStringArray[i], font).Width;
                requiredWidth += wordWidth;
                sharedFloatArray[i] = wordWidth;
            }

            //Compute the optimal space between words
            float freeSpace = lineWidth - requiredWidth;
            // For example, lineWidth 200 with word widths 40 + 50 + 30 = 120 and three words gives
            // two gaps of 40 each.
            float space = freeSpace / (wordCount - 1);

            //Draw all but the last, which gets a special treatment
            float nextWordX = x;
            for (i = 0; i < wordCount - 1; i++) {
                if (renderedWordList == null) {
                    g.DrawString(sharedStringArray[i], font, brush, nextWordX, y);
                } else {
                    renderedWordList.Add(RenderedWord.Create(sharedStringArray[i], font, brush, nextWordX, y));
                }
                nextWordX += sharedFloatArray[i] + space;
            }

            //Draw the last word: we want to anchor it to the right edge.
            if (renderedWordList == null) {
                // The last word is anchored to the right edge, so accumulated rounding in the gaps
                // cannot leave that edge ragged.
                g.DrawString(sharedStringArray[wordCount - 1], font, brush, x + lineWidth - sharedFloatArray[wordCount - 1], y);
            } else {
                renderedWordList.Add(RenderedWord.Create(sharedStringArray[wordCount - 1], font, brush, x + lineWidth
                    - sharedFloatArray[wordCount - 1], y));
            }
        }



        public static List<string> GenerateLines(Graphics g, string text, Font font, int lineWidth, List<string> outputLines, 
            bool ignoreExtraWhiteSpace, StringBuilder tempStringBuilder) {

            return GenerateLines(g, text, font, lineWidth, outputLines, ignoreExtraWhiteSpace, -1, tempStringBuilder);
        }

        /// <summary>
        /// Wraps words greedily to lineWidth. A maxLines of -1 means no limit. The output list and
        /// builder are cleared and reused when given. Every line keeps a trailing space, and widths
        /// are truncated to int.
        /// </summary>
        public static List<string> GenerateLines(Graphics g, string text, Font font, int lineWidth, List<string> outputLines,
            bool ignoreExtraWhiteSpace, int maxLines, StringBuilder tempStringBuilder) {

            string s = ignoreExtraWhiteSpace ? EliminateExtraSpaces(text) : text;

            StringBuilder sb = (tempStringBuilder == null) ? new StringBuilder() : tempStringBuilder;
            List<string> lines = (outputLines == null) ? new List<string>() : outputLines;
            if (outputLines != null) outputLines.Clear();
            if (tempStringBuilder != null) sb.Remove(0, sb.Length);

            int lineX = 0;
            int lastSpaceIndex;
            int spacewidth;
            
            SizeF size = g.MeasureString(" ", font);
            spacewidth = (int) size.Width;
            
            int nextPos = 0;
            string word;
            while (nextPos < s.Length) {
                lastSpaceIndex = s.IndexOf(' ', nextPos);
                word = lastSpaceIndex != -1 ? s.Substring(nextPos, lastSpaceIndex - nextPos) :
                                              s.Substring(nextPos);
                nextPos = lastSpaceIndex != -1 ? lastSpaceIndex + 1 : s.Length;
                int chunkWidth =  (int) g.MeasureString(word, font).Width;
                // lineX counts the space after each word, so a line fits only if it is still
                // within lineWidth including that space.
                lineX += chunkWidth + spacewidth;
                if (lineX <= lineWidth) {
                    sb.Append(word).Append(" ");
                } else {
                    // A first word wider than the line starts the line itself, with no empty line
                    // before it.
                    if (sb.Length > 0) lines.Add(sb.ToString());
                    // Once the cap is reached, the rest of the text is dropped without any
                    // ellipsis.
                    if (maxLines != -1 && lines.Count >= maxLines) {
                        break;
                    } else {
                        sb.Remove(0, sb.Length);
                        sb.Append(word).Append(" ");
                        lineX = chunkWidth + spacewidth;
                    }
                }
            }
            // The final partial line is added only while the cap has not been reached.
            if ((maxLines == -1 || lines.Count < maxLines) && sb.Length > 0) lines.Add(sb.ToString());
            return lines;
        }

        /// <summary>
        /// Trims the text and collapses every whitespace run, including tabs and newlines, into one
        /// space, so splitting on ' ' sees every break.
        /// </summary>
        public static string EliminateExtraSpaces(string text) {
            text = text.Trim();
            return Regex.Replace(text, @"\s+", " ");
        }
    }
}
