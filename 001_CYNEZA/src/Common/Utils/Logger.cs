/*
 * Reports exceptions through several channels from one static entry point. LogError builds a
 * plain-text description of the error, adds request details when it runs inside a web request, and
 * then, depending on the log level, writes an HTML error panel to the response, mails the text
 * when an error address and a mail server are configured, and writes an event log entry. A finally
 * stage may then show desktop dialogs and forward the exception to a support web service. All
 * settings live in static fields shared by every caller, and the report dialog can overwrite the
 * user and logging option for later calls. Each stage swallows its own failures, so LogError
 * itself never throws; HandleXMLError, by contrast, exists to throw.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Xml;
using DocModel.Support;
using System.Diagnostics;

namespace CYNEZA.Common.Utils
{
	/// <summary>
	/// All state is static; the public constructor makes an instance that holds nothing, so callers
	/// use the static members directly.
	/// </summary>
	public class Logger
	{
		/// <summary>
		/// Read from application settings when the type is first used; a null value turns off the
		/// whole dialog-and-service stage in LogError.
		/// </summary>
		private static string m_supportUrl = global::DocModel.Properties.Settings.Default.DocModel_Support_SupportService;
		/// <summary>
		/// Starts at SendNotify, which lets a desktop LogError show the report dialog; the dialog's
		/// answer replaces it, so a different choice changes every later call, and None stops all
		/// sending to the service.
		/// </summary>
		private static SupportLogging m_logging = SupportLogging.SendNotify;
		/// <summary>
		/// Reply address sent with support reports; overwritten by the dialog's ReplyEmail each
		/// time the dialog is shown.
		/// </summary>
		private static string m_user;
		/// <summary>
		/// Product and customer names are passed unchanged to the support service and stay null if
		/// never set.
		/// </summary>
		private static string m_product;
		private static string m_customerName;

        public Logger()
        { }
		static public string SupportUrl
		{
			set{m_supportUrl = value;}
			get{return m_supportUrl;}
		}

		static public string CustomerName
		{
			set{m_customerName = value;}
			get{return m_customerName;}
		}

		static public SupportLogging LogOptions
		{
			set{m_logging = value;}
			get{return m_logging;}
		}

        static public string User
        {
            set { m_user = value; }
            get { return m_user; }
        }

        static public string Product
        {
            set { m_product = value; }
            get { return m_product; }
        }

        public static void LogError(Exception ex)
        {
            // Default overload: shows the error panel, logs, and passes no location.
            LogError(ex, CYNEZALogLevel.DisplayAndLog, null);
        }

        public static void LogError(Exception ex, CYNEZALogLevel logLevel)
        {
            LogError(ex, logLevel, null);
        }

        /// <summary>
        /// Location is used only by the support service call. The steps run in a fixed order
        /// (message, HTML panel, mail, event log, then dialogs and service in finally), so the last
        /// stage still runs when an earlier one throws.
        /// </summary>
        public static void LogError(Exception ex, CYNEZALogLevel logLevel, string location)
        {
            // msg collects the text reused for the HTML detail, the mail body and the event log
            // entry.
            string msg = "";
            try
            {
                msg += "Error:" + ex.Message + "\n";
                // Request fields are added only inside a web request; a desktop call has no
                // HttpContext and gets just the message and the full exception text.
                if (System.Web.HttpContext.Current != null)
                {
                    msg += "User agent:" + System.Web.HttpContext.Current.Request.ServerVariables["HTTP_USER_AGENT"].ToString() + "\n";
                    msg += "Logged in user:" + System.Web.HttpContext.Current.Request.ServerVariables["LOGON_USER"].ToString() + "\n";
                    msg += "Server:" + System.Web.HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString() + "\n";
                    msg += "URL:" + System.Web.HttpContext.Current.Request.ServerVariables["URL"].ToString() + "\n";
                    msg += "Requested by:" + System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"].ToString() + "\n";
                    msg += "Querystring:" + System.Web.HttpContext.Current.Request.ServerVariables["QUERY_STRING"].ToString() + "\n";
                    // Session can be null even when a request exists, so the ID is added only when
                    // one is present.
                    if (System.Web.HttpContext.Current.Session != null)
                    {
                        msg += "Session ID:" + System.Web.HttpContext.Current.Session.SessionID.ToString() + "\n";
                    }		    
                    // Only SQL exceptions carry a procedure name; other exception types skip this
                    // line.
                    if (ex is System.Data.SqlClient.SqlException) 
                    {
                        msg += "Stored Proc:" + ((System.Data.SqlClient.SqlException)ex).Procedure.ToString() + "\n";
                    }
                }

                // ex.ToString() adds the type, message and stack trace, including any inner
                // exceptions.
                msg += "\n\nError Message:" + ex.ToString() + "\n";
                if (System.Web.HttpContext.Current != null)
                {
                    // Display a message to the user
                    if (logLevel == CYNEZALogLevel.DisplayAndLog)
                    {
                        // The message is shown as a heading; clicking the image toggles the hidden
                        // errorDetail span that holds the full text. Exception text is HtmlEncoded
                        // before it is written, and newlines become <br> so the text keeps its
                        // line breaks.
                        System.Text.StringBuilder builder = new System.Text.StringBuilder();
                        builder.Append("<table style=\"border:1px solid black;\" align=\"center\" width=\"50%\"  border=\"0\" cellspacing=\"0\" cellpadding=\"10\">");
                        builder.Append("<tr>");
                        builder.Append("<td>");
                        builder.Append("<h5>Sorry there was a problem building the page.</h5>");
                        builder.Append("<table width=\"100%\"  border=\"0\" cellspacing=\"0\" cellpadding=\"0\">");
                        builder.Append("<tr>");
                        builder.Append("<td width=\"6\"><img style=\"cursor:hand\" src=\"images/error.gif\" alt=\"Error\" width=\"48\" height=\"48\"");
                        builder.Append("onclick='if(document.all[\"errorDetail\"].style.display == \"none\")document.all[\"errorDetail\"].style.display = \"block\"; else document.all[\"errorDetail\"].style.display = \"none\";'");
                        builder.Append("></td>");
                        builder.Append("<td width=\"94%\" valign=\"middle\"><h1>" + System.Web.HttpUtility.HtmlEncode(ex.Message.ToString()) + "</h1></td>");
                        builder.Append("</tr>");
                        builder.Append("</table></td>");
                        builder.Append("</tr>");
                        builder.Append("<tr>");
                        builder.Append("<td>");
                        builder.Append("<span style=\"display:none;\" id=\"errorDetail\"><font face=\"arial\" color=\"black\" size=\"1\">");
                        builder.Append(System.Web.HttpUtility.HtmlEncode(msg).Replace("\n", "<br>"));
                        builder.Append(System.Web.HttpUtility.HtmlEncode(ex.ToString()).Replace("\n", "<br>"));
                        builder.Append("</font></span>");
                        builder.Append("</td>");
                        builder.Append("</tr>");
                        builder.Append("</table>");
                        System.Web.HttpContext.Current.Response.Write(builder.ToString());
                    }

                }

                // If an error email address and an email server are configured
                // then send the error message to the error email address
                try
                {
                    // Mail goes out only when both settings exist and are non-empty; a missing key
                    // gives null and a blank one an empty string, so both checks are needed for
                    // each key.
                    if (System.Configuration.ConfigurationManager.AppSettings["ErrorEmailAddress"] != null
                        && System.Configuration.ConfigurationManager.AppSettings["EmailServer"] != null
                        && System.Configuration.ConfigurationManager.AppSettings["ErrorEmailAddress"] != string.Empty
                        && System.Configuration.ConfigurationManager.AppSettings["EmailServer"] != string.Empty)
                    {
                        System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage();

                        message.To.Add(new System.Net.Mail.MailAddress(System.Configuration.ConfigurationManager.AppSettings["ErrorEmailAddress"].ToString()));
                        // This line reads the current request when there is one; a desktop run
                        // uses the machine name instead.
                        message.Subject = "Elralia Error from " + (System.Web.HttpContext.Current != null ? System.Web.HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString() : Environment.MachineName);
                        message.From = new System.Net.Mail.MailAddress("ElraliaError@support.example");
                        message.Body = msg;

                        // A new client is made for each error, using the configured server name
                        // and the default port.
                        System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient(System.Configuration.ConfigurationManager.AppSettings["EmailServer"].ToString());
                        smtp.Send(message);
                    }
                
                }
                catch(Exception l_ex)
                {
                    // No email server
                    if (System.Web.HttpContext.Current != null)
                        System.Web.HttpContext.Current.Response.Write("<!-- Error sending email:" + l_ex.ToString().Replace("\r", "") + "-->");
                }
                // ShowOnly is the only level that skips the event log; it writes to the
                // "Elralia" source with event ID 500.
                if (logLevel == CYNEZALogLevel.DisplayAndLog || logLevel == CYNEZALogLevel.LogOnly || logLevel == CYNEZALogLevel.LogSilent)
                    EventLog.WriteEntry("Elralia", msg, System.Diagnostics.EventLogEntryType.Error, 500);
            }
            catch (Exception) { } // Error in recording the error
            finally
            {
                // Runs even when building the message failed, but needs a support URL and a level
                // other than LogOnly.
                try
                {
                    if (m_supportUrl != null && logLevel != CYNEZALogLevel.LogOnly)
                    {
                        // result starts as Yes, so any other exception type goes straight to the
                        // report step; the ADOMD error types first show a short dialog whose
                        // answer decides whether to go on.
                        DialogResult result = DialogResult.Yes;
                        // For a connection problem we dont want a huge stack trace
                        if (ex.GetType().ToString() == "Microsoft.AnalysisServices.AdomdClient.AdomdErrorResponseException" ||
                            ex.GetType().ToString() == "Microsoft.ReportingServices.XmlaClient.AdomdErrorResponseException")
                        {
                            KnownErrorDialog dialog = new KnownErrorDialog(ex, CYNEZA.DocModel.NLS.GetString(125));
                            result = dialog.ShowDialog();
                        }
                        else if (ex.GetType().ToString() == "Microsoft.AnalysisServices.AdomdClient.AdomdConnectionException" ||
                            ex.GetType().ToString() == "Microsoft.ReportingServices.XmlaClient.AdomdConnectionException")
                        {
                            KnownErrorDialog dialog = new KnownErrorDialog(ex, CYNEZA.DocModel.NLS.GetString(124));
                            result = dialog.ShowDialog();
                        }
                        
                        if (result == DialogResult.Yes)
                        {
                            DialogResult canSend = DialogResult.Yes;
                            // The dialog is always built, but shown only on the desktop while the
                            // option is still SendNotify; in a web request, or once another option
                            // was chosen, the stored user and option are used without asking.
                            ReportErrorDialog dialog = new ReportErrorDialog(ex.ToString(),m_user, m_logging);
                            if (System.Web.HttpContext.Current == null && m_logging == SupportLogging.SendNotify && logLevel != CYNEZALogLevel.LogOnly)
                            {
                                // Any answer other than Yes cancels this report, yet the reply
                                // email and log option are kept for later calls either way.
                                canSend = dialog.ShowDialog();
                                m_user = dialog.ReplyEmail;
                                m_logging = dialog.LogOptions;
                            }

                            // With None no report is sent, whether that came from the dialog or
                            // was set through LogOptions.
                            if (canSend == DialogResult.Yes && m_logging != SupportLogging.None)
                            {
                                // A new proxy is made per report and pointed at m_supportUrl; any
                                // failure here is swallowed by the empty catch below.
                                global::DocModel.Support.SupportService supportService = new global::DocModel.Support.SupportService();
                                supportService.Url = m_supportUrl;
                                supportService.ReportError(m_customerName, m_user, m_product, location, ex.ToString());       
                            }
                        }
                    }
                }
                catch
                {}
            }
        }

        /// <summary>
        /// Always throws: the node's Message attribute becomes the text of an ApplicationException.
        /// A node without that attribute gives null from the lookup, so a NullReferenceException is
        /// thrown instead.
        /// </summary>
        public static void HandleXMLError(XmlNode doc)
        {
            ApplicationException newEx = new ApplicationException(doc.Attributes["Message"].Value);
            throw newEx;
        }
    }
}
