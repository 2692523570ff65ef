using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Renritia.Common;

namespace VELNOLOR.Models.Filters
{
    /// <summary>
    /// Reads ReportFilters.txt, the data file shipped beside the program with what no table of
    /// the program holds (sensor graph colours, event and system mode acronyms), and saves or
    /// loads the user's filter selections under the program's Preferences folder.
    /// </summary>
    internal static class ReportFiltersFile
    {
        internal const string DataFileName = "ReportFilters.txt";

        /// <summary>
        /// The fields of every line of the given kind ("S", "E" or "M"); '#' starts a comment.
        /// </summary>
        internal static List<string[]> Read(string kind)
        {
            string path = Path.Combine(AppContext.BaseDirectory, DataFileName);
            return File.ReadAllLines(path)
                .Select(line => line.Split('#')[0].Trim())
                .Where(line => line.Length > 0)
                .Select(line => line.Split(';').Select(f => f.Trim()).ToArray())
                .Where(fields => fields[0] == kind)
                .ToList();
        }

        internal static string SelectionFilePath(string fileName)
        {
            return Path.Combine(Members.AppDataFolder, "Preferences", fileName);
        }

        /// <summary>
        /// Saved selections as id → selected; empty when nothing was saved yet.
        /// </summary>
        internal static Dictionary<int, bool> LoadSelections(string fileName)
        {
            var selections = new Dictionary<int, bool>();
            string path = SelectionFilePath(fileName);
            if (!File.Exists(path))
                return selections;

            foreach (var fields in File.ReadAllLines(path).Select(line => line.Split(';')))
            {
                if (fields.Length == 2 && int.TryParse(fields[0], out int id))
                    selections[id] = fields[1].Trim() == "1";
            }
            return selections;
        }

        internal static void SaveSelections(string fileName, IEnumerable<KeyValuePair<int, bool>> selections)
        {
            string path = SelectionFilePath(fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, selections.Select(s => s.Key + ";" + (s.Value ? "1" : "0")));
        }
    }
}
