using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

using System.Net;
using System.IO;

using System.Xml;
using Telvovio.General;
using Telvovio.General.ApplicationServer;
using Telvovio.General.ApplicationInterface;
using Telvovio.Tools.DopisOnline.Proxy;

namespace Telvovio.Tools.DopisOnline
{
    /// <summary>
    /// Rozhraní komponenty pro API DopisOnline
    /// </summary>
    public class GDopisOnLineAPI : IGHttpProxyFactory
    {
        /// <summary>
        /// Jmenný prostor pro logovací záznamy
        /// </summary>
        static readonly IGLogger Log = GLogManager.CurrentClassLogger();

        /// <summary>
        /// Verze API DopisOnline komponenty, ke které byl tento wrapper vytvořen
        /// </summary>
        public const short Verze = 1;
        /// <summary>
        /// Subverze API DopisOnline komponenty, ke které byl tento wrapper vytvořen
        /// </summary>
        public const short SubVerze = 33;

        /// <summary>
        /// Verze API HKP DopisOnline komponenty, ke které byl tento wrapper vytvořen
        /// </summary>
        public const short HkpVerze = 2;
        /// <summary>
        /// Subverze API HKP DopisOnline komponenty, ke které byl tento wrapper vytvořen
        /// </summary>
        public const short HkpSubVerze = 75;

        /// <summary>
        /// These initial values are replaced in every instance: both constructors reject a null
        /// url, login or pwd and then assign all three fields, so a request never uses them.
        /// </summary>
        private string m_sUrl = "https://online3.postservis.cz";
        private string m_sLogin = "api_user";
        private string m_sPwd = "<password>";

        /// <summary>
        /// Proxy settings are filled only by the seven-argument constructor. With the
        /// three-argument constructor they stay empty and m_nTypAuth stays 0, so CreateWebProxy
        /// returns null.
        /// </summary>
        private string m_sProxyServer = "";
        private string m_sProxyUser = "";
        private string m_sProxyPasswd = "";
        /// <summary>
        /// Selects the proxy handling in CreateWebProxy: 0 means no proxy, 1 uses m_sProxyUser and
        /// m_sProxyPasswd, and any other value uses the credentials of the current security
        /// context.
        /// </summary>
        private int m_nTypAuth = 0;
        /// <summary>
        /// An empty value means archiving is off. The field is read only through ArchivePath, which
        /// appends the trailing separator.
        /// </summary>
        private string m_sArchivePath = "";
        /// <summary>
        /// The request file that OdeslaniZasilky(requestObj) wrote. Only this file is deleted after
        /// sending, never a file handed in by the caller.
        /// </summary>
        private string m_sGenerovanyRequest = "";
        /// <summary>
        /// Only the obsolete LogEngine property reads or writes this field. Logging in the methods
        /// goes through the static Log instead.
        /// </summary>
        private IGLogEngine m_oLogEngine;

        /// <summary>
        /// Metoda pro odesílání zásilky ve formátu XML
        /// </summary>
        public const string m_csAPIOdeslani = "dopisonline/donApi.php";

        /// <summary>
        /// Metoda pro vrácení přehledu zásilek
        /// </summary>
        private const string m_csAPIPrehledZasilek = "dopisonline/donPrehledZak.php";

        /// <summary>
        /// Metoda pro vrácení podacího lístku
        /// </summary>
        private const string m_csAPIPodaciListek = "dopisonline/podlist.php";

        /// <summary>
        /// Metoda pro zjištění hodnot jednotlivých číselníků
        /// </summary>
        private const string m_csAPICiselnik = "dopisonline/vratCiselnik.php";

        /// <summary>
        /// Metoda pro storno nepodané zásilky
        /// </summary>
        private const string m_csAPIStorno = "dopisonline/donStorno.php";

        /// <summary>
        /// Metoda pro dotaz na vyhodnocení podané zásilky
        /// </summary>
        private const string m_csAPIVyhodnoceni = "dopisonline/donVyhodnoceni.php";
        
        /// <summary>
        /// Metoda pro dotaz na stav zásilky HybridniKomunikacniPlatforma
        /// </summary>
        private const string m_csAPIHkpStavZasilky = "hak/datovaZpravaDetail.php";

        /// <summary>
        /// Metoda pro stažení skenu z HybridniKomunikacniPlatforma
        /// </summary>
        private const string m_csAPIHkpStazeniSkenu = "hak/downloadSken.php";

        /// <summary>
        /// Custom format for archive and request file names. It gives a 15-character stamp of date
        /// and time down to the second, so the names sort by time as plain text.
        /// </summary>
        const string m_sArchiveTimeFormat = "yyyyMMdd_HHmmss"; 
        /// <summary>
        /// The custom fff specifier gives the milliseconds as three digits, for example 7 ms
        /// becomes 007. It serves as the pairing symbol when a caller passes none, so files written
        /// within the same second usually get distinct names.
        /// </summary>
        const string m_sParSymbolDefault = "fff";

        /// <summary>
        /// Argument {1}, the server's description, comes first and {0}, the code, comes last, so
        /// string.Format(fmt, "12", "Text") yields "Text. Kód[12]". Every caller passes the code
        /// first and the description second. StornoZasilky passes the stav value as the code.
        /// </summary>
        const string m_sUnifiedErrStatusFmt = "{1}. Kód[{0}]"; // Kód[{0}] - Popis [{1}]

        /// <summary>
        /// Boundary of the MTOM body. XrgCall names it in the Content-Type header and
        /// PrepareRequestDataFile writes it between the parts, so both must use this same constant.
        /// </summary>
        const string m_csMimeBoundary = "MimeBoundary";
        /// <summary>
        /// Content-ID of the root XML part. XrgCall's start parameter and the Content-ID header of
        /// the first part written by PrepareRequestDataFile both use it, which is how a MIME
        /// multipart/related reader finds the root.
        /// </summary>
        const string m_csRootMessageId = "<RootMessage>";

        /// <summary>
        /// Metody DopisOnLine API
        /// </summary>
        enum DopisOnlineMethodsEnum
        {
            /// <summary>
            /// The enum is used only inside this class to choose the endpoint. Every value needs a
            /// case in CreateUrl, which throws GNotImplementedException for any value it does not
            /// map. The member names also appear in error messages through ToString.
            /// </summary>
            Odeslani = 0,
            PrehledZasilek = 1,
            PodaciListek = 2,
            Ciselnik = 3,
            Storno = 4,
            Vyhodnoceni = 5,
            HkpStavZasilky = 6,
            HkpStazeniSkenu = 7
        }

        /// <summary>
        /// Akce nad atributy číselníků DopisOnLine API
        /// </summary>
        public enum DopisOnlineCiselnikEnum
        {
            /// <summary>
            /// CiselnikTypu sends the member name itself, through ToString, as the typciselniku
            /// form value. Renaming a member therefore changes what the server receives; for
            /// example, iso is sent as typciselniku=iso.
            /// </summary>
            typvyplatneho = 0,  // Typ výplatného lístku
            typuhrady = 1,      // Typ úhrady.
            iso = 2             // Číselník ISO kódů.
        }

        /// <summary>
        /// Získá nebo nastaví cestu pro archivaci XML souborů Request a Response
        /// </summary>
        public string ArchivePath
        {
            get
            {
                // An empty path turns archiving off. ArchiveRequest and ArchiveResponse test
                // Length > 0 on the returned value, and OdeslaniZasilky(requestObj) then writes
                // its request file to the temp directory instead.
                if (m_sArchivePath.Length == 0)
                {
                    return string.Empty;
                }
                // EndsWith(char) compares only the last character. A path that already ends with
                // Path.DirectorySeparatorChar comes back unchanged, while a path ending with the
                // other separator, such as '/' on Windows, still gets one appended.
                if (m_sArchivePath.EndsWith(Path.DirectorySeparatorChar)) // Už je zakončená oddělovačem adresářů
                {
                    return m_sArchivePath;
                }
                // The returned path always ends with the directory separator, so callers append the
                // file name directly.
                return m_sArchivePath + Path.DirectorySeparatorChar; // Vždy zakonči cestu oddělovačem adresářů
            }
            set
            {
                // Stored as given, without checks. The getter reads Length, so assign an empty
                // string rather than null to turn archiving off.
                m_sArchivePath = value;
            }
        }

        /// <summary>
        /// Připojení logovacího protokolu log4net
        /// </summary>
        [Obsolete("Nepoužívat, API už používá napojení na statický IGLogger!")]
        public IGLogEngine LogEngine
        {
            get
            {
                return m_oLogEngine;
            }
            set
            {
                m_oLogEngine = value;
            }
        }

        /// <summary>
        /// Creates the URL for service according to service type specified
        /// </summary>
        /// <param name="operaceAPI">Operace, pro kterou je potřeba sestavit endpoint URL</param>
        /// <returns></returns>
        private string CreateUrl(DopisOnlineMethodsEnum operaceAPI)
        {
            Log.Debug("CreateUrl() - START");

            // The URL is the base address from the constructor plus one relative endpoint path. No
            // query string is added here, because every caller of CreateUrl sends its parameters
            // in the POST body.
            StringBuilder url = new StringBuilder();
            url.Append(m_sUrl);

            // Exactly one slash is inserted between base and path: a base with or without a
            // trailing '/' gives base/dopisonline/donApi.php for Odeslani. A base ending with two
            // slashes keeps both of them.
            if (!url.ToString().EndsWith("/"))
            {
                url.Append("/");
            }

            // Maps each enum member to its endpoint constant. The two HKP members point into the
            // hak/ area, and the other six point into dopisonline/.
            switch (operaceAPI)
            {
                case DopisOnlineMethodsEnum.Odeslani:
                    url.Append(m_csAPIOdeslani);
                    break;

                case DopisOnlineMethodsEnum.PrehledZasilek:
                    url.Append(m_csAPIPrehledZasilek);
                    break;

                case DopisOnlineMethodsEnum.PodaciListek:
                    url.Append(m_csAPIPodaciListek);
                    break;

                case DopisOnlineMethodsEnum.Ciselnik:
                    url.Append(m_csAPICiselnik);
                    break;

                case DopisOnlineMethodsEnum.Storno:
                    url.Append(m_csAPIStorno);
                    break;

                case DopisOnlineMethodsEnum.Vyhodnoceni:
                    url.Append(m_csAPIVyhodnoceni);
                    break;

                case DopisOnlineMethodsEnum.HkpStavZasilky:
                    url.Append(m_csAPIHkpStavZasilky);
                    break;

                case DopisOnlineMethodsEnum.HkpStazeniSkenu:
                    url.Append(m_csAPIHkpStazeniSkenu);
                    break;

                // Reached only by a value cast from an integer outside the eight defined members,
                // for example (DopisOnlineMethodsEnum)8.
                default:
                    throw new GNotImplementedException(24513001, 24513001);
            }
            // Logs the complete URL at debug level. The URL holds no credentials, because those
            // travel in the request body.
            Log.Debug("CreateUrl():" + url.ToString());
            return url.ToString();
        }

        /// <summary>
        /// Archivuje požadavek do souboru
        /// </summary>
        /// <param name="nazevMetody"></param>
        /// <param name="parSymbol"></param>
        /// <param name="reqBytes"></param>
        private void ArchiveRequest(string nazevMetody, string parSymbol, byte[] reqBytes)
        {
            // Does nothing when archiving is off. The file name is
            // method.stamp.symbol.Request.txt, for example Odeslani.<stamp>.007.Request.txt when
            // no symbol is given and the clock reads 7 ms.
            if (ArchivePath.Length > 0)
            {
                // The same instant supplies both the second-level stamp and, when needed, the
                // millisecond symbol, so the two parts of the name belong together.
                DateTime datum_cas = DateTime.Now;
                if (parSymbol.Length == 0)
                {
                    parSymbol = datum_cas.ToString(m_sParSymbolDefault);
                }

                // WriteAllBytes creates the file or overwrites one of the same name. The bytes are
                // the complete multipart body, so the archived request also holds the user and
                // password parts and the sent file content.
                File.WriteAllBytes(
                    ArchivePath + nazevMetody + "." + datum_cas.ToString(m_sArchiveTimeFormat) + "." + parSymbol + ".Request.txt", reqBytes);
            }
        }

        /// <summary>
        /// Archivuje odpověď do souboru
        /// </summary>
        /// <param name="nazevMetody"></param>
        /// <param name="parSymbol"></param>
        /// <param name="responseString"></param>
        private void ArchiveResponse(string nazevMetody, string parSymbol, string responseString)
        {
            // Uses the same naming as ArchiveRequest, but with the suffix .Response.xml. Every
            // caller except OdeslaniZasilky passes an empty symbol, so for them the millisecond
            // value is used.
            if (ArchivePath.Length > 0)
            {
                DateTime datum_cas = DateTime.Now;
                if (parSymbol.Length == 0)
                {
                    parSymbol = datum_cas.ToString(m_sParSymbolDefault);
                }
                // The writer opens in append mode. A second response archived in the same second
                // with the same symbol is added to the end of the existing file instead of
                // replacing it.
                StreamWriter oWriter = new StreamWriter(
                    ArchivePath + nazevMetody + "." + datum_cas.ToString(m_sArchiveTimeFormat) + "." + parSymbol + ".Response.xml", true, Encoding.GetEncoding("utf-8"));
                oWriter.Write(responseString);
                oWriter.Close();
            }
        }

        /// <summary>
        /// Vrátí data požadavku se skrytým heslem pro zápis do logu
        /// </summary>
        /// <param name="postData">Data požadavku</param>
        /// <returns>Data požadavku bez hesla</returns>
        private string PostDataProLog(string postData)
        {
            // This masks only the exact "password=<URL encoded pwd>" text. The password is
            // otherwise left as it is in the log.
            return postData.Replace("password=" + WebUtility.UrlEncode(m_sPwd), "password=***");
        }

