// Stand-in for the maker's framework Telvovio.General: the HTTP client factory and the service
// catalogue that hands it out.
using System.Net;
using Telvovio.General.ApplicationInterface;

namespace Telvovio.General
{
	public interface IGHttpClientFactory
	{
		WebRequest CreateWebRequest(string url, IGHttpProxyFactory proxyFactory);
	}
}

namespace Telvovio.General.ApplicationInterface
{
	/// <summary>
	/// Gives the proxy for the requests of its owner; null means no proxy of its own.
	/// </summary>
	public interface IGHttpProxyFactory
	{
		IWebProxy CreateWebProxy();
	}
}

namespace Telvovio.General.ApplicationServer
{
	public static class GServiceCatalog
	{
		public static T Mediate<T>()
		{
			return (T)(object)new GHttpClientFactory();
		}

		class GHttpClientFactory : IGHttpClientFactory
		{
			public WebRequest CreateWebRequest(string url, IGHttpProxyFactory proxyFactory)
			{
				HttpWebRequest request = WebRequest.CreateHttp(url);
				IWebProxy proxy = proxyFactory.CreateWebProxy();
				if (proxy != null)
				{
					request.Proxy = proxy;
				}
				return request;
			}
		}
	}
}
