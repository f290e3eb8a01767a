/*
 * Runs the drag-and-drop test form as the application's main window.
 */
using System;
using System.Windows.Forms;

namespace DragDropTest2
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new DragDropTestForm());
        }
    }
}
