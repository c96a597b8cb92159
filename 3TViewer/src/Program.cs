using System;
using System.Configuration;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main()
    {
        var session = new ClientSession(ConfigurationManager.AppSettings["ServerAddress"], int.Parse(ConfigurationManager.AppSettings["ServerPort"]));
        TrayIconManager.Initialize(session);
        Application.Run(session);
        TrayIconManager.Hide();
    }
}
