/*
 * Drives the license admin form, Form2, inside the test process. WithForm builds and shows it on
 * an STA thread of its own through OnUiThread, whose timer answers each modal dialog. Message-box
 * texts are recorded in _shown, and other dialogs go to the test's answer callback. Private
 * controls, handlers and helpers are reached by reflection through Field, Click and Call. Each
 * test then checks the registry values, accounts table, printer list or report that the handlers
 * produce, and puts back any setting it changed in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using LicenseAdmin;
using Microsoft.Win32;
using SmaPri.Server.Helper;
using Xunit;

namespace SmaPri.Tests
{
    /// <summary>
    /// The admin tool's tab jobs through Form2's own code, on the X display in DISPLAY.
    /// </summary>
    public class LicenseAdminTests : HostTest
    {
        /// <summary>
        /// One tab-separated, newline-ended row in the accounts table format that WithTables
        /// installs for the length of a test.
        /// </summary>
        private const string PrintUser = "printuser\t" + Password + "\t65534\n";
        /// <summary>
        /// Message-box texts in the order they appeared. The list is per test instance, so each
        /// test starts with it empty.
        /// </summary>
        private readonly List<string> _shown = new List<string>();

        [Fact]
        public void OpensOnTheLicenseTabWithTheTrialDaysAndRefusesAKey()
        {
            WithForm(form =>
            {
                // With no key stored, the form opens on the license tab and shows 30 trial days. A
                // made-up key is refused with one message, the key box is cleared, and no key is
                // saved.
                Assert.Equal("tabLicense", Field<TabControl>(form, "tabControl1").SelectedTab.Name);
                Assert.Contains("あと 30 日動作します", Field<Label>(form, "label1").Text);
                Field<TextBox>(form, "textBox2").Text = "ABCD-EFGH-IJKL-MNOP";
                Click(form, "button1_Click");
                Assert.Equal(new[] { "ライセンスの認証に失敗しました。" }, _shown);
                Assert.Equal("", Field<TextBox>(form, "textBox2").Text);
            });
            Assert.Equal("", LicenseCheck.INSTANCE.getProductKey());
        }

        [Fact]
        public void AccountTabShowsTheAccountAndSetsANewOne()
        {
            // button9 opens the new-account dialog, which NewAccount fills with PrintNew. button2
            // then applies it, so the registry names PrintNew and SpecialAccounts\UserList gets a
            // value of 0 for it, the Windows way of hiding an account from the logon screen.
            WithTables("accounts", PrintUser, () => WithForm(form =>
            {
                Field<TabControl>(form, "tabControl1").SelectTab("tabAccount");
                Assert.Equal("現在 printuser アカウントを使用して印刷します", Field<Label>(form, "label2").Text);
                Click(form, "button9_Click");
                Assert.Equal("PrintNew", Field<TextBox>(form, "txtAccountPrintAccountName").Text);
                Click(form, "button2_Click");
                Assert.Equal(new[] { "設定反映しました。" }, _shown);
                Assert.Equal("PrintNew", RegistryManager.PrintAccountName);
                Assert.Equal(0, Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Winlogon\SpecialAccounts\UserList").GetValue("PrintNew"));
            }, dialog => NewAccount(dialog, "PrintNew")));
        }

        [Fact]
        public void AdduserMakesTheMachineNamedAccountAndSelectuserOpensTheAccountTab()
        {
            WithTables("accounts", PrintUser, () =>
            {
                // In adduser mode the new-account dialog opens at startup with no click at all.
                // Passing a null name keeps its suggested name, which starts with MobilePrint. The
                // row with password New-Pass1 is then written to the accounts file in the
                // WIN32_TABLES folder.
                WithForm(form =>
                {
                    Assert.Equal("tabAccount", Field<TabControl>(form, "tabControl1").SelectedTab.Name);
                    Assert.StartsWith("MobilePrint", RegistryManager.PrintAccountName);
                    Assert.Contains(RegistryManager.PrintAccountName + "\tNew-Pass1\t65534", File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("WIN32_TABLES"), "accounts")));
                }, dialog => NewAccount(dialog, null), "adduser");
                // In selectuser mode the form only has to open on the account tab, and no dialog
                // is expected.
                WithForm(form => Assert.Equal("tabAccount", Field<TabControl>(form, "tabControl1").SelectedTab.Name), null, "selectuser");
            });
        }

        [Fact]
        public void PrinterTabSavesTheCheckedPrintersWithTheDefaultFirst()
        {
            // With the saved list emptied, initPrinterDevice must fill it so that every host
            // printer starts checked, as checked just below.
            RegistryManager.PrinterDevice = "";
            Form2.initPrinterDevice();
            string dropped = null, chosen = null;
            try
            {
                WithForm(form =>
                {
                    Field<TabControl>(form, "tabControl1").SelectTab("tabPrinter");
                    CheckedListBox list = Field<CheckedListBox>(form, "checkedListBox1");
                    Assert.True(list.Items.Count >= 2, "the host has at least two CUPS printers");
                    Assert.Equal(list.Items.Count, list.CheckedItems.Count);
                    // The first printer is unchecked and the last one made the default, so the
                    // saved order and membership both show whether button7 honoured them.
                    dropped = (string)list.Items[0];
                    chosen = (string)list.Items[list.Items.Count - 1];
                    list.SetItemChecked(0, false);
                    Field<ComboBox>(form, "comboBox1").SelectedItem = chosen;
                    Click(form, "button7_Click");
                });
                string[][] saved = PrinterHelper.GetPrinterDeviceList();
                Assert.Equal(chosen, saved[0][0]);
                Assert.DoesNotContain(saved, printer => printer[0] == dropped);
                // The server's printers endpoint must show the same list, with the default first
                // and the unchecked printer left out.
                string printers = Body(Send(System.Net.Http.HttpMethod.Get, "printers", Password));
                Assert.StartsWith("{\"printers\":[{\"printer_name\":\"" + chosen + "\"", printers);
                Assert.DoesNotContain("\"" + dropped + "\"", printers);
            }
            finally
            {
                // Puts back the full printer list kept in HostTest, so later tests see every
                // printer.
                RegistryManager.PrinterDevice = AllPrinters;
            }
        }

        [Fact]
        public void TimeoutTabSavesThePrintTimeout()
        {
            // The old timeout is kept and put back in finally. Setting 45 on the up-down control
            // and pressing button4 must store 45 and show one confirmation.
            int timeout = RegistryManager.PrintTimeout;
            try
            {
                WithForm(form =>
                {
                    Field<TabControl>(form, "tabControl1").SelectTab("tabTimeout");
                    Field<NumericUpDown>(form, "numericUpDown1").Value = 45;
                    Click(form, "button4_Click");
                });
                Assert.Equal(new[] { "設定を反映しました。" }, _shown);
                Assert.Equal(45, RegistryManager.PrintTimeout);
            }
            finally
            {
                RegistryManager.PrintTimeout = timeout;
            }
        }

        [Fact]
        public void VerifyTabSavesTheDebugSettings()
        {
            // Checking all three boxes stores InDesktop and DebugLog as true but PrintTimeoverKill
            // as false, so checkBox2 works as the inverse of that setting.
            bool inDesktop = RegistryManager.InDesktop, kill = RegistryManager.PrintTimeoverKill, debugLog = RegistryManager.DebugLog;
            try
            {
                WithForm(form =>
                {
                    Field<TabControl>(form, "tabControl1").SelectTab("tabVerify");
                    Field<CheckBox>(form, "checkBox1").Checked = true;
                    Field<CheckBox>(form, "checkBox2").Checked = true;
                    Field<CheckBox>(form, "checkBox3").Checked = true;
                    Click(form, "button3_Click");
                });
                Assert.True(RegistryManager.InDesktop);
                Assert.False(RegistryManager.PrintTimeoverKill);
                Assert.True(RegistryManager.DebugLog);
            }
            finally
            {
                RegistryManager.InDesktop = inDesktop;
                RegistryManager.PrintTimeoverKill = kill;
                RegistryManager.DebugLog = debugLog;
                // The logger level is set back to match the restored DebugLog flag: DEBUG when it
                // was on, INFO otherwise.
                Jaf.Logging.EventLogLogger.SetLoggingLevel(debugLog ? Jaf.Logging.Level.DEBUG : Jaf.Logging.Level.INFO);
            }
        }

        [Fact]
        public void LogOutputShowsTheReport()
        {
            string report = null;
            // button8 opens a plain dialog, not a message box. The answer reads its text box and
            // closes it, and the report must carry the full DNS host name under its heading and
            // the print account, printuser.
            WithForm(form => Click(form, "button8_Click"), dialog =>
            {
                report = Field<TextBox>(dialog, "textBox1").Text;
                dialog.Close();
            });
            Assert.Contains("[Host name]" + Environment.NewLine + Dns.GetHostEntry(Dns.GetHostName()).HostName, report);
            Assert.Contains("PrintAccountName     printuser", report);
        }

        [Fact]
        public void ClientTabShowsHostPortAndTheConfirmedPassword()
        {
            WithForm(form =>
            {
                Field<TabControl>(form, "tabControl1").SelectTab("tabClient");
                // The host box shows the full DNS name and the port box the registry port. The
                // password appears only after the confirm dialog is answered with the right
                // password.
                Assert.Equal(Dns.GetHostEntry(Dns.GetHostName()).HostName, Field<TextBox>(form, "txtClientHost").Text);
                Assert.Equal(RegistryManager.ServicePort.ToString(), Field<TextBox>(form, "txtClientPort").Text);
                Click(form, "btnClientPassword_Click");
                Assert.Equal(Password, Field<TextBox>(form, "txtClientPassword").Text);
            }, dialog => ConfirmPassword(dialog, Password));
        }

        [Fact]
        public void ASecondStartSaysItIsAlreadyRunning()
        {
            // Starts a real second copy of the tool under mono from the test binaries' folder. It
            // then polls Running up to 100 times at 200 ms, about 20 seconds, until that copy
            // holds the lock.
            string bin = Path.GetDirectoryName(typeof(Form2).Assembly.Location);
            using (Process first = Process.Start(new ProcessStartInfo("mono", "LicenseAdmin.exe") { WorkingDirectory = bin, UseShellExecute = false }))
            {
                try
                {
                    for (int i = 0; i < 100 && !Running(); i++)
                    {
                        Thread.Sleep(200);
                    }
                    Assert.True(Running(), "the first copy runs");
                    // Main runs in this process on a UI thread and must only show the
                    // already-running message. The other copy is killed in finally whatever
                    // happens.
                    OnUiThread(() => Call(typeof(LicenseAdmin.Program), null, "Main"), null);
                    Assert.Equal(new[] { "既に起動されています" }, _shown);
                }
                finally
                {
                    first.Kill();
                }
            }
        }

        [Fact]
        public void AccountStateGivesTheMessageAndIcon()
        {
            // Adds rows for off and old beside printuser, while gone has no row and the empty name
            // means none is set. Each name must give its own label2 text and image index 1 on
            // label19.
            WithTables("accounts", PrintUser + "off\tp\t1\t2\nold\tp\t1\t8388608\n", () => WithForm(form =>
            {
                foreach (var expected in new[] { Tuple.Create("off", "指定のアカウントは無効", 1),
                    Tuple.Create("old", "パスワードの期限が切れています", 1), Tuple.Create("gone", "印刷アカウントに対応するOSのアカウントが見つかりません", 1),
                    Tuple.Create("", "印刷アカウントの設定がありません", 1) })
                {
                    RegistryManager.PrintAccountName = expected.Item1;
                    Call(typeof(Form2), form, "loadAccountTab");
                    Assert.StartsWith(expected.Item2, Field<Label>(form, "label2").Text);
                    Assert.Equal(expected.Item3, Field<Label>(form, "label19").ImageIndex);
                }
            }));
        }

        [Fact]
        public void AWrongPasswordIsNotShown()
        {
            // A wrong password leaves the password box empty and shows one message.
            WithForm(form =>
            {
                Field<TabControl>(form, "tabControl1").SelectTab("tabClient");
                Click(form, "btnClientPassword_Click");
                Assert.Equal("", Field<TextBox>(form, "txtClientPassword").Text);
            }, dialog => ConfirmPassword(dialog, "wrong"));
            Assert.Equal(new[] { "パスワードが正しくありません。" }, _shown);
        }

        [Fact]
        public void SavedPrinterListPutsTheDefaultFirst()
        {
            // top reorders the array it is given, and Invoke writes the result back into args.
            // With the default "none" absent from the list, A, B, C stays in that order.
            object[] args = { new[] { new[] { "A" }, new[] { "B" }, new[] { "C" } }, "none" };
            Call(typeof(Form2), null, "top", args);
            Assert.Equal("ABC", string.Concat(((string[][])args[0]).Select(printer => printer[0])));
        }

        [Fact]
        public void AccountNamesSplitIntoNameAndDomain()
        {
            foreach (var account in new[] { Tuple.Create(@"DOM\user", "user", @"\\DOM"), Tuple.Create("user@dom.example", "user", @"\\dom.example"), Tuple.Create("user", "user", (string)null) })
            {
                object[] args = { account.Item1, null, null };
                Call(typeof(Form2), null, "extractIdAndDomain", args);
                Assert.Equal(account.Item2, args[1]);
                Assert.Equal(account.Item3, args[2]);
            }
        }

        [Fact]
        public void TheReportMasksTheProductKey()
        {
            // Only the last group of the key shows in the report, and the key is cleared again in
            // finally.
            LicenseCheck.INSTANCE.setProductKey("ABCD-EFGH-IJKL-MNOP");
            try
            {
                Assert.Contains("ProductKey           ****-****-****-MNOP" + Environment.NewLine, global::LogTool.Form1.Report());
            }
            finally
            {
                LicenseCheck.INSTANCE.setProductKey("");
            }
        }

        /// <summary>
        /// Runs Form2 shown in the given start mode; see OnUiThread for the dialogs. The print
        /// account is put back afterwards.
        /// </summary>
        private void WithForm(Action<Form2> steps, Action<Form> answer = null, string mode = "")
        {
            try
            {
                OnUiThread(() =>
                {
                    // mode is static on Form2, so it must be set before the form is built and
                    // shown for its startup to see it. The using block disposes the form once the
                    // steps end.
                    Form2.mode = mode;
                    using (var form = new Form2())
                    {
                        form.Show();
                        steps(form);
                    }
                }, answer);
            }
            finally
            {
                RegistryManager.PrintAccountName = "printuser";
            }
        }

        /// <summary>
        /// Runs the steps on a UI thread of their own. Each dialog they open is answered from a
        /// timer on that thread: a message box has its text noted and is closed with its first
        /// button; any other dialog goes to answer.
        /// </summary>
        private void OnUiThread(Action steps, Action<Form> answer)
        {
            // An exception from the steps is captured with its stack and rethrown on the test
            // thread after Join, so a failed assertion on the UI thread still fails the test.
            ExceptionDispatchInfo error = null;
            var thread = new Thread(() =>
            {
                var answered = new HashSet<Form>();
                // A WinForms timer ticks only while its own thread pumps messages. It therefore
                // fires inside the message loop each modal dialog runs, which is exactly when a
                // dialog needs answering.
                using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
                {
                    timer.Tick += (sender, e) =>
                    {
                        // answered.Add is false for a form already seen, so each dialog is handled
                        // once across ticks. ToList copies OpenForms before closing any of them.
                        foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(open => open.Modal && answered.Add(open)).ToList())
                        {
                            // Only message boxes carry the private msgbox_text field, and that is
                            // how they are told apart from the tool's own dialogs.
                            FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                            if (text == null)
                            {
                                // Later, so that ticks go on for the message boxes it opens.
                                dialog.BeginInvoke(answer, dialog);
                                continue;
                            }
                            _shown.Add((string)text.GetValue(dialog));
                            // Setting DialogResult on a modal form ends its loop and closes it.
                            dialog.DialogResult = DialogResult.OK;
                        }
                    };
                    timer.Start();
                    try
                    {
                        steps();
                    }
                    catch (Exception ex)
                    {
                        error = ExceptionDispatchInfo.Capture(ex);
                    }
                }
            });
            // WinForms controls need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            error?.Throw();
        }

        private static void NewAccount(Form dialog, string name)
        {
            if (name != null)
            {
                Field<TextBox>(dialog, "txtName").Text = name;
            }
            Field<TextBox>(dialog, "txtPassword").Text = "New-Pass1";
            Field<TextBox>(dialog, "txtConfirm").Text = "New-Pass1";
            Field<Button>(dialog, "btnOk").PerformClick();
        }

        private static void ConfirmPassword(Form dialog, string password)
        {
            Field<TextBox>(dialog, "txtPassword").Text = password;
            Field<Button>(dialog, "btnOk").PerformClick();
        }

        /// <summary>
        /// Whether another process holds the admin tool's instance lock.
        /// </summary>
        private static bool Running()
        {
            try
            {
                // Tries to lock byte 0 of the shared lock file in the temp folder. If another
                // process holds it, Lock throws IOException and the answer is true. Otherwise the
                // lock is released at once and the answer is false.
                using (var file = new FileStream(Path.Combine(Path.GetTempPath(), "IxlaLor.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    file.Lock(0, 1);
                    file.Unlock(0, 1);
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }

        private static T Field<T>(object owner, string name)
        {
            // Looks only at non-public instance fields declared on the owner's own runtime type,
            // which is where designer controls live.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        private static void Click(Form2 form, string handler)
        {
            // Calls the handler with a null sender and empty event args, as a click would, without
            // needing a visible button.
            Call(typeof(Form2), form, handler, null, EventArgs.Empty);
        }

        /// <summary>
        /// Finds an instance or static non-public method. The owner is null for statics, and out
        /// parameters come back in args.
        /// </summary>
        private static void Call(Type type, object owner, string name, params object[] args)
        {
            try
            {
                type.GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic).Invoke(owner, args);
            }
            catch (TargetInvocationException ex)
            {
                // Unwraps the reflection wrapper so callers and assertions see the method's own
                // exception with its stack.
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }
    }
}
