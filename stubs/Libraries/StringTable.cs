// Stand-in for the maker's hidden string table (StringTable): not the real library. The add-in's hidden strings
// are not decoded and no text is put in their place: every id gives the token "S" + id.
namespace StringTable
{
    public static class StringTable
    {
        public static string GetString(int id)
        {
            return "S" + id;
        }

        public static string GetToString(int id)
        {
            return "S" + id;
        }
    }
}
