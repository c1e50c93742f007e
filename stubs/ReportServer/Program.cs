// Stand-in for the servers the Investigator calls by SOAP: the Reporting Services 2005 web service
// (<server>/reportservice2005.asmx: ListChildren, GetDataSourceContents, CreateReport,
// GetReportDefinition), the data-source server (<ElraliaServerUrl>/DataSourceService.asmx:
// GetDataSources, GetConnection) and the support service (SupportUrl: ReportError). One HttpListener
// on this machine's loopback answers the SOAP 1.1 envelopes of these operations, picked by their
// SOAPAction, over a folder of files:
//   Catalog/          the report server's items: a folder is a directory, a report an .rdl file, a
//                     shared data source an .rsds file (DataSourceDefinition: Extension, ConnectString);
//                     a folder is made when a report is stored in it
//   DataSources.xml   the data-source server's list: one element per data source with the attributes
//                     connectionId, sourceName, catalogName and connectionString
//   Errors/           one text file per error report received
// Usage: ReportServer.exe port [folder]   (folder: by default ReportServer beside the program)
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace ReportServer
{
	static class Program
	{
		const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";
		const string Rs = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices";
		const string Tempuri = "http://tempuri.org/";
		static string s_folder;

		static int Main(string[] args)
		{
			int port;
			if (args.Length < 1 || !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: ReportServer.exe port [folder]");
				return 1;
			}
			s_folder = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReportServer");
			// No authentication scheme is set, so every call is taken anonymously. A Reporting
			// Services 2005 server asks for Windows authentication by default.
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://localhost:" + port + "/");
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Console.WriteLine("Listening on http://localhost:{0}/ with the items of {1}", port, Path.GetFullPath(s_folder));
			while (true)
				Answer(listener.GetContext());
		}

		static void Answer(HttpListenerContext context)
		{
			string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
			try
			{
				XmlDocument request = new XmlDocument();
				request.Load(context.Request.InputStream);
				XmlElement call = (XmlElement) request.DocumentElement["Body", Soap].FirstChild;
				Console.WriteLine("{0} {1}", context.Request.Url.AbsolutePath, action);
				switch (action)
				{
					case Rs + "/ListChildren":
						ListChildren(context, Param(call, "Item"), XmlConvert.ToBoolean(Param(call, "Recursive")));
						break;
					case Rs + "/GetDataSourceContents":
						GetDataSourceContents(context, Param(call, "DataSource"));
						break;
					case Rs + "/CreateReport":
						CreateReport(context, Param(call, "Parent").TrimEnd('/') + "/" + Param(call, "Report"),
							XmlConvert.ToBoolean(Param(call, "Overwrite")), Convert.FromBase64String(Param(call, "Definition")));
						break;
					case Rs + "/GetReportDefinition":
						GetReportDefinition(context, Param(call, "Report"));
						break;
					case Tempuri + "GetDataSources":
						GetDataSources(context);
						break;
					case Tempuri + "GetConnection":
						GetConnection(context, new Guid(Param(call, "connectionId")));
						break;
					case Tempuri + "ReportError":
						ReportError(context, call);
						break;
					default:
						throw new Exception("The operation '" + action + "' is not served here.");
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("  fault: {0}", ex.Message);
				Reply(context, 500, delegate(XmlWriter w)
				{
					w.WriteStartElement("Fault", Soap);
					w.WriteElementString("faultcode", "", "soap:Client");
					w.WriteElementString("faultstring", "", ex.Message);
					w.WriteElementString("detail", "", null);
					w.WriteEndElement();
				});
			}
		}

		/// <summary>The text of a parameter element of the call, or "" when the proxy left it out (a null value).</summary>
		static string Param(XmlElement call, string name)
		{
			XmlElement parameter = call[name, call.NamespaceURI];
			return parameter == null ? "" : parameter.InnerText;
		}

		static void Reply(HttpListenerContext context, int status, Action<XmlWriter> body)
		{
			MemoryStream stream = new MemoryStream();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = new UTF8Encoding(false);
			using (XmlWriter w = XmlWriter.Create(stream, settings))
			{
				w.WriteStartElement("soap", "Envelope", Soap);
				w.WriteStartElement("Body", Soap);
				body(w);
				w.WriteEndElement();
				w.WriteEndElement();
			}
			context.Response.StatusCode = status;
			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.ContentLength64 = stream.Length;
			context.Response.OutputStream.Write(stream.GetBuffer(), 0, (int) stream.Length);
			context.Response.Close();
		}

		#region Reporting Services
		/// <summary>The file or directory of a catalog path ("/" is the catalog itself).</summary>
		static string ItemFile(string path)
		{
			return Path.Combine(Path.Combine(s_folder, "Catalog"), path.Trim('/').Replace('/', Path.DirectorySeparatorChar));
		}

		static Exception NotFound(string path)
		{
			return new Exception("The item '" + path + "' cannot be found.");
		}

		static void ListChildren(HttpListenerContext context, string item, bool recursive)
		{
			string directory = ItemFile(item);
			if (!Directory.Exists(directory))
				throw NotFound(item);
			Reply(context, 200, delegate(XmlWriter w)
			{
				w.WriteStartElement("ListChildrenResponse", Rs);
				w.WriteStartElement("CatalogItems", Rs);
				WriteChildren(w, item.TrimEnd('/'), directory, recursive);
				w.WriteEndElement();
				w.WriteEndElement();
			});
		}

		static void WriteChildren(XmlWriter w, string path, string directory, bool recursive)
		{
			string[] folders = Directory.GetDirectories(directory);
			Array.Sort(folders, StringComparer.Ordinal);
			foreach (string folder in folders)
			{
				WriteItem(w, path + "/" + Path.GetFileName(folder), "Folder");
				if (recursive)
					WriteChildren(w, path + "/" + Path.GetFileName(folder), folder, true);
			}
			string[] files = Directory.GetFiles(directory);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
			{
				string type = Path.GetExtension(file) == ".rdl" ? "Report" : Path.GetExtension(file) == ".rsds" ? "DataSource" : null;
				if (type != null)
					WriteItem(w, path + "/" + Path.GetFileNameWithoutExtension(file), type);
			}
		}

		static void WriteItem(XmlWriter w, string path, string type)
		{
			w.WriteStartElement("CatalogItem", Rs);
			// Each CatalogItem carries only Name, Path and Type. The real ListChildren also
			// returns fields such as ID and CreationDate.
			w.WriteElementString("Name", Rs, path.Substring(path.LastIndexOf('/') + 1));
			w.WriteElementString("Path", Rs, path);
			w.WriteElementString("Type", Rs, type);
			w.WriteEndElement();
		}

		static void GetDataSourceContents(HttpListenerContext context, string path)
		{
			if (!File.Exists(ItemFile(path) + ".rsds"))
				throw NotFound(path);
			XmlDocument definition = new XmlDocument();
			definition.Load(ItemFile(path) + ".rsds");
			Reply(context, 200, delegate(XmlWriter w)
			{
				// The Definition holds only Extension and ConnectString. The real
				// DataSourceDefinition also carries fields such as CredentialRetrieval and
				// Enabled.
				w.WriteStartElement("GetDataSourceContentsResponse", Rs);
				w.WriteStartElement("Definition", Rs);
				w.WriteElementString("Extension", Rs, definition.DocumentElement["Extension", definition.DocumentElement.NamespaceURI].InnerText);
				w.WriteElementString("ConnectString", Rs, definition.DocumentElement["ConnectString", definition.DocumentElement.NamespaceURI].InnerText);
				w.WriteEndElement();
				w.WriteEndElement();
			});
		}

		static void CreateReport(HttpListenerContext context, string path, bool overwrite, byte[] definition)
		{
			string file = ItemFile(path) + ".rdl";
			if (File.Exists(file) && !overwrite)
				throw new Exception("The item '" + path + "' already exists.");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllBytes(file, definition);
			// Any Properties in the call are ignored and the response is empty. The real
			// CreateReport applies the properties and returns an array of warnings.
			Reply(context, 200, delegate(XmlWriter w) { w.WriteElementString("CreateReportResponse", Rs, null); });
		}

		static void GetReportDefinition(HttpListenerContext context, string path)
		{
			if (!File.Exists(ItemFile(path) + ".rdl"))
				throw NotFound(path);
			byte[] definition = File.ReadAllBytes(ItemFile(path) + ".rdl");
			Reply(context, 200, delegate(XmlWriter w)
			{
				w.WriteStartElement("GetReportDefinitionResponse", Rs);
				w.WriteElementString("Definition", Rs, Convert.ToBase64String(definition));
				w.WriteEndElement();
			});
		}
		#endregion

		#region Data-source server
		static XmlElement DataSourceList()
		{
			XmlDocument list = new XmlDocument();
			list.Load(Path.Combine(s_folder, "DataSources.xml"));
			return list.DocumentElement;
		}

		static void GetDataSources(HttpListenerContext context)
		{
			XmlElement list = DataSourceList();
			Reply(context, 200, delegate(XmlWriter w)
			{
				w.WriteStartElement("GetDataSourcesResponse", Tempuri);
				w.WriteStartElement("GetDataSourcesResult", Tempuri);
				list.WriteTo(w);
				w.WriteEndElement();
				w.WriteEndElement();
			});
		}

		/// <summary>The connection string of the data source of that id; none (null) for an id not in the list.</summary>
		static void GetConnection(HttpListenerContext context, Guid connectionId)
		{
			string connectionString = null;
			foreach (XmlElement source in DataSourceList().GetElementsByTagName("*"))
				if (source.HasAttribute("connectionId") && new Guid(source.GetAttribute("connectionId")) == connectionId)
					connectionString = source.GetAttribute("connectionString");
			Reply(context, 200, delegate(XmlWriter w)
			{
				w.WriteStartElement("GetConnectionResponse", Tempuri);
				if (connectionString != null)
					w.WriteElementString("GetConnectionResult", Tempuri, connectionString);
				w.WriteEndElement();
			});
		}
		#endregion

		#region Support service
		static void ReportError(HttpListenerContext context, XmlElement call)
		{
			string folder = Path.Combine(s_folder, "Errors");
			Directory.CreateDirectory(folder);
			string file = Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".txt");
			File.WriteAllText(file, "Customer: " + Param(call, "customerName") + "\nUser: " + Param(call, "user") +
				"\nProduct: " + Param(call, "product") + "\nLocation: " + Param(call, "location") + "\n\n" + Param(call, "errormessage") + "\n");
			Console.WriteLine("  error report written to {0}", file);
			Reply(context, 200, delegate(XmlWriter w) { w.WriteElementString("ReportErrorResponse", Tempuri, null); });
		}
		#endregion
	}
}
