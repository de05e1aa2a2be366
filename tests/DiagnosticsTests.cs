using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using gartaNix;
using gartaNix.AcadEvents;
using Xunit;

namespace Galvatec.Tests
{
    /// <summary>
    /// 034 (the CAD host's portal, its notifications and persistence), 014 (licence requests) and 006 (the
    /// fingerprint viewer's drop target).
    /// </summary>
    [Collection("WinForms")]
    public class DiagnosticsTests
    {
        /// <summary>The CAD host replaces Portal.Imp with its own subclass; this one translates a few words and keeps the bubbles it shows.</summary>
        sealed class HostPortal : Portal
        {
            /// <summary>
            /// Document pointers passed to showBubleWindow, in call order.
            /// </summary>
            public readonly List<IntPtr> Shown = new List<IntPtr>();
            public override string TM(string str) =>
                str.Replace("|Title|", "Titre").Replace("|Name|", "Nom").Replace("|Size|", "Taille").Replace("|Apply|", "Appliquer");
            /// <summary>
            /// Returns true without drawing anything, so a bubble counts as shown once it gets
            /// here.
            /// </summary>
            public override unsafe bool showBubleWindow(BubbleWindowControl bubleWinControl, void* pDocumentId)
            {
                Shown.Add((IntPtr)pDocumentId);
                return true;
            }
        }

        [Fact]
        public void HostFormIsTranslatedWhenItLoads()
        {
            // Portal.Imp is static; the previous one is put back in finally so later tests see it.
            Portal previous = Portal.Imp;
            var host = new HostPortal();
            Portal.Imp = host;
            zenraVio.Translator.TranslatorEngine = new PortalTranslation();
            try
            {
                using (var form = new Form { Text = "|Title|" })
                {
                    var direct = new ListView { View = View.Details };
                    direct.Columns.Add("|Size|");
                    var panel = new Panel();
                    var nested = new ListView { View = View.Details };
                    nested.Columns.Add("|Name|");
                    panel.Controls.Add(nested);
                    panel.Controls.Add(new Button { Text = "|Apply|" });
                    form.Controls.Add(direct);
                    form.Controls.Add(panel);
                    // Nothing is asserted until after Show, which raises Load.
                    Portal.Imp.InitializeForm(form);

                    form.Show();

                    Assert.Equal("Titre", form.Text);
                    // Controls inside a panel and the columns of a nested ListView are translated
                    // too, not only the form's direct children.
                    Assert.Equal("Appliquer", panel.Controls[1].Text);
                    Assert.Equal("Nom", nested.Columns[0].Text);
                    Assert.Equal("Taille", direct.Columns[0].Text);
                    form.Close();
                }
            }
            finally
            {
                // TranslatorEngine is static as well and is cleared so other tests do not
                // translate.
                zenraVio.Translator.TranslatorEngine = null;
                Portal.Imp = previous;
            }
        }

