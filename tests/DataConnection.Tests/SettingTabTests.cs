/*
 * Drives the parameter setting window against a simulated splicer: whole-set downloads, edits,
 * uploads and saved files, plus the configuration codes page that only a distributor (USER_AGENT)
 * gets. Each test builds a SettingTab, which hosts the form's main panel in the link's window,
 * answers message boxes with OK from a timer and records their texts, so a test can assert the
 * exact sequence of boxes. Every button press goes through ClickAndWait, which pumps the link
 * until FsmUSBComm stops transferring, so the next assertion sees finished data. CurrentConfig,
 * FsmParam and FsmUSBComm are static and shared between tests: the constructor resets the user
 * type, and SettingTab.Dispose unhooks the form's handlers from FsmUSBComm.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DATACONNECTION;
using Xunit;

namespace DataConnection.Tests
{
    public class SettingTabTests
    {
        public SettingTabTests()
        {
            TestEnvironment.Init();
            // Every test starts as a normal user; a test that needs the configuration page must
            // set USER_AGENT before it builds its SettingTab.
            CurrentConfig.userType_ = CurrentConfig.EnUserType.USER_NORMAL;
        }

        static string TempFile()
        {
            // A fresh random name under TestEnvironment.Root, so files saved by different tests
            // never collide.
            return Path.Combine(TestEnvironment.Root, Guid.NewGuid().ToString("N") + ".xml");
        }

        [Fact]
        public void DownloadChangeUploadAllModePagesThenSaveAndOpenAll()
        {
            using (SettingTab tab = new SettingTab("70S"))
            {
                // Downloads first and then takes a snapshot, so both the saved file and `before`
                // hold the splicer's starting values.
                tab.ClickAndWait(tab.Form.mainPanel, FsmText.BUTTON_DOWNLOAD_ALL);
                string[] before = tab.ShownValues();
                string file = TempFile();
                tab.Form.SaveAll(file);

                // Values are given as the grid shows them. The splicer stores them under its own
                // section and key names, and the sleeve type arrives in upper case, for example
                // "40mm" becomes "40MM" in HEAT-1's SLEEVETYPE.
                tab.Edit(FsmText.TAB_CAPTION_SPLICE_MODE, "Auto Start", "OFF");
                tab.Edit(FsmText.TAB_CAPTION_HEAT_MODE, "Sleeve Type", "40mm");
                tab.Edit(FsmText.TAB_CAPTION_UTILITY, "Owner", "ACME");
                tab.ClickAndWait(tab.Form.mainPanel, FsmText.BUTTON_UPLOAD_ALL);
                // Reading the simulator's settings directly proves the upload reached the splicer,
                // not only the grid.
                Assert.Equal("OFF", tab.Link.Splicer.settings["SPL-1"]["AUTOSTART"]);
                Assert.Equal("40MM", tab.Link.Splicer.settings["HEAT-1"]["SLEEVETYPE"]);
                Assert.Equal("ACME", tab.Link.Splicer.settings["UTY"]["OWNER"]);

                // OpenAll returns false when it takes the file. The grid then shows the saved
                // values again, while the splicer keeps the uploaded edits, so the next download
                // brings back OFF, 40mm and ACME.
                Assert.False(tab.Form.OpenAll(file));
                Assert.Equal(before, tab.ShownValues());

                tab.ClickAndWait(tab.Form.mainPanel, FsmText.BUTTON_DOWNLOAD_ALL);
                Assert.Equal(new[] { "OFF", "40mm", "ACME" }, tab.ShownValues());
                // Over the whole run only these two boxes appeared, in this order.
                Assert.Equal(new[] { FsmText.MESSAGE_RESET_ALL_PARAMETER, FsmText.MESSAGE_OVERWRITE_SPLICER_SETTINGS }, tab.Messages);
            }
        }

        [Fact]
        public void ConfigCodesAreReceivedSavedAndSentBackOnlyToTheirSplicer()
        {
            CurrentConfig.userType_ = CurrentConfig.EnUserType.USER_AGENT;
            using (SettingTab tab = new SettingTab("70S"))
            {
                SplicerSimulator.Splicer splicer = tab.Link.Splicer;
                // Keeps the simulator's own arrays; Assert.Equal on arrays of byte arrays compares
                // their contents element by element.
                byte[][] original = { splicer.secretCode, splicer.fluidCode, splicer.lensCompensation };
                TabPage page = tab.Select(FsmText.TAB_CAPTION_CONFIG_CODE);
                tab.ClickAndWait(page, FsmText.BUTTON_DOWNLOAD);
                Assert.Equal(original, new[] { FsmParam.SecretBytBuf, FsmParam.FluidBytBuf, FsmParam.LensCompData });
                string file = TempFile();
                ((TabPageConfigCode)page).SaveFile(file);

                // Replaces the splicer's codes with zero-filled arrays, so only an upload from the
                // file can make them equal to the originals again.
                splicer.secretCode = new byte[4096];
                splicer.fluidCode = new byte[1024];
                splicer.lensCompensation = new byte[5128];
                // Opening a file saved from the same splicer is accepted, which shows as a false
                // result.
                Assert.False(((TabPageConfigCode)page).OpenFile(file));
                tab.ClickAndWait(page, FsmText.BUTTON_UPLOAD);
                Assert.Equal(original, new[] { splicer.secretCode, splicer.fluidCode, splicer.lensCompensation });
                tab.ClickAndWait(page, FsmText.BUTTON_DOWNLOAD);
                Assert.Equal(original, new[] { FsmParam.SecretBytBuf, FsmParam.FluidBytBuf, FsmParam.LensCompData });

                // Rewrites the text 10001 to 10002 inside the saved file. After that, opening is
                // refused with ERROR_SERIAL_OR_MODEL, following the overwrite question.
                File.WriteAllText(file, File.ReadAllText(file).Replace(">10001<", ">10002<"));
                Assert.True(((TabPageConfigCode)page).OpenFile(file));
                Assert.Equal(new[] { FsmText.MESSAGE_OVERWRITE_SPLICER_SETTINGS, FsmText.ERROR_SERIAL_OR_MODEL }, tab.Messages);
            }
        }

        [Fact]
        public void DistributorPasswordShowsTheConfigPageAndFetchesTheSecretAgain()
        {
            using (SettingTab tab = new SettingTab("70R"))
            {
                // A 70R under a normal user has no configuration page in the form.
                Assert.Null(tab.Find(FsmText.TAB_CAPTION_CONFIG_CODE));
                // Clears the codes first, so the assertions below can only pass if ShowSecret
                // fetched them again.
                FsmParam.ClearConfigData();

                CurrentConfig.userType_ = CurrentConfig.EnUserType.USER_AGENT;
                // Switching to a distributor and calling ShowSecret adds and selects the page and
                // starts a transfer, which the pump waits out.
                FormMain.ShowSecret();
                tab.Link.Pump(() => !FsmUSBComm.isTransferring);

                Assert.Same(tab.Find(FsmText.TAB_CAPTION_CONFIG_CODE), tab.Tabs.SelectedTab);
                Assert.Equal(tab.Link.Splicer.secretCode, FsmParam.SecretBytBuf);
                Assert.Equal(tab.Link.Splicer.fluidCode, FsmParam.FluidBytBuf);
                Assert.Null(FsmParam.LensCompData); // 70R: no lens compensation
                Assert.True(FsmParam.IsConfigLoaded());
            }
        }

        [Fact]
        public void BrokenConfigFilesAreRefused()
        {
            CurrentConfig.userType_ = CurrentConfig.EnUserType.USER_AGENT;
            using (SettingTab tab = new SettingTab("70S"))
            {
                TabPageConfigCode page = (TabPageConfigCode)tab.Select(FsmText.TAB_CAPTION_CONFIG_CODE);
                tab.ClickAndWait(page, FsmText.BUTTON_DOWNLOAD);
                string file = TempFile();
                page.SaveFile(file);

                string notConfig = TempFile();
                // A file that is not XML is refused with ERROR_FILE_OPEN (result true), and the
                // codes already loaded stay loaded.
                File.WriteAllText(notConfig, "not a configuration file");
                Assert.True(page.OpenFile(notConfig));
                Assert.True(FsmParam.IsConfigLoaded());

                XmlDocument document = new XmlDocument();
                document.Load(file);
                // The Fluid element now holds 1000 zero bytes. The file still parses, but it is
                // refused with ERROR_READ_CONFIG, and this refusal also unloads the codes held
                // before.
                document.DocumentElement["Fluid"].InnerText = Convert.ToBase64String(new byte[1000]);
                document.Save(file);
                Assert.True(page.OpenFile(file));
                Assert.False(FsmParam.IsConfigLoaded());
                Assert.Equal(new[] { FsmText.ERROR_FILE_OPEN, FsmText.ERROR_READ_CONFIG }, tab.Messages);
            }
        }

        [Fact]
        public void CodesOpenedWithoutSplicerAreNotSentToAnotherOne()
        {
            CurrentConfig.userType_ = CurrentConfig.EnUserType.USER_AGENT;
            string file = TempFile();
            using (SettingTab tab = new SettingTab("70S"))
            {
                TabPageConfigCode page = (TabPageConfigCode)tab.Select(FsmText.TAB_CAPTION_CONFIG_CODE);
                tab.ClickAndWait(page, FsmText.BUTTON_DOWNLOAD);
                page.SaveFile(file);

                // Stopping the simulator unplugs it. The test waits for three events from the link
                // before it checks that the codes are gone.
                tab.Link.Splicer.Stop();
                tab.Link.WaitForEvents(3);
                Assert.False(FsmParam.IsConfigLoaded()); // unplugging forgets the codes
                // With no splicer attached, the saved file is accepted.
                Assert.False(page.OpenFile(file));

                // A second splicer of the same model with a different serial, started on the port
                // the tests share through FSM_SPLICER_PORT.
                SplicerSimulator.Splicer other = new SplicerSimulator.Splicer("70S");
                other.serialNumber = "10002";
                byte[] secret = other.secretCode;
                other.Start(int.Parse(Environment.GetEnvironmentVariable("FSM_SPLICER_PORT")));
                try
                {
                    tab.Link.WaitForEvents(5);
                    tab.ClickAndWait(page, FsmText.BUTTON_UPLOAD);
                    Assert.Equal(new[] { FsmText.MESSAGE_OVERWRITE_SPLICER_SETTINGS, FsmText.ERROR_SERIAL_OR_MODEL }, tab.Messages);
                    // Assert.Same proves the simulator's array object was never replaced, so no
                    // upload reached this splicer.
                    Assert.Same(secret, other.secretCode);
                }
                finally
                {
                    // Stopped in finally, so a failed assertion does not leave the second
                    // simulator on the shared port.
                    other.Stop();
                }
            }
        }

        /// <summary>
        /// The Setting tab as FormMain joins it (shown once, hidden, its panel moved into the main
        /// window), with a simulated splicer plugged in. Message boxes are answered OK and their
        /// texts kept.
        /// </summary>
        sealed class SettingTab : IDisposable
        {
            public readonly SplicerLink Link;
            public readonly TabFormParameter Form;
            public readonly List<string> Messages = new List<string>();
            /// <summary>
            /// A Windows Forms timer ticks on the thread that starts it, which is the thread of the
            /// program's message boxes, so its handler can read and click them directly.
            /// </summary>
            readonly System.Windows.Forms.Timer timer_ = new System.Windows.Forms.Timer { Interval = 100 };

            public SettingTab(string model)
            {
                Link = new SplicerLink(model);
                Form = new TabFormParameter();
                // Show runs the form once; minimizing and then hiding it keeps the empty form off
                // screen after its panel is moved out.
                Form.WindowState = FormWindowState.Minimized;
                Form.Show();
                Form.Visible = false;
                Form.Controls.Remove(Form.mainPanel);
                Form.mainPanel.Dock = DockStyle.Fill;
                Link.Window.Controls.Add(Form.mainPanel);
                Link.Window.ClientSize = new Size(1000, 600);
                Link.Window.Show();
                timer_.Tick += AnswerMessages;
                timer_.Start();
                // The tests act only after the link has reported two events.
                Link.WaitForEvents(2);
            }

            public TabControl Tabs
            {
                get
                {
                    // The first TabControl directly inside the panel. Without one this returns
                    // null, and Find and Select would then throw.
                    foreach (Control control in Form.mainPanel.Controls)
                    {
                        if (control is TabControl) return (TabControl)control;
                    }
                    return null;
                }
            }

            /// <summary>
            /// Matches the caption exactly and returns null when the page is not in the form; the
            /// distributor test relies on that null.
            /// </summary>
            public TabPage Find(string caption)
            {
                foreach (TabPage page in Tabs.TabPages)
                {
                    if (page.Text == caption) return page;
                }
                return null;
            }

            public TabPage Select(string caption)
            {
                Tabs.SelectedTab = Find(caption);
                return Tabs.SelectedTab;
            }

            /// <summary>Clicks a shown, enabled button and waits until the transfers are done.</summary>
            public void ClickAndWait(Control parent, string text)
            {
                Button button = FindButton(parent, text);
                // The caption is the assertion message, so a failure names the missing, hidden or
                // disabled button.
                Assert.True(button != null && button.Visible && button.Enabled, text);
                button.PerformClick();
                Link.Pump(() => !FsmUSBComm.isTransferring);
            }

            /// <summary>
            /// Searches depth first and takes only visible buttons with the given caption.
            /// </summary>
            static Button FindButton(Control parent, string text)
            {
                foreach (Control control in parent.Controls)
                {
                    if (control is Button && control.Text == text && control.Visible) return (Button)control;
                    // Skips tab pages that are not visible, because several pages carry buttons
                    // with the same caption (Download, Upload) and only the selected page's button
                    // may be pressed.
                    Button found = (control is TabPage && !control.Visible) ? null : FindButton(control, text);
                    if (found != null) return found;
                }
                return null;
            }

            static DataGridView Grid(TabPage page)
            {
                // The first control named "grid" anywhere on the page. An IndexOutOfRangeException
                // is thrown if there is none.
                return (DataGridView)page.Controls.Find("grid", true)[0];
            }

            /// <summary>
            /// Column 0 holds the parameter names as shown. An unknown name throws
            /// ArgumentException carrying that name.
            /// </summary>
            static int Row(DataGridView grid, string name)
            {
                for (int r = 0; r < grid.RowCount; r++)
                {
                    if (Convert.ToString(grid[0, r].Value) == name) return r;
                }
                throw new ArgumentException(name);
            }

            /// <summary>
            /// Changes the first mode's value as a double-click does: a text in its cell, a list
            /// value from the page's menu.
            /// </summary>
            public void Edit(string caption, string name, string text)
            {
                TabPageParameter page = (TabPageParameter)Select(caption);
                DataGridView grid = Grid(page);
                // EditCell in column 0 does what a double-click does. A text parameter then leaves
                // the grid in edit mode, while a list parameter opens the page's context menu
                // instead.
                page.EditCell(0, Row(grid, name));
                if (grid.IsCurrentCellInEditMode)
                {
                    grid.EditingControl.Text = text;
                    grid.EndEdit();
                    return;
                }
                // The menu is the private field cmsList_, reached by reflection. Every item whose
                // text matches is clicked.
                ContextMenuStrip list = (ContextMenuStrip)typeof(TabPageParameter).GetField("cmsList_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
                foreach (ToolStripItem item in list.Items)
                {
                    if (item.Text == text) item.PerformClick();
                }
            }

            /// <summary>Auto start, sleeve type and owner of the first modes as shown.</summary>
            public string[] ShownValues()
            {
                DataGridView spl = Grid(Find(FsmText.TAB_CAPTION_SPLICE_MODE));
                DataGridView heat = Grid(Find(FsmText.TAB_CAPTION_HEAT_MODE));
                DataGridView uty = Grid(Find(FsmText.TAB_CAPTION_UTILITY));
                // Column 1 holds the value of the first mode, read as text from each of the three
                // grids.
                return new[] { Convert.ToString(spl[1, Row(spl, "Auto Start")].Value), Convert.ToString(heat[1, Row(heat, "Sleeve Type")].Value), Convert.ToString(uty[1, Row(uty, "Owner")].Value) };
            }

            void AnswerMessages(object sender, EventArgs e)
            {
                // OpenForms is copied first, because clicking OK closes a form and would change
                // the collection during the loop.
                foreach (System.Windows.Forms.Form form in new ArrayList(Application.OpenForms))
                {
                    // Forms owned by another thread are skipped, since this handler may not touch
                    // them. Message boxes are recognised by the type name MessageBoxForm.
                    if (form.InvokeRequired || form.GetType().Name != "MessageBoxForm") continue;
                    // The box's text comes from its private field msgbox_text; the tests compare
                    // Messages against FsmText constants.
                    string text = (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    Messages.Add(text);
                    foreach (Control control in new ArrayList(form.Controls))
                    {
                        if (control is Button && control.Text == "OK") ((Button)control).PerformClick();
                    }
                }
            }

            public void Dispose()
            {
                // The timer goes first, so no tick answers boxes while the form is being torn
                // down.
                timer_.Dispose();
                // FsmUSBComm lives as long as the process, the form of a test does not
                foreach (FieldInfo field in typeof(FsmUSBComm).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                {
                    // Each static delegate field of FsmUSBComm is walked, and fields that hold no
                    // handler are skipped.
                    Delegate handlers = field.GetValue(null) as Delegate;
                    if (handlers == null) continue;
                    foreach (Delegate handler in handlers.GetInvocationList())
                    {
                        // the configuration page is in the form only for a distributor
                        Control target = handler.Target as Control;
                        // Only handlers that belong to this form, to a configuration page, or to a
                        // control inside the panel are removed. Handlers of other owners stay
                        // registered.
                        if (target == Form || target is TabPageConfigCode || Form.mainPanel.Contains(target)) handlers = Delegate.Remove(handlers, handler);
                    }
                    // The shortened invocation list is written back into the static field.
                    field.SetValue(null, handlers);
                }
                Link.Dispose();
                Form.Dispose();
            }
        }
    }
}