        /// <summary>Vyhodnotí API chybovou odpověď</summary>
        /// <param name="root">xml dokument odpovědi</param>
        /// <param name="errElement">element odpovědi <c>/zakazka/chyby/[errElement]</c></param>
        /// <returns><c>""</c> pokud errElement hlásí, že nebyla nalezena chyba
        /// <c>"Chyba v sekci '[errElement]'. Kód [xxx]. [Popis chyby]"</c> pokud chyba byla nalezena
        /// </returns>
        private string APIGetError(XmlElement root, string errElement)
        {
            // The XPath is absolute, so it is evaluated from the document root whatever element is
            // passed as root. The section element is expected under /zakazka/chyby.
            XmlNodeList nodes = root.SelectNodes("/zakazka/chyby/" + errElement);
            // The section's flag is read by position, as the first attribute of the first match. A
            // value of 1 means the section reports an error; any other number means no error and
            // yields an empty string.
            if (int.Parse(nodes[0].Attributes[0].Value) == 1)
            {
                nodes = root.SelectNodes("/zakazka/chyby/" + errElement + "/chyba");
                if (nodes == null) throw new GException(24513012, 24513007, errElement);
                // The error code is likewise the first attribute of the first chyba element,
                // parsed as an int. Non-numeric text throws FormatException to the caller.
                int errid = int.Parse(nodes[0].Attributes[0].Value);
                nodes = root.SelectNodes("/zakazka/chyby/" + errElement + "/chyba/popis");
                if (nodes == null) throw new GException(24513013, 24513008, errElement);
                string errdesc = nodes[0].InnerText;
                // Builds one sentence per section. For example, section logo with code 5 and text
                // X gives "Chyba v sekci 'logo'. Kód 5. X".
                return string.Format("Chyba v sekci '{0}'. Kód {1}. {2}", errElement, errid, errdesc);
            }
            return "";
        }

        /// <summary>Zjistí všechny chyby z response na  /zakazka/chyby</summary>
        /// <param name="root">XmlElement na /zakazka/chyby</param>
        /// <returns><c>"chyba 1 ..., chyba 2 ...,chyba n ..."</c> </returns>
        private string APIGetAllErrors(XmlElement root)
        {
            // Checks four sections in a fixed order (prenos, pdfsoubory, validaceXml, logo) and
            // joins their messages with no separator. A section without an error adds nothing, so
            // two failing sections give two sentences run together, and no error at all gives an
            // empty string. Each section element must exist, because APIGetError reads its flag.
            StringBuilder errMsg = new StringBuilder();
            errMsg.Append(APIGetError(root, "prenos"));
            errMsg.Append(APIGetError(root, "pdfsoubory"));
            errMsg.Append(APIGetError(root, "validaceXml"));
            errMsg.Append(APIGetError(root, "logo"));
            return errMsg.ToString();
        }

        /// <summary>Vrací 
        /// values z dané hodnoty z XML responnse XPath verze
        /// </summary>
        /// <param name="root">kořen</param>
        /// <param name="xPath">xPath k jednotlivým hodnotám</param>
        /// <returns></returns>
        private string APIGetXmlValue(XmlElement root, string xPath)
        {
            // Returns the inner text of the first node that xPath matches. All callers use
            // absolute paths such as /zakazka/cena, so root only supplies the document to search.
            string RetVal = "";
            XmlNodeList nodes = root.SelectNodes(xPath);
            if (nodes != null)
            {
                RetVal = nodes[0].InnerText;
            }
            return RetVal;
        }
        /// <summary>
        /// Konstruktor třídy DopisOnline API
        /// </summary>
        /// <param name="url">Url API</param>
        /// <param name="login">Přihlašovací login pro API</param>
        /// <param name="pwd">Přihlašovací heslo pro API</param>
        public GDopisOnLineAPI(string url, string login, string pwd)
        {
            // Null checks come first. An empty string passes them, and only url gets a content
            // check below.
            if (url == null) throw new GArgumentNullException(24513002, "Url");
            if (login == null) throw new GArgumentNullException(24513003, "login");
            if (pwd == null) throw new GArgumentNullException(24513004, "pwd");

            if (!url.ToLower().Contains("http"))
            {
                throw new GException(24513005, 24513002);
            }

            // The three values are kept for the lifetime of the instance. Most calls send login
            // and password again with every request, as form fields or as multipart parts.
            m_sUrl = url;
            m_sLogin = login;
            m_sPwd = pwd;
        }

        /// <summary>
        /// Konstruktor třídy DopisOnline API
        /// </summary>
        /// <param name="url">Url API</param>
        /// <param name="login">Přihlašovací login pro API</param>
        /// <param name="pwd">Přihlašovací heslo pro API</param>
        /// <param name="proxy">Proxy host</param>
        /// <param name="proxy_user">Uživatel pro ověřeí proxy</param>
        /// <param name="proxy_pass">Heslo pro ověření proxy</param>
        /// <param name="proxy_typ_auth">Typ ověřeí na proxy</param>
        public GDopisOnLineAPI(string url, string login, string pwd,
            string proxy, string proxy_user, string proxy_pass, int proxy_typ_auth)
        {
            // Runs the same checks as the three-argument constructor, with its own error codes.
            if (url == null)
                throw new GArgumentNullException(24513108, "Url");

            if (login == null) 
                throw new GArgumentNullException(24513109, "login");

            if (pwd == null) 
                throw new GArgumentNullException(24513110,"pwd");

            if (!url.ToLower().Contains("http"))
            {
                throw new GException(24513111, 24513002);
            }

            m_sUrl = url;
            m_sLogin = login;
            m_sPwd = pwd;

            // Proxy values are stored without checks. The proxy text is parsed as a Uri only when
            // CreateWebProxy runs with a non-zero proxy_typ_auth, so a bad proxy address surfaces
            // on the first request, not here.
            m_sProxyServer = proxy;
            m_sProxyUser = proxy_user;
            m_sProxyPasswd = proxy_pass;
            m_nTypAuth = proxy_typ_auth;
        }

        /// <summary>
        /// Odešle zásilku definovanou strukturou
        /// </summary>
        /// <param name="requestObj">Struktura odeslání zásilky</param>
        /// <param name="SXSZasilky">data zasilky</param>
        /// <returns>Struktura od API s informacemi o podaní zásilky</returns>
        public GOdeslaniResponse OdeslaniZasilky(GOdeslaniRequest requestObj, string SXSZasilky = "")
        {
            Log.Debug("OdeslaniZasilky(requestObj) - START");

            // Only the object itself is checked here. Nested parts are checked while writing, and
            // a null address under Poukazka throws inside the try below and is rewrapped.
            if (requestObj == null) throw new GArgumentNullException(24513024, "requestObj");

            // The request XML goes to the archive directory when archiving is on, otherwise to the
            // temp directory. The separator check matters for the temp path, since ArchivePath
            // already ends with a separator.
            string sXMLAdresar = ArchivePath;
            string sRequestSouborCesta = "";
            FileStream sXMLStreamSouboru = null;
            string sParSymbol = "";
            if (ArchivePath.Length == 0)
            {
                sXMLAdresar = GTempFiles.GetTempDirectory();
            }
            if (!sXMLAdresar.EndsWith(Path.DirectorySeparatorChar))
            {
                sXMLAdresar = sXMLAdresar + Path.DirectorySeparatorChar;
            }

            // sParSymbol is always the millisecond part of this timestamp. It is passed on as
            // parovaciSymbolSouboru whichever name the request file gets, so the archive files
            // carry it too.
            DateTime datum_cas = DateTime.Now;
            sParSymbol = datum_cas.ToString(m_sParSymbolDefault);
            // A null, empty or whitespace SXSZasilky gives a time-based name. Otherwise its
            // trimmed value names the file, for example " A12 " gives Odeslani.A12.Request.xml.
            // Reusing the same value later writes over the earlier file, because the writer
            // creates or truncates it.
            if (SXSZasilky == null || SXSZasilky == "" || SXSZasilky.Trim() == "")
            {
                sRequestSouborCesta = sXMLAdresar + "Odeslani." + datum_cas.ToString(m_sArchiveTimeFormat) + "." + sParSymbol + ".Request.xml";
            }
            else
            {
                sRequestSouborCesta = sXMLAdresar + "Odeslani." + SXSZasilky.Trim() + ".Request.xml";
            }
            Log.Debug(" - cesta ke XML requestu:" + sRequestSouborCesta);
            XmlTextWriter XMLobsah = null;
            try
            {
                // XmlTextWriter writes UTF-8 straight to the file. The element order in the
                // document is the order of the WriteStartElement calls below, so moving a block
                // changes the order of the sent elements.
                XMLobsah = new XmlTextWriter(sRequestSouborCesta, Encoding.UTF8);
                XMLobsah.WriteStartDocument();
                XMLobsah.WriteStartElement("dataroot");

                XMLobsah.WriteStartElement("typvyplatneho");
                XMLobsah.WriteValue(requestObj.TypVyplatneho);
                XMLobsah.WriteEndElement();

                XMLobsah.WriteStartElement("typtisku");
                XMLobsah.WriteValue(requestObj.TypTisku);
                XMLobsah.WriteEndElement();

                // Boolean flags are sent as 0 or 1 through a short, not as true or false. The same
                // pattern repeats for tiskpoukazky and uredni_psani.
                short nPriznak = 0;
                if (requestObj.ObalkaC4)
                {
                    nPriznak = 1;
                }
                XMLobsah.WriteStartElement("obalkac4");
                XMLobsah.WriteValue(nPriznak);
                XMLobsah.WriteEndElement();

                nPriznak = 0;
                if (requestObj.TiskPoukazky)
                {
                    nPriznak = 1;
                }
                XMLobsah.WriteStartElement("tiskpoukazky");
                XMLobsah.WriteValue(nPriznak);
                XMLobsah.WriteEndElement();

                XMLobsah.WriteStartElement("typods");
                XMLobsah.WriteValue(requestObj.TypOds);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("typadr");
                XMLobsah.WriteValue(requestObj.TypAdr);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("odsid");
                XMLobsah.WriteValue(requestObj.OdsId);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("odsobrazek");
                XMLobsah.WriteValue(requestObj.OdsObrazek);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("odsfirma");
                XMLobsah.WriteValue(requestObj.OdsFirma);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("odsosoba");
                XMLobsah.WriteValue(requestObj.OdsOsoba);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("odsulice");
                XMLobsah.WriteValue(requestObj.OdsUlice);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("odscp");
                XMLobsah.WriteValue(requestObj.OdsCpop);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("odsco");
                XMLobsah.WriteValue(requestObj.OdsCOr);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("odsobec");
                XMLobsah.WriteValue(requestObj.OdsObec);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("odspsc");
                XMLobsah.WriteValue(requestObj.OdsPsc);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("adrosloveni");
                XMLobsah.WriteValue(requestObj.AdrOsloveni);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("adrfirma");
                XMLobsah.WriteValue(requestObj.AdrFirma);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("adrosoba");
                XMLobsah.WriteValue(requestObj.AdrOsoba);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("adrulice");
                XMLobsah.WriteValue(requestObj.AdrUlice);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("adrcp");
                XMLobsah.WriteValue(requestObj.AdrCPop);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("adrco");
                XMLobsah.WriteValue(requestObj.AdrCOr);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("adrobec");
                XMLobsah.WriteValue(requestObj.AdrObec);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("adr_cast_obce");
                XMLobsah.WriteValue(requestObj.AdrCastObce);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("adrpsc");
                XMLobsah.WriteValue(requestObj.AdrPsc);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("adriso");
                XMLobsah.WriteValue(requestObj.AdrIsoKod);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("carovy_kod_adresata");
                XMLobsah.WriteValue(requestObj.AdrCarovyKod);
                XMLobsah.WriteEndElement();
                // The poukazka block is written only when a Poukazka object is present; without
                // one, the element is absent from the document.
                if (requestObj.Poukazka != null)
                {
                    XMLobsah.WriteStartElement("poukazka");
                    XMLobsah.WriteStartElement("castka");
                    XMLobsah.WriteValue(requestObj.Poukazka.Castka);
                    XMLobsah.WriteEndElement();
                    XMLobsah.WriteStartElement("predcisli_uctu");
                    XMLobsah.WriteValue(requestObj.Poukazka.PredcisliUctu);
                    XMLobsah.WriteEndElement();
                    XMLobsah.WriteStartElement("ucet");
                    XMLobsah.WriteValue(requestObj.Poukazka.Ucet);
                    XMLobsah.WriteEndElement();
                    XMLobsah.WriteStartElement("kod_banky");
                    XMLobsah.WriteValue(requestObj.Poukazka.KodBanky);
                    XMLobsah.WriteEndElement();
                    XMLobsah.WriteStartElement("variabilni_symbol");
                    XMLobsah.WriteValue(requestObj.Poukazka.VS);
                    XMLobsah.WriteEndElement();
                    XMLobsah.WriteStartElement("specificky_symbol");
                    XMLobsah.WriteValue(requestObj.Poukazka.SS);
                    XMLobsah.WriteEndElement();
                    XMLobsah.WriteStartElement("konstantni_symbol");
                    XMLobsah.WriteValue(requestObj.Poukazka.KS);
                    XMLobsah.WriteEndElement();
                    XMLobsah.WriteStartElement("zprava_pro_prijemce1");
                    XMLobsah.WriteValue(requestObj.Poukazka.ZpravaProPrijemce1);
                    XMLobsah.WriteEndElement();
                    XMLobsah.WriteStartElement("zprava_pro_prijemce2");
                    XMLobsah.WriteValue(requestObj.Poukazka.ZpravaProPrijemce2);
                    XMLobsah.WriteEndElement();
                    XMLobsah.WriteStartElement("ucel_platby");
                    XMLobsah.WriteValue(requestObj.Poukazka.UcelPlatby);
                    XMLobsah.WriteEndElement();
                    // These checks run after several poukazka children have already been written.
                    // The exception is caught below, the writer is closed and a GException wraps
                    // the original, so the partly written file remains on disk.
                    if (requestObj.Poukazka.AdresaMajiteleUctu == null) throw new GArgumentNullException(24513062, "Poukazka.AdresaMajiteleUctu");
                    if (requestObj.Poukazka.Odesilatel == null) throw new GArgumentNullException(24513063, "Poukazka.Odesilatel");

                    XMLobsah.WriteStartElement("adresa_majitele_uctu");
                    XMLobsah.WriteStartElement("adr1");
                    XMLobsah.WriteValue(requestObj.Poukazka.AdresaMajiteleUctu.Adr1);
                    XMLobsah.WriteEndElement();
                    XMLobsah.WriteStartElement("adr2");
                    XMLobsah.WriteValue(requestObj.Poukazka.AdresaMajiteleUctu.Adr2);
                    XMLobsah.WriteEndElement();
                    XMLobsah.WriteStartElement("adr3");
                    XMLobsah.WriteValue(requestObj.Poukazka.AdresaMajiteleUctu.Adr3);
                    XMLobsah.WriteEndElement();
                    XMLobsah.WriteStartElement("adr4");
                    XMLobsah.WriteValue(requestObj.Poukazka.AdresaMajiteleUctu.Adr4);
                    XMLobsah.WriteEndElement();
                    XMLobsah.WriteEndElement();

                    XMLobsah.WriteStartElement("odesilatel");
                    XMLobsah.WriteStartElement("adr1");
                    XMLobsah.WriteValue(requestObj.Poukazka.Odesilatel.Adr1);
                    XMLobsah.WriteEndElement();
                    XMLobsah.WriteStartElement("adr2");
                    XMLobsah.WriteValue(requestObj.Poukazka.Odesilatel.Adr2);
                    XMLobsah.WriteEndElement();
                    XMLobsah.WriteStartElement("adr3");
                    XMLobsah.WriteValue(requestObj.Poukazka.Odesilatel.Adr3);
                    XMLobsah.WriteEndElement();
                    XMLobsah.WriteStartElement("adr4");
                    XMLobsah.WriteValue(requestObj.Poukazka.Odesilatel.Adr4);
                    XMLobsah.WriteEndElement();
                    XMLobsah.WriteEndElement();
                    // Closes poukazka. The call just before it closed odesilatel, and
                    // adresa_majitele_uctu was closed at the end of its own block.
                    XMLobsah.WriteEndElement();
                }
                nPriznak = 0;
                if (requestObj.UredniPsani)
                {
                    nPriznak = 1;
                }
                XMLobsah.WriteStartElement("uredni_psani");
                XMLobsah.WriteValue(nPriznak);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("sluzby");
                XMLobsah.WriteValue(requestObj.SluzbyVycet);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("typ_vyhodnoceni");
                XMLobsah.WriteValue(requestObj.TypVyhodnoceni);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("nahradni_adresat");
                XMLobsah.WriteValue(requestObj.NahradniAdresat);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("carovy_kod_odesilatele");
                XMLobsah.WriteValue(requestObj.CarovyKodOdesilatele);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("doplnkove_info1_odesilatele");
                XMLobsah.WriteValue(requestObj.DoplnInfoOdesilatele1);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("doplnkove_info2_odesilatele");
                XMLobsah.WriteValue(requestObj.DoplnInfoOdesilatele2);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("doplnkove_info3_odesilatele");
                XMLobsah.WriteValue(requestObj.DoplnInfoOdesilatele3);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("oznaceni_pisemnosti1");
                XMLobsah.WriteValue(requestObj.ZnackaPis1);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("oznaceni_pisemnosti2");
                XMLobsah.WriteValue(requestObj.ZnackaPis2);
                XMLobsah.WriteEndElement();
                XMLobsah.WriteStartElement("oznaceni_pisemnosti3");
                XMLobsah.WriteValue(requestObj.ZnackaPis3);
                XMLobsah.WriteEndElement();

                // Seznam souborů
                XMLobsah.WriteStartElement("soubory");
                // Each file becomes a soubor element with mimeType and name attributes and its
                // content base64 encoded. Soubory is enumerated directly, so a null collection
                // throws here and is rewrapped as GException.
                foreach (GOdesSoubor item in requestObj.Soubory)
                {
                    XMLobsah.WriteStartElement("soubor");
                    XMLobsah.WriteAttributeString("mimeType", item.MimeType);
                    XMLobsah.WriteAttributeString("name", item.JmenoSouboru);
                    // A TypTisku of -1 leaves out the per-file typtisku, so only the
                    // document-level typtisku written earlier is present for that file.
                    if (item.TypTisku != -1)
                    {
                        XMLobsah.WriteStartElement("typtisku");
                        XMLobsah.WriteValue(item.TypTisku);
                        XMLobsah.WriteEndElement();
                    }
                    XMLobsah.WriteStartElement("dataSoubor");
                    // The whole file becomes one base64 string in memory, with every 3 bytes
                    // turned into 4 characters. A 3,000-byte PDF therefore adds 4,000 characters
                    // to the XML.
                    XMLobsah.WriteValue(Convert.ToBase64String(item.Data));
                    XMLobsah.WriteEndElement();
                    XMLobsah.WriteEndElement();
                }
                XMLobsah.WriteEndElement();

                // Closes dataroot. The writer is flushed and closed before the file is reopened,
                // so the reading stream sees the complete document.
                XMLobsah.WriteEndElement();
                XMLobsah.Flush();
                XMLobsah.Close();
                // This read stream is handed to the stream overload, which reads it to the end and
                // closes it.
                sXMLStreamSouboru = new FileStream(sRequestSouborCesta, FileMode.Open, FileAccess.Read);
            }
            catch (Exception exp)
            {
                // The request file is closed so that it is not left open and locked.
                if (XMLobsah != null) XMLobsah.Close();
                // Any failure while writing, including the null checks above, is wrapped in one
                // GException with the original as the inner exception.
                throw new GException(24513054, 24513012, exp);
            }
            Log.Debug("OdeslaniZasilky(requestObj) - END");

            // Recorded so that the stream overload recognises this path as generated here. The
            // field keeps only the most recent path, so on a shared instance a later call replaces
            // it.
            m_sGenerovanyRequest = sRequestSouborCesta;
            // Requests built from an object always ask for the duplicate check. Callers that pass
            // their own file get it only through the four-argument overload.
            return OdeslaniZasilky(sRequestSouborCesta, sParSymbol, sXMLStreamSouboru, true);
        }

