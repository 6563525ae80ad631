/*
 * Stores recent legend jobs, each pairing a drawing with its Excel file and the options used for
 * it.
 */
using MelteRio.Settings_Basic;
using System;
using System.Collections.Generic;

namespace MelteRio
{
    public class SettingsLegendByMultiLeaders : Settings<SettingsLegendByMultiLeaders>
    {
        public SettingsLegendByMultiLeaders() : base()
        {
            RecentFiles = new List<LegendByMultiLeadersFile>();
        }

        public List<LegendByMultiLeadersFile> RecentFiles { get; set; }
    }


    public class LegendByMultiLeadersFile : IEquatable<LegendByMultiLeadersFile>
    {
        public string AutocadFilePath { get; set; }
        public string ExcelFilePath { get; set; }
        public bool InModel { get; set; }
        public string PageLayer { get; set; }
        public bool InLayouts { get; set; }

        /// <summary>
        /// Only the drawing path is compared, so list lookups such as Contains or Remove treat two
        /// entries for the same drawing as equal whatever their other settings.
        /// </summary>
        public bool Equals(LegendByMultiLeadersFile other)
        {
            return AutocadFilePath == other.AutocadFilePath;
        }
    }
}
