/*
 * Keeps a list of file paths dropped onto the list box, skipping duplicates, and shows each path
 * shortened to 80 characters by sTruncater. fileList holds the full paths in the same order as the
 * list box rows, so a row's SelectedIndex is also its index in fileList. Adding, deleting and
 * clearing all end in readFilesToListbox, which rebuilds every row from fileList. Buttons,
 * double-click and the context menu show all paths, show or delete the selected one, or clear the
 * list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DragDropTest2
{
    public class DragDropTestForm : Form
    {
        private IContainer components;
        private ListBox listBox1;
        private Button bShowAll;
        private Label label1;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem löschenToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem vollständigerPfadToolStripMenuItem;
        private Button bDelEntry;
        private Button bShowFullEntry;
        private Button bClearList;
        /// <summary>
        /// Holds the full paths, while the list box shows only shortened copies, so the full text
        /// is always read from here by index.
        /// </summary>
        private List<string> fileList;


        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.löschenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.vollständigerPfadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bShowAll = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.bDelEntry = new System.Windows.Forms.Button();
            this.bShowFullEntry = new System.Windows.Forms.Button();
            this.bClearList = new System.Windows.Forms.Button();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.AllowDrop = true;
            this.listBox1.ContextMenuStrip = this.contextMenuStrip;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(12, 30);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(433, 173);
            this.listBox1.TabIndex = 0;
            this.listBox1.DoubleClick += new System.EventHandler(this.listBox1_DoubleClick);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.löschenToolStripMenuItem,
            this.toolStripMenuItem1,
            this.vollständigerPfadToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(193, 54);
            // 
            // löschenToolStripMenuItem
            // 
            this.löschenToolStripMenuItem.Name = "löschenToolStripMenuItem";
            this.löschenToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.löschenToolStripMenuItem.Text = "&Löschen";
            this.löschenToolStripMenuItem.Click += new System.EventHandler(this.löschenToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(189, 6);
            // 
            // vollständigerPfadToolStripMenuItem
            // 
            this.vollständigerPfadToolStripMenuItem.Name = "vollständigerPfadToolStripMenuItem";
            this.vollständigerPfadToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.vollständigerPfadToolStripMenuItem.Text = "&Vollständiger Pfad";
            this.vollständigerPfadToolStripMenuItem.Click += new System.EventHandler(this.vollständigerPfadToolStripMenuItem_Click);
            // 
            // bShowAll
            // 
            this.bShowAll.Location = new System.Drawing.Point(234, 215);
            this.bShowAll.Name = "bShowAll";
            this.bShowAll.Size = new System.Drawing.Size(100, 32);
            this.bShowAll.TabIndex = 1;
            this.bShowAll.Text = "show all";
            this.bShowAll.UseVisualStyleBackColor = true;
            this.bShowAll.Click += new System.EventHandler(this.bShowAll_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(433, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "drop files here:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // bDelEntry
            // 
            this.bDelEntry.Location = new System.Drawing.Point(12, 215);
            this.bDelEntry.Name = "bDelEntry";
            this.bDelEntry.Size = new System.Drawing.Size(100, 32);
            this.bDelEntry.TabIndex = 4;
            this.bDelEntry.Text = "delete current";
            this.bDelEntry.UseVisualStyleBackColor = true;
            this.bDelEntry.Click += new System.EventHandler(this.bDelEntry_Click);
            // 
            // bShowFullEntry
            // 
            this.bShowFullEntry.Location = new System.Drawing.Point(123, 215);
            this.bShowFullEntry.Name = "bShowFullEntry";
            this.bShowFullEntry.Size = new System.Drawing.Size(100, 32);
            this.bShowFullEntry.TabIndex = 5;
            this.bShowFullEntry.Text = "show current";
            this.bShowFullEntry.UseVisualStyleBackColor = true;
            this.bShowFullEntry.Click += new System.EventHandler(this.bShowFullEntry_Click);
            // 
            // bClearList
            // 
            this.bClearList.Location = new System.Drawing.Point(345, 215);
            this.bClearList.Name = "bClearList";
            this.bClearList.Size = new System.Drawing.Size(100, 32);
            this.bClearList.TabIndex = 6;
            this.bClearList.Text = "clear list";
            this.bClearList.UseVisualStyleBackColor = true;
            this.bClearList.Click += new System.EventHandler(this.bClearList_Click);
            // 
            // DragDropTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(456, 259);
            this.Controls.Add(this.bClearList);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.bDelEntry);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bShowFullEntry);
            this.Controls.Add(this.bShowAll);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "DragDropTestForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Drag & Drop TestForm";
            this.Load += new System.EventHandler(this.DragDropTestForm_Load);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public DragDropTestForm()
        {
            InitializeComponent();
            fileList = new List<string>();
        }

        private void DragDropTestForm_Load(object sender, EventArgs e)
        {
            listBox1.AllowDrop = true;
            // The drag handlers are attached here rather than in InitializeComponent, so drops are
            // handled only once the form has loaded.
            listBox1.DragOver += new DragEventHandler(listBox_DragOver);
            listBox1.DragDrop += new DragEventHandler(listBox_DragDrop);
        }

        private void listBox_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Without setting Effect the drop is refused. DragDrop below accepts only Copy.
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void listBox_DragDrop(object sender, DragEventArgs e)
        {
            // Effect is Copy only if DragOver accepted file-drop data, so other drags are ignored.
            if (e.Effect == DragDropEffects.Copy && e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                addFiles((string[])e.Data.GetData(DataFormats.FileDrop));
            }
        }

        private void addFiles(string[] fileListDropped)
        {
            foreach (string fileName in fileListDropped)
            {
                // A path that is already listed is skipped, so dropping the same file twice leaves
                // one entry.
                if (!fileList.Contains(fileName))
                {
                    fileList.Add(fileName);
                }
            }

            readFilesToListbox();
        }

        private void readFilesToListbox()
        {
            var trucFileList = new string[fileList.Count];

            fileList.CopyTo(trucFileList);
            for (int i = 0; i < fileList.Count; i++)
            {
                trucFileList[i] = sTruncater.truncateToLength(fileList[i], 80);
            }
                        
            listBox1.Items.Clear();
            listBox1.Items.AddRange(trucFileList);

          
            if (listBox1.Items.Count >= 0)
            {
                // Selects the last row, which is the most recently added path; on an empty list
                // this sets -1, meaning no selection.
                listBox1.SelectedIndex = listBox1.Items.Count-1;
            }
        }

        private void showList()
        {
            if (fileList.Count == 0)
            {
                return;
            }

            string s = "";
            foreach (string fileName in fileList)
            {
                s = s + fileName + '\n';
            }
            MessageBox.Show(s);
        }

        private void delCurrentEntry()
        {
            if (listBox1.SelectedIndex < 0)
                return;

            // Saved because rebuilding the rows moves the selection to the last row.
            var saveIndex = listBox1.SelectedIndex;

            fileList.RemoveAt(listBox1.SelectedIndex);
                       
            readFilesToListbox();
            
            // Selects the row above the deleted one, e.g. deleting row 2 of 5 selects row 1;
            // deleting row 0 selects the new first row, if any.
            if (saveIndex > 0)
            {
                listBox1.SelectedIndex = saveIndex - 1;
            }
            else if (listBox1.Items.Count>0)
            {
                listBox1.SelectedIndex = 0;
            }
        }

        private void showCurrentEntry()
        {
            if (listBox1.SelectedIndex >= 0)
            {
                // Reads from fileList rather than the row text, so the message shows the full path
                // even when the row is truncated.
                MessageBox.Show(fileList[listBox1.SelectedIndex]);
            }
        }

        private void bShowAll_Click(object sender, EventArgs e)
        {
            showList();
        }

        private void listBox1_DoubleClick(object sender, EventArgs e)
        {
            showCurrentEntry();
        }

        private void vollständigerPfadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            showCurrentEntry();
        }

        private void löschenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            delCurrentEntry();
        }

        private void bDelEntry_Click(object sender, EventArgs e)
        {
            delCurrentEntry();
        }

        private void bShowFullEntry_Click(object sender, EventArgs e)
        {
            showCurrentEntry();
        }

        private void bClearList_Click(object sender, EventArgs e)
        {
            // readFilesToListbox then empties the list box and leaves no row selected.
            fileList = new List<string>();
            readFilesToListbox();
        }
    }
}
