/*
 * Provides a tabbed Windows Forms admin window that reads and writes the print server's settings
 * through RegistryManager: product key, print account, published printers, Windows service state
 * and port, print timeout, and debug switches. Each tab is reloaded from stored settings every
 * time it is selected, so unsaved edits on a tab are discarded when the user switches away. Each
 * tab keeps prev* fields holding the values last loaded, and its apply button is enabled only
 * while the controls differ from those snapshots. After saving, an apply handler calls the tab's
 * load method again, which refreshes the snapshots and disables the button. The static
 * initPrinterDevice can seed the printer list before the form is shown.
 */
using Jaf.Logging;
using LicenseAdmin.Properties;
using LogTool;
using Microsoft.Win32;
using SeriousBit.Licensing;
using SmaPri.Helper;
using SmaPri.Server.Helper;
using SmaPri.Server.WebApi.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Net;
using System.Printing;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using Win32;

namespace LicenseAdmin
{
	public class Form2 : Form
	{
		/// <summary>
		/// Event wiring lives partly here and partly in InitializeComponent. The three debug
		/// checkboxes share one handler because all of them only recompute whether button3 may be
		/// enabled.
		/// </summary>
		public Form2()
		{
			this.InitializeComponent();
			this.Text = Properties.Resources.APP_NAME;
			this.textBox2.TextChanged += new EventHandler(this.textBox2_TextChanged);
			this.txtAccountPrintAccountName.TextChanged += new EventHandler(this.textBox1_TextChanged);
			this.checkBox1.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
			this.checkBox2.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
			this.checkBox3.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
			this.checkedListBox1.ItemCheck += new ItemCheckEventHandler(this.checkedListBox1_ItemCheck);
			this.comboBox1.SelectedIndexChanged += new EventHandler(this.comboBox1_SelectedIndexChanged);
		}
		/// <summary>
		/// Builds the default print account name as the fixed prefix followed by the six-digit
		/// suffix from getRandomNo, so the same machine name yields the same default name on every
		/// run.
		/// </summary>
		private static string DEFAULT_PRINT_ACCOUNT_NAME
		{
			get
			{
				return "MobilePrint" + Form2.getRandomNo();
			}
		}

		private static string getRandomNo()
		{
			// Takes the last six decimal digits of the machine ID, zero-padded. For example,
			// 1234567 gives 234567 + 1000000 = 1234567, which becomes "234567". An ID of 42 gives
			// 1000042, which becomes "000042".
			int machineId = MachineInfoReader.ReadMachineID(new MachineInfo[] { MachineInfo.MachineName });
			return (machineId % 1000000 + 1000000).ToString().Substring(1);
		}

		/// <summary>
		/// Dispatches on the Name of the selected page, not its caption, so renaming a TabPage in
		/// the designer requires updating these strings. The printer tab is handled by the final
		/// call after the negated check.
		/// </summary>
		private void tabControl1_Selected(object sender, TabControlEventArgs e)
		{
			string name = this.tabControl1.SelectedTab.Name;
			if (name == "tabLicense")
			{
				this.loadLicenseTab();
				return;
			}
			if (name == "tabAccount")
			{
				this.loadAccountTab();
				return;
			}
			if (!(name == "tabPrinter"))
			{
				if (name == "tabClient")
				{
					this.LoadClientTab();
					return;
				}
				if (name == "tabService")
				{
					this.loadService();
					return;
				}
				if (name == "tabTimeout")
				{
					this.loadTimeout();
					return;
				}
				if (name == "tabVerify")
				{
					this.loadDebugSetting();
				}
				return;
			}
			this.loadPrinterTab();
		}

