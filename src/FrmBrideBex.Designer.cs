using System.Drawing;
using System.Windows.Forms;

namespace Obsalin;

partial class FrmBrideBex
{
    private TextBox Keyword;
    private NumericUpDown TargetLimit;
    private Button BtnSettings;
    private DataGridView Grid;
    private Label Status;

    private void InitializeComponent()
    {
        var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
        top.Controls.Add(new Label { Text = "Keyword", AutoSize = true, Margin = new Padding(3, 8, 3, 0) });
        top.Controls.Add(Keyword = new TextBox { Width = 200 });
        top.Controls.Add(new Label { Text = "Limit", AutoSize = true, Margin = new Padding(3, 8, 3, 0) });
        top.Controls.Add(TargetLimit = new NumericUpDown { Maximum = 100000, Width = 80 });
        top.Controls.Add(BtnSettings = new Button { Text = "Settings" });
        Grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        Status = new Label { Dock = DockStyle.Bottom, Height = 24 };
        Controls.AddRange(new Control[] { Grid, top, Status });
        BtnSettings.Click += BtnSettings_Click;
        ClientSize = new Size(700, 450);
    }
}
