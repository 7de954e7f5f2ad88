// Replacement for the property-list helper: hands on to the plist-cil package. The game's tables
// are dict/array/integer/string, mapped to Hashtable/ArrayList/int/string.
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using Claunia.PropertyList;

public static class PListManager
{
    public static Hashtable ParsePlist(string text)
    {
        return (Hashtable)ToTable(PropertyListParser.Parse(Encoding.UTF8.GetBytes(text)));
    }

    public static void SavePlistToFile(string path, Hashtable plist)
    {
        PropertyListParser.SaveAsXml(ToPlist(plist), new FileInfo(path));
    }

    static object ToTable(NSObject value)
    {
        NSDictionary dict = value as NSDictionary;
        if (dict != null)
        {
            Hashtable table = new Hashtable();
            foreach (string key in dict.Keys) table[key] = ToTable(dict[key]);
            return table;
        }
        NSArray array = value as NSArray;
        if (array != null) return new ArrayList(array.Select(ToTable).ToList());
        NSNumber number = value as NSNumber;
        // Reals and booleans are NSNumber too in plist-cil, so they come back as int here.
        if (number != null) return number.ToInt();
        return value.ToString();
    }

    static NSObject ToPlist(object value)
    {
        Hashtable table = value as Hashtable;
        if (table != null)
        {
            NSDictionary dict = new NSDictionary();
            foreach (DictionaryEntry entry in table) dict.Add((string)entry.Key, ToPlist(entry.Value));
            return dict;
        }
        IList list = value as IList;
        if (list != null) return new NSArray(list.Cast<object>().Select(ToPlist).ToArray());
        return NSObject.Wrap(value);
    }
}
