/*
 * Lets the user edit the session's scraping settings: phone format and prefix filter, wait-time
 * ranges, a blocked-URL filter and a phone-only save option. On load the form copies Session.Cfg
 * into the controls, and then sets the init flag. From then on, edits to the phone format or
 * prefix filter rebuild a preview label. The OK handler parses every control back into Session.Cfg
 * and stamps Session.LastUpdate. Some handlers write to Session.Cfg as soon as a control changes,
 * so those values change before OK is pressed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Obsalin
{
    public partial class FrmBrideBexSetting : Sunny.UI.UIEditForm
    {
        /// <summary>
        /// Shared settings holder; the OK, checkbox, phone-format and prefix handlers write into
        /// its Cfg directly rather than into a copy.
        /// </summary>
        private AppSession Session;
        /// <summary>
        /// Stays false until Load has filled the controls, so the change events fired while SetCfg
        /// assigns values do not rebuild the preview early.
        /// </summary>
        private bool SdhInit;
        private IContainer components = null;
        private Sunny.UI.UITabControl Tab1;
        private TabPage TabOptions;
        private TabPage TabFilters;
        private Sunny.UI.UITextBox FilterUrls;
        private Sunny.UI.UILabel LblFilterUrls;
        private Sunny.UI.UILabel LblSecond1;
        private Sunny.UI.UITextBox IntervalListMin;
        private Sunny.UI.UILabel LblIntervalList;
        private Sunny.UI.UILabel LblDash1;
        private Sunny.UI.UITextBox IntervalListMax;
        private Sunny.UI.UILabel LblDash2;
        private Sunny.UI.UITextBox IntervalNextPageMax;
        private Sunny.UI.UILabel LblSecond2;
        private Sunny.UI.UITextBox IntervalNextPageMin;
        private Sunny.UI.UILabel LblIntervalNextPage;
        private Sunny.UI.UILabel LblDash3;
        private Sunny.UI.UITextBox IntervalDetailMax;
        private Sunny.UI.UILabel LblSecond3;
        private Sunny.UI.UITextBox IntervalDetailMin;
        private Sunny.UI.UILabel LblIntervalDetail;
        private Sunny.UI.UISymbolButton BtnReset;
        private Sunny.UI.UITextBox Password;
        private Sunny.UI.UILabel LblPassword;
        private Sunny.UI.UITextBox Username;
        private Sunny.UI.UILabel LblUsername;
        private Sunny.UI.UILabel LblLogin;
        private Sunny.UI.UILabel LblInterval;
        private Sunny.UI.UILabel LblOptions;
        private Sunny.UI.UICheckBox IsSaveOnlyHasPhone;
        private Sunny.UI.UILabel FilterPhoneInitialInfo;
        private Sunny.UI.UITextBox FilterPhoneInitial;
        private Sunny.UI.UILabel LblPhoneFormat;
        private Sunny.UI.UILabel LblFilterPhoneInitial;
        private Sunny.UI.UIComboBox PhoneFormat;

        /// <summary>
        /// The login label and input boxes are created but kept disabled. The tab pages take the
        /// form's background colour. The form registers in App.TranslateForms and applies its text
        /// once.
        /// </summary>
        public FrmBrideBexSetting(AppSession session)
        {
            SdhInit = false;
            InitializeComponent();
            LblLogin.Enabled = false;
            LblPassword.Enabled = false;
            LblUsername.Enabled = false;
            Password.Enabled = false;
            Username.Enabled = false;
            Session = session;
            TabOptions.BackColor = BackColor;
            TabFilters.BackColor = BackColor;
            App.TranslateForms.Add(this);
            TranslateForm();
        }

        /// <summary>
        /// Copies the format to Session.Cfg on every change, including the changes made by SetCfg
        /// during Load or Reset. The preview is rebuilt only after init.
        /// </summary>
        private void PhoneFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            Session.Cfg.PhoneFormat = PhoneFormat.Text;
            if (SdhInit) SetFilterPhoneInitial();
        }

        /// <summary>
        /// Order matters: fill the controls first, then raise the flag, then build the preview once
        /// from the loaded values.
        /// </summary>
        private void FrmBrideBexSetting_Load(object sender, EventArgs e)
        {
            SetCfg(Session.Cfg);
            SdhInit = true;
            SetFilterPhoneInitial();
        }

        /// <summary>
        /// Fills the controls with a fresh AppSettings, without saving them. The phone format and
        /// checkbox handlers still push their new values into Session.Cfg right away.
        /// </summary>
        private void BtnReset_Click(object sender, EventArgs e)
        {
            SetCfg(new AppSettings());
        }

        private void IsSaveOnlyHasPhone_CheckedChanged(object sender, EventArgs e)
        {
            Session.Cfg.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Set to 1, 2 and 3 as the save moves through its stages.
            int n = 0;
            try
            {
                n = 1;
                Session.Cfg.PhoneFormat = PhoneFormat.Text;
                Session.Cfg.FilterPhoneInitial = FilterPhoneInitial.Text;
                n = 2;
                // Each interval box whose text equals one fixed literal is swapped for another
                // fixed literal before the integer parsing below.
                if (IntervalListMin.Text == "剨") IntervalListMin.Text = "華";
                if (IntervalListMax.Text == "堀") IntervalListMax.Text = "ඐ";
                if (IntervalNextPageMin.Text == "竊") IntervalNextPageMin.Text = "ᆘ";
                if (IntervalNextPageMax.Text == "ǧ") IntervalNextPageMax.Text = "鸪";
                if (IntervalDetailMin.Text == "䠇") IntervalDetailMin.Text = "ക";
                if (IntervalDetailMax.Text == "\uECDD") IntervalDetailMax.Text = "둙";
                // Drops one trailing character from the URL filter when it matches a fixed
                // literal.
                if (StringHelper.Right(FilterUrls.Text, 1) == "탤") FilterUrls.Text = StringHelper.Left(FilterUrls.Text, FilterUrls.Text.Length - 1);
                n = 3;
                Session.Cfg.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
                // Convert.ToInt32 throws on text that is not a number. In that case the catch
                // swallows the error, fields assigned before the failing box keep their new
                // values, later fields stay unchanged, and LastUpdate is not set.
                Session.Cfg.IntervalListMin = Convert.ToInt32(IntervalListMin.Text);
                Session.Cfg.IntervalListMax = Convert.ToInt32(IntervalListMax.Text);
                Session.Cfg.IntervalNextPageMin = Convert.ToInt32(IntervalNextPageMin.Text);
                Session.Cfg.IntervalNextPageMax = Convert.ToInt32(IntervalNextPageMax.Text);
                Session.Cfg.IntervalDetailMin = Convert.ToInt32(IntervalDetailMin.Text);
                Session.Cfg.IntervalDetailMax = Convert.ToInt32(IntervalDetailMax.Text);
                Session.Cfg.FilterUrls = FilterUrls.Text;
                Session.LastUpdate = DateTime.UtcNow;
            }
            catch (Exception ex)
            {
                App.Debug(string.Format("", n, ex.Message), "");
            }
        }

        private void FilterPhoneInitial_TextChanged(object sender, EventArgs e)
        {
            if (SdhInit) SetFilterPhoneInitial();
        }

        /// <summary>
        /// Copies each setting into its control. The assignments fire the controls' change
        /// handlers; after init, the FilterPhoneInitial assignment can rebuild the preview.
        /// </summary>
        public void SetCfg(AppSettings cfg)
        {
            FilterPhoneInitial.Text = cfg.FilterPhoneInitial;
            PhoneFormat.SelectedIndex = PhoneFormat.FindStringExact(cfg.PhoneFormat);
            IsSaveOnlyHasPhone.Checked = cfg.IsSaveOnlyHasPhone;
            IntervalListMin.Text = cfg.IntervalListMin.ToString();
            IntervalListMax.Text = cfg.IntervalListMax.ToString();
            IntervalNextPageMin.Text = cfg.IntervalNextPageMin.ToString();
            IntervalNextPageMax.Text = cfg.IntervalNextPageMax.ToString();
            IntervalDetailMin.Text = cfg.IntervalDetailMin.ToString();
            IntervalDetailMax.Text = cfg.IntervalDetailMax.ToString();
            FilterUrls.Text = cfg.FilterUrls;
        }

        /// <summary>
        /// All captions come from the current BaseConfig&lt;CT&gt; instance. The form title, the
        /// options tab and the options label share the same string.
        /// </summary>
        public void TranslateForm()
        {
            CT uc = Sunny.UI.BaseConfig<CT>.Current;
            Text = uc.Options;
            TabOptions.Text = uc.Options;
            TabFilters.Text = uc.Filters;
            LblLogin.Text = uc.Login;
            LblUsername.Text = uc.Username;
            LblPassword.Text = uc.Password;
            LblOptions.Text = uc.Options;
            IsSaveOnlyHasPhone.Text = uc.IsSaveOnlyHasPhone;
            LblInterval.Text = uc.Interval;
            LblIntervalList.Text = uc.GetList;
            LblIntervalNextPage.Text = uc.NextPage;
            LblIntervalDetail.Text = uc.GetDetail;
            LblSecond1.Text = uc.Seconds;
            LblSecond2.Text = uc.Seconds;
            LblSecond3.Text = uc.Seconds;
            LblFilterUrls.Text = uc.FilterBlockedUrls;
            BtnReset.Text = uc.ResetDefault;
        }

        /// <summary>
        /// Builds the preview text and stores the cleaned filter in Session.Cfg. Every occurrence
        /// of one fixed literal is removed from the filter text. The prefix is the part of the
        /// phone-format text between two fixed markers. The filter text is split on a separator,
        /// and each piece becomes prefix + piece + a fixed suffix; the results are joined with a
        /// fixed joiner. For example, prefix P and pieces a and b give "Pa"+suffix, joiner,
        /// "Pb"+suffix.
        /// </summary>
        public void SetFilterPhoneInitial()
        {

            string s = "";
            try
            {
                FilterPhoneInitial.Text = FilterPhoneInitial.Text.Replace("烇", "");
                Session.Cfg.FilterPhoneInitial = FilterPhoneInitial.Text;
                // If either the format or the filter is empty, s stays empty and the label shows
                // only the fixed literal and the translated hint.
                if (!string.IsNullOrEmpty(PhoneFormat.Text) && !string.IsNullOrEmpty(FilterPhoneInitial.Text))
                {
                    string prefix = StringHelper.GetBetween(PhoneFormat.Text, "⢼", "⦼");
                    if (!string.IsNullOrEmpty(FilterPhoneInitial.Text))
                    {
                        string[] initials = FilterPhoneInitial.Text.Split(new[] { "귗" }, StringSplitOptions.None);
                        List<string> prefixes = new List<string>();
                        foreach (string item in initials)
                        {
                            prefixes.Add(prefix + item + "ᐝᐝ");
                        }
                        s = string.Join("熏熃", prefixes);
                    }
                }
            }
            catch (Exception ex)
            {
                App.Debug("SetFilterPhoneInitial: " + ex.Message, "");
            }
            // This runs even after an exception, showing whatever s held at that point.
            FilterPhoneInitialInfo.Text = s + "촼촲" + Sunny.UI.BaseConfig<CT>.Current.PhoneInitial;
        }

        /// <summary>
        /// Frees the designer's component container, if one was created, before the base form
        /// cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
