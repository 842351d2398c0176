/*
 * Drives the plug-in end to end against the local offers server on a free loopback port, creating
 * and using every form on one shared thread. Plugin builds a plug-in with zero pauses and sets
 * keyword and limit through private fields; Start launches a run and Finish pumps messages until
 * IsProcessing clears or thirty seconds pass. The cases check collected names and counters, each
 * filter, the limit, stopping, an unreachable site and the settings dialog's load, save and reset.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Obsalin;
using Obsalin.Tool;
using Xunit;

public class PluginTests
{
    /// <summary>
    /// Static initialisers run in order, so the address exists before the server starts on it.
    /// </summary>
    static readonly string Site = FreeUrl();
    static readonly HttpListener SiteServer = OlxSite.Start(Site);

    // Mono's Windows Forms serves one UI thread well: every test's forms live on this one.
    static readonly BlockingCollection<Action> UiWork = new BlockingCollection<Action>();
    /// <summary>
    /// LongRunning gives the loop its own thread; it runs queued actions one at a time until the
    /// collection ends.
    /// </summary>
    static readonly Task UiLoop = Task.Factory.StartNew(() => { foreach (Action a in UiWork.GetConsumingEnumerable()) a(); }, TaskCreationOptions.LongRunning);

    /// <summary>
    /// Binding port 0 makes the system pick a free port, which is read and then released.
    /// </summary>
    static string FreeUrl()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return $"http://127.0.0.1:{port}/";
    }

    /// <summary>
    /// Blocks the test thread until the action has run on the UI thread; GetResult rethrows its
    /// exception, so a failed assert fails the test.
    /// </summary>
    static void Ui(Action body)
    {
        var done = new TaskCompletionSource<bool>();
        UiWork.Add(() => { try { body(); done.SetResult(true); } catch (Exception e) { done.SetException(e); } });
        done.Task.GetAwaiter().GetResult();
    }

    /// <summary>
    /// GetField returns null for an unknown name, so a misspelt field throws here.
    /// </summary>
    static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

    static AppPlugin Plugin(int limit = 10)
    {
        // App.OlxUrl is static, so each plug-in sets it again.
        App.OlxUrl = Site;
        var plugin = new AppPlugin(new Account { Code = "A", Id = "7" }, null);
        AppSettings cfg = plugin.FrmPlugin.Session.Cfg;
        // All six pauses zero make every Wait a zero-second delay.
        cfg.IntervalListMin = cfg.IntervalListMax = cfg.IntervalNextPageMin = cfg.IntervalNextPageMax = cfg.IntervalDetailMin = cfg.IntervalDetailMax = 0;
        Field<TextBox>(plugin.FrmPlugin, "Keyword").Text = "bike";
        // Set on the control because Start copies it into the session.
        Field<NumericUpDown>(plugin.FrmPlugin, "TargetLimit").Value = limit;
        return plugin;
    }

    static AppSession Finish(AppPlugin plugin)
    {
        AppSession s = plugin.FrmPlugin.Session;
        DateTime end = DateTime.Now.AddSeconds(30);
        while (s.IsProcessing && DateTime.Now < end) Application.DoEvents();
        Assert.False(s.IsProcessing);
        return s;
    }

    [Fact]
    public void PluginCollectsCountsResetsAndStops() => Ui(() =>
    {
        AppPlugin plugin = Plugin();
        Assert.Equal("A詛7", plugin.Name());
        Assert.Contains(plugin.FrmPlugin, plugin.PluginForm().Controls.Cast<Control>());
        // Start returns at its first await; Finish drives it to the end.
        plugin.Start();
        AppSession s = Finish(plugin);
        Assert.Equal("Anna +48500100200|Bogdan +48600300400|Celina |Dmytro +380671234567", string.Join("|", s.Results.Select(l => l.Name + " " + l.Phone)));
        // Six offers visited, none ignored: two repeat a seller, giving 4 inserts and 2 updates.
        Assert.Equal((4, 2, 0), (s.JmlInsert, s.JmlUpdate, s.JmlIgnored));
        plugin.ResetCount();
        Assert.Equal((0, 0, 0), (s.JmlInsert, s.JmlUpdate, s.JmlIgnored));

        plugin = Plugin();
        plugin.Start();
        // Stop before any seller is fetched must leave Results empty and the form disposed.
        plugin.Stop();
        s = Finish(plugin);
        Assert.True(plugin.FrmPlugin.IsDisposed);
        Assert.Empty(s.Results);
    });

    /// <summary>
    /// Row 3: initials 5 and 6 under prefix +48 keep Anna and Bogdan and ignore two offers; row 4:
    /// limit 2 stops Going once two leads are held, so none is ignored.
    /// </summary>
    [Theory]
    [InlineData("o6", false, "", "", 10, "Anna Bogdan Celina", 1)]
    [InlineData("", true, "", "", 10, "Anna Bogdan Dmytro", 1)]
    [InlineData("", false, "Poland ⢼+48⦼", "5귗6", 10, "Anna Bogdan", 2)]
    [InlineData("", false, "", "", 2, "Anna Bogdan", 0)]
    public void RunAppliesTheFiltersAndTheLimit(string filterUrls, bool onlyPhone, string format, string initials, int limit, string names, int ignored) => Ui(() =>
    {
        AppPlugin plugin = Plugin(limit);
        AppSettings cfg = plugin.FrmPlugin.Session.Cfg;
        (cfg.FilterUrls, cfg.IsSaveOnlyHasPhone, cfg.PhoneFormat, cfg.FilterPhoneInitial) = (filterUrls, onlyPhone, format, initials);
        plugin.Start();
        AppSession s = Finish(plugin);
        Assert.Equal(names, string.Join(" ", s.Results.Select(l => l.Name)));
        Assert.Equal(ignored, s.JmlIgnored);
    });

    [Fact]
    public void UnreachableSiteEndsTheRunWithALoggedError() => Ui(() =>
    {
        AppPlugin plugin = Plugin();
        // An unused port makes the first request fail, so the error is logged and ends the status
        // line.
        App.OlxUrl = FreeUrl();
        plugin.Start();
        AppSession s = Finish(plugin);
        Assert.Empty(s.Results);
        Assert.StartsWith("Error", s.Logs.Last().Message);
        Assert.Contains("Error", Field<Label>(plugin.FrmPlugin, "Status").Text);
    });

    [Fact]
    public void SettingsDialogShowsEditsAndResetsTheSettings() => Ui(() =>
    {
        var session = new AppSession("A", "7", new AppSettings { IntervalListMax = 9, FilterUrls = "o6" });
        var form = new FrmBrideBexSetting(session);
        form.Show();
        Assert.Equal("9", Field<TextBox>(form, "IntervalListMax").Text);
        Assert.Equal("o6", Field<TextBox>(form, "FilterUrls").Text);

        Field<ComboBox>(form, "PhoneFormat").SelectedIndex = 0;
        Field<TextBox>(form, "FilterPhoneInitial").Text = "5귗6";
        // Format +48 with initials 5 and 6 must preview +485 and +486.
        string preview = Field<Label>(form, "FilterPhoneInitialInfo").Text;
        Assert.StartsWith("+485", preview);
        Assert.Contains("+486", preview);

        Field<TextBox>(form, "IntervalListMin").Text = "3";
        // An unparsable minimum must come back as 1 and add a debug.log line.
        Field<TextBox>(form, "IntervalDetailMin").Text = "x";
        string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "debug.log");
        long before = File.Exists(log) ? new FileInfo(log).Length : 0;
        Field<Button>(form, "btnOK").PerformClick();
        AppSettings cfg = session.Cfg;
        Assert.Equal(("Poland ⢼+48⦼", "5귗6", 3, 1), (cfg.PhoneFormat, cfg.FilterPhoneInitial, cfg.IntervalListMin, cfg.IntervalDetailMin));
        Assert.True(new FileInfo(log).Length > before);

        // Reset must restore IntervalListMax 5 and empty FilterUrls in the boxes.
        Field<Button>(form, "BtnReset").PerformClick();
        Assert.Equal("5", Field<TextBox>(form, "IntervalListMax").Text);
        Assert.Equal("", Field<TextBox>(form, "FilterUrls").Text);
    });
}
