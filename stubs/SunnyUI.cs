// Stand-in for the SunnyUI WinForms library (not served by any registry here): only the members
// the plug-in calls, as plain WinForms controls.
using System.Windows.Forms;

namespace Sunny.UI;

public class UIEditForm : Form
{
    protected Button btnOK = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };

    public UIEditForm()
    {
        Controls.Add(btnOK);
        AcceptButton = btnOK;
    }
}

public class UITabControl : TabControl { }
public class UITextBox : TextBox { }
public class UILabel : Label { }
public class UISymbolButton : Button { }
public class UICheckBox : CheckBox { }
public class UIComboBox : ComboBox { }

public class BaseConfig<T> where T : new()
{
    public static T Current { get; } = new T();
}
