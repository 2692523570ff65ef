using System.Collections.Generic;
using System.Linq;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.Models.Filters
{
    /// <summary>
    /// The report's event filter: the recorder events named in ReportEvents, with their acronyms
    /// and the system mode acronyms from ReportFilters.txt and the user's saved selection. Built
    /// once, on first use.
    /// </summary>
    public class EventsFilter
    {
        private const string SelectionFileName = "EventsFilter.txt";

        private static readonly object mLock = new object();
        private static EventsFilter mInstance;

        private readonly List<EventInfoXML> mEvents = new List<EventInfoXML>();

        public static EventsFilter INSTANCE
        {
            get
            {
                lock (mLock)
                {
                    return mInstance ?? (mInstance = new EventsFilter());
                }
            }
        }

        public IEnumerable<EventInfoXML> EventsList => mEvents;

        /// <summary>
        /// Acronyms of the system modes (event 15 values), shown in the tabular view.
        /// </summary>
        public Dictionary<byte, string> SystemModesAcronymn { get; } = new Dictionary<byte, string>();

        private EventsFilter()
        {
            // E;event id;acronym and M;system mode;acronym
            var acronyms = ReportFiltersFile.Read("E").ToDictionary(f => int.Parse(f[1]), f => f[2]);
            foreach (var mode in ReportFiltersFile.Read("M"))
                SystemModesAcronymn[byte.Parse(mode[1])] = mode[2];

            var saved = ReportFiltersFile.LoadSelections(SelectionFileName);

            foreach (var reportEvent in ReportEvents.GetVELNOLOREventsList.OrderBy(e => e.Key))
            {
                var info = new EventInfoXML { ID = reportEvent.Key, Name = reportEvent.Value };
                if (acronyms.TryGetValue(info.ID, out string acronym))
                    info.Acronym = acronym;
                if (saved.TryGetValue(info.ID, out bool selected))
                    info.Selected = selected;
                mEvents.Add(info);
            }
        }

        public EventInfoXML GetEvent(int id)
        {
            return mEvents.Find(x => x.ID == id);
        }

        /// <summary>
        /// Events the filter does not list cannot be cleared, so they always show.
        /// </summary>
        public bool IsEventSelected(int id)
        {
            var reportEvent = GetEvent(id);
            return reportEvent == null || reportEvent.Selected;
        }

        public void SelectEvent(int id, bool isSelected)
        {
            var reportEvent = GetEvent(id);
            if (reportEvent != null)
                reportEvent.Selected = isSelected;
        }

        public void SaveFilterEvents()
        {
            ReportFiltersFile.SaveSelections(SelectionFileName, mEvents.Select(e => new KeyValuePair<int, bool>(e.ID, e.Selected)));
        }
    }
}
