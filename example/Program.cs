using System;
using System.Windows.Forms;

namespace Melmedex.TurboSystem.VistaGuiTools.Example
{
    /// <summary>
    /// Starts the example form on the stand-in data model from stubs/.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new ExampleForm());
        }
    }
}
