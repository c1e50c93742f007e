/*
 * Shows a small modal form with a user name box and a password box. The boxes are pre-filled from
 * the values given unless they look masked. Whatever the user typed is handed back through
 * UserName and Password. OK and Cancel close the form with their DialogResult, and Enter and
 * Escape trigger them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CYNEZA.Olap.Tools
{
	/// <summary>
	/// Asks for the user name and password of a connection whose saved credentials were masked.
	/// </summary>
	public class AuthenticationDialog : Form
	{
		private TextBox m_tbUserName;
		private TextBox m_tbPassword;

		/// <summary>
		/// A masked value ("**********", as ConnectionStringHelper saves it) is not shown.
		/// </summary>
		public AuthenticationDialog(string userName, string password)
		{
			Text = "Log on";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			ClientSize = new Size(300, 110);

			Label lblUser = new Label();
			lblUser.Text = "User name:";
			lblUser.SetBounds(10, 13, 80, 20);
			m_tbUserName = new TextBox();
			m_tbUserName.SetBounds(95, 10, 195, 20);
			m_tbUserName.Text = Unmasked(userName);

			Label lblPassword = new Label();
			lblPassword.Text = "Password:";
			lblPassword.SetBounds(10, 43, 80, 20);
			m_tbPassword = new TextBox();
			m_tbPassword.SetBounds(95, 40, 195, 20);
			// Typed characters are shown as the system password character.
			m_tbPassword.UseSystemPasswordChar = true;
			m_tbPassword.Text = Unmasked(password);

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(134, 75, 75, 25);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(215, 75, 75, 25);

			Controls.AddRange(new Control[] { lblUser, m_tbUserName, lblPassword, m_tbPassword, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		private static string Unmasked(string value)
		{
			// Null and any value starting with "*" give an empty box, so "**********" and "*abc"
			// both show empty.
			if (value == null || value.StartsWith("*"))
				return "";
			return value;
		}

		public string UserName
		{
			get { return m_tbUserName.Text; }
		}

		public string Password
		{
			get { return m_tbPassword.Text; }
		}
	}
}
