/*
 * Splits an HTML string into a list of plain-text paragraphs, giving a paragraph a type when it
 * ends at the closing tag of the block that opened it. Parse runs an HTMLparser over the input
 * chunk by chunk and collects raw text in one buffer. It stores that buffer as a Paragraph
 * whenever a block-level tag opens or the recorded block tag closes. Each stored string is trimmed
 * and then passed through DecodeHTMLEntities, and GetParagraphTypeForTag turns the recorded tag
 * name into a ParagraphType at a closing tag. Separately, DecodeHTMLEntitiesInternal cuts text at
 * '&' and ';' and hands each name to TranslateEntity, a fixed lookup that returns one character,
 * or "_" for a name it does not list. The paragraphs field is the only instance state, and each
 * call to Parse rebuilds it.
 */
using System;
using System.Text;
using Majestic12;
using System.Collections.Generic;
using org.hs.network;

namespace org.hs.ui.html
{

    /// <summary>
    /// Holds the result of the most recent Parse call. The class declares no constructor, so a new
    /// instance starts with paragraphs set to null, and Parse must run before the list is read.
    /// </summary>
    public class Document
    {
        /// <summary>
        /// Filled by Parse in document order. It is null until the first Parse call. After that,
        /// the same list object is cleared and refilled on every call, so a caller that kept a
        /// reference to it sees the newest result.
        /// </summary>
        public List<Paragraph> paragraphs;

        /// <summary>
        /// Splits the HTML into paragraphs at block-level tags. An opening pre, br, p, div or h1 to
        /// h6 tag ends whatever text is pending. A closing tag that matches the last such opening
        /// tag other than br ends the text and gives it a type from that tag; text left at the end
        /// is added as it is. Tag names are compared with exact
        /// string equality.
        /// </summary>
        public void Parse(string text)
        {

            // The first call creates the list. Later calls empty the existing list instead of
            // replacing it, so outside references keep pointing at the current result and never at
            // stale paragraphs.
            if (paragraphs == null)
                paragraphs = new List<Paragraph>();
            else
                paragraphs.Clear();

            // The parser is built over the whole input string and then pulled from one chunk at a
            // time with ParseNext. Nothing is read before the loop below asks for it.
            HTMLparser parser = new HTMLparser(text);
            // Both entity options of the parser are switched off. This leaves entity handling to
            // DecodeHTMLEntities, which runs once on each finished paragraph and not once per
            // chunk.
            parser.bDecodeEntities = false;
            parser.bDecodeMiniEntities = false;

            // The first chunk is read before the loop and each later one at the bottom of the loop
            // body. The loop therefore runs once per chunk and stops when ParseNext returns null.
            HTMLchunk ch = parser.ParseNext();

            // A single buffer holds the raw text of the paragraph in progress. After each
            // paragraph is stored, the buffer is emptied in place rather than replaced.
            StringBuilder sb = new StringBuilder();

            // This is the name of the most recent block-level opening tag. It stays set until the
            // next one is opened, so a closing tag only ends a paragraph when it matches this
            // name. A br ends the text before it but is not such a tag, so text after it still
            // belongs to the enclosing block.
            string parType = null;

            // Trace for "<div><p>a</p>b</div>": div opens and parType becomes "div"; p opens,
            // flushes nothing and sets parType to "p"; "a" is buffered; the closing p matches and
            // stores "a" typed from p; "b" is buffered; the closing div does not match "p" and
            // does nothing; the end of input stores "b" with no tag type.
            while (ch != null)
            {
                // Only opening tags, closing tags and text chunks are acted on. A chunk of any
                // other type falls through all three branches, and the text on either side of it
                // keeps building up in the same buffer.
                if (ch.oType == HTMLchunkType.OpenTag)
                {
                    // Any opening tag not in this list, such as b, a or span, is ignored. The text
                    // around it runs together with nothing added between, so "one<b>two</b>"
                    // collects as "onetwo".
                    if (ch.sTag.Equals("pre") ||
                        ch.sTag.Equals("br") ||
                        ch.sTag.Equals("p") ||
                        ch.sTag.Equals("div") ||
                        ch.sTag.Equals("h1") ||
                        ch.sTag.Equals("h2") ||
                        ch.sTag.Equals("h3") ||
                        ch.sTag.Equals("h4") ||
                        ch.sTag.Equals("h5") ||
                        ch.sTag.Equals("h6"))
                    {
                        // Trim works on the raw, still encoded text, so it strips only literal
                        // whitespace at the ends. Whitespace written as an entity reference is not
                        // removed by this call.
                        string decodedText =
                            Document.DecodeHTMLEntities(sb.ToString().Trim());
                        // Emptiness is tested on the decoded string. A whitespace-only run between
                        // blocks, such as the newline in "</h1>\n<p>", trims to "" and adds no
                        // paragraph.
                        if (decodedText.Length != 0)
                        {
                            // Text cut off by an opening block tag is stored with the one-argument
                            // Paragraph constructor, so no type from a tag is passed. For
                            // "<p>Intro<h1>Title</h1>", "Intro" is stored here when h1 opens, and
                            // "Title" is stored with a type when h1 closes.
                            paragraphs.Add(new Paragraph(decodedText));
                        }
                        // The buffer is cleared whether or not a paragraph was added. Dropped
                        // whitespace therefore never carries over into the start of the next
                        // paragraph.
                        sb.Remove(0, sb.Length);
                        // The tag name is recorded for every block tag but br, which has no
                        // closing tag of its own.
                        if (!ch.sTag.Equals("br"))
                            parType = ch.sTag;
                    }
                }
                else if (ch.oType == HTMLchunkType.CloseTag)
                {
                    // parType is null until the first block tag other than br opens, and
                    // string.Equals with a null argument returns false, so every closing tag
                    // before that point is ignored. parType is not reset here, so a repeated
                    // closing tag ends text again: "<p>a</p>b</p>" gives "a" and then "b", both
                    // typed from p.
                    if (ch.sTag.Equals(parType))
                    {
                        // Same trim, decode and emptiness test as for an opening tag. An empty
                        // block such as "<h2> </h2>" therefore adds nothing, and the buffer is
                        // still cleared.
                        string decodedText =
                            Document.DecodeHTMLEntities(sb.ToString().Trim());
                        if (decodedText.Length != 0)
                        {
                            // The type is computed from parType. It can only hold pre, p, div or
                            // h1 to h6, because the opening branch records nothing else. So p and
                            // div reach the final NORMAL case of GetParagraphTypeForTag.
                            paragraphs.Add(new Paragraph(decodedText,
                                GetParagraphTypeForTag(parType)));
                        }
                        // Clearing here keeps the text after a closed block apart from the block
                        // itself. In "<h1>T</h1>rest", "rest" starts in an empty buffer.
                        sb.Remove(0, sb.Length);
                    }
                }
                else if (ch.oType == HTMLchunkType.Text)
                {
                    // Text from several chunks, including text separated only by ignored tags or
                    // skipped chunks, builds up in this branch until a block tag or the end of
                    // input ends it.
                    if (sb == null)
                        sb = new StringBuilder();
                    // The text is kept encoded here and decoded once when the paragraph is ended,
                    // so "&amp;lt;" becomes "&lt;".
                    sb.Append(ch.oHTML);
                }

                // Advancing at the bottom means every path through the body, including the skipped
                // chunk types, moves on to the next chunk. No chunk is read twice.
                ch = parser.ParseNext();
            }

            // Text still in the buffer at the end, outside any closed block, is a paragraph too.
            string restText = Document.DecodeHTMLEntities(sb.ToString().Trim());
            // Leftover text is stored without a type, the same way as text cut off by an opening
            // tag. Input that yields no text chunks ends with an empty, non-null list.
            if (restText.Length != 0)
            {
                paragraphs.Add(new Paragraph(restText));
            }

        }

