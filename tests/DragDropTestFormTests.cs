/*
 * Drives the drag-and-drop form through its private controls by reflection, simulating drops,
 * clicks and double-clicks, then checking the list rows, the selection and the texts of any
 * message boxes. xUnit builds a new instance, and so a new shown form, for each test. A drop
 * raises the list's protected DragOver and then DragDrop handlers with one shared event object.
 * Message-box texts are collected by a timer that reads and closes each box while the tested
 * action waits inside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DragDropTest2
{
    public class DragDropTestFormTests : IDisposable
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// It is 106 characters long, so the form shortens it in the list while keeping the full
        /// path for display.
        /// </summary>
        private static readonly string longPath = "/home/user/" + new string('a', 60) + "/" + new string('b', 30) + ".txt";

        private readonly DragDropTestForm form = new DragDropTestForm();
        private readonly ListBox list;

        public DragDropTestFormTests()
        {
            // Shown, so that the Load handler wires the list box's drag events.
            form.Show();
            list = Field<ListBox>("listBox1");
        }

        public void Dispose()
        {
            form.Dispose();
        }

        [Fact]
        public void DropAddsEachNewPathOnceShortenedAndSelectsTheLastRow()
        {
            // A file manager offers Copy and Move; Move would let it delete the dropped files.
            Assert.Equal(DragDropEffects.Copy, Drop("/tmp/one.txt", longPath, "/tmp/one.txt").Effect);

            // The duplicate "/tmp/one.txt" is listed once, and the long path appears as its first
            // 38 and last 38 characters joined by "...", 79 in all.
            Assert.Equal(new[] { "/tmp/one.txt", longPath.Substring(0, 38) + "..." + longPath.Substring(longPath.Length - 38) },
                list.Items.Cast<string>());
            Assert.Equal(1, list.SelectedIndex);

            // A drop that carries only text, with no file names, leaves the two rows unchanged.
            Drop(new DataObject(DataFormats.Text, "/tmp/two.txt"));
            Assert.Equal(2, list.Items.Count);
        }

        [Fact]
        public void ShowCurrentShowsTheSelectedFullPath()
        {
            // With no row selected, the button opens no message box.
            Assert.Empty(Boxes(() => Field<Button>("bShowFullEntry").PerformClick()));

            Drop(longPath, "/tmp/two.txt");
            list.SelectedIndex = 0;

            Assert.Equal(new[] { longPath }, Boxes(() => Field<Button>("bShowFullEntry").PerformClick()));
            // Double-clicking the list shows the same full path as the button.
            Assert.Equal(new[] { longPath }, Boxes(() => Raise(list, "OnDoubleClick", EventArgs.Empty)));
            Assert.Equal(new[] { longPath }, Boxes(() => Field<ToolStripMenuItem>("vollständigerPfadToolStripMenuItem").PerformClick()));
        }

        [Fact]
        public void DeleteCurrentRemovesTheSelectedPathAndSelectsTheRowAbove()
        {
            Drop("/tmp/a", "/tmp/b", "/tmp/c");

            // With no selection, deleting does nothing.
            list.SelectedIndex = -1;
            Field<Button>("bDelEntry").PerformClick();
            Assert.Equal(3, list.Items.Count);

            list.SelectedIndex = 2;
            Field<Button>("bDelEntry").PerformClick();
            Assert.Equal(new[] { "/tmp/a", "/tmp/b" }, list.Items.Cast<string>());
            // Removing the last row moves the selection up to the new last row.
            Assert.Equal(1, list.SelectedIndex);

            list.SelectedIndex = 0;
            Field<ToolStripMenuItem>("löschenToolStripMenuItem").PerformClick();
            Assert.Equal(new[] { "/tmp/b" }, list.Items.Cast<string>());
            // With no row above index 0, the selection stays at 0.
            Assert.Equal(0, list.SelectedIndex);
        }

        [Fact]
        public void ShowAllShowsEveryFullPathInOneBox()
        {
            Assert.Empty(Boxes(() => Field<Button>("bShowAll").PerformClick()));

            Drop("/tmp/a", longPath);

            // A single box lists each full path in list order, each followed by a newline.
            Assert.Equal(new[] { "/tmp/a\n" + longPath + "\n" }, Boxes(() => Field<Button>("bShowAll").PerformClick()));
        }

        [Fact]
        public void ClearListEmptiesTheListSoPathsCanBeDroppedAgain()
        {
            Drop("/tmp/a");

            Field<Button>("bClearList").PerformClick();
            Assert.Empty(list.Items);

            Drop("/tmp/a");
            Assert.Equal(new[] { "/tmp/a" }, list.Items.Cast<string>());
        }

        private T Field<T>(string name)
        {
            // GetField returns null for an unknown name, so a wrong name fails here with a
            // NullReferenceException.
            return (T)typeof(DragDropTestForm).GetField(name, Private).GetValue(form);
        }

        private static void Raise(Control control, string method, EventArgs e)
        {
            // Calls the protected On-method, so the event's handlers run without real mouse or
            // keyboard input.
            typeof(Control).GetMethod(method, Private).Invoke(control, new object[] { e });
        }

        private DragEventArgs Drop(params string[] paths)
        {
            return Drop(new DataObject(DataFormats.FileDrop, paths));
        }

        private DragEventArgs Drop(IDataObject data)
        {
            // Copy and Move are both offered, and the effect starts as None. The handlers set
            // Effect on this same object, so the caller can read the effect DragOver chose.
            var e = new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.None);
            Raise(list, "OnDragOver", e);
            Raise(list, "OnDragDrop", e);
            return e;
        }

        // Runs the action and returns the texts of the message boxes it opened, closing each.
        // Under Mono a message box is a Form in Application.OpenForms, its text in a private field.
        private static List<string> Boxes(Action action)
        {
            var texts = new List<string>();
            using (var timer = new Timer { Interval = 50 })
            {
                // Ticks still arrive while a modal message box pumps messages, so the boxes are
                // closed even though the action has not returned.
                timer.Tick += (sender, e) =>
                {
                    // ToList takes a snapshot first, because closing a form removes it from
                    // OpenForms during the loop.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        texts.Add((string)box.GetType().GetField("msgbox_text", Private).GetValue(box));
                        box.Close();
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }
    }
}
