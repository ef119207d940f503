/*
 * Lets the user gather documents into a grid and then shorten each checked one in place to a
 * chosen percentage of its character count. Adding files, from a folder or a multi-select dialog,
 * starts one Word automation instance through late-bound reflection calls. It opens each file to
 * read its character count into the grid, then quits Word. Processing runs on a BackgroundWorker
 * that starts its own Word instance, keeps each file's leading characters through the clipboard,
 * saves, and writes the new count back. The worker reaches the UI through Invoke-based setters and
 * stops between files when breakProccess is set from the UI thread.
 */
namespace TextReducers
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// Grid columns by index: 0 is the check box that selects a file for processing, 1 the full
    /// path, 2 the original character count and 3 the count after processing.
    /// </summary>
    public class Form1 : Form
    {
        private Button button1;

        private Button button2;

        private Button button3;

        private Button button4;

        private Button button5;

        private System.ComponentModel.BackgroundWorker backgroundWorker1;

        private System.ComponentModel.IContainer components = null;

        private DataGridView dataGridView1;

        private DataGridViewCheckBoxColumn Column1;

        private DataGridViewTextBoxColumn Column2;

        private DataGridViewTextBoxColumn Column3;

        private DataGridViewTextBoxColumn Column4;

        private Label label1;

        private Label label2;

        private Label label3;

        private Label label4;

        private NumericUpDown numericUpDown1;

        private Panel panel1;

        private ProgressBar progressBar1;

        /// <summary>
        /// Stop request shared between threads: button3_Click sets it on the UI thread, and
        /// backgroundWorker1_DoWork reads it before each row, so the file in progress always
        /// finishes first.
        /// </summary>
        private bool breakProccess;

        /// <summary>
        /// The tooltip is attached only to the help button, which shows an image instead of text.
        /// </summary>
        public Form1()
        {
            this.InitializeComponent();
            ToolTip toolTip = new ToolTip();
            toolTip.SetToolTip(this.button5, "Справка по работе с программой");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds one grid row per path, skipping a path already listed by exact, case-sensitive
        /// string comparison, so adding the same folder twice gives no duplicates. The file is
        /// opened through the shared Word instance only to read Characters.Count and is then closed
        /// without being changed. Any failure while opening or counting leaves the file out of the
        /// grid silently, so column 2 is filled on every row this method adds. The DoWork method
        /// later parses that column with int.Parse.
        /// </summary>
        private void AddFileInList(object wordapp, string fileName)
        {
            foreach (DataGridViewRow row in this.dataGridView1.Rows)
            {
                if (row.Cells[1].Value.ToString() == fileName)
                {
                    return;
                }
            }
            object readOnly = false;
            object visible = true;
            object missing = Missing.Value;
            try
            {
                // Positional arguments for Documents.Open: the path first, ReadOnly false in third
                // place, Visible true in twelfth place, and Missing.Value for every other optional
                // parameter, so Word applies its defaults.
                object[] parameters = new object[]
                {
                fileName,
                missing,
                readOnly,
                missing,
                missing,
                missing,
                missing,
                missing,
                missing,
                missing,
                missing,
                visible,
                missing,
                missing,
                missing,
                missing
                };
                object documents = wordapp.GetType().InvokeMember("Documents", BindingFlags.GetProperty, null, wordapp, null);
                object document = documents.GetType().InvokeMember("Open", BindingFlags.InvokeMethod, null, documents, parameters);
                object characters = document.GetType().InvokeMember("Characters", BindingFlags.GetProperty, null, document, null);
                int count = (int)characters.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, characters, null);
                document.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, document, new object[]
                {
                missing,
                missing,
                missing
                });
                // A new row starts checked, which matches the initial "■" header state.
                DataGridViewRow dataGridViewRow = this.dataGridView1.Rows[this.dataGridView1.Rows.Add()];
                dataGridViewRow.Cells[0].Value = true;
                dataGridViewRow.Cells[1].Value = fileName;
                dataGridViewRow.Cells[2].Value = count;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs off the UI thread, so every control change goes through the Invoke setters. The
        /// progress maximum is the full row count, and each row with a path advances the bar
        /// whether it is checked or not, so the bar ends at the maximum. New size is count ×
        /// percent / 100 with integer division: 1001 characters at 33% gives 33033 / 100 = 330.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            this.setPanVis(true);
            this.setProgressMax(this.dataGridView1.Rows.Count);
            this.setLabelText("Обработано 0 файлов из " + this.progressBar1.Maximum.ToString());
            this.setProgressVal(0);
            int percent = (int)this.numericUpDown1.Value;
            object missing = Missing.Value;
            // Type.GetType finds no .NET type under this name and returns null, so the COM ProgID
            // lookup is what supplies the Word type.
            Type wordType = Type.GetType("Word.Application") ?? Type.GetTypeFromProgID("Word.Application");
            object wordApp = Activator.CreateInstance(wordType);
            foreach (DataGridViewRow row in this.dataGridView1.Rows)
            {
                // On a stop request Word is quit without saving, and the button and overlay are
                // restored here, because the return skips the normal ending below.
                if (this.breakProccess)
                {
                    wordApp.GetType().InvokeMember("Quit", BindingFlags.InvokeMethod, null, wordApp, new object[]
                    {
                    false,
                    missing,
                    missing
                    });
                    wordApp = null;
                    this.setBtnText("Обработать");
                    this.setPanVis(false);
                    return;
                }
                if (row.Cells[1].Value != null)
                {
                    if (row.Cells[0].Value != null && (bool)row.Cells[0].Value)
                    {
                        // Column 3 is set only when processFile reports success, so a failed file
                        // keeps its old value in the grid.
                        if (this.processFile(wordApp, row.Cells[1].Value.ToString(), int.Parse(row.Cells[2].Value.ToString()) * percent / 100))
                        {
                            this.setCellText(int.Parse(row.Cells[2].Value.ToString()) * percent / 100, row);
                        }
                        // The forced collection after each document helps release the COM wrappers
                        // created for it before the next file is opened.
                        GC.Collect();
                    }
                    this.setProgressVal(this.progressBar1.Value + 1);
                    this.setLabelText("Обработано " + this.progressBar1.Value.ToString() + " файлов из " + this.progressBar1.Maximum.ToString());
                }
            }
            // Quit(false) discards changes in any document still open. That includes documents
            // left open when processFile failed partway.
            wordApp.GetType().InvokeMember("Quit", BindingFlags.InvokeMethod, null, wordApp, new object[]
            {
            false,
            missing,
            missing
            });
            wordApp = null;
            this.setBtnText("Обработать");
            this.setPanVis(false);
            this.setProgressVal(0);
            MessageBox.Show("Обработка завершена");
        }

        /// <summary>
        /// Runs on the UI thread. Application.DoEvents after each file keeps the form painting and
        /// the counter label current while Word counts characters. One Word instance serves every
        /// file and is quit once at the end.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // Processing overwrites each file in place, which is why the user is warned to work on
            // copies.
            MessageBox.Show("Пожалуйста, удостоверьтесь, что вы обрабатываете копии исходных файлов, и их оригиналы останутся в первоначальном объёме", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.ShowNewFolderButton = false;
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                this.panel1.Visible = true;
                this.label4.Text = "Идёт загрузка файлов. Пожалуйста, подождите";
                DirectoryInfo directoryInfo = new DirectoryInfo(folderBrowserDialog.SelectedPath);
                FileInfo[] rtfFiles = directoryInfo.GetFiles("*.rtf");
                FileInfo[] docFiles = directoryInfo.GetFiles("*.doc");
                FileInfo[] docsFiles = directoryInfo.GetFiles("*.docs");
                // The maximum counts every file found, including any that AddFileInList skips as
                // duplicates or failures, because the bar advances for each of them anyway.
                this.progressBar1.Maximum = docFiles.Length + docsFiles.Length + rtfFiles.Length;
                this.label3.Text = "Добавлено 0 файлов из " + this.progressBar1.Maximum.ToString();
                this.progressBar1.Value = 0;
                object missing = Missing.Value;
                Type wordType = Type.GetType("Word.Application") ?? Type.GetTypeFromProgID("Word.Application");
                object wordApp = Activator.CreateInstance(wordType);
                foreach (FileInfo fileInfo in rtfFiles)
                {
                    this.AddFileInList(wordApp, fileInfo.FullName);
                    this.progressBar1.Value++;
                    this.label3.Text = "Добавлено " + this.progressBar1.Value.ToString() + " файлов из " + this.progressBar1.Maximum.ToString();
                    Application.DoEvents();
                }
                foreach (FileInfo fileInfo in docFiles)
                {
                    this.AddFileInList(wordApp, fileInfo.FullName);
                    this.progressBar1.Value++;
                    this.label3.Text = "Добавлено " + this.progressBar1.Value.ToString() + " файлов из " + this.progressBar1.Maximum.ToString();
                    Application.DoEvents();
                }
                foreach (FileInfo fileInfo in docsFiles)
                {
                    this.AddFileInList(wordApp, fileInfo.FullName);
                    this.progressBar1.Value++;
                    this.label3.Text = "Добавлено " + this.progressBar1.Value.ToString() + " файлов из " + this.progressBar1.Maximum.ToString();
                    Application.DoEvents();
                }
                wordApp.GetType().InvokeMember("Quit", BindingFlags.InvokeMethod, null, wordApp, new object[]
                {
                false,
                missing,
                missing
                });
                wordApp = null;
                this.panel1.Visible = false;
                MessageBox.Show("Добавление документов завершено");
            }
        }

        /// <summary>
        /// Same flow as button1_Click, but for files picked in a multi-select dialog. They are
        /// added in the dialog's order with one shared Word instance.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Пожалуйста, удостоверьтесь, что вы обрабатываете копии исходных файлов, и их оригиналы останутся в первоначальном объёме", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Multiselect = true;
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                this.label4.Text = "Идёт загрузка файлов. Пожалуйста, подождите";
                this.panel1.Visible = true;
                this.progressBar1.Maximum = openFileDialog.FileNames.Length;
                this.label3.Text = "Добавлено 0 файлов из " + this.progressBar1.Maximum.ToString();
                this.progressBar1.Value = 0;
                object missing = Missing.Value;
                Type wordType = Type.GetType("Word.Application") ?? Type.GetTypeFromProgID("Word.Application");
                object wordApp = Activator.CreateInstance(wordType);
                foreach (string fileName in openFileDialog.FileNames)
                {
                    this.AddFileInList(wordApp, fileName);
                    this.progressBar1.Value++;
                    this.label3.Text = "Добавлено " + this.progressBar1.Value.ToString() + " файлов из " + this.progressBar1.Maximum.ToString();
                    Application.DoEvents();
                }
                wordApp.GetType().InvokeMember("Quit", BindingFlags.InvokeMethod, null, wordApp, new object[]
                {
                false,
                missing,
                missing
                });
                wordApp = null;
                this.panel1.Visible = false;
                MessageBox.Show("Добавление документов завершено");
            }
        }

        /// <summary>
        /// One button serves two roles, chosen by its caption. While the worker runs, the caption
        /// reads "Прервать" and a click only sets the stop flag. Otherwise a click validates and
        /// starts the worker. The worker sets the caption back to "Обработать" when it ends.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            if (this.button3.Text == "Прервать")
            {
                this.breakProccess = true;
            }
            else
            {
                // NumericUpDown keeps its default 0–100 range here. At 0 nothing would remain, and
                // at 100 nothing changes, so neither case starts the worker.
                int percent = (int)this.numericUpDown1.Value;
                if (percent == 0)
                {
                    MessageBox.Show("Укажите новый размер текстов в процентах");
                }
                else
                {
                    if (percent != 100)
                    {
                        bool anyChecked = false;
                        foreach (DataGridViewRow row in this.dataGridView1.Rows)
                        {
                            if (row.Cells[0].Value != null && (bool)row.Cells[0].Value)
                            {
                                anyChecked = true;
                                break;
                            }
                        }
                        if (!anyChecked)
                        {
                            MessageBox.Show("Нет данных для обработки");
                        }
                        else
                        {
                            // The flag is reset before each run, because an earlier stop leaves it
                            // true.
                            this.breakProccess = false;
                            this.button3.Text = "Прервать";
                            this.label4.Text = "Идёт обработка файлов. Пожалуйста, подождите";
                            this.backgroundWorker1.RunWorkerAsync();
                        }
                    }
                    else
                    {
                        MessageBox.Show("Обработка завершена");
                    }
                }
            }
        }

        /// <summary>
        /// Clearing the grid also resets the select-all header glyph to match newly added rows.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Вы действительно хотите очистить список файлов?", "Вопрос", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.dataGridView1.Rows.Clear();
                // The header glyph doubles as the select-all state; it is reset to "■", as at start,
                // because rows added next start checked, so the next header click unchecks them.
                this.dataGridView1.Columns[0].HeaderText = "■";
            }
        }

        private void button5_Click(object sender, EventArgs e)
        {
            Process.Start("http://www.docs-help.example/author/docs_reducer_help.php");
        }

        /// <summary>
        /// The header text of column 0 serves as the select-all state. "□" means the rows were last
        /// unchecked, so a click checks all of them and shows "■". Any other text unchecks all rows
        /// and shows "□".
        /// </summary>
        private void dataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                if (this.dataGridView1.Columns[0].HeaderText == "□")
                {
                    foreach (DataGridViewRow row in this.dataGridView1.Rows)
                    {
                        row.Cells[0].Value = true;
                    }
                    this.dataGridView1.Columns[0].HeaderText = "■";
                }
                else
                {
                    foreach (DataGridViewRow row in this.dataGridView1.Rows)
                    {
                        row.Cells[0].Value = false;
                    }
                    this.dataGridView1.Columns[0].HeaderText = "□";
                }
                // Moving the current cell off the check-box column before refreshing keeps the
                // current row's check box from showing its value from before the toggle.
                if (this.dataGridView1.CurrentCell != null && this.dataGridView1.CurrentCell.ColumnIndex == 0)
                {
                    this.dataGridView1.CurrentCell = this.dataGridView1.CurrentRow.Cells[1];
                }
                this.dataGridView1.Update();
                if (this.dataGridView1.CurrentRow != null)
                {
                    this.dataGridView1.UpdateCellValue(e.ColumnIndex, this.dataGridView1.CurrentRow.Index);
                }
            }
        }

        /// <summary>
        /// Builds the controls and their layout. Column 0 is the only editable column, and its
        /// header toggle is wired to dataGridView1_ColumnHeaderMouseClick. The worker's DoWork is
        /// the only BackgroundWorker event handled.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGridView1 = new DataGridView();
            this.Column1 = new DataGridViewCheckBoxColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            this.Column3 = new DataGridViewTextBoxColumn();
            this.Column4 = new DataGridViewTextBoxColumn();
            this.button1 = new Button();
            this.button2 = new Button();
            this.label1 = new Label();
            this.numericUpDown1 = new NumericUpDown();
            this.label2 = new Label();
            this.button3 = new Button();
            this.progressBar1 = new ProgressBar();
            this.label3 = new Label();
            this.button4 = new Button();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextReducers.Form1));
            this.button5 = new Button();
            this.panel1 = new Panel();
            this.label4 = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
            dataGridViewCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle.BackColor = SystemColors.Control;
            dataGridViewCellStyle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
            dataGridViewCellStyle.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[]
            {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4
            });
            this.dataGridView1.Location = new Point(12, 41);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new Size(731, 354);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.dataGridView1_ColumnHeaderMouseClick);
            this.Column1.HeaderText = "■";
            this.Column1.Name = "Column1";
            this.Column1.ToolTipText = "Отметить/разотметить все";
            this.Column1.Width = 30;
            this.Column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.FillWeight = 80f;
            this.Column2.HeaderText = "Файл";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.Resizable = DataGridViewTriState.True;
            this.Column2.ToolTipText = "Сортировать по имени файла";
            this.Column3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.Column3.DefaultCellStyle = dataGridViewCellStyle2;
            this.Column3.FillWeight = 10f;
            this.Column3.HeaderText = "Символов";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.Resizable = DataGridViewTriState.True;
            this.Column3.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Column4.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.Column4.DefaultCellStyle = dataGridViewCellStyle3;
            this.Column4.FillWeight = 10f;
            this.Column4.HeaderText = "Новый размер";
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            this.Column4.Resizable = DataGridViewTriState.True;
            this.Column4.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.button1.Location = new Point(12, 12);
            this.button1.Name = "button1";
            this.button1.Size = new Size(146, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "Добавить директорию";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.button2.Location = new Point(164, 12);
            this.button2.Name = "button2";
            this.button2.Size = new Size(146, 23);
            this.button2.TabIndex = 2;
            this.button2.Text = "Добавить файлы";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            this.label1.AutoSize = true;
            this.label1.Location = new Point(468, 17);
            this.label1.Name = "label1";
            this.label1.Size = new Size(161, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Оставить от исходного текста";
            this.numericUpDown1.Location = new Point(635, 15);
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new Size(52, 20);
            this.numericUpDown1.TabIndex = 4;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(694, 17);
            this.label2.Name = "label2";
            this.label2.Size = new Size(15, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "%";
            this.button3.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
            this.button3.Location = new Point(12, 401);
            this.button3.Name = "button3";
            this.button3.Size = new Size(75, 23);
            this.button3.TabIndex = 6;
            this.button3.Text = "Обработать";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new EventHandler(this.button3_Click);
            this.progressBar1.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.progressBar1.Location = new Point(109, 401);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(452, 23);
            this.progressBar1.TabIndex = 7;
            this.label3.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.label3.AutoSize = true;
            this.label3.Location = new Point(567, 406);
            this.label3.Name = "label3";
            this.label3.Size = new Size(142, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Обработано 0 файлов из 0";
            this.button4.Location = new Point(316, 12);
            this.button4.Name = "button4";
            this.button4.Size = new Size(146, 23);
            this.button4.TabIndex = 9;
            this.button4.Text = "Очистить список";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new EventHandler(this.button4_Click);
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.button5.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.button5.FlatAppearance.BorderSize = 0;
            this.button5.FlatStyle = FlatStyle.Flat;
            this.button5.Image = (Image)resources.GetObject("button5.Image");
            this.button5.Location = new Point(715, 13);
            this.button5.Margin = new Padding(1);
            this.button5.Name = "button5";
            this.button5.Size = new Size(28, 23);
            this.button5.TabIndex = 11;
            this.button5.TabStop = false;
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new EventHandler(this.button5_Click);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Location = new Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(731, 383);
            this.panel1.TabIndex = 12;
            this.panel1.Visible = false;
            this.label4.AutoSize = true;
            this.label4.Location = new Point(281, 175);
            this.label4.Name = "label4";
            this.label4.Size = new Size(184, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Обождите, идет обработка файлов";
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(755, 436);
            base.Controls.Add(this.panel1);
            base.Controls.Add(this.button5);
            base.Controls.Add(this.button4);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.progressBar1);
            base.Controls.Add(this.button3);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.numericUpDown1);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.button2);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.dataGridView1);
            base.Name = "Form1";
            this.Text = "Gardafen.info DocsReducer";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Truncates a document in place to its first newCount characters and saves it. Word opens
        /// with the selection at the start of the document. MoveRight by character in extend mode
        /// selects the first newCount characters, which are copied to the clipboard. The whole
        /// story is then selected, deleted and replaced with the clipboard contents, so formatting
        /// travels with the kept text. The method depends on the system clipboard and returns true
        /// only when save and close succeed.
        /// </summary>
        private bool processFile(object wordapp, string fileName, int newCount)
        {
            object readOnly = false;
            object visible = true;
            object missing = Missing.Value;
            try
            {
                object[] parameters = new object[]
                {
                fileName,
                missing,
                readOnly,
                missing,
                missing,
                missing,
                missing,
                missing,
                missing,
                missing,
                missing,
                visible,
                missing,
                missing,
                missing,
                missing
                };
                object documents = wordapp.GetType().InvokeMember("Documents", BindingFlags.GetProperty, null, wordapp, null);
                object document = documents.GetType().InvokeMember("Open", BindingFlags.InvokeMethod, null, documents, parameters);
                object activeWindow = document.GetType().InvokeMember("ActiveWindow", BindingFlags.GetProperty, null, document, null);
                object selection = activeWindow.GetType().InvokeMember("Selection", BindingFlags.GetProperty, null, activeWindow, null);
                // The arguments are the character unit, the count and extend mode, so the
                // selection grows from the start instead of the cursor just moving.
                selection.GetType().InvokeMember("MoveRight", BindingFlags.InvokeMethod, null, selection, new object[]
                {
                1,
                newCount,
                1
                });
                selection.GetType().InvokeMember("Copy", BindingFlags.InvokeMethod, null, selection, null);
                selection.GetType().InvokeMember("WholeStory", BindingFlags.InvokeMethod, null, selection, null);
                // With the whole story selected, this deletes the selection rather than a single
                // character.
                selection.GetType().InvokeMember("Delete", BindingFlags.InvokeMethod, null, selection, new object[]
                {
                1,
                1
                });
                selection.GetType().InvokeMember("PasteAndFormat", BindingFlags.InvokeMethod, null, selection, new object[]
                {
                0
                });
                document.GetType().InvokeMember("Save", BindingFlags.InvokeMethod, null, document, null);
                document.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, document, new object[]
                {
                missing,
                missing,
                missing
                });
                return true;
            }
            catch
            {
                // A failed file is left for Quit(false) to close unsaved and gets no new size.
                return false;
            }
        }

        /// <summary>
        /// Each setter below follows one pattern. Called from the worker thread, it re-invokes
        /// itself on the UI thread through Invoke, which blocks until the UI thread has run it.
        /// Called on the UI thread, it sets the control directly.
        /// </summary>
        private void setBtnText(string text)
        {
            if (this.button3.InvokeRequired)
            {
                Form1.btnText func = this.setBtnText;
                this.Invoke(func, text);
                return;
            }
            this.button3.Text = text;
        }

        /// <summary>
        /// Writes the new character count into column 3 of the given row.
        /// </summary>
        private void setCellText(int newCount, DataGridViewRow row)
        {
            if (this.dataGridView1.InvokeRequired)
            {
                Form1.setCell func = this.setCellText;
                this.Invoke(func, newCount, row);
                return;
            }
            row.Cells[3].Value = newCount;
        }

        private void setLabelText(string text)
        {
            if (this.label3.InvokeRequired)
            {
                Form1.setLabel func = this.setLabelText;
                this.Invoke(func, text);
                return;
            }
            this.label3.Text = text;
        }

        private void setPanVis(bool visible)
        {
            if (this.panel1.InvokeRequired)
            {
                Form1.panVis func = this.setPanVis;
                this.Invoke(func, visible);
                return;
            }
            this.panel1.Visible = visible;
        }

        private void setProgressMax(int num)
        {
            if (this.progressBar1.InvokeRequired)
            {
                Form1.progressMax func = this.setProgressMax;
                this.Invoke(func, num);
                return;
            }
            this.progressBar1.Maximum = num;
        }

        private void setProgressVal(int num)
        {
            if (this.progressBar1.InvokeRequired)
            {
                Form1.progressVal func = this.setProgressVal;
                this.Invoke(func, num);
                return;
            }
            this.progressBar1.Value = num;
        }

        /// <summary>
        /// Each delegate below matches the signature of one setter so that Invoke can call that
        /// setter back on the UI thread.
        /// </summary>
        private delegate void btnText(string text);

        private delegate void panVis(bool visible);

        private delegate void progressMax(int num);

        private delegate void progressVal(int num);

        private delegate void setCell(int newCount, DataGridViewRow row);

        private delegate void setLabel(string text);
    }
}
