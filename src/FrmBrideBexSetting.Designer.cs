using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin;

partial class FrmBrideBexSetting
{
    private static T Put<T>(Control parent, T c, int x, int y, int w = 100, string text = null) where T : Control
    {
        c.SetBounds(x, y, w, c.Height);
        if (text != null) c.Text = text;
        parent.Controls.Add(c);
        return c;
    }

    private static void Row(Control p, int y, out UILabel name, out UITextBox min, out UILabel dash, out UITextBox max, out UILabel unit)
    {
        name = Put(p, new UILabel(), 10, y);
        min = Put(p, new UITextBox(), 120, y, 50);
        dash = Put(p, new UILabel(), 175, y, 15, "-");
        max = Put(p, new UITextBox(), 195, y, 50);
        unit = Put(p, new UILabel(), 255, y);
    }

    private void InitializeComponent()
    {
        ClientSize = new Size(470, 400);
        Tab1 = Put(this, new UITabControl { Dock = DockStyle.Fill }, 0, 0);
        Tab1.BringToFront();
        Tab1.TabPages.Add(TabOptions = new TabPage());
        Tab1.TabPages.Add(TabFilters = new TabPage());

        Control o = TabOptions;
        LblLogin = Put(o, new UILabel(), 10, 10);
        LblUsername = Put(o, new UILabel(), 10, 40);
        Username = Put(o, new UITextBox(), 120, 40, 200);
        LblPassword = Put(o, new UILabel(), 10, 70);
        Password = Put(o, new UITextBox { UseSystemPasswordChar = true }, 120, 70, 200);
        LblOptions = Put(o, new UILabel(), 10, 105);
        IsSaveOnlyHasPhone = Put(o, new UICheckBox(), 120, 105, 300);
        LblInterval = Put(o, new UILabel(), 10, 140);
        Row(o, 170, out LblIntervalList, out IntervalListMin, out LblDash1, out IntervalListMax, out LblSecond1);
        Row(o, 200, out LblIntervalNextPage, out IntervalNextPageMin, out LblDash2, out IntervalNextPageMax, out LblSecond2);
        Row(o, 230, out LblIntervalDetail, out IntervalDetailMin, out LblDash3, out IntervalDetailMax, out LblSecond3);
        BtnReset = Put(o, new UISymbolButton(), 120, 265, 150);

        Control f = TabFilters;
        LblPhoneFormat = Put(f, new UILabel(), 10, 10, 100, "Phone format");
        PhoneFormat = Put(f, new UIComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, 120, 10, 200);
        PhoneFormat.Items.AddRange(new object[] { "Poland ⢼+48⦼", "Ukraine ⢼+380⦼", "Local ⢼0⦼" });
        LblFilterPhoneInitial = Put(f, new UILabel(), 10, 40, 100, "Phone initials");
        FilterPhoneInitial = Put(f, new UITextBox(), 120, 40, 200);
        FilterPhoneInitialInfo = Put(f, new UILabel(), 120, 65, 330);
        LblFilterUrls = Put(f, new UILabel(), 10, 100);
        FilterUrls = Put(f, new UITextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Height = 150 }, 120, 100, 330);

        Load += FrmBrideBexSetting_Load;
        PhoneFormat.SelectedIndexChanged += PhoneFormat_SelectedIndexChanged;
        FilterPhoneInitial.TextChanged += FilterPhoneInitial_TextChanged;
        IsSaveOnlyHasPhone.CheckedChanged += IsSaveOnlyHasPhone_CheckedChanged;
        BtnReset.Click += BtnReset_Click;
        btnOK.Click += btnOK_Click;
    }
}
