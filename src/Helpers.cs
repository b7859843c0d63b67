using System;
using System.IO;
using System.Linq;

namespace ZenriNex.PathEditorPro
{
    /// <summary>
    /// Looks up the NPCs that walk a path in NpcList.txt, which ships beside the program.
    /// </summary>
    public static class Helpers
    {
        #region Fields

        // Read once, on first use. Each line is a path id, a tab and an NPC's name; a line that
        // does not start with a number is skipped.
        private static readonly Lazy<ILookup<int, string>> _npcList = new Lazy<ILookup<int, string>>(() =>
            File.ReadAllLines(Path.Combine(Path.GetDirectoryName(typeof(Helpers).Assembly.Location), "NpcList.txt"))
                .Select(line => line.Split(new[] { '\t' }, 2))
                .Where(parts => parts.Length == 2 && int.TryParse(parts[0], out _))
                .ToLookup(parts => int.Parse(parts[0]), parts => parts[1]));

        #endregion

        #region Methods

        /// <summary>
        /// The names of every NPC listed for the path, in list order, separated by ", ";
        /// NpcListUnknown when none is listed.
        /// </summary>
        public static string GetNpcStringByPath(int pathId)
        {
            var names = _npcList.Value[pathId];

            return names.Any() ? string.Join(", ", names) : Properties.Resources.NpcListUnknown;
        }

        #endregion
    }
}
