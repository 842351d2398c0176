/*
 * One collected seller, filled by Collect and listed in the grid.
 */
namespace Obsalin;

public class Lead
{
    public string UserId { get; set; }
    public string Name { get; set; }
    public string Phone { get; set; }
    public string Url { get; set; }
}
