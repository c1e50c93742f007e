/*
 * Windows Forms installer that copies a set of add-in assemblies into a report server's bin folder
 * and edits two of its XML configuration files to register or remove them. The chosen folder,
 * customer name and license key live in text boxes, and every change to them reruns Check. Check
 * enables Install only for a folder holding rsreportserver.config and, when both license fields
 * are filled, a key that passes validation. Install copies the files, then calls RSSrvPolicy and
 * RSReportServer with add set to true; Uninstall deletes the files and calls the same two methods
 * with false. The shared m_aborted flag makes each later configuration step return at once after a
 * failed copy or configuration edit in the same run. Each configuration edit first saves a
 * numbered backup of its file.
 */
namespace IQServerInstall
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml;

    using DevComponents.DotNetBar.Controls;

    using CYNEZA.Common.Utils;
    using CYNEZA.License;

    /// <summary>
    /// The form holds no path state of its own: every path is rebuilt from the folder text box on
    /// each use. That text must end in a backslash before the configuration methods run, and both
    /// click handlers make sure it does.
    /// </summary>
    public class InstallWindow : Form
    {
        /// <summary>
        /// Any failed step sets this flag, and each Install or Uninstall click clears it
        /// first. Once it is set, the configuration edits left in that run return at once.
        /// </summary>
        private bool m_aborted = false;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components = null;
        /// <summary>
        /// Install paths, backup names and code group URLs are all built from this box's text, and
        /// its TextChanged event reruns Check.
        /// </summary>
        private TextBoxX m_tbInstallFolder;
        private Label label1;
        private DevComponents.DotNetBar.ButtonX m_btnSearch;
        /// <summary>
        /// On install, this text and the license key are written into rsreportserver.config as
        /// element text under the IQASPivot data extension.
        /// </summary>
        private TextBoxX m_tbCustomerName;
        private Label label2;
        private Label label3;
        private TextBoxX m_tbLicenseKey;
        private DevComponents.DotNetBar.ButtonX m_btnClose;
        private DevComponents.DotNetBar.ButtonX m_btnInstall;
        private PictureBox pictureBox1;
        private Label label4;
        private FolderBrowserDialog m_folderBrowserDialog;
        private DevComponents.DotNetBar.ButtonX m_btnUninstall;

        /// <summary>
        /// Errors during setup are logged and not rethrown.
        /// </summary>
        public InstallWindow()
        {
            try
            {
                InitializeComponent();

                // set the product name used by the Logger
                Logger.Product = "IQ Server Installer";

                // When the folder does not exist, the same path with every "Program Files"
                // replaced by "Program Files (x86)" is tried. For example, C:\Program Files\RS
                // becomes C:\Program Files (x86)\RS, and it is used only if that directory exists.
                if (!Directory.Exists(m_tbInstallFolder.Text))
                {
                    if (Directory.Exists(m_tbInstallFolder.Text.Replace(@"Program Files", @"Program Files (x86)")))
                    {
                        // Setting Text raises TextChanged, which already runs Check.
                        m_tbInstallFolder.Text = m_tbInstallFolder.Text.Replace(@"Program Files", @"Program Files (x86)");
                    }
                }

                // Still needed when the text was left unchanged, because then no TextChanged event
                // fires.
                this.Check();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, CYNEZALogLevel.Error);
            }
        }

        /// <summary>
        /// Recomputes both button states from scratch on each call. Install starts disabled and is
        /// enabled only if every test below passes, while Uninstall depends only on whether
        /// DocModel.dll is already in bin.
        /// </summary>
        private void Check()
        {
            m_btnInstall.Enabled = false;

            // TrimEnd strips trailing backslashes and spaces so that exactly one separator is
            // added. C:\RS\ and C:\RS both yield C:\RS\bin\DocModel.dll.
            if (File.Exists(m_tbInstallFolder.Text.TrimEnd('\\', ' ') + @"\bin\DocModel.dll"))
            {
                m_btnUninstall.Enabled = true;
            }
            else
            {
                m_btnUninstall.Enabled = false;
            }

            // A missing folder ends the checks with Install still disabled; Uninstall has already
            // been set above.
            if (!Directory.Exists(m_tbInstallFolder.Text)) return;

            // If just one of the two fields is filled, this test is skipped and Install can still
            // be enabled.
            if (m_tbCustomerName.Text.Length != 0 && m_tbLicenseKey.Text.Length != 0)
            {
                // the key is only validated when both customer name and license key are filled
                if (!Key.ValidateKey(m_tbCustomerName.Text, m_tbLicenseKey.Text, 13))
                {
                    return;
                }
            }

            if (!File.Exists(m_tbInstallFolder.Text.TrimEnd('\\', ' ') + @"\rsreportserver.config"))
            {
                // targeted directory is not a report server directory
                return;
            }

            // Reached only when the folder exists, the license test passed or was skipped, and
            // rsreportserver.config is present.
            m_btnInstall.Enabled = true;

        }

        /// <summary>
        /// The form's control box is turned off in InitializeComponent, so this button is the
        /// window's own way to close.
        /// </summary>
        private void m_btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs the install in a fixed order: license prompt, file copies, security policy edit,
        /// then report server configuration edit. The outer catch only logs, with the customer name
        /// attached, exceptions that the inner copy handler and the two configuration methods do
        /// not catch themselves.
        /// </summary>
        private void m_btnInstall_Click(object sender, EventArgs e)
        {
            try
            {
                // may want to create a license for a demo avaliable on the dev or support sites
                // so a check to see if license are blank.
                if (m_tbCustomerName.Text.Length == 0 && m_tbLicenseKey.Text.Length == 0)
                {
                    // Answering No stops before any file or setting is touched.
                    if
                        (
                        MessageBox.Show
                        (
                            "Customer Name and License Key are blank - a demonstration installation will be carried out\nDo you want to proceed?",
                            "License",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question
                        ) == DialogResult.No
                        )
                    {
                        return;
                    }
                }

                // The trailing separator matters because the configuration methods build paths as
                // folder text plus file name. Changing the text also raises TextChanged and so
                // reruns Check.
                if (!m_tbInstallFolder.Text.EndsWith(@"\"))
                    m_tbInstallFolder.Text += @"\";

                // Removes the executable's file name from its full path to get its folder with a
                // trailing separator. For example, C:\Setup\IQServerInstall.exe gives C:\Setup\.
                // The match is case-sensitive, so the executable must carry exactly this name.
                string sourcefolder = Assembly.GetExecutingAssembly().Location.Replace("IQServerInstall.exe", "");
                // The bin folder must already exist, since File.Copy does not create directories.
                string targetfolder = m_tbInstallFolder.Text + @"bin\";
                m_aborted = false;

                try
                {
                    // Each copy overwrites an existing file. If one copy fails, the files copied
                    // before it stay in place and the remaining copies are skipped.
                    File.Copy(sourcefolder + "DocModel.dll", targetfolder + "DocModel.dll", true);
                    File.Copy(sourcefolder + "Interop.ADODB.dll", targetfolder + "Interop.ADODB.dll", true);
                    File.Copy(sourcefolder + "Interop.ADOMD.dll", targetfolder + "Interop.ADOMD.dll", true);
                    File.Copy(sourcefolder + "CYNEZA.Investigator.Plugin.Api.dll", targetfolder + "CYNEZA.Investigator.Plugin.Api.dll", true);
                    File.Copy(sourcefolder + "CYNEZA.IQ.ASPivot.dll", targetfolder + "CYNEZA.IQ.ASPivot.dll", true);
                    File.Copy(sourcefolder + "CYNEZA.Reporting.ObjectModel.dll", targetfolder + "CYNEZA.Reporting.ObjectModel.dll", true);
                    File.Copy(sourcefolder + "CYNEZAFormControls.dll", targetfolder + "CYNEZAFormControls.dll", true);
                    File.Copy(sourcefolder + "CYNEZAOlapControls.dll", targetfolder + "CYNEZAOlapControls.dll", true);

                }
                catch (Exception ex)
                {
                    MessageBox.Show
                        (
                        "A Problem occurred whilst installing the Reporting Services add-in\nPlease contact support@vendor.example for assistance.The error message was\n\n" + ex.Message,
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                        );

                    // With the flag set, both configuration methods below return without touching
                    // their files, so a failed copy leaves the configuration as it was.
                    m_aborted = true;
                }

                // The policy file is edited first. If that edit fails, it sets the flag and the
                // report server file is left alone.
                this.RSSrvPolicy(true);
                this.RSReportServer(true);
                // The flag covers all three steps here, because each configuration method shows
                // its own error and sets m_aborted itself.
                if (!m_aborted)
                {
                    MessageBox.Show("Elralia Query Server was successfully installed.", "IQ", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Buttons are set directly rather than through Check, so Install stays
                    // disabled until a text field changes again.
                    m_btnInstall.Enabled = false;
                    m_btnUninstall.Enabled = true;
                }
                else
                {
                    MessageBox.Show("Elralia Query Server installation failed.", "IQ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                Logger.CustomerName = m_tbCustomerName.Text;
                Logger.LogError(ex, CYNEZALogLevel.Error);
            }
        }

        /// <summary>
        /// Registers or removes the IQASPivot entry under both the Data and the Designer sections
        /// of Extensions in rsreportserver.config. Existing entries with that name, compared
        /// case-insensitively, are removed first, so add true replaces an entry and add false only
        /// removes it. Any exception is shown, logged and sets m_aborted.
        /// </summary>
        private void RSReportServer(bool add)
        {
            // Returns before even making a backup, so after an earlier failure nothing is written.
            if (m_aborted) return;

            try
            {
                // Relies on the folder text ending in a backslash, which both click handlers add.
                string source = m_tbInstallFolder.Text + @"rsreportserver.config";
                string destination = m_tbInstallFolder.Text + @"RSReportServer.iqbackup";
                // Finds the first free backup name: RSReportServer.iqbackup, then .iqbackup1,
                // .iqbackup2 and so on. With .iqbackup and .iqbackup1 present, the loop tries
                // .iqbackup1, then .iqbackup2, and stops there with backupNo at 3.
                int backupNo = 1;
                while (File.Exists(destination))
                {
                    destination = m_tbInstallFolder.Text + @"RSReportServer.iqbackup" + backupNo.ToString();
                    backupNo++;
                }
                // File.Copy does not overwrite here, so the loop must find an unused name first. A
                // missing configuration file throws at this point, before any edit, and aborts the
                // run.
                File.Copy(source, destination);

                XmlDocument doc = new XmlDocument();
                // With no resolver, Load does not fetch external resources such as DTDs referenced
                // by the file.
                doc.XmlResolver = null;
                XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", "yes");
                doc.InsertAfter(xmldecl, doc.LastChild);
                doc.Load(source);
                if (!File.Exists(source))
                {
                    File.Move(source, source + ".old");
                }

                // Root and section names are compared in lower case, so casing in the file does
                // not matter. A file whose root is not configuration is written back without
                // edits.
                if (doc.DocumentElement.Name.ToLower() == "configuration")
                {
                    XmlNode section = doc.DocumentElement.FirstChild;
                    foreach (XmlNode child in doc.DocumentElement.ChildNodes)
                    {
                        if (child.Name.ToLower() == "extensions")
                        {
                            XmlNode configreportserver = child;
                            foreach (XmlNode connection in configreportserver.ChildNodes)
                            {
                                //
                                // data extensions
                                //
                                if (connection.Name.ToLower() == "data")
                                {
                                    XmlNode dataConnection = connection;
                                    foreach (XmlNode ext in dataConnection)
                                    {
                                        // Matches Extension elements whose Name attribute is
                                        // iqaspivot in any casing; the null check skips extensions
                                        // that have no Name.
                                        if (ext.Name.ToLower() == "extension" && ext.Attributes["Name"] != null && ext.Attributes["Name"].Value.ToLower() == "iqaspivot")
                                        {
                                            dataConnection.RemoveChild(ext);
                                        }

                                    }
                                    // The new entry is appended as the last child of Data. It
                                    // nests Configuration, License, CustomerName and LicenseKey in
                                    // that order, taking the form's customer name and key as
                                    // element text. A demonstration install writes both as empty
                                    // text.
                                    if (add)
                                    {
                                        XmlElement dataExtension = doc.CreateElement("Extension");
                                        // InsertAfter the last child appends. On an empty parent
                                        // LastChild is null and InsertAfter puts the node at the
                                        // start, which is the same place.
                                        dataConnection.InsertAfter(dataExtension, dataConnection.LastChild);
                                        dataExtension.SetAttribute("Name", "IQASPivot");
                                        dataExtension.SetAttribute("Type", "CYNEZA.IQ.ASPivot.ASPivotConnection,CYNEZA.IQ.ASPivot");

                                        XmlElement dataConfiguration = doc.CreateElement("Configuration");
                                        dataExtension.InsertAfter(dataConfiguration, dataExtension.LastChild);
                                        XmlElement license = doc.CreateElement("License");
                                        dataConfiguration.InsertAfter(license, dataConfiguration.LastChild);
                                        XmlElement customerName = doc.CreateElement("CustomerName");
                                        license.InsertAfter(customerName, license.LastChild);
                                        customerName.InnerText = m_tbCustomerName.Text;
                                        XmlElement licenseKey = doc.CreateElement("LicenseKey");
                                        license.InsertAfter(licenseKey, license.LastChild);
                                        licenseKey.InnerText = m_tbLicenseKey.Text;
                                    }
                                }
                                //
                                // designer extensions
                                //					
                                else if (connection.Name.ToLower() == "designer")
                                {
                                    XmlNode Designer = connection;
                                    foreach (XmlNode ext in Designer)
                                    {
                                        if (ext.Name.ToLower() == "extension" && ext.Attributes["Name"] != null && ext.Attributes["Name"].Value.ToLower() == "iqaspivot")
                                        {
                                            Designer.RemoveChild(ext);
                                        }

                                    }
                                    // Designer entries get only Name and Type, with no license
                                    // configuration.
                                    if (add)
                                    {
                                        XmlElement extension = doc.CreateElement("Extension");
                                        Designer.InsertAfter(extension, Designer.LastChild);
                                        extension.SetAttribute("Name", "IQASPivot");
                                        extension.SetAttribute("Type", "CYNEZA.IQ.ReportingServices.IQQueryDesigner,CYNEZA.IQ.ReportingServices");
                                    }
                                }
                            }
                        }
                    }
                }

                // The whole file is replaced by the root element's markup, whether or not any
                // section was changed.
                string s = doc.DocumentElement.OuterXml;
                // StreamWriter writes UTF-8 by default, and Close flushes the text and releases
                // the file.
                StreamWriter sw = new StreamWriter(source);
                sw.Write(s);
                sw.Close();
            }
            catch (Exception ex)
            {
                // The error is shown and the flag set here, so callers check m_aborted instead of
                // catching. The log entry uses Debug level.
                MessageBox.Show
                    (
                    "A Problem occurred whilst installing the Reporting Services add-in\nthe procedure name was RSReportDesigner()\n\nPlease contact support@vendor.example for assistance.The error message was\n\n" + ex.Message,
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                    );
                m_aborted = true;
                Logger.LogError(ex, CYNEZALogLevel.Debug);

            }
        }

        /// <summary>
        /// Registers or removes three FullTrust code groups, for CYNEZA.IQ.ASPivot.dll,
        /// CYNEZAOlapControls.dll and DocModel.dll, in rssrvpolicy.config. It follows the same
        /// backup, load, edit, write-back and error pattern as RSReportServer, with backups named
        /// RSSrvPolicy.iqbackup, .iqbackup1 and so on.
        /// </summary>
        private void RSSrvPolicy(bool add)
        {
            if (m_aborted) return;

            try
            {
                string source = m_tbInstallFolder.Text + @"rssrvpolicy.config";
                string destination = m_tbInstallFolder.Text + @"RSSrvPolicy.iqbackup";
                int backupNo = 1;
                while (File.Exists(destination))
                {
                    destination = m_tbInstallFolder.Text + @"RSSrvPolicy.iqbackup" + backupNo.ToString();
                    backupNo++;
                }
                File.Copy(source, destination);

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", "yes");
                doc.InsertAfter(xmldecl, doc.LastChild);
                doc.Load(source);
                if (!File.Exists(source))
                {
                    File.Move(source, source + ".old");
                }

                // The path configuration, mscorlib, security, policy, PolicyLevel is followed
                // through first children only, so each expected element must be the first child of
                // its parent. Otherwise nothing is edited, but the file is still rewritten.
                if (doc.DocumentElement.Name.ToLower() == "configuration")
                {
                    XmlNode Configuration = doc.DocumentElement.FirstChild;
                    if (Configuration.Name.ToLower() == "mscorlib")
                    {
                        XmlNode mscorlib = Configuration.FirstChild;
                        if (mscorlib.Name.ToLower() == "security")
                        {
                            XmlNode security = mscorlib.FirstChild;
                            if (security.Name.ToLower() == "policy")
                            {
                                XmlNode policy = security.FirstChild;
                                if (policy.Name.ToLower() == "policylevel")
                                {
                                    // Among PolicyLevel's children, only a CodeGroup whose
                                    // PermissionSetName is Nothing is entered.
                                    foreach (XmlNode policyLevel in policy.ChildNodes)
                                    {
                                        //
                                        // FullTrust
                                        //
                                        if (policyLevel.Name.ToLower() == "codegroup" && policyLevel.Attributes["PermissionSetName"].Value.ToLower() == "nothing")
                                        {
                                            foreach (XmlNode fullTrust in policyLevel)
                                            {
                                                // The target group must have PermissionSetName
                                                // Execution and class FirstMatchCodeGroup, and no
                                                // Name attribute; the new groups go under it.
                                                if (fullTrust.Name.ToLower() == "codegroup" && fullTrust.Attributes["PermissionSetName"].Value.ToLower() == "execution" && fullTrust.Attributes["class"].Value.ToLower() == "firstmatchcodegroup" && fullTrust.Attributes["Name"] == null)
                                                {
                                                    //
                                                    // If the code groups already exist, remove them
                                                    //
                                                    foreach (XmlNode aspivot in fullTrust.ChildNodes)
                                                    {
                                                        if (aspivot.Name.ToLower() == "codegroup" && aspivot.Attributes["Name"] != null && aspivot.Attributes["Name"].Value.ToLower() == "aspivot")
                                                        {
                                                            fullTrust.RemoveChild(aspivot);
                                                        }
                                                    }
                                                    // Each of the three names gets its own pass, matched
                                                    // case-insensitively by the Name attribute. Groups
                                                    // without a Name are left alone.
                                                    foreach (XmlNode docModel in fullTrust.ChildNodes)
                                                    {
                                                        if (docModel.Name.ToLower() == "codegroup" && docModel.Attributes["Name"] != null && docModel.Attributes["Name"].Value.ToLower() == "docmodel")
                                                        {
                                                            fullTrust.RemoveChild(docModel);
                                                        }
                                                    }
                                                    foreach (XmlNode cynezaOlapControls in fullTrust.ChildNodes)
                                                    {
                                                        if (cynezaOlapControls.Name.ToLower() == "codegroup" && cynezaOlapControls.Attributes["Name"] != null && cynezaOlapControls.Attributes["Name"].Value.ToLower() == "cynezaolapcontrols")
                                                        {
                                                            fullTrust.RemoveChild(cynezaOlapControls);
                                                        }
                                                    }
                                                    // With add false only the removals above happen,
                                                    // which is how uninstall clears the groups.
                                                    if (add)
                                                    {
                                                        //
                                                        // ASPivot
                                                        //

                                                        XmlElement secNode = doc.CreateElement("CodeGroup");
                                                        // Each new group is inserted just before the current
                                                        // last child, so that child stays last. Children [A,
                                                        // Z] become [A, ASPivot, CYNEZAOlapControls,
                                                        // DocModel, Z]. When the group has no children,
                                                        // LastChild is null and InsertBefore appends.
                                                        fullTrust.InsertBefore(secNode, fullTrust.LastChild);
                                                        // Each group grants FullTrust through a
                                                        // UrlMembershipCondition whose Url is the full path
                                                        // of the assembly in bin. For example, the folder
                                                        // text C:\RS\ReportServer\ gives
                                                        // C:\RS\ReportServer\bin\CYNEZA.IQ.ASPivot.dll.
                                                        secNode.SetAttribute("class", "UnionCodeGroup");
                                                        secNode.SetAttribute("version", "1");
                                                        secNode.SetAttribute("PermissionSetName", "FullTrust");
                                                        secNode.SetAttribute("Name", "ASPivot");
                                                        secNode.SetAttribute("Description", "Elralia Query - ASPivot Data Extension");

                                                        XmlElement conditionNode = doc.CreateElement("IMembershipCondition");
                                                        // The membership condition is the group's only
                                                        // child.
                                                        secNode.InsertAfter(conditionNode, secNode.LastChild);
                                                        conditionNode.SetAttribute("class", "UrlMembershipCondition");
                                                        conditionNode.SetAttribute("version", "1");
                                                        conditionNode.SetAttribute("Url", m_tbInstallFolder.Text + @"bin\CYNEZA.IQ.ASPivot.dll");


                                                        //
                                                        // CYNEZAOlapControls.dll
                                                        //

                                                        XmlElement CYNEZAOlapNode = doc.CreateElement("CodeGroup");
                                                        // Inserted the same way as the ASPivot group, so it
                                                        // lands after that group and before the kept last
                                                        // child.
                                                        fullTrust.InsertBefore(CYNEZAOlapNode, fullTrust.LastChild);
                                                        CYNEZAOlapNode.SetAttribute("class", "UnionCodeGroup");
                                                        CYNEZAOlapNode.SetAttribute("version", "1");
                                                        CYNEZAOlapNode.SetAttribute("PermissionSetName", "FullTrust");
                                                        CYNEZAOlapNode.SetAttribute("Name", "CYNEZAOlapControls");
                                                        CYNEZAOlapNode.SetAttribute("Description", "CYNEZAOlapControls");

                                                        XmlElement CYNEZAOlapConditionNode = doc.CreateElement("IMembershipCondition");
                                                        CYNEZAOlapNode.InsertAfter(CYNEZAOlapConditionNode, CYNEZAOlapNode.LastChild);
                                                        CYNEZAOlapConditionNode.SetAttribute("class", "UrlMembershipCondition");
                                                        CYNEZAOlapConditionNode.SetAttribute("version", "1");
                                                        CYNEZAOlapConditionNode.SetAttribute("Url", m_tbInstallFolder.Text + @"bin\CYNEZAOlapControls.dll");

                                                        //
                                                        // DocModel
                                                        //

                                                        XmlElement DocModelNode = doc.CreateElement("CodeGroup");
                                                        fullTrust.InsertBefore(DocModelNode, fullTrust.LastChild);
                                                        DocModelNode.SetAttribute("class", "UnionCodeGroup");
                                                        DocModelNode.SetAttribute("version", "1");
                                                        DocModelNode.SetAttribute("PermissionSetName", "FullTrust");
                                                        DocModelNode.SetAttribute("Name", "DocModel");
                                                        DocModelNode.SetAttribute("Description", "DocModel");

                                                        XmlElement DocModelConditionNode = doc.CreateElement("IMembershipCondition");
                                                        DocModelNode.InsertAfter(DocModelConditionNode, DocModelNode.LastChild);
                                                        DocModelConditionNode.SetAttribute("class", "UrlMembershipCondition");
                                                        DocModelConditionNode.SetAttribute("version", "1");
                                                        DocModelConditionNode.SetAttribute("Url", m_tbInstallFolder.Text + @"bin\DocModel.dll");

                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }

                {
                    // As in RSReportServer, the file is overwritten with the root element's markup
                    // only.
                    string s = doc.DocumentElement.OuterXml;
                    {
                        StreamWriter sw = new StreamWriter(source);
                        sw.Write(s);
                        sw.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Setting the flag here also stops RSReportServer, which both click handlers call
                // next.
                MessageBox.Show
                    (
                    "A Problem occurred whilst installing the Reporting Services add-in\nthe procedure name was RSPreviewPolicy()\n\nPlease contact support@vendor.example for assistance.The error message was\n\n" + ex.Message,
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                    );
                m_aborted = true;
                Logger.LogError(ex, CYNEZALogLevel.Debug);
            }
        }

        /// <summary>
        /// Seeds the dialog with the current text. Choosing a folder updates the text and, through
        /// TextChanged, reruns Check; Cancel leaves everything as it is.
        /// </summary>
        private void m_btnSearch_Click(object sender, EventArgs e)
        {
            m_folderBrowserDialog.SelectedPath = m_tbInstallFolder.Text;
            if (m_folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                m_tbInstallFolder.Text = m_folderBrowserDialog.SelectedPath;
            }

        }

        /// <summary>
        /// Any edit of either license field reruns Check, so Install follows the key's validity as
        /// the user types.
        /// </summary>
        private void m_tbCustomerName_TextChanged(object sender, EventArgs e)
        {
            this.Check();
        }

        private void m_tbLicenseKey_TextChanged(object sender, EventArgs e)
        {
            this.Check();
        }

        /// <summary>
        /// Deletes the copied assemblies from bin, then removes the code groups and extension
        /// entries by calling the configuration methods with add false. No message is shown when it
        /// succeeds.
        /// </summary>
        private void m_btnUninstall_Click(object sender, EventArgs e)
        {
            if (!m_tbInstallFolder.Text.EndsWith(@"\"))
                m_tbInstallFolder.Text += @"\";

            string sourcefolder = Assembly.GetExecutingAssembly().Location.Replace("IQServerInstall.exe", "");
            string targetfolder = m_tbInstallFolder.Text + @"bin\";

            try
            {
                // Each file is deleted only if present, so a partly installed folder can still be
                // cleaned up. The first delete that throws skips the rest.
                if (File.Exists(m_tbInstallFolder.Text + @"bin\" + "DocModel.dll")) File.Delete(m_tbInstallFolder.Text + @"bin\" + "DocModel.dll");
                if (File.Exists(m_tbInstallFolder.Text + @"bin\" + "Interop.ADODB.dll")) File.Delete(m_tbInstallFolder.Text + @"bin\" + "Interop.ADODB.dll");
                if (File.Exists(m_tbInstallFolder.Text + @"bin\" + "Interop.ADOMD.dll")) File.Delete(m_tbInstallFolder.Text + @"bin\" + "Interop.ADOMD.dll");
                if (File.Exists(m_tbInstallFolder.Text + @"bin\" + "CYNEZA.Investigator.Plugin.Api.dll")) File.Delete(m_tbInstallFolder.Text + @"bin\" + "CYNEZA.Investigator.Plugin.Api.dll");
                if (File.Exists(m_tbInstallFolder.Text + @"bin\" + "CYNEZA.IQ.ASPivot.dll")) File.Delete(m_tbInstallFolder.Text + @"bin\" + "CYNEZA.IQ.ASPivot.dll");
                if (File.Exists(m_tbInstallFolder.Text + @"bin\" + "CYNEZA.Reporting.ObjectModel.dll")) File.Delete(m_tbInstallFolder.Text + @"bin\" + "CYNEZA.Reporting.ObjectModel.dll");
                if (File.Exists(m_tbInstallFolder.Text + @"bin\" + "CYNEZAFormControls.dll")) File.Delete(m_tbInstallFolder.Text + @"bin\" + "CYNEZAFormControls.dll");
                if (File.Exists(m_tbInstallFolder.Text + @"bin\" + "CYNEZAOlapControls.dll")) File.Delete(m_tbInstallFolder.Text + @"bin\" + "CYNEZAOlapControls.dll");

            }
            catch (Exception ex)
            {
                // A delete failure is reported but does not set m_aborted, so the configuration
                // edits below still run.
                MessageBox.Show
                    (
                    "A Problem occurred whilst uninstalling the Reporting Services add-in\nPlease contact support@vendor.example for assistance.The error message was\n\n" + ex.Message,
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                    );
            }
            // Runs in the same order as install. A failed policy edit leaves the server
            // configuration unchanged.
            m_aborted = false;
            this.RSSrvPolicy(false);
            // Neither button is updated here. Their state changes only when Check runs on a later
            // text change.
            this.RSReportServer(false);
        }

        /// <summary>
        /// Each keystroke in the folder box reruns Check, which tests the file system on every
        /// call.
        /// </summary>
        private void m_tbInstallFolder_TextChanged(object sender, EventArgs e)
        {
            this.Check();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Contained components are released only when disposing is true; base.Dispose is
            // called in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallWindow));
			this.m_tbInstallFolder = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.label1 = new System.Windows.Forms.Label();
			this.m_btnSearch = new DevComponents.DotNetBar.ButtonX();
			this.m_tbCustomerName = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.m_tbLicenseKey = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.m_btnClose = new DevComponents.DotNetBar.ButtonX();
			this.m_btnInstall = new DevComponents.DotNetBar.ButtonX();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label4 = new System.Windows.Forms.Label();
			this.m_folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.m_btnUninstall = new DevComponents.DotNetBar.ButtonX();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// m_tbInstallFolder
			// 
			// 
			// 
			// 
			this.m_tbInstallFolder.Border.Class = "TextBoxBorder";
			this.m_tbInstallFolder.Location = new System.Drawing.Point(12, 95);
			this.m_tbInstallFolder.Name = "m_tbInstallFolder";
			this.m_tbInstallFolder.Size = new System.Drawing.Size(422, 20);
			this.m_tbInstallFolder.TabIndex = 0;
			this.m_tbInstallFolder.TextChanged += new System.EventHandler(this.m_tbInstallFolder_TextChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 79);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(201, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Root folder (ReportServer) for installation:";
			// 
			// m_btnSearch
			// 
			this.m_btnSearch.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_btnSearch.Location = new System.Drawing.Point(444, 95);
			this.m_btnSearch.Name = "m_btnSearch";
			this.m_btnSearch.Size = new System.Drawing.Size(25, 20);
			this.m_btnSearch.TabIndex = 2;
			this.m_btnSearch.Text = "...";
			this.m_btnSearch.Click += new System.EventHandler(this.m_btnSearch_Click);
			// 
			// m_tbCustomerName
			// 
			// 
			// 
			// 
			this.m_tbCustomerName.Border.Class = "TextBoxBorder";
			this.m_tbCustomerName.Location = new System.Drawing.Point(134, 136);
			this.m_tbCustomerName.Name = "m_tbCustomerName";
			this.m_tbCustomerName.Size = new System.Drawing.Size(300, 20);
			this.m_tbCustomerName.TabIndex = 3;
			this.m_tbCustomerName.TextChanged += new System.EventHandler(this.m_tbCustomerName_TextChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(16, 139);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(85, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "Customer Name:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(16, 165);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(68, 13);
			this.label3.TabIndex = 6;
			this.label3.Text = "License Key:";
			// 
			// m_tbLicenseKey
			// 
			// 
			// 
			// 
			this.m_tbLicenseKey.Border.Class = "TextBoxBorder";
			this.m_tbLicenseKey.Location = new System.Drawing.Point(134, 162);
			this.m_tbLicenseKey.Name = "m_tbLicenseKey";
			this.m_tbLicenseKey.Size = new System.Drawing.Size(300, 20);
			this.m_tbLicenseKey.TabIndex = 5;
			this.m_tbLicenseKey.TextChanged += new System.EventHandler(this.m_tbLicenseKey_TextChanged);
			// 
			// m_btnClose
			// 
			this.m_btnClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnClose.Location = new System.Drawing.Point(394, 188);
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.Size = new System.Drawing.Size(75, 23);
			this.m_btnClose.TabIndex = 7;
			this.m_btnClose.Text = "Close";
			this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
			// 
			// m_btnInstall
			// 
			this.m_btnInstall.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnInstall.Location = new System.Drawing.Point(313, 188);
			this.m_btnInstall.Name = "m_btnInstall";
			this.m_btnInstall.Size = new System.Drawing.Size(75, 23);
			this.m_btnInstall.TabIndex = 8;
			this.m_btnInstall.Text = "Install";
			this.m_btnInstall.Click += new System.EventHandler(this.m_btnInstall_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(12, 12);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(204, 50);
			this.pictureBox1.TabIndex = 9;
			this.pictureBox1.TabStop = false;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Microsoft JhengHei", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label4.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.label4.Location = new System.Drawing.Point(260, 12);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(174, 34);
			this.label4.TabIndex = 10;
			this.label4.Text = "Server Setup";
			// 
			// m_btnUninstall
			// 
			this.m_btnUninstall.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnUninstall.Location = new System.Drawing.Point(187, 188);
			this.m_btnUninstall.Name = "m_btnUninstall";
			this.m_btnUninstall.Size = new System.Drawing.Size(75, 23);
			this.m_btnUninstall.TabIndex = 11;
			this.m_btnUninstall.Text = "Uninstall";
			this.m_btnUninstall.Click += new System.EventHandler(this.m_btnUninstall_Click);
			// 
			// InstallWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(481, 225);
			this.ControlBox = false;
			this.Controls.Add(this.m_btnUninstall);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.m_btnInstall);
			this.Controls.Add(this.m_btnClose);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.m_tbLicenseKey);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.m_tbCustomerName);
			this.Controls.Add(this.m_btnSearch);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_tbInstallFolder);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InstallWindow";
			this.Text = "Northwind Software";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion
    }
}
