using System.Drawing;
using System.Windows.Forms;

// The administrator's login dialog that the tray menu opens.
public class Login : Form
{
    readonly TextBox nameBox = new TextBox { Name = "nameBox", Location = new Point(90, 12), Width = 150 };
    readonly TextBox passwordBox = new TextBox { Name = "passwordBox", Location = new Point(90, 40), Width = 150, UseSystemPasswordChar = true };

    public Login()
    {
        var ok = new Button { Name = "okButton", Text = "確定", DialogResult = DialogResult.OK, Location = new Point(84, 72) };
        var cancel = new Button { Name = "cancelButton", Text = "取消", DialogResult = DialogResult.Cancel, Location = new Point(165, 72) };
        Controls.Add(new Label { Text = "名稱", Location = new Point(12, 15), AutoSize = true });
        Controls.Add(new Label { Text = "密碼", Location = new Point(12, 43), AutoSize = true });
        Controls.AddRange(new Control[] { nameBox, passwordBox, ok, cancel });
        Text = Shared.Instance.Name;
        ClientSize = new Size(252, 106);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = MinimizeBox = false;
        StartPosition = FormStartPosition.CenterScreen;
        AcceptButton = ok;
        CancelButton = cancel;
    }

    public string GetAdminName()
    {
        return nameBox.Text;
    }

    public string GetAdminPassword()
    {
        return passwordBox.Text;
    }
}
