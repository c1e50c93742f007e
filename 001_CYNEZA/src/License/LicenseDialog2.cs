/*
 * Modal license dialog that collects a customer name and license key for one product, chosen by a
 * prefix of the product code passed to the constructor. The constructor picks the logo to show,
 * disables OK until both fields have text, and uses the install date to warn about or end a 30-day
 * evaluation. OK validates the pair against one or two product codes, writes both values under a
 * writable HKEY_LOCAL_MACHINE subkey for that product and closes with DialogResult.OK. Evaluate
 * closes with Abort and Cancel with Cancel. Callers then read the result, the typed values and
 * LicensedProduct.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using CYNEZA.Common.Utils;

namespace CYNEZA.License
{
	/// <summary>
	/// Summary description for LicenseDialog2.
	/// </summary>
	public class LicenseDialog2 : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Matched by prefix in both the constructor and the OK handler, so the two prefix chains
		/// must stay in step.
		/// </summary>
		private string m_productCode;
		/// <summary>
		/// Starts equal to the product code and is replaced with a different product name only when
		/// the key validates against the combined product code in either of the first two OK
		/// branches.
		/// </summary>
		private string m_licensedProduct;
		private DateTime m_installDate;
		private DevComponents.DotNetBar.ButtonX m_btnCancel;
		private DevComponents.DotNetBar.ButtonX m_btnEvaluate;
		private DevComponents.DotNetBar.ButtonX m_btnOK;
		private System.Windows.Forms.TextBox m_textBox;
		private DevComponents.DotNetBar.Controls.TextBoxX m_customerName;
		private DevComponents.DotNetBar.Controls.TextBoxX m_licenseKey;
		private System.Windows.Forms.PictureBox m_garderixLogo;
		private System.Windows.Forms.PictureBox m_i4xlLogo;
		private System.Windows.Forms.PictureBox m_iocLogo;
		private System.Windows.Forms.PictureBox m_iqLogo;
		private System.Windows.Forms.PictureBox m_idcLogo;
		/// <summary>
		/// The constructor never hides this one, and as the last control added it sits lowest in
		/// the z-order: it shows behind any visible product logo, and alone when no prefix matches.
		/// </summary>
		private System.Windows.Forms.PictureBox m_idcRIO;
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseDialog2));
			this.m_customerName = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.m_licenseKey = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.m_btnCancel = new DevComponents.DotNetBar.ButtonX();
			this.m_btnEvaluate = new DevComponents.DotNetBar.ButtonX();
			this.m_btnOK = new DevComponents.DotNetBar.ButtonX();
			this.m_textBox = new System.Windows.Forms.TextBox();
			this.m_garderixLogo = new System.Windows.Forms.PictureBox();
			this.m_i4xlLogo = new System.Windows.Forms.PictureBox();
			this.m_iocLogo = new System.Windows.Forms.PictureBox();
			this.m_iqLogo = new System.Windows.Forms.PictureBox();
			this.m_idcLogo = new System.Windows.Forms.PictureBox();
			this.m_idcRIO = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.m_garderixLogo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_i4xlLogo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_iocLogo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_iqLogo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_idcLogo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_idcRIO)).BeginInit();
			this.SuspendLayout();
			// 
			// m_customerName
			// 
			this.m_customerName.Border.Class = "TextBoxBorder";
			this.m_customerName.Location = new System.Drawing.Point(125, 181);
			this.m_customerName.Name = "m_customerName";
			this.m_customerName.Size = new System.Drawing.Size(252, 20);
			this.m_customerName.TabIndex = 0;
			this.m_customerName.WatermarkText = "Enter the customer name";
			this.m_customerName.TextChanged += new System.EventHandler(this.m_customerName_TextChanged);
			// 
			// m_licenseKey
			// 
			this.m_licenseKey.Border.Class = "TextBoxBorder";
			this.m_licenseKey.Location = new System.Drawing.Point(125, 207);
			this.m_licenseKey.Name = "m_licenseKey";
			this.m_licenseKey.Size = new System.Drawing.Size(252, 20);
			this.m_licenseKey.TabIndex = 1;
			this.m_licenseKey.WatermarkText = "Enter the license key";
			this.m_licenseKey.TextChanged += new System.EventHandler(this.m_licenseKey_TextChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 183);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(85, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Customer Name:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(29, 209);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(68, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "License Key:";
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnCancel.Location = new System.Drawing.Point(302, 236);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 4;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			// 
			// m_btnEvaluate
			// 
			this.m_btnEvaluate.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnEvaluate.Location = new System.Drawing.Point(125, 236);
			this.m_btnEvaluate.Name = "m_btnEvaluate";
			this.m_btnEvaluate.Size = new System.Drawing.Size(75, 23);
			this.m_btnEvaluate.TabIndex = 5;
			this.m_btnEvaluate.Text = "Evaluate";
			this.m_btnEvaluate.Click += new System.EventHandler(this.m_btnEvaluate_Click);
			// 
			// m_btnOK
			// 
			this.m_btnOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.m_btnOK.Location = new System.Drawing.Point(221, 236);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(75, 23);
			this.m_btnOK.TabIndex = 6;
			this.m_btnOK.Text = "OK";
			this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
			// 
			// m_textBox
			// 
			this.m_textBox.BackColor = System.Drawing.Color.White;
			this.m_textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_textBox.Location = new System.Drawing.Point(12, 102);
			this.m_textBox.Multiline = true;
			this.m_textBox.Name = "m_textBox";
			this.m_textBox.ReadOnly = true;
			this.m_textBox.Size = new System.Drawing.Size(353, 73);
			this.m_textBox.TabIndex = 7;
			this.m_textBox.Text = "Enter the customer name and license key exactly as they appear in your  license ag" +
				"reement. If you do not have a license key click Evaluate to use the software for" +
				" up to 30 days.";
			// 
			// m_garderixLogo
			// 
			this.m_garderixLogo.Image = ((System.Drawing.Image)(resources.GetObject("m_garderixLogo.Image")));
			this.m_garderixLogo.InitialImage = null;
			this.m_garderixLogo.Location = new System.Drawing.Point(12, 12);
			this.m_garderixLogo.Name = "m_garderixLogo";
			this.m_garderixLogo.Size = new System.Drawing.Size(375, 78);
			this.m_garderixLogo.TabIndex = 8;
			this.m_garderixLogo.TabStop = false;
			// 
			// m_i4xlLogo
			// 
			this.m_i4xlLogo.Image = ((System.Drawing.Image)(resources.GetObject("m_i4xlLogo.Image")));
			this.m_i4xlLogo.InitialImage = null;
			this.m_i4xlLogo.Location = new System.Drawing.Point(12, 12);
			this.m_i4xlLogo.Name = "m_i4xlLogo";
			this.m_i4xlLogo.Size = new System.Drawing.Size(375, 78);
			this.m_i4xlLogo.TabIndex = 9;
			this.m_i4xlLogo.TabStop = false;
			// 
			// m_iocLogo
			// 
			this.m_iocLogo.Image = ((System.Drawing.Image)(resources.GetObject("m_iocLogo.Image")));
			this.m_iocLogo.InitialImage = null;
			this.m_iocLogo.Location = new System.Drawing.Point(46, 12);
			this.m_iocLogo.Name = "m_iocLogo";
			this.m_iocLogo.Size = new System.Drawing.Size(319, 78);
			this.m_iocLogo.TabIndex = 10;
			this.m_iocLogo.TabStop = false;
			// 
			// m_iqLogo
			// 
			this.m_iqLogo.Image = ((System.Drawing.Image)(resources.GetObject("m_iqLogo.Image")));
			this.m_iqLogo.InitialImage = null;
			this.m_iqLogo.Location = new System.Drawing.Point(90, 12);
			this.m_iqLogo.Name = "m_iqLogo";
			this.m_iqLogo.Size = new System.Drawing.Size(228, 78);
			this.m_iqLogo.TabIndex = 11;
			this.m_iqLogo.TabStop = false;
			// 
			// m_idcLogo
			// 
			this.m_idcLogo.Image = ((System.Drawing.Image)(resources.GetObject("m_idcLogo.Image")));
			this.m_idcLogo.InitialImage = null;
			this.m_idcLogo.Location = new System.Drawing.Point(15, 12);
			this.m_idcLogo.Name = "m_idcLogo";
			this.m_idcLogo.Size = new System.Drawing.Size(365, 78);
			this.m_idcLogo.TabIndex = 12;
			this.m_idcLogo.TabStop = false;
			// 
			// m_idcRIO
			// 
			this.m_idcRIO.Image = ((System.Drawing.Image)(resources.GetObject("m_idcRIO.Image")));
			this.m_idcRIO.InitialImage = null;
			this.m_idcRIO.Location = new System.Drawing.Point(8, 12);
			this.m_idcRIO.Name = "m_idcRIO";
			this.m_idcRIO.Size = new System.Drawing.Size(379, 78);
			this.m_idcRIO.TabIndex = 13;
			this.m_idcRIO.TabStop = false;
			// 
			// LicenseDialog2
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(394, 267);
			this.ControlBox = false;
			this.Controls.Add(this.m_iqLogo);
			this.Controls.Add(this.m_iocLogo);
			this.Controls.Add(this.m_i4xlLogo);
			this.Controls.Add(this.m_garderixLogo);
			this.Controls.Add(this.m_textBox);
			this.Controls.Add(this.m_btnOK);
			this.Controls.Add(this.m_btnEvaluate);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_licenseKey);
			this.Controls.Add(this.m_customerName);
			this.Controls.Add(this.m_idcLogo);
			this.Controls.Add(this.m_idcRIO);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "LicenseDialog2";
			this.Text = "License";
			((System.ComponentModel.ISupportInitialize)(this.m_garderixLogo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_i4xlLogo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_iocLogo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_iqLogo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_idcLogo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_idcRIO)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		public LicenseDialog2(string productCode, DateTime installDate)
		{
			InitializeComponent();

			// Hide every product logo first so the prefix chain below shows at most one.
			m_garderixLogo.Visible = false;
			m_i4xlLogo.Visible = false;
			m_iocLogo.Visible = false;
			m_iqLogo.Visible = false;
			m_idcLogo.Visible = false;
			
			// Prefixes are tested in order and the first match wins; a code matching none leaves
			// all five logos hidden.
			if (productCode.StartsWith("Elralia for Word 2007"))
			{
				m_garderixLogo.Visible = true;
			}
			else if (productCode.StartsWith("Elralia for Excel 2007"))
			{
				m_i4xlLogo.Visible = true;
			}
			else if (productCode.StartsWith("Elralia Olap Controls"))
			{
				m_iocLogo.Visible = true;
			}
			else if (productCode.StartsWith("Elralia Query"))
			{
				m_iqLogo.Visible = true;
			}
			else if (productCode.StartsWith("Elralia Desktop Client"))
			{
				m_idcLogo.Visible = true;
			}

			// OK starts disabled; the TextChanged handlers enable it once both boxes have text,
			// including text set through the CustomerName and LicenseKey properties, since
			// assigning Text raises TextChanged.
			m_btnOK.Enabled = false;

			m_licensedProduct = m_productCode = productCode;
			m_installDate = installDate;

			// TimeSpan.Days counts whole days only, so an install 30 days and 20 hours ago gives
			// 30 and is not yet treated as expired.
			TimeSpan offset = DateTime.Now - m_installDate;
			if (offset.Days > 30)
			{
				m_textBox.Text = "The evaluation period has expired. Please enter the customer name and\nlicense key exactly as they appear in your license agreement.\nFor more information please contact sales@vendor.example";
				m_textBox.ForeColor = Color.Red;
				// Once expired, Evaluate is disabled, leaving OK with a valid key or Cancel.
				m_btnEvaluate.Enabled = false;
			}
			else if (offset.Days > 25)
			{
				// Reached for 26 to 30 elapsed days; for example 27 days gives "expires in 3
				// days", and 30 days gives 0.
				m_textBox.Text = "The evaluation period expires in " + (30-offset.Days).ToString() + " days.\nPlease enter the customer name and license key exactly as they appear in your license agreement.\nFor more information please contact sales@vendor.example";
				m_textBox.ForeColor = Color.Red;
			}
			
			this.TopMost = true;
		}

		/// <summary>
		/// Reads and writes the key box directly; setting it before showing the dialog prefills the
		/// field.
		/// </summary>
		public string LicenseKey
		{
			get
			{
				return m_licenseKey.Text;
			}
			set
			{
				m_licenseKey.Text = value;
			}
		}
		
		public string CustomerName
		{
			get
			{
				return m_customerName.Text;
			}
			set
			{
				m_customerName.Text = value;
			}
		}

		public string LicensedProduct
		{
			get
			{
				return m_licensedProduct;
			}
		}

		/// <summary>
		/// Whitespace counts as text here; both handlers apply the same rule, so the order in which
		/// the fields are filled does not matter.
		/// </summary>
		private void m_customerName_TextChanged(object sender, System.EventArgs e)
		{
			if (m_customerName.Text.Length > 0 && m_licenseKey.Text.Length > 0)
			{
				m_btnOK.Enabled = true;
			}
			else
			{
				m_btnOK.Enabled = false;
			}
		}

		private void m_licenseKey_TextChanged(object sender, System.EventArgs e)
		{
			if (m_customerName.Text.Length > 0 && m_licenseKey.Text.Length > 0)
			{
				m_btnOK.Enabled = true;
			}
			else
			{
				m_btnOK.Enabled = false;
			}
		}

		/// <summary>
		/// Validation and registry writes share one try: a LicenseException shows its own message,
		/// while any other exception, such as a failed or denied registry open, shows the
		/// administrator message; in both cases the dialog stays open.
		/// </summary>
		private void m_btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(m_productCode.StartsWith("Elralia for Word 2007"))
				{
					// The combined product code is tried before the single-product code, so a key
					// valid for both is stored under the combined product's registry path rather
					// than this product's.
					if(Key.ValidateKey(m_customerName.Text, m_licenseKey.Text, (int)Key.ProductCode.garderixAll))
					{
						// Opened for writing under HKEY_LOCAL_MACHINE, which normally needs
						// administrator rights.
						RegistryKey Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\seldaTix Limited\Elralia for Office 2007", true);
						Key.SetValue("CustomerName", m_customerName.Text);
						Key.SetValue("LicenseKey", m_licenseKey.Text);
						m_licensedProduct = "Elralia for Office 2007";
						
						this.DialogResult = DialogResult.OK;
						this.Close();
					}
					else if( Key.ValidateKey(m_customerName.Text, m_licenseKey.Text, (int)Key.ProductCode.garderixWord) )
					{
						RegistryKey Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\seldaTix Limited\Elralia for Word 2007", true);
						Key.SetValue("CustomerName", m_customerName.Text);
						Key.SetValue("LicenseKey", m_licenseKey.Text);
		
						this.DialogResult = DialogResult.OK;
						this.Close();
					}
					else
					{
						// Leaves the dialog open so the user can correct the values.
						MessageBox.Show("The customer name and license key provided are not valid!");
					}
				}
				else if(m_productCode.StartsWith("Elralia for Excel 2007"))
				{
					if(Key.ValidateKey(m_customerName.Text, m_licenseKey.Text, (int)Key.ProductCode.garderixAll))
					{
						RegistryKey Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\seldaTix Limited\Elralia for Office 2007", true);
						Key.SetValue("CustomerName", m_customerName.Text);
						Key.SetValue("LicenseKey", m_licenseKey.Text);
						m_licensedProduct = "Elralia for Office 2007";
						
						this.DialogResult = DialogResult.OK;
						this.Close();
					}
					else if( Key.ValidateKey(m_customerName.Text, m_licenseKey.Text, (int)Key.ProductCode.i4xlExcel) )
					{
						RegistryKey Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\seldaTix Limited\Elralia for Excel 2007", true);
						Key.SetValue("CustomerName", m_customerName.Text);
						Key.SetValue("LicenseKey", m_licenseKey.Text);
		
						this.DialogResult = DialogResult.OK;
						this.Close();
					}
					else
					{
						MessageBox.Show("The customer name and license key provided are not valid!");
					}
				}
				else if(m_productCode.StartsWith("Elralia Olap Controls"))
				{
					// This and the later branches check a single product code and have no
					// combined-key fallback.
					if( Key.ValidateKey(m_customerName.Text, m_licenseKey.Text, (int)Key.ProductCode.iOlapControls) )
					{
						RegistryKey Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\seldaTix Limited\Elralia Olap Controls", true);
						Key.SetValue("CustomerName", m_customerName.Text);
						Key.SetValue("LicenseKey", m_licenseKey.Text);
		
						this.DialogResult = DialogResult.OK;
						this.Close();
					}
					else
					{
						MessageBox.Show("The customer name and license key provided are not valid!");
					}
				}
				else if(m_productCode.StartsWith("Elralia Desktop Client"))
				{
					// Desktop Client
					if( Key.ValidateKey(m_customerName.Text, m_licenseKey.Text, (int)Key.ProductCode.iDesktopClient) )
					{
						RegistryKey Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\seldaTix Limited\Elralia Desktop Client", true);
						Key.SetValue("CustomerName", m_customerName.Text);
						Key.SetValue("LicenseKey", m_licenseKey.Text);
						
						this.DialogResult = DialogResult.OK;
						this.Close();
					}
					else
					{
						MessageBox.Show("The customer name and license key provided are not valid!");
					}
				}
				else if( m_productCode.StartsWith("Elralia Query"))
				{
					if( Key.ValidateKey(m_customerName.Text, m_licenseKey.Text, (int)Key.ProductCode.iQuery) )
					{
						RegistryKey Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\seldaTix Limited\Elralia Query", true);
						Key.SetValue("CustomerName", m_customerName.Text);
						Key.SetValue("LicenseKey", m_licenseKey.Text);
		
						this.DialogResult = DialogResult.OK;
						this.Close();
					}
					else
					{
						MessageBox.Show("The customer name and license key provided are not valid!");
					}
				}
			}
			catch(CYNEZA.Common.Utils.LicenseException licEx)
			{
				MessageBox.Show(licEx.Message);
			}
			catch
			{
				MessageBox.Show("You do not have access to the registry for this operation.\n\nYou need to either log on as an administrator or in Vista start the application using 'Run as Administrator'");
			}
		}

		private void m_btnEvaluate_Click(object sender, System.EventArgs e)
		{
			// Abort, not Cancel, tells the caller the user chose to evaluate.
			this.DialogResult = DialogResult.Abort;
			this.Close();
		}

		private void m_btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
	}
}
