// Stand-in for Microsoft Word's automation types (Microsoft.Office.Interop.Word): Word, a host
// program reached by COM, cannot run here. Only the members the form calls are present.
// A .docx is read with DocumentFormat.OpenXml. Any other file, such as a .doc, is read as plain
// text, one paragraph a line: decoding a binary Word 97 .doc is Word's own work.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;

namespace Microsoft.Office.Interop.Word
{
    public interface _Application
    {
        Documents Documents { get; }

        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public class Application : _Application
    {
        private readonly Documents documents = new Documents();

        public Documents Documents
        {
            get { return documents; }
        }

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
        }
    }

    public class Documents
    {
        public _Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly,
            ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate,
            ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate,
            ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair,
            ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            string path = (string)FileName;
            List<string> texts = new List<string>();

            // The caller may hold the file open, so it is opened for reading with sharing.
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                if (path.EndsWith(".docx", System.StringComparison.OrdinalIgnoreCase))
                {
                    using (WordprocessingDocument doc = WordprocessingDocument.Open(stream, false))
                    {
                        texts.AddRange(doc.MainDocumentPart.Document.Body
                            .Descendants<DocumentFormat.OpenXml.Wordprocessing.Paragraph>()
                            .Select(p => p.InnerText));
                    }
                }
                else
                {
                    StreamReader reader = new StreamReader(stream);
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        texts.Add(line);
                    }
                }
            }

            return new _Document(texts);
        }
    }

    public class _Document
    {
        internal _Document(List<string> texts)
        {
            Paragraphs = new Paragraphs(texts);
        }

        public Paragraphs Paragraphs { get; private set; }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
        }
    }

    public class Paragraphs
    {
        private readonly List<string> texts;

        internal Paragraphs(List<string> texts)
        {
            this.texts = texts;
        }

        public int Count
        {
            get { return texts.Count; }
        }

        /// <summary>
        /// Counted from 1, as in Word. Word ends each paragraph's text with the paragraph mark.
        /// </summary>
        public Paragraph this[int index]
        {
            get { return new Paragraph { Range = new Range { Text = texts[index - 1] + "\r" } }; }
        }
    }

    public class Paragraph
    {
        public Range Range { get; internal set; }
    }

    public class Range
    {
        public string Text { get; internal set; }
    }
}
