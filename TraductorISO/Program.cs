/*
 * Starts the WinForms app, and opens the SocketServer form only when exactly one process named
 * TraductorISO2 is running; otherwise it shows a warning.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace TraductorISO
{
    static class Program
    {
        /// <summary>
         /// Punto de entrada principal para la aplicación.
         /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Process[] allProcess = System.Diagnostics.Process.GetProcessesByName("TraductorISO2");

            // Zero matches and two or more matches both show the message box.
            if (allProcess.Length == 1)
                Application.Run(new SocketServer());
            else
                MessageBox.Show("Instancia 2 Traductor ISO esta activa...");
        }

    }
}
