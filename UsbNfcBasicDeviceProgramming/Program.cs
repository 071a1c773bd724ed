/*
 * Runs the main form in a single-threaded apartment message loop until it closes.
 */
using System;
using System.Windows.Forms;

namespace UsbNfcBasicDeviceProgramming
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new FormMain());
        }
    }
}