        /// <summary>
        /// Odešle zásilku definovanou souborem 
        /// </summary>
        /// <param name="nazevSouboru">Název souboru včetně cesty odkud se má soubor načítat</param>
        /// <param name="parovaciSymbolSouboru">Daný PS nemusí být nutně PS varibilních symbolů 
        /// používaných v platbě a urcuje PS cesty k daty odeslání předanému v daném souboru.</param>
        /// <param name="streamSouboru">Stream souboru definovaného strukturou</param>
        /// <returns>Struktura od API s informacemi o podaní zásilky</returns>
        public GOdeslaniResponse OdeslaniZasilky(string nazevSouboru, string parovaciSymbolSouboru, Stream streamSouboru)
        {
            // Delegates with the duplicate check turned off.
            return OdeslaniZasilky(nazevSouboru, parovaciSymbolSouboru, streamSouboru, false);
        }

        /// <summary>
        /// Odešle zásilku definovanou souborem s možnostjí nastavit kontrolu duplic
        /// </summary>
        /// <param name="nazevSouboru">Název souboru včetně cesty odkud se má soubor načítat</param>
        /// <param name="parovaciSymbolSouboru">Daný PS nemusí být nutně PS variabilních symbolů 
        /// používaných v platbě a urcuje PS cesty k daty odeslání předanému v daném souboru.</param>
        /// <param name="streamSouboru">Stream souboru definovaného strukturou</param>
        /// <param name="kontrolaDuplic">Nastaží zda se má kontrolovat duplicita zásilek</param>
        /// <returns>Struktura od API s informacemi o podaní zásilky</returns>
        public GOdeslaniResponse OdeslaniZasilky(string nazevSouboru, string parovaciSymbolSouboru, Stream streamSouboru, bool kontrolaDuplic)
        {
            Log.Debug("OdeslaniZasilky(s,s,stream) - START");

            GOdeslaniResponse retObj = null;
            // origPath keeps the full path for the deletion test at the end. Only the bare file
            // name goes into the multipart header.
            string origPath = nazevSouboru;
            nazevSouboru = Path.GetFileName(nazevSouboru);
            string fileExt = Path.GetExtension(nazevSouboru);

            // The bare name must have at least 3 characters and an extension: a.x passes, ab does
            // not. streamSouboru is checked last, after both name checks.
            if (nazevSouboru.Length < 3) throw new GArgumentException(24513008, "nazevSouboru");
            if (fileExt.Length == 0) throw new GArgumentException(24513009, 24513004);
            if (streamSouboru == null) throw new GArgumentNullException(24513007, "streamSouboru");

            // The body is assembled in memory first, so its exact length can be set as
            // ContentLength before the request stream is opened.
            Stream sRequestStream = new MemoryStream();
            string sResponse = "";

            // Create a URl depending on the service type
            string url = CreateUrl(DopisOnlineMethodsEnum.Odeslani);
            // Create Boundary Separator
            string boundary = "----------------------------" + DateTime.Now.Ticks.ToString("x");

            // Create a Separator for file
            byte[] separator = Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
            // Create End Separator
            byte[] en_separator = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");

            // The factory receives this instance as an IGHttpProxyFactory; its CreateWebProxy, at
            // the end of the class, builds the proxy according to m_nTypAuth.
            IGHttpClientFactory cf = GServiceCatalog.Mediate<IGHttpClientFactory>();
            HttpWebRequest RequestToSend = (HttpWebRequest)cf.CreateWebRequest(url, this);

            RequestToSend.ContentType = "multipart/form-data; boundary=" + boundary;
            RequestToSend.Method = "POST";
            RequestToSend.KeepAlive = true;
            // DefaultCredentials supplies the identity of the running process for HTTP
            // authentication. The API login itself travels in the body.
            RequestToSend.Credentials = CredentialCache.DefaultCredentials;

            // Login - tady diakritika nesmí být
            string minipost = string.Format("\r\n--" + boundary + "\r\nContent-Disposition:  form-data; name=\"user\";\r\n\r\n{0}", m_sLogin);
            // Each simple part starts with CRLF, two dashes and the boundary, then a
            // Content-Disposition header with the field name and a blank line before the value.
            // The body therefore begins with CRLF rather than with the boundary.
            byte[] minipost_Ar = Encoding.UTF8.GetBytes(minipost);
            sRequestStream.Write(minipost_Ar, 0, minipost_Ar.Length);
            // Heslo - tady diakritika nesmí být
            minipost = string.Format("\r\n--" + boundary + "\r\nContent-Disposition:  form-data; name=\"password\";\r\n\r\n{0}", m_sPwd);
            // The password goes into the body as its plain value, UTF-8 encoded like the login.
            minipost_Ar = Encoding.UTF8.GetBytes(minipost);
            sRequestStream.Write(minipost_Ar, 0, minipost_Ar.Length);
            // Kontrola duplic 
            if (kontrolaDuplic)
            {
                // The duplicita part with the value 1 is sent only when kontrolaDuplic is true;
                // otherwise the part is absent.
                minipost = string.Format("\r\n--" + boundary + "\r\nContent-Disposition:  form-data; name=\"duplicita\";\r\n\r\n{0}", "1");
                minipost_Ar = Encoding.UTF8.GetBytes(minipost);
                sRequestStream.Write(minipost_Ar, 0, minipost_Ar.Length);
            }
            // File - v nazvu tady diakritika nesmí být
            string file_document_str = "Content-Disposition: form-data; name=\"soubor\"; filename=\"{1}\"\r\n Content-Type: {2}\r\n\r\n";
            // The file part starts with the separator that ends in CRLF, so its headers follow
            // directly.
            sRequestStream.Write(separator, 0, separator.Length);
            // The format string uses only {1} and {2}: {1} becomes the bare file name and {2} the
            // content type multipart/form-data. The first argument appears nowhere in the result.
            string s = string.Format(file_document_str, "soubor", nazevSouboru, "multipart/form-data");
            byte[] toWrite = Encoding.UTF8.GetBytes(s);
            sRequestStream.Write(toWrite, 0, toWrite.Length);

            // Copies the caller's stream in 1 KB chunks from its current position until Read
            // returns 0, so a stream that was already partly read sends only the rest.
            byte[] buffer = new byte[1024];
            int count = 0;
            while ((count = streamSouboru.Read(buffer, 0, buffer.Length)) > 0)
            {
                sRequestStream.Write(buffer, 0, count);
            }
            // The closing delimiter has two dashes after the boundary, followed by a final CRLF.
            sRequestStream.Write(en_separator, 0, en_separator.Length);

            // The method takes ownership of streamSouboru and closes it here, before sending. The
            // caller must not reuse it.
            streamSouboru.Close();

            // ContentLength is the full size of the assembled body, set before the request stream
            // is opened.
            RequestToSend.ContentLength = sRequestStream.Length;
            // Tady se předává HTTP Request 
            Stream xRequestStream = RequestToSend.GetRequestStream();
            // The memory stream is rewound and copied into one array. That array is both written
            // to the network and passed to the archive.
            sRequestStream.Position = 0;
            byte[] data = new byte[sRequestStream.Length];
            sRequestStream.Read(data, 0, data.Length);
            sRequestStream.Close();

            xRequestStream.Write(data, 0, data.Length);
            xRequestStream.Close();

            // Archiving the request is best effort: a failure is only logged, and sending
            // continues.
            try
            {
                Log.Debug("OdeslaniZasilky() REQUEST: Archivuji...\n");
                ArchiveRequest("Odeslani", parovaciSymbolSouboru, data);
                Log.Debug("OdeslaniZasilky() REQUEST: Archivováno do souboru.\n");

            }
            catch (Exception exp)
            {
                Log.Debug(string.Format("Archivace selhala. {0}\n", exp.Message));
            }
            HttpWebResponse Response = null;
            try
            {
                // GetResponse throws WebException for error status codes, which the outer catch
                // wraps as GException with the URL and login. A non-OK status that does not throw
                // skips parsing, and the method returns null.
                Response = (HttpWebResponse)RequestToSend.GetResponse();
                if (Response.StatusCode == HttpStatusCode.OK)
                {
                    //Receive the data stream from the server 
                    sResponse = new StreamReader(Response.GetResponseStream()).ReadToEnd();

                    // Unlike the request archive, a failure while archiving the response is not
                    // caught here. It reaches the outer catch and fails the whole call even though
                    // the response has already been received.
                    ArchiveResponse("Odeslani", parovaciSymbolSouboru, sResponse);
                    Log.Debug("OdeslaniZasilky() RESPONSE:\n" + sResponse);
                    // cestaXML tracks the path being read, so that a parsing failure reports where
                    // it stopped. It also holds plain labels such as "name Attr".
                    string cestaXML = "/";

                    try
                    {
                        // Odpověď ve formátu XML
                        // Chyba -35 znamená duplicitní zásilku, ta se vrací jako by ke kontrole duplicit nedošlo

                        XmlDocument Document = new XmlDocument();
                        Document.LoadXml(sResponse);
                        XmlElement Root = Document.DocumentElement;

                        // The overall result is the first attribute of /zakazka/chyby: 0 means
                        // success, 1 means error, and any other value is treated as an unexpected
                        // format.
                        XmlNodeList Uzel_Chyby = Root.SelectNodes("/zakazka/chyby");
                        if (Uzel_Chyby == null) throw new GException("Výstupní XML nemá očekávaný formát '/zakazka/chyby'");
                        int vysledek = int.Parse(Uzel_Chyby[0].Attributes[0].Value);
                        if (vysledek == 0) //OK
                        {
                            retObj = new GOdeslaniResponse();
                            string value = "";

                            // Cena 
                            cestaXML = "/zakazka/cena";
                            // The price stays the server's text, with no numeric parsing.
                            retObj.Cena = APIGetXmlValue(Root, cestaXML);

                            // Datum podání 
                            cestaXML = "/zakazka/datum_podani";
                            value = APIGetXmlValue(Root, cestaXML);
                            // Only a value longer than 3 characters is parsed. A parse failure is
                            // only logged, and DatumPodani keeps the default of a new
                            // GOdeslaniResponse, so the call still succeeds.
                            if (value.Length > 3)
                            {
                                try
                                {
                                    retObj.DatumPodani = GDate.Parse(value);
                                }
                                catch (Exception exp)
                                {
                                    Log.Debug("OdeslaniZasilky() nepodařilo se provést konverzi /zakazka/datum_podani:[" + value + "] / [" + exp.Message + "]");
                                }
                            }

                            // Id zásilky (vrací api) 
                            cestaXML = "/zakazka/kod_objednavky";
                            retObj.IdZasilky = APIGetXmlValue(Root, cestaXML);

                            // Počet listů 
                            cestaXML = "/zakazka/pocet_listu";
                            // The page and sheet counts are parsed with GInt16.Parse. Non-numeric
                            // text fails the call, and the error reports the matching cestaXML.
                            retObj.PocetListu = GInt16.Parse(APIGetXmlValue(Root, cestaXML));

                            // Počet stránek
                            cestaXML = "/zakazka/pocet_stranek";
                            retObj.PocetStranek = GInt16.Parse(APIGetXmlValue(Root, cestaXML));

                            // Číslo podacího lístku 
                            cestaXML = "/zakazka/podaci_cislo";
                            retObj.PodaciCislo = APIGetXmlValue(Root, cestaXML);

                            // Pošta podání 
                            cestaXML = "/zakazka/podaci_posta";
                            retObj.PodaciPosta = APIGetXmlValue(Root, cestaXML);
                            // Dotažení prvků /zakazka/soubory/soubor
                            cestaXML = "/zakazka/soubory/soubor";
                            // Each returned file is read by position: the name is the first
                            // attribute, while pozice and typtisku are optional children parsed as
                            // short.
                            foreach (XmlNode n in Root.SelectNodes(cestaXML))
                            {
                                // Sada informací o jednom souboru v poli
                                GSouborInfo souborInfo = new GSouborInfo();
                                // This is a label, not an XPath, so a failure on the name is
                                // reported as "name Attr".
                                cestaXML = "name Attr";
                                souborInfo.JmenoSouboru = n.Attributes[0].Value; // jméno souboru v atributu "name"

                                // Pozice 
                                cestaXML = "pozice";
                                XmlNode nUzel = n.SelectSingleNode(cestaXML);
                                if (nUzel != null)
                                {
                                    souborInfo.Pozice = short.Parse(nUzel.InnerText);
                                }

                                // Typ tisku 
                                cestaXML = "typtisku";
                                nUzel = n.SelectSingleNode(cestaXML);
                                if (nUzel != null)
                                {
                                    souborInfo.TypTisku = short.Parse(nUzel.InnerText);
                                }
                                retObj.Soubory.Add(souborInfo);
                            }
                        }
                        else if (vysledek == 1) //CHYBA
                        {
                            // With result 1, the prenos section is checked first, because there a
                            // transfer error with code -35 is handled like success. Errors in the
                            // other sections go straight to the combined message.
                            cestaXML = "/zakazka/chyby";
                            XmlNodeList nUzel = Root.SelectNodes("/zakazka/chyby/prenos");
                            if (int.Parse(nUzel[0].Attributes[0].Value) == 1)
                            {
                                // Chyba prenosu - mohlo by jít o duplicitu !
                                nUzel = Root.SelectNodes("/zakazka/chyby/prenos/chyba");
                                if (nUzel == null) throw new GException(24513101, 24513007, "/zakazka/chyby/prenos/chyba");
                                // The code is the first attribute of the first chyba element under
                                // prenos.
                                int errid = int.Parse(nUzel[0].Attributes[0].Value);

                                // Je to duplicita
                                if (errid == -35)
                                {
                                    // This block fills the same fields as the success branch. A
                                    // field added to one branch must also be added to the other,
                                    // or the duplicate answer lacks it.
                                    retObj = new GOdeslaniResponse();
                                    string value = "";

                                    // Cena 
                                    cestaXML = "/zakazka/cena";
                                    retObj.Cena = APIGetXmlValue(Root, cestaXML);

                                    // Datum podání
                                    cestaXML = "/zakazka/datum_podani";
                                    value = APIGetXmlValue(Root, cestaXML);
                                    if (value.Length > 3)
                                    {
                                        try
                                        {
                                            retObj.DatumPodani = GDate.Parse(value);
                                        }
                                        catch (Exception exp)
                                        {
                                            Log.Debug("OdeslaniZasilky() nepodařilo se provést konverzi /zakazka/datum_podani:[" + value + "] / [" + exp.Message + "]");
                                        }
                                    }

                                    // Id zásilky (vrací api) 
                                    cestaXML = "/zakazka/kod_objednavky";
                                    retObj.IdZasilky = APIGetXmlValue(Root, cestaXML);

                                    // Počet listů 
                                    cestaXML = "/zakazka/pocet_listu";
                                    retObj.PocetListu = GInt16.Parse(APIGetXmlValue(Root, cestaXML));

                                    // Počet stránek 
                                    cestaXML = "/zakazka/pocet_stranek";
                                    retObj.PocetStranek = GInt16.Parse(APIGetXmlValue(Root, cestaXML));

                                    // Číslo podacího lístku 
                                    cestaXML = "/zakazka/podaci_cislo";
                                    retObj.PodaciCislo = APIGetXmlValue(Root, cestaXML);

                                    // Pošta podání 
                                    cestaXML = "/zakazka/podaci_posta";
                                    retObj.PodaciPosta = APIGetXmlValue(Root, cestaXML);
                                    // Dotažení prvků /zakazka/soubory/soubor
                                    cestaXML = "/zakazka/soubory/soubor";
                                    foreach (XmlNode n in Root.SelectNodes(cestaXML))
                                    {
                                        // Sada informací o jednom souboru v poli
                                        GSouborInfo souborInfo = new GSouborInfo();
                                        cestaXML = "name Attr";
                                        souborInfo.JmenoSouboru = n.Attributes[0].Value; // jméno souboru v atributu "name"

                                        // Pozice 
                                        cestaXML = "pozice";
                                        XmlNode nSoubor = n.SelectSingleNode(cestaXML);
                                        if (nSoubor != null)
                                        {
                                            souborInfo.Pozice = short.Parse(nSoubor.InnerText);
                                        }

                                        // Typ tisku 
                                        cestaXML = "typtisku";
                                        nSoubor = n.SelectSingleNode(cestaXML);
                                        if (nSoubor != null)
                                        {
                                            souborInfo.TypTisku = short.Parse(nSoubor.InnerText);
                                        }
                                        retObj.Soubory.Add(souborInfo);
                                    }
                                }
                                else
                                {
                                    // A transfer error other than the duplicate code: all four
                                    // sections are collected into one message and raised as
                                    // GNonFatalException.
                                    string errMsg = APIGetAllErrors(Root);
                                    throw new GNonFatalException(24513100, 24513006, DopisOnlineMethodsEnum.Odeslani.ToString(), errMsg);
                                }
                            }
                            else
                            {
                                // Jiná chyba
                                string errMsg = APIGetAllErrors(Root);
                                // prenos reports no error here, so the failure lies in another
                                // section. The combined message names each section that reported
                                // one.
                                throw new GNonFatalException(24513011, 24513006, DopisOnlineMethodsEnum.Odeslani.ToString(), errMsg);
                            }
                        }
                        else
                        {
                            // Chyba - jiná než 0 nebo 1
                            throw new GException(string.Format("Hodnota atributu '/zakazka/chyby/stav'=[{0}] není očekávána.", vysledek.ToString()));
                        }
                    }
                    catch (GNonFatalException)
                    {
                        // Server-reported errors pass through unchanged, so the catch below does
                        // not wrap them as format errors.
                        throw;
                    }
                    catch (Exception exp)
                    {
                        // Any other failure while reading is wrapped with the last path that was
                        // set. For example, a bad page count reports /zakazka/pocet_stranek.
                        throw new GException(24513010, 24513005, exp, DopisOnlineMethodsEnum.Odeslani.ToString(), cestaXML);
                    }
                }
                // This runs after any response that did not throw, whether its status was OK or
                // not. It does not run when reading the reply threw, so after a failed send the
                // generated file stays in the temp directory.
                try
                {
                    // The request file is deleted only when archiving is off and this instance
                    // generated it. With archiving on, the generated XML stays in the archive
                    // directory, and a file that came from a caller is always kept.
                    if (ArchivePath.Length < 1 && origPath == m_sGenerovanyRequest)
                        File.Delete(origPath);
                }
                catch (Exception f)
                {
                    // A failed delete is only logged, and the result already built is still
                    // returned.
                    Log.Debug("OdeslaniZasilky() DELETE RequestFile [" + origPath + "]:" + f.Message);
                }
            }
            catch (GException)
            {
                // GException instances from the inner blocks, including the wrapped parse errors,
                // keep their codes instead of being wrapped a second time.
                throw;
            }
            catch (Exception exp)
            {
                // Other failures inside this try, such as WebException from GetResponse or an I/O
                // error while archiving the response, are wrapped with the URL and login.
                // GetRequestStream and the write before the try are not covered here, so their
                // exceptions reach the caller as they are.
                throw new GException(24513006, 24513003, exp, url, m_sLogin);
            }
            finally
            {
                // The response is closed on every path: success, server error and rethrow.
                if (Response != null) Response.Close();
                RequestToSend = null;
            }
            Log.Debug("OdeslaniZasilky(s,s,stream) - END");
            // retObj is null when the status was not OK. Otherwise it has been filled by the
            // success branch or the duplicate branch.
            return retObj;
        }

