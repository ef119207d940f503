// A plain stand-in for Microsoft Word's automation object "Word.Application", which cannot run
// off Windows. It is compiled into the program only when not building on Windows (see
// src/TextReducers.csproj) and holds only the members Form1 calls. A document is the plain text
// of an RTF file: Open reads it through RichTextBox and Save writes the text back as plain RTF,
// so character formatting is not carried over. Files that are not RTF are refused.
namespace Word
{
    using System;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    public class Application
    {
        // The stand-in's own clipboard, shared by the documents this application opens.
        internal string Clipboard = string.Empty;

        public Documents Documents
        {
            get { return new Documents(this); }
        }

        public void Quit(object saveChanges = null, object originalFormat = null, object routeDocument = null)
        {
        }
    }

    public class Documents
    {
        private readonly Application application;

        internal Documents(Application application)
        {
            this.application = application;
        }

        public Document Open(object fileName, params object[] options)
        {
            string path = fileName.ToString();
            byte[] data = File.ReadAllBytes(path);
            if (data.Length < 5 || Encoding.ASCII.GetString(data, 0, 5) != "{\\rtf")
            {
                throw new IOException("Not an RTF document: " + path);
            }
            using (RichTextBox box = new RichTextBox())
            {
                box.LoadFile(new MemoryStream(data), RichTextBoxStreamType.RichText);
                return new Document(this.application, path, box.Text);
            }
        }
    }

    public class Document
    {
        private readonly string path;

        internal readonly Application Application;

        internal string Text;

        internal Document(Application application, string path, string text)
        {
            this.Application = application;
            this.path = path;
            this.Text = text;
            this.ActiveWindow = new Window(new Selection(this));
        }

        public Characters Characters
        {
            get { return new Characters(this.Text.Length); }
        }

        public Window ActiveWindow { get; private set; }

        public void Save()
        {
            StringBuilder rtf = new StringBuilder("{\\rtf1\\ansi\\deff0\\uc1{\\fonttbl{\\f0 Times New Roman;}}\\f0 ");
            foreach (char c in this.Text)
            {
                if (c == '\\' || c == '{' || c == '}')
                {
                    rtf.Append('\\').Append(c);
                }
                else if (c == '\n')
                {
                    rtf.Append("\\par ");
                }
                else if (c > 127)
                {
                    rtf.Append("\\u").Append((short)c).Append('?');
                }
                else
                {
                    rtf.Append(c);
                }
            }
            File.WriteAllText(this.path, rtf.Append('}').ToString(), Encoding.ASCII);
        }

        public void Close(object saveChanges = null, object originalFormat = null, object routeDocument = null)
        {
        }
    }

    public class Characters
    {
        internal Characters(int count)
        {
            this.Count = count;
        }

        public int Count { get; private set; }
    }

    public class Window
    {
        internal Window(Selection selection)
        {
            this.Selection = selection;
        }

        public Selection Selection { get; private set; }
    }

    public class Selection
    {
        private readonly Document document;

        private int start;

        private int end;

        internal Selection(Document document)
        {
            this.document = document;
        }

        // Units are always characters here.
        public void MoveRight(int unit, int count, int extend)
        {
            this.end = Math.Min(this.end + count, this.document.Text.Length);
            if (extend == 0)
            {
                this.start = this.end;
            }
        }

        public void Copy()
        {
            this.document.Application.Clipboard = this.document.Text.Substring(this.start, this.end - this.start);
        }

        public void WholeStory()
        {
            this.start = 0;
            this.end = this.document.Text.Length;
        }

        public void Delete(int unit, int count)
        {
            this.Replace(string.Empty);
        }

        public void PasteAndFormat(int type)
        {
            this.Replace(this.document.Application.Clipboard);
        }

        private void Replace(string text)
        {
            this.document.Text = this.document.Text.Remove(this.start, this.end - this.start).Insert(this.start, text);
            this.start = this.end = this.start + text.Length;
        }
    }
}
