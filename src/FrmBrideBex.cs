/*
 * The worker form: Start runs one collection over the site's offers and their sellers into Session.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Obsalin.Tool;

namespace Obsalin;

public partial class FrmBrideBex : Form
{
    /// <summary>
    /// Shared by every form; Wait draws each pause from it, so the gaps between requests vary
    /// within each configured range.
    /// </summary>
    private static readonly Random Rnd = new Random();

    /// <summary>
    /// Holds the run's counters, the ids already seen, the collected leads and the log; the
    /// settings dialog is given this same object.
    /// </summary>
    public AppSession Session;

    public FrmBrideBex(Account account, dynamic frmMenu)
    {
        Session = new AppSession(account.Code, account.Id, new AppSettings());
        InitializeComponent();
        // TargetLimit exists only after InitializeComponent, so the session's limit is copied into
        // the box here.
        TargetLimit.Value = Session.TargetLimit;
        // Disposing the form sets IsStopScroll, which turns Going false, so a running Start stops
        // at its next check.
        Disposed += (s, e) => Session.IsStopScroll = true;
        ShowStatus();
    }

    public void ResetCount()
    {
        // Only the three counters are cleared; Results, ListIds and ListIdsStr stay, so a later
        // run still treats known sellers as updates.
        Session.JmlInsert = Session.JmlUpdate = Session.JmlIgnored = 0;
        ShowStatus();
    }

    /// <summary>
    /// Pages from Session.Page onward until Going turns false or a page comes back empty, handing
    /// each new offer to Collect; a caught exception ends the whole run, and IsProcessing is
    /// cleared after it too.
    /// </summary>
    public async Task Start()
    {
        Session.IsProcessing = true;
        try
        {
            // Keyword and limit are read once per run, so edits made while it runs count only from
            // the next Start.
            Session.SearchKeyword = Keyword.Text;
            Session.TargetLimit = (int)TargetLimit.Value;
            AppSettings cfg = Session.Cfg;
            while (Going())
            {
                // Session.Page is not reset, so a second Start continues after the last page
                // fetched; a response whose data member is not an array throws and ends the run.
                JArray offers = (JArray)JObject.Parse(await Get("offers/?query=" + Uri.EscapeDataString(Session.SearchKeyword) + "&page=" + Session.Page))["data"];
                // The list pause comes before the empty check, so the final empty page is also
                // followed by one wait.
                await Wait(cfg.IntervalListMin, cfg.IntervalListMax);
                if (offers.Count == 0) break;
                // Where runs lazily, so an id repeated within one page is skipped too: its first
                // copy is added to ListIds before the second is tested.
                foreach (JToken o in offers.Where(o => !Session.ListIds.Contains((string)o["id"])))
                {
                    Session.ListIds.Add((string)o["id"]);
                    Session.Targets.Add(new LeadTarget { Id = (string)o["id"], Url = (string)o["url"], UserId = (string)o["user_id"] });
                }
                // Going is checked before each seller, so the limit can stop a page part way; the
                // unvisited targets are cleared below but their ids stay in ListIds, so later
                // pages and runs never queue them again.
                foreach (LeadTarget target in Session.Targets)
                {
                    if (!Going()) break;
                    await Collect(target, cfg);
                }
                Session.Targets.Clear();
                Session.Page++;
                await Wait(cfg.IntervalNextPageMin, cfg.IntervalNextPageMax);
            }
        }
        catch (Exception ex)
        {
            // An empty file name makes Debug write to debug.log beside the program.
            App.Debug("Start: " + ex.Message, "");
            AddLog("Error: " + ex.Message);
        }
        Session.IsProcessing = false;
        ShowStatus();
    }

    /// <summary>
    /// Offers whose URL contains any blocked line are ignored without a request; otherwise the
    /// seller is fetched and kept only if it passes both phone filters.
    /// </summary>
    private async Task Collect(LeadTarget target, AppSettings cfg)
    {
        string result = "ignored";
        // Splitting on CR and LF with empty entries removed means CRLF and blank lines yield no
        // empty pattern, which would match every URL.
        if (!cfg.FilterUrls.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Any(u => target.Url.Contains(u)))
        {
            OlxUserData user = JsonConvert.DeserializeObject<OlxUser>(await Get("users/" + target.UserId + "/")).data;
            string phone = user.phone ?? "";
            // With the phone-only option on, a seller without a phone is ignored even when no
            // initials are set.
            if (!(cfg.IsSaveOnlyHasPhone && phone == "") && HasPhoneInitial(cfg, phone))
            {
                Lead lead = Session.Results.FirstOrDefault(l => l.UserId == user.id);
                // Updated only when the id is in ListIdsStr and also has a lead in Results, so two
                // offers by one seller give one insert and one update.
                if (Session.ListIdsStr.Contains(user.id) && lead != null)
                {
                    Session.JmlUpdate++;
                    result = "updated";
                }
                else
                {
                    Session.Results.Add(lead = new Lead { UserId = user.id });
                    Session.ListIdsStr.Add(user.id);
                    Session.JmlInsert++;
                    result = "inserted";
                }
                // Both branches overwrite these fields, so an updated lead shows its latest
                // offer's URL.
                lead.Name = user.name;
                lead.Phone = phone;
                lead.Url = target.Url;
            }
        }
        if (result == "ignored") Session.JmlIgnored++;
        AddLog(target.Url + ": " + result);
        ShowStatus();
        // Every offer waits the detail pause, even a blocked one that made no request.
        await Wait(cfg.IntervalDetailMin, cfg.IntervalDetailMax);
    }

    // The prefixes that SetFilterPhoneInitial previews: the format's prefix joined to each entry.
    private static bool HasPhoneInitial(AppSettings cfg, string phone)
    {
        // With no format or no initials every phone passes, an empty one included.
        if (string.IsNullOrEmpty(cfg.PhoneFormat) || string.IsNullOrEmpty(cfg.FilterPhoneInitial)) return true;
        // Example: format "Poland ⢼+48⦼" gives prefix "+48"; a format lacking either marker gives
        // "", so initials are then matched at the phone's very start.
        string prefix = StringHelper.GetBetween(cfg.PhoneFormat, "⢼", "⦼");
        // With initials "5귗6" the accepted starts are "+485" and "+486"; StringSplitOptions.None
        // keeps empty pieces, so a trailing separator adds "" and lets every phone starting with
        // the prefix alone through.
        return cfg.FilterPhoneInitial.Replace("烇", "").Split(new[] { "귗" }, StringSplitOptions.None).Any(i => phone.StartsWith(prefix + i, StringComparison.Ordinal));
    }

    /// <summary>
    /// Results survive between runs, so a new run whose limit is not above the number already held
    /// fetches nothing.
    /// </summary>
    private bool Going() => !Session.IsStopScroll && Session.Results.Count < Session.TargetLimit;

    /// <summary>
    /// Random.Next excludes its upper bound, hence max + 1: min 2, max 5 gives 2 to 5 whole
    /// seconds; 0 and 0 gives no delay.
    /// </summary>
    private static Task Wait(int min, int max) => Task.Delay(Rnd.Next(min, max + 1) * 1000);

    /// <summary>
    /// Trailing slashes are trimmed so exactly one slash precedes api/v1; an HTTP error such as 404
    /// makes WebClient throw, ending the run in Start's catch.
    /// </summary>
    private static Task<string> Get(string path) => new WebClient { Encoding = Encoding.UTF8 }.DownloadStringTaskAsync(App.OlxUrl.TrimEnd('/') + "/api/v1/" + path);

    /// <summary>
    /// The message also becomes LastProcess, which ShowStatus appends to the status line.
    /// </summary>
    private void AddLog(string message) => Session.Logs.Add(new Log { Time = DateTime.Now, Message = Session.LastProcess = message });

    private void ShowStatus()
    {
        // Start can finish after the form is disposed; this stops it touching disposed controls.
        if (IsDisposed) return;
        Status.Text = $"Inserted {Session.JmlInsert}, updated {Session.JmlUpdate}, ignored {Session.JmlIgnored}. {Session.LastProcess}";
        // Clearing the source first makes the grid rebind, so leads added to the same list appear.
        Grid.DataSource = null;
        Grid.DataSource = Session.Results;
    }

    private void BtnSettings_Click(object sender, EventArgs e)
    {
        // The dialog works on this same session object.
        using (var form = new FrmBrideBexSetting(Session)) form.ShowDialog();
    }
}
