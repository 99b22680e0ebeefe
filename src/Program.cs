/*
 * Creates the designer through R6_Initialize, then runs its shared form's message loop.
 */
using R_6;
using System;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main()
    {
        new R6_Initialize().Created();
        Application.Run(R6_Initialize.Form_Design);
    }
}
