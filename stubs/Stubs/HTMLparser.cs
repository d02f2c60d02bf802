// Stand-in for the Majestic12 HTML parser: HtmlAgilityPack parses the page and the chunks
// (open tag, text, close tag) are handed out in document order, the text left encoded.
using System.Collections.Generic;
using HtmlAgilityPack;

namespace Majestic12
{
    public enum HTMLchunkType
    {
        Text,
        OpenTag,
        CloseTag
    }

    public class HTMLchunk
    {
        public HTMLchunkType oType;
        public string sTag;
        public string oHTML;
    }

    public class HTMLparser
    {
        public bool bDecodeEntities = true;
        public bool bDecodeMiniEntities = true;
        private readonly List<HTMLchunk> chunks = new List<HTMLchunk>();
        private int next;

        public HTMLparser(string html)
        {
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html ?? "");
            Walk(doc.DocumentNode);
        }

        private void Walk(HtmlNode parent)
        {
            foreach (HtmlNode node in parent.ChildNodes)
            {
                if (node.NodeType == HtmlNodeType.Text)
                {
                    chunks.Add(new HTMLchunk { oType = HTMLchunkType.Text, oHTML = ((HtmlTextNode)node).Text });
                }
                else if (node.NodeType == HtmlNodeType.Element)
                {
                    chunks.Add(new HTMLchunk { oType = HTMLchunkType.OpenTag, sTag = node.Name, oHTML = node.Name });
                    Walk(node);
                    if (!HtmlNode.IsEmptyElement(node.Name))
                        chunks.Add(new HTMLchunk { oType = HTMLchunkType.CloseTag, sTag = node.Name, oHTML = node.Name });
                }
            }
        }

        /// <summary>Returns the next chunk, or null at the end of the document.</summary>
        public HTMLchunk ParseNext()
        {
            if (next >= chunks.Count)
                return null;
            HTMLchunk chunk = chunks[next++];
            if (bDecodeEntities && chunk.oType == HTMLchunkType.Text)
                chunk.oHTML = HtmlEntity.DeEntitize(chunk.oHTML);
            return chunk;
        }
    }
}
