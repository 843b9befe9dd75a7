/*
 * Plain data holder pairing an instrument symbol with its description; neither value is validated.
 */
namespace FenriTec
{
    public class FinancialInstrument
    {
        private string m_symbol;
        private string m_description;

        public string Symbol
        {
            get { return m_symbol; }
            // Any string, including null, is stored as given.
            set { m_symbol = value; }
        }
        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }
    }
}
