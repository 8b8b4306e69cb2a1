using System.IO;
using IniParser;
using IniParser.Model;

namespace Ini
{
    /// <summary>
    /// Reads and writes single values of an ini file ([Section] Key=Value). A missing file,
    /// section or key reads as ""; writing creates them.
    /// </summary>
    public class IniFile
    {
        public string path;

        public IniFile(string INIPath)
        {
            path = INIPath;
        }

        public void IniWriteValue(string Section, string Key, string Value)
        {
            FileIniDataParser parser = new FileIniDataParser();
            IniData data = File.Exists(path) ? parser.ReadFile(path) : new IniData();
            data[Section][Key] = Value;
            // Written as Key=Value, the way the station's ini files are laid out.
            data.Configuration.AssigmentSpacer = "";
            parser.WriteFile(path, data);
        }

        public string IniReadValue(string Section, string Key)
        {
            if (!File.Exists(path))
                return "";
            IniData data = new FileIniDataParser().ReadFile(path);
            return data[Section][Key] ?? "";
        }
    }
}
