// Stand-in for the maker's framework Telvovio.General: its exceptions. The first number is the place
// where the error was raised, the second the code of a message catalogue that is not part of this
// project, so the message is made of the numbers and the arguments.
using System;

namespace Telvovio.General
{
	public class GException : Exception
	{
		public GException(string message)
			: base(message)
		{
		}

		public GException(int place, int messageCode, params object[] args)
			: this(place, messageCode, null, args)
		{
		}

		public GException(int place, int messageCode, Exception inner, params object[] args)
			: base(string.Format("[{0}] {1}: {2}", place, messageCode, string.Join("; ", args)), inner)
		{
		}

		protected GException(int place, string paramName)
			: base(string.Format("[{0}] {1}", place, paramName))
		{
		}
	}

	public class GNonFatalException : GException
	{
		public GNonFatalException(int place, int messageCode, params object[] args)
			: base(place, messageCode, args)
		{
		}
	}

	public class GNotImplementedException : GException
	{
		public GNotImplementedException(int place, int messageCode)
			: base(place, messageCode)
		{
		}
	}

	public class GArgumentException : GException
	{
		public GArgumentException(string paramName)
			: base(paramName)
		{
		}

		public GArgumentException(int place, string paramName)
			: base(place, paramName)
		{
		}

		public GArgumentException(int place, int messageCode)
			: base(place, messageCode)
		{
		}
	}

	public class GArgumentNullException : GException
	{
		public GArgumentNullException(int place, string paramName)
			: base(place, paramName)
		{
		}
	}

	public class GArgumentOutOfRangeException : GException
	{
		public GArgumentOutOfRangeException(int place, string paramName)
			: base(place, paramName)
		{
		}

		public GArgumentOutOfRangeException(int place, int messageCode)
			: base(place, messageCode)
		{
		}
	}
}