        /// <summary>
        /// Vrací údaje o zásilkách podaných z aktuální odesílající agendy.
        /// </summary>
        /// <param name="idZasilky">ID zásilky</param>
        /// <param name="datumPodani">Datum podání</param>
        /// <param name="generovatStavy">Stav zpracování. 
        /// Nahrazuje parametr &lt;detail&gt;. 
        /// Nepovinný výstupní parametr. Povolené hodnoty: 0 (nevrací se údaje o stavu zpracování) a 1 (vrací se 
        /// údaje o stavu zpracování).</param>
        /// <returns>Seznam zásilek dle dotazu</returns>
        public List<GZasilkaInfo> PrehledZasilek(GString idZasilky, GDate datumPodani, bool generovatStavy = false)
        {
            Log.Debug("PrehledZasilek() - START");

            // Initialize our collection
            List<GZasilkaInfo> allEntriesCollection = new List<GZasilkaInfo>();

            // Each filter defaults to an empty string. The body still carries zasilka= and datum=
            // with empty values when a filter is not given.
            string sDate = "";
            string sIDzasilky = "";
            string sGenerovatStavy = "";

            // Either filter may be used on its own. The date is sent as eight digits (year, month,
            // day) without separators, and the id is trimmed.
            if (!datumPodani.IsNull)
            {
                sDate = datumPodani.BaseValue.ToString("yyyyMMdd");
            }
            if (!idZasilky.IsNullOrEmpty)
            {
                sIDzasilky = idZasilky.BaseValueTrimmed;
            }

            // detail=0 is appended only when states are not wanted. With generovatStavy true, no
            // detail field is sent at all.
            if (!generovatStavy) //stav
            {
                sGenerovatStavy = "&detail=0";
            }
            // At least one of date and id is required. The check runs before any network call and
            // raises a non-fatal error.
            if ((sDate.Length + sIDzasilky.Length) == 0)
            {
                throw new GNonFatalException(24513014, 24513009);
            }

            string sResponse = "";



            // Create a URI depending on the service type
            string url = CreateUrl(DopisOnlineMethodsEnum.PrehledZasilek);
            // It will create web request
            // Create a new WebReqeust defualt
            IGHttpClientFactory cf = GServiceCatalog.Mediate<IGHttpClientFactory>();
            HttpWebRequest RequestToSend = (HttpWebRequest)cf.CreateWebRequest(url, this);

            // Set some forms to here
            RequestToSend.ContentType = "application/x-www-form-urlencoded";
            RequestToSend.Method = "POST";

            // The values are URL encoded, so '&', '=', '+', '%' and characters outside ASCII reach
            // the server as they are.
            string postData = string.Format("user={0}&password={1}&zasilka={2}&datum={3}{4}", WebUtility.UrlEncode(m_sLogin), WebUtility.UrlEncode(m_sPwd), WebUtility.UrlEncode(sIDzasilky), sDate, sGenerovatStavy);
            // The log receives the body with the encoded password replaced by ***.
            Log.Debug("PrehledZasilek() REQUEST:\n" + PostDataProLog(postData));

            // After URL encoding the form is plain ASCII.
            byte[] _post = Encoding.ASCII.GetBytes(postData);
            // ContentLength is the byte count of the ASCII body, which equals its character count
            // because the encoded text is pure ASCII.
            RequestToSend.ContentLength = _post.Length;

            using (Stream st = RequestToSend.GetRequestStream())
            {
                st.Write(_post, 0, _post.Length);
            }

            // Now it will wait to get the response
            // it is HTTP request and response
            // again time taking process
            try
            {
                // Get the response from the request
                HttpWebResponse Response = (HttpWebResponse)RequestToSend.GetResponse();
                // If everything was OK
                if (Response.StatusCode == HttpStatusCode.OK)
                {
                    // Only an OK status fills sResponse. Any other status that does not throw
                    // leaves it empty, LoadXml on the empty string then throws, and the failure is
                    // reported as a format error.
                    sResponse = new StreamReader(Response.GetResponseStream()).ReadToEnd();
                    ArchiveResponse(
                        "PrehledZasilek",
                        "",
                        sResponse);
                    Log.Debug("PrehledZasilek() RESPONSE:\n" + sResponse);
                }
                Response.Close();
            }
            catch (Exception exp)
            {
                // Network and HTTP errors, including WebException for error status codes, are
                // wrapped with the URL and login.
                throw new GException(24513015, 24513003, exp, url, m_sLogin);
            }
            finally
            {
                RequestToSend = null;
            }

            // cestaXML plus nodeXML form the location reported if parsing fails, for example
            // /dopisonline/zakazka/ plus pocetlistu.
            string cestaXML = "/";
            string nodeXML = "";

            // Po obdržení odpovědi vyhodnocení co se provedlo
            try
            {
                XmlDocument Document = new XmlDocument();
                // LoadXml parses the whole reply in memory. An empty or non-XML reply throws here
                // and is reported at path /.
                Document.LoadXml(sResponse);

                XmlElement Root = Document.DocumentElement;
                // The root name selects the outcome: dopisonline holds results, chyba holds a
                // server error, and anything else is an unexpected format.
                if (Root.Name == "dopisonline")
                {
                    // Every child of the root is read as one order. An empty dopisonline root
                    // gives an empty list, which is returned as a normal result.
                    foreach (XmlNode node in Root.ChildNodes)
                    {
                        cestaXML = "/dopisonline/zakazka/";

                        GZasilkaInfo zasilkaInfo = new GZasilkaInfo();

                        nodeXML = "@id";
                        // Each order must carry the id attribute and the elements podacicislo,
                        // pocetlistu, pocetstranek, datumpodani, obalkac4, tiskpoukazky, xmlsoubor
                        // and soubory. The elements checked for null below are optional.
                        zasilkaInfo.IdZasilky = node.Attributes["id"].Value;

                        nodeXML = "podacicislo";
                        XmlNode nUzel = node.SelectSingleNode(nodeXML);
                        zasilkaInfo.PodaciCislo = nUzel.InnerText;

                        nodeXML = "pocetlistu";
                        nUzel = node.SelectSingleNode(nodeXML);
                        // An empty count becomes GInt16.Null instead of failing the parse.
                        if (nUzel.InnerText != null && nUzel.InnerText != "")
                        {
                            zasilkaInfo.PocetListu = GInt16.Parse(nUzel.InnerText);
                        }
                        else
                        {
                            zasilkaInfo.PocetListu = GInt16.Null;
                        }

                        nodeXML = "pocetstranek";
                        nUzel = node.SelectSingleNode(nodeXML);
                        if (nUzel.InnerText != null && nUzel.InnerText != "")
                        {
                            zasilkaInfo.PocetStranek = GInt16.Parse(nUzel.InnerText);
                        }
                        else
                        {
                            zasilkaInfo.PocetStranek = GInt16.Null;
                        }

                        nodeXML = "datumpodani";
                        nUzel = node.SelectSingleNode(nodeXML);
                        // An empty date becomes GDate.Null. A non-empty date that fails to parse
                        // is only logged, leaving DatumPodani at its default.
                        if (nUzel.InnerText != null && nUzel.InnerText != "")
                        {
                            try
                            {
                                zasilkaInfo.DatumPodani = GDate.Parse(nUzel.InnerText);
                            }
                            catch (Exception exp)
                            {
                                Log.Debug("PrehledZasilek() nepodařilo se provést konverzi datumpodani:[{0}] / [{1}]", nUzel.InnerText, exp.Message);
                            }
                        }
                        else
                        {
                            zasilkaInfo.DatumPodani = GDate.Null;
                        }

                        nodeXML = "cena";
                        nUzel = node.SelectSingleNode(nodeXML);
                        // The price fields are kept as the server's text, with no numeric parsing.
                        // A missing element leaves the property unset.
                        if (nUzel != null && nUzel.InnerText != null)
                        {
                            zasilkaInfo.Cena = nUzel.InnerText;
                        }

                        nodeXML = "cena_postovne";
                        nUzel = node.SelectSingleNode(nodeXML);
                        if (nUzel != null && nUzel.InnerText != null)
                        {
                            zasilkaInfo.CenaPostovne = nUzel.InnerText;
                        }

                        nodeXML = "cena_dph";
                        nUzel = node.SelectSingleNode(nodeXML);
                        if (nUzel != null && nUzel.InnerText != null)
                        {
                            zasilkaInfo.CenaDPH = nUzel.InnerText;
                        }

                        nodeXML = "typtisku";
                        nUzel = node.SelectSingleNode(nodeXML);
                        if (nUzel != null && nUzel.InnerText != null)
                        {
                            // typtisku, platba, typvyplatneho, zpracovani and stav are parsed as
                            // numbers only when present. Non-numeric text fails the whole
                            // overview.
                            zasilkaInfo.TypTisku = short.Parse(nUzel.InnerText);
                        }

                        nodeXML = "obalkac4";
                        nUzel = node.SelectSingleNode(nodeXML);
                        // Only the exact text 1 sets the flag. 0, empty text or any other text
                        // leaves it at its default.
                        if (nUzel.InnerText == "1")
                        {
                            zasilkaInfo.ObalkaC4 = true;
                        }

                        nodeXML = "tiskpoukazky";
                        nUzel = node.SelectSingleNode(nodeXML);
                        if (nUzel.InnerText == "1")
                        {
                            zasilkaInfo.TiskPoukazky = true;
                        }

                        nodeXML = "platba"; // Tady je zařazuje dle způsobu platby 
                        nUzel = node.SelectSingleNode(nodeXML);
                        if (nUzel != null && nUzel.InnerText != null)
                        {
                            zasilkaInfo.DruhPlatby = short.Parse(nUzel.InnerText);
                        }

                        nodeXML = "typvyplatneho";
                        nUzel = node.SelectSingleNode(nodeXML);
                        if (nUzel != null && nUzel.InnerText != null)
                        {
                            zasilkaInfo.TypVyplatneho = int.Parse(nUzel.InnerText);
                        }

                        // Stav zpracování
                        nodeXML = "zpracovani";
                        nUzel = node.SelectSingleNode(nodeXML);
                        if (nUzel != null && nUzel.InnerText != null)
                        {
                            zasilkaInfo.StavZpracovani = short.Parse(nUzel.InnerText);
                        }

                        // Stav zásilky
                        nodeXML = "stav";
                        nUzel = node.SelectSingleNode(nodeXML);
                        if (nUzel != null && nUzel.InnerText != null)
                        {
                            zasilkaInfo.StavZasilky = short.Parse(nUzel.InnerText);
                        }

                        nodeXML = "xmlsoubor";
                        nUzel = node.SelectSingleNode(nodeXML);
                        zasilkaInfo.XmlSoubor = nUzel.InnerText;

                        //soubory
                        nodeXML = "soubory";
                        nUzel = node.SelectSingleNode(nodeXML);
                        // Every child of soubory is read as one file. Here the position comes from
                        // poradi, not from pozice as in the submit response.
                        foreach (XmlNode nodeSoubor in nUzel.ChildNodes)
                        {
                            cestaXML = "/dopisonline/zakazka/soubory/soubor/";
                            GSouborInfo souborInfo = new GSouborInfo();

                            nodeXML = "@name";
                            souborInfo.JmenoSouboru = nodeSoubor.Attributes["name"].Value;

                            nodeXML = "poradi";
                            nUzel = nodeSoubor.SelectSingleNode(nodeXML);
                            if (nUzel != null && nUzel.InnerText != null)
                            {
                                souborInfo.Pozice = short.Parse(nUzel.InnerText);
                            }

                            nodeXML = "typtisku";
                            nUzel = nodeSoubor.SelectSingleNode(nodeXML);
                            if (nUzel != null && nUzel.InnerText != null)
                            {
                                souborInfo.TypTisku = short.Parse(nUzel.InnerText);
                            }
                            zasilkaInfo.Soubory.Add(souborInfo);
                        }

                        nodeXML = "operace";
                        // Operace
                        cestaXML = "/dopisonline/zakazka/operace/";
                        // operace elements are optional and may repeat. Each one must have the id
                        // attribute and all four children (datumzpracovani, typsluzby, nazevsluzby
                        // and doba), which are kept as text.
                        foreach (XmlNode nodeOperace in node.SelectNodes(nodeXML))
                        {
                            // Sada informací o jedné operaci
                            GOperaceInfo operaceInfo = new GOperaceInfo();

                            nodeXML = "@id";
                            operaceInfo.ID = nodeOperace.Attributes["id"].Value;

                            nodeXML = "datumzpracovani";
                            nUzel = nodeOperace.SelectSingleNode(nodeXML);
                            operaceInfo.DatZpracovani = nUzel.InnerText;
                            nodeXML = "typsluzby";
                            nUzel = nodeOperace.SelectSingleNode(nodeXML);
                            operaceInfo.TypSluzby = nUzel.InnerText;
                            nodeXML = "nazevsluzby";
                            nUzel = nodeOperace.SelectSingleNode(nodeXML);
                            operaceInfo.NazevSluzby = nUzel.InnerText;
                            nodeXML = "doba";
                            nUzel = nodeOperace.SelectSingleNode(nodeXML);
                            operaceInfo.Doba = nUzel.InnerText;

                            zasilkaInfo.Operace.Add(operaceInfo);
                        }
                        allEntriesCollection.Add(zasilkaInfo);
                    }
                }
                else if (Root.Name == "chyba")
                {
                    // A chyba root is a server-side error: its kod and popis are combined with
                    // m_sUnifiedErrStatusFmt into the non-fatal message.
                    cestaXML = "/chyba/";
                    XmlNode nKod = Root.SelectSingleNode("kod");
                    XmlNode nPopis = Root.SelectSingleNode("popis");
                    string errMsg = string.Format(m_sUnifiedErrStatusFmt, nKod.InnerText, nPopis.InnerText);
                    // '{0}' - Chyba server API
                    throw new GNonFatalException(24513059, 24513006, DopisOnlineMethodsEnum.PrehledZasilek.ToString(), errMsg);
                }
                else
                {
                    // Česky: 
                    // '{0}' - Neočekávaný formát dat!
                    // '{1}' - Chyba v uzlu
                    throw new GException(24513060, 24513013, DopisOnlineMethodsEnum.PrehledZasilek.ToString(), "");
                }
            }
            catch (GNonFatalException)
            {
                throw;
            }
            catch (Exception exp)
            {
                // Any other failure, including a missing required element, is wrapped with the
                // path and node being read when it failed.
                throw new GException(24513020, 24513005, exp, DopisOnlineMethodsEnum.PrehledZasilek.ToString(), cestaXML + nodeXML);
            }
            Log.Debug("PrehledZasilek() - END");

            // Returns the orders in document order.
            return allEntriesCollection;
        }

