/*
 * Builds and refreshes the ribbon dialog's state around its current investigator. Initialize loads
 * optional branding images from the assembly's folder, applies saved options and a colour theme,
 * binds the docking and calculation controls to the same investigator, and then builds the layout
 * gallery and, on first run, the plugin ribbon bars. InitializePlugins turns each plugin's menu
 * groups into ribbon buttons and records them in m_pluginButtons, which UpdatePluginMenuItems
 * later walks to refresh their enabled and visible state. PopulateCultures fills the culture
 * drop-down, whose clicks go to currentCulture_Click.
 */
namespace CYNEZA.Olap.UI
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	internal partial class InvestigatorDialog2007 : DevComponents.DotNetBar.Office2007RibbonForm
	{
		/// <summary>
		/// Runs the whole setup with m_isInit held true. When reInit is true it skips building
		/// cultures, hiding the object tabs and loading plugins, but it always redoes the theme and
		/// investigator binding.
		/// </summary>
		private void Initialize(bool reInit)
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			m_isInit = true;

			string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().CodeBase) + @"\";
			if (path.StartsWith(@"file:\"))
				path = path.Substring(6);

			// If more than one start-button image exists, png wins over jpg, and jpg over gif;
			// with none the designer image stays.
			if ((System.IO.File.Exists(path + @"StartButton.png")) ||
				(System.IO.File.Exists(path + @"StartButton.jpg")) ||
				(System.IO.File.Exists(path + @"StartButton.gif")))
			{
				if (System.IO.File.Exists(path + @"StartButton.png"))
					m_startButton.Image = System.Drawing.Image.FromFile(path + @"StartButton.png");
				else if (System.IO.File.Exists(path + @"StartButton.jpg"))
					m_startButton.Image = System.Drawing.Image.FromFile(path + @"StartButton.jpg");
				else if (System.IO.File.Exists(path + @"StartButton.gif"))
					m_startButton.Image = System.Drawing.Image.FromFile(path + @"StartButton.gif");
			}

			if ((System.IO.File.Exists(path + @"TaskBar.png")) ||
				(System.IO.File.Exists(path + @"TaskBar.jpg")) ||
				(System.IO.File.Exists(path + @"TaskBar.gif")))
			{
				// The same png, jpg, gif order applies; the file is cast to Bitmap so its HICON
				// can become the window icon.
				if (System.IO.File.Exists(path + @"TaskBar.png"))
					this.Icon = System.Drawing.Icon.FromHandle(((System.Drawing.Bitmap)System.Drawing.Image.FromFile(path + @"TaskBar.png")).GetHicon());
				else if (System.IO.File.Exists(path + @"TaskBar.jpg"))
					this.Icon = System.Drawing.Icon.FromHandle(((System.Drawing.Bitmap)System.Drawing.Image.FromFile(path + @"TaskBar.jpg")).GetHicon());
				else if (System.IO.File.Exists(path + @"TaskBar.gif"))
					this.Icon = System.Drawing.Icon.FromHandle(((System.Drawing.Bitmap)System.Drawing.Image.FromFile(path + @"TaskBar.gif")).GetHicon());
			}

			// Logger settings come from the options singleton; Product is set only when still
			// null, so a value set earlier by a host is kept.
			CYNEZA.Common.Utils.Logger.SupportUrl = InvestigatorOptions.GetInstance().SupportService;
			CYNEZA.Common.Utils.Logger.User = InvestigatorOptions.GetInstance().SupportEmail;
			if (CYNEZA.Common.Utils.Logger.Product == null)
				CYNEZA.Common.Utils.Logger.Product = "Investigator";

			m_dockingControl.FilterBarVisible = InvestigatorOptions.GetInstance().ShowFilterBar;
			m_dockingControl.RowBarVisible = m_dockingControl.ColumnBarVisible = 
				InvestigatorOptions.GetInstance().ShowRowColumnBars;
            
            m_axisBarsRowColumn.Visible = true;

            // The culture menu is built only on the first run; it clears its own items, so the
            // skip only avoids rebuilding it.
            if (!reInit)
            {
                PopulateCultures();
            }

			// try to explicitly set the active tab on the ribbon
			// as this part appeared to be flaky
			m_ribbonControl.SelectedRibbonTabItem = m_homeTab;

			m_dockingControlPanel.Controls.Add(m_dockingControl);
			m_dockingControl.Dock = DockStyle.Fill;
			m_dockingControl.SelectedTabChanged += 
				new System.EventHandler(m_dockingControl_SelectedTabChanged);

			m_ribbonControl.SelectedRibbonTabChanged +=
				new System.EventHandler(m_ribbonControl_SelectedRibbonTabChanged);

			// Resets the scale combo to its first entry and right-aligns the format string box.
			m_comboScale.SelectedIndex = 0;
			m_tbFormatString.TextBox.TextAlign = HorizontalAlignment.Right;

			if (!reInit)
			{
                // disable formatting and print layout tabs until an object 
                // is selected
                this.m_printLayoutTabGroup.Visible = false;
				// These tabs stay hidden until an object is selected in the document.
				this.m_formattingTab.Visible = false;
                this.m_layoutTableTab.Visible = false;
				HideCalculationArea();

				// The caption replaces the title only when a cube name is present and non-empty.
				if (this.m_investigator != null && this.m_investigator.Cube != null && this.m_investigator.Cube.Length > 0)
				{
					this.Text = this.m_investigator.CubeCaption;
				}
				this.m_tbFormatString.ControlText = InvestigatorOptions.GetInstance().DefaultFormat;								
			}

            // Binding and theming rerun on reInit or when the calculation control is not yet bound
            // to this investigator, so a second call with the same investigator and reInit false
            // skips them.
            if (reInit || m_calculationControl.Investigator == null ||
				(!m_calculationControl.Investigator.Equals(m_investigator)))
			{
				// Unless the theme is locked, it is read from the current user's registry: with no
				// key it falls back to Blue; a Theme value of 1, 2 or 3 picks Blue, Silver or
				// Black; a missing value or any other number leaves the ribbon as it was.
				if (!Office2007Global.LockTheme)
				{
					Microsoft.Win32.RegistryKey themeKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
						@"Software\Microsoft\Office\12.0\Common", false);
					if (themeKey == null)
					{
						Office2007Global.CurrentTheme = Office2007Global.Theme.Blue;
						this.m_ribbonControl.Office2007ColorTable =
							DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Blue;
					}
					else if (Array.IndexOf(themeKey.GetValueNames(), "Theme") >= 0)
					{
						// The value is unboxed straight to int, so a non-DWORD Theme value throws
						// here.
						switch ((int)themeKey.GetValue("Theme"))
						{
						case 1:
							Office2007Global.CurrentTheme = Office2007Global.Theme.Blue;
							this.m_ribbonControl.Office2007ColorTable =
								DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Blue;
							break;
						case 2:
							Office2007Global.CurrentTheme = Office2007Global.Theme.Silver;
							this.m_ribbonControl.Office2007ColorTable =
								DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Silver;
							break;
						case 3:
							Office2007Global.CurrentTheme = Office2007Global.Theme.Black;
							this.m_ribbonControl.Office2007ColorTable =
								DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Black;
							break;
						}
					}
				}
				else
				{
					// A locked theme keeps Office2007Global.CurrentTheme and only copies it onto
					// the ribbon.
					switch (Office2007Global.CurrentTheme)
					{
					case Office2007Global.Theme.Blue:
						this.m_ribbonControl.Office2007ColorTable =
							DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Blue;
						break;
					case Office2007Global.Theme.Silver:
						this.m_ribbonControl.Office2007ColorTable =
							DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Silver;
						break;
					case Office2007Global.Theme.Black:
						this.m_ribbonControl.Office2007ColorTable =
							DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Black;
						break;
					}
				}

                // automatically set this to true now
                if (m_investigator != null)
                {
                    m_investigator.UsePaging = true;
                }
                // The calculation bar takes the formula mode that the Spreadsheet Formulae box shows.
                m_calculationControl.ShowsAliases = m_spreadsheetMode.Checked;
                // Both controls get the same investigator and share the docking control's grid
                // before the event handlers and function library are set up.
                m_calculationControl.Investigator = m_dockingControl.Investigator = m_investigator;
				m_calculationControl.GridControl = m_dockingControl.GridControl;

				HookUpEventHandlers();
				InitializeFunctionLibrary();

				// A failure while applying saved options is logged as fatal and shown to the user,
				// but setup goes on with whatever settings were applied before the failure.
				try
				{
					m_ribbonControl.QatLayout = InvestigatorOptions.GetInstance().QatLayout;

					this.Width = InvestigatorOptions.GetInstance().WindowWidth;
					this.Height = InvestigatorOptions.GetInstance().WindowHeight;

					m_autoExecuteCheckbox.Checked = InvestigatorOptions.GetInstance().AutoExecute;
				}
				catch (Exception ez)
				{
					CYNEZA.Common.Utils.Logger.LogError(ez, CYNEZA.Common.Utils.CYNEZALogLevel.Fatal);
					System.Windows.Forms.MessageBox.Show("A problem occurred whilst attempting to apply the saved options. The message was\n\n" +
						ez.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			// Attaching this handler after the docking control is bound means selection changes
			// are reported for the current document view.
			m_dockingControl.DocView.SelectedElementChanged +=
				new EventHandler(DocView_SelectedElementChanged);

			InitializeLayoutGallery();
			
			// if we are reinitializing, don't call plugins - just in case someone
			// sets the Investigator variable to null, say...
			if (!reInit && (!m_features.SuppressPlugins))
				InitializePlugins();

			// Edit mode on start and an override MDX each switch the dialog's mode only when an
			// investigator is present.
			if (m_investigator != null && m_investigator.FormAttributes.EditModeOnStart)
				ToggleModeling();

			if (m_investigator != null && m_investigator.OverrideMdx != null)
				SetMdxMode();

			// Menus are refreshed before the undo history is emptied, so nothing done during setup
			// can be undone; m_isInit is then cleared.
			UpdateMenuItems();
			CYNEZA.Common.Utils.UndoRedoManager.GetInstance().Clear();
			m_isInit = false;

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

			// force a repaint
			this.Width += 1;
		}

		/// <summary>
		/// Each plugin's Change event is routed to OnPluginChange, and each of its menu groups
		/// becomes one RibbonBar. Every button created, submenu entries included, is added to
		/// m_pluginButtons with its MenuItem in Tag, which UpdatePluginMenuItems relies on.
		/// </summary>
		private void InitializePlugins()
		{
			foreach (CYNEZA.Olap.Plugin.Api.IInvestigatorPlugin p in Investigator.Plugins)
			{
				p.Change += new EventHandler(OnPluginChange);
				foreach (CYNEZA.Olap.Plugin.Api.RibbonMenuGroup menuGroup in p.RibbonMenuGroups)
				{
					DevComponents.DotNetBar.RibbonBar bar = new DevComponents.DotNetBar.RibbonBar();
					bar.Text = menuGroup.Caption;
                    bar.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";

                    DevComponents.DotNetBar.ItemContainer container = null;

					// Counts buttons in the current vertical container; at 0 the next small or
					// text-only button opens a new container, and it wraps back to 0 after three.
					int itemsInContainerTotalHeight = 0;

					foreach (CYNEZA.Olap.Plugin.Api.MenuItem menuItem in  menuGroup.Items)
					{
						DevComponents.DotNetBar.ButtonItem button = new DevComponents.DotNetBar.ButtonItem();
						m_pluginButtons.Add(button);
						button.Text = menuItem.Caption;
						button.Image = menuItem.Image;
						button.Click += new EventHandler(menuItem.OnMenuItemClicked);
						button.Tag = menuItem;

						if (menuItem.Image != null)
						{
							// Images wider than 16 px give a large button placed directly on the
							// bar, which also closes the open stack. E.g. small, small, large,
							// small: the first two share one container, the large button sits
							// alone, and the fourth starts a new container.
							if (menuItem.Image.Size.Width > 16)
							{
								bar.Items.Add(button);
								button.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
								button.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
								itemsInContainerTotalHeight = 0;
							}
							else
							{
								if (itemsInContainerTotalHeight == 0)
								{
									container = new DevComponents.DotNetBar.ItemContainer();
                                    container.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
									bar.Items.Add(container);
								}

								container.SubItems.Add(button);
								button.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
								button.ImagePosition = DevComponents.DotNetBar.eImagePosition.Left;
								itemsInContainerTotalHeight++;
								if (itemsInContainerTotalHeight == 3)
									itemsInContainerTotalHeight = 0;
							}
						}
						else
						{
							// Buttons without images stack in the same three-high containers as
							// small-image buttons, shown as text only.
							if (itemsInContainerTotalHeight == 0)
							{
								container = new DevComponents.DotNetBar.ItemContainer();
                                container.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
								bar.Items.Add(container);
							}

							container.SubItems.Add(button);
							button.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.TextOnlyAlways;
							itemsInContainerTotalHeight++;
							if (itemsInContainerTotalHeight == 3)
								itemsInContainerTotalHeight = 0;
						}

						// The first submenu level is built here; deeper levels come from
						// RecursePluginMenus.
						foreach (CYNEZA.Olap.Plugin.Api.MenuItem subItem in menuItem.SubItems)
						{
							DevComponents.DotNetBar.ButtonItem subButton = new DevComponents.DotNetBar.ButtonItem();
							button.SubItems.Add(subButton);
							subButton.Text = subItem.Caption;
							subButton.Image = subItem.Image;
							subButton.Click += new EventHandler(subItem.OnMenuItemClicked);
							subButton.Tag = subItem;
							m_pluginButtons.Add(subButton);

							RecursePluginMenus(subItem, subButton);
						}
					}

					// Home bars go 5 px left of the tools bar and Calculations bars 5 px left of
					// the calculation options bar; for any other MenuTab the bar is built but
					// never added to a panel.
					switch(menuGroup.MenuTab)
					{
					case CYNEZA.Olap.Plugin.Api.MenuTab.Home :
						bar.Left = m_toolsRibbonBar.Left - 5;
						m_ribbonPanelHome.Controls.Add(bar);
						break;
					case CYNEZA.Olap.Plugin.Api.MenuTab.Calculations :
						bar.Left = m_calculationOptionsBar.Left - 5;
						m_ribbonPanelCalculations.Controls.Add(bar);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Builds the submenu tree depth-first, giving each child the same text, image, click
		/// handler and Tag setup as top-level buttons and recording it in m_pluginButtons.
		/// </summary>
		private void RecursePluginMenus(CYNEZA.Olap.Plugin.Api.MenuItem menuItem, DevComponents.DotNetBar.ButtonItem button)
		{
			for (int i = 0; i < menuItem.SubItems.Count; i++)
			{
				CYNEZA.Olap.Plugin.Api.MenuItem item = menuItem.SubItems[i];
				DevComponents.DotNetBar.ButtonItem subButton = new DevComponents.DotNetBar.ButtonItem();
				button.SubItems.Add(subButton);
				subButton.Text = item.Caption;
				subButton.Image = item.Image;
				subButton.Click += new EventHandler(item.OnMenuItemClicked);
				subButton.Tag = item;
				m_pluginButtons.Add(subButton);

				RecursePluginMenus(item, subButton);
			}
		}

		/// <summary>
		/// Each plugin first receives the investigator, whether an investigator and a non-empty
		/// cube exist, and whether the calculation bar has edit focus. Only after every plugin is
		/// updated are the buttons' enabled and visible flags read from their menu items.
		/// </summary>
		private void UpdatePluginMenuItems()
		{
			foreach (CYNEZA.Olap.Plugin.Api.IInvestigatorPlugin p in Investigator.Plugins)
			{
				p.SetInvestigator(this.m_investigator);
				if (m_investigator != null)
				{
					p.InvestigatorExists = true;
					if (m_investigator.Cube != null && m_investigator.Cube.Length > 0)
						p.CubeExists = true;
					else
						p.CubeExists = false;
				}
				else
				{
					p.InvestigatorExists = false;
					p.CubeExists = false;
				}
				p.CalcBarFocus = m_calculationControl.HasEditFocus;
			}
			foreach (DevComponents.DotNetBar.ButtonItem button in this.m_pluginButtons)
			{
				// Every entry in m_pluginButtons was tagged with its MenuItem when created.
				CYNEZA.Olap.Plugin.Api.MenuItem menuItem = (CYNEZA.Olap.Plugin.Api.MenuItem)button.Tag;
				button.Enabled = menuItem.GetEnabled();
				button.Visible = menuItem.GetVisible();
			}
		}

		/// <summary>
		/// The event args must be PluginEventArgs. Execute runs the query; PasteCalculation puts
		/// the string in Args into the calculation bar's selection; other actions are ignored.
		/// </summary>
		private void OnPluginChange(Object sender, EventArgs e)
		{
			CYNEZA.Olap.Plugin.Api.PluginEventArgs pe = (CYNEZA.Olap.Plugin.Api.PluginEventArgs)e;

			switch(((CYNEZA.Olap.Plugin.Api.PluginEventArgs)e).Action)
			{
			case CYNEZA.Olap.Plugin.Api.PluginAction.Execute :
				DoExecute();
				break;
			case CYNEZA.Olap.Plugin.Api.PluginAction.PasteCalculation :
                m_calculationControl.SetSelectionText((string)pe.Args);
				break;
			}
		}

		private void PopulateCultures()
		{
            // The header shows the upper-case two-letter language code, e.g. "en-GB" gives "EN",
            // and its Tag holds the active culture, which currentCulture_Click compares against.
            m_currentCulture.Text = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToUpper();
            m_currentCulture.Tag = System.Globalization.CultureInfo.CurrentCulture;

			DevComponents.DotNetBar.ButtonItem button = 
                new DevComponents.DotNetBar.ButtonItem(System.Globalization.CultureInfo.CurrentCulture.Name, System.Globalization.CultureInfo.CurrentCulture.DisplayName);
			button.Tag = System.Globalization.CultureInfo.CurrentCulture;
			button.Click +=new EventHandler(currentCulture_Click);
            m_currentCulture.SubItems.Clear();
            m_currentCulture.SubItems.Add(button);

			// Configured locales follow the current culture, skipping one equal to it; a name that
			// CultureInfo rejects, or a non-string entry, is dropped by the empty catch.
			for (int i = 0; i <InvestigatorOptions.GetInstance().Locales.Count; i++)
			{
				try
				{
					string locale = (string)(InvestigatorOptions.GetInstance().Locales[i]);
					if (locale != System.Globalization.CultureInfo.CurrentCulture.Name)
					{
						System.Globalization.CultureInfo curCulture = new System.Globalization.CultureInfo(locale);
						button = new DevComponents.DotNetBar.ButtonItem(locale, curCulture.DisplayName);
						button.Click +=new EventHandler(currentCulture_Click);
						button.Tag = curCulture;
						m_currentCulture.SubItems.Add(button);
					}
				}
				catch
				{
				}
			}

			// The last entry, starting its own group, opens culture management and takes its
			// caption from localised string 34.
			button = new DevComponents.DotNetBar.ButtonItem("add_removeLocale", CYNEZA.Olap.Tools.NLS.GetString(34));
			button.Tag = System.Globalization.CultureInfo.CurrentCulture;
			button.Click +=new EventHandler(manageCultures_Click);
			button.BeginGroup = true;
            m_currentCulture.SubItems.Add(button);
		}

		/// <summary>
		/// Clicks on the culture already active, matched by Name against the header's Tag, are
		/// ignored; any other culture goes to SetCulture.
		/// </summary>
		private void currentCulture_Click(object sender, EventArgs e)
		{
			System.Globalization.CultureInfo ci = (System.Globalization.CultureInfo)
				((DevComponents.DotNetBar.ButtonItem)sender).Tag;

			if (ci.Name != ((System.Globalization.CultureInfo)(m_currentCulture.Tag)).Name)
				SetCulture(ci);
		}
	}
}