        [Fact]
        public unsafe void BubbleWindowShowsAtTheNextCommandEndOfItsDocument()
        {
            Portal previous = Portal.Imp;
            var host = new HostPortal();
            Portal.Imp = host;
            var ended = new List<string>();
            EventHandler onEnded = (s, e) => ended.Add(((AcadCommandEventArgs)e).CommandName);
            EventReactor.CommandEnded += onEnded;
            try
            {
                // HostPortal only turns the pointer into an IntPtr, so 7 serves as a document id
                // without pointing anywhere.
                var manager = new BubleWindowManager((void*)7, new BubbleWindowControl { Title = "Saved" });

                // A command that ends before the manager's timer has expired shows nothing.
                EventReactor.TriggerCommandEnded("SAVE");
                Assert.Empty(host.Shown);
                // Waits at most 200 × 10 ms = 2 s; DoEvents pumps messages so a message-based
                // timer can fire on this thread.
                for (int i = 0; i < 200 && !manager.TimerExpired; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                EventReactor.TriggerCommandEnded("LINE");

                // Shown exactly once, for its own document, and the manager then leaves
                // BubleManagers.
                Assert.Equal(new[] { (IntPtr)7 }, host.Shown);
                Assert.DoesNotContain(manager, BubleWindowManager.BubleManagers.Cast<BubleWindowManager>());
                // The test's own handler still sees both commands.
                Assert.Equal(new[] { "SAVE", "LINE" }, ended);
            }
            finally
            {
                // CommandEnded is a static event; unhooking keeps this list out of later tests.
                EventReactor.CommandEnded -= onEnded;
                Portal.Imp = previous;
            }
        }

        [Fact]
        public void InventoryIsPersistedAndAnUnreadableFileIsDropped()
        {
            string file = Path.Combine(TestFolder.Make(), "Log", "LogInventory.persist");
            var serialize = new gartaNix.Persistence.Serialize();
            serialize.SerializeObjects(new Hashtable { { "Wall", 3 }, { "Roof", "Plate" } }, file);

            IDictionary read = serialize.DeserializeObjects(file);
            Assert.Equal(3, read["Wall"]);
            Assert.Equal("Plate", read["Roof"]);

            File.WriteAllText(file, "not soap");
            // Content that cannot be read gives null and the file is deleted.
            Assert.Null(serialize.DeserializeObjects(file));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void InventoryKeptInASortedListIsReadBack()
        {
            string file = Path.Combine(TestFolder.Make(), "Log", "LogInventory.persist");
            var serialize = new gartaNix.Persistence.Serialize();
            serialize.SerializeObjects(new SortedList { { "Wall", 3 } }, file);

            // A SortedList round-trips like a Hashtable, and a readable file is left in place.
            Assert.Equal(3, serialize.DeserializeObjects(file)["Wall"]);
            Assert.True(File.Exists(file));
        }

        [Fact]
        public void KillCodeRequestThatCannotBeWrittenAsksForAnotherFolder()
        {
            var closer = new ModalCloser();
            string status = null, path = null, name = null;
            bool created = closer.Run(() => priroTix.FingerPrintOperations.Instance.ComposeRequestFPFromCryptKeyKillCode(
                "Customer", "mail@example.com", "Contact", "", "Order1", "KILL-123", "", "2024", "26.0", 7, "", "galvatecCAD",
                out status, out path, out name));

            // the native library writes no request bitmap here: the user is asked for a folder and cancels
            Assert.False(created);
            // The name is built from the last number argument, 7, even when no bitmap is written.
            Assert.Equal("Request_7.bmp", name);
            Assert.Equal("Request bitmap not created.", status);
            // The path shown is the temp folder plus that name.
            Assert.Contains("Cannot create " + Path.GetTempPath() + "Request_7.bmp", closer.AllText);
        }

        [Fact]
        public void SiteKeyIsOnlyReadFromAnExistingFingerprint()
        {
            string msg = "";
            string missing = Path.Combine(TestFolder.Make(), "FINGERPRINT.BMP");
            // A missing file gives an empty key, with the reason in msg.
            Assert.Equal("", priroTix.FingerPrintOperations.Instance.GetSiteKeyFromFingerprintWithoutCKAPrefix(missing, ref msg));
            Assert.Contains("does not exist", msg);

            // A valid but blank 16 × 16 bitmap exists yet yields no site key.
            using (var bmp = new System.Drawing.Bitmap(16, 16))
                bmp.Save(missing, System.Drawing.Imaging.ImageFormat.Bmp);
            Assert.Equal("", priroTix.FingerPrintOperations.Instance.GetSiteKeyFromFingerprint(missing, ref msg));
            Assert.Contains("Site Key Information could not be gotten", msg);
        }

        /// <summary>Raises the drag events as WinForms does when a file is dragged onto the control.</summary>
        sealed class DropTarget : lordaLio.galvatecFPControl.FPViewerControl
        {
            public DragDropEffects Enter(string file)
            {
                // All effects allowed, starting at None, so the returned Effect is whatever
                // OnDragEnter set.
                var e = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { file }), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
                OnDragEnter(e);
                return e.Effect;
            }
            public void Drop(string file) => OnDragDrop(new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { file }), 0, 0, 0, DragDropEffects.All, DragDropEffects.Link));
        }

        [Fact]
        public void ViewerTakesDroppedBitmapFilesOnly()
        {
            string bmp = Path.Combine(TestFolder.Make(), "fp.Bmp");
            File.WriteAllText(bmp, "x");
            using (var viewer = new DropTarget())
            {
                // The extension check ignores case: ".Bmp" is accepted.
                Assert.Equal(DragDropEffects.Link, viewer.Enter(bmp));
                Assert.Equal(DragDropEffects.None, viewer.Enter(Path.ChangeExtension(bmp, ".txt")));
                // A bare ".bmp" with no file name in front is refused as well.
                Assert.Equal(DragDropEffects.None, viewer.Enter(".bmp"));

                viewer.Drop(bmp);
                // The file holds only "x"; FileName then carries the failure text instead of the
                // path.
                Assert.Equal(string.Format("File {0} is not a valid FingerPrint", bmp), viewer.FileName);
            }
        }
    }
}
