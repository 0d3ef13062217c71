using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Melmedex.Core.Commands;
using Melmedex.Core.DataModel;
using Melmedex.TurboSystem.VistaCommonTools;
using Melmedex.TurboSystem.VistaGuiTools;
using Xunit;

// Windows Forms under Mono keeps one display connection: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VistaGuiTools.Tests
{
    /// <summary>
    /// A form as a host's derived form would be, bound to the stand-in data model, that records
    /// what the widgets tell it.
    /// </summary>
    internal class TestForm : baseForm
    {
        public readonly List<string> Told = new List<string>();
        public readonly List<Control> ErrorControls = new List<Control>();
        public readonly FullContext Context = new FullContext();
        public readonly DataReference Data = new DataReference();
        public readonly WorkbenchOperations Operations;
        public readonly ToolTip ToolTip = new ToolTip();

        /// <summary>
        /// A text box that takes the focus from the control under test.
        /// </summary>
        public readonly TextBox Other = new TextBox();

        public TestForm()
        {
            Operations = new WorkbenchOperations(Data);
            Controls.Add(Other);
        }

        public override void ClearGUI(bool switchingUnits)
        {
            Told.Add("ClearGUI");
        }

        public override void FormatError(FormatException fEx, Control ctrl)
        {
            Told.Add("FormatError: " + fEx.Message);
            ErrorControls.Add(ctrl);
        }

        public override void ArgumentError(ArgumentException argEx, Control ctrl)
        {
            Told.Add("ArgumentError: " + argEx.Message);
            ErrorControls.Add(ctrl);
        }

        public T Place<T>(T control) where T : Control
        {
            control.Top = 30 * Controls.Count;
            Controls.Add(control);
            return control;
        }

        public void Set(string propertyName, object value)
        {
            Context.Project.SetProperty(Data, propertyName, value);
        }

        public object Get(string propertyName)
        {
            return Context.Project.GetProperty(Data, propertyName);
        }

        /// <summary>
        /// Shows the form, gives the control the focus, then moves it to the other text box.
        /// </summary>
        public void MoveFocusFrom(Control control)
        {
            Show();
            control.Focus();
            Application.DoEvents();
            Other.Focus();
            Application.DoEvents();
        }
    }

    /// <summary>
    /// A text box that takes typed characters through its own window procedure.
    /// </summary>
    internal class KeyboardTextBox : TextBox
    {
        private const int WM_CHAR = 0x0102;

        public void Type(char key)
        {
            Message message = Message.Create(Handle, WM_CHAR, (IntPtr)key, IntPtr.Zero);
            WndProc(ref message);
        }
    }

    /// <summary>
    /// A group box that takes a left mouse click through its own window procedure.
    /// </summary>
    internal class ClickableGroupBox : GroupBox
    {
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;

        public void ClickAt(int x, int y)
        {
            IntPtr position = (IntPtr)((y << 16) | x);
            Message down = Message.Create(Handle, WM_LBUTTONDOWN, (IntPtr)1, position);
            WndProc(ref down);
            Message up = Message.Create(Handle, WM_LBUTTONUP, IntPtr.Zero, position);
            WndProc(ref up);
            Application.DoEvents();
        }
    }
}
