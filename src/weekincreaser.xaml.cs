/*
 * A user control whose two buttons each raise their own event with the value 1. Subscribers tell a
 * forward step from a backward one by which event fires, not by the argument.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenriTec
{
    public partial class WeekIncreaser : UserControl
    {
        public WeekIncreaser()
        {
            InitializeComponent();
        }

        public delegate void AddWeek(int addOneWeek);
        public event AddWeek RightBtnPressed;
        private void rightBtn_Click(object sender, RoutedEventArgs e)
        {
            RightBtnPressed(1);
        }

        public delegate void SubtractWeek(int subtractOneWeek);
        public event SubtractWeek LeftBtnPressed;
        private void leftBtn_Click(object sender, RoutedEventArgs e)
        {
            LeftBtnPressed(1);
        }
    }
}
