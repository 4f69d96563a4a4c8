/*
 * Holds one chart entry as a mutable record: a fill color, a description text and a numeric value,
 * plus an untyped Tag that the constructor leaves null for callers to attach their own data.
 */
using System.Drawing;

using DRAVEVIO.Robotics.Paint.TPU;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls.Charts
{
	public class ColumnChartItem 
	{
		public ColumnChartItem(Color color, string description, double value)
		{
			m_Tag = null;
			m_Color = color;
			m_Description = description;
			m_Value = value;
		}

		/// <summary>
		/// This class only stores and returns the tag and never reads it.
		/// </summary>
		private object m_Tag;
		public object Tag
		{
			get
			{
				return m_Tag;
			}
			set
			{
				m_Tag = value;
			}
		}

		private string m_Description;
		public string Description
		{
			get
			{
				return m_Description;
			}
			set
			{
				m_Description = value;
			}
		}

		private double m_Value;
		public double Value
		{
			get
			{
				return m_Value;
			}
			set
			{
				m_Value = value;
			}
		} 

		private System.Drawing.Color m_Color;
		public System.Drawing.Color Color
		{
			get
			{
				return m_Color;
			}
			set
			{
				m_Color = value;
			}
		}
	}
}
