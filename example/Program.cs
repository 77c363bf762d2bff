// Example: every job of the library against a DopisOnline server, run as
//   dotnet run --project example -- <url> <login> <password> <letter.pdf> [more PDFs...]
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Telvovio.General;
using Telvovio.Tools.DopisOnline;
using Telvovio.Tools.DopisOnline.Proxy;

namespace Example
{
	static class Program
	{
		static int Main(string[] args)
		{
			// Needs URL, login, password and at least one PDF; with fewer arguments it prints the
			// usage line and exits with code 2 before any call to the server is made.
			if (args.Length < 4)
			{
				Console.Error.WriteLine("usage: example <url> <login> <password> <letter.pdf> [more PDFs...]");
				return 2;
			}
			GDopisOnLineAPI api = new GDopisOnLineAPI(args[0], args[1], args[2]);
			// CreateDirectory also returns the directory when it already exists, so repeated runs
			// reuse the same temp folder and overwrite files that have the same name.
			string output = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dopisonline-example")).FullName;

			List<GOdesSoubor> files = new List<GOdesSoubor>();
			// Every argument from index 3 on is a PDF; each one is read fully into memory and sent
			// under its bare file name, because Path.GetFileName drops the directory part.
			for (int i = 3; i < args.Length; i++)
			{
				files.Add(new GOdesSoubor(0, File.ReadAllBytes(args[i]), Path.GetFileName(args[i])));
			}
			// A fixed sample payment slip of 1250 with two GOdesAdresa values; it goes into the
			// request below alongside the file list.
			GOdesPoukazka slip = new GOdesPoukazka(1250m, "", "123456789", "0100", "20261101", "", "0308", "Vyuctovani listopad", "", "Platba",
				new GOdesAdresa("Firma s.r.o.", "Hlavni 1", "110 00 Praha", ""), new GOdesAdresa("Jan Novak", "Dlouha 2", "602 00 Brno", ""));
			GOdeslaniRequest request = new GOdeslaniRequest(1, 0, false, true, 1, 1, "ZAK-001", null, "Firma s.r.o.", "", "Hlavni", "1", "", "Praha", "11000",
				"Vazeny pane", "", "Jan Novak", "Dlouha", "2", "", "Brno", "", "60200", "CZ", "",
				slip, false, "", 1, "", "", "", "", "", "VYUCTOVANI-11", "", "", files);

			// The returned IdZasilky is the key for the later listing, evaluation, HKP and cancel
			// calls, and PodaciCislo names the posting receipt, so every later step depends on
			// this call succeeding.
			GOdeslaniResponse sent = api.OdeslaniZasilky(request);
			Console.WriteLine("Sent: id {0}, posting number {1}, posted {2} at {3}, {4} pages on {5} sheets, price {6}",
				sent.IdZasilky, sent.PodaciCislo, sent.DatumPodani, sent.PodaciPosta, sent.PocetStranek, sent.PocetListu, sent.Cena);
			foreach (GSouborInfo file in sent.Soubory)
			{
				Console.WriteLine("  file {0}: position {1}, print type {2}", file.JmenoSouboru, file.Pozice, file.TypTisku);
			}

			// The listing is printed here and again after the cancel, so the two outputs can be
			// compared.
			PrintListing(api, sent.IdZasilky);

			// The posting number is part of the file name, so receipts of different shipments do
			// not overwrite each other in the shared output folder.
			string receipt = Path.Combine(output, "podaci_listek_" + sent.PodaciCislo + ".pdf");
			// The using blocks dispose both streams even if CopyTo throws, and the file is closed
			// before its length is read below.
			using (Stream pdf = api.PodaciListek(sent.PodaciCislo))
			using (FileStream file = File.Create(receipt))
			{
				pdf.CopyTo(file);
			}
			Console.WriteLine("Posting receipt: {0} ({1} bytes)", receipt, new FileInfo(receipt).Length);

			Console.WriteLine("Code list iso:");
			// Rows are read by column name; these are the six columns that CiselnikDataTable
			// defines, and the DataRow indexer throws ArgumentException for a name that is not a
			// column.
			foreach (DataRow row in api.CiselnikTypu(GDopisOnLineAPI.DopisOnlineCiselnikEnum.iso).Ciselnik.Rows)
			{
				Console.WriteLine("  {0} {1} / {2}, services {3}, category {4}, EU {5}", row["kod"], row["popis"], row["popis2"], row["sluzby"], row["kategorie_zasilky"], row["eu"]);
			}

			GVyhodnoceniResponse evaluation = api.VyhodnoceniZasilky(sent.IdZasilky);
			Console.WriteLine("Evaluation of {0} recorded {1}: {2} non-delivery reasons, {3} scans",
				evaluation.PodaciCislo, evaluation.DatumZaznamu, evaluation.Vyhodnoceni.Count, evaluation.Soubory.Count);
			foreach (GVyhodnoceniSken scan in evaluation.Soubory)
			{
				Console.WriteLine("  scan {0} ({1}, {2} bytes)", scan.JmenoSouboru, scan.MimeType, scan.Data.Length);
			}

			// Null is passed as the first argument, here and in the scan download below; only the
			// shipment id is given.
			GHkpDatZprava state = api.HkpStavZasilky(null, sent.IdZasilky);
			Console.WriteLine("HKP state of {0}: {1} {2} ({3}) at {4}, postage {5}, service {6}",
				state.ID, state.StavKod, state.StavPopis, state.StavDetail, state.StavDatum, state.CenaPostovne, state.CenaSluzby);
			foreach (GHkpSoubor file in state.Soubory)
			{
				Console.WriteLine("  file {0}: converted {1}, clause {2}", file.JmenoSouboru, file.DatumKonverze, file.PoradoveCisloDolozky);
			}
			foreach (GHkpSoubor scan in api.HkpStazeniSkenu(null, sent.IdZasilky).Soubory)
			{
				// Each scan is saved under its own name with the prefix hkp_, so a later scan with
				// the same name overwrites the earlier file.
				string path = Path.Combine(output, "hkp_" + scan.JmenoSouboru);
				File.WriteAllBytes(path, scan.DataSoubor);
				Console.WriteLine("HKP scan saved: {0} ({1} bytes)", path, scan.DataSoubor.Length);
			}

			string xml = Path.Combine(output, "xrg_request.xml");
			// The first PDF from the command line is named in this XML, whose Data element refers
			// to its content through an Include with a cid: reference; the same path is passed to
			// XrgCall below.
			File.WriteAllText(xml, "<PridatSoubor><Nazev>" + Path.GetFileName(args[3]) + "</Nazev><Data><Include href=\"cid:MtomSobino\"/></Data></PridatSoubor>");
			api.XrgCall(xml, true, args[3]);
			Console.WriteLine("XRG SSL call with {0} sent (MTOM)", Path.GetFileName(args[3]));

			// Cancelling comes last because every earlier call needs the live shipment; the second
			// listing then shows its changed state.
			api.StornoZasilky(sent.IdZasilky);
			Console.WriteLine("Cancelled {0}", sent.IdZasilky);
			PrintListing(api, sent.IdZasilky);
			return 0;
		}

		/// <summary>
		/// Lists the shipments for one id, passing a new GDate() and true, and prints each shipment
		/// with its operations indented under it.
		/// </summary>
		static void PrintListing(GDopisOnLineAPI api, GString id)
		{
			foreach (GZasilkaInfo shipment in api.PrehledZasilek(id, new GDate(), true))
			{
				Console.WriteLine("Listed {0}: {1}, posted {2}, state {3}, processing {4}, price {5} (postage {6}, VAT {7}), request file {8}",
					shipment.IdZasilky, shipment.PodaciCislo, shipment.DatumPodani, shipment.StavZasilky, shipment.StavZpracovani,
					shipment.Cena, shipment.CenaPostovne, shipment.CenaDPH, shipment.XmlSoubor);
				foreach (GOperaceInfo operation in shipment.Operace)
				{
					Console.WriteLine("  operation {0}: {1} {2} at {3}, after {4} s", operation.ID, operation.TypSluzby, operation.NazevSluzby, operation.DatZpracovani, operation.Doba);
				}
			}
		}
	}
}
