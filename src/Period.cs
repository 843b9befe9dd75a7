/*
 * Holds three separate int-to-string dictionaries, each created empty per instance and exposed
 * through a property whose setter replaces the whole dictionary.
 */
using System.Collections.Generic;

namespace FenriTec
{
    class Period
    {
        private Dictionary<int, string> m_FirstDayFirstWeek = new Dictionary<int, string>();
        /// <summary>
        /// The getter returns the live dictionary, so callers adding entries change this instance
        /// directly.
        /// </summary>
        public Dictionary<int, string> FirstDayFirstWeek { get { return m_FirstDayFirstWeek; } set { m_FirstDayFirstWeek = value; } }

        private Dictionary<int, string> m_LastDayFirstWeek = new Dictionary<int, string>();
        public Dictionary<int, string> LastDayFirstWeek { get { return m_LastDayFirstWeek; } set { m_LastDayFirstWeek = value; } }

        private Dictionary<int, string> m_DaysToAnalyzeString = new Dictionary<int, string>();
        public Dictionary<int, string> DaysToAnalyzeString { get { return m_DaysToAnalyzeString; } set { m_DaysToAnalyzeString = value; } }
    }
}
