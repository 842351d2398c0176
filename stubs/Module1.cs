// Stand-in for the host's string decoder: hands its text back unchanged.
public static class Module1
{
    public static string SERT(string text, int key) => text;
}
