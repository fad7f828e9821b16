// A program that uses the library: it asks with a CustomMessageBox, opens the proxy settings
// screen and prints the proxy that was saved.
using System;
using System.Windows.Forms;
using Rentano.Utils.Helpers;
using Rentano.Utils.ProxyManager;

public static class Program
{
    [STAThread]
    public static void Main()
    {
        Application.EnableVisualStyles();
        using (CustomMessageBox box = CustomMessageBox.GetMessageBox("Czy chcesz zmienić ustawienia serwera proxy?",
            "Ustawienia proxy", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
        {
            box.ProgressBarVisible = false;
            if (box.ShowDialog() != DialogResult.Yes)
                return;
        }
        using (ManagerForm form = new ManagerForm())
        {
            form.ShowDialog();
        }
        Uri proxy = ProxySettings.GetProxyUri();
        Console.WriteLine(proxy == null ? "Proxy: domyślne proxy systemu" : "Proxy: " + proxy);
    }
}
