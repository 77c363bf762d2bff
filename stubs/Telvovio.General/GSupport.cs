// Stand-in for the maker's framework Telvovio.General: logging, temporary files and stream copying.
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

namespace Telvovio.General
{
	public interface IGLogger
	{
		void Debug(string message);
		void Debug(string format, params object[] args);
	}

	/// <summary>
	/// The log engine; the library only keeps it in an obsolete property.
	/// </summary>
	public interface IGLogEngine
	{
	}

	public static class GLogManager
	{
		/// <summary>
		/// A logger named after the class that asks for it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IGLogger CurrentClassLogger()
		{
			return new GTraceLogger(new StackFrame(1).GetMethod().DeclaringType.FullName);
		}

		class GTraceLogger : IGLogger
		{
			readonly string m_sName;

			public GTraceLogger(string name)
			{
				m_sName = name;
			}

			public void Debug(string message)
			{
				Trace.WriteLine(message, m_sName);
			}

			public void Debug(string format, params object[] args)
			{
				Debug(string.Format(format, args));
			}
		}
	}

	public static class GTempFiles
	{
		public static string GetTempDirectory()
		{
			return System.IO.Path.GetTempPath();
		}
	}

	/// <summary>
	/// A new, empty temporary file.
	/// </summary>
	public class GTempFile
	{
		readonly string m_sPath = System.IO.Path.GetTempFileName();

		public string Path
		{
			get { return m_sPath; }
		}
	}

	public static class GIOSupport
	{
		public static void CopyStream(Stream source, Stream target)
		{
			source.CopyTo(target);
		}
	}
}
