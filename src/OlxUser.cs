/*
 * Wraps a marketplace user record whose fields sit under data.
 */

namespace Obsalin
{
    public class OlxUser
    {
        public OlxUserData data { get; set; }
    }
}
