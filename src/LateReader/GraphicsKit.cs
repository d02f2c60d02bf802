/*
 * Wraps text into lines of measured width and justifies a single line so its first word starts at
 * x and its last word ends at x + lineWidth. Justified words are either drawn straight away or
 * collected as RenderedWord elements for later drawing. The justify path reuses two static arrays
 * across calls instead of allocating them for each line.
 */
using System;
using System.Text;
using System.Drawing;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace LateReader {
	public class GraphicsKit {
		private GraphicsKit() {
		}
		
		/// <summary>
		/// Word and width buffers shared by every justify call, where index i in both refers to the
		/// same word; a line must hold at most MAX_WORDS_PER_LINE non-empty words.
		/// </summary>
		private static string[] sharedStringArray = new string[MAX_WORDS_PER_LINE];
		private static float[] sharedFloatArray = new float[MAX_WORDS_PER_LINE];
		// don't expect lines to have more words
		private const int MAX_WORDS_PER_LINE = 100;
		
		public static void DrawJustifiedString(Graphics g, string text, Font font, Brush brush, int x, int y, int lineWidth) {
			DrawOrRenderJustified(g, text, font, brush, x, y, lineWidth, null);
		}
		
		public static void GetRenderedWordsJustified(Graphics g, string text, Font font, Brush brush,
		                                             int x, int y, int lineWidth, List<RenderedElement> renderedWordList) {
			DrawOrRenderJustified(g, text, font, brush, x, y, lineWidth, renderedWordList);
		}
		
		private static void DrawOrRenderJustified(Graphics g, string text, Font font, Brush brush, int x, int y, int lineWidth, List<RenderedElement> renderedWordList) {
			int spaceL;
			int start = 0;
			int stringArrayIndex = 0;
			// Splits on single spaces and skips the empty words left by repeated or trailing
			// spaces, so a line from GenerateLines that ends in a space still justifies to its
			// last real word.
			while (start < text.Length) {
				spaceL = text.IndexOf(' ', start);
				string word = spaceL != -1 ? text.Substring(start, spaceL - start) : text.Substring(start);
				start = spaceL != -1 ? spaceL + 1 : text.Length;
				
				if (word.Length == 0) {
					continue;
				}
				// avoid garbage creation
				sharedStringArray[stringArrayIndex++] = word;
			}
			// With zero or one word there is no gap to widen, so the text is drawn unchanged at x.
			if (stringArrayIndex <= 1) {
				if (renderedWordList == null) {
					g.DrawString(text, font, brush, x, y);
				} else {
					renderedWordList.Add(RenderedWord.Create(text, font, brush, x, y));
				}
				return;
			}
			// calculate the width of the words without any space between them
			float totalNoSpacesWidth = 0;
			int i;
			for (i=0 ; i<stringArrayIndex ; i++) {
				float currWordWidth = g.MeasureString(sharedStringArray[i], font).Width;
				totalNoSpacesWidth += currWordWidth;
				sharedFloatArray[i] = currWordWidth; // save this for later
			}
			float totalSpace = lineWidth - totalNoSpacesWidth;
			// Leftover width is shared equally by the gaps. For example, lineWidth 200 with word
			// widths 40, 50 and 30 leaves 80, giving 40 per gap and word starts at x, x+80 and
			// x+170.
			float spaceBetweenWords = totalSpace / (stringArrayIndex-1);
			float xPos = x;
			int j;
			for (j=0 ; j<stringArrayIndex-1 ; j++) {
				if (renderedWordList == null) {
					g.DrawString(sharedStringArray[j], font, brush, xPos, y);
				} else {
					renderedWordList.Add(RenderedWord.Create(sharedStringArray[j], font, brush, xPos, y));
				}
				xPos += sharedFloatArray[j];
				xPos += spaceBetweenWords;
			}
			// last word is right aligned
			if (renderedWordList == null) {
				// The last word is placed from the right edge rather than from xPos, so it ends at
				// x + lineWidth.
				g.DrawString(sharedStringArray[stringArrayIndex-1], font, brush, x + lineWidth - sharedFloatArray[stringArrayIndex-1], y);
			} else {
				renderedWordList.Add(RenderedWord.Create(sharedStringArray[stringArrayIndex-1], font, brush, x + lineWidth - sharedFloatArray[stringArrayIndex-1], y));
			}
		}
		
		public static List<string> GenerateLines(Graphics g, string text, Font font, int lineWidth, List<string> outputLines, bool ignoreExtraWhiteSpace, StringBuilder tempStringBuilder) {
			return GenerateLines(g, text, font, lineWidth, outputLines, ignoreExtraWhiteSpace, -1, tempStringBuilder);

		}
		
		/// <summary>
		/// Greedy wrap that charges each word its truncated width plus one space width and starts a
		/// new line when the running total passes lineWidth. Lines keep their trailing space.
		/// maxLines -1 means no limit; otherwise wrapping stops at that count and the unfinished
		/// line is dropped.
		/// </summary>
		public static List<string> GenerateLines(Graphics g, string text, Font font, int lineWidth, List<string> outputLines, bool ignoreExtraWhiteSpace, int maxLines, StringBuilder tempStringBuilder) {
			string processedText = ignoreExtraWhiteSpace ? EliminateExtraSpaces(text) : text;
			StringBuilder sb = tempStringBuilder == null ? new StringBuilder() : tempStringBuilder;
			List<string> lineStore = outputLines == null ? new List<string>() : outputLines;
			if (outputLines != null) outputLines.Clear();
			if (tempStringBuilder != null) sb.Remove(0, sb.Length);
			
			int currLineWidth = 0;
			SizeF spaceSize = g.MeasureString(" ", font);
			int spaceWidth = (int) spaceSize.Width;
			
			int searchFrom = 0;
			int currSearchEndPos;
			while (searchFrom < processedText.Length) {
				currSearchEndPos = processedText.IndexOf(' ', searchFrom);
				string word = currSearchEndPos != -1 ? processedText.Substring(searchFrom, currSearchEndPos - searchFrom) : processedText.Substring(searchFrom);
				searchFrom = currSearchEndPos != -1 ? currSearchEndPos + 1 : processedText.Length;
				int currWordWidth = (int) g.MeasureString(word, font).Width;
				currLineWidth += currWordWidth + spaceWidth;
				if (currLineWidth <= lineWidth) {
					sb.Append(word).Append(" ");
				} else {
					lineStore.Add(sb.ToString());
					if (maxLines != -1 && lineStore.Count >= maxLines) {
						break;
					}
					sb.Remove(0, sb.Length);
					sb.Append(word).Append(" ");
					currLineWidth = currWordWidth + spaceWidth;
				}
			}
			if (maxLines == -1 || lineStore.Count < maxLines) {
				if (sb.Length > 0) lineStore.Add(sb.ToString());
			}
			return lineStore;
		}
		
		public static string EliminateExtraSpaces(string text) {
			// Any whitespace run, including tabs and newlines, becomes one space, so "a \t\n b"
			// gives "a b".
			return Regex.Replace(text.Trim(), @"\s+", " ");			
		}
	}
}
