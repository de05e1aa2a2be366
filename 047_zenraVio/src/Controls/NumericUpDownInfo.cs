/*
 * A plain holder of a spinner's maximum, minimum, current value and step.
 */
namespace zenraVio.Controls
{
	public class NumericUpDownInfo
	{
		private int m_iMaxValue		= 0;
		private int m_iMinValue		= 0;
		private int m_iValue		= 0;
		private int m_iIncrement	= 0;

		public int MaxValue
		{
			get{ return m_iMaxValue; }
			set{ m_iMaxValue = value; }
		}

		public int MinValue
		{
			get{ return m_iMinValue; }
			set{ m_iMinValue = value; }
		}

		public int Value
		{
			get{ return m_iValue; }
			set{ m_iValue = value; }
		}

		public int Increment
		{
			get{ return m_iIncrement; }
			set{ m_iIncrement = value; }
		}

		/// <summary>
		/// Values are stored as given: nothing checks that min is at most max or clamps the value.
		/// Note that the max comes before the min.
		/// </summary>
		public NumericUpDownInfo( 
			int iMaxValue, 
			int iMinValue, 
			int iValue, 
			int iIncrement )
		{
			m_iMaxValue		= iMaxValue;
			m_iMinValue		= iMinValue;
			m_iValue		= iValue;
			m_iIncrement	= iIncrement;
		}
	}
}