        /// <summary>
        /// Vrací stream k podacímu lístku předaného podacího čísla
        /// </summary>
        /// <param name="podaciCislo">Podací číslo</param>
        /// <returns>Stream podacího lístku</returns>
        public Stream PodaciListek(GString podaciCislo)
        {
            Log.Debug("PodaciListek() - START");

            // Returned when archiving is off. It stays empty if the status was not OK.
            MemoryStream sResponseStream = new MemoryStream();

            if (podaciCislo == null || podaciCislo.IsNullOrEmpty) throw new GArgumentNullException(24513021, "podaciCislo");


            // Create URL
            string url = CreateUrl(DopisOnlineMethodsEnum.PodaciListek);

            // It will create web request
            // Create a new WebReqeust defualt
            IGHttpClientFactory cf = GServiceCatalog.Mediate<IGHttpClientFactory>();
            HttpWebRequest RequestToSend = (HttpWebRequest)cf.CreateWebRequest(url, this);

            // Set some forms to here
            RequestToSend.ContentType = "application/x-www-form-urlencoded";
            RequestToSend.Method = "POST";

            // The receipt number is trimmed and URL encoded; typvystupu is sent as a fixed value.
            string postData = string.Format("user={0}&password={1}&podcislo={2}&typvystupu=S", WebUtility.UrlEncode(m_sLogin), WebUtility.UrlEncode(m_sPwd), WebUtility.UrlEncode(podaciCislo.BaseValueTrimmed));

            byte[] _post = Encoding.ASCII.GetBytes(postData);
            RequestToSend.ContentLength = _post.Length;

            using (Stream st = RequestToSend.GetRequestStream())
            {
                st.Write(_post, 0, _post.Length);
            }

            // Logged after the body has been written, with the password masked.
            Log.Debug("PodaciListek() REQUEST:\n{0}", PostDataProLog(postData));

            // Now it will wait to get the response
            // it is HTTP request and response
            // again time taking process
            WebResponse Response = null;
            try
            {
                // Get the response from the request
                Response = RequestToSend.GetResponse();
                // If everything was OK
                if ((Response as HttpWebResponse).StatusCode == HttpStatusCode.OK)
                {
                    // This test uses Length > 1, while the other archive paths use Length > 0.
                    // Since a non-empty ArchivePath always ends with a separator, the two tests
                    // differ only for a path that is a bare separator.
                    if (ArchivePath.Length > 1)
                    {
                        DateTime LocalTimeNow = DateTime.Now;

                        // The receipt is saved as PodaciListek.stamp.milliseconds.Response.pdf in
                        // the archive directory.
                        string sArchiviPdfFile = ArchivePath + "PodaciListek." + LocalTimeNow.ToString(m_sArchiveTimeFormat) + "." + LocalTimeNow.ToString(m_sParSymbolDefault) + ".Response.pdf";
                        Log.Debug("PodaciListek() RESPONSE v:{0}", sArchiviPdfFile);
                        using (FileStream fs = File.Create(sArchiviPdfFile))
                        {
                            // The response body is copied to the file as raw bytes, and the file
                            // is closed before being reopened for reading.
                            Response.GetResponseStream().CopyTo(fs);
                        } 
                        // With archiving on, the caller gets a read stream over the archived file
                        // and must dispose it to release the file. The finally block still closes
                        // the response.
                        return new FileStream(sArchiviPdfFile, FileMode.Open, FileAccess.Read);
                    }
                    else
                    {
                        // With archiving off, the body is buffered in memory and rewound, so the
                        // caller reads from the start.
                        Response.GetResponseStream().CopyTo(sResponseStream);
                        sResponseStream.Position = 0;
                    }
                }
            }
            catch (Exception exp)
            {
                // Failures are wrapped with the URL and login. These include WebException for
                // error status codes and I/O errors while writing the archive file.
                throw new GException(24513022, 24513003, exp, url, m_sLogin);
            }
            finally
            {
                if (Response != null) Response.Close();
                RequestToSend = null;
            }
            // A length of 0 here means the status was not OK and nothing was copied.
            Log.Debug("PodaciListek() RESPONSE:\nStream o délce {0}b.", sResponseStream.Length);
            Log.Debug("PodaciListek() - END");

            return sResponseStream;
        }

