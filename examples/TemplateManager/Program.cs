using System;
using System.Windows.Forms;
using Peldazo.Templates.Manager;

namespace TemplateManager
{
    /// <summary>
    /// Opens the Template Manager on the templates/ folder of the working folder, as the main
    /// window's Manage Templates does.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.Run(new PeldazoTemplateManager());
        }
    }
}
