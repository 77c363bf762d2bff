/*
 * Integration tests that run the DopisOnline client against a local ApiServer on a free loopback
 * port and check each job's result end to end. One ServerFixture is created for the whole class,
 * so every test shares the server, its log and its stored shipments. Tests therefore make each
 * letter's text unique so that the server's duplicate check never links two tests, and they assert
 * on their own shipment's id or posting number rather than on list sizes. Archive and ready-file
 * tests write to fresh GUID-named temp directories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using DopisOnlineServer;
using Telvovio.General;
using Telvovio.Tools.DopisOnline.Proxy;
using Xunit;

namespace Telvovio.Tools.DopisOnline.Tests
{
	/// <summary>
	/// One stand-in server for all the jobs: it also holds port 80 for the XRG SSL service, whose
	/// path is run once here so that XrgCall's 800 ms are not spent on a cold start.
	/// </summary>
	public sealed class ServerFixture : IDisposable
	{
		public readonly StringWriter Output = new StringWriter();
		public readonly string Url;
		readonly ApiServer m_oServer;

		/// <summary>
		/// Created once per test class and disposed after its last test.
		/// </summary>
		public ServerFixture()
		{
			// Binding to port 0 lets the OS pick a free port; the listener is stopped straight
			// away so that ApiServer can bind that same port.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			Url = "http://127.0.0.1:" + port;
			// Synchronized wraps Output so that writes from server threads are serialized;
			// XrgCallReachesTheService reads this log.
			m_oServer = new ApiServer(port, "user", "secret", TextWriter.Synchronized(Output));
			m_oServer.Start();
			using (HttpClient client = new HttpClient())
			{
				// EnsureSuccessStatusCode throws if the warm-up fails, which makes fixture
				// creation, and so every test in the class, fail early.
				client.PostAsync("http://localhost/wsssl486/ssl.asmx", new StringContent("<warmup/>", Encoding.UTF8, "text/xml")).Result.EnsureSuccessStatusCode();
			}
		}

		public void Dispose()
		{
			m_oServer.Dispose();
		}
	}

	/// <summary>
	/// IClassFixture makes xUnit pass the one shared ServerFixture to each test instance; each
	/// instance builds its own API client with the valid login.
	/// </summary>
	public class ApiJobTests : IClassFixture<ServerFixture>
	{
		readonly ServerFixture m_oServer;
		readonly GDopisOnLineAPI m_oApi;

		public ApiJobTests(ServerFixture server)
		{
			m_oServer = server;
			m_oApi = new GDopisOnLineAPI(server.Url, "user", "secret");
		}

		/// <summary>
		/// Each call returns a new, empty directory, so archive and ready-file tests never see each
		/// other's files.
		/// </summary>
		static string TempDir()
		{
			return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
		}

		/// <summary>
		/// A letter of a unique text, so that the server's duplicate check never joins two tests.
		/// </summary>
		static GOdeslaniRequest Letter(string adrUlice, short typVyhodnoceni, params GOdesSoubor[] files)
		{
			// With no files given, one generated PDF with a GUID in its text is used, which keeps
			// the letter unique.
			if (files.Length == 0)
			{
				files = new[] { new GOdesSoubor(0, MiniPdf.Create("Dopis " + Guid.NewGuid()), "dopis.pdf") };
			}
			return new GOdeslaniRequest(1, 0, false, false, 1, 1, "", null, "Firma", "", "Hlavni", "1", "", "Praha", "11000",
				"", "", "Jan Novak", adrUlice, "2", "", "Brno", "", "60200", "CZ", "ADR123",
				null, false, "", typVyhodnoceni, "", "ODS456", "", "", "", "", "", "", files.ToList());
		}

		/// <summary>
		/// The default street gives an ordinary letter; EvaluatesDelivery passes an empty street
		/// instead.
		/// </summary>
		GOdeslaniResponse Send(string adrUlice = "Dlouha")
		{
			return m_oApi.OdeslaniZasilky(Letter(adrUlice, 1));
		}

		/// <summary>
		/// Each call writes the same XML, with the PDF embedded as Base64, into a new directory, so
		/// repeated calls give equal content under different paths.
		/// </summary>
		static string ReadyFile(byte[] pdf)
		{
			string path = Path.Combine(TempDir(), "vlastni.xml");
			File.WriteAllText(path, "<dataroot><adrosoba>Eva</adrosoba><soubory><soubor name=\"a.pdf\"><typtisku>1</typtisku><dataSoubor>"
				+ Convert.ToBase64String(pdf) + "</dataSoubor></soubor></soubory></dataroot>");
			return path;
		}

		[Fact]
		public void SendsLetterBuiltFromRequest()
		{
			// The first file is three pages with print type 1 and the second is two pages with
			// print type 0.
			GOdeslaniResponse response = m_oApi.OdeslaniZasilky(Letter("Dlouha", 1,
				new GOdesSoubor(1, MiniPdf.Create("1 " + Guid.NewGuid(), "2", "3"), "oboustranny.pdf"),
				new GOdesSoubor(0, MiniPdf.Create("4", "5"), "jednostranny.pdf")));

			Assert.False(response.IdZasilky.IsNullOrEmpty);
			Assert.Matches("^[A-Z]{2}[0-9]{9}CZ$", response.PodaciCislo.ToString());
			// The test expects five pages in total, the 3 + 2 pages of the two files, on four
			// sheets, with the posting date set to today.
			Assert.Equal(("5", "4", DateTime.Today), (response.PocetStranek.ToString(), response.PocetListu.ToString(), response.DatumPodani.BaseValue));
			// Positions follow the order of the file list, starting at 1.
			Assert.Equal(new[] { "oboustranny.pdf/1/1", "jednostranny.pdf/2/0" }, response.Soubory.Select(f => f.JmenoSouboru + "/" + f.Pozice + "/" + f.TypTisku));
		}

		[Fact]
		public void SendsReadyFileWithAndWithoutDuplicateCheck()
		{
			byte[] pdf = MiniPdf.Create("Vlastni " + Guid.NewGuid(), "2");
			string ready = ReadyFile(pdf);
			// The first send creates a new shipment.
			GOdeslaniResponse first = m_oApi.OdeslaniZasilky(ready, "", File.OpenRead(ready));
			// The fourth argument true turns on the duplicate check: the same content must return
			// the first shipment's id and posting number with a sheet count of 1.
			GOdeslaniResponse duplicate = m_oApi.OdeslaniZasilky(ReadyFile(pdf), "", File.OpenRead(ReadyFile(pdf)), true);
			// Without the flag, identical content creates a new shipment.
			GOdeslaniResponse again = m_oApi.OdeslaniZasilky(ReadyFile(pdf), "", File.OpenRead(ReadyFile(pdf)));

			Assert.Equal((first.IdZasilky.ToString(), first.PodaciCislo.ToString(), "1"), (duplicate.IdZasilky.ToString(), duplicate.PodaciCislo.ToString(), duplicate.PocetListu.ToString()));
			Assert.NotEqual(first.IdZasilky.ToString(), again.IdZasilky.ToString());
			Assert.True(File.Exists(ready), "the caller's own file is kept");
		}

		[Fact]
		public void ServerErrorsReachTheCallerNamingTheirSection()
		{
			// A file whose bytes are not a PDF must fail with a message that names the
			// 'pdfsoubory' section and the file.
			GNonFatalException notPdf = Assert.Throws<GNonFatalException>(() =>
				m_oApi.OdeslaniZasilky(Letter("Dlouha", 0, new GOdesSoubor(Encoding.ASCII.GetBytes("no pdf " + Guid.NewGuid()), "spatny.pdf"))));
			Assert.Contains("'pdfsoubory'", notPdf.Message);
			Assert.Contains("spatny.pdf", notPdf.Message);

			// A wrong password fails in the 'prenos' section.
			GNonFatalException login = Assert.Throws<GNonFatalException>(() => new GDopisOnLineAPI(m_oServer.Url, "user", "wrong").OdeslaniZasilky(Letter("Dlouha", 0)));
			Assert.Contains("'prenos'", login.Message);
		}

		[Fact]
		public void ListsShipmentsByIdAndByDate()
		{
			GOdeslaniResponse sent = Send();

			// Passing true with an id and a null date gives the detailed record: state 1 and one
			// PRIJETI operation.
			GZasilkaInfo byId = Assert.Single(m_oApi.PrehledZasilek(sent.IdZasilky, new GDate(), true));
			Assert.Equal((sent.PodaciCislo.ToString(), (short)1, "dopis.pdf"), (byId.PodaciCislo.ToString(), byId.StavZasilky, byId.Soubory[0].JmenoSouboru.ToString()));
			Assert.Equal("PRIJETI", Assert.Single(byId.Operace).TypSluzby.ToString());

			// Other tests' shipments from today may also appear in the date listing, so this one
			// is picked out by id; here the state comes back as -1 and no operations are listed.
			GZasilkaInfo byDate = m_oApi.PrehledZasilek(new GString(20), new GDate(DateTime.Today)).Single(z => z.IdZasilky.ToString() == sent.IdZasilky.ToString());
			Assert.Equal((-1, 0), (byDate.StavZasilky, byDate.Operace.Count));

			// An empty id together with a null date is rejected.
			Assert.Throws<GNonFatalException>(() => m_oApi.PrehledZasilek(new GString(20), new GDate()));
		}

		[Fact]
		public void GetsPostingReceipt()
		{
			GOdeslaniResponse sent = Send();
			// Latin1 maps each byte to one char, so the string length equals the byte count of the
			// PDF.
			string receipt = new StreamReader(m_oApi.PodaciListek(sent.PodaciCislo), Encoding.Latin1).ReadToEnd();
			Assert.StartsWith("%PDF-", receipt);
			Assert.Contains("Podaci cislo: " + sent.PodaciCislo, receipt);
			Assert.Contains("Jan Novak", receipt);

			// Once ArchivePath is set, the receipt is returned as a FileStream in that directory;
			// the assertion expects ArchivePath to come back ending in a separator.
			m_oApi.ArchivePath = TempDir();
			using (Stream archived = m_oApi.PodaciListek(sent.PodaciCislo))
			{
				Assert.Equal(m_oApi.ArchivePath, Path.GetDirectoryName(((FileStream)archived).Name) + Path.DirectorySeparatorChar);
				// Reading one byte more than the receipt's length checks that the archived file
				// holds exactly the same bytes and nothing after them.
				Assert.Equal(Encoding.Latin1.GetBytes(receipt), new BinaryReader(archived).ReadBytes(receipt.Length + 1));
			}
		}

		[Fact]
		public void GetsCodeList()
		{
			CiselnikyDataSet iso = m_oApi.CiselnikTypu(GDopisOnLineAPI.DopisOnlineCiselnikEnum.iso);
			// The ISO list has one row per code; the eu column is read as int.
			System.Data.DataRow cz = iso.Ciselnik.Select("kod = 'CZ'").Single();
			Assert.Equal(("Česká republika", 1), ((string)cz["popis"], (int)cz["eu"]));
		}

		[Fact]
		public void CancelsShipmentOnce()
		{
			GOdeslaniResponse sent = Send();
			// Cancelling sets the state to 9 and appends a STORNO operation; the HKP query reports
			// the same state.
			m_oApi.StornoZasilky(sent.IdZasilky);

			GZasilkaInfo listed = Assert.Single(m_oApi.PrehledZasilek(sent.IdZasilky, new GDate(), true));
			Assert.Equal((9, "STORNO"), (listed.StavZasilky, listed.Operace.Last().TypSluzby.ToString()));
			Assert.Equal("9", m_oApi.HkpStavZasilky(null, sent.IdZasilky).StavKod.ToString());
			// A second cancel of the same shipment is refused with error code -10.
			Assert.Contains("Kód[-10]", Assert.Throws<GNonFatalException>(() => m_oApi.StornoZasilky(sent.IdZasilky)).Message);
		}

		[Fact]
		public void EvaluatesDelivery()
		{
			// The empty street makes the server report the letter as undelivered, with one reason
			// (id 1) dated today and one PDF scan.
			GOdeslaniResponse sent = Send("");
			GVyhodnoceniResponse evaluation = m_oApi.VyhodnoceniZasilky(sent.IdZasilky);

			Assert.Equal((sent.PodaciCislo.ToString(), DateTime.Today, "ADR123", "ODS456"),
				(evaluation.PodaciCislo.ToString(), evaluation.DatumZaznamu.BaseValue, evaluation.CarKodAdresata.ToString(), evaluation.CarKodOdesilatele.ToString()));
			GVyhodnoceniNedorucen reason = Assert.Single(evaluation.Vyhodnoceni);
			Assert.Equal((1, DateTime.Today), (reason.IdDuvodu, reason.Datum.BaseValue));
			GVyhodnoceniSken scan = Assert.Single(evaluation.Soubory);
			Assert.Equal("application/pdf", scan.MimeType);
			Assert.Contains("Nedoruceno", Encoding.Latin1.GetString(scan.Data));

			// An unknown shipment id is reported as an error.
			Assert.Throws<GNonFatalException>(() => m_oApi.VyhodnoceniZasilky("999999"));
		}

		[Fact]
		public void GetsHkpState()
		{
			GOdeslaniResponse sent = Send();
			GHkpDatZprava state = m_oApi.HkpStavZasilky(new GString(10), sent.IdZasilky);

			Assert.Equal((sent.IdZasilky.ToString(), "1", sent.PodaciCislo.ToString()), (state.ID.ToString(), state.StavKod.ToString(), state.PodaciCislo.ToString()));
			// Prices are expected with two decimals.
			Assert.Equal(("26.00", "4.50"), (state.CenaPostovne.ToString(), state.CenaSluzby.ToString()));
			GHkpSoubor file = Assert.Single(state.Soubory);
			Assert.Equal(("dopis.pdf", DateTime.Today), (file.JmenoSouboru.ToString(), file.DatumKonverze.BaseValue));
		}

		[Fact]
		public void DownloadsHkpScans()
		{
			byte[] pdf = MiniPdf.Create("Sken " + Guid.NewGuid());
			GOdeslaniResponse sent = m_oApi.OdeslaniZasilky(Letter("Dlouha", 0, new GOdesSoubor(pdf, "sken.pdf")));
			GHkpSken scans = m_oApi.HkpStazeniSkenu(null, sent.IdZasilky);

			Assert.Equal((sent.PodaciCislo.ToString(), "sken.pdf"), (scans.PodaciCislo.ToString(), Assert.Single(scans.Soubory).JmenoSouboru.ToString()));
			// The downloaded scan must be byte for byte the PDF that was sent.
			Assert.Equal(pdf, scans.Soubory[0].DataSoubor);
		}

		[Fact]
		public void XrgCallReachesTheService()
		{
			string dir = TempDir();
			File.WriteAllText(Path.Combine(dir, "request.xml"), "<?xml version=\"1.0\"?><PridatSoubor><Nazev>dopis.pdf</Nazev></PridatSoubor>");
			File.WriteAllBytes(Path.Combine(dir, "dopis.pdf"), MiniPdf.Create("XRG"));

			// A call without an attachment is logged as 0 bytes; the second call must log the
			// attachment's file length.
			m_oApi.XrgCall(Path.Combine(dir, "request.xml"), false, null);
			m_oApi.XrgCall(Path.Combine(dir, "request.xml"), true, Path.Combine(dir, "dopis.pdf"));

			Assert.Contains("XRG SSL received PridatSoubor with an attachment of 0 bytes", m_oServer.Output.ToString());
			Assert.Contains("XRG SSL received PridatSoubor with an attachment of " + new FileInfo(Path.Combine(dir, "dopis.pdf")).Length + " bytes", m_oServer.Output.ToString());
		}

		[Fact]
		public void ArchivePathReceivesRequestAndResponse()
		{
			m_oApi.ArchivePath = TempDir();
			GOdeslaniResponse sent = Send();

			// A send writes a request XML, a request text file and a response XML, each named with
			// the Odeslani prefix.
			string[] names = Directory.GetFiles(m_oApi.ArchivePath).Select(Path.GetFileName).ToArray();
			Assert.Contains(names, n => n.StartsWith("Odeslani.") && n.EndsWith(".Request.xml"));
			Assert.Contains(names, n => n.StartsWith("Odeslani.") && n.EndsWith(".Request.txt"));
			string response = File.ReadAllText(Directory.GetFiles(m_oApi.ArchivePath, "Odeslani.*.Response.xml").Single());
			Assert.Contains("<podaci_cislo>" + sent.PodaciCislo + "</podaci_cislo>", response);
		}
	}
}
