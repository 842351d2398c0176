/*
 * Holds the captions the forms show, each with an English default; through BaseConfig<CT> one
 * shared instance is reachable as CT.Current, and every property has a setter, so other code can
 * replace any caption.
 */
namespace Obsalin;

/// <summary>The texts the forms show.</summary>
public class CT : Sunny.UI.BaseConfig<CT>
{
    public string Options { get; set; } = "Options";
    public string Filters { get; set; } = "Filters";
    public string Login { get; set; } = "Login";
    public string Username { get; set; } = "Username";
    public string Password { get; set; } = "Password";
    /// <summary>
    /// Labels the option that makes Collect ignore sellers whose phone is empty.
    /// </summary>
    public string IsSaveOnlyHasPhone { get; set; } = "Save only sellers with a phone";
    public string Interval { get; set; } = "Interval";
    public string GetList { get; set; } = "Get list";
    public string GetDetail { get; set; } = "Get detail";
    public string NextPage { get; set; } = "Next page";
    public string Seconds { get; set; } = "seconds";
    /// <summary>
    /// One URL a line matches how Collect reads FilterUrls, splitting it on CR and LF.
    /// </summary>
    public string FilterBlockedUrls { get; set; } = "Blocked URLs (one a line)";
    public string ResetDefault { get; set; } = "Reset default";
    public string PhoneInitial { get; set; } = "Phone initials";
}