        /// <summary>
        /// Maps a recorded block tag name to a paragraph type. Header tags h1 to h6 give HEADER,
        /// pre gives PRE, and every other name falls through to NORMAL. The comparisons are
        /// case-sensitive, so "H1" would also give NORMAL.
        /// </summary>
        private ParagraphType GetParagraphTypeForTag(string tag)
        {
            if (tag.Equals("h1") ||
                tag.Equals("h2") ||
                tag.Equals("h3") ||
                tag.Equals("h4") ||
                tag.Equals("h5") ||
                tag.Equals("h6"))
            {
                // All six heading levels share one type, so the level number does not survive into
                // the Paragraph.
                return ParagraphType.HEADER;
            }
            if (tag.Equals("pre"))
            {
                // Only the pre tag leads here. Parse still trims the text of a pre block at both
                // ends before this type is attached.
                return ParagraphType.PRE;
            }
            // Reached for p and div, the other names Parse can record, and for any other string
            // passed in.
            return ParagraphType.NORMAL;
        }

        /// <summary>
        /// Parse sends every paragraph through this method, which passes the string straight to
        /// HttpUtility.HtmlDecode. It does not call DecodeHTMLEntitiesInternal or TranslateEntity,
        /// so their table has no effect on Parse.
        /// </summary>
        public static string DecodeHTMLEntities(string s)
        {
            return HttpUtility.HtmlDecode(s);
        }

