// Stand-in for the host program that loads the plug-in, doing the host's part and no more: its menu
// form shows the plug-in's form, with Start, Stop and Reset count buttons that call the plug-in.
using System;
using System.Windows.Forms;
using Obsalin;
using Obsalin.Tool;

static class Host
{
    [STAThread]
    static void Main()
    {
        var menu = new Form { Width = 900, Height = 600 };
        IPlugin2 plugin = new AppPlugin(new Account { Code = "demo", Id = "1" }, menu);
        menu.Text = plugin.Name();
        Form frame = plugin.PluginForm();
        frame.TopLevel = false;
        frame.FormBorderStyle = FormBorderStyle.None;
        frame.Dock = DockStyle.Fill;
        var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
        bar.Controls.Add(Button("Start", () => plugin.Start()));
        bar.Controls.Add(Button("Stop", plugin.Stop));
        bar.Controls.Add(Button("Reset count", plugin.ResetCount));
        menu.Controls.AddRange(new Control[] { frame, bar });
        frame.Show();
        Application.Run(menu);
    }

    static Button Button(string text, Action click)
    {
        var button = new Button { Text = text, AutoSize = true };
        button.Click += (s, e) => click();
        return button;
    }
}