        /// <summary>
        /// Vrací aktuální stav předmetného číselníku.
        /// </summary>
        /// <param name="typCiselniku">Typ číselníku</param>
        /// <returns>Zaplněný číselník</returns>
        public CiselnikyDataSet CiselnikTypu(DopisOnlineCiselnikEnum typCiselniku)
        {
            Log.Debug("CiselnikTypu() - START");

            CiselnikyDataSet DataSetVolanyCiselnik = new CiselnikyDataSet();

            string sCiselnikTypu = typCiselniku.ToString();
            string sResponse = "";



            // Create URL
            string url = CreateUrl(DopisOnlineMethodsEnum.Ciselnik);

            // It will create web request
            // Create a new WebReqeust defualt
            IGHttpClientFactory cf = GServiceCatalog.Mediate<IGHttpClientFactory>();
            HttpWebRequest RequestToSend = (HttpWebRequest)cf.CreateWebRequest(url, this);

            // Set some forms to here
            RequestToSend.ContentType = "application/x-www-form-urlencoded";
            RequestToSend.Method = "POST";

            // Only the code-list type is posted; unlike the other calls, no user or password is
            // sent.
            string postData = string.Format("typciselniku={0}", sCiselnikTypu);
            byte[] _post = Encoding.ASCII.GetBytes(postData);
            RequestToSend.ContentLength = _post.Length;

            using (Stream st = RequestToSend.GetRequestStream())
            {
                st.Write(_post, 0, _post.Length);
            }

            // Logged as it is, since the body holds no password.
            Log.Debug("CiselnikTypu() REQUEST:\n{0}", postData);

            // Now it will wait to get the response
            // it is HTTP request and response
            // again time taking process
            try
            {
                // Get the response from the request
                WebResponse Response = RequestToSend.GetResponse();
                // If everything was OK
                if ((Response as HttpWebResponse).StatusCode == HttpStatusCode.OK)
                {
                    //Receive the data stream from the server 
                    sResponse = new StreamReader(Response.GetResponseStream()).ReadToEnd();


                    ArchiveResponse(
                        "Ciselnik",
                        "",
                        sResponse);
                    Log.Debug("CiselnikTypu() RESPONSE:\n{0}", sResponse);
                }
                Response.Close();
            }
            catch (Exception exp)
            {
                // '{0}' - API Error
                // '{1}' - An user login
                throw new GException(24513016, 24513003, exp, url, m_sLogin);
            }
            finally
            {
                RequestToSend = null;
            }

            string cestaXML = "/";
            // Po obdržení odpovědi vyhodnocení co se provedlo
            try
            {
                XmlDocument Document = new XmlDocument();
                Document.LoadXml(sResponse);

                XmlElement Root = Document.DocumentElement;
                // A ciselniky root holds entries, a chyba root holds a server error, and any other
                // root is an unexpected format.
                if (Root.Name == "ciselniky")
                {
                    // Odpověď
                    cestaXML = "ciselniky";
                    // Every child must have kod, sluzby, popis, popis2, kategorie_zasilky and eu.
                    // A missing one fails into the generic format error reported with cestaXML.
                    foreach (XmlNode node in Root.ChildNodes)
                    {
                        XmlNode nKod = node.SelectSingleNode("kod");
                        XmlNode nSluzby = node.SelectSingleNode("sluzby");
                        XmlNode nPopis = node.SelectSingleNode("popis");
                        XmlNode nPopis2 = node.SelectSingleNode("popis2");
                        XmlNode nKategorie_zasilky = node.SelectSingleNode("kategorie_zasilky");
                        XmlNode nEu = node.SelectSingleNode("eu");
                        // kategorie_zasilky and eu are parsed with GInt32.Parse. The other four
                        // fields are stored as text, in the order of AddCiselnikRow's parameters.
                        DataSetVolanyCiselnik.Ciselnik.AddCiselnikRow(nKod.InnerText, nSluzby.InnerText, nPopis.InnerText, nPopis2.InnerText, GInt32.Parse(nKategorie_zasilky.InnerText), GInt32.Parse(nEu.InnerText));
                    }
                }
                else if (Root.Name == "chyba")
                {
                    // Server error: kod and popis become the unified message of a non-fatal
                    // exception.
                    cestaXML = "chyba";
                    XmlNode nKod = Root.SelectSingleNode("kod");
                    XmlNode nPopis = Root.SelectSingleNode("popis");
                    string errMsg = string.Format(m_sUnifiedErrStatusFmt, nKod.InnerText, nPopis.InnerText);
                    // '{0}' - Chyba v API
                    throw new GNonFatalException(24513056, 24513006, DopisOnlineMethodsEnum.Ciselnik.ToString(), errMsg);
                }
                else
                {
                    // Česky: '{0}' - Neočekávaný formát dat!
                    // Česky: '{1}' - Chyba v uzlu
                    throw new GException(24513057, 24513013, DopisOnlineMethodsEnum.Ciselnik.ToString(), "");
                }
            }
            catch (GNonFatalException)
            {
                throw;
            }
            catch (Exception exp)
            {
                // Wrapped with cestaXML, which holds only the root name, so the message does not
                // say which child field failed.
                throw new GException(24513019, 24513005, exp, DopisOnlineMethodsEnum.Ciselnik.ToString(), cestaXML);
            }
            Log.Debug("CiselnikTypu() - END");

            return DataSetVolanyCiselnik;
        }

        /// <summary>
        /// Storno nepodané zásilky.
        /// </summary>
        /// <param name="idZasilky">ID zásilky</param>
        public void StornoZasilky(GString idZasilky)
        {
            Log.Debug("StornoZasilky() - START");

            if (idZasilky == null || idZasilky.IsNullOrEmpty) throw new GArgumentNullException(24513086, "idZasilky");

            string sResponse = "";



            // Create URL
            string url = CreateUrl(DopisOnlineMethodsEnum.Storno);

            // It will create web request
            // Create a new WebReqeust defualt
            IGHttpClientFactory cf = GServiceCatalog.Mediate<IGHttpClientFactory>();
            HttpWebRequest RequestToSend = (HttpWebRequest)cf.CreateWebRequest(url, this);

            // Set some forms to here
            RequestToSend.ContentType = "application/x-www-form-urlencoded";
            RequestToSend.Method = "POST";

            // typ=1 is sent as a fixed value. The id is trimmed and URL encoded.
            string postData = string.Format("user={0}&password={1}&typ=1&zasilka={2}", WebUtility.UrlEncode(m_sLogin), WebUtility.UrlEncode(m_sPwd), WebUtility.UrlEncode(idZasilky.BaseValueTrimmed));
            byte[] _post = Encoding.ASCII.GetBytes(postData);
            RequestToSend.ContentLength = _post.Length;

            using (Stream st = RequestToSend.GetRequestStream())
            {
                st.Write(_post, 0, _post.Length);
            }

            Log.Debug("StornoZasilky() REQUEST:\n{0}", PostDataProLog(postData));

            // Now it will wait to get the response
            // it is HTTP request and response
            // again time taking process
            try
            {
                // Get the response from the request
                WebResponse Response = RequestToSend.GetResponse();
                // If everything was OK
                if ((Response as HttpWebResponse).StatusCode == HttpStatusCode.OK)
                {
                    //Receive the data stream from the server 
                    sResponse = new StreamReader(Response.GetResponseStream()).ReadToEnd();

                    ArchiveResponse(
                        "Storno",
                        "",
                        sResponse);
                    Log.Debug("StornoZasilky() RESPONSE:\n{0}", sResponse);
                }
                Response.Close();
            }
            catch (Exception exp)
            {
                throw new GException(24513017, 24513003, exp, url, m_sLogin);
            }
            finally
            {
                RequestToSend = null;
            }

            // The reply is expected to carry stav and popis directly under its root; the root's
            // name is not checked.
            string cestaXML = "dataroot/stav";
            // Po obdržení odpovědi vyhodnocení co se provedlo
            try
            {
                XmlDocument Document = new XmlDocument();
                Document.LoadXml(sResponse);

                XmlElement Root = Document.DocumentElement;

                XmlNode nStav = Root.SelectSingleNode("stav");
                XmlNode nPopis = Root.SelectSingleNode("popis");
                if (nStav != null)
                {
                    // A stav of 0 means the cancellation succeeded, and the method returns
                    // normally. Any other text, numeric or not, is raised as a non-fatal error,
                    // with stav as the code and popis as the text.
                    if (nStav.InnerText != "0")
                    {
                        // popis is read only in this branch. If it is missing, the failure is
                        // wrapped as a format error at dataroot/popis.
                        cestaXML = "dataroot/popis";
                        string errMsg = string.Format(m_sUnifiedErrStatusFmt, nStav.InnerText, nPopis.InnerText);
                        throw new GNonFatalException(24513058, 24513006, DopisOnlineMethodsEnum.Storno.ToString(), errMsg);
                    }
                }
                else
                {
                    // Česky: 
                    // '{0}' - Neočekávaný formát dat!
                    // '{1}' - Chyba v uzlu
                    throw new GException(24513061, 24513013, DopisOnlineMethodsEnum.Storno.ToString(), "dataroot/stav");
                }
            }
            catch (GNonFatalException)
            {
                throw;
            }
            catch (Exception exp)
            {
                throw new GException(24513018, 24513005, exp, DopisOnlineMethodsEnum.Storno.ToString(), cestaXML);
            }
            // Returns without a value; success is signalled only by the absence of an exception.
            Log.Debug("StornoZasilky() - END");
        }

        /// <summary>
        /// Vrací vyhodnocení zásilky.
        /// </summary>
        /// <param name="idZasilky">ID zásilky</param>
        /// <returns>Vyhodnocení zásilky</returns>
        public GVyhodnoceniResponse VyhodnoceniZasilky(GString idZasilky)
        {
            Log.Debug("VyhodnoceniZasilky() - START");

            if (idZasilky == null || idZasilky.IsNullOrEmpty) throw new GArgumentNullException(24513087, "idZasilky");

            string sResponse = "";

            string url = CreateUrl(DopisOnlineMethodsEnum.Vyhodnoceni);

            IGHttpClientFactory cf = GServiceCatalog.Mediate<IGHttpClientFactory>();
            HttpWebRequest RequestToSend = (HttpWebRequest)cf.CreateWebRequest(url, this);

            // Set some forms to here
            RequestToSend.ContentType = "application/x-www-form-urlencoded";
            RequestToSend.Method = "POST";


            // The order id goes into a field named order; typ is a fixed value.
            string postData = string.Format("user={0}&password={1}&typ=1&order={2}", WebUtility.UrlEncode(m_sLogin), WebUtility.UrlEncode(m_sPwd), WebUtility.UrlEncode(idZasilky.BaseValueTrimmed));
            byte[] _post = Encoding.ASCII.GetBytes(postData);
            RequestToSend.ContentLength = _post.Length;

            using (Stream st = RequestToSend.GetRequestStream())
            {
                st.Write(_post, 0, _post.Length);
            }

            Log.Debug("VyhodnoceniZasilky() REQUEST:\n{0}", PostDataProLog(postData));

            // Now it will wait to get the response
            // it is HTTP request and response
            // again time taking process
            try
            {
                // Get the response from the request
                HttpWebResponse Response = (HttpWebResponse)RequestToSend.GetResponse();
                // If everything was OK
                if (Response.StatusCode == HttpStatusCode.OK)
                {
                    //Receive the data stream from the server 
                    sResponse = new StreamReader(Response.GetResponseStream()).ReadToEnd();

                    ArchiveResponse(
                        "Vyhodnoceni",
                        "",
                        sResponse);
                    Log.Debug("VyhodnoceniZasilky() RESPONSE:\n{0}", sResponse);
                }
                Response.Close();
            }
            catch (Exception exp)
            {
                throw new GException(24513075, 24513003, exp, url, m_sLogin);
            }
            finally
            {
                RequestToSend = null;
            }

            // cestaXML and nodeXML together name the element being read, for the error message
            // below.
            GVyhodnoceniResponse retObj = null;
            string cestaXML = "/";
            string nodeXML = "";
            // Po obdržení odpovědi vyhodnocení co se provedlo
            try
            {
                XmlDocument Document = new XmlDocument();
                Document.LoadXml(sResponse);

                XmlElement Root = Document.DocumentElement;
                // A dataroot root holds the evaluation, a chyba root holds a server error, and
                // anything else is an unexpected format.
                if (Root.Name == "dataroot")
                {
                    Log.Debug("VyhodnoceniZasilky() - dataroot");
                    retObj = new GVyhodnoceniResponse();

                    cestaXML = "/dataroot/";
                    Log.Debug("VyhodnoceniZasilky() - podaci_cislo");

                    // Číslo podacího lístku
                    nodeXML = "podaci_cislo";
                    XmlNode n = Root.SelectSingleNode(nodeXML);
                    // podaci_cislo and datum_zaznamu are required. A missing one fails at
                    // n.InnerText and is reported as /dataroot/ plus the node name.
                    retObj.PodaciCislo = n.InnerText;

                    Log.Debug("VyhodnoceniZasilky() - datum_zaznamu");

                    // Datum založení záznamu 
                    nodeXML = "datum_zaznamu";
                    n = Root.SelectSingleNode(nodeXML);
                    // The date text is converted by GVyhodnoceniResponse.VytvorDatum, not by
                    // GDate.Parse as in the other methods.
                    retObj.DatumZaznamu = GVyhodnoceniResponse.VytvorDatum(n.InnerText);


                    // Vyhodnoceni
                    nodeXML = "vyhodnoceni";
                    n = Root.SelectSingleNode(nodeXML);
                    // vyhodnoceni is optional. When present, each child is one reason for
                    // non-delivery, with a required integer id attribute and an optional datum.
                    if (n != null)
                    {
                        Log.Debug("VyhodnoceniZasilky() - vyhodnoceni");

                        // 0..n možných nedoručení
                        foreach (XmlNode nodeNedoruc in n.ChildNodes)
                        {
                            // n is reassigned inside this loop, but foreach already holds the
                            // child list taken from n before the loop started, so the enumeration
                            // is not affected. n is set again before its next use after the loop.
                            cestaXML = "/dataroot/vyhodnoceni/duvod_nedoruceni/";

                            nodeXML = "@id";
                            int duvodNedorucid = int.Parse(nodeNedoruc.Attributes["id"].Value);
                            Log.Debug("VyhodnoceniZasilky() - duvod_nedoruceni - {0}", duvodNedorucid);

                            nodeXML = "datum";
                            string duvodNedorucDatum = "";
                            n = nodeNedoruc.SelectSingleNode(nodeXML);
                            // A missing datum leaves an empty string in the result instead of
                            // failing.
                            if (n != null)
                            {
                                duvodNedorucDatum = n.InnerText;
                            }
                            Log.Debug("VyhodnoceniZasilky() - datum");

                            // Each reason is stored with its raw date text, in document order.
                            GVyhodnoceniNedorucen nedorucInfo = new GVyhodnoceniNedorucen(duvodNedorucid, duvodNedorucDatum);
                            retObj.Vyhodnoceni.Add(nedorucInfo);
                            Log.Debug("VyhodnoceniZasilky() - duvod_nedoruceni END - {0}", duvodNedorucid);
                        }
                    }

                    // Kód adresáta
                    cestaXML = "/dataroot/";
                    Log.Debug("VyhodnoceniZasilky() - carovy_kod_adresata");

                    nodeXML = "carovy_kod_adresata";
                    n = Root.SelectSingleNode(nodeXML);
                    // The two barcodes and oznaceni_baliku are required text fields.
                    retObj.CarKodAdresata = n.InnerText;

                    // Kód odesílatele
                    Log.Debug("VyhodnoceniZasilky() - carovy_kod_odesilatele");

                    nodeXML = "carovy_kod_odesilatele";
                    n = Root.SelectSingleNode(nodeXML);
                    retObj.CarKodOdesilatele = n.InnerText;

                    // Označení balíku
                    Log.Debug("VyhodnoceniZasilky() - oznaceni_baliku");

                    nodeXML = "oznaceni_baliku";
                    n = Root.SelectSingleNode(nodeXML);
                    retObj.OznaceniBaliku = n.InnerText;

                    Log.Debug("VyhodnoceniZasilky() - soubory");
                    // Soubory
                    nodeXML = "soubory";
                    n = Root.SelectSingleNode(nodeXML);
                    // soubory is required. Each child must carry mimeType and name attributes and
                    // a dataSoubor element with base64 content, which is decoded into bytes here.
                    // Invalid base64 throws FormatException, reported with the soubor path.
                    foreach (XmlNode nodeSoubor in n.ChildNodes)
                    {
                        cestaXML = "/dataroot/soubory/soubor/";
                        Log.Debug("VyhodnoceniZasilky() - soubor");

                        nodeXML = "@mimeType";
                        string souboryMimeType = nodeSoubor.Attributes["mimeType"].Value;
                        Log.Debug("VyhodnoceniZasilky() - soubor - mimeType - {0}", souboryMimeType);

                        nodeXML = "@name";
                        string souboryName = nodeSoubor.Attributes["name"].Value;
                        Log.Debug("VyhodnoceniZasilky() - soubor - name - {0}", souboryName);

                        nodeXML = "dataSoubor";
                        n = nodeSoubor.SelectSingleNode(nodeXML);
                        string souboryOhodnoceni = n.InnerText;
                        Log.Debug("VyhodnoceniZasilky() - dataSoubor");

                        GVyhodnoceniSken skenInfo = new GVyhodnoceniSken(Convert.FromBase64String(souboryOhodnoceni), souboryName, souboryMimeType);
                        retObj.Soubory.Add(skenInfo);
                        Log.Debug("VyhodnoceniZasilky() - dataSoubor END");
                    }
                }
                else if (Root.Name == "chyba")
                {
                    Log.Debug("VyhodnoceniZasilky() - chyba");
                    cestaXML = "/chyba";
                    XmlNode nKod = Root.SelectSingleNode("kod");
                    XmlNode nPopis = Root.SelectSingleNode("popis");
                    string errMsg = string.Format(m_sUnifiedErrStatusFmt, nKod.InnerText, nPopis.InnerText);
                    // Code -8 gets its own non-fatal message without the server's text. Every
                    // other code passes the server message on.
                    if (nKod.InnerText == "-8")
                    {
                        throw new GNonFatalException(24513103, 24513019); // Hláška pro developera
                    }
                    else
                    {
                        throw new GNonFatalException(24513076, 24513006, DopisOnlineMethodsEnum.Vyhodnoceni.ToString(), errMsg); // Ostatní chyby
                    }
                }
                else
                {
                    Log.Debug("VyhodnoceniZasilky() - neočekávaný formát");
                    // Česky: 
                    // '{0}' - Neočekávaný formát dat!
                    // '{1}' - Chyba v uzlu
                    throw new GException(24513077, 24513013, DopisOnlineMethodsEnum.Vyhodnoceni.ToString(), "dataroot");
                }
            }
            catch (GNonFatalException fExp)
            {
                // Non-fatal errors are logged and rethrown unchanged.
                Log.Debug("VyhodnoceniZasilky() - GNonFatalException - {0}", fExp.Message);
                throw;
            }
            catch (Exception exp)
            {
                Log.Debug("VyhodnoceniZasilky() - Exception - {0}", exp.Message);

                // Wrapped with the path and node, for example /dataroot/soubory/soubor/ plus
                // dataSoubor for bad scan content.
                throw new GException(24513078, 24513005, exp, DopisOnlineMethodsEnum.Vyhodnoceni.ToString(), cestaXML + nodeXML);
            }
            Log.Debug("VyhodnoceniZasilky() - END");

            return retObj;
        }

