// Stand-in for the obfuscator's string table, which is not part of this program. It decodes
// nothing: each number gives a placeholder of its own, made from the number.
internal static class StringTable
{
    public static string DecodeString(int id)
    {
        return "String" + id;
    }
}
