using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

// The program's strings by number: the embedded StringLookup.txt holds one number, a tab and its text a line.
public static class StringLookup
{
    static readonly Dictionary<int, string> table = Load();

    static Dictionary<int, string> Load()
    {
        var strings = new Dictionary<int, string>();
        using (var reader = new StreamReader(typeof(StringLookup).Assembly.GetManifestResourceStream("StringLookup.txt")))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                int tab = line.IndexOf('\t');
                strings[int.Parse(line.Substring(0, tab))] = Regex.Unescape(line.Substring(tab + 1));
            }
        }
        return strings;
    }

    public static string Get(int id)
    {
        return table[id];
    }

    public static string akh(int id)
    {
        return Get(id);
    }
}
