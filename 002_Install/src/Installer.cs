using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Windows.Forms;

using DocModel;
using Microsoft.Win32;

using CYNEZA.License;
using CYNEZA.Common.Utils;

namespace Install
{
    [RunInstaller(true)]
    public class Installer : System.Configuration.Install.Installer
    {
        readonly bool debugBreakOnInstall = false;

        string InstallDirectory
        {
            get
            {
                // assemblypath is the full path of the installer assembly. Everything from the
                // last backslash on is cut, so "C:\Apps\X\Setup.dll" gives "C:\Apps\X". The
                // separator is then added back, giving "C:\Apps\X\". A path with no backslash
                // makes Substring throw.
                string path = Context.Parameters["assemblypath"];
                string assemblyPath = path.Substring(0, path.LastIndexOf("\\"));
                if (!assemblyPath.EndsWith("\\"))
                {
                    assemblyPath += "\\";
                }
                return assemblyPath;
            }
        }

        public Installer()
        {
        }

        public override void Install(IDictionary stateSaver)
        {
            try
            {
                base.Install(stateSaver);

                string customerName = "";
                string licenseKey = "";

                bool valid = false;
                // The key is looked for in the native registry view first, then under Wow6432Node.
                // If neither exists it is created and stamped with an ID.
                RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\seldaTix Limited\Elralia Query", true);
                if (registryKey == null)
                {
                    registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\seldaTix Limited\Elralia Query", true);
                }
                if (registryKey == null)
                {
                    RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\seldaTix Limited", true);
                    if (key == null)
                    {
                        key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\seldaTix Limited");
                    }
                    registryKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\seldaTix Limited\Elralia Query");
                    registryKey.SetValue("ID", Key.EncodeDate(DateTime.Now));
                }

                // The key is validated only when both the customer name and the licence key are
                // stored; otherwise valid stays false and the dialog is shown.
                if (registryKey.GetValue("CustomerName") != null)
                {
                    customerName = (string)registryKey.GetValue("CustomerName");

                    if (registryKey.GetValue("LicenseKey") != null)
                    {
                        licenseKey = (string)registryKey.GetValue("LicenseKey");

                        valid = Key.ValidateKey(customerName, licenseKey, 9);
                    }
                }

                if (!valid)
                {
                    // Any stored values are passed in so the user sees them and can correct them.
                    LicenseDialog2 licenseDialog = new LicenseDialog2("Elralia Query", DateTime.Now);
                    licenseDialog.CustomerName = customerName;
                    licenseDialog.LicenseKey = licenseKey;

                    DialogResult licenseResult = licenseDialog.ShowDialog();
                    if (licenseResult == DialogResult.OK)
                    {
                        // Values are written only when the dialog reports this product. An OK for
                        // another product writes nothing and the install still continues.
                        if (licenseDialog.LicensedProduct == "Elralia Query")
                        {
                            registryKey.SetValue("CustomerName", licenseDialog.CustomerName);
                            registryKey.SetValue("LicenseKey", licenseDialog.LicenseKey);
                            registryKey.SetValue("ID", Key.EncodeDate(DateTime.Now));
                        }
                    }
                    else if (licenseResult == DialogResult.Abort)
                    {
                        // Continuing without a licence keeps an existing ID; a new one is written
                        // only if none is stored.
                        if (registryKey.GetValue("ID") == null)
                        {
                            registryKey.SetValue("ID", Key.EncodeDate(DateTime.Now));
                        }
                    }
                    else
                    {
                        // Any other dialog result stops the install before the add-in is copied.
                        throw new Exception("Installation cancelled.");
                    }
                }
                InstallRsAddin();
            }
            catch (Exception err)
            {
                // Every error, including the cancellation thrown above, is logged and not
                // rethrown. The install step therefore still completes, and InstallRsAddin is
                // skipped when anything before it throws.
                Logger.LogError(err, CYNEZALogLevel.Fatal);
            }
        }

