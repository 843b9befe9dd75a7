// Stand-in for the Calteren decade web service, whose generated client MainUI creates.
// The remote service no longer exists: this in-process replacement answers the same calls
// from the data file SymbolNodeNavigationTableAll.csv beside the exe, with no network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CalterenDecadeWebWSAugust162011
{
    public class CalterenDecadeWebWSAugust162011
    {
        /// <summary>
        /// The strip's weeks run from Monday 3 January 2000 to Friday 31 December 2010.
        /// </summary>
        const int NUMBER_OF_WEEKS = 574;
        static readonly DateTime FIRST_MONDAY = new DateTime(2000, 1, 3);
        const string DATE_FORMAT = "yyyy-MM-dd";
        const string SYMBOL_TABLE = "SymbolNodeNavigationTableAll";
        static readonly object trackingLock = new object();

        public string[] GetTradeWeeksFirstDayFirstWeek()
        {
            return TradeWeeks(0, 1);
        }

        public string[] GetTradeWeeksEndTradeWeekFormatted()
        {
            return TradeWeeks(4, 1);
        }

        public string[] GetTradeWeeksDaysToAnalyzeString()
        {
            return TradeWeeks(0, 5);
        }

        /// <summary>
        /// For each week, the dates of its trading days firstDay to firstDay + days - 1,
        /// counted from its Monday, joined by spaces.
        /// </summary>
        static string[] TradeWeeks(int firstDay, int days)
        {
            string[] weeks = new string[NUMBER_OF_WEEKS];
            for (int week = 0; week < NUMBER_OF_WEEKS; week++)
            {
                DateTime monday = FIRST_MONDAY.AddDays(7 * week);
                weeks[week] = string.Join(" ", Enumerable.Range(firstDay, days).Select(d => monday.AddDays(d).ToString(DATE_FORMAT)));
            }
            return weeks;
        }

        public string[] GetSymbols(string view, string column, string text)
        {
            List<string[]> table = ReadTable(view);
            int columnIndex = Array.IndexOf(table[0], column);
            return table.Skip(1).Select(row => row[columnIndex])
                .Where(value => value.StartsWith(text, StringComparison.OrdinalIgnoreCase)).ToArray();
        }

        public string[] GetDescriptions(string[] symbols)
        {
            Dictionary<string, string[]> rows = Rows();
            return symbols.Select(symbol => symbol + "," + (rows.ContainsKey(symbol) ? rows[symbol][1] : "")).ToArray();
        }

        /// <summary>
        /// The symbols whose weekly changes over weeks firstWeek to lastWeek (from 1, both
        /// included) are nearest to the symbol's by the sum of squared differences, nearest first.
        /// </summary>
        public string[] GetSimilarSymbolsLongTerm(string symbol, int count, int firstWeek, int lastWeek)
        {
            Dictionary<string, string[]> rows = Rows();
            if (!rows.ContainsKey(symbol))
            {
                return new string[0];
            }
            double[] target = WeeklyChanges(rows[symbol]);
            return rows.Keys
                .OrderBy(other => other != symbol)
                .ThenBy(other => Distance(target, WeeklyChanges(rows[other]), firstWeek, lastWeek))
                .Take(count).ToArray();
        }

        static double Distance(double[] a, double[] b, int firstWeek, int lastWeek)
        {
            double sum = 0;
            for (int week = firstWeek - 1; week < lastWeek; week++)
            {
                sum += (a[week] - b[week]) * (a[week] - b[week]);
            }
            return sum;
        }

        /// <summary>
        /// close / previous week's close - 1, and 0 for the first week.
        /// </summary>
        static double[] WeeklyChanges(string[] row)
        {
            double[] closes = row[2].Split(' ').Select(c => double.Parse(c, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            return closes.Select((close, week) => week == 0 ? 0 : close / closes[week - 1] - 1).ToArray();
        }

        public void InsertSearchTracking(Guid id, DateTime when, string symbol, DateTime firstDay, DateTime lastDay)
        {
            string line = string.Join(",", id, when.ToString("s"), symbol, firstDay.ToString(DATE_FORMAT), lastDay.ToString(DATE_FORMAT));
            lock (trackingLock)
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SearchTracking.csv"), line + Environment.NewLine);
            }
        }

        /// <summary>
        /// The symbol table's rows keyed by their symbol.
        /// </summary>
        static Dictionary<string, string[]> Rows()
        {
            return ReadTable(SYMBOL_TABLE).Skip(1).ToDictionary(row => row[0]);
        }

        /// <summary>
        /// The header and rows of the data file named after the view, without its comment lines.
        /// </summary>
        static List<string[]> ReadTable(string view)
        {
            return File.ReadLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, view + ".csv"))
                .Where(line => !line.StartsWith("#")).Select(line => line.Split(',')).ToList();
        }
    }
}