        /// <summary>
        /// Copies s one char at a time and replaces each "&amp;name;" run with the result of
        /// TranslateEntity. Trace for "a&amp;lt;b": 'a' is copied; at index 1 '&amp;' moves i to 2;
        /// 'l' and 't' are gathered and i stops at the ';' at index 4; "lt" becomes "&lt;"; the for
        /// step moves i to 5 and 'b' is copied, giving "a&lt;b".
        /// </summary>
        private static string DecodeHTMLEntitiesInternal(string s)
        {
            // Every replacement TranslateEntity returns is at most one char, while a reference
            // takes at least two chars of input. The output therefore never grows past the
            // starting capacity s.Length.
            StringBuilder sb = new StringBuilder(s.Length);
            // i is also moved inside the loop body, so one pass of this loop can consume a whole
            // reference rather than a single char.
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '&')
                {
                    // Any char other than '&', including a lone ';', is copied unchanged.
                    sb.Append(s[i]);
                    continue;
                }
                else
                {
                    // Skips the '&' itself, so the name starts at the next char and '&' is never
                    // part of it.
                    i++;
                    // A fresh builder for each reference keeps names from earlier references out
                    // of this one.
                    StringBuilder entity = new StringBuilder();
                    // Gathering stops at a ';' or when i reaches the last index of s, whichever
                    // comes first. The ';' is not added to the name, and the for loop's i++ then
                    // steps past it.
                    while ((s[i] != ';' && (i < s.Length - 1)))
                    {
                        entity.Append(s[i++]);
                    }
                    // The name, without '&' and ';', is looked up. A name TranslateEntity does not
                    // list comes back as "_" instead of being copied through, so "&foo;" becomes
                    // "_".
                    sb.Append(TranslateEntity(entity));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Maps one reference name, given without '&amp;' and ';', to its character. Named keys are
        /// compared case-sensitively, so "Delta" and "delta" give different letters and "DELTA"
        /// gives "_". Numeric keys are '#' followed by the decimal code point of the returned char,
        /// as in "&amp;#8212;". Hexadecimal forms such as "#x2014" and zero-padded forms such as
        /// "#060" match nothing. Checks run top to bottom, and the first match returns.
        /// </summary>
        public static string TranslateEntity(StringBuilder entity)
        {
            {
                // The first five checks are the numeric forms of the characters HTML markup
                // reserves: the double quote, apostrophe, ampersand, less-than and greater-than.
                if (entity.ToString().CompareTo("#34") == 0)
                    return ("\"");
                if (entity.ToString().CompareTo("#39") == 0)
                    return ("\'");
                if (entity.ToString().CompareTo("#38") == 0)
                    return ("&");
                if (entity.ToString().CompareTo("#60") == 0)
                    return ("<");
                if (entity.ToString().CompareTo("#62") == 0)
                    return (">");
                // Named forms of the same five characters, so "quot" and "#34" both give a double
                // quote and "lt" and "#60" both give "<".
                if (entity.ToString().CompareTo("quot") == 0)
                    return ("\"");
                if (entity.ToString().CompareTo("apos") == 0)
                    return ("\'");
                if (entity.ToString().CompareTo("amp") == 0)
                    return ("&");
                if (entity.ToString().CompareTo("lt") == 0)
                    return ("<");
                if (entity.ToString().CompareTo("gt") == 0)
                    return (">");
                // Numeric forms of the en and em dash and of the single and double curly quotes,
                // including the low quotes "#8218" and "#8222". Their named forms, such as "ndash"
                // and "ldquo", appear further down.
                if (entity.ToString().CompareTo("#8211") == 0)
                    return ("–");
                if (entity.ToString().CompareTo("#8212") == 0)
                    return ("—");
                if (entity.ToString().CompareTo("#8216") == 0)
                    return ("‘");
                if (entity.ToString().CompareTo("#8217") == 0)
                    return (("’"));
                if (entity.ToString().CompareTo("#8218") == 0)
                    return ("‚");
                if (entity.ToString().CompareTo("#8220") == 0)
                    return ("“");
                if (entity.ToString().CompareTo("#8221") == 0)
                    return ("”");
                if (entity.ToString().CompareTo("#8222") == 0)
                    return ("„");
                // The single and double prime marks. Their named keys "prime" and "Prime" are told
                // apart only by case.
                if (entity.ToString().CompareTo("#8242") == 0)
                    return ("′");
                if (entity.ToString().CompareTo("#8243") == 0)
                    return ("″");
                // The euro sign is matched here by name and again later by "#8364", so both
                // spellings give "€".
                if (entity.ToString().CompareTo("euro") == 0)
                    return ("€");
                // The numeric soft hyphen returns an empty string and so drops out of the text,
                // while the named key "shy" returns U+00AD itself. The two spellings of this
                // character therefore decode differently.
                if (entity.ToString().CompareTo("#173") == 0)
                    return ("");
                // The numeric no-break space gives a space, so the words on either side stay
                // apart. "nbsp" below behaves the same way.
                if (entity.ToString().CompareTo("#160") == 0)
                    return (" ");
                // Numeric forms of the Latin-1 symbols from 161 upward, such as "#163" for "£" and
                // "#169" for "©". The named forms start at "iexcl".
                if (entity.ToString().CompareTo("#161") == 0)
                    return ("¡");
                if (entity.ToString().CompareTo("#162") == 0)
                    return ("¢");
                if (entity.ToString().CompareTo("#163") == 0)
                    return ("£");
                if (entity.ToString().CompareTo("#164") == 0)
                    return ("¤");
                if (entity.ToString().CompareTo("#165") == 0)
                    return ("¥");
                if (entity.ToString().CompareTo("#166") == 0)
                    return ("¦");
                if (entity.ToString().CompareTo("#167") == 0)
                    return ("§");
                if (entity.ToString().CompareTo("#168") == 0)
                    return ("¨");
                if (entity.ToString().CompareTo("#169") == 0)
                    return ("©");
                if (entity.ToString().CompareTo("#170") == 0)
                    return ("ª");
                if (entity.ToString().CompareTo("#171") == 0)
                    return ("«");
                if (entity.ToString().CompareTo("#172") == 0)
                    return ("¬");
                if (entity.ToString().CompareTo("#174") == 0)
                    return ("®");
                // Dagger, double dagger, bullet, ellipsis and per mille sit between "#174" and
                // "#175". Each check compares the whole name, so this position does not change any
                // result.
                if (entity.ToString().CompareTo("#8224") == 0)
                    return ("†");
                if (entity.ToString().CompareTo("#8225") == 0)
                    return ("‡");
                if (entity.ToString().CompareTo("#8226") == 0)
                    return ("•");
                if (entity.ToString().CompareTo("#8230") == 0)
                    return ("…");
                if (entity.ToString().CompareTo("#8240") == 0)
                    return ("‰");
                // The Latin-1 run continues from 175 to 191, through the degree sign, superscript
                // digits, fractions and the inverted question mark.
                if (entity.ToString().CompareTo("#175") == 0)
                    return ("¯");
                if (entity.ToString().CompareTo("#176") == 0)
                    return ("°");
                if (entity.ToString().CompareTo("#177") == 0)
                    return ("±");
                if (entity.ToString().CompareTo("#178") == 0)
                    return ("²");
                if (entity.ToString().CompareTo("#179") == 0)
                    return ("³");
                if (entity.ToString().CompareTo("#180") == 0)
                    return ("´");
                if (entity.ToString().CompareTo("#181") == 0)
                    return ("µ");
                if (entity.ToString().CompareTo("#182") == 0)
                    return ("¶");
                if (entity.ToString().CompareTo("#183") == 0)
                    return ("·");
                if (entity.ToString().CompareTo("#184") == 0)
                    return ("¸");
                if (entity.ToString().CompareTo("#185") == 0)
                    return ("¹");
                if (entity.ToString().CompareTo("#186") == 0)
                    return ("º");
                if (entity.ToString().CompareTo("#187") == 0)
                    return ("»");
                if (entity.ToString().CompareTo("#188") == 0)
                    return ("¼");
                if (entity.ToString().CompareTo("#189") == 0)
                    return ("½");
                if (entity.ToString().CompareTo("#190") == 0)
                    return ("¾");
                if (entity.ToString().CompareTo("#191") == 0)
                    return ("¿");
                // The multiplication and division signs, whose code points sit in the middle of
                // the accented letters. The accented runs below skip 215 and 247 for that reason.
                if (entity.ToString().CompareTo("#215") == 0)
                    return ("×");
                if (entity.ToString().CompareTo("#247") == 0)
                    return ("÷");
                // Like "#160", this gives a space, so "a&nbsp;b" decodes to "a b".
                if (entity.ToString().CompareTo("nbsp") == 0)
                    return (" ");
                // Named forms of the Latin-1 symbols, in the same order as the numeric run above,
                // e.g. "cent" gives "¢" and "sect" gives "§".
                if (entity.ToString().CompareTo("iexcl") == 0)
                    return ("¡");
                if (entity.ToString().CompareTo("cent") == 0)
                    return ("¢");
                if (entity.ToString().CompareTo("pound") == 0)
                    return ("£");
                if (entity.ToString().CompareTo("curren") == 0)
                    return ("¤");
                if (entity.ToString().CompareTo("yen") == 0)
                    return ("¥");
                if (entity.ToString().CompareTo("brvbar") == 0)
                    return ("¦");
                if (entity.ToString().CompareTo("sect") == 0)
                    return ("§");
                // "uml" gives the spacing diaeresis mark on its own. Letter names such as "Auml"
                // give the accented letter instead.
                if (entity.ToString().CompareTo("uml") == 0)
                    return ("¨");
                if (entity.ToString().CompareTo("copy") == 0)
                    return ("©");
                if (entity.ToString().CompareTo("ordf") == 0)
                    return ("ª");
                if (entity.ToString().CompareTo("laquo") == 0)
                    return ("«");
                // Because the whole name must match, "not" only matches "&not;". It does not match
                // a name that merely starts with those letters, such as "notin", which is checked
                // separately.
                if (entity.ToString().CompareTo("not") == 0)
                    return ("¬");
                // The soft hyphen is returned as an escape, so the output keeps an invisible
                // U+00AD char. The numeric form "#173" above returns nothing.
                if (entity.ToString().CompareTo("shy") == 0)
                    return ("\u00AD");
                if (entity.ToString().CompareTo("reg") == 0)
                    return ("®");
                if (entity.ToString().CompareTo("macr") == 0)
                    return ("¯");
                if (entity.ToString().CompareTo("deg") == 0)
                    return ("°");
                if (entity.ToString().CompareTo("plusmn") == 0)
                    return ("±");
                // "sup2", "sup3" and "sup1" are separate keys from "sup", which gives "⊃" further
                // down. For example, "sup2" yields "²" and never the superset sign.
                if (entity.ToString().CompareTo("sup2") == 0)
                    return ("²");
                if (entity.ToString().CompareTo("sup3") == 0)
                    return ("³");
                // "acute" gives the spacing acute accent alone, unlike "aacute" or "eacute", which
                // give accented letters.
                if (entity.ToString().CompareTo("acute") == 0)
                    return ("´");
                if (entity.ToString().CompareTo("micro") == 0)
                    return ("µ");
                if (entity.ToString().CompareTo("para") == 0)
                    return ("¶");
                if (entity.ToString().CompareTo("middot") == 0)
                    return ("·");
                if (entity.ToString().CompareTo("cedil") == 0)
                    return ("¸");
                if (entity.ToString().CompareTo("sup1") == 0)
                    return ("¹");
                if (entity.ToString().CompareTo("ordm") == 0)
                    return ("º");
                if (entity.ToString().CompareTo("raquo") == 0)
                    return ("»");
                if (entity.ToString().CompareTo("frac14") == 0)
                    return ("¼");
                if (entity.ToString().CompareTo("frac12") == 0)
                    return ("½");
                if (entity.ToString().CompareTo("frac34") == 0)
                    return ("¾");
                if (entity.ToString().CompareTo("iquest") == 0)
                    return ("¿");
                if (entity.ToString().CompareTo("times") == 0)
                    return ("×");
                if (entity.ToString().CompareTo("divide") == 0)
                    return ("÷");
                // Numeric forms of the uppercase accented Latin letters from 192 to 222, skipping
                // 215, which is handled above as "×".
                if (entity.ToString().CompareTo("#192") == 0)
                    return ("À");
                if (entity.ToString().CompareTo("#193") == 0)
                    return ("Á");
                if (entity.ToString().CompareTo("#194") == 0)
                    return ("Â");
                if (entity.ToString().CompareTo("#195") == 0)
                    return ("Ã");
                if (entity.ToString().CompareTo("#196") == 0)
                    return ("Ä");
                if (entity.ToString().CompareTo("#197") == 0)
                    return ("Å");
                if (entity.ToString().CompareTo("#198") == 0)
                    return ("Æ");
                if (entity.ToString().CompareTo("#199") == 0)
                    return ("Ç");
                if (entity.ToString().CompareTo("#200") == 0)
                    return ("È");
                if (entity.ToString().CompareTo("#201") == 0)
                    return ("É");
                if (entity.ToString().CompareTo("#202") == 0)
                    return ("Ê");
                if (entity.ToString().CompareTo("#203") == 0)
                    return ("Ë");
                if (entity.ToString().CompareTo("#204") == 0)
                    return ("Ì");
                if (entity.ToString().CompareTo("#205") == 0)
                    return ("Í");
                if (entity.ToString().CompareTo("#206") == 0)
                    return ("Î");
                if (entity.ToString().CompareTo("#207") == 0)
                    return ("Ï");
                if (entity.ToString().CompareTo("#208") == 0)
                    return ("Ð");
                if (entity.ToString().CompareTo("#209") == 0)
                    return ("Ñ");
                if (entity.ToString().CompareTo("#210") == 0)
                    return ("Ò");
                if (entity.ToString().CompareTo("#211") == 0)
                    return ("Ó");
                if (entity.ToString().CompareTo("#212") == 0)
                    return ("Ô");
                if (entity.ToString().CompareTo("#213") == 0)
                    return ("Õ");
                if (entity.ToString().CompareTo("#214") == 0)
                    return ("Ö");
                if (entity.ToString().CompareTo("#216") == 0)
                    return ("Ø");
                if (entity.ToString().CompareTo("#217") == 0)
                    return ("Ù");
                if (entity.ToString().CompareTo("#218") == 0)
                    return ("Ú");
                if (entity.ToString().CompareTo("#219") == 0)
                    return ("Û");
                if (entity.ToString().CompareTo("#220") == 0)
                    return ("Ü");
                if (entity.ToString().CompareTo("#221") == 0)
                    return ("Ý");
                if (entity.ToString().CompareTo("#222") == 0)
                    return ("Þ");
                // "#223" gives the sharp s. It has no uppercase partner in this run, and the
                // lowercase letters 224 to 255 follow, skipping 247.
                if (entity.ToString().CompareTo("#223") == 0)
                    return ("ß");
                if (entity.ToString().CompareTo("#224") == 0)
                    return ("à");
                if (entity.ToString().CompareTo("#225") == 0)
                    return ("á");
                if (entity.ToString().CompareTo("#226") == 0)
                    return ("â");
                if (entity.ToString().CompareTo("#227") == 0)
                    return ("ã");
                if (entity.ToString().CompareTo("#228") == 0)
                    return ("ä");
                if (entity.ToString().CompareTo("#229") == 0)
                    return ("å");
                if (entity.ToString().CompareTo("#230") == 0)
                    return ("æ");
                if (entity.ToString().CompareTo("#231") == 0)
                    return ("ç");
                if (entity.ToString().CompareTo("#232") == 0)
                    return ("è");
                if (entity.ToString().CompareTo("#233") == 0)
                    return ("é");
                if (entity.ToString().CompareTo("#234") == 0)
                    return ("ê");
                if (entity.ToString().CompareTo("#235") == 0)
                    return ("ë");
                if (entity.ToString().CompareTo("#236") == 0)
                    return ("ì");
                if (entity.ToString().CompareTo("#237") == 0)
                    return ("í");
                if (entity.ToString().CompareTo("#238") == 0)
                    return ("î");
                if (entity.ToString().CompareTo("#239") == 0)
                    return ("ï");
                if (entity.ToString().CompareTo("#240") == 0)
                    return ("ð");
                if (entity.ToString().CompareTo("#241") == 0)
                    return ("ñ");
                if (entity.ToString().CompareTo("#242") == 0)
                    return ("ò");
                if (entity.ToString().CompareTo("#243") == 0)
                    return ("ó");
                if (entity.ToString().CompareTo("#244") == 0)
                    return ("ô");
                if (entity.ToString().CompareTo("#245") == 0)
                    return ("õ");
                if (entity.ToString().CompareTo("#246") == 0)
                    return ("ö");
                if (entity.ToString().CompareTo("#248") == 0)
                    return ("ø");
                if (entity.ToString().CompareTo("#249") == 0)
                    return ("ù");
                if (entity.ToString().CompareTo("#250") == 0)
                    return ("ú");
                if (entity.ToString().CompareTo("#251") == 0)
                    return ("û");
                if (entity.ToString().CompareTo("#252") == 0)
                    return ("ü");
                if (entity.ToString().CompareTo("#253") == 0)
                    return ("ý");
                if (entity.ToString().CompareTo("#254") == 0)
                    return ("þ");
                if (entity.ToString().CompareTo("#255") == 0)
                    return ("ÿ");
                // Named uppercase accented letters. Case matters: "Agrave" gives "À" and "agrave"
                // gives "à", while "AGRAVE" falls through to "_".
                if (entity.ToString().CompareTo("Agrave") == 0)
                    return ("À");
                if (entity.ToString().CompareTo("Aacute") == 0)
                    return ("Á");
                if (entity.ToString().CompareTo("Acirc") == 0)
                    return ("Â");
                if (entity.ToString().CompareTo("Atilde") == 0)
                    return ("Ã");
                if (entity.ToString().CompareTo("Auml") == 0)
                    return ("Ä");
                if (entity.ToString().CompareTo("Aring") == 0)
                    return ("Å");
                if (entity.ToString().CompareTo("AElig") == 0)
                    return ("Æ");
                if (entity.ToString().CompareTo("Ccedil") == 0)
                    return ("Ç");
                if (entity.ToString().CompareTo("Egrave") == 0)
                    return ("È");
                if (entity.ToString().CompareTo("Eacute") == 0)
                    return ("É");
                if (entity.ToString().CompareTo("Ecirc") == 0)
                    return ("Ê");
                if (entity.ToString().CompareTo("Euml") == 0)
                    return ("Ë");
                if (entity.ToString().CompareTo("Igrave") == 0)
                    return ("Ì");
                if (entity.ToString().CompareTo("Iacute") == 0)
                    return ("Í");
                if (entity.ToString().CompareTo("Icirc") == 0)
                    return ("Î");
                if (entity.ToString().CompareTo("Iuml") == 0)
                    return ("Ï");
                // The uppercase eth uses the all-caps key "ETH". Its lowercase "eth" comes later
                // and gives "ð".
                if (entity.ToString().CompareTo("ETH") == 0)
                    return ("Ð");
                if (entity.ToString().CompareTo("Ntilde") == 0)
                    return ("Ñ");
                if (entity.ToString().CompareTo("Ograve") == 0)
                    return ("Ò");
                if (entity.ToString().CompareTo("Oacute") == 0)
                    return ("Ó");
                if (entity.ToString().CompareTo("Ocirc") == 0)
                    return ("Ô");
                if (entity.ToString().CompareTo("Otilde") == 0)
                    return ("Õ");
                if (entity.ToString().CompareTo("Ouml") == 0)
                    return ("Ö");
                if (entity.ToString().CompareTo("Oslash") == 0)
                    return ("Ø");
                if (entity.ToString().CompareTo("Ugrave") == 0)
                    return ("Ù");
                if (entity.ToString().CompareTo("Uacute") == 0)
                    return ("Ú");
                if (entity.ToString().CompareTo("Ucirc") == 0)
                    return ("Û");
                if (entity.ToString().CompareTo("Uuml") == 0)
                    return ("Ü");
                if (entity.ToString().CompareTo("Yacute") == 0)
                    return ("Ý");
                // The uppercase thorn is "THORN" in capitals. "Thorn" with one capital matches
                // nothing and gives "_".
                if (entity.ToString().CompareTo("THORN") == 0)
                    return ("Þ");
                // "szlig" exists only in lowercase and gives the same char as "#223".
                if (entity.ToString().CompareTo("szlig") == 0)
                    return ("ß");
                // Named lowercase accented letters, in the same order as the uppercase run, ending
                // with "yuml" for "ÿ".
                if (entity.ToString().CompareTo("agrave") == 0)
                    return ("à");
                if (entity.ToString().CompareTo("aacute") == 0)
                    return ("á");
                if (entity.ToString().CompareTo("acirc") == 0)
                    return ("â");
                if (entity.ToString().CompareTo("atilde") == 0)
                    return ("ã");
                if (entity.ToString().CompareTo("auml") == 0)
                    return ("ä");
                if (entity.ToString().CompareTo("aring") == 0)
                    return ("å");
                if (entity.ToString().CompareTo("aelig") == 0)
                    return ("æ");
                if (entity.ToString().CompareTo("ccedil") == 0)
                    return ("ç");
                if (entity.ToString().CompareTo("egrave") == 0)
                    return ("è");
                if (entity.ToString().CompareTo("eacute") == 0)
                    return ("é");
                if (entity.ToString().CompareTo("ecirc") == 0)
                    return ("ê");
                if (entity.ToString().CompareTo("euml") == 0)
                    return ("ë");
                if (entity.ToString().CompareTo("igrave") == 0)
                    return ("ì");
                if (entity.ToString().CompareTo("iacute") == 0)
                    return ("í");
                if (entity.ToString().CompareTo("icirc") == 0)
                    return ("î");
                if (entity.ToString().CompareTo("iuml") == 0)
                    return ("ï");
                if (entity.ToString().CompareTo("eth") == 0)
                    return ("ð");
                if (entity.ToString().CompareTo("ntilde") == 0)
                    return ("ñ");
                if (entity.ToString().CompareTo("ograve") == 0)
                    return ("ò");
                if (entity.ToString().CompareTo("oacute") == 0)
                    return ("ó");
                if (entity.ToString().CompareTo("ocirc") == 0)
                    return ("ô");
                if (entity.ToString().CompareTo("otilde") == 0)
                    return ("õ");
                if (entity.ToString().CompareTo("ouml") == 0)
                    return ("ö");
                if (entity.ToString().CompareTo("oslash") == 0)
                    return ("ø");
                if (entity.ToString().CompareTo("ugrave") == 0)
                    return ("ù");
                if (entity.ToString().CompareTo("uacute") == 0)
                    return ("ú");
                if (entity.ToString().CompareTo("ucirc") == 0)
                    return ("û");
                if (entity.ToString().CompareTo("uuml") == 0)
                    return ("ü");
                if (entity.ToString().CompareTo("yacute") == 0)
                    return ("ý");
                if (entity.ToString().CompareTo("thorn") == 0)
                    return ("þ");
                if (entity.ToString().CompareTo("yuml") == 0)
                    return ("ÿ");
                // Numeric forms of the math operators from 8704 to 8901. Code points between them
                // that are not listed, such as "#8705", fall through to "_".
                if (entity.ToString().CompareTo("#8704") == 0)
                    return ("∀");
                if (entity.ToString().CompareTo("#8706") == 0)
                    return ("∂");
                if (entity.ToString().CompareTo("#8707") == 0)
                    return ("∃");
                if (entity.ToString().CompareTo("#8709") == 0)
                    return ("∅");
                if (entity.ToString().CompareTo("#8711") == 0)
                    return ("∇");
                if (entity.ToString().CompareTo("#8712") == 0)
                    return ("∈");
                if (entity.ToString().CompareTo("#8713") == 0)
                    return ("∉");
                if (entity.ToString().CompareTo("#8715") == 0)
                    return ("∋");
                if (entity.ToString().CompareTo("#8719") == 0)
                    return ("∏");
                if (entity.ToString().CompareTo("#8721") == 0)
                    return ("∑");
                // "#8722" gives the minus sign, U+2212, which is a different char from the ASCII
                // hyphen-minus.
                if (entity.ToString().CompareTo("#8722") == 0)
                    return ("−");
                if (entity.ToString().CompareTo("#8727") == 0)
                    return ("∗");
                if (entity.ToString().CompareTo("#8730") == 0)
                    return ("√");
                if (entity.ToString().CompareTo("#8733") == 0)
                    return ("∝");
                if (entity.ToString().CompareTo("#8734") == 0)
                    return ("∞");
                if (entity.ToString().CompareTo("#8736") == 0)
                    return ("∠");
                if (entity.ToString().CompareTo("#8743") == 0)
                    return ("∧");
                if (entity.ToString().CompareTo("#8744") == 0)
                    return ("∨");
                if (entity.ToString().CompareTo("#8745") == 0)
                    return ("∩");
                if (entity.ToString().CompareTo("#8746") == 0)
                    return ("∪");
                if (entity.ToString().CompareTo("#8747") == 0)
                    return ("∫");
                if (entity.ToString().CompareTo("#8756") == 0)
                    return ("∴");
                if (entity.ToString().CompareTo("#8764") == 0)
                    return ("∼");
                if (entity.ToString().CompareTo("#8773") == 0)
                    return ("≅");
                if (entity.ToString().CompareTo("#8776") == 0)
                    return ("≈");
                if (entity.ToString().CompareTo("#8800") == 0)
                    return ("≠");
                if (entity.ToString().CompareTo("#8801") == 0)
                    return ("≡");
                if (entity.ToString().CompareTo("#8804") == 0)
                    return ("≤");
                if (entity.ToString().CompareTo("#8805") == 0)
                    return ("≥");
                if (entity.ToString().CompareTo("#8834") == 0)
                    return ("⊂");
                if (entity.ToString().CompareTo("#8835") == 0)
                    return ("⊃");
                if (entity.ToString().CompareTo("#8836") == 0)
                    return ("⊄");
                if (entity.ToString().CompareTo("#8838") == 0)
                    return ("⊆");
                if (entity.ToString().CompareTo("#8839") == 0)
                    return ("⊇");
                if (entity.ToString().CompareTo("#8853") == 0)
                    return ("⊕");
                if (entity.ToString().CompareTo("#8855") == 0)
                    return ("⊗");
                if (entity.ToString().CompareTo("#8869") == 0)
                    return ("⊥");
                if (entity.ToString().CompareTo("#8901") == 0)
                    return ("⋅");
                // Named forms of the same math operators, in the same order, e.g. "forall" gives
                // "∀" and "nabla" gives "∇".
                if (entity.ToString().CompareTo("forall") == 0)
                    return ("∀");
                if (entity.ToString().CompareTo("part") == 0)
                    return ("∂");
                if (entity.ToString().CompareTo("exists") == 0)
                    return ("∃");
                if (entity.ToString().CompareTo("empty") == 0)
                    return ("∅");
                if (entity.ToString().CompareTo("nabla") == 0)
                    return ("∇");
                if (entity.ToString().CompareTo("isin") == 0)
                    return ("∈");
                if (entity.ToString().CompareTo("notin") == 0)
                    return ("∉");
                // "ni" is a full two-letter key and matches only "&ni;". Longer names that begin
                // with those letters, such as "nichts", do not match.
                if (entity.ToString().CompareTo("ni") == 0)
                    return ("∋");
                if (entity.ToString().CompareTo("prod") == 0)
                    return ("∏");
                if (entity.ToString().CompareTo("sum") == 0)
                    return ("∑");
                if (entity.ToString().CompareTo("minus") == 0)
                    return ("−");
                if (entity.ToString().CompareTo("lowast") == 0)
                    return ("∗");
                if (entity.ToString().CompareTo("radic") == 0)
                    return ("√");
                if (entity.ToString().CompareTo("prop") == 0)
                    return ("∝");
                if (entity.ToString().CompareTo("infin") == 0)
                    return ("∞");
                if (entity.ToString().CompareTo("ang") == 0)
                    return ("∠");
                // Short names such as "and", "or" and "int" match only as whole names between '&'
                // and ';'. Plain words in the text are never looked up.
                if (entity.ToString().CompareTo("and") == 0)
                    return ("∧");
                if (entity.ToString().CompareTo("or") == 0)
                    return ("∨");
                if (entity.ToString().CompareTo("cap") == 0)
                    return ("∩");
                if (entity.ToString().CompareTo("cup") == 0)
                    return ("∪");
                if (entity.ToString().CompareTo("int") == 0)
                    return ("∫");
                if (entity.ToString().CompareTo("there4") == 0)
                    return ("∴");
                if (entity.ToString().CompareTo("sim") == 0)
                    return ("∼");
                if (entity.ToString().CompareTo("cong") == 0)
                    return ("≅");
                if (entity.ToString().CompareTo("asymp") == 0)
                    return ("≈");
                // The two-letter keys "ne", "le" and "ge" give "≠", "≤" and "≥".
                if (entity.ToString().CompareTo("ne") == 0)
                    return ("≠");
                if (entity.ToString().CompareTo("equiv") == 0)
                    return ("≡");
                if (entity.ToString().CompareTo("le") == 0)
                    return ("≤");
                if (entity.ToString().CompareTo("ge") == 0)
                    return ("≥");
                if (entity.ToString().CompareTo("sub") == 0)
                    return ("⊂");
                // "sup" is matched as a whole name, so it never takes in "sup1", "sup2", "sup3" or
                // "supe". Each of those has its own check.
                if (entity.ToString().CompareTo("sup") == 0)
                    return ("⊃");
                if (entity.ToString().CompareTo("nsub") == 0)
                    return ("⊄");
                if (entity.ToString().CompareTo("sube") == 0)
                    return ("⊆");
                if (entity.ToString().CompareTo("supe") == 0)
                    return ("⊇");
                if (entity.ToString().CompareTo("oplus") == 0)
                    return ("⊕");
                if (entity.ToString().CompareTo("otimes") == 0)
                    return ("⊗");
                if (entity.ToString().CompareTo("perp") == 0)
                    return ("⊥");
                if (entity.ToString().CompareTo("sdot") == 0)
                    return ("⋅");
                // Numeric forms of the Greek capitals from 913 to 937. "#930" is not listed, so
                // "&#930;" becomes "_".
                if (entity.ToString().CompareTo("#913") == 0)
                    return ("Α");
                if (entity.ToString().CompareTo("#914") == 0)
                    return ("Β");
                if (entity.ToString().CompareTo("#915") == 0)
                    return ("Γ");
                if (entity.ToString().CompareTo("#916") == 0)
                    return ("Δ");
                if (entity.ToString().CompareTo("#917") == 0)
                    return ("Ε");
                if (entity.ToString().CompareTo("#918") == 0)
                    return ("Ζ");
                if (entity.ToString().CompareTo("#919") == 0)
                    return ("Η");
                if (entity.ToString().CompareTo("#920") == 0)
                    return ("Θ");
                if (entity.ToString().CompareTo("#921") == 0)
                    return ("Ι");
                if (entity.ToString().CompareTo("#922") == 0)
                    return ("Κ");
                if (entity.ToString().CompareTo("#923") == 0)
                    return ("Λ");
                if (entity.ToString().CompareTo("#924") == 0)
                    return ("Μ");
                if (entity.ToString().CompareTo("#925") == 0)
                    return ("Ν");
                if (entity.ToString().CompareTo("#926") == 0)
                    return ("Ξ");
                if (entity.ToString().CompareTo("#927") == 0)
                    return ("Ο");
                if (entity.ToString().CompareTo("#928") == 0)
                    return ("Π");
                if (entity.ToString().CompareTo("#929") == 0)
                    return ("Ρ");
                if (entity.ToString().CompareTo("#931") == 0)
                    return ("Σ");
                if (entity.ToString().CompareTo("#932") == 0)
                    return ("Τ");
                if (entity.ToString().CompareTo("#933") == 0)
                    return ("Υ");
                if (entity.ToString().CompareTo("#934") == 0)
                    return ("Φ");
                if (entity.ToString().CompareTo("#935") == 0)
                    return ("Χ");
                if (entity.ToString().CompareTo("#936") == 0)
                    return ("Ψ");
                if (entity.ToString().CompareTo("#937") == 0)
                    return ("Ω");
                // Numeric forms of the Greek lowercase letters from 945 to 969, including "#962"
                // for the final sigma "ς".
                if (entity.ToString().CompareTo("#945") == 0)
                    return ("α");
                if (entity.ToString().CompareTo("#946") == 0)
                    return ("β");
                if (entity.ToString().CompareTo("#947") == 0)
                    return ("γ");
                if (entity.ToString().CompareTo("#948") == 0)
                    return ("δ");
                if (entity.ToString().CompareTo("#949") == 0)
                    return ("ε");
                if (entity.ToString().CompareTo("#950") == 0)
                    return ("ζ");
                if (entity.ToString().CompareTo("#951") == 0)
                    return ("η");
                if (entity.ToString().CompareTo("#952") == 0)
                    return ("θ");
                if (entity.ToString().CompareTo("#953") == 0)
                    return ("ι");
                if (entity.ToString().CompareTo("#954") == 0)
                    return ("κ");
                if (entity.ToString().CompareTo("#955") == 0)
                    return ("λ");
                if (entity.ToString().CompareTo("#956") == 0)
                    return ("μ");
                if (entity.ToString().CompareTo("#957") == 0)
                    return ("ν");
                if (entity.ToString().CompareTo("#958") == 0)
                    return ("ξ");
                if (entity.ToString().CompareTo("#959") == 0)
                    return ("ο");
                if (entity.ToString().CompareTo("#960") == 0)
                    return ("π");
                if (entity.ToString().CompareTo("#961") == 0)
                    return ("ρ");
                if (entity.ToString().CompareTo("#962") == 0)
                    return ("ς");
                if (entity.ToString().CompareTo("#963") == 0)
                    return ("σ");
                if (entity.ToString().CompareTo("#964") == 0)
                    return ("τ");
                if (entity.ToString().CompareTo("#965") == 0)
                    return ("υ");
                if (entity.ToString().CompareTo("#966") == 0)
                    return ("φ");
                if (entity.ToString().CompareTo("#967") == 0)
                    return ("χ");
                if (entity.ToString().CompareTo("#968") == 0)
                    return ("ψ");
                if (entity.ToString().CompareTo("#969") == 0)
                    return ("ω");
                // The symbol variants of theta, upsilon and pi. These are different chars from the
                // plain Greek letters above.
                if (entity.ToString().CompareTo("#977") == 0)
                    return ("ϑ");
                if (entity.ToString().CompareTo("#978") == 0)
                    return ("ϒ");
                if (entity.ToString().CompareTo("#982") == 0)
                    return ("ϖ");
                // Named Greek capitals. They return Greek letters that can look like Latin ones,
                // so "Alpha" gives U+0391 and not the Latin "A".
                if (entity.ToString().CompareTo("Alpha") == 0)
                    return ("Α");
                if (entity.ToString().CompareTo("Beta") == 0)
                    return ("Β");
                if (entity.ToString().CompareTo("Gamma") == 0)
                    return ("Γ");
                if (entity.ToString().CompareTo("Delta") == 0)
                    return ("Δ");
                if (entity.ToString().CompareTo("Epsilon") == 0)
                    return ("Ε");
                if (entity.ToString().CompareTo("Zeta") == 0)
                    return ("Ζ");
                if (entity.ToString().CompareTo("Eta") == 0)
                    return ("Η");
                if (entity.ToString().CompareTo("Theta") == 0)
                    return ("Θ");
                if (entity.ToString().CompareTo("Iota") == 0)
                    return ("Ι");
                if (entity.ToString().CompareTo("Kappa") == 0)
                    return ("Κ");
                if (entity.ToString().CompareTo("Lambda") == 0)
                    return ("Λ");
                if (entity.ToString().CompareTo("Mu") == 0)
                    return ("Μ");
                if (entity.ToString().CompareTo("Nu") == 0)
                    return ("Ν");
                if (entity.ToString().CompareTo("Xi") == 0)
                    return ("Ξ");
                if (entity.ToString().CompareTo("Omicron") == 0)
                    return ("Ο");
                if (entity.ToString().CompareTo("Pi") == 0)
                    return ("Π");
                if (entity.ToString().CompareTo("Rho") == 0)
                    return ("Ρ");
                if (entity.ToString().CompareTo("Sigma") == 0)
                    return ("Σ");
                if (entity.ToString().CompareTo("Tau") == 0)
                    return ("Τ");
                if (entity.ToString().CompareTo("Upsilon") == 0)
                    return ("Υ");
                if (entity.ToString().CompareTo("Phi") == 0)
                    return ("Φ");
                if (entity.ToString().CompareTo("Chi") == 0)
                    return ("Χ");
                if (entity.ToString().CompareTo("Psi") == 0)
                    return ("Ψ");
                if (entity.ToString().CompareTo("Omega") == 0)
                    return ("Ω");
                // Named Greek lowercase letters, told apart from the capitals only by the case of
                // the first letter, e.g. "pi" gives "π" and "Pi" gives "Π".
                if (entity.ToString().CompareTo("alpha") == 0)
                    return ("α");
                if (entity.ToString().CompareTo("beta") == 0)
                    return ("β");
                if (entity.ToString().CompareTo("gamma") == 0)
                    return ("γ");
                if (entity.ToString().CompareTo("delta") == 0)
                    return ("δ");
                if (entity.ToString().CompareTo("epsilon") == 0)
                    return ("ε");
                if (entity.ToString().CompareTo("zeta") == 0)
                    return ("ζ");
                if (entity.ToString().CompareTo("eta") == 0)
                    return ("η");
                if (entity.ToString().CompareTo("theta") == 0)
                    return ("θ");
                if (entity.ToString().CompareTo("iota") == 0)
                    return ("ι");
                if (entity.ToString().CompareTo("kappa") == 0)
                    return ("κ");
                if (entity.ToString().CompareTo("lambda") == 0)
                    return ("λ");
                if (entity.ToString().CompareTo("mu") == 0)
                    return ("μ");
                if (entity.ToString().CompareTo("nu") == 0)
                    return ("ν");
                if (entity.ToString().CompareTo("xi") == 0)
                    return ("ξ");
                if (entity.ToString().CompareTo("omicron") == 0)
                    return ("ο");
                if (entity.ToString().CompareTo("pi") == 0)
                    return ("π");
                if (entity.ToString().CompareTo("rho") == 0)
                    return ("ρ");
                // "sigmaf" gives the final sigma and "sigma" the ordinary one. Both are whole-name
                // checks, so the order of these two lines does not matter.
                if (entity.ToString().CompareTo("sigmaf") == 0)
                    return ("ς");
                if (entity.ToString().CompareTo("sigma") == 0)
                    return ("σ");
                if (entity.ToString().CompareTo("tau") == 0)
                    return ("τ");
                if (entity.ToString().CompareTo("upsilon") == 0)
                    return ("υ");
                if (entity.ToString().CompareTo("phi") == 0)
                    return ("φ");
                if (entity.ToString().CompareTo("chi") == 0)
                    return ("χ");
                if (entity.ToString().CompareTo("psi") == 0)
                    return ("ψ");
                if (entity.ToString().CompareTo("omega") == 0)
                    return ("ω");
                // Named forms of the three Greek symbol variants, matching "#977", "#978" and
                // "#982" above.
                if (entity.ToString().CompareTo("thetasym") == 0)
                    return ("ϑ");
                if (entity.ToString().CompareTo("upsih") == 0)
                    return ("ϒ");
                if (entity.ToString().CompareTo("piv") == 0)
                    return ("ϖ");
                // Numeric forms of the ligatures, S and Y letters with marks, and the florin sign
                // from the Latin Extended ranges.
                if (entity.ToString().CompareTo("#338") == 0)
                    return ("Œ");
                if (entity.ToString().CompareTo("#339") == 0)
                    return ("œ");
                if (entity.ToString().CompareTo("#352") == 0)
                    return ("Š");
                if (entity.ToString().CompareTo("#353") == 0)
                    return ("š");
                if (entity.ToString().CompareTo("#376") == 0)
                    return ("Ÿ");
                if (entity.ToString().CompareTo("#402") == 0)
                    return ("ƒ");
                // "#710" and "#732" give the spacing circumflex and tilde, which stand alone. They
                // are not combining marks on the char before them.
                if (entity.ToString().CompareTo("#710") == 0)
                    return ("ˆ");
                if (entity.ToString().CompareTo("#732") == 0)
                    return ("˜");
                // Spaces of fixed width and invisible format chars are returned as escapes: en
                // space, em space, thin space, zero-width non-joiner and joiner, and the
                // left-to-right and right-to-left marks. They decode to chars that show no visible
                // glyph.
                if (entity.ToString().CompareTo("#8194") == 0)
                    return ("\u2002");
                if (entity.ToString().CompareTo("#8195") == 0)
                    return ("\u2003");
                if (entity.ToString().CompareTo("#8201") == 0)
                    return ("\u2009");
                if (entity.ToString().CompareTo("#8204") == 0)
                    return ("\u200C");
                if (entity.ToString().CompareTo("#8205") == 0)
                    return ("\u200D");
                if (entity.ToString().CompareTo("#8206") == 0)
                    return ("\u200E");
                if (entity.ToString().CompareTo("#8207") == 0)
                    return ("\u200F");
                // The single angle quotes and the overline, whose named forms are "lsaquo",
                // "rsaquo" and "oline".
                if (entity.ToString().CompareTo("#8249") == 0)
                    return ("‹");
                if (entity.ToString().CompareTo("#8250") == 0)
                    return ("›");
                if (entity.ToString().CompareTo("#8254") == 0)
                    return ("‾");
                // Numeric euro sign. It gives the same result as the "euro" key near the top.
                if (entity.ToString().CompareTo("#8364") == 0)
                    return ("€");
                if (entity.ToString().CompareTo("#8482") == 0)
                    return ("™");
                // Numeric forms of the four arrows, the left-right arrow and the carriage-return
                // arrow.
                if (entity.ToString().CompareTo("#8592") == 0)
                    return ("←");
                if (entity.ToString().CompareTo("#8593") == 0)
                    return ("↑");
                if (entity.ToString().CompareTo("#8594") == 0)
                    return ("→");
                if (entity.ToString().CompareTo("#8595") == 0)
                    return ("↓");
                if (entity.ToString().CompareTo("#8596") == 0)
                    return ("↔");
                if (entity.ToString().CompareTo("#8629") == 0)
                    return ("↵");
                // Ceiling and floor brackets, matched by "lceil", "rceil", "lfloor" and "rfloor"
                // further down.
                if (entity.ToString().CompareTo("#8968") == 0)
                    return ("⌈");
                if (entity.ToString().CompareTo("#8969") == 0)
                    return ("⌉");
                if (entity.ToString().CompareTo("#8970") == 0)
                    return ("⌊");
                if (entity.ToString().CompareTo("#8971") == 0)
                    return ("⌋");
                // The lozenge and the four card suits, whose named forms come at the very end of
                // the table.
                if (entity.ToString().CompareTo("#9674") == 0)
                    return ("◊");
                if (entity.ToString().CompareTo("#9824") == 0)
                    return ("♠");
                if (entity.ToString().CompareTo("#9827") == 0)
                    return ("♣");
                if (entity.ToString().CompareTo("#9829") == 0)
                    return ("♥");
                if (entity.ToString().CompareTo("#9830") == 0)
                    return ("♦");
                // Named forms of the ligatures, marked letters, florin and spacing accents from
                // the "#338" to "#732" run.
                if (entity.ToString().CompareTo("OElig") == 0)
                    return ("Œ");
                if (entity.ToString().CompareTo("oelig") == 0)
                    return ("œ");
                if (entity.ToString().CompareTo("Scaron") == 0)
                    return ("Š");
                if (entity.ToString().CompareTo("scaron") == 0)
                    return ("š");
                if (entity.ToString().CompareTo("Yuml") == 0)
                    return ("Ÿ");
                if (entity.ToString().CompareTo("fnof") == 0)
                    return ("ƒ");
                if (entity.ToString().CompareTo("circ") == 0)
                    return ("ˆ");
                if (entity.ToString().CompareTo("tilde") == 0)
                    return ("˜");
                // Named forms of the fixed-width spaces and invisible format chars. They return
                // the same escapes as their numeric forms.
                if (entity.ToString().CompareTo("ensp") == 0)
                    return ("\u2002");
                if (entity.ToString().CompareTo("emsp") == 0)
                    return ("\u2003");
                if (entity.ToString().CompareTo("thinsp") == 0)
                    return ("\u2009");
                if (entity.ToString().CompareTo("zwnj") == 0)
                    return ("\u200C");
                if (entity.ToString().CompareTo("zwj") == 0)
                    return ("\u200D");
                if (entity.ToString().CompareTo("lrm") == 0)
                    return ("\u200E");
                if (entity.ToString().CompareTo("rlm") == 0)
                    return ("\u200F");
                // Named dashes and curly quotes, matching the numeric forms near the top, e.g.
                // "mdash" and "#8212" both give "—".
                if (entity.ToString().CompareTo("ndash") == 0)
                    return ("–");
                if (entity.ToString().CompareTo("mdash") == 0)
                    return ("—");
                if (entity.ToString().CompareTo("lsquo") == 0)
                    return ("‘");
                if (entity.ToString().CompareTo("rsquo") == 0)
                    return ("’");
                if (entity.ToString().CompareTo("sbquo") == 0)
                    return ("‚");
                if (entity.ToString().CompareTo("ldquo") == 0)
                    return ("“");
                if (entity.ToString().CompareTo("rdquo") == 0)
                    return ("”");
                if (entity.ToString().CompareTo("bdquo") == 0)
                    return ("„");
                // "dagger" and "Dagger" differ only in case and give the single and the double
                // dagger.
                if (entity.ToString().CompareTo("dagger") == 0)
                    return ("†");
                if (entity.ToString().CompareTo("Dagger") == 0)
                    return ("‡");
                if (entity.ToString().CompareTo("bull") == 0)
                    return ("•");
                if (entity.ToString().CompareTo("hellip") == 0)
                    return ("…");
                if (entity.ToString().CompareTo("permil") == 0)
                    return ("‰");
                // "prime" gives the single prime and "Prime" the double prime, matching "#8242"
                // and "#8243".
                if (entity.ToString().CompareTo("prime") == 0)
                    return ("′");
                if (entity.ToString().CompareTo("Prime") == 0)
                    return ("″");
                if (entity.ToString().CompareTo("lsaquo") == 0)
                    return ("‹");
                if (entity.ToString().CompareTo("rsaquo") == 0)
                    return ("›");
                if (entity.ToString().CompareTo("oline") == 0)
                    return ("‾");
                if (entity.ToString().CompareTo("trade") == 0)
                    return ("™");
                // Named arrows, in the same order as their numeric forms "#8592" to "#8629".
                if (entity.ToString().CompareTo("larr") == 0)
                    return ("←");
                if (entity.ToString().CompareTo("uarr") == 0)
                    return ("↑");
                if (entity.ToString().CompareTo("rarr") == 0)
                    return ("→");
                if (entity.ToString().CompareTo("darr") == 0)
                    return ("↓");
                if (entity.ToString().CompareTo("harr") == 0)
                    return ("↔");
                if (entity.ToString().CompareTo("crarr") == 0)
                    return ("↵");
                if (entity.ToString().CompareTo("lceil") == 0)
                    return ("⌈");
                if (entity.ToString().CompareTo("rceil") == 0)
                    return ("⌉");
                if (entity.ToString().CompareTo("lfloor") == 0)
                    return ("⌊");
                if (entity.ToString().CompareTo("rfloor") == 0)
                    return ("⌋");
                // Named lozenge and card suits, matching "#9674" and "#9824" to "#9830".
                if (entity.ToString().CompareTo("loz") == 0)
                    return ("◊");
                if (entity.ToString().CompareTo("spades") == 0)
                    return ("♠");
                if (entity.ToString().CompareTo("clubs") == 0)
                    return ("♣");
                if (entity.ToString().CompareTo("hearts") == 0)
                    return ("♥");
                if (entity.ToString().CompareTo("diams") == 0)
                    return ("♦");
                // Reached by every name not listed above: unknown names, hexadecimal or
                // zero-padded numbers, names in the wrong case, and the empty name from "&;". Each
                // of them becomes a single "_".
                return ("_");
            }

        }

    }
}
