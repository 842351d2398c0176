// Stand-in for the host program's plug-in contract (Obsalin.Tool), which no registry serves.
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obsalin.Tool;

public interface IPlugin2
{
    string Name();
    FrmTemplate PluginForm();
    void Stop();
    void ResetCount();
    Task Start();
}

public class Account
{
    public string Code { get; set; }
    public string Id { get; set; }
}

/// <summary>The host's frame: shows the plug-in's form inside itself.</summary>
public class FrmTemplate : Form
{
    public FrmTemplate(Account account, dynamic frmMenu, Form plugin)
    {
        plugin.TopLevel = false;
        plugin.FormBorderStyle = FormBorderStyle.None;
        plugin.Dock = DockStyle.Fill;
        Controls.Add(plugin);
        plugin.Show();
    }
}
