/*
 * Starts the Windows Forms interface with the command-line arguments and, once it closes, may lock
 * all drives.
 */
using System;
using System.Windows.Forms;
using MeltaZo.EncryptoApi;

namespace CESecureClient
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1(args));
            // Application.Run blocks until the main form closes, so this runs only at exit.
            if (VaultOptions.LockOnExit)
                Processor.ForceDismountAll();
        }
    }
}
