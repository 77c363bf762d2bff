// Stand-in for the maker's framework Telvovio.General: the value types that the library calls.
using System;
using System.Globalization;

namespace Telvovio.General
{
	/// <summary>
	/// Marker of the framework's objects.
	/// </summary>
	public interface IGObject
	{
	}

	/// <summary>
	/// Text value; an empty GString holds no value.
	/// </summary>
	public class GString
	{
		string m_sValue;

		public GString(ushort capacity)
		{
		}

		public static implicit operator GString(string value)
		{
			return new GString(0) { m_sValue = value };
		}

		public bool IsNullOrEmpty
		{
			get { return string.IsNullOrEmpty(m_sValue); }
		}

		public string BaseValueTrimmed
		{
			get { return m_sValue == null ? null : m_sValue.Trim(); }
		}

		public override string ToString()
		{
			return m_sValue ?? "";
		}
	}

	/// <summary>
	/// Date without time; the parameterless constructor gives the null date.
	/// </summary>
	public class GDate
	{
		public static readonly GDate Null = new GDate();
		DateTime? m_Value;

		public GDate()
		{
		}

		public GDate(DateTime value)
		{
			m_Value = value.Date;
		}

		public bool IsNull
		{
			get { return m_Value == null; }
		}

		public DateTime BaseValue
		{
			get { return m_Value.Value; }
		}

		public static GDate Parse(string value)
		{
			return new GDate(DateTime.Parse(value, CultureInfo.InvariantCulture));
		}

		public override string ToString()
		{
			return IsNull ? "" : BaseValue.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// Date and time; the parameterless constructor gives the null value.
	/// </summary>
	public class GDateTime
	{
		public static readonly GDateTime Null = new GDateTime();
		DateTime? m_Value;

		public static GDateTime Parse(string value)
		{
			return new GDateTime { m_Value = DateTime.Parse(value, CultureInfo.InvariantCulture) };
		}

		public override string ToString()
		{
			return m_Value == null ? "" : m_Value.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// Decimal number; the parameterless constructor gives the null value.
	/// </summary>
	public class GDecimal
	{
		public static readonly GDecimal Null = new GDecimal();
		decimal? m_Value;

		public bool IsNull
		{
			get { return m_Value == null; }
		}

		public static implicit operator GDecimal(decimal value)
		{
			return new GDecimal { m_Value = value };
		}

		public override string ToString()
		{
			return m_Value == null ? "" : m_Value.Value.ToString(CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// 16-bit whole number; the parameterless constructor gives the null value.
	/// </summary>
	public class GInt16
	{
		public static readonly GInt16 Null = new GInt16();
		short? m_Value;

		public static GInt16 Parse(string value)
		{
			return new GInt16 { m_Value = short.Parse(value, CultureInfo.InvariantCulture) };
		}

		public override string ToString()
		{
			return m_Value == null ? "" : m_Value.Value.ToString(CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// 32-bit whole number, stored in a DataSet as int.
	/// </summary>
	public class GInt32
	{
		int m_Value;

		public static GInt32 Parse(string value)
		{
			return new GInt32 { m_Value = int.Parse(value, CultureInfo.InvariantCulture) };
		}

		public static implicit operator int(GInt32 value)
		{
			return value.m_Value;
		}

		public override string ToString()
		{
			return m_Value.ToString(CultureInfo.InvariantCulture);
		}
	}
}