        private void InstallRsAddin()
        {
            // Keeps the part of the install directory before the first occurrence of the searched
            // folder name: "C:\Program Files\<name>\App\" gives "C:\Program Files\". If the name
            // is absent, installPath is null and this first candidate is skipped.
            int vendorIndex = InstallDirectory.IndexOf("seldaTix Limited");
            string installPath = vendorIndex >= 0 ? InstallDirectory.Substring(0, vendorIndex) : null;

            bool found = false;

            string veryLocalPath = installPath + @"Microsoft Visual Studio 8\Common7\IDE\PrivateAssemblies\";
            // A folder counts as the designer folder only when both config files are present,
            // because both are edited later.
            if (installPath != null && System.IO.File.Exists(veryLocalPath + "RSReportDesigner.config") && System.IO.File.Exists(veryLocalPath + "RSPreviewPolicy.config"))
            {
                found = true;
                InstallRsAddin(veryLocalPath);
            }

            // The candidate folders are tried in a fixed order and the first match wins; later
            // candidates are not looked at.
            if (!found)
            {
                string localPath = @"C:\Program Files\Microsoft Visual Studio 8\Common7\IDE\PrivateAssemblies\";
                if (System.IO.File.Exists(localPath + "RSReportDesigner.config") && System.IO.File.Exists(localPath + "RSPreviewPolicy.config"))
                {
                    found = true;
                    InstallRsAddin(localPath);
                }
            }

            if (!found)
            {
                string localPath = @"C:\Program Files (x86)\Microsoft Visual Studio 8\Common7\IDE\PrivateAssemblies\";
                if (System.IO.File.Exists(localPath + "RSReportDesigner.config") && System.IO.File.Exists(localPath + "RSPreviewPolicy.config"))
                {
                    found = true;
                    InstallRsAddin(localPath);
                }
            }

            if (!found)
            {
                // Being VS2005 we may HAVE to specify this path
                VSLocationDialog vsforms = new VSLocationDialog();
                DialogResult vsResult = vsforms.ShowDialog();
                // Cancelling here only shows a message. Nothing is thrown, so the overall install
                // still goes ahead without the designer integration.
                if (vsResult == DialogResult.Cancel)
                {
                    MessageBox.Show("The installation of the Reporting Services extensions was cancelled. The IQ BIDS add-in\nshould be correctly installed.");
                }
                else
                {
                    string localPath = vsforms.Path;

                    // File names are appended directly to this path, so it must end in a
                    // backslash. The dialog only returns OK for an existing directory, so the text
                    // is never empty here.
                    if (localPath.Substring(localPath.Length - 1, 1) != @"\") localPath += @"\";

                    InstallRsAddin(localPath);
                }
            }
        }

        private void InstallRsAddin(string paPath)
        {
            // The folder is recorded before anything is copied, because UninstallRs finds it only
            // through this value. If the key cannot be opened, uninstall will not clean this
            // folder.
            RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\seldaTix Limited\Elralia Query", true);
            if (registryKey != null)
            {
                registryKey.SetValue("PrivateAssembliesPath", paPath);
            }
            // Each of the three steps catches its own errors, so a failed copy does not stop the
            // config edits.
            CopyRsAddin(paPath);
            RSPreviewPolicy(paPath, true);
            RSReportDesigner(paPath, true);
        }

        private void CopyRsAddin(string paPath)
        {
            try
            {
                string sourcePath = InstallDirectory;

                // Overwrite is on so a reinstall replaces older copies. All copies share one try,
                // so the first failure skips the remaining files.
                System.IO.File.Copy(sourcePath + @"DevComponents.DotNetBar2.dll", paPath + @"DevComponents.DotNetBar2.dll", true);
                System.IO.File.Copy(sourcePath + @"DocModel.dll", paPath + @"DocModel.dll", true);
                System.IO.File.Copy(sourcePath + @"Interop.ADODB.dll", paPath + @"Interop.ADODB.dll", true);
                System.IO.File.Copy(sourcePath + @"Interop.ADOMD.dll", paPath + @"Interop.ADOMD.dll", true);
                System.IO.File.Copy(sourcePath + @"CYNEZA.Investigator.Plugin.Api.dll", paPath + @"CYNEZA.Investigator.Plugin.Api.dll", true);
                System.IO.File.Copy(sourcePath + @"CYNEZA.IQ.ASPivot.dll", paPath + @"CYNEZA.IQ.ASPivot.dll", true);
                System.IO.File.Copy(sourcePath + @"CYNEZA.IQ.ReportingServices.dll", paPath + @"CYNEZA.IQ.ReportingServices.dll", true);
                System.IO.File.Copy(sourcePath + @"CYNEZA.Reporting.ObjectModel.dll", paPath + @"CYNEZA.Reporting.ObjectModel.dll", true);
                System.IO.File.Copy(sourcePath + @"CYNEZAFormControls.dll", paPath + @"CYNEZAFormControls.dll", true);
                System.IO.File.Copy(sourcePath + @"CYNEZAOlapControls.dll", paPath + @"CYNEZAOlapControls.dll", true);
                System.IO.File.Copy(sourcePath + @"Investigator.chm", paPath + @"Investigator.chm", true);
                System.IO.File.Copy(sourcePath + @"Microsoft.AnalysisServices.dll", paPath + @"Microsoft.AnalysisServices.dll", true);
            }
            catch (Exception err)
            {
                MessageBox.Show("A Problem occurred whilst installing the Reporting Services add-in\nthe procedure name was CopyRSAddin()\n\n"
                              + "Please contact support@vendor.example for assistance."
                              + "The error message was\n\n" + err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        static void RSReportDesigner(string paPath, bool add)
        {
            try
            {
                string filePath = paPath + @"RSReportDesigner.config";

                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities referenced by
                // the file.
                doc.XmlResolver = null;

                System.Xml.XmlDeclaration xmldecl;
                xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", "yes");
                doc.InsertAfter(xmldecl, doc.LastChild);

                doc.Load(filePath);

                if (!System.IO.File.Exists(filePath))
                {
                    System.IO.File.Move(filePath, filePath + ".old");
                }

                // Only a file whose root is "configuration" is edited. The file is written back
                // either way, with only the root element's markup, so nothing outside the root is
                // kept.
                if (doc.DocumentElement.Name.ToLower() == @"configuration")
                {
                    System.Xml.XmlNode tXML = doc.DocumentElement.FirstChild;
                    foreach (System.Xml.XmlNode sXML in doc.DocumentElement.ChildNodes)
                    {
                        if (sXML.Name.ToLower() == "extensions")
                        {
                            System.Xml.XmlNode XML = sXML;

                            foreach (System.Xml.XmlNode kXML in XML.ChildNodes)
                            {
                                if (kXML.Name.ToLower() == "data")
                                {
                                    System.Xml.XmlNode xml = kXML;

                                    foreach (System.Xml.XmlNode zXML in xml)
                                    {
                                        // Entries named IQASPivot, matched without regard to case,
                                        // are taken out before a new one is appended so a repeat
                                        // install does not add a second entry. With add false,
                                        // nothing is put back.
                                        if ((zXML.Name.ToLower() == "extension") && (zXML.Attributes["Name"] != null))
                                        {
                                            if (zXML.Attributes["Name"].Value.ToLower() == "iqaspivot")
                                            {
                                                xml.RemoveChild(zXML);
                                            }
                                        }
                                    }

                                    if (add)
                                    {
                                        // The data extension and the designer extension share the
                                        // name IQASPivot, which pairs the connection type with its
                                        // query designer. Each Type is "type,assembly", and the
                                        // assembly names match the files CopyRsAddin places in
                                        // this folder.
                                        System.Xml.XmlElement extension1 = doc.CreateElement("Extension");
                                        xml.InsertAfter(extension1, xml.LastChild);
                                        extension1.SetAttribute("Name", @"IQASPivot");
                                        extension1.SetAttribute("Type", @"CYNEZA.IQ.ASPivot.ASPivotConnection,CYNEZA.IQ.ASPivot");
                                    }
                                }
                                else if (kXML.Name.ToLower() == "designer")
                                {
                                    System.Xml.XmlNode xml = kXML;

                                    foreach (System.Xml.XmlNode zXML in xml)
                                    {
                                        if ((zXML.Name.ToLower() == "extension") && (zXML.Attributes["Name"] != null))
                                        {
                                            if (zXML.Attributes["Name"].Value.ToLower() == "iqaspivot")
                                            {
                                                xml.RemoveChild(zXML);
                                            }
                                        }
                                    }

                                    if (add)
                                    {
                                        System.Xml.XmlElement extension1 = doc.CreateElement("Extension");
                                        xml.InsertAfter(extension1, xml.LastChild);
                                        extension1.SetAttribute("Name", @"IQASPivot");
                                        extension1.SetAttribute("Type", @"CYNEZA.IQ.ReportingServices.IQQueryDesigner,CYNEZA.IQ.ReportingServices");
                                    }
                                }
                            }
                        }
                    }
                }

                {
                    string newConfig = doc.DocumentElement.OuterXml;
                    System.IO.StreamWriter newFile = new System.IO.StreamWriter(filePath);
                    newFile.Write(newConfig);
                    newFile.Close();
                }
            }
            catch (Exception err)
            {
                Logger.LogError(err, CYNEZALogLevel.Error);
                MessageBox.Show("A Problem occurred whilst installing the Reporting Services add-in\nthe procedure name was RSReportDesigner()\n\n"
                              + "Please contact support@vendor.example for assistance."
                              + "The error message was\n\n" + err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        static void RSPreviewPolicy(string paPath, bool add)
        {
            try
            {
                string filePath = paPath + @"RSPreviewPolicy.config";
                string asPivotPath = paPath + @"CYNEZA.IQ.ASPivot.dll";
                string designerPath = paPath + @"CYNEZA.IQ.ReportingServices.dll";

                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.XmlResolver = null;

                System.Xml.XmlDeclaration xmldecl;
                xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", "yes");
                doc.InsertAfter(xmldecl, doc.LastChild);

                doc.Load(filePath);

                if (!System.IO.File.Exists(filePath))
                {
                    System.IO.File.Move(filePath, filePath + ".old");
                }

                if (doc.DocumentElement.Name.ToLower() == @"configuration")
                {
                    System.Xml.XmlNode tXML = doc.DocumentElement.FirstChild;
                    // Only the first child is checked at each level of
                    // mscorlib/security/policy/PolicyLevel. If a comment or another element comes
                    // first, no code group is changed.
                    if (tXML.Name.ToLower() == "mscorlib")
                    {
                        System.Xml.XmlNode rXML = tXML.FirstChild;

                        if (rXML.Name.ToLower() == "security")
                        {
                            System.Xml.XmlNode pXML = rXML.FirstChild;

                            if (pXML.Name.ToLower() == "policy")
                            {
                                System.Xml.XmlNode zXML = pXML.FirstChild;

                                if (zXML.Name.ToLower() == "policylevel")
                                {
                                    // One pass per code group name; both groups are removed before
                                    // either is added again.
                                    foreach (System.Xml.XmlNode kXML in zXML.ChildNodes)
                                    {
                                        if ((kXML.Name.ToLower() == "codegroup") && (kXML.Attributes["Name"] != null))
                                        {
                                            if (kXML.Attributes["Name"].Value.ToLower() == "aspivot")
                                            {
                                                zXML.RemoveChild(kXML);
                                            }
                                        }
                                    }
                                    foreach (System.Xml.XmlNode kXML in zXML.ChildNodes)
                                    {
                                        if ((kXML.Name.ToLower() == "codegroup") && (kXML.Attributes["Name"] != null))
                                        {
                                            if (kXML.Attributes["Name"].Value.ToLower() == "iqdesigner")
                                            {
                                                zXML.RemoveChild(kXML);
                                            }
                                        }
                                    }

                                    if (add)
                                    {
                                        // ASPivot QE CODEPERMISSION
                                        System.Xml.XmlElement codegroup1 = doc.CreateElement("CodeGroup");
                                        // The new code groups are appended as the last children of
                                        // the policy level.
                                        zXML.InsertAfter(codegroup1, zXML.LastChild);
                                        codegroup1.SetAttribute("class", "UnionCodeGroup");
                                        codegroup1.SetAttribute("version", "1");
                                        // Both groups grant FullTrust to exactly one file each,
                                        // matched by its full path in this folder; a file moved
                                        // elsewhere no longer matches.
                                        codegroup1.SetAttribute("PermissionSetName", "FullTrust");
                                        codegroup1.SetAttribute("Name", "ASPivot");
                                        codegroup1.SetAttribute("Description", "Elralia Query - ASPivot Data Extension");

                                        System.Xml.XmlElement membershipcondition1 = doc.CreateElement("IMembershipCondition");
                                        codegroup1.InsertAfter(membershipcondition1, codegroup1.LastChild);
                                        membershipcondition1.SetAttribute("class", "UrlMembershipCondition");
                                        membershipcondition1.SetAttribute("version", "1");
                                        membershipcondition1.SetAttribute("Url", asPivotPath);

                                        System.Xml.XmlElement codegroup2 = doc.CreateElement("CodeGroup");
                                        zXML.InsertAfter(codegroup2, zXML.LastChild);
                                        codegroup2.SetAttribute("class", "UnionCodeGroup");
                                        codegroup2.SetAttribute("version", "1");
                                        codegroup2.SetAttribute("PermissionSetName", "FullTrust");
                                        codegroup2.SetAttribute("Name", "IQDesigner");
                                        codegroup2.SetAttribute("Description", "Elralia Query - ASPivot Query Designer");

                                        System.Xml.XmlElement membershipcondition2 = doc.CreateElement("IMembershipCondition");
                                        codegroup2.InsertAfter(membershipcondition2, codegroup2.LastChild);
                                        membershipcondition2.SetAttribute("class", "UrlMembershipCondition");
                                        membershipcondition2.SetAttribute("version", "1");
                                        membershipcondition2.SetAttribute("Url", designerPath);
                                    }
                                }
                            }
                        }
                    }
                }

                string newConfig = doc.DocumentElement.OuterXml;
                System.IO.StreamWriter newFile = new System.IO.StreamWriter(filePath);
                newFile.Write(newConfig);
                newFile.Close();
            }
            catch (Exception err)
            {
                CYNEZA.Common.Utils.Logger.LogError(err, CYNEZALogLevel.Fatal);
                MessageBox.Show("A Problem occurred whilst installing the Reporting Services add-in\nthe procedure name was RSPreviewPolicy()\n\n"
                              + "Please contact support@vendor.example for assistance."
                              + "The error message was\n\n" + err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public override void Uninstall(IDictionary savedState)
        {
            if (debugBreakOnInstall)
            {
                System.Diagnostics.Debugger.Break();
            }

            // The base uninstall runs before the designer folder is cleaned.
            base.Uninstall(savedState);

            UninstallRs();
        }

        private void UninstallRs()
        {
            string paPath = null;
            // The key is opened read-only and only in the native view. Only the folder recorded at
            // install time is used; without it, nothing in the designer folder is touched.
            RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\seldaTix Limited\Elralia Query");
            if (registryKey != null)
            {
                paPath = (string)registryKey.GetValue("PrivateAssembliesPath", paPath);
            }

            if (paPath != null)
            {
                // The files are deleted first, then both configs are rewritten with add false,
                // which removes the entries without adding new ones.
                DeleteRsAddin(paPath);
                RSPreviewPolicy(paPath, false);
                RSReportDesigner(paPath, false);
            }
        }

        private void DeleteRsAddin(string paPath)
        {
            try
            {
                // The existence checks let a partly removed install be cleaned without errors, but
                // any failed delete skips the rest. The KpiImages folder and the two XML files are
                // not copied by CopyRsAddin and are removed here as well.
                if (Directory.Exists(paPath + @"KpiImages")) Directory.Delete(paPath + @"KpiImages", true);
                if (File.Exists(paPath + @"DevComponents.DotNetBar2.dll")) File.Delete(paPath + @"DevComponents.DotNetBar2.dll");
                if (File.Exists(paPath + @"DocModel.dll")) File.Delete(paPath + @"DocModel.dll");
                if (File.Exists(paPath + @"Interop.ADODB.dll")) File.Delete(paPath + @"Interop.ADODB.dll");
                if (File.Exists(paPath + @"Interop.ADOMD.dll")) File.Delete(paPath + @"Interop.ADOMD.dll");
                if (File.Exists(paPath + @"CYNEZA.Investigator.Plugin.Api.dll")) File.Delete(paPath + @"CYNEZA.Investigator.Plugin.Api.dll");
                if (File.Exists(paPath + @"CYNEZA.IQ.ASPivot.dll")) File.Delete(paPath + @"CYNEZA.IQ.ASPivot.dll");
                if (File.Exists(paPath + @"CYNEZA.IQ.ReportingServices.dll")) File.Delete(paPath + @"CYNEZA.IQ.ReportingServices.dll");
                if (File.Exists(paPath + @"CYNEZAFormControls.dll")) File.Delete(paPath + @"CYNEZAFormControls.dll");
                if (File.Exists(paPath + @"CYNEZAOlapControls.dll")) File.Delete(paPath + @"CYNEZAOlapControls.dll");
                if (File.Exists(paPath + @"Investigator.chm")) File.Delete(paPath + @"Investigator.chm");
                if (File.Exists(paPath + @"MdxAlias.xml")) File.Delete(paPath + @"MdxAlias.xml");
                if (File.Exists(paPath + @"FunctionSpecifications.xml")) File.Delete(paPath + @"FunctionSpecifications.xml");

            }
            catch (Exception err)
            {
                Logger.LogError(err, CYNEZALogLevel.Error);
                MessageBox.Show("A Problem occurred whilst installing the Reporting Services add-in\nthe procedure name was CopyRSAddin()\n\n"
                              + "Please contact support@vendor.example for assistance."
                              + "The error message was\n\n" + err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
