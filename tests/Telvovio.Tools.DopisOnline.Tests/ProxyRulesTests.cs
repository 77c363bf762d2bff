/*
 * Unit tests for the argument rules of the proxy's request, file, payment slip, address, position
 * and scan types, for date parsing of evaluation results and for building the HTTP proxy from the
 * client's settings. No server is contacted: each test builds objects directly and checks either
 * the stored value or the exception type. Request fills every argument with a valid value, so each
 * test changes only the field under test.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Telvovio.General;
using Telvovio.General.ApplicationInterface;
using Telvovio.Tools.DopisOnline;
using Telvovio.Tools.DopisOnline.Proxy;
using Xunit;

namespace Telvovio.Tools.DopisOnline.Tests
{
	public class ProxyRulesTests
	{
		/// <summary>
		/// Short non-empty content used as file data; empty arrays are rejected with
		/// GArgumentNullException.
		/// </summary>
		static readonly byte[] Pdf = { 0x25, 0x50, 0x44, 0x46 };

		/// <summary>
		/// Files are named dopis0.pdf, dopis1.pdf and so on, which keeps every name within the
		/// length and extension rules.
		/// </summary>
		static List<GOdesSoubor> Files(int count)
		{
			List<GOdesSoubor> files = new List<GOdesSoubor>();
			for (int i = 0; i < count; i++)
			{
				files.Add(new GOdesSoubor(Pdf, "dopis" + i + ".pdf"));
			}
			return files;
		}

		/// <summary>
		/// Named optional parameters let a test set only the value it checks; files default to one
		/// valid file.
		/// </summary>
		static GOdeslaniRequest Request(int typVyplatneho = 1, short typTisku = 0, bool tiskPoukazky = false, short typOds = 1, short typAdr = 1,
			byte[] logo = null, string odsPsc = "11000", string adrPsc = "12000", short typVyhodnoceni = 0, string doplnInfoOdes3 = "", List<GOdesSoubor> files = null)
		{
			return new GOdeslaniRequest(typVyplatneho, typTisku, false, tiskPoukazky, typOds, typAdr,
				"", logo, "Firma", "", "Ulice", "1", "", "Praha", odsPsc,
				"", "", "Jan Novak", "Dlouha", "2", "", "Brno", "", adrPsc, "CZ", "",
				null, false, "", typVyhodnoceni, "", "", "", "", doplnInfoOdes3, "", "", "", files ?? Files(1));
		}

		/// <summary>
		/// Each row puts just one code out of range: typVyplatneho 0, typTisku 3, typOds 5, typAdr
		/// 4, typVyhodnoceni 6.
		/// </summary>
		[Theory]
		[InlineData(0, 0, 1, 1, 0)]
		[InlineData(1, 3, 1, 1, 0)]
		[InlineData(1, 0, 5, 1, 0)]
		[InlineData(1, 0, 1, 4, 0)]
		[InlineData(1, 0, 1, 1, 6)]
		public void RequestRejectsCodesOutOfRange(int typVyplatneho, short typTisku, short typOds, short typAdr, short typVyhodnoceni)
		{
			Assert.Throws<GArgumentOutOfRangeException>(() => Request(typVyplatneho, typTisku, typOds: typOds, typAdr: typAdr, typVyhodnoceni: typVyhodnoceni));
		}

		[Fact]
		public void RequestKeepsTextLimitsPerField()
		{
			// Limits differ per field: the recipient's postcode keeps 10 characters while the
			// sender's postcode rejects 6, and the third extra sender line keeps 65 and rejects
			// 66.
			Assert.Equal("1234567890", Request(adrPsc: "1234567890").AdrPsc);
			Assert.Throws<GArgumentOutOfRangeException>(() => Request(odsPsc: "123456"));
			Assert.Equal(65, Request(doplnInfoOdes3: new string('x', 65)).DoplnInfoOdesilatele3.Length);
			Assert.Throws<GArgumentOutOfRangeException>(() => Request(doplnInfoOdes3: new string('x', 66)));
		}

		[Fact]
		public void RequestNeedsPaymentSlipOnlyWhenSlipsArePrinted()
		{
			Assert.Null(Request().Poukazka);
			// Asking to print payment slips while giving no slip fails with GException.
			Assert.Throws<GException>(() => Request(tiskPoukazky: true));
		}

		[Fact]
		public void RequestTakesOneToEightFiles()
		{
			Assert.Equal(8, Request(files: Files(8)).Soubory.Count);
			// The short overload with a null file list fails as a null argument.
			Assert.Throws<GArgumentNullException>(() => new GOdeslaniRequest(1, 0, false, false, 1, 1, "", null, "", "", "", "", "", "", "",
				"", "", "", "", "", "", "", "", "", "", null, null));
			Assert.Throws<GArgumentOutOfRangeException>(() => Request(files: Files(0)));
			Assert.Throws<GArgumentOutOfRangeException>(() => Request(files: Files(9)));
		}

		[Fact]
		public void RequestLimitsTheLogoAsBase64Text()
		{
			// Base64 turns 75 bytes into 100 characters, which is accepted; 76 bytes become 104
			// characters, which is rejected.
			Assert.Equal(100, Request(logo: new byte[75]).OdsObrazek.Length);
			Assert.Throws<GArgumentOutOfRangeException>(() => Request(logo: new byte[76]));
		}

		[Theory]
		[InlineData(-5, 0)]
		[InlineData(2, 0)]
		[InlineData(0, 7)]
		[InlineData(0, -1)]
		public void FileRejectsPrintAndConversionTypesOutOfRange(short typTisku, short typKonverze)
		{
			// In this overload the conversion type comes first and the print type second; the rows
			// reject print types -5 and 2 and conversion types 7 and -1.
			Assert.Throws<GArgumentOutOfRangeException>(() => new GOdesSoubor(typKonverze, typTisku, Pdf, "dopis.pdf", ""));
		}

		[Fact]
		public void FileTakesPdfNamesOfFiveToSeventyCharacters()
		{
			// The extension check ignores case, and a null MIME type is stored as "".
			GOdesSoubor file = new GOdesSoubor(1, 1, Pdf, "A.PDF", null);
			Assert.Equal((1, 1, ""), (file.TypKonverze, file.TypTisku, file.MimeType));
			// The two-argument constructor sets the print type to -1.
			Assert.Equal(-1, new GOdesSoubor(Pdf, "a.pdf").TypTisku);
			// ".pdf" has 4 characters and 67 + 4 = 71 characters is too long, so both names fail
			// the 5 to 70 range; a wrong extension fails with GException.
			Assert.Throws<GArgumentOutOfRangeException>(() => new GOdesSoubor(Pdf, ".pdf"));
			Assert.Throws<GArgumentOutOfRangeException>(() => new GOdesSoubor(Pdf, new string('a', 67) + ".pdf"));
			Assert.Throws<GException>(() => new GOdesSoubor(Pdf, "dopis.doc"));
			Assert.Throws<GArgumentNullException>(() => new GOdesSoubor(new byte[0], "dopis.pdf"));
		}

		[Fact]
		public void PaymentSlipLimitsAmountAndFields()
		{
			// The amount is kept as invariant text, "12345.5", and null fields become "".
			GOdesPoukazka slip = new GOdesPoukazka(12345.5m, null, "123", "0100", "42", null, null, null, null, null, null, null);
			Assert.Equal(("12345.5", "", ""), (slip.Castka, slip.PredcisliUctu, slip.Odesilatel.Adr1));
			Assert.Equal("", new GOdesPoukazka(GDecimal.Null, null, null, null, null, null, null, null, null, null, null, null).Castka);
			// 123456.78 goes over the amount limit, and the five-character "01000" goes over the
			// four characters allowed in the fourth field.
			Assert.Throws<GArgumentException>(() => new GOdesPoukazka(123456.78m, null, null, null, null, null, null, null, null, null, null, null));
			Assert.Throws<GArgumentException>(() => new GOdesPoukazka(1m, null, null, "01000", null, null, null, null, null, null, null, null));
		}

		[Fact]
		public void AddressLinesTakeUpToThirtyFiveCharacters()
		{
			// Each line takes up to 35 characters; null lines become "".
			GOdesAdresa address = new GOdesAdresa(new string('a', 35), null, "Praha", null);
			Assert.Equal((35, "", "Praha", ""), (address.Adr1.Length, address.Adr2, address.Adr3, address.Adr4));
			Assert.Throws<GArgumentException>(() => new GOdesAdresa(null, null, null, new string('a', 36)));
		}

		/// <summary>
		/// Each row pushes one value just outside 0 to 280.
		/// </summary>
		[Theory]
		[InlineData(-1, 0, 0, 0)]
		[InlineData(0, 281, 0, 0)]
		[InlineData(0, 0, 281, 0)]
		[InlineData(0, 0, 0, -1)]
		public void PositionRejectsValuesOutside0To280(int x, int y, int sirka, int vyska)
		{
			Assert.Throws<GArgumentOutOfRangeException>(() => new GOdesPozice(x, y, sirka, vyska));
		}

		[Fact]
		public void PositionKeepsValuesAtTheBounds()
		{
			GOdesPozice position = new GOdesPozice(0, 280, 10, 280);
			Assert.Equal((0, 280, 10, 280), (position.X, position.Y, position.Sirka, position.Vyska));
		}

		[Fact]
		public void ScanTakesPdfAndJpegNamedFiles()
		{
			// JPEG names are accepted whatever their case; a null MIME type becomes ""; a png name
			// fails with GException.
			Assert.Equal(("a.jpg", ""), (new GVyhodnoceniSken(Pdf, "a.jpg", null).JmenoSouboru, new GVyhodnoceniSken(Pdf, "a.jpg", null).MimeType));
			Assert.Equal("image/jpeg", new GVyhodnoceniSken(Pdf, "scan.JPEG", "image/jpeg").MimeType);
			Assert.Throws<GArgumentNullException>(() => new GVyhodnoceniSken(new byte[0], "scan.pdf"));
			Assert.Throws<GArgumentException>(() => new GVyhodnoceniSken(Pdf, ".pdf"));
			Assert.Throws<GException>(() => new GVyhodnoceniSken(Pdf, "scan.png"));
		}

		[Fact]
		public void EvaluationDateIsReadFromEightDigits()
		{
			// Only eight digits in yyyyMMdd form are parsed; other text or null gives the null
			// date, and month 13 is rethrown as a GException around ArgumentOutOfRangeException.
			Assert.Equal(new DateTime(2024, 3, 15), GVyhodnoceniResponse.VytvorDatum("20240315").BaseValue);
			Assert.True(GVyhodnoceniResponse.VytvorDatum("2024-03-15").IsNull);
			Assert.True(GVyhodnoceniResponse.VytvorDatum(null).IsNull);
			GException error = Assert.Throws<GException>(() => GVyhodnoceniResponse.VytvorDatum("20241315"));
			Assert.IsType<ArgumentOutOfRangeException>(error.InnerException);
		}

		static IWebProxy Proxy(string address, int typAuth)
		{
			// The client is cast to IGHttpProxyFactory to reach CreateWebProxy.
			return ((IGHttpProxyFactory)new GDopisOnLineAPI("http://127.0.0.1/", "user", "secret", address, "proxyuser", "proxypass", typAuth)).CreateWebProxy();
		}

		[Fact]
		public void ProxyFollowsTheAuthenticationMode()
		{
			// Mode 1 uses the proxy user and password that were passed in, mode 2 uses the default
			// credentials and mode 0 gives no proxy; an address that cannot be read is rejected in
			// mode 1.
			WebProxy withUser = (WebProxy)Proxy("http://proxy.test:3128", 1);
			NetworkCredential credential = (NetworkCredential)withUser.Credentials;
			Assert.Equal(("proxy.test", 3128, "proxyuser", "proxypass"), (withUser.Address.Host, withUser.Address.Port, credential.UserName, credential.Password));
			Assert.Same(CredentialCache.DefaultCredentials, ((WebProxy)Proxy("http://proxy.test:3128", 2)).Credentials);
			Assert.Null(Proxy("http://proxy.test:3128", 0));
			Assert.Throws<GException>(() => Proxy("no proxy address", 1));
		}

		[Fact]
		public void ClientNeedsUrlLoginAndPassword()
		{
			// A null URL or password fails as a null argument, while a URL with an ftp scheme
			// fails with GException.
			Assert.Throws<GArgumentNullException>(() => new GDopisOnLineAPI(null, "user", "secret"));
			Assert.Throws<GArgumentNullException>(() => new GDopisOnLineAPI("http://127.0.0.1/", "user", null, "", "", "", 0));
			Assert.Throws<GException>(() => new GDopisOnLineAPI("ftp://127.0.0.1/", "user", "secret"));
		}
	}
}