        /// <summary>
        /// Vrací HKP stav zásilky
        /// </summary>
        /// <param name="pobockaNazev">Stringový identifikátor pro jakou pobočku se mají výsledky API vrátit</param>
        /// <param name="dmID">id zásilky (datové zprávy)</param>
        /// <returns>Objekt s parametry předanými od API</returns>
        public GHkpDatZprava HkpStavZasilky(GString pobockaNazev, GString dmID)
        {
            Log.Debug("HkpStavZasilky() - START");

            // A null branch name is replaced by new GString(10), so the IsNullOrEmpty test below
            // needs no null check of its own.
            if (pobockaNazev == null) pobockaNazev = new GString(10);
            if (dmID == null || dmID.IsNullOrEmpty) throw new GArgumentNullException(24513088, "dmID");

            string sResponse = "";



            // Create URL
            string url = CreateUrl(DopisOnlineMethodsEnum.HkpStavZasilky);

            // It will create web request
            // Create a new WebReqeust defualt
            IGHttpClientFactory cf = GServiceCatalog.Mediate<IGHttpClientFactory>();
            HttpWebRequest RequestToSend = (HttpWebRequest)cf.CreateWebRequest(url, this);

            // Set some forms to here
            RequestToSend.ContentType = "application/x-www-form-urlencoded";
            RequestToSend.Method = "POST";

            // pobocka is added only when a branch name is given. Both forms of the body trim and
            // URL encode every value.
            string postData = string.Format("user={0}&password={1}&dmID={2}", WebUtility.UrlEncode(m_sLogin), WebUtility.UrlEncode(m_sPwd), WebUtility.UrlEncode(dmID.BaseValueTrimmed));
            if (!pobockaNazev.IsNullOrEmpty)
                postData = string.Format("user={0}&password={1}&dmID={2}&pobocka={3}", WebUtility.UrlEncode(m_sLogin), WebUtility.UrlEncode(m_sPwd), WebUtility.UrlEncode(dmID.BaseValueTrimmed), WebUtility.UrlEncode(pobockaNazev.BaseValueTrimmed));

            byte[] _post = Encoding.ASCII.GetBytes(postData);
            RequestToSend.ContentLength = _post.Length;

            using (Stream st = RequestToSend.GetRequestStream())
            {
                st.Write(_post, 0, _post.Length);
            }

            Log.Debug("HkpStavZasilky() REQUEST:\n{0}", PostDataProLog(postData));

            // Now it will wait to get the response
            // it is HTTP request and response
            // again time taking process
            try
            {
                Log.Debug("HkpStavZasilky() (HttpWebResponse)l_oRequest.GetResponse()");
                // Get the response from the request
                HttpWebResponse Response = (HttpWebResponse)RequestToSend.GetResponse();
                // If everything was OK
                if (Response.StatusCode == HttpStatusCode.OK)
                {
                    //Receive the data stream from the server 
                    sResponse = new StreamReader(Response.GetResponseStream()).ReadToEnd();

                    ArchiveResponse(
                        "HkpStavZasilky",
                        "",
                        sResponse);
                    Log.Debug("HkpStavZasilky() RESPONSE:\n{0}", sResponse);
                }
                Response.Close();
            }
            catch (Exception exp)
            {
                throw new GException(24513089, 24513003, exp, url, m_sLogin);
            }
            finally
            {
                RequestToSend = null;
            }

            // The result object is created before parsing; with a chyba root the exception
            // discards it.
            GHkpDatZprava retObj = new GHkpDatZprava();
            string cestaXML = "/";
            string nodeXML = "";
            // Po obdržení odpovědi vyhodnocení co se provedlo
            try
            {
                XmlDocument Document = new XmlDocument();
                Document.LoadXml(sResponse);
                XmlElement Root = Document.DocumentElement;
                if (Root.Name == "datove_zpravy")
                {
                    cestaXML = "/datove_zpravy/";
                    nodeXML = "datova_zprava";
                    // Only the first datova_zprava is read, even if the reply lists several.
                    XmlNode nUzel = Root.SelectSingleNode(nodeXML);


                    cestaXML = "/datove_zpravy/datova_zprava/";
                    nodeXML = "@id";
                    // The id attribute and the elements stav_kod, stav_popis, stav_detail,
                    // stav_datum and podaci_cislo are required.
                    retObj.ID = nUzel.Attributes["id"].Value;


                    nodeXML = "stav_kod";
                    XmlNode nUzel2 = nUzel.SelectSingleNode(nodeXML);
                    retObj.StavKod = nUzel2.InnerText;

                    nodeXML = "stav_popis";
                    nUzel2 = nUzel.SelectSingleNode(nodeXML);
                    retObj.StavPopis = nUzel2.InnerText;

                    nodeXML = "stav_detail";
                    nUzel2 = nUzel.SelectSingleNode(nodeXML);
                    retObj.StavDetail = nUzel2.InnerText;

                    nodeXML = "stav_datum";
                    nUzel2 = nUzel.SelectSingleNode(nodeXML);
                    // An empty stav_datum becomes GDateTime.Null. A value that fails
                    // GDateTime.Parse fails the whole call, unlike the submit date, which is only
                    // logged.
                    if (nUzel2.InnerText != null && nUzel2.InnerText != "")
                    {
                        retObj.StavDatum = GDateTime.Parse(nUzel2.InnerText);
                    }
                    else
                    {
                        retObj.StavDatum = GDateTime.Null;
                    }

                    nodeXML = "podaci_cislo";
                    nUzel2 = nUzel.SelectSingleNode(nodeXML);
                    retObj.PodaciCislo = nUzel2.InnerText;

                    nodeXML = "cena_postovne";
                    nUzel2 = nUzel.SelectSingleNode(nodeXML);
                    // cena_postovne and cena_sluzby are optional. A missing element leaves the
                    // property as the GHkpDatZprava constructor set it, and an empty one sets
                    // GDecimal.Null.
                    if (nUzel2 != null)
                    {
                        if (nUzel2.InnerText != null && nUzel2.InnerText != "")
                        {
                            // A comma is taken as the decimal separator too, and the text is read
                            // in the invariant culture, so "12.50" and "12,50" are 12.5 everywhere.
                            retObj.CenaPostovne = Convert.ToDecimal(nUzel2.InnerText.Replace(",", "."), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            retObj.CenaPostovne = GDecimal.Null;
                        }
                    }

                    nodeXML = "cena_sluzby";
                    nUzel2 = nUzel.SelectSingleNode(nodeXML);
                    if (nUzel2 != null)
                    {
                        if (nUzel2.InnerText != null && nUzel2.InnerText != "")
                        {
                            retObj.CenaSluzby = Convert.ToDecimal(nUzel2.InnerText.Replace(",", "."), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            retObj.CenaSluzby = GDecimal.Null;
                        }
                    }

                    nodeXML = "soubory";
                    nUzel2 = nUzel.SelectSingleNode(nodeXML);
                    // soubory is required. Each child needs a name attribute and a datum_konverze
                    // element, while poradove_cislo_dolozky is optional.
                    foreach (XmlNode nodeSoubor in nUzel2.ChildNodes)
                    {
                        // Sada informací o jednom souboru v poli
                        cestaXML = "/datove_zpravy/datova_zprava/soubory/soubor/";
                        GHkpSoubor souborInfo = new GHkpSoubor();
                        nodeXML = "@name";
                        souborInfo.JmenoSouboru = nodeSoubor.Attributes["name"].Value;

                        nodeXML = "datum_konverze";
                        XmlNode nSoubor = nodeSoubor.SelectSingleNode(nodeXML);
                        // An empty conversion date becomes GDate.Null. An unparseable one is
                        // logged and left at its default.
                        if (nSoubor.InnerText != null && nSoubor.InnerText != "")
                        {
                            try
                            {
                                souborInfo.DatumKonverze = GDate.Parse(nSoubor.InnerText);
                            }
                            catch (Exception exp)
                            {
                                Log.Debug("HkpStavZasilky() nepodařilo se provést konverzi datum_konverze:[{0}] / [{1}]", nSoubor.InnerText, exp.Message);
                            }
                        }
                        else
                        {
                            souborInfo.DatumKonverze = GDate.Null;
                        }

                        nodeXML = "poradove_cislo_dolozky";
                        nSoubor = nodeSoubor.SelectSingleNode(nodeXML);

                        if (nSoubor != null)
                        {
                            souborInfo.PoradoveCisloDolozky = nSoubor.InnerText;
                        }
                        retObj.Soubory.Add(souborInfo);
                    }
                }
                else if (Root.Name == "chyba")
                {
                    cestaXML = "/chyba/";
                    XmlNode nKod = Root.SelectSingleNode("kod");
                    XmlNode nPopis = Root.SelectSingleNode("popis");
                    string errMsg = string.Format(m_sUnifiedErrStatusFmt, nKod.InnerText, nPopis.InnerText);
                    throw new GNonFatalException(24513090, 24513006, DopisOnlineMethodsEnum.HkpStavZasilky.ToString(), errMsg);
                }
                else
                {
                    // Česky: 
                    // '{0}' - Neočekávaný formát dat!
                    // '{1}' - Chyba v uzlu
                    throw new GException(24513091, 24513013, DopisOnlineMethodsEnum.HkpStavZasilky.ToString(), "(datove_zpravy / chyba )");
                }
            }
            catch (GNonFatalException)
            {
                throw;
            }
            catch (Exception exp)
            {
                throw new GException(24513092, 24513005, exp, DopisOnlineMethodsEnum.HkpStavZasilky.ToString(), cestaXML + nodeXML);
            }
            Log.Debug("HkpStavZasilky() - END");

            return retObj;
        }

        /// <summary>
        /// Vrací skeny zadaného dmID
        /// </summary>
        /// <param name="pobockaNazev">Stringový identifikátor pro jakou pobočku se mají výsledky API vrátit</param>
        /// <param name="dmID">id zásilky (datové zprávy)</param>
        /// <returns>Objekt s parametry předanými od API</returns>
        public GHkpSken HkpStazeniSkenu(GString pobockaNazev, GString dmID)
        {
            Log.Debug("HkpStazeniSkenu() - START");

            // Uses the same branch-name handling and body layout as HkpStavZasilky.
            if (pobockaNazev == null) pobockaNazev = new GString(10);
            if (dmID == null || dmID.IsNullOrEmpty) throw new GArgumentNullException(24513093, "dmID");

            string sResponse = "";



            // Create URL
            string url = CreateUrl(DopisOnlineMethodsEnum.HkpStazeniSkenu);

            // --- POST static content to remote URL
            // -------------------------------------
            // If the URL starts with https then all communication
            // is going to be over a secure link
            // It will create web request
            // Create a new WebReqeust defualt
            IGHttpClientFactory cf = GServiceCatalog.Mediate<IGHttpClientFactory>();
            // ServicePointManager.Expect100Continue is a process-wide default. Setting it to false
            // here applies to every service point created afterwards in the process, and those
            // requests send their body without waiting for a 100-Continue reply.
            ServicePointManager.Expect100Continue = false;
            HttpWebRequest RequestToSend = (HttpWebRequest)cf.CreateWebRequest(url, this);

            // Set some forms to here
            RequestToSend.ContentType = "application/x-www-form-urlencoded";
            RequestToSend.Method = "POST";

            string postData = string.Format("user={0}&password={1}&dmID={2}", WebUtility.UrlEncode(m_sLogin), WebUtility.UrlEncode(m_sPwd), WebUtility.UrlEncode(dmID.BaseValueTrimmed));
            if (!pobockaNazev.IsNullOrEmpty)
                postData = string.Format("user={0}&password={1}&dmID={2}&pobocka={3}", WebUtility.UrlEncode(m_sLogin), WebUtility.UrlEncode(m_sPwd), WebUtility.UrlEncode(dmID.BaseValueTrimmed), WebUtility.UrlEncode(pobockaNazev.BaseValueTrimmed));

            byte[] _post = Encoding.ASCII.GetBytes(postData);
            RequestToSend.ContentLength = _post.Length;

            using (Stream st = RequestToSend.GetRequestStream())
            {
                st.Write(_post, 0, _post.Length);
            }
           
            Log.Debug("HkpStazeniSkenu() REQUEST:\n{0}", PostDataProLog(postData));
            // Now it will wait to get the response
            // it is HTTP request and response
            // again time taking process
            try
            {
                Log.Debug("HkpStazeniSkenu() (HttpWebResponse)l_oRequest.GetResponse()");
                // Get the response from the request
                HttpWebResponse Response = (HttpWebResponse)RequestToSend.GetResponse();
                // If everything was OK
                if (Response.StatusCode == HttpStatusCode.OK)
                {
                    //Receive the data stream from the server 
                    sResponse = new StreamReader(Response.GetResponseStream()).ReadToEnd();

                    ArchiveResponse("HkpStazeniSkenu", "", sResponse);
                    Log.Debug("HkpStazeniSkenu() RESPONSE:\n{0}", sResponse);
                }
                Response.Close();
            }
            catch (Exception exp)
            {
                throw new GException(24513094, 24513003, exp, url, m_sLogin);
            }
            finally
            {
                RequestToSend = null;
            }

            GHkpSken retObj = new GHkpSken();
            string cestaXML = "/";
            string nodeXML = "";
            // Po obdržení odpovědi vyhodnocení co se provedlo
            try
            {
                XmlDocument Document = new XmlDocument();
                Document.LoadXml(sResponse);
                XmlElement Root = Document.DocumentElement;
                if (Root.Name == "hkp_skeny")
                {
                    cestaXML = "/hkp_skeny/";
                    nodeXML = "datova_zprava";
                    // Only the first datova_zprava is read; its id attribute and podaci_cislo are
                    // required.
                    XmlNode nUzel = Root.SelectSingleNode(nodeXML);

                    cestaXML = "/hkp_skeny/datova_zprava/";
                    nodeXML = "@id";
                    retObj.ID = nUzel.Attributes["id"].Value;


                    nodeXML = "podaci_cislo";
                    XmlNode nUzel2 = nUzel.SelectSingleNode(nodeXML);
                    retObj.PodaciCislo = nUzel2.InnerText;

                    nodeXML = "soubory";
                    nUzel2 = nUzel.SelectSingleNode(nodeXML);
                    // Each child of the required soubory element is one scan. The name attribute
                    // is required, poradove_cislo_dolozky and datum_konverze are optional, and
                    // dataSoubor is required.
                    foreach (XmlNode nodeSoubor in nUzel2.ChildNodes)
                    {
                        // Sada informací o jednom souboru v poli
                        cestaXML = "/hkp_skeny/datova_zprava/soubory/soubor/";
                        GHkpSoubor souborInfo = new GHkpSoubor();

                        nodeXML = "@name";
                        souborInfo.JmenoSouboru = nodeSoubor.Attributes["name"].Value;

                        nodeXML = "poradove_cislo_dolozky";
                        XmlNode nSoubor = nodeSoubor.SelectSingleNode(nodeXML);
                        if (nSoubor != null)
                        {
                            souborInfo.PoradoveCisloDolozky = nSoubor.InnerText;
                        }

                        nodeXML = "datum_konverze";
                        nSoubor = nodeSoubor.SelectSingleNode(nodeXML);
                        // Unlike in HkpStavZasilky, datum_konverze may be missing here. A present
                        // but unparseable value is only logged.
                        if (nSoubor != null && nSoubor.InnerText != null)
                        {
                            try
                            {
                                souborInfo.DatumKonverze = GDate.Parse(nSoubor.InnerText);
                            }
                            catch (Exception exp)
                            {
                                Log.Debug("HkpStazeniSkenu() nepodařilo se provést konverzi datum_konverze:[{0}] / [{1}]", nSoubor.InnerText, exp.Message);
                            }
                        }

                        nodeXML = "dataSoubor";
                        nSoubor = nodeSoubor.SelectSingleNode(nodeXML);
                        // The scan content arrives base64 encoded in the XML and is decoded into
                        // bytes held in memory. Invalid base64 fails the call with the dataSoubor
                        // path.
                        souborInfo.DataSoubor = Convert.FromBase64String(nSoubor.InnerText);

                        retObj.Soubory.Add(souborInfo);
                    }
                }
                else if (Root.Name == "chyba")
                {
                    cestaXML = "/chyba/";
                    XmlNode nKod = Root.SelectSingleNode("kod");
                    XmlNode nPopis = Root.SelectSingleNode("popis");
                    string errMsg = string.Format(m_sUnifiedErrStatusFmt, nKod.InnerText, nPopis.InnerText);
                    throw new GNonFatalException(24513095, 24513006, DopisOnlineMethodsEnum.HkpStazeniSkenu.ToString(), errMsg);
                }
                else
                {
                    // Česky: 
                    // '{0}' - Neočekávaný formát dat!
                    // '{1}' - Chyba v uzlu
                    throw new GException(24513096, 24513013, DopisOnlineMethodsEnum.HkpStazeniSkenu.ToString(), "(datove_zpravy / chyba )");
                }
            }
            catch (GNonFatalException)
            {
                throw;
            }
            catch (Exception exp)
            {
                throw new GException(24513097, 24513005, exp, DopisOnlineMethodsEnum.HkpStazeniSkenu.ToString(), cestaXML + nodeXML);
            }
            Log.Debug("HkpStazeniSkenu() - END");

            return retObj;
        }

        /// <summary>
        /// Předvoláváč XMLresgate volání
        /// </summary>
        /// <param name="xmlFilePath">Cesta k xml souboru z kterého se má předvolání načítat</param>
        /// <param name="useMtom">Je li nastavena na true, požadavek se odesílá ve formátu MTOM s přiloženým datovým souborem,
        /// jinak se odesílá samotný XML dokument</param>
        /// <param name="binaryFilePath">data soubor pokud je useMtom = true</param>
        public void XrgCall(string xmlFilePath, bool useMtom, string binaryFilePath)
        {
            Log.Debug("XrgCall(s,s,stream) - START");

            XmlDocument requestXmlDoc = new XmlDocument();
            Stream requestStream = null;
            XmlDocument responseXmlDoc = null;
            // The XML is loaded before the try block, so a missing or malformed file throws from
            // Load directly.
            requestXmlDoc.Load(xmlFilePath);
            try
            {
                // The endpoint is fixed. It does not use m_sUrl, CreateUrl, the HTTP client
                // factory or this instance's proxy settings.
                HttpWebRequest l_oRequest = (HttpWebRequest)WebRequest.Create("http://localhost/wsssl486/ssl.asmx");
                l_oRequest.Method = "POST";
                // Timeout is in milliseconds, so GetRequestStream and GetResponse each get 0.8
                // seconds.
                l_oRequest.Timeout = 800;
                // The SOAPAction header names the operation the service should run.
                l_oRequest.Headers.Add("SOAPAction", "http://www.xrg-ssl.example/ws/xrg-ssl/v_1.0.0.0/Pridat-soubor");

                if (useMtom)
                {
                    // Required for MTOM
                    // -------------------------------------------------------------
                    l_oRequest.ServicePoint.Expect100Continue = false;
                    l_oRequest.KeepAlive = false;
                    // Adding MIME headers -------------------------------------------------------------

                    l_oRequest.Headers.Add("MIME-Version", "1.0");
                    // The boundary and start values here must match what PrepareRequestDataFile
                    // writes: m_csMimeBoundary between the parts and m_csRootMessageId as the
                    // first part's Content-ID.
                    l_oRequest.ContentType = "multipart/related; type=\"application/xop+xml\"; boundary=" + m_csMimeBoundary + "; start=\"" + m_csRootMessageId + "\"; start-info=\"text/xml; charset=utf-8\"";

                    // The whole multipart body is written to a temporary file first, so its size
                    // can be set as ContentLength.
                    GTempFile requestDataTmpFile = PrepareRequestDataFile(requestXmlDoc, binaryFilePath);
                    FileInfo fileinfo = new FileInfo(requestDataTmpFile.Path);
                    l_oRequest.ContentLength = fileinfo.Length;

                    requestStream = l_oRequest.GetRequestStream();
                    using (FileStream reader = File.Open(requestDataTmpFile.Path, FileMode.Open))
                    {
                        // The file is streamed into the request, so a large binary file is not
                        // loaded into memory.
                        GIOSupport.CopyStream(reader, requestStream);
                    }
                }
                else
                {
                    l_oRequest.ContentType = "text/xml; charset=utf-8";
                    // Without MTOM, the whole document, including any XML declaration it holds, is
                    // sent as UTF-8.
                    byte[] buffer = Encoding.UTF8.GetBytes(requestXmlDoc.OuterXml);
                    l_oRequest.ContentLength = buffer.Length;
                    requestStream = l_oRequest.GetRequestStream();
                    requestStream.Write(buffer, 0, buffer.Length);
                }

                // The request stream is closed before GetResponse, so the body is complete.
                requestStream.Close();

                // Receive the response
                // ------------------------
                using (Stream responseStream = l_oRequest.GetResponse().GetResponseStream())
                {
                    responseXmlDoc = new XmlDocument();
                    responseXmlDoc.Load(responseStream);
                }

                Log.Debug("XrgCall - RESPONSE");
                Log.Debug(responseXmlDoc.OuterXml);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            Log.Debug("XrgCall(s,s,stream) - END");
        }
        /// <summary>
        /// Builds the MTOM body in a temp file in four steps: the root part header, the request's
        /// document element, a binary part holding the raw bytes of binaryFilePath, and the closing
        /// boundary.
        /// </summary>
        private GTempFile PrepareRequestDataFile(XmlDocument requestDocument, string binaryFilePath)
        {
            try
            {
                GTempFile result = new GTempFile();

                using (BinaryWriter data = new BinaryWriter(File.Open(result.Path, FileMode.Create)))
                {
                    // Line breaks come from Environment.NewLine, which is CRLF on Windows and LF
                    // elsewhere. The root part is declared as xop+xml with text/xml inside and
                    // carries m_csRootMessageId as its Content-ID.
                    data.Write(Encoding.ASCII.GetBytes(Environment.NewLine + "--" + m_csMimeBoundary + Environment.NewLine + "Content-Type: application/xop+xml; charset=utf-8;type=\"text/xml\"" + Environment.NewLine + "Content-Transfer-Encoding: binary" + Environment.NewLine + "Content-ID: " + m_csRootMessageId + Environment.NewLine + Environment.NewLine));
                    // Only DocumentElement.OuterXml is written, so any XML declaration of the
                    // loaded file is left out of the root part.
                    data.Write(Encoding.UTF8.GetBytes(requestDocument.DocumentElement.OuterXml));

                    data.Write(Encoding.ASCII.GetBytes(Environment.NewLine));

                    // The binary part has a fixed Content-ID and the type
                    // application/octet-stream.
                    data.Write(Encoding.ASCII.GetBytes(Environment.NewLine + "--" + m_csMimeBoundary + Environment.NewLine + "Content-Type: application/octet-stream" + Environment.NewLine + "Content-Transfer-Encoding: binary" + Environment.NewLine + "Content-ID: MtomSobino" + Environment.NewLine + Environment.NewLine));

                    using (FileStream stream = File.OpenRead(binaryFilePath))
                    {
                        // The binary file is copied raw, with no encoding, straight into the
                        // writer's underlying stream.
                        GIOSupport.CopyStream(stream, data.BaseStream);
                    }

                    // The closing delimiter adds two dashes after the boundary.
                    data.Write(Encoding.ASCII.GetBytes(Environment.NewLine + "--" + m_csMimeBoundary + "--" + Environment.NewLine));
                    data.Flush();
                }

                return result;
            }
            catch (Exception ex)
            {
                // Any failure is replaced by a GException whose message appends the original
                // message; the original exception itself is not attached.
                throw new GException("Selhal pokus o přípravu datového souboru se vstupními daty ve formátu MTOM." + ex.Message);
            }
        }

        /// <summary>
        /// Explicit IGHttpProxyFactory implementation, reachable only through the interface. It
        /// reads only the proxy fields.
        /// </summary>
        IWebProxy IGHttpProxyFactory.CreateWebProxy()
        {
            // A type of 0 means no proxy, and null is returned.
            if (m_nTypAuth != 0)
            {
                try
                {
                    Log.Debug("HkpStavZasilky() Nastavení proxy - " + m_sProxyServer);

                    // The stored proxy text must be an absolute URI. An invalid one makes the Uri
                    // constructor throw, and the catch below wraps that with the proxy address and
                    // user.
                    Uri proxyUri = new Uri(m_sProxyServer);
                    if (proxyUri == null)
                    {
                        throw new Exception("Chybná konfigurace proxy : " + m_sProxyServer);
                    }

                    WebProxy proxy = new WebProxy(proxyUri);
                    // Type 1 authenticates with the user and password given to the constructor.
                    if (m_nTypAuth == 1)
                    {
                        Log.Debug("HkpStavZasilky() Nastavení proxy - TypAuth == 1");

                        proxy.Credentials = new NetworkCredential(m_sProxyUser, m_sProxyPasswd);
                        return proxy;
                    }
                    else
                    {
                        Log.Debug("HkpStavZasilky() Nastavení proxy - TypAuth == 2");

                        proxy.Credentials = CredentialCache.DefaultCredentials;
                        return proxy;
                    }
                }
                catch (Exception exp)
                {
                    throw new GException(24513105, 24513020, exp, m_sProxyServer, m_sProxyUser);
                }
            }
            else
            {
                return null;
            }
        }
    }
}
