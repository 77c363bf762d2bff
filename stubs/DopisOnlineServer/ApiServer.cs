// Stand-in for the DopisOnline API server and the local XRG SSL service: keeps its shipments in
// memory, accepts only the login it was started with and prints one line per request.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace DopisOnlineServer
{
	public class ApiServer : IDisposable
	{
		/// <summary>
		/// The stand-in's own rates: postage for each shipment and the service price of each sheet.
		/// </summary>
		const decimal Postovne = 26.00m;
		const decimal CenaListu = 4.50m;
		const decimal SazbaDph = 0.21m;
		/// <summary>
		/// States of a shipment in the listing (stav) and in the HKP data message (stav_kod).
		/// </summary>
		const int StavPrijata = 1;
		const int StavStornovana = 9;

		readonly HttpListener m_oListener = new HttpListener();
		readonly string m_sLogin;
		readonly string m_sPassword;
		readonly TextWriter m_oOut;
		readonly List<Shipment> m_oShipments = new List<Shipment>();
		readonly XElement m_oCiselniky = XElement.Load(Path.Combine(AppContext.BaseDirectory, "ciselniky.xml"));
		Thread m_oThread;
		volatile bool m_bStopped;

		class Shipment
		{
			public int Id;
			public string PodaciCislo;
			public DateTime Prijato;
			public byte[] Obsah;
			public string XmlSoubor;
			public XElement Request;
			public List<(string Name, int TypTisku, byte[] Data)> Soubory = new List<(string, int, byte[])>();
			public int Stranek;
			public int Listu;
			public bool Stornovana;
			public List<(string Typ, string Nazev, DateTime Kdy)> Operace = new List<(string, string, DateTime)>();

			public string this[string name]
			{
				get { return (string)Request.Element(name) ?? ""; }
			}

			public decimal Sluzby
			{
				get { return Listu * CenaListu; }
			}
		}

		public ApiServer(int port, string login, string password, TextWriter output)
		{
			m_sLogin = login;
			m_sPassword = password;
			m_oOut = output;
			m_oListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			m_oListener.Prefixes.Add("http://localhost:80/wsssl486/");
		}

		public void Start()
		{
			m_oListener.Start();
			m_oThread = new Thread(Serve) { IsBackground = true };
			m_oThread.Start();
		}

		public void Dispose()
		{
			m_bStopped = true;
			m_oListener.Close();
		}

		void Serve()
		{
			while (m_oListener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = m_oListener.GetContext();
				}
				catch (Exception) when (m_bStopped || !m_oListener.IsListening)
				{
					return;
				}
				try
				{
					Handle(context);
				}
				catch (Exception exp)
				{
					m_oOut.WriteLine("{0} -> 500 {1}", context.Request.Url.AbsolutePath, exp.Message);
					context.Response.StatusCode = 500;
					context.Response.Close();
				}
			}
		}

		void Handle(HttpListenerContext context)
		{
			byte[] body;
			using (MemoryStream buffer = new MemoryStream())
			{
				context.Request.InputStream.CopyTo(buffer);
				body = buffer.ToArray();
			}
			string path = context.Request.Url.AbsolutePath;
			if (path == "/wsssl486/ssl.asmx")
			{
				Reply(context, path, Xrg(context.Request.ContentType, body));
				return;
			}
			Dictionary<string, string> form = path.EndsWith("donApi.php") ? Multipart(context.Request.ContentType, body) : Form(body);
			bool loginOk = form.GetValueOrDefault("user") == m_sLogin && form.GetValueOrDefault("password") == m_sPassword;
			XElement spatnyLogin = Chyba(-1, "Chybné přihlášení");
			lock (m_oShipments)
			{
				switch (path)
				{
					case "/dopisonline/donApi.php":
						Reply(context, path, Odeslani(form, loginOk));
						break;
					case "/dopisonline/donPrehledZak.php":
						Reply(context, path, loginOk ? Prehled(form) : spatnyLogin);
						break;
					case "/dopisonline/podlist.php":
						PodaciListek(context, path, form, loginOk);
						break;
					case "/dopisonline/vratCiselnik.php":
						XElement ciselnik = m_oCiselniky.Element(form.GetValueOrDefault("typciselniku") ?? "");
						Reply(context, path, ciselnik == null ? Chyba(-2, "Neznámý číselník") : new XElement("ciselniky", ciselnik.Elements()));
						break;
					case "/dopisonline/donStorno.php":
						Reply(context, path, Storno(form, loginOk));
						break;
					case "/dopisonline/donVyhodnoceni.php":
						Reply(context, path, loginOk ? Vyhodnoceni(form) : spatnyLogin);
						break;
					case "/hak/datovaZpravaDetail.php":
					case "/hak/downloadSken.php":
						Reply(context, path, loginOk ? Hkp(form, path.EndsWith("downloadSken.php")) : spatnyLogin);
						break;
					default:
						m_oOut.WriteLine("{0} -> 404", path);
						context.Response.StatusCode = 404;
						context.Response.Close();
						break;
				}
			}
		}

		XElement Odeslani(Dictionary<string, string> form, bool loginOk)
		{
			if (!loginOk)
			{
				return Zakazka("prenos", -1, "Chybné přihlášení");
			}
			byte[] obsah = Encoding.Latin1.GetBytes(form.GetValueOrDefault("soubor") ?? "");
			XElement request;
			try
			{
				request = XElement.Load(new MemoryStream(obsah));
			}
			catch (Exception)
			{
				return Zakazka("validaceXml", -20, "Soubor není platné XML");
			}
			if (request.Name != "dataroot" || request.Element("soubory")?.Element("soubor") == null)
			{
				return Zakazka("validaceXml", -21, "XML nemá element dataroot se soubory/soubor");
			}
			Shipment shipment = new Shipment { Request = request, Obsah = obsah, XmlSoubor = form.GetValueOrDefault("soubor.filename") };
			foreach (XElement soubor in request.Element("soubory").Elements("soubor"))
			{
				string name = (string)soubor.Attribute("name") ?? "";
				byte[] data = Base64((string)soubor.Element("dataSoubor"));
				int pages = data == null ? -1 : MiniPdf.CountPages(data);
				if (pages < 1)
				{
					return Zakazka("pdfsoubory", -30, "Soubor " + name + " není PDF");
				}
				int typTisku = (int?)soubor.Element("typtisku") ?? 0;
				shipment.Soubory.Add((name, typTisku, data));
				shipment.Stranek += pages;
				shipment.Listu += typTisku == 1 ? (pages + 1) / 2 : pages;
			}
			if (Base64(shipment["odsobrazek"]) == null)
			{
				return Zakazka("logo", -40, "Logo není v kódování Base64");
			}
			if (form.GetValueOrDefault("duplicita") == "1")
			{
				Shipment earlier = m_oShipments.FirstOrDefault(s => !s.Stornovana && s.Obsah.SequenceEqual(obsah));
				if (earlier != null)
				{
					XElement duplicate = Zakazka("prenos", -35, "Duplicitní zásilka " + earlier.Id);
					duplicate.Add(Podani(earlier).Elements());
					return duplicate;
				}
			}
			shipment.Id = m_oShipments.Count + 1001;
			shipment.PodaciCislo = "RR" + (m_oShipments.Count + 1).ToString("D9") + "CZ";
			shipment.Prijato = DateTime.Now;
			shipment.Operace.Add(("PRIJETI", "Přijetí zásilky", shipment.Prijato));
			m_oShipments.Add(shipment);
			return Podani(shipment);
		}

		static XElement Podani(Shipment shipment)
		{
			return new XElement("zakazka",
				new XElement("chyby", new XAttribute("stav", 0), Sekce("prenos"), Sekce("pdfsoubory"), Sekce("validaceXml"), Sekce("logo")),
				new XElement("kod_objednavky", shipment.Id),
				new XElement("podaci_cislo", shipment.PodaciCislo),
				new XElement("podaci_posta", (shipment["odspsc"] + " " + shipment["odsobec"]).Trim()),
				new XElement("datum_podani", shipment.Prijato.ToString("yyyy-MM-dd")),
				new XElement("pocet_stranek", shipment.Stranek),
				new XElement("pocet_listu", shipment.Listu),
				new XElement("cena", Cena(Postovne + shipment.Sluzby)),
				new XElement("soubory", shipment.Soubory.Select((f, i) => new XElement("soubor", new XAttribute("name", f.Name),
					new XElement("pozice", i + 1), new XElement("typtisku", f.TypTisku)))));
		}

		static XElement Sekce(string name, int kod = 0, string popis = null)
		{
			return new XElement(name, new XAttribute("stav", popis == null ? 0 : 1),
				popis == null ? null : new XElement("chyba", new XAttribute("kod", kod), new XElement("popis", popis)));
		}

		static XElement Zakazka(string sekce, int kod, string popis)
		{
			return new XElement("zakazka", new XElement("chyby", new XAttribute("stav", 1),
				new[] { "prenos", "pdfsoubory", "validaceXml", "logo" }.Select(s => s == sekce ? Sekce(s, kod, popis) : Sekce(s))));
		}

		XElement Prehled(Dictionary<string, string> form)
		{
			string id = form.GetValueOrDefault("zasilka") ?? "";
			string datum = form.GetValueOrDefault("datum") ?? "";
			bool detail = form.GetValueOrDefault("detail") != "0";
			return new XElement("dopisonline", m_oShipments
				.Where(s => (id == "" || s.Id.ToString() == id) && (datum == "" || s.Prijato.ToString("yyyyMMdd") == datum) && id + datum != "")
				.Select(s => new XElement("zakazka", new XAttribute("id", s.Id),
					new XElement("podacicislo", s.PodaciCislo),
					new XElement("pocetlistu", s.Listu),
					new XElement("pocetstranek", s.Stranek),
					new XElement("datumpodani", s.Prijato.ToString("yyyy-MM-dd")),
					new XElement("cena", Cena(Postovne + s.Sluzby)),
					new XElement("cena_postovne", Cena(Postovne)),
					new XElement("cena_dph", Cena(Math.Round((Postovne + s.Sluzby) * SazbaDph, 2))),
					Volitelny(s, "typtisku"),
					new XElement("obalkac4", s["obalkac4"]),
					new XElement("tiskpoukazky", s["tiskpoukazky"]),
					// The stand-in's account pays by invoice, the first item of the typuhrady list.
					new XElement("platba", 1),
					Volitelny(s, "typvyplatneho"),
					detail ? new XElement("zpracovani", 1) : null,
					detail ? new XElement("stav", s.Stornovana ? StavStornovana : StavPrijata) : null,
					new XElement("xmlsoubor", s.XmlSoubor),
					new XElement("soubory", s.Soubory.Select((f, i) => new XElement("soubor", new XAttribute("name", f.Name),
						new XElement("poradi", i + 1), new XElement("typtisku", f.TypTisku)))),
					detail ? s.Operace.Select((o, i) => new XElement("operace", new XAttribute("id", i + 1),
						new XElement("datumzpracovani", o.Kdy.ToString("yyyy-MM-dd HH:mm:ss")),
						new XElement("typsluzby", o.Typ),
						new XElement("nazevsluzby", o.Nazev),
						new XElement("doba", (int)(o.Kdy - s.Prijato).TotalSeconds))) : null)));
		}

		void PodaciListek(HttpListenerContext context, string path, Dictionary<string, string> form, bool loginOk)
		{
			Shipment s = m_oShipments.FirstOrDefault(z => z.PodaciCislo == form.GetValueOrDefault("podcislo"));
			context.Response.StatusCode = !loginOk ? 403 : s == null ? 404 : 200;
			m_oOut.WriteLine("{0} -> {1}", path, context.Response.StatusCode);
			if (s != null && loginOk)
			{
				byte[] pdf = MiniPdf.Create("PODACI LISTEK\nPodaci cislo: " + s.PodaciCislo + "\nAdresat: " + Adresat(s)
					+ "\nDatum podani: " + s.Prijato.ToString("dd.MM.yyyy") + "\nCena: " + Cena(Postovne + s.Sluzby) + " Kc");
				context.Response.ContentType = "application/pdf";
				context.Response.OutputStream.Write(pdf, 0, pdf.Length);
			}
			context.Response.Close();
		}

		XElement Storno(Dictionary<string, string> form, bool loginOk)
		{
			Shipment s = Najdi(form.GetValueOrDefault("zasilka"));
			int stav = !loginOk ? -1 : s == null ? -8 : s.Stornovana ? -10 : 0;
			string popis = stav == -1 ? "Chybné přihlášení" : stav == -8 ? "Neznámá zásilka" : stav == -10 ? "Zásilka už je stornována" : "Zásilka stornována";
			if (stav == 0)
			{
				s.Stornovana = true;
				s.Operace.Add(("STORNO", "Storno zásilky", DateTime.Now));
			}
			return new XElement("dataroot", new XElement("stav", stav), new XElement("popis", popis));
		}

		XElement Vyhodnoceni(Dictionary<string, string> form)
		{
			Shipment s = Najdi(form.GetValueOrDefault("order"));
			if (s == null)
			{
				return Chyba(-8, "Neznámá zásilka");
			}
			if (s["typ_vyhodnoceni"] == "0")
			{
				return Chyba(-9, "Zásilka nebyla podána s vyhodnocením");
			}
			List<XElement> duvody = new List<XElement>();
			if (s["adrulice"] == "")
			{
				duvody.Add(new XElement("duvod_nedoruceni", new XAttribute("id", 1), new XElement("datum", s.Prijato.ToString("yyyyMMdd"))));
			}
			if (s["adrpsc"] == "")
			{
				duvody.Add(new XElement("duvod_nedoruceni", new XAttribute("id", 2), new XElement("datum", s.Prijato.ToString("yyyyMMdd"))));
			}
			byte[] dodejka = MiniPdf.Create("DODEJKA\nPodaci cislo: " + s.PodaciCislo + "\nAdresat: " + Adresat(s)
				+ "\n" + (duvody.Count == 0 ? "Doruceno" : "Nedoruceno: neuplna adresa"));
			return new XElement("dataroot",
				new XElement("podaci_cislo", s.PodaciCislo),
				new XElement("datum_zaznamu", s.Prijato.ToString("yyyyMMdd")),
				new XElement("vyhodnoceni", duvody),
				new XElement("carovy_kod_adresata", s["carovy_kod_adresata"]),
				new XElement("carovy_kod_odesilatele", s["carovy_kod_odesilatele"]),
				new XElement("oznaceni_baliku", ""),
				new XElement("soubory", new XElement("soubor", new XAttribute("mimeType", "application/pdf"), new XAttribute("name", "dodejka_" + s.PodaciCislo + ".pdf"),
					new XElement("dataSoubor", Convert.ToBase64String(dodejka)))));
		}

		XElement Hkp(Dictionary<string, string> form, bool skeny)
		{
			Shipment s = Najdi(form.GetValueOrDefault("dmID"));
			if (s == null)
			{
				return Chyba(-8, "Neznámá datová zpráva");
			}
			IEnumerable<XElement> soubory = s.Soubory.Select((f, i) => new XElement("soubor", new XAttribute("name", f.Name),
				new XElement("datum_konverze", s.Prijato.ToString("yyyy-MM-dd")),
				new XElement("poradove_cislo_dolozky", s.Id + "/" + (i + 1)),
				skeny ? new XElement("dataSoubor", Convert.ToBase64String(f.Data)) : null));
			if (skeny)
			{
				return new XElement("hkp_skeny", new XElement("datova_zprava", new XAttribute("id", s.Id),
					new XElement("podaci_cislo", s.PodaciCislo), new XElement("soubory", soubory)));
			}
			DateTime stavDatum = s.Operace.Last().Kdy;
			return new XElement("datove_zpravy", new XElement("datova_zprava", new XAttribute("id", s.Id),
				new XElement("stav_kod", s.Stornovana ? StavStornovana : StavPrijata),
				new XElement("stav_popis", s.Stornovana ? "Stornována" : "Přijata"),
				new XElement("stav_detail", s.Operace.Last().Nazev + ", listů: " + s.Listu),
				new XElement("stav_datum", stavDatum.ToString("yyyy-MM-ddTHH:mm:ss")),
				new XElement("podaci_cislo", s.PodaciCislo),
				new XElement("cena_postovne", Cena(Postovne)),
				new XElement("cena_sluzby", Cena(s.Sluzby)),
				new XElement("soubory", soubory)));
		}

		XElement Xrg(string contentType, byte[] body)
		{
			byte[] xml = body;
			int priloha = 0;
			string boundary = Boundary(contentType);
			if (boundary != null && contentType.StartsWith("multipart/related"))
			{
				List<byte[]> parts = Parts(body, boundary).Select(p => p.Content).ToList();
				xml = parts[0];
				priloha = parts.Count > 1 ? parts[1].Length : 0;
			}
			string root = XElement.Parse(Encoding.UTF8.GetString(xml).Trim()).Name.LocalName;
			m_oOut.WriteLine("XRG SSL received {0} with an attachment of {1} bytes", root, priloha);
			XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
			XNamespace xrg = "http://www.xrg-ssl.example/ws/xrg-ssl/v_1.0.0.0/";
			return new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap), new XElement(soap + "Body",
				new XElement(xrg + "Pridat-souborResponse", new XElement(xrg + "Koren", root), new XElement(xrg + "Priloha", priloha))));
		}

		Shipment Najdi(string id)
		{
			return m_oShipments.FirstOrDefault(s => s.Id.ToString() == id);
		}

		static string Adresat(Shipment s)
		{
			return string.Join(", ", new[] { s["adrfirma"], s["adrosoba"], (s["adrulice"] + " " + s["adrcp"]).Trim(), (s["adrpsc"] + " " + s["adrobec"]).Trim() }.Where(t => t != ""));
		}

		/// <summary>
		/// A number of the request, left out when the caller's own file has none.
		/// </summary>
		static XElement Volitelny(Shipment s, string name)
		{
			return s[name] == "" ? null : new XElement(name, s[name]);
		}

		static string Cena(decimal value)
		{
			return value.ToString("0.00", CultureInfo.InvariantCulture);
		}

		static XElement Chyba(int kod, string popis)
		{
			return new XElement("chyba", new XElement("kod", kod), new XElement("popis", popis));
		}

		static byte[] Base64(string text)
		{
			try
			{
				return Convert.FromBase64String(text ?? "");
			}
			catch (FormatException)
			{
				return null;
			}
		}

		void Reply(HttpListenerContext context, string path, XElement answer)
		{
			XElement chyba = answer.Name == "chyba" ? answer : answer.Element("chyby")?.Elements().FirstOrDefault(e => (string)e.Attribute("stav") == "1")?.Element("chyba");
			string stav = (string)answer.Element("stav");
			m_oOut.WriteLine("{0} -> {1}", path, chyba != null ? "error " + ((string)chyba.Element("kod") ?? (string)chyba.Attribute("kod")) + " " + (string)chyba.Element("popis")
				: stav != null && stav != "0" ? "error " + stav + " " + (string)answer.Element("popis") : "OK");
			byte[] data = Encoding.UTF8.GetBytes(answer.ToString(SaveOptions.DisableFormatting));
			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.OutputStream.Write(data, 0, data.Length);
			context.Response.Close();
		}

		static Dictionary<string, string> Form(byte[] body)
		{
			return Encoding.UTF8.GetString(body).Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
				.ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
		}

		/// <summary>
		/// The fields of a multipart/form-data body; a file's bytes are kept as Latin-1 text, its name
		/// under "field.filename". The parts are split here because the client folds a header line.
		/// </summary>
		static Dictionary<string, string> Multipart(string contentType, byte[] body)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach ((string headers, byte[] content) in Parts(body, Boundary(contentType)))
			{
				string name = Regex.Match(headers, "\\bname=\"([^\"]*)\"").Groups[1].Value;
				Match fileName = Regex.Match(headers, "filename=\"([^\"]*)\"");
				form[name] = Encoding.Latin1.GetString(content);
				if (fileName.Success)
				{
					form[name + ".filename"] = fileName.Groups[1].Value;
				}
			}
			return form;
		}

		/// <summary>
		/// The boundary named in a multipart Content-Type, or null.
		/// </summary>
		static string Boundary(string contentType)
		{
			Match boundary = Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)");
			return boundary.Success ? boundary.Groups[1].Value : null;
		}

		/// <summary>
		/// Splits a MIME multipart body on its boundary into header text and content; lines may end
		/// in CRLF or LF.
		/// </summary>
		static IEnumerable<(string Headers, byte[] Content)> Parts(byte[] body, string boundary)
		{
			string text = Encoding.Latin1.GetString(body);
			string delimiter = "--" + boundary;
			int start = text.IndexOf(delimiter);
			while (start >= 0 && string.CompareOrdinal(text, start + delimiter.Length, "--", 0, 2) != 0)
			{
				int next = text.IndexOf(delimiter, start + delimiter.Length);
				if (next < 0)
				{
					yield break;
				}
				string part = text.Substring(start + delimiter.Length, next - start - delimiter.Length);
				part = part.Substring(part.StartsWith("\r\n") ? 2 : part.StartsWith("\n") ? 1 : 0);
				part = part.Substring(0, part.Length - (part.EndsWith("\r\n") ? 2 : part.EndsWith("\n") ? 1 : 0));
				Match end = Regex.Match(part, "\r?\n\r?\n");
				yield return (part.Substring(0, end.Index), Encoding.Latin1.GetBytes(part.Substring(end.Index + end.Length)));
				start = next;
			}
		}
	}
}
