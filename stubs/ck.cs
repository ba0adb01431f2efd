// Stand-in for ck, the string table that the obfuscator builds into the released launcher.
// It decodes nothing: aib(id) gives back the id as text, and the launcher runs with those placeholders.
public static class ck
{
    public static string aib(long id)
    {
        return id.ToString();
    }
}
