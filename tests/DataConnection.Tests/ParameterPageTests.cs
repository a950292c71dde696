/*
 * Tests the parameter pages hosted on a simulated splicer's window: splice results from memory,
 * utility settings, splice modes and heat modes. Page builds a page for one parameter group with
 * no-op progress delegates. Transfer clicks upload or download and waits on the completion events,
 * while Answering answers the modal windows a click opens. Rows and Mode1 read the grid as text.
 * Files are saved, reopened and broken to check the error messages, and one test reads a changed
 * copy of the shipped definitions without any splicer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DATACONNECTION;
using Xunit;

namespace DataConnection.Tests
{
    public class ParameterPageTests
    {
        /// <summary>A page of the group on the link's window, as TabFormMemory and the Setting tab make it.</summary>
        static TabPageParameter Page(SplicerLink link, string identifier)
        {
            // The identifier is passed as both of the first two arguments, and the link's window
            // as the third.
            TabPageParameter page = new TabPageParameter(identifier, identifier, link.Window);
            page.progressStart = delegate { };
            page.progressUpdate = delegate { };
            page.progressEnd = delegate { };
            link.Host(page);
            return page;
        }

        static DataGridView Grid(TabPageParameter page)
        {
            return (DataGridView)page.Controls.Find("grid", true)[0];
        }

        static string[][] Rows(TabPageParameter page)
        {
            // Convert.ToString turns a null cell value into an empty string, which is why caption
            // rows read as "".
            return Grid(page).Rows.Cast<DataGridViewRow>().Select(row => row.Cells.Cast<DataGridViewCell>().Select(cell => Convert.ToString(cell.Value)).ToArray()).ToArray();
        }

        /// <summary>The first value column (mode 1) of a settings page.</summary>
        static string[] Mode1(TabPageParameter page)
        {
            return Rows(page).Select(row => row[1]).ToArray();
        }

        /// <summary>Clicks upload (0) or download (1), answers its question, waits for the end.</summary>
        static List<string> Transfer(SplicerLink link, TabPageParameter page, int button)
        {
            // Stays null until either completion event fires; one handler serves both events.
            bool? done = null;
            TabPageParameter.CompleatedThread compleated = flag => done = flag;
            page.DownloadCompleated += compleated;
            page.UploadCompleated += compleated;
            // Answering wraps the click so that the question an upload asks is answered instead of
            // blocking.
            List<string> messages = Answering(() => page.buttonPanel.buttons_[button].PerformClick());
            link.Pump(() => done != null);
            page.DownloadCompleated -= compleated;
            page.UploadCompleated -= compleated;
            // The completion flag must be true for the transfer to count as done.
            Assert.True(done);
            return messages;
        }

        /// <summary>
        /// Runs action and answers the modal windows it opens with OK: message boxes (their texts
        /// are returned), other dialogs after input.
        /// </summary>
        static List<string> Answering(Action action, Action<Form> input = null)
        {
            List<string> messages = new List<string>();
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // Skips forms on other threads, non-modal forms and forms already answered, so
                    // each dialog is handled once.
                    if (form.InvokeRequired || !form.Modal || form.DialogResult != DialogResult.None) continue;
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        messages.Add(Field<string>(form, "msgbox_text"));
                    }
                    else
                    {
                        // input must be given whenever the action opens a dialog other than a
                        // message box.
                        input(form);
                    }
                    form.DialogResult = DialogResult.OK;
                }
            };
            timer.Start();
            // Disposing the timer in finally stops the polling even when the action throws.
            try { action(); }
            finally { timer.Dispose(); }
            return messages;
        }

        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        static void ChooseFromList(TabPageParameter page, string text)
        {
            // Clicks the item of the page's list menu whose text matches; First throws if none
            // does.
            Field<ContextMenuStrip>(page, "cmsList_").Items.Cast<ToolStripItem>().First(item => item.Text == text).PerformClick();
        }

        static string TempFile(string extension)
        {
            // A GUID name keeps the files of different tests apart under the test root.
            return Path.Combine(TestEnvironment.Root, Guid.NewGuid().ToString("N") + extension);
        }

        [Fact]
        public void SpliceResultsAreDownloadedShownSavedReopenedAndWrittenForExcel()
        {
            string file = TempFile(".xml");
            string sheet = TempFile(".xls");
            using (SplicerLink link = new SplicerLink("70S"))
            {
                TabPageParameter page = Page(link, FsmCommand.ID_MEMORY);
                link.WaitForEvents(2);
                // Memory results can only be downloaded, so the upload button is hidden.
                Assert.False(page.buttonPanel.buttons_[0].Visible);   // no upload for the memory
                Transfer(link, page, 1);

                string[][] shown = Rows(page);
                Assert.Equal(5, shown.Length);
                Assert.Equal(new[] { "1", "2024.01.02", "0.01", "NOERROR" }, shown[0]);
                Assert.Equal(new[] { "2", "2024.01.03", "0.02", "L-Bad Fiber Position" }, shown[1]);
                // A row with an error is drawn in the memory error color, and a row without one in
                // the normal color.
                Assert.Equal(DCVisual.GridCell.COLOR_FORE_MEM_ERR, Grid(page)[3, 1].Style.ForeColor);
                Assert.Equal(DCVisual.GridCell.COLOR_FORE_ENABLE, Grid(page)[3, 0].Style.ForeColor);
                page.SaveFile(file);
                page.SaveExcel(sheet);

                // a new session: the splicer unplugged, a new page
                link.Splicer.Stop();
                // Waits for the detach events; after them, a new page opens the saved file with no
                // splicer attached.
                link.WaitForEvents(3);
                TabPageParameter opened = Page(link, FsmCommand.ID_MEMORY);
                // OpenFile returns false when it succeeds and true after it has shown an error.
                Assert.False(opened.OpenFile(file));
                Assert.Equal(shown, Rows(opened));
            }
            string[] lines = File.ReadAllLines(sheet, System.Text.Encoding.Unicode);
            // One header line plus the five results, written as tab-separated UTF-16 text.
            Assert.Equal(6, lines.Length);
            Assert.Equal("Memory No.\tDate\tSplice Loss\tError", lines[0]);
            Assert.Equal("2\t2024.01.03\t0.02\tL-Bad Fiber Position", lines[2]);
        }

        [Fact]
        public void SettingsAreEditedUploadedKeptBySplicerSavedAndOpened()
        {
            using (SplicerLink link = new SplicerLink("70S"))
            {
                TabPageParameter page = Page(link, FsmCommand.ID_UTILITY);
                link.WaitForEvents(2);
                Transfer(link, page, 1);
                // rows: System (caption), Buzzer, Owner, Power Save, Maintenance Date
                Assert.Equal(new[] { "", "ON", "ELNOZO", "10", "2024.04.01" }, Mode1(page));
                // only the text is edited in its cell (a double-click must not start an editor over the others)
                Assert.Equal(new[] { true, true, false, true, true }, Grid(page).Rows.Cast<DataGridViewRow>().Select(row => row.Cells[1].ReadOnly));

                // a number through the slider, which keeps to the increment of 5 (23 -> 25)
                Answering(() => page.EditCell(0, 3), form =>
                {
                    ScrollBar bar = Field<ScrollBar>(form, "VSBarValue");
                    bar.Value = 60 + 0 - 23;
                });
                // The date is picked on the dialog's calendar, and the cell shows it in
                // year.month.day form.
                Answering(() => page.EditCell(0, 4), form => Field<MonthCalendar>(form, "mCld").SetDate(new DateTime(2025, 3, 14)));
                // Buzzer is chosen from the list menu that EditCell opens for it.
                page.EditCell(0, 1);
                ChooseFromList(page, "OFF");
                // Owner is edited in the grid's own editor and committed with EndEdit.
                page.EditCell(0, 2);
                Grid(page).EditingControl.Text = "SPLICING TEAM";
                Grid(page).EndEdit();
                // a text too long is refused
                page.EditCell(0, 2);
                Grid(page).EditingControl.Text = new string('X', 41);
                // 41 characters is one over the limit of 40, so the cell keeps its previous text.
                Assert.Equal(FsmText.ERROR_STRING_LENGTH(40), SplicerLink.MessageShownBy(() => Grid(page).EndEdit()));
                string[] edited = { "", "OFF", "SPLICING TEAM", "25", "2025.03.14" };
                Assert.Equal(edited, Mode1(page));

                // Upload asks before overwriting the splicer's settings, and Transfer answers OK.
                Assert.Equal(new[] { FsmText.MESSAGE_OVERWRITE_SPLICER_SETTINGS }, Transfer(link, page, 0));
                Assert.Equal("OFF", link.Splicer.settings["UTY"]["BUZZER"]);
                // Downloading again reads the values back from the splicer, proving that it kept
                // the edits.
                Transfer(link, page, 1);
                Assert.Equal(edited, Mode1(page));

                string file = TempFile(".xml");
                page.SaveFile(file);
                TabPageParameter opened = Page(link, FsmCommand.ID_UTILITY);
                Assert.False(opened.OpenFile(file));
                Assert.Equal(Rows(page), Rows(opened));

                // The model name in the saved file is changed so that the page refuses the file.
                File.WriteAllText(file, File.ReadAllText(file).Replace("<ModelName>70S<", "<ModelName>70R<"));
                Assert.Equal(FsmText.ERROR_DIFFERENT_MODEL, SplicerLink.MessageShownBy(() => Assert.True(opened.OpenFile(file))));
                // A file with a model name but no parameters is refused as not proper.
                File.WriteAllText(file, "<ParameterDefinition><ModelName>70S</ModelName></ParameterDefinition>");
                Assert.Equal(FsmText.ERROR_FILE_NOT_PROPER, SplicerLink.MessageShownBy(() => Assert.True(opened.OpenFile(file))));
                // Neither refused file changed the page's values.
                Assert.Equal(edited, Mode1(opened));
            }
        }

        [Fact]
        public void ButtonsFollowAttachTransferAndDetach()
        {
            using (SplicerLink link = new SplicerLink("70S"))
            {
                TabPageParameter page = Page(link, FsmCommand.ID_SPLICE);
                Button[] buttons = page.buttonPanel.buttons_;
                link.WaitForEvents(2);
                // Attached and idle, only the second and third buttons are enabled.
                Assert.Equal(new[] { false, true, true, false, false }, buttons.Select(b => b.Enabled));

                bool? done = null;
                page.DownloadCompleated += flag => done = flag;
                // Download returns false once it has started, and every button stays disabled
                // until it completes.
                Assert.False(page.Download());
                Assert.True(buttons.All(b => !b.Enabled));
                link.Pump(() => done != null);
                // One caption column plus one column for each splice mode.
                Assert.Equal(FsmConst.MAX_SPLICE_MODE_COUNT + 1, Grid(page).ColumnCount);
                Assert.True(buttons.All(b => b.Enabled));

                link.Splicer.Stop();
                link.WaitForEvents(3);
                // After the detach, the first two buttons are off and the last three are on.
                Assert.Equal(new[] { false, false, true, true, true }, buttons.Select(b => b.Enabled));
                // Without a splicer, Download returns true after showing the not-connected
                // message.
                Assert.Equal(FsmText.ERROR_SPLICER_NOT_CONNECTED, SplicerLink.MessageShownBy(() => Assert.True(page.Download())));
            }
        }

        [Fact]
        public void ChoosingAFiberTypeFromTheListSetsThatFiberType()
        {
            using (SplicerLink link = new SplicerLink("70S"))
            {
                TabPageParameter page = Page(link, FsmCommand.ID_SPLICE);
                link.WaitForEvents(2);
                Transfer(link, page, 1);
                page.EditCell(0, 0);
                string[] fibers = Field<ContextMenuStrip>(page, "cmsList_").Items.Cast<ToolStripItem>().Select(item => item.Text).ToArray();
                Assert.Equal(new[] { "SM", "MM50", "DS", "NZ", "BLANK" }, fibers);
                foreach (string fiber in fibers)
                {
                    page.EditCell(0, 0);
                    // Answering covers any question that the choice asks.
                    Answering(() => ChooseFromList(page, fiber));
                    Assert.Equal(fiber, Mode1(page)[0]);
                }
            }
        }

        [Fact]
        public void AnEmptyInitialValueInTheSavedDefinitionsIsReadAsBlank()
        {
            TestEnvironment.StartFresh();
            FileIO.CreateDirectory();
            string shipped = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "definition.xml"));
            // The shipped placeholder initial value is replaced by an empty element before the
            // definitions are loaded from the file.
            File.WriteAllText(XMLTag.FILE_NAME, shipped.Replace(">~~~~~~~~</InitialValue>", "></InitialValue>"), XMLTag.CHAR_CODE);
            FsmParam.DefineAllParametersFromFile();
            // UTY row 2: Owner
            Assert.Equal("        ", FsmParam.GetParameterTable("70S", FsmCommand.ID_UTILITY)[2].definition.GetInitial(null));
        }

        [Fact]
        public void ChangingTheSleeveOfAModeAsksAndResetsTheModeToThatSleevesInitialValues()
        {
            using (SplicerLink link = new SplicerLink("70S"))
            {
                TabPageParameter page = Page(link, FsmCommand.ID_HEAT);
                link.WaitForEvents(2);
                // Loads the initial values the splicer reports, which the sleeve reset below uses.
                Assert.True(FsmParam.UpdateInitialValuesFromSplicer());   // as FormMain does for a newer firmware
                Transfer(link, page, 1);
                // rows: Sleeve Type, Heat Time, Heat Temperature; mode 1 holds the 60mm sleeve
                Assert.Equal(new[] { "60mm", "30", "190" }, Mode1(page));

                page.EditCell(0, 0);
                // Picking another sleeve asks first, then sets heat time and temperature to the
                // 40mm sleeve's initial values.
                Assert.Equal(new[] { FsmText.MESSAGE_RESET_ALL_PARAMETER }, Answering(() => ChooseFromList(page, "40mm")));
                Assert.Equal(new[] { "40mm", "20", "200" }, Mode1(page));
            }
        }
    }
}
