namespace TextReducers.Tests
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using Xunit;

    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// The visible text is "Hello bold world", a newline, then "Second line": 16 + 1 + 11 = 28
        /// characters.
        /// </summary>
        private const string Latin = "{\\rtf1\\ansi{\\fonttbl{\\f0 Arial;}}\\f0 Hello {\\b bold} world\\par Second line}";

        /// <summary>
        /// Six escaped letters, a comma, a space and three escaped letters make 11 characters.
        /// </summary>
        private const string Cyrillic = "{\\rtf1\\ansi\\uc1 \\u1055?\\u1088?\\u1080?\\u1074?\\u1077?\\u1090?, \\u1084?\\u1080?\\u1088?}";

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder, which
        /// Dispose removes.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        private readonly Form1 form = new Form1();

        public Form1Tests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            this.form.Dispose();
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void AddFileInListAddsEachRtfFileOnceWithItsCount()
        {
            string latin = this.Write("a.rtf", Latin);
            string cyrillic = this.Write("b.rtf", Cyrillic);
            string binary = this.Write("c.doc", "PK\u0003\u0004 not rtf");
            // The repeated path must not add a second row, and the .doc file must be skipped
            // without being rewritten.
            this.AddFiles(latin, cyrillic, latin, binary);

            Assert.Equal(new[] { latin, cyrillic }, this.Column(1));
            Assert.Equal(new object[] { true, true }, this.Column(0));
            // These are the counts worked out beside the Latin and Cyrillic constants.
            Assert.Equal(new object[] { 28, 11 }, this.Column(2));
            Assert.Equal("PK\u0003\u0004 not rtf", File.ReadAllText(binary));
        }

        [Fact]
        public void ReductionKeepsThePercentOfEachCheckedFile()
        {
            string latin = this.Write("a.rtf", Latin);
            string cyrillic = this.Write("b.rtf", Cyrillic);
            string untouched = this.Write("c.rtf", Latin);
            string removed = this.Write("d.rtf", Latin);
            this.AddFiles(latin, cyrillic, untouched, removed);
            // Row 2 is unchecked and row 3's file is deleted after listing, so neither may be
            // reduced.
            this.Grid.Rows[2].Cells[0].Value = false;
            File.Delete(removed);
            this.Field<NumericUpDown>("numericUpDown1").Value = 30;

            Answer(DialogResult.OK, () => this.Call("backgroundWorker1_DoWork", null, new DoWorkEventArgs(null)));

            // 30% of 28 is 8.4 and 30% of 11 is 3.3, so 8 and 3 characters are kept.
            Assert.Equal("Hello bo", ReadText(latin));
            Assert.Equal("При", ReadText(cyrillic));
            Assert.Equal(Latin, File.ReadAllText(untouched));
            // Rows that were skipped or whose file is gone get no result count.
            Assert.Equal(new object[] { 8, 3, null, null }, this.Column(3));
        }

        [Fact]
        public void CancelStopsTheRunBeforeTheNextFile()
        {
            string latin = this.Write("a.rtf", Latin);
            this.AddFiles(latin);
            this.Field<NumericUpDown>("numericUpDown1").Value = 30;
            Button button = this.Field<Button>("button3");
            // Clicking while the button shows this caption requests a cancel, so the run must stop
            // before the only file.
            button.Text = "Прервать";
            this.Call("button3_Click", button, EventArgs.Empty);

            Answer(DialogResult.OK, () => this.Call("backgroundWorker1_DoWork", null, new DoWorkEventArgs(null)));

            Assert.Equal(Latin, File.ReadAllText(latin));
            Assert.Equal("Обработать", button.Text);
        }

        /// <summary>
        /// A percent of 0 or 100, or an unchecked row, leaves nothing to do, so the worker must not
        /// start.
        /// </summary>
        [Theory]
        [InlineData(0, true)]
        [InlineData(30, false)]
        [InlineData(100, true)]
        public void ProcessButtonTouchesNoFileWithNothingToDo(int percent, bool isChecked)
        {
            string latin = this.Write("a.rtf", Latin);
            this.AddFiles(latin);
            this.Grid.Rows[0].Cells[0].Value = isChecked;
            this.Field<NumericUpDown>("numericUpDown1").Value = percent;

            Answer(DialogResult.OK, () => this.Call("button3_Click", null, EventArgs.Empty));

            Assert.False(this.Field<BackgroundWorker>("backgroundWorker1").IsBusy);
            Assert.Equal(Latin, File.ReadAllText(latin));
        }

        [Fact]
        public void ClearEmptiesTheListOnYesAndResetsTheHeader()
        {
            this.AddFiles(this.Write("a.rtf", Latin));
            this.ClickHeader();

            // No keeps the row and Yes clears it. The header was toggled first, so the reset to
            // "■" is actually tested.
            Answer(DialogResult.No, () => this.Call("button4_Click", null, EventArgs.Empty));
            Assert.Equal(1, this.Grid.Rows.Count);

            Answer(DialogResult.Yes, () => this.Call("button4_Click", null, EventArgs.Empty));
            Assert.Equal(0, this.Grid.Rows.Count);
            Assert.Equal("■", this.Grid.Columns[0].HeaderText);
        }

        [Fact]
        public void HeaderClickUnchecksThenChecksEveryRow()
        {
            this.AddFiles(this.Write("a.rtf", Latin), this.Write("b.rtf", Cyrillic));

            this.ClickHeader();
            Assert.Equal(new object[] { false, false }, this.Column(0));
            Assert.Equal("□", this.Grid.Columns[0].HeaderText);

            this.ClickHeader();
            Assert.Equal(new object[] { true, true }, this.Column(0));
            Assert.Equal("■", this.Grid.Columns[0].HeaderText);
        }

        private DataGridView Grid
        {
            get { return this.Field<DataGridView>("dataGridView1"); }
        }

        private object[] Column(int index)
        {
            return this.Grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[index].Value).ToArray();
        }

        private static string ReadText(string path)
        {
            using (RichTextBox box = new RichTextBox())
            {
                box.LoadFile(path, RichTextBoxStreamType.RichText);
                return box.Text;
            }
        }

        // Closes the newest open form, such as a message box, from inside its modal loop.
        private static void Answer(DialogResult answer, Action action)
        {
            // A Windows Forms timer ticks through the UI thread's message loop, so it can still
            // fire while a modal box runs its own loop. If no modal box opens, the ticks do
            // nothing.
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (sender, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().LastOrDefault();
                    // The check for Modal leaves the test's own unshown Form1 alone.
                    if (box != null && box.Modal)
                    {
                        box.DialogResult = answer;
                    }
                };
                timer.Start();
                action();
            }
        }

        private string Write(string name, string content)
        {
            string path = Path.Combine(this.folder, name);
            File.WriteAllText(path, content);
            return path;
        }

        private void AddFiles(params string[] paths)
        {
            object word = Activator.CreateInstance(typeof(Form1).Assembly.GetType("Word.Application"));
            foreach (string path in paths)
            {
                this.Call("AddFileInList", word, path);
            }
        }

        private void ClickHeader()
        {
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
            // A row index of -1 marks a header click on column 0, the check column.
            this.Call("dataGridView1_ColumnHeaderMouseClick", this.Grid, new DataGridViewCellMouseEventArgs(0, -1, 5, 5, click));
        }

        private T Field<T>(string name)
        {
            // Members are reached by name through reflection, so renaming them in Form1 makes this
            // return null or throw.
            return (T)typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this.form);
        }

        private void Call(string name, params object[] args)
        {
            typeof(Form1).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this.form, args);
        }
    }
}