		/// <summary>
		/// Applies the stored debug-log level before anything else logs.
		/// </summary>
		private void Form2_Load(object sender, EventArgs e)
		{
			EventLogLogger.SetLoggingLevel(RegistryManager.DebugLog ? Level.DEBUG : Level.INFO);
			if (!RegistryManager.HideTitleVersion)
			{
				string version = new VersionHelper().ProductVersion().ToString();
				if (version.Length > 2)
				{
					version = version.Substring(0, version.LastIndexOf('.'));
					this.Text = this.Text + "  Ver." + version;
				}
			}
			string name = "tabLicense";
			// mode is set by the caller before the form loads. "adduser" opens on the account tab
			// and ensures a default account exists, and "selectuser" only opens that tab.
			if (Form2.mode.Equals("adduser"))
			{
				name = "tabAccount";
				string accountName = Form2.DEFAULT_PRINT_ACCOUNT_NAME;
				IntPtr buffer = IntPtr.Zero;
				// A null server name queries the local machine. A zero result means the default
				// account already exists, so it is adopted without prompting. The buffer is freed
				// because NetUserGetInfo allocated it.
				if (Netapi32.NetUserGetInfo(null, accountName, 4, out buffer) == 0)
				{
					Netapi32.NetApiBufferFree(buffer);
					RegistryManager.PrintAccountName = accountName;
					MessageBox.Show("既存の " + accountName + " アカウントを印刷アカウントとして設定しました。", Properties.Resources.APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					PasswordDialog passwordDialog = new PasswordDialog(accountName);
					passwordDialog.ShowDialog();
					// A null AccountName means the dialog produced no account, and the stored
					// setting is left unchanged.
					if (passwordDialog.AccountName != null)
					{
						RegistryManager.PrintAccountName = passwordDialog.AccountName;
					}
					passwordDialog.Dispose();
					this.loadAccountTab();
				}
			}
			else if (Form2.mode.Equals("selectuser"))
			{
				name = "tabAccount";
			}
			// SelectTab raises Selected, which loads the chosen tab. The license tab is already
			// selected at index 0, so selecting it raises no event, and the explicit
			// loadLicenseTab call covers that case.
			this.tabControl1.SelectTab(name);
			this.loadLicenseTab();
		}

		private void loadLicenseTab()
		{
			// prevProductKey is the key currently registered. check_Button1Enabled compares the
			// text box against it.
			this.prevProductKey = LicenseCheck.INSTANCE.getProductKey();
			this.textBox2.Text = this.prevProductKey;
			this.refreshLicenseTab();
		}

		private void refreshLicenseTab()
		{
			// Validation runs on the text box contents, not the stored key. After a failed
			// registration, button1_Click restores the text box first so this reflects the
			// registered key.
			if (LicenseCheck.INSTANCE.IsValid(this.textBox2.Text))
			{
				string text = "ライセンス認証済み (ライセンスNo=" + LicenseCheck.INSTANCE.getSerialID() + ")";
				string licenseExpireDate = LicenseCheck.INSTANCE.getLicenseExpireDate();
				if (licenseExpireDate != null)
				{
					text = text + "\u3000【期限付き】" + licenseExpireDate + "まで有効";
				}
				this.label1.Text = text;
				this.label20.ImageIndex = 0;
				this.button1.Text = "プロダクトキー再登録";
			}
			else
			{
				int lastTrialDays = LicenseCheck.INSTANCE.getLastTrialDays();
				// A value of -1 is the trial-expired case. Any other value is shown as the number
				// of remaining trial days with the warning icon.
				if (lastTrialDays == -1)
				{
					this.label1.Text = "ライセンス未認証\u3000（試用版の期限が終了しました）";
					this.label20.ImageIndex = 1;
				}
				else
				{
					this.label1.Text = string.Concat(new object[]
					{
						"ライセンス未認証\u3000（試用版として、あと ",
						lastTrialDays,
						" 日動作します）"
					});
					this.label20.ImageIndex = 2;
				}
				this.button1.Text = "プロダクトキー登録";
			}
			this.check_Button1Enabled();
		}

		private void check_Button1Enabled()
		{
			string text = this.textBox2.Text;
			// The register button is enabled only for a non-empty key that differs from the
			// registered one.
			if (text.Length == 0)
			{
				this.button1.Enabled = false;
				return;
			}
			this.button1.Enabled = !text.Equals(this.prevProductKey);
		}

		private void textBox2_TextChanged(object sender, EventArgs e)
		{
			this.check_Button1Enabled();
		}

		private void button1_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			// Shows the wait cursor for a fixed two-second pause before validating the key.
			Thread.Sleep(2000);
			Cursor.Current = Cursors.Default;
			if (LicenseCheck.INSTANCE.IsValid(this.textBox2.Text))
			{
				this.prevProductKey = this.textBox2.Text;
				LicenseCheck.INSTANCE.setProductKey(this.prevProductKey);
				MessageBox.Show("プロダクトキーを登録しました。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				this.refreshLicenseTab();
				return;
			}
			MessageBox.Show("ライセンスの認証に失敗しました。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			// On failure the text box reverts to the last registered key, and refreshLicenseTab
			// then re-evaluates that key.
			this.textBox2.Text = this.prevProductKey;
			this.refreshLicenseTab();
			this.textBox2.Focus();
		}

		/// <summary>
		/// Checks the stored print account against the OS and sets the status message and icon. It
		/// also reads whether the account is hidden from the Windows logon screen and snapshots
		/// both values for refreshAccountTab.
		/// </summary>
		private void loadAccountTab()
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				this._prevPrintAccountName = RegistryManager.PrintAccountName;
				string message = "現在 " + this._prevPrintAccountName + " アカウントを使用して印刷します";
				int imageIndex = 0;
				// An empty stored name skips the OS lookup entirely and shows the error icon.
				if (this._prevPrintAccountName.Equals(""))
				{
					message = "印刷アカウントの設定がありません。\n下記から印刷アカウントを設定して下さい。";
					imageIndex = 1;
				}
				else
				{
					string id;
					string domain;
					Form2.extractIdAndDomain(this._prevPrintAccountName, out id, out domain);
					IntPtr buffer = IntPtr.Zero;
					int result = Netapi32.NetUserGetInfo(domain, id, 4, out buffer);
					// NetUserGetInfo returns 0 on success and 5 for access denied. Any other code
					// is treated as a missing account. imageIndex picks the imageList1 icon: 0 for
					// ok, 1 for error, 2 for no access.
					if (result == 5)
					{
						message = "ユーザー情報を確認するためのアクセス権限がありません。" + Environment.NewLine + "ドメイン環境の場合はドメイン管理者で本アプリを実行してください。";
						imageIndex = 2;
					}
					else if (result != 0)
					{
						message = "印刷アカウントに対応するOSのアカウントが見つかりません\nOSのアカウントを作成または再設定する必要があります。";
						imageIndex = 1;
					}
					else
					{
						// USER_INFO_4 is the structure for level 4 requested above. It is copied
						// out of the native buffer before the buffer is freed.
						Netapi32.USER_INFO_4 userInfo = (Netapi32.USER_INFO_4)Marshal.PtrToStructure(buffer, typeof(Netapi32.USER_INFO_4));
						Netapi32.NetApiBufferFree(buffer);
						if (userInfo.password_expired != 0)
						{
							message = "パスワードの期限が切れています\nパスワードを再設定する必要があります。";
							imageIndex = 1;
						}
						else if ((userInfo.flags & Netapi32.UF_ACCOUNTDISABLE) != 0)
						{
							message = "指定のアカウントは無効になっています\nアカウントを有効にして下さい。";
							imageIndex = 1;
						}
					}
				}
				if (imageIndex.Equals(0))
				{
					// Domain-qualified names are never looked up in the UserList key, and their
					// hide flag always reads as unchecked. button2_Click likewise never writes
					// UserList for them.
					if (this._prevPrintAccountName.Contains("\\") || this._prevPrintAccountName.Contains("@"))
					{
						this._prevAccountWellcomeHide = false;
					}
					else
					{
						using (RegistryKey softwareKey = NativeMethods.Open64BitSubKey(Registry.LocalMachine, "SOFTWARE", true))
						{
							using (RegistryKey userListKey = softwareKey.CreateSubKey("Microsoft\\Windows NT\\CurrentVersion\\Winlogon\\SpecialAccounts\\UserList"))
							{
								try
								{
									// Under Winlogon SpecialAccounts UserList, a DWORD of 0 hides
									// that user from the logon screen. A missing value makes
									// GetValue return null, and unboxing null to int throws the
									// NullReferenceException caught below, which is read as not
									// hidden.
									int userListValue = (int)userListKey.GetValue(this._prevPrintAccountName);
									this._prevAccountWellcomeHide = (userListValue == 0);
								}
								catch (NullReferenceException)
								{
									this._prevAccountWellcomeHide = false;
								}
							}
						}
					}
				}
				else
				{
					// When the account check failed, the snapshot defaults to hidden, so the
					// checkbox starts checked for a new account.
					this._prevAccountWellcomeHide = true;
				}
				this.label2.Text = message;
				this.label19.ImageIndex = imageIndex;
				this.txtAccountPrintAccountName.Text = this._prevPrintAccountName;
				// Setting the text and checkbox raises their change handlers, which call
				// refreshAccountTab with the new snapshot already in place. The explicit call
				// afterwards ends with button2 disabled.
				this.txtAccountPrintAccountName.Focus();
				this.chkAccountWellcomeHide.Checked = this._prevAccountWellcomeHide;
				this.refreshAccountTab();
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void refreshAccountTab()
		{
			bool changed = false;
			string accountName = this.txtAccountPrintAccountName.Text;
			// The button is enabled for a non-empty name that differs from the saved one, or when
			// only the hide checkbox changed.
			changed = (accountName.Length != 0 && !accountName.Equals(this._prevPrintAccountName));
			if (!changed)
			{
				changed = !this._prevAccountWellcomeHide.Equals(this.chkAccountWellcomeHide.Checked);
			}
			this.button2.Enabled = changed;
		}

		private void textBox1_TextChanged(object sender, EventArgs e)
		{
			this.refreshAccountTab();
		}

		private static void extractIdAndDomain(string accountName, out string id, out string domain)
		{
			id = accountName;
			domain = null;
			if (accountName.Contains("\\"))
			{
				string[] parts = accountName.Split(new char[] { '\\' });
				id = parts[1];
				domain = "\\\\" + parts[0];
			}
			if (accountName.Contains("@"))
			{
				string[] parts = accountName.Split(new char[] { '@' });
				id = parts[0];
				domain = "\\\\" + parts[1];
			}
		}

		/// <summary>
		/// Verifies that the typed account exists, warns when it is an administrator, saves it, and
		/// updates its logon-screen visibility. The finally block always reloads the tab, so the
		/// display reflects what was actually stored even on early return or failure.
		/// </summary>
		private void button2_Click(object sender, EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				bool isDomainAccount = false;
				bool isAdministrator = false;
				string accountName = this.txtAccountPrintAccountName.Text;
				string id;
				string domain;
				// domain is non-null only for domain-qualified names, which sets isDomainAccount.
				Form2.extractIdAndDomain(accountName, out id, out domain);
				if (domain != null)
				{
					isDomainAccount = true;
				}
				IntPtr buffer = IntPtr.Zero;
				int result = Netapi32.NetUserGetInfo(domain, id, 4, out buffer);
				if (result == 5)
				{
					MessageBox.Show("ユーザー情報にアクセスする権限がありません。" + Environment.NewLine + "ドメイン環境の場合はドメイン管理者で本アプリを実行してください。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				else if (result != 0)
				{
					MessageBox.Show("指定のアカウントは見つかりませんでした", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				else
				{
					Netapi32.USER_INFO_4 userInfo = (Netapi32.USER_INFO_4)Marshal.PtrToStructure(buffer, typeof(Netapi32.USER_INFO_4));
					Netapi32.NetApiBufferFree(buffer);
					// A priv value of 2 is the administrator privilege level in USER_INFO_4.
					// Answering No returns before anything is saved.
					if (userInfo.priv == 2U)
					{
						isAdministrator = true;
						if (MessageBox.Show("管理者権限のアカウントです。\nカンタンモバイルプリント利用者にこのアカウントのパスワードを伝える必要がありますが、\nこのアカウントに設定してもよろしいですか？", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
						{
							return;
						}
					}
					RegistryManager.PrintAccountName = accountName;
					bool hideFromWelcome = this.chkAccountWellcomeHide.Checked;
					string note = string.Empty;
					if (isDomainAccount && hideFromWelcome)
					{
						note = "ドメインアカウントのため、" + Environment.NewLine + "「ようこそ」画面にユーザーを表示させない設定は無効としました。";
					}
					else if (isAdministrator && hideFromWelcome)
					{
						note = "管理者権限アカウントのため、" + Environment.NewLine + "「ようこそ」画面にユーザーを表示させない設定は無効としました。";
					}
					// UserList is written only for local accounts. For an administrator it is
					// written only when hiding is unchecked, which stores 1 (visible). A local
					// non-administrator gets 0 when the box is checked and 1 otherwise. In the two
					// skipped cases, the note above explains that hiding was not applied.
					if (!isDomainAccount && (!isAdministrator || (isAdministrator && !hideFromWelcome)))
					{
						using (RegistryKey softwareKey = NativeMethods.Open64BitSubKey(Registry.LocalMachine, "SOFTWARE", true))
						{
							using (RegistryKey userListKey = softwareKey.CreateSubKey("Microsoft\\Windows NT\\CurrentVersion\\Winlogon\\SpecialAccounts\\UserList"))
							{
								userListKey.SetValue(accountName, this.chkAccountWellcomeHide.Checked ? 0 : 1);
							}
						}
					}
					MessageBox.Show("設定反映しました。" + note, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				this.loadAccountTab();
			}
		}

		/// <summary>
		/// The PrintTimeoverKill setting is stored inverted relative to checkBox2, whose meaning is
		/// "do not force-terminate". button3_Click inverts it back on save.
		/// </summary>
		private void loadDebugSetting()
		{
			this.prevIsForeground = RegistryManager.InDesktop;
			this.checkBox1.Checked = this.prevIsForeground;
			this.prevIsTimeoverKill = !RegistryManager.PrintTimeoverKill;
			this.checkBox2.Checked = this.prevIsTimeoverKill;
			this.prevDebugLog = RegistryManager.DebugLog;
			this.checkBox3.Checked = this.prevDebugLog;
			// Assigning Checked above already raised CheckedChanged while the later prev* fields
			// were still stale. This final call recomputes button3 against the complete snapshot.
			this.refreshHighSetting();
		}

		private void refreshHighSetting()
		{
			bool changed = false;
			if (this.prevIsForeground != this.checkBox1.Checked)
			{
				changed = true;
			}
			if (this.prevIsTimeoverKill != this.checkBox2.Checked)
			{
				changed = true;
			}
			if (this.prevDebugLog != this.checkBox3.Checked)
			{
				changed = true;
			}
			this.button3.Enabled = changed;
		}

		private void button3_Click(object sender, EventArgs e)
		{
			RegistryManager.InDesktop = this.checkBox1.Checked;
			RegistryManager.PrintTimeoverKill = !this.checkBox2.Checked;
			bool debugLog = this.checkBox3.Checked;
			RegistryManager.DebugLog = debugLog;
			// Applies the new log level to this process at once, in addition to storing it.
			EventLogLogger.SetLoggingLevel(debugLog ? Level.DEBUG : Level.INFO);
			MessageBox.Show("設定を反映しました。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			this.loadDebugSetting();
		}

		private void checkBox1_CheckedChanged(object sender, EventArgs e)
		{
			this.refreshHighSetting();
		}

		/// <summary>
		/// Setting the spinner Value raises ValueChanged, which may enable button4. It is disabled
		/// again afterwards so the tab starts with nothing to apply.
		/// </summary>
		private void loadTimeout()
		{
			this.prevTimeout = RegistryManager.PrintTimeout;
			this.label6.Text = string.Concat(new object[] { "現在の設定値 ", this.prevTimeout, " 秒" });
			this.numericUpDown1.Value = this.prevTimeout;
			this.button4.Enabled = false;
		}

		private void EventPrintTimeout()
		{
			// Called on both ValueChanged and KeyUp, so typing into the spinner updates the button
			// before the control commits its value.
			int timeout = (int)this.numericUpDown1.Value;
			if (this.prevTimeout != timeout)
			{
				this.button4.Enabled = true;
				return;
			}
			this.button4.Enabled = false;
		}

		private void numericUpDown1_ValueChanged(object sender, EventArgs e)
		{
			this.EventPrintTimeout();
		}

		private void numericUpDown1_KeyUp(object sender, KeyEventArgs e)
		{
			this.EventPrintTimeout();
		}

		private void button4_Click(object sender, EventArgs e)
		{
			int timeout = (int)this.numericUpDown1.Value;
			// Saves only a changed, non-zero value. The spinner's designer minimum is 10, so zero
			// would only arrive if that range were changed.
			if (this.prevTimeout != timeout && timeout != 0)
			{
				this.prevTimeout = timeout;
				RegistryManager.PrintTimeout = timeout;
				MessageBox.Show("設定を反映しました。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			this.loadTimeout();
		}

		/// <summary>
		/// Reading Status on a service that is not installed throws InvalidOperationException. That
		/// case disables every control on the tab and returns before any settings are read. The
		/// finally block closes the controller on both paths.
		/// </summary>
		private void loadService()
		{
			bool running = false;
			ServiceController serviceController = new ServiceController(Form2.SERVICE_NAME);
			try
			{
				if (serviceController.Status.Equals(ServiceControllerStatus.Running))
				{
					running = true;
				}
			}
			catch (InvalidOperationException)
			{
				this.label14.Text = "サービスが見つかりません。修復インストールをして下さい。";
				this.label18.ImageIndex = 1;
				this.button5.Enabled = false;
				this.button6.Enabled = false;
				this.numericUpDown3.Enabled = false;
				this.numericUpDown2.Enabled = false;
				return;
			}
			finally
			{
				serviceController.Close();
			}
			this.label14.Text = (running ? ("現在サービスは稼働中です" + (RegistryManager.ServiceUseSsl ? "\u3000（SSLを使用）" : "")) : "現在サービスは稼働していません");
			this.label18.ImageIndex = (running ? 0 : 1);
			this.prevServicePort = RegistryManager.ServicePort;
			this.prevServiceTimeout = RegistryManager.ServiceSocketTimeout;
			this.numericUpDown3.Value = this.prevServicePort;
			this.numericUpDown2.Value = this.prevServiceTimeout;
			// Port and socket timeout are editable only while the service is stopped, and they are
			// applied only through the start button.
			this.numericUpDown3.Enabled = !running;
			this.numericUpDown2.Enabled = !running;
			this.button5.Enabled = !running;
			this.button6.Enabled = running;
		}

		private void EventService()
		{
			int port = (int)this.numericUpDown3.Value;
			int socketTimeout = (int)this.numericUpDown2.Value;
		}

		private void numericUpDown3_ValueChanged(object sender, EventArgs e)
		{
			this.EventService();
		}

		private void numericUpDown3_KeyUp(object sender, KeyEventArgs e)
		{
			this.EventService();
		}

		private void numericUpDown2_ValueChanged(object sender, EventArgs e)
		{
			this.EventService();
		}

		private void numericUpDown2_KeyUp(object sender, KeyEventArgs e)
		{
			this.EventService();
		}

		private void button5_Click(object sender, EventArgs e)
		{
			// Changed port and timeout values are written before the service is started. Unchanged
			// values are left untouched.
			if ((decimal)this.prevServicePort != this.numericUpDown3.Value)
			{
				RegistryManager.ServicePort = (int)this.numericUpDown3.Value;
			}
			if ((decimal)this.prevServiceTimeout != this.numericUpDown2.Value)
			{
				RegistryManager.ServiceSocketTimeout = (int)this.numericUpDown2.Value;
			}
			ServiceController serviceController = new ServiceController(Form2.SERVICE_NAME);
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				serviceController.Start();
				// Waits up to ten seconds for the Running state. A timeout or any other failure
				// besides InvalidOperationException shows the generic start-failure message.
				// loadService then reports the actual state.
				serviceController.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 10));
			}
			catch (InvalidOperationException)
			{
				this.showInvalidService();
			}
			catch (Exception)
			{
				MessageBox.Show("サービスの起動に失敗しました。\nイベントログをご確認下さい。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				serviceController.Close();
				Cursor.Current = Cursors.Default;
			}
			this.loadService();
		}

		private void button6_Click(object sender, EventArgs e)
		{
			// The user must confirm because stopping discards print jobs in progress. No is the
			// only answer that aborts.
			if (MessageBox.Show("サービスを停止すると現在処理中の印刷ジョブはすべて破棄されます。\nサービスを停止してもよろしいですか？", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
			{
				return;
			}
			ServiceController serviceController = new ServiceController(Form2.SERVICE_NAME);
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				serviceController.Stop();
				serviceController.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 10));
			}
			catch (InvalidOperationException)
			{
				this.showInvalidService();
			}
			catch (Exception)
			{
				MessageBox.Show("サービスの停止に失敗しました。\nイベントログをご確認下さい。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				serviceController.Close();
				Cursor.Current = Cursors.Default;
			}
			this.loadService();
		}

		private void showInvalidService()
		{
			MessageBox.Show("サービスが見つかりませんでした。\n修復インストールを実施して下さい。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}

		/// <summary>
		/// Rebuilds the printer list from the installed local printers and checks those found in
		/// the stored JSON array of [name, ports] pairs. Entry 0 of that array is the default
		/// printer.
		/// </summary>
		private void loadPrinterTab()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				this.chkAllPritner.Checked = false;
				this.checkedListBox1.Items.Clear();
				this.comboBox1.Items.Clear();
				bool missingPrinter = false;
				string printerDevice = RegistryManager.PrinterDevice;
				// An empty stored list is reported as no usable printer without listing installed
				// printers. initPrinterDevice is what fills that setting initially.
				if (printerDevice.Equals(""))
				{
					this.label27.Text = "使用できるプリンタが見つかりませんでした。\nログイン中のユーザーで本ツールを起動していることを確認してください。";
					this.label26.ImageIndex = 1;
				}
				else
				{
					foreach (string printer in Form2.getInstalledLocalPrinters())
					{
						this.checkedListBox1.Items.Add(printer);
					}
					bool anyChecked = false;
					int checkedCount = 0;
					string[][] printers = new JsonHelper().JsonToObject<string[][]>(printerDevice);
					for (int j = 0; j < printers.Length; j++)
					{
						int index = this.checkedListBox1.Items.IndexOf(printers[j][0]);
						if (0 <= index)
						{
							// Each SetItemChecked raises ItemCheck, which appends the printer to
							// comboBox1. Because items are checked in stored order, comboBox1
							// index 0 is the stored default.
							this.checkedListBox1.SetItemChecked(index, true);
							anyChecked = true;
							checkedCount++;
						}
						else
						{
							missingPrinter = true;
						}
					}
					// The "select all" box is ticked only when every listed printer is stored. An
					// empty list never ticks it.
					if (this.checkedListBox1.Items.Count != 0 && this.checkedListBox1.Items.Count == checkedCount)
					{
						this.chkAllPritner.Checked = true;
					}
					if (anyChecked)
					{
						this.comboBox1.SelectedIndex = 0;
					}
					if (printers.Length > 0)
					{
						this.label27.Text = "現在クライアントアプリから " + printers.Length + " つのプリンタが選択可能です。";
						this.label26.ImageIndex = 0;
					}
					else
					{
						this.label27.Text = "使用できるプリンタがありません。\nプリンタドライバをインストールして下記のリストから選択してください。";
						this.label26.ImageIndex = 1;
					}
					// A stored printer that is no longer installed sets missingPrinter, and re-saving
					// the checked list drops it from the stored setting.
					if (missingPrinter)
					{
						this.savePrinterDevice();
					}
					// The ItemCheck events raised while loading enabled the apply button. It is
					// cleared here so a fresh load shows nothing to apply.
					this.button7.Enabled = false;
				}
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// ItemCheck fires before the checked state changes, so CheckedItems does not yet include
		/// this item. That is why the all-checked test compares against Count + 1. The combo box
		/// mirrors the checked items, and it re-selects index 0 when the current default is
		/// unchecked.
		/// </summary>
		private void checkedListBox1_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (e.NewValue == CheckState.Checked)
			{
				this.comboBox1.Items.Add(this.checkedListBox1.Items[e.Index]);
				if (this.comboBox1.SelectedItem == null)
				{
					this.comboBox1.SelectedIndex = 0;
				}
			}
			else
			{
				object printer = this.checkedListBox1.Items[e.Index];
				bool wasDefault = false;
				if (this.comboBox1.SelectedItem != null && this.comboBox1.SelectedItem.Equals(printer))
				{
					wasDefault = true;
				}
				this.comboBox1.Items.Remove(printer);
				if (wasDefault && this.comboBox1.Items.Count > 0)
				{
					this.comboBox1.SelectedIndex = 0;
				}
			}
			if (e.NewValue == CheckState.Checked)
			{
				if (this.checkedListBox1.Items.Count == this.checkedListBox1.CheckedItems.Count + 1)
				{
					this.chkAllPritner.Checked = true;
				}
			}
			else
			{
				this.chkAllPritner.Checked = false;
			}
			this.button7.Enabled = true;
		}

		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.button7.Enabled = true;
		}

		private void savePrinterDevice()
		{
			// Each checked printer is stored with its value from the user's PrinterPorts key. If
			// reading that value fails, the failure is logged at debug level and that printer is
			// left out of the saved list.
			CheckedListBox.CheckedItemCollection checkedItems = this.checkedListBox1.CheckedItems;
			List<string[]> list = new List<string[]>();
			using (RegistryKey printerPortsKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows NT\\CurrentVersion\\PrinterPorts", false))
			{
				for (int i = 0; i < checkedItems.Count; i++)
				{
					string printer = (string)checkedItems[i];
					try
					{
						string[] entry = new string[2];
						entry[0] = printer;
						entry[1] = (string)printerPortsKey.GetValue(entry[0]);
						list.Add(entry);
					}
					catch (Exception ex)
					{
						Form2.logger.Debug(ex);
					}
				}
			}
			string[][] printers = list.ToArray();
			string defaultPrinter = (string)this.comboBox1.SelectedItem;
			// Moves the combo box's default printer to index 0 before saving, which is the
			// position loadPrinterTab reads as the default.
			Form2.top(ref printers, defaultPrinter);
			RegistryManager.PrinterDevice = new JsonHelper().ObjectToJson<string[][]>(printers);
		}

		private void button7_Click(object sender, EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				this.savePrinterDevice();
				MessageBox.Show("設定を反映しました。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				this.loadPrinterTab();
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Swaps the first entry whose name equals key (after index 0) into position 0. For
		/// example, [A, B, C] with key C becomes [C, B, A]. A key equal to the first name or to no
		/// name leaves the order unchanged.
		/// </summary>
		private static void top(ref string[][] list, string key)
		{
			for (int i = 0; i < list.Length; i++)
			{
				if (i != 0 && list[i][0].Equals(key))
				{
					string[] first = list[0];
					list[0] = list[i];
					list[i] = first;
				}
			}
		}

		/// <summary>
		/// Seeds the stored printer list only when it is empty. It uses every installed local
		/// printer, with the current Windows default printer moved first.
		/// </summary>
		public static void initPrinterDevice()
		{
			string printerDevice = RegistryManager.PrinterDevice;
			if (!printerDevice.Equals(""))
			{
				return;
			}
			List<string[]> list = new List<string[]>();
			foreach (string printer in Form2.getInstalledLocalPrinters())
			{
				try
				{
					string ports = (string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows NT\\CurrentVersion\\PrinterPorts", printer, "");
					string[] entry = new string[2];
					entry[0] = printer;
					entry[1] = ports;
					list.Add(entry);
				}
				catch (Exception ex)
				{
					Form2.logger.Debug(ex);
				}
			}
			string[][] printers = list.ToArray();
			string device = (string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows NT\\CurrentVersion\\Windows", "Device", "");
			if (device.Length > 0)
			{
				// The Device value under the Windows key has the form "name,driver,port". The text
				// before the first comma is the default printer's name.
				device = device.Substring(0, device.IndexOf(","));
				if (!device.Equals(""))
				{
					Form2.top(ref printers, device);
				}
				// Nothing is saved when the Device value is empty, so the setting stays empty.
				RegistryManager.PrinterDevice = new JsonHelper().ObjectToJson<string[][]>(printers);
			}
		}

		/// <summary>
		/// Lists installed printers, excluding network names that contain a backslash unless
		/// LfVirtualPrinter is set. It also excludes queues on the port names filtered below, and
		/// returns the list in the default string sort order.
		/// </summary>
		private static List<string> getInstalledLocalPrinters()
		{
			List<string> list = new List<string>();
			foreach (string printer in PrinterSettings.InstalledPrinters)
			{
				if (RegistryManager.LfVirtualPrinter || !printer.Contains("\\"))
				{
					try
					{
						using (PrintQueue printQueue = PrinterHelper.GetPrintQueue(printer))
						{
							string portName = printQueue.QueuePort.Name;
							if (portName.Equals("SHRFAX:"))
							{
								// A continue inside the using block still disposes the print queue
								// before moving to the next printer.
								continue;
							}
							if (portName.StartsWith("TS"))
							{
								continue;
							}
							if (portName.Equals("XPSPort:"))
							{
								continue;
							}
							if (portName.Equals("PORTPROMPT:"))
							{
								continue;
							}
							if (portName.Equals("TPVM:"))
							{
								continue;
							}
							if (portName.Equals("nul:"))
							{
								continue;
							}
							if (portName.Contains("\\"))
							{
								continue;
							}
						}
					}
					catch (Exception ex)
					{
						// When the queue or its port cannot be read, the printer is logged and
						// still added, because control falls through to list.Add.
						Form2.logger.Debug(ex);
					}
					list.Add(printer);
				}
			}
			list.Sort();
			return list;
		}

		private void button8_Click(object sender, EventArgs e)
		{
			global::LogTool.Form1 form = new global::LogTool.Form1();
			form.ShowDialog();
		}

		/// <summary>
		/// Fills in the account created by the dialog and ticks the hide box. Nothing is saved
		/// until the user applies with button2.
		/// </summary>
		private void button9_Click(object sender, EventArgs e)
		{
			PasswordDialog passwordDialog = new PasswordDialog("");
			passwordDialog.ShowDialog();
			if (passwordDialog.AccountName != null)
			{
				this.txtAccountPrintAccountName.Text = passwordDialog.AccountName;
				this.chkAccountWellcomeHide.Checked = true;
			}
			passwordDialog.Dispose();
		}

		/// <summary>
		/// Shows the host name, port and print account data a client needs. The password field is
		/// cleared on every visit and can be filled only through btnClientPassword.
		/// </summary>
		private void LoadClientTab()
		{
			this.txtClientPassword.Text = "";
			this.btnClientPassword.Enabled = true;
			this.txtClientPort.Text = RegistryManager.ServicePort.ToString();
			if (string.IsNullOrEmpty(RegistryManager.PrintAccountName))
			{
				this.lblClientBall.ImageIndex = 1;
				this.lblClientMessage.Text = "印刷アカウントの設定を行ってください。";
				this.btnClientPassword.Enabled = false;
				return;
			}
			IPHostEntry hostEntry;
			try
			{
				// A failed DNS lookup of this machine's own name disables the password button and
				// shows a network error message.
				hostEntry = Dns.GetHostEntry(Dns.GetHostName());
			}
			catch (Exception ex)
			{
				Form2.logger.Debug(ex);
				this.lblClientBall.ImageIndex = 1;
				this.lblClientMessage.Text = "ネットワークの設定を確認して下さい。";
				this.btnClientPassword.Enabled = false;
				return;
			}
			this.lblClientBall.ImageIndex = 2;
			this.lblClientMessage.Text = "[入力して表示...]ボタンからパスワードを入力してください";
			this.txtClientHost.Text = hostEntry.HostName;
		}

		private void btnClientPassword_Click(object sender, EventArgs e)
		{
			string id;
			string domain = "";
			string accountName = RegistryManager.PrintAccountName;
			// extractIdAndDomain returns the domain in "\\\\DOM" form. The backslashes are removed
			// so the dialog receives a bare domain name.
			Form2.extractIdAndDomain(accountName, out id, out domain);
			if (!string.IsNullOrEmpty(domain))
			{
				domain = domain.Replace("\\", "");
			}
			using (PassConfirmDialog passConfirmDialog = new PassConfirmDialog(accountName, id, domain))
			{
				passConfirmDialog.ShowDialog();
				if (!string.IsNullOrEmpty(passConfirmDialog.Password))
				{
					this.lblClientBall.ImageIndex = 0;
					this.lblClientMessage.Text = "クライアントアプリでは以下の設定を行ってください。";
					this.txtClientPassword.Text = passConfirmDialog.Password;
				}
			}
		}

		private void chkAccountWellcomeHide_CheckedChanged(object sender, EventArgs e)
		{
			this.refreshAccountTab();
		}

		/// <summary>
		/// Uses the Click event rather than CheckedChanged, so the programmatic Checked changes in
		/// loadPrinterTab and ItemCheck do not re-check every item.
		/// </summary>
		private void chkAllPritner_Click(object sender, EventArgs e)
		{
			bool checkAll = this.chkAllPritner.Checked;
			for (int i = 0; i < this.checkedListBox1.Items.Count; i++)
			{
				this.checkedListBox1.SetItemChecked(i, checkAll);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-built layout. The imageList1 entries at indices 0, 1 and 2 are the status icons
		/// selected through ImageIndex across all tabs. The spinners set the allowed ranges: port 0
		/// to 65535, socket timeout 0 to 600, and print timeout 10 to 600.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(Form2));
			this.tabControl1 = new TabControl();
			this.tabLicense = new TabPage();
			this.label20 = new Label();
			this.imageList1 = new ImageList(this.components);
			this.label17 = new Label();
			this.button1 = new Button();
			this.label1 = new Label();
			this.label3 = new Label();
			this.textBox2 = new TextBox();
			this.tabAccount = new TabPage();
			this.chkAccountWellcomeHide = new CheckBox();
			this.button9 = new Button();
			this.label24 = new Label();
			this.label19 = new Label();
			this.label13 = new Label();
			this.txtAccountPrintAccountName = new TextBox();
			this.label4 = new Label();
			this.label2 = new Label();
			this.button2 = new Button();
			this.tabPrinter = new TabPage();
			this.chkAllPritner = new CheckBox();
			this.label27 = new Label();
			this.label26 = new Label();
			this.label25 = new Label();
			this.label22 = new Label();
			this.comboBox1 = new ComboBox();
			this.button7 = new Button();
			this.label21 = new Label();
			this.checkedListBox1 = new CheckedListBox();
			this.tabService = new TabPage();
			this.label15 = new Label();
			this.label14 = new Label();
			this.button6 = new Button();
			this.button5 = new Button();
			this.label12 = new Label();
			this.label11 = new Label();
			this.label10 = new Label();
			this.label18 = new Label();
			this.tabTimeout = new TabPage();
			this.label23 = new Label();
			this.label16 = new Label();
			this.button4 = new Button();
			this.label8 = new Label();
			this.label7 = new Label();
			this.label6 = new Label();
			this.tabVerify = new TabPage();
			this.button8 = new Button();
			this.label9 = new Label();
			this.checkBox3 = new CheckBox();
			this.checkBox2 = new CheckBox();
			this.button3 = new Button();
			this.label5 = new Label();
			this.checkBox1 = new CheckBox();
			this.tabClient = new TabPage();
			this.groupBox2 = new GroupBox();
			this.label34 = new Label();
			this.label33 = new Label();
			this.lblClientMessage = new Label();
			this.lblClientBall = new Label();
			this.label29 = new Label();
			this.groupBox1 = new GroupBox();
			this.label30 = new Label();
			this.label31 = new Label();
			this.label32 = new Label();
			this.txtClientHost = new TextBox();
			this.txtClientPort = new TextBox();
			this.txtClientPassword = new TextBox();
			this.btnClientPassword = new Button();
			this.numericUpDown3 = new NotEmptyNumericUpDown();
			this.numericUpDown2 = new NotEmptyNumericUpDown();
			this.numericUpDown1 = new NotEmptyNumericUpDown();
			this.tabControl1.SuspendLayout();
			this.tabLicense.SuspendLayout();
			this.tabAccount.SuspendLayout();
			this.tabPrinter.SuspendLayout();
			this.tabService.SuspendLayout();
			this.tabTimeout.SuspendLayout();
			this.tabVerify.SuspendLayout();
			this.tabClient.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((ISupportInitialize)this.numericUpDown3).BeginInit();
			((ISupportInitialize)this.numericUpDown2).BeginInit();
			((ISupportInitialize)this.numericUpDown1).BeginInit();
			base.SuspendLayout();
			this.tabControl1.Controls.Add(this.tabLicense);
			this.tabControl1.Controls.Add(this.tabAccount);
			this.tabControl1.Controls.Add(this.tabPrinter);
			this.tabControl1.Controls.Add(this.tabService);
			this.tabControl1.Controls.Add(this.tabTimeout);
			this.tabControl1.Controls.Add(this.tabVerify);
			this.tabControl1.Controls.Add(this.tabClient);
			this.tabControl1.Location = new Point(8, 3);
			this.tabControl1.Multiline = true;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new Size(537, 303);
			this.tabControl1.TabIndex = 0;
			this.tabControl1.Selected += new TabControlEventHandler(this.tabControl1_Selected);
			this.tabLicense.Controls.Add(this.label20);
			this.tabLicense.Controls.Add(this.label17);
			this.tabLicense.Controls.Add(this.button1);
			this.tabLicense.Controls.Add(this.label1);
			this.tabLicense.Controls.Add(this.label3);
			this.tabLicense.Controls.Add(this.textBox2);
			this.tabLicense.Location = new Point(4, 22);
			this.tabLicense.Name = "tabLicense";
			this.tabLicense.Padding = new Padding(3);
			this.tabLicense.Size = new Size(529, 277);
			this.tabLicense.TabIndex = 1;
			this.tabLicense.Text = "ライセンス";
			this.tabLicense.UseVisualStyleBackColor = true;
			this.label20.ImageIndex = 0;
			this.label20.ImageList = this.imageList1;
			this.label20.Location = new Point(25, 15);
			this.label20.Name = "label20";
			this.label20.Size = new Size(41, 41);
			this.label20.TabIndex = 12;
			this.imageList1.ImageStream = (ImageListStreamer)componentResourceManager.GetObject("imageList1.ImageStream");
			this.imageList1.TransparentColor = Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "g.gif");
			this.imageList1.Images.SetKeyName(1, "r.gif");
			this.imageList1.Images.SetKeyName(2, "y.gif");
			this.label17.BorderStyle = BorderStyle.Fixed3D;
			this.label17.Location = new Point(30, 65);
			this.label17.Name = "label17";
			this.label17.Size = new Size(445, 2);
			this.label17.TabIndex = 11;
			this.button1.Location = new Point(199, 230);
			this.button1.Name = "button1";
			this.button1.Size = new Size(129, 27);
			this.button1.TabIndex = 1;
			this.button1.Text = "プロダクトキーの登録";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new EventHandler(this.button1_Click);
			this.label1.Location = new Point(68, 30);
			this.label1.Name = "label1";
			this.label1.Size = new Size(407, 35);
			this.label1.TabIndex = 6;
			this.label1.Text = "ライセンス認証済み";
			this.label3.AutoSize = true;
			this.label3.Location = new Point(28, 104);
			this.label3.Name = "label3";
			this.label3.Size = new Size(149, 12);
			this.label3.TabIndex = 7;
			this.label3.Text = "プロダクトキーを入力して下さい";
			this.textBox2.Location = new Point(30, 130);
			this.textBox2.Name = "textBox2";
			this.textBox2.Size = new Size(445, 19);
			this.textBox2.TabIndex = 0;
			this.tabAccount.Controls.Add(this.chkAccountWellcomeHide);
			this.tabAccount.Controls.Add(this.button9);
			this.tabAccount.Controls.Add(this.label24);
			this.tabAccount.Controls.Add(this.label19);
			this.tabAccount.Controls.Add(this.label13);
			this.tabAccount.Controls.Add(this.txtAccountPrintAccountName);
			this.tabAccount.Controls.Add(this.label4);
			this.tabAccount.Controls.Add(this.label2);
			this.tabAccount.Controls.Add(this.button2);
			this.tabAccount.Location = new Point(4, 22);
			this.tabAccount.Name = "tabAccount";
			this.tabAccount.Padding = new Padding(3);
			this.tabAccount.Size = new Size(529, 277);
			this.tabAccount.TabIndex = 2;
			this.tabAccount.Text = "印刷アカウント";
			this.tabAccount.UseVisualStyleBackColor = true;
			this.chkAccountWellcomeHide.AutoSize = true;
			this.chkAccountWellcomeHide.Location = new Point(125, 169);
			this.chkAccountWellcomeHide.Name = "chkAccountWellcomeHide";
			this.chkAccountWellcomeHide.Size = new Size(213, 16);
			this.chkAccountWellcomeHide.TabIndex = 2;
			this.chkAccountWellcomeHide.Text = "「ようこそ」画面にユーザーを表示させない";
			this.chkAccountWellcomeHide.UseVisualStyleBackColor = true;
			this.chkAccountWellcomeHide.CheckedChanged += new EventHandler(this.chkAccountWellcomeHide_CheckedChanged);
			this.button9.Location = new Point(340, 144);
			this.button9.Name = "button9";
			this.button9.Size = new Size(116, 19);
			this.button9.TabIndex = 1;
			this.button9.Text = "新規アカウント作成...";
			this.button9.UseVisualStyleBackColor = true;
			this.button9.Click += new EventHandler(this.button9_Click);
			this.label24.Location = new Point(28, 84);
			this.label24.Name = "label24";
			this.label24.Size = new Size(447, 36);
			this.label24.TabIndex = 14;
			this.label24.Text = "印刷アプリケーションを実行するアカウントを設定します。\r\n設定するアカウントはカンタンモバイルプリント専用とし、通常の作業には使用しないでください。\r\nまた、アカウントにはパスワードが設定されていることを確認してください。";
			this.label19.ImageIndex = 0;
			this.label19.ImageList = this.imageList1;
			this.label19.Location = new Point(25, 15);
			this.label19.Name = "label19";
			this.label19.Size = new Size(41, 41);
			this.label19.TabIndex = 12;
			this.label13.BorderStyle = BorderStyle.Fixed3D;
			this.label13.Location = new Point(30, 65);
			this.label13.Name = "label13";
			this.label13.Size = new Size(445, 2);
			this.label13.TabIndex = 11;
			this.txtAccountPrintAccountName.Location = new Point(125, 144);
			this.txtAccountPrintAccountName.Name = "txtAccountPrintAccountName";
			this.txtAccountPrintAccountName.Size = new Size(203, 19);
			this.txtAccountPrintAccountName.TabIndex = 0;
			this.label4.AutoSize = true;
			this.label4.Location = new Point(28, 144);
			this.label4.Name = "label4";
			this.label4.Size = new Size(91, 12);
			this.label4.TabIndex = 4;
			this.label4.Text = "印刷アカウント名：";
			this.label2.Location = new Point(68, 30);
			this.label2.Name = "label2";
			this.label2.Size = new Size(407, 35);
			this.label2.TabIndex = 3;
			this.label2.Text = "現在 MobilePrintXXXXXX アカウントを使用して印刷します";
			this.button2.Location = new Point(200, 230);
			this.button2.Name = "button2";
			this.button2.Size = new Size(129, 27);
			this.button2.TabIndex = 3;
			this.button2.Text = "設定の反映";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new EventHandler(this.button2_Click);
			this.tabPrinter.Controls.Add(this.chkAllPritner);
			this.tabPrinter.Controls.Add(this.label27);
			this.tabPrinter.Controls.Add(this.label26);
			this.tabPrinter.Controls.Add(this.label25);
			this.tabPrinter.Controls.Add(this.label22);
			this.tabPrinter.Controls.Add(this.comboBox1);
			this.tabPrinter.Controls.Add(this.button7);
			this.tabPrinter.Controls.Add(this.label21);
			this.tabPrinter.Controls.Add(this.checkedListBox1);
			this.tabPrinter.Location = new Point(4, 22);
			this.tabPrinter.Name = "tabPrinter";
			this.tabPrinter.Padding = new Padding(3);
			this.tabPrinter.Size = new Size(529, 277);
			this.tabPrinter.TabIndex = 6;
			this.tabPrinter.Text = "プリンタ";
			this.tabPrinter.UseVisualStyleBackColor = true;
			this.chkAllPritner.AutoSize = true;
			this.chkAllPritner.Location = new Point(47, 98);
			this.chkAllPritner.Name = "chkAllPritner";
			this.chkAllPritner.Size = new Size(69, 16);
			this.chkAllPritner.TabIndex = 15;
			this.chkAllPritner.Text = "全て選択";
			this.chkAllPritner.UseVisualStyleBackColor = true;
			this.chkAllPritner.Click += new EventHandler(this.chkAllPritner_Click);
			this.label27.Location = new Point(68, 30);
			this.label27.Name = "label27";
			this.label27.Size = new Size(407, 35);
			this.label27.TabIndex = 14;
			this.label27.Text = "プリンタ状態";
			this.label26.ImageIndex = 0;
			this.label26.ImageList = this.imageList1;
			this.label26.Location = new Point(25, 15);
			this.label26.Name = "label26";
			this.label26.Size = new Size(41, 41);
			this.label26.TabIndex = 13;
			this.label25.BorderStyle = BorderStyle.Fixed3D;
			this.label25.Location = new Point(30, 65);
			this.label25.Name = "label25";
			this.label25.Size = new Size(445, 2);
			this.label25.TabIndex = 12;
			this.label22.AutoSize = true;
			this.label22.Location = new Point(25, 200);
			this.label22.Name = "label22";
			this.label22.Size = new Size(88, 12);
			this.label22.TabIndex = 4;
			this.label22.Text = "デフォルトプリンタ：";
			this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBox1.FormattingEnabled = true;
			this.comboBox1.Location = new Point(119, 197);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new Size(356, 20);
			this.comboBox1.TabIndex = 1;
			this.button7.Location = new Point(200, 230);
			this.button7.Name = "button7";
			this.button7.Size = new Size(129, 27);
			this.button7.TabIndex = 2;
			this.button7.Text = "設定の反映";
			this.button7.UseVisualStyleBackColor = true;
			this.button7.Click += new EventHandler(this.button7_Click);
			this.label21.Location = new Point(28, 77);
			this.label21.Name = "label21";
			this.label21.Size = new Size(88, 43);
			this.label21.TabIndex = 1;
			this.label21.Text = "使用するプリンタ：";
			this.checkedListBox1.CheckOnClick = true;
			this.checkedListBox1.FormattingEnabled = true;
			this.checkedListBox1.HorizontalScrollbar = true;
			this.checkedListBox1.Location = new Point(119, 77);
			this.checkedListBox1.Name = "checkedListBox1";
			this.checkedListBox1.Size = new Size(356, 116);
			this.checkedListBox1.TabIndex = 0;
			this.tabService.Controls.Add(this.label15);
			this.tabService.Controls.Add(this.label14);
			this.tabService.Controls.Add(this.button6);
			this.tabService.Controls.Add(this.button5);
			this.tabService.Controls.Add(this.label12);
			this.tabService.Controls.Add(this.label11);
			this.tabService.Controls.Add(this.label10);
			this.tabService.Controls.Add(this.label18);
			this.tabService.Controls.Add(this.numericUpDown3);
			this.tabService.Controls.Add(this.numericUpDown2);
			this.tabService.Location = new Point(4, 22);
			this.tabService.Name = "tabService";
			this.tabService.Padding = new Padding(3);
			this.tabService.Size = new Size(529, 277);
			this.tabService.TabIndex = 5;
			this.tabService.Text = "サービス管理";
			this.tabService.UseVisualStyleBackColor = true;
			this.label15.BorderStyle = BorderStyle.Fixed3D;
			this.label15.Location = new Point(30, 65);
			this.label15.Name = "label15";
			this.label15.Size = new Size(445, 2);
			this.label15.TabIndex = 10;
			this.label14.Location = new Point(68, 30);
			this.label14.Name = "label14";
			this.label14.Size = new Size(407, 35);
			this.label14.TabIndex = 9;
			this.label14.Text = "現在サービスは稼働中です";
			this.button6.Location = new Point(310, 230);
			this.button6.Name = "button6";
			this.button6.Size = new Size(89, 27);
			this.button6.TabIndex = 3;
			this.button6.Text = "サービスの停止";
			this.button6.UseVisualStyleBackColor = true;
			this.button6.Click += new EventHandler(this.button6_Click);
			this.button5.Location = new Point(130, 230);
			this.button5.Name = "button5";
			this.button5.Size = new Size(163, 27);
			this.button5.TabIndex = 2;
			this.button5.Text = "上記設定でサービスを起動";
			this.button5.UseVisualStyleBackColor = true;
			this.button5.Click += new EventHandler(this.button5_Click);
			this.label12.AutoSize = true;
			this.label12.Location = new Point(199, 133);
			this.label12.Name = "label12";
			this.label12.Size = new Size(17, 12);
			this.label12.TabIndex = 3;
			this.label12.Text = "秒";
			this.label11.AutoSize = true;
			this.label11.Location = new Point(28, 133);
			this.label11.Name = "label11";
			this.label11.Size = new Size(107, 12);
			this.label11.TabIndex = 1;
			this.label11.Text = "通信断絶判定時間：";
			this.label10.AutoSize = true;
			this.label10.Location = new Point(28, 93);
			this.label10.Name = "label10";
			this.label10.Size = new Size(82, 12);
			this.label10.TabIndex = 0;
			this.label10.Text = "待ち受けポート：";
			this.label18.ImageIndex = 0;
			this.label18.ImageList = this.imageList1;
			this.label18.Location = new Point(25, 15);
			this.label18.Name = "label18";
			this.label18.Size = new Size(41, 41);
			this.label18.TabIndex = 11;
			this.tabTimeout.Controls.Add(this.label23);
			this.tabTimeout.Controls.Add(this.label16);
			this.tabTimeout.Controls.Add(this.button4);
			this.tabTimeout.Controls.Add(this.label8);
			this.tabTimeout.Controls.Add(this.label7);
			this.tabTimeout.Controls.Add(this.label6);
			this.tabTimeout.Controls.Add(this.numericUpDown1);
			this.tabTimeout.Location = new Point(4, 22);
			this.tabTimeout.Name = "tabTimeout";
			this.tabTimeout.Padding = new Padding(3);
			this.tabTimeout.Size = new Size(529, 277);
			this.tabTimeout.TabIndex = 4;
			this.tabTimeout.Text = "印刷タイムアウト";
			this.tabTimeout.UseVisualStyleBackColor = true;
			this.label23.AutoSize = true;
			this.label23.Location = new Point(28, 93);
			this.label23.Name = "label23";
			this.label23.Size = new Size(88, 12);
			this.label23.TabIndex = 12;
			this.label23.Text = "印刷タイムアウト：";
			this.label16.BorderStyle = BorderStyle.Fixed3D;
			this.label16.Location = new Point(30, 65);
			this.label16.Name = "label16";
			this.label16.Size = new Size(445, 2);
			this.label16.TabIndex = 11;
			this.button4.Location = new Point(200, 230);
			this.button4.Name = "button4";
			this.button4.Size = new Size(129, 27);
			this.button4.TabIndex = 1;
			this.button4.Text = "設定の反映";
			this.button4.UseVisualStyleBackColor = true;
			this.button4.Click += new EventHandler(this.button4_Click);
			this.label8.AutoSize = true;
			this.label8.Location = new Point(188, 98);
			this.label8.Name = "label8";
			this.label8.Size = new Size(17, 12);
			this.label8.TabIndex = 3;
			this.label8.Text = "秒";
			this.label7.AutoSize = true;
			this.label7.Location = new Point(28, 124);
			this.label7.Name = "label7";
			this.label7.Size = new Size(436, 48);
			this.label7.TabIndex = 1;
			this.label7.Text = "印刷アプリケーションが起動してから、設定値の秒数を経過しても印刷が開始されない場合に\r\nタイムアウトとなります。タイムアウトになった場合は印刷アプリケーションは強制終了して、\r\n次の印刷が実行できるようになります。短すぎるとアプリケーションが正常終了する前に\r\n強制終了してしまい印刷されなくなるので注意が必要です。";
			this.label6.AutoSize = true;
			this.label6.Location = new Point(196, 28);
			this.label6.Name = "label6";
			this.label6.Size = new Size(137, 12);
			this.label6.TabIndex = 0;
			this.label6.Text = "現在の設定値は 30 秒です";
			this.tabVerify.Controls.Add(this.button8);
			this.tabVerify.Controls.Add(this.label9);
			this.tabVerify.Controls.Add(this.checkBox3);
			this.tabVerify.Controls.Add(this.checkBox2);
			this.tabVerify.Controls.Add(this.button3);
			this.tabVerify.Controls.Add(this.label5);
			this.tabVerify.Controls.Add(this.checkBox1);
			this.tabVerify.Location = new Point(4, 22);
			this.tabVerify.Name = "tabVerify";
			this.tabVerify.Padding = new Padding(3);
			this.tabVerify.Size = new Size(529, 277);
			this.tabVerify.TabIndex = 3;
			this.tabVerify.Text = "検証用設定";
			this.tabVerify.UseVisualStyleBackColor = true;
			this.button8.Location = new Point(404, 121);
			this.button8.Name = "button8";
			this.button8.Size = new Size(76, 23);
			this.button8.TabIndex = 3;
			this.button8.Text = "ログ出力...";
			this.button8.UseVisualStyleBackColor = true;
			this.button8.Click += new EventHandler(this.button8_Click);
			this.label9.AutoSize = true;
			this.label9.Location = new Point(46, 126);
			this.label9.Name = "label9";
			this.label9.Size = new Size(268, 12);
			this.label9.TabIndex = 5;
			this.label9.Text = "イベントログにデバッグ用のログが出力されるようになります";
			this.checkBox3.AutoSize = true;
			this.checkBox3.Location = new Point(30, 107);
			this.checkBox3.Name = "checkBox3";
			this.checkBox3.Size = new Size(112, 16);
			this.checkBox3.TabIndex = 2;
			this.checkBox3.Text = "デバッグログの出力";
			this.checkBox3.UseVisualStyleBackColor = true;
			this.checkBox2.AutoSize = true;
			this.checkBox2.Location = new Point(30, 85);
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.Size = new Size(277, 16);
			this.checkBox2.TabIndex = 1;
			this.checkBox2.Text = "タイムアウト時に印刷アプリケーションを強制終了しない";
			this.checkBox2.UseVisualStyleBackColor = true;
			this.button3.Location = new Point(200, 230);
			this.button3.Name = "button3";
			this.button3.Size = new Size(129, 27);
			this.button3.TabIndex = 4;
			this.button3.Text = "設定の反映";
			this.button3.UseVisualStyleBackColor = true;
			this.button3.Click += new EventHandler(this.button3_Click);
			this.label5.AutoSize = true;
			this.label5.Location = new Point(46, 49);
			this.label5.Name = "label5";
			this.label5.Size = new Size(434, 24);
			this.label5.TabIndex = 0;
			this.label5.Text = "印刷アプリケーションのウィンドウが表示されるようになります。\r\n印刷されないドキュメントがある場合にどこで処理が停まっているかを検証することができます。";
			this.checkBox1.AutoSize = true;
			this.checkBox1.Location = new Point(30, 30);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new Size(229, 16);
			this.checkBox1.TabIndex = 0;
			this.checkBox1.Text = "印刷アプリケーションをフォアグラウンドで実行";
			this.checkBox1.UseVisualStyleBackColor = true;
			this.tabClient.Controls.Add(this.groupBox2);
			this.tabClient.Controls.Add(this.groupBox1);
			this.tabClient.Controls.Add(this.lblClientMessage);
			this.tabClient.Controls.Add(this.lblClientBall);
			this.tabClient.Controls.Add(this.label29);
			this.tabClient.Location = new Point(4, 22);
			this.tabClient.Name = "tabClient";
			this.tabClient.Padding = new Padding(3);
			this.tabClient.Size = new Size(529, 277);
			this.tabClient.TabIndex = 7;
			this.tabClient.Text = "クライアント設定表示";
			this.tabClient.UseVisualStyleBackColor = true;
			this.groupBox2.Controls.Add(this.label34);
			this.groupBox2.Controls.Add(this.label33);
			this.groupBox2.Location = new Point(30, 192);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new Size(448, 68);
			this.groupBox2.TabIndex = 21;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "クライアント設定";
			this.label34.AutoSize = true;
			this.label34.Location = new Point(77, 26);
			this.label34.Name = "label34";
			this.label34.Size = new Size(283, 24);
			this.label34.TabIndex = 8;
			this.label34.Text = "ユーザーIDは機密印刷およびログ記録のために使われます。\r\n1文字から8文字までの好きな半角英数を入力してください。";
			this.label33.AutoSize = true;
			this.label33.Location = new Point(6, 26);
			this.label33.Name = "label33";
			this.label33.Size = new Size(56, 12);
			this.label33.TabIndex = 6;
			this.label33.Text = "ユーザーID";
			this.lblClientMessage.Location = new Point(68, 30);
			this.lblClientMessage.Name = "lblClientMessage";
			this.lblClientMessage.Size = new Size(407, 26);
			this.lblClientMessage.TabIndex = 18;
			this.lblClientMessage.Text = "クライアント設定";
			this.lblClientBall.ImageIndex = 2;
			this.lblClientBall.ImageList = this.imageList1;
			this.lblClientBall.Location = new Point(25, 15);
			this.lblClientBall.Name = "lblClientBall";
			this.lblClientBall.Size = new Size(41, 41);
			this.lblClientBall.TabIndex = 17;
			this.label29.BorderStyle = BorderStyle.Fixed3D;
			this.label29.Location = new Point(30, 65);
			this.label29.Name = "label29";
			this.label29.Size = new Size(445, 2);
			this.label29.TabIndex = 16;
			this.groupBox1.Controls.Add(this.btnClientPassword);
			this.groupBox1.Controls.Add(this.txtClientPassword);
			this.groupBox1.Controls.Add(this.txtClientPort);
			this.groupBox1.Controls.Add(this.txtClientHost);
			this.groupBox1.Controls.Add(this.label32);
			this.groupBox1.Controls.Add(this.label31);
			this.groupBox1.Controls.Add(this.label30);
			this.groupBox1.Location = new Point(30, 80);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(448, 101);
			this.groupBox1.TabIndex = 20;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "サーバー設定";
			this.label30.AutoSize = true;
			this.label30.Location = new Point(6, 24);
			this.label30.Name = "label30";
			this.label30.Size = new Size(44, 12);
			this.label30.TabIndex = 0;
			this.label30.Text = "ホスト名";
			this.label31.AutoSize = true;
			this.label31.Location = new Point(6, 52);
			this.label31.Name = "label31";
			this.label31.Size = new Size(57, 12);
			this.label31.TabIndex = 1;
			this.label31.Text = "ポート番号";
			this.label32.AutoSize = true;
			this.label32.Location = new Point(6, 77);
			this.label32.Name = "label32";
			this.label32.Size = new Size(52, 12);
			this.label32.TabIndex = 2;
			this.label32.Text = "パスワード";
			this.txtClientHost.Location = new Point(83, 24);
			this.txtClientHost.Name = "txtClientHost";
			this.txtClientHost.ReadOnly = true;
			this.txtClientHost.Size = new Size(257, 19);
			this.txtClientHost.TabIndex = 0;
			this.txtClientPort.Location = new Point(83, 49);
			this.txtClientPort.Name = "txtClientPort";
			this.txtClientPort.ReadOnly = true;
			this.txtClientPort.Size = new Size(257, 19);
			this.txtClientPort.TabIndex = 1;
			this.txtClientPassword.Location = new Point(83, 74);
			this.txtClientPassword.Name = "txtClientPassword";
			this.txtClientPassword.ReadOnly = true;
			this.txtClientPassword.Size = new Size(257, 19);
			this.txtClientPassword.TabIndex = 2;
			this.btnClientPassword.Location = new Point(355, 70);
			this.btnClientPassword.Name = "btnClientPassword";
			this.btnClientPassword.Size = new Size(87, 23);
			this.btnClientPassword.TabIndex = 3;
			this.btnClientPassword.Text = "入力して表示...";
			this.btnClientPassword.UseVisualStyleBackColor = true;
			this.btnClientPassword.Click += new EventHandler(this.btnClientPassword_Click);
			this.numericUpDown3.Location = new Point(141, 90);
			this.numericUpDown3.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
			this.numericUpDown3.Name = "numericUpDown3";
			this.numericUpDown3.Size = new Size(75, 19);
			this.numericUpDown3.TabIndex = 0;
			this.numericUpDown3.ValueChanged += new EventHandler(this.numericUpDown3_ValueChanged);
			this.numericUpDown3.KeyUp += new KeyEventHandler(this.numericUpDown3_KeyUp);
			this.numericUpDown2.Increment = new decimal(new int[] { 10, 0, 0, 0 });
			this.numericUpDown2.Location = new Point(141, 129);
			this.numericUpDown2.Maximum = new decimal(new int[] { 600, 0, 0, 0 });
			this.numericUpDown2.Name = "numericUpDown2";
			this.numericUpDown2.Size = new Size(47, 19);
			this.numericUpDown2.TabIndex = 1;
			this.numericUpDown2.Value = new decimal(new int[] { 30, 0, 0, 0 });
			this.numericUpDown2.ValueChanged += new EventHandler(this.numericUpDown2_ValueChanged);
			this.numericUpDown2.KeyUp += new KeyEventHandler(this.numericUpDown2_KeyUp);
			this.numericUpDown1.Increment = new decimal(new int[] { 10, 0, 0, 0 });
			this.numericUpDown1.Location = new Point(122, 91);
			this.numericUpDown1.Maximum = new decimal(new int[] { 600, 0, 0, 0 });
			this.numericUpDown1.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new Size(60, 19);
			this.numericUpDown1.TabIndex = 0;
			this.numericUpDown1.Value = new decimal(new int[] { 30, 0, 0, 0 });
			this.numericUpDown1.ValueChanged += new EventHandler(this.numericUpDown1_ValueChanged);
			this.numericUpDown1.KeyUp += new KeyEventHandler(this.numericUpDown1_KeyUp);
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(552, 312);
			base.Controls.Add(this.tabControl1);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.Name = "Form2";
			this.Text = "カンタンモバイルプリント管理ツール";
			base.Load += new EventHandler(this.Form2_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabLicense.ResumeLayout(false);
			this.tabLicense.PerformLayout();
			this.tabAccount.ResumeLayout(false);
			this.tabAccount.PerformLayout();
			this.tabPrinter.ResumeLayout(false);
			this.tabPrinter.PerformLayout();
			this.tabService.ResumeLayout(false);
			this.tabService.PerformLayout();
			this.tabTimeout.ResumeLayout(false);
			this.tabTimeout.PerformLayout();
			this.tabVerify.ResumeLayout(false);
			this.tabVerify.PerformLayout();
			this.tabClient.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((ISupportInitialize)this.numericUpDown3).EndInit();
			((ISupportInitialize)this.numericUpDown2).EndInit();
			((ISupportInitialize)this.numericUpDown1).EndInit();
			base.ResumeLayout(false);
		}

		private static readonly Logger logger = LoggerFactory.getLogger(typeof(Form2));

		/// <summary>
		/// Set by the caller before the form loads. Form2_Load recognizes "adduser" and
		/// "selectuser"; any other value opens on the license tab.
		/// </summary>
		public static string mode = "";

		/// <summary>
		/// The product key last registered or loaded. The register button compares the text box
		/// against it.
		/// </summary>
		private string prevProductKey = "";

		internal static readonly string SERVICE_NAME = "MelnetraPrintService";

		/// <summary>
		/// The hide-from-logon-screen value last loaded, which refreshAccountTab compares against
		/// the checkbox.
		/// </summary>
		private bool _prevAccountWellcomeHide;

		/// <summary>
		/// The print account name last loaded from settings. Only a non-empty, different typed name
		/// enables saving.
		/// </summary>
		private string _prevPrintAccountName = "";

		private bool prevIsForeground;

		/// <summary>
		/// Holds the checkbox meaning, the inverse of the stored PrintTimeoverKill value.
		/// </summary>
		private bool prevIsTimeoverKill;

		private bool prevDebugLog;

		/// <summary>
		/// The print timeout in seconds last loaded. button4 is enabled only while the spinner
		/// differs from it.
		/// </summary>
		private int prevTimeout;

		/// <summary>
		/// The port loaded by loadService. button5_Click writes the spinner value only when it
		/// differs from this.
		/// </summary>
		private int prevServicePort;

		private int prevServiceTimeout;

		private IContainer components;

		private TabControl tabControl1;

		private TabPage tabLicense;

		private Button button1;

		private Label label1;

		private Label label3;

		private TextBox textBox2;

		private TabPage tabAccount;

		private Button button2;

		private TextBox txtAccountPrintAccountName;

		private Label label4;

		private Label label2;

		private TabPage tabVerify;

		private Button button3;

		private Label label5;

		private CheckBox checkBox1;

		private TabPage tabTimeout;

		private Label label7;

		private Label label6;

		private Button button4;

		private Label label8;

		private NotEmptyNumericUpDown numericUpDown1;

		private CheckBox checkBox2;

		private Label label9;

		private CheckBox checkBox3;

		private TabPage tabService;

		private Label label11;

		private Label label10;

		private NotEmptyNumericUpDown numericUpDown3;

		private NotEmptyNumericUpDown numericUpDown2;

		private Label label12;

		private Button button5;

		private Label label14;

		private Button button6;

		private Label label15;

		private Label label16;

		private Label label13;

		private Label label18;

		private ImageList imageList1;

		private Label label19;

		private Label label20;

		private TabPage tabPrinter;

		private CheckedListBox checkedListBox1;

		private Button button7;

		private Label label21;

		private Label label22;

		private ComboBox comboBox1;

		private Label label24;

		private Button button8;

		private Label label25;

		private Label label27;

		private Label label26;

		private Button button9;

		private TabPage tabClient;

		private Label lblClientMessage;

		private Label lblClientBall;

		private Label label29;

		private GroupBox groupBox2;

		private Label label33;

		private Label label34;

		private CheckBox chkAccountWellcomeHide;

		private Label label17;

		private Label label23;

		private CheckBox chkAllPritner;

		private GroupBox groupBox1;

		private Button btnClientPassword;

		private TextBox txtClientPassword;

		private TextBox txtClientPort;

		private TextBox txtClientHost;

		private Label label32;

		private Label label31;

		private Label label30;
	}
}
