/*
 * Holds a point count that raises change notifications so bound views refresh.
 */
using System.ComponentModel;

namespace FenriTec
{
    public class DataView : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts at 10 until a setter call replaces it.
        /// </summary>
        int pointCount = 10;
        public int PointCount
        {
            set
            {
                // Assigning the current value again changes nothing and raises no event, which
                // avoids needless refreshes.
                if (pointCount != value)
                {
                    pointCount = value;
                    Notify("PointCount");
                }
            }
            get
            {
                return pointCount;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        void Notify(string propertyName)
            {
                // With no subscribers the event field is null, so the null check skips raising it.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
     }
}
