/*
 * Code-behind for a WPF user control with no extra logic.
 */
using System.Windows.Controls;

namespace FenriTec
{
    public partial class FinancialInstrumentItem : UserControl
    {
        public FinancialInstrumentItem()
        {
            // Builds the control's XAML-defined content.
            InitializeComponent();
        }

    }
}
