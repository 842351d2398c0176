/*
 * The seller's id, name and phone read from the users response.
 */
namespace Obsalin;

public class OlxUserData
{
    public string id { get; set; }
    public string name { get; set; }
    public string phone { get; set; }
}
