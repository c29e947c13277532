/*
 * Holds the number formatting options: decimal precision, decimal separator and column separator.
 */
namespace QUATEZO
{
	public class QUATEZO_Settings
	{
		protected int _decprecision;
		protected string _decseparator;
		protected string _colseparator;

		public int DecimalPrecision
		{
			get { return _decprecision; }
			set { _decprecision = value; }
		}

		/// <summary>
		/// Copies all three fields from sets, so later assignments to sets' properties do not
		/// change this instance.
		/// </summary>
		public virtual void SetValues(QUATEZO_Settings sets)
		{
			_decprecision = sets._decprecision;
			_decseparator = sets._decseparator;
			_colseparator = sets._colseparator;
		}

		public string DecimalSeparator
		{
			get { return _decseparator; }
			set { _decseparator = value; }
		}

		public string ColumnSeparator
		{
			get { return _colseparator; }
			set { _colseparator = value; }
		}
	}
}
