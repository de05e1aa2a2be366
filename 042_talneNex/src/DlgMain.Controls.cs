/*
 * Lets background work read and update the main dialog's controls: the zip-file list view, the
 * progress bar, the action buttons and the product, version and download-location combo boxes.
 * Almost every method has the same two-pass shape. It returns a neutral value once the form is
 * disposed. If the control belongs to another thread, it waits in 100 ms steps until the form's
 * handle exists, then calls itself again on the UI thread through Invoke with a matching delegate.
 * On that second pass InvokeRequired is false, so the control is read or written directly. Because
 * Invoke blocks, a caller on a worker thread resumes only after the UI thread has done the work,
 * so any result it gets back is current.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Newtonsoft.Json;

using galvatecLocalServer;
using gartaNix;
using evleDex;
using zenraVio;
using zenraVio.Applications;

namespace talneNex
{
    public partial class DlgMain : Form
    {
        #region Methods
        //-------------
        private void UpdateListViewSubItemText(ListViewItem lvi, string strSubItemName, string strText)
        {
            // IsDisposed is checked first so that a worker still reporting after the form has
            // closed gets a no-op instead of touching a disposed control.
            if (IsDisposed) return;
            // Off the UI thread, this branch sends the call to the UI thread; on the UI thread,
            // the else branch does the work.
            if (this.m_ctrlLvZipDownload.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                // The loop above polls every 100 ms until the form's handle is created, because
                // Invoke needs a handle. It has no time limit, so a caller on another thread waits
                // as long as the form is not created.
                UpdateListViewSubItemTextDelegate del = new UpdateListViewSubItemTextDelegate(this.UpdateListViewSubItemText);
                // The delegate points back at this same method, so the call on the UI thread runs
                // the IsDisposed check again and then takes the else branch.
                Invoke(del, new object[] { lvi, strSubItemName, strText });
            }
            else
            {
                // The name indexer of SubItems returns null for an unknown key, so this only
                // changes sub items that already exist and silently does nothing for a missing
                // name. FillListViewSubItem is the variant that creates them.
                if (lvi is null || lvi.SubItems[strSubItemName] is null) return;
                lvi.SubItems[strSubItemName].Text = strText;
            }
            return;
        }
        /// <summary>
        /// Writes a named sub item, creating it when the row has none with that name, and sets the
        /// colour of the row.
        /// </summary>
        private void FillListViewSubItem(ListViewItem lvi, string strSubItemName, string strText, Color fontColorToListViewItem)
        {
            if (IsDisposed) return;
            if (this.m_ctrlLvZipDownload.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetListViewSubItemDelegate del = new SetListViewSubItemDelegate(this.FillListViewSubItem);
                Invoke(del, new object[] { lvi, strSubItemName, strText, fontColorToListViewItem });
            }
            else
            {
                if (lvi is null) return;
                var sub = new ListViewItem.ListViewSubItem();
                sub.Name = strSubItemName;
                sub.Text = strText;
                // A new sub item is appended after the existing ones, so its column depends on how
                // many the row already has. For example, a row holding its own text plus two sub
                // items has a count of 3, and the new one becomes the fourth column.
                if (lvi.SubItems[sub.Name] is null)
                    lvi.SubItems.Add(sub);
                else
                    lvi.SubItems[sub.Name].Text = strText;
                // The colour is set on the whole item, not just on the sub item written, so the
                // last call on a row decides its colour.
                lvi.ForeColor = fontColorToListViewItem;
            }
            return;
        }
        /// <summary>
        /// Shorthand for the four-argument form: it writes the sub item in the list view's own text
        /// colour.
        /// </summary>
        private void FillListViewSubItem(ListViewItem lvi, string strColumn, string strText)
        {
            if (IsDisposed) return;
            // Passing the list view's ForeColor sets the row back to the list's default colour,
            // which clears any colour an earlier call gave it.
            FillListViewSubItem(lvi, strColumn, strText, this.m_ctrlLvZipDownload.ForeColor);
            return;
        }
        /// <summary>
        /// Turns the percentage text on the progress bar on or off.
        /// </summary>
        public void SetShowProgressPercentage(bool bValue)
        {
            if (this.m_hpbProcess.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetBoolValueDelegate del = new SetBoolValueDelegate(this.SetShowProgressPercentage);
                Invoke(del, new object[] { bValue });
            }
            else
            {
                // Convert.ToBoolean of a bool returns it unchanged.
                this.m_hpbProcess.ShowPercentage = Convert.ToBoolean(bValue);
            }
        }
        /// <summary>
        /// Sets how much one PerformStep call adds to the bar's value.
        /// </summary>
        public void SetProgressStep(Int32 iValue)
        {
            if (IsDisposed) return;
            if (this.m_hpbProcess.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetIntValueDelegate del = new SetIntValueDelegate(this.SetProgressStep);
                Invoke(del, new object[] { iValue });
            }
            else
            {
                this.m_hpbProcess.Step = iValue;
            }
        }
        /// <summary>
        /// Sets the bar's position directly. Use ResetProgressBar instead to return to zero and
        /// also hide the percentage.
        /// </summary>
        public void SetProgressValue(Int32 iValue)
        {
            if (IsDisposed) return;
            if (this.m_hpbProcess.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetIntValueDelegate del = new SetIntValueDelegate(this.SetProgressValue);
                Invoke(del, new object[] { iValue });
            }
            else
            {
                this.m_hpbProcess.Value = iValue;
            }
        }
        /// <summary>
        /// Int32 form of the minimum setter, passed straight to the bar.
        /// </summary>
        public void SetProgressMinimun(Int32 iValue)
        {
            if (IsDisposed) return;
            if (this.m_hpbProcess.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetIntValueDelegate del = new SetIntValueDelegate(this.SetProgressMinimun);
                Invoke(del, new object[] { iValue });
            }
            else
            {
                this.m_hpbProcess.MinValue = iValue;
            }
        }
        /// <summary>
        /// Int64 form for byte counts. It uses its own long-valued delegate, so the call on the UI
        /// thread comes back to this overload and not to the Int32 one.
        /// </summary>
        public void SetProgressMinimun(Int64 lValue)
        {
            if (IsDisposed) return;
            if (this.m_hpbProcess.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                // The delegate's Int64 signature is what makes the method group resolve to this
                // overload.
                SetLongValueDelegate del = new SetLongValueDelegate(this.SetProgressMinimun);
                Invoke(del, new object[] { lValue });
            }
            else
            {
                // The progress bar only takes an Int32 range, so the 64-bit value is narrowed
                // here: a byte count above Int32.MaxValue (about 2 GB), for example
                // 3 000 000 000, is held at Int32.MaxValue.
                this.m_hpbProcess.MinValue = Convert.ToInt32(Math.Min(lValue, int.MaxValue));
            }
        }
        /// <summary>
        /// Int32 form of the maximum setter, passed straight to the bar.
        /// </summary>
        public void SetProgressMaximum(Int32 iValue)
        {
            if (IsDisposed) return;
            if (this.m_hpbProcess.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetIntValueDelegate del = new SetIntValueDelegate(this.SetProgressMaximum);
                Invoke(del, new object[] { iValue });
            }
            else
            {
                this.m_hpbProcess.MaxValue = iValue;
            }
        }
        /// <summary>
        /// Int64 form of the maximum. Like the minimum, it is marshalled through the long delegate
        /// so the UI-thread call lands back in this overload.
        /// </summary>
        public void SetProgressMaximum(Int64 lValue)
        {
            if (IsDisposed) return;
            if (this.m_hpbProcess.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetLongValueDelegate del = new SetLongValueDelegate(this.SetProgressMaximum);
                Invoke(del, new object[] { lValue });
            }
            else
            {
                // Same narrowing as for the minimum: a byte total above Int32.MaxValue is held at
                // Int32.MaxValue, and the bar's steps stop there.
                this.m_hpbProcess.MaxValue = Convert.ToInt32(Math.Min(lValue, int.MaxValue));
            }
        }
        /// <summary>
        /// Moves the bar forward by its current Step, as set through SetProgressStep.
        /// </summary>
        public void PerformStep()
        {
            if (IsDisposed) return;
            if (this.m_hpbProcess.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                VoidDelegate del = new VoidDelegate(this.PerformStep);
                // An empty argument array matches the parameterless delegate.
                Invoke(del, new object[] { });
            }
            else
            {
                this.m_hpbProcess.PerformStep();
            }
        }
        /// <summary>
        /// Returns the bar to its idle look: value zero and no percentage text.
        /// </summary>
        public void ResetProgressBar()
        {
            if (IsDisposed) return;
            if (this.m_hpbProcess.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                VoidDelegate del = new VoidDelegate(ResetProgressBar);
                Invoke(del, new object[] { });
            }
            else
            {
                this.m_hpbProcess.Value = 0;
                this.m_hpbProcess.ShowPercentage = false;
                // Refresh repaints at once rather than waiting for the next paint message, so the
                // cleared bar shows even if the UI thread stays busy right after.
                this.m_hpbProcess.Refresh();
            }
        }
        /// <summary>
        /// Reads the bar's current value, or -1 once the form is disposed.
        /// </summary>
        public int ProgressStatus()
        {
            // -1 can be told apart from a real reading only when the bar's minimum is not
            // negative.
            if (IsDisposed) return -1;
            if (this.m_hpbProcess.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                GetIntValueDelegate del = new GetIntValueDelegate(this.ProgressStatus);
                // Invoke returns object, so the boxed int is unboxed by this cast.
                return (int)Invoke(del, new object[] { });
            }
            else
            {
                return this.m_hpbProcess.Value;
            }
        }
        /// <summary>
        /// Enables or disables the download-information group box. In WinForms, a disabled
        /// container also disables all the controls inside it.
        /// </summary>
        private void EnableDownloadInformationGroup(bool bEnable)
        {
            if (IsDisposed) return;
            if (this.m_grbDownloadInformation.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetBoolValueDelegate del = new SetBoolValueDelegate(this.EnableDownloadInformationGroup);
                Invoke(del, new object[] { bEnable });
            }
            else
            {
                this.m_grbDownloadInformation.Enabled = bEnable;
            }
            return;
        }
        /// <summary>
        /// Each Enable… method below has the same shape. It switches the Enabled state of one
        /// button, label or combo box, and differs from the others only in which control it checks
        /// and sets.
        /// </summary>
        private void EnableDownload(bool bEnable)
        {
            if (IsDisposed) return;
            if (this.m_bnDownload.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetBoolValueDelegate del = new SetBoolValueDelegate(this.EnableDownload);
                Invoke(del, new object[] { bEnable });
            }
            else
            {
                this.m_bnDownload.Enabled = bEnable;
            }
            return;
        }
        private void EnableAbortDownload(bool bEnable)
        {
            if (IsDisposed) return;
            if (this.m_bnAbortDownload.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetBoolValueDelegate del = new SetBoolValueDelegate(this.EnableAbortDownload);
                Invoke(del, new object[] { bEnable });
            }
            else
            {
                this.m_bnAbortDownload.Enabled = bEnable;
            }
            return;
        }
        private void EnableBackVersion(bool bEnable)
        {
            if (IsDisposed) return;
            if (this.m_bnBackVersion.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetBoolValueDelegate del = new SetBoolValueDelegate(this.EnableBackVersion);
                Invoke(del, new object[] { bEnable });
            }
            else
            {
                this.m_bnBackVersion.Enabled = bEnable;
            }
            return;
        }
        private void EnableOptions(bool bEnable)
        {
            if (IsDisposed) return;
            if (this.m_bnOptions.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetBoolValueDelegate del = new SetBoolValueDelegate(this.EnableOptions);
                Invoke(del, new object[] { bEnable });
            }
            else
            {
                this.m_bnOptions.Enabled = bEnable;
            }
            return;
        }
        private void EnableUploadToLocalServer(bool bEnable)
        {
            if (IsDisposed) return;
            if (this.m_bnUploadLocalServer.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetBoolValueDelegate del = new SetBoolValueDelegate(this.EnableUploadToLocalServer);
                Invoke(del, new object[] { bEnable });
            }
            else
            {
                this.m_bnUploadLocalServer.Enabled = bEnable;
            }
            return;
        }
        private void EnableVersionToUpdateLabel(bool bEnable)
        {
            if (IsDisposed) return;
            if (this.m_lbVersionToUpdate.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetBoolValueDelegate del = new SetBoolValueDelegate(this.EnableVersionToUpdateLabel);
                Invoke(del, new object[] { bEnable });
            }
            else
            {
                this.m_lbVersionToUpdate.Enabled = bEnable;
            }
            return;
        }
        private void EnableVersionToUpdateComboBox(bool bEnable)
        {
            if (IsDisposed) return;
            if (this.m_cbVersionToUpdate.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetBoolValueDelegate del = new SetBoolValueDelegate(this.EnableVersionToUpdateComboBox);
                Invoke(del, new object[] { bEnable });
            }
            else
            {
                this.m_cbVersionToUpdate.Enabled = bEnable;
            }
            return;
        }
        private void EnableDownloadLocationComboBox(bool bEnable)
        {
            if (IsDisposed) return;
            if (this.m_cbDownloadLocation.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetBoolValueDelegate del = new SetBoolValueDelegate(this.EnableDownloadLocationComboBox);
                Invoke(del, new object[] { bEnable });
            }
            else
            {
                this.m_cbDownloadLocation.Enabled = bEnable;
            }
            return;
        }
        /// <summary>
        /// Controls whether the close button can be pressed.
        /// </summary>
        private void EnableClose(bool bEnable)
        {
            if (IsDisposed) return;
            if (this.m_bnClose.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetBoolValueDelegate del = new SetBoolValueDelegate(this.EnableClose);
                Invoke(del, new object[] { bEnable });
            }
            else
            {
                this.m_bnClose.Enabled = bEnable;
            }
            return;
        }
        /// <summary>
        /// Writes the product combo box's text. This sets only the displayed text and does not add
        /// an item to the list.
        /// </summary>
        private void SetProductText(String strText)
        {
            if (IsDisposed) return;
            if (this.m_cbProduct.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetStringDelegate del = new SetStringDelegate(this.SetProductText);
                Invoke(del, new object[] { strText });
            }
            else
            {
                this.m_cbProduct.Text = strText;
            }
            return;
        }
        /// <summary>
        /// Writes the version combo box's text, with the same marshalling as SetProductText.
        /// </summary>
        private void SetVersionToUpdateText(String strText)
        {
            if (IsDisposed) return;
            if (this.m_cbVersionToUpdate.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetStringDelegate del = new SetStringDelegate(this.SetVersionToUpdateText);
                Invoke(del, new object[] { strText });
            }
            else
            {
                this.m_cbVersionToUpdate.Text = strText;
            }
            return;
        }
        /// <summary>
        /// Writes the download-location combo box's text.
        /// </summary>
        private void SetDownloadLocationText(String strText)
        {
            if (IsDisposed) return;
            if (this.m_cbDownloadLocation.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetStringDelegate del = new SetStringDelegate(this.SetDownloadLocationText);
                Invoke(del, new object[] { strText });
            }
            else
            {
                this.m_cbDownloadLocation.Text = strText;
            }
            return;
        }
        /// <summary>
        /// Selects a version entry. The combo box looks the value up in its own Items, so the
        /// argument should be an object already in that list.
        /// </summary>
        private void SelectVersionToUpdateItem(CPSubVersion cpsv)
        {
            if (IsDisposed) return;
            if (this.m_cbVersionToUpdate.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetCPSubVersionDelegate del = new SetCPSubVersionDelegate(this.SelectVersionToUpdateItem);
                Invoke(del, new object[] { cpsv });
            }
            else
            {
                this.m_cbVersionToUpdate.SelectedItem = cpsv;
            }
            return;
        }
        /// <summary>
        /// Selects a download-location entry, looked up in the combo box's Items in the same way.
        /// </summary>
        private void SelectDownloadLocationItem(CDownloadLocation dl)
        {
            if (IsDisposed) return;
            if (this.m_cbDownloadLocation.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetDownloadLocationDelegate del = new SetDownloadLocationDelegate(this.SelectDownloadLocationItem);
                Invoke(del, new object[] { dl });
            }
            else
            {
                this.m_cbDownloadLocation.SelectedItem = dl;
            }
            return;
        }
        /// <summary>
        /// Appends a product to the product combo box, unless the product manager restricts that
        /// product.
        /// </summary>
        public void AddProductToComboBox(Product p)
        {
            if (IsDisposed) return;
            if (this.m_cbProduct.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                ProductReceiverDelegate del = new ProductReceiverDelegate(AddProductToComboBox);
                Invoke(del, new object[] { p });
            }
            else
            {
                // A product whose name the manager reports as allowing only new setup and
                // automatic update is not listed, so it cannot be chosen here.
                if (p != null && ProductManager.Instance.AreOnlyNewSetupAndAutomaticUpdateAllowed(p.Name)) return;
                this.m_cbProduct.Items.Add(p);
            }
            return;
        }
        /// <summary>
        /// Tells whether a product with the same name is already listed, ignoring case.
        /// </summary>
        public bool ExistsProductInComboBox(Product p)
        {
            if (IsDisposed) return false;
            if (this.m_cbProduct.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                ProductOperationDelegate del = new ProductOperationDelegate(ExistsProductInComboBox);
                // Invoke returns the result boxed as object, and Convert.ToBoolean turns it back
                // into a bool.
                return Convert.ToBoolean(Invoke(del, new object[] { p }));
            }
            else
            {
                // Both names are compared in invariant upper case, so "Alpha" and "ALPHA" count as
                // the same product. SelectProductInComboBox compares names exactly instead.
                foreach (Product pr in this.m_cbProduct.Items) if (pr.Name.ToUpper(CultureInfo.InvariantCulture) == p.Name.ToUpper(CultureInfo.InvariantCulture)) return true;
                return false;
            }
        }
        /// <summary>
        /// Returns the selected product, or null when nothing is selected or the form is disposed.
        /// </summary>
        public Product GetSelectedProductInComboBox()
        {
            if (IsDisposed) return null;
            if (this.m_cbProduct.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                GetProductDelegate del = new GetProductDelegate(GetSelectedProductInComboBox);
                return (Product)Invoke(del, new object[] { });
            }
            else
            {
                return (Product)this.m_cbProduct.SelectedItem;
            }
        }
        /// <summary>
        /// Selects the first listed product whose name equals p.Name exactly. It returns true when
        /// one is found.
        /// </summary>
        public bool SelectProductInComboBox(Product p)
        {
            if (IsDisposed) return false;
            if (this.m_cbProduct.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                ProductOperationDelegate del = new ProductOperationDelegate(SelectProductInComboBox);
                return Convert.ToBoolean(Invoke(del, new object[] { p }));
            }
            else
            {
                try
                {
                    foreach (Product pr in this.m_cbProduct.Items)
                    {
                        // This is an exact, case-sensitive comparison, unlike
                        // ExistsProductInComboBox: "alpha" does not select "Alpha".
                        if (pr.Name == p.Name)
                        {
                            this.m_cbProduct.SelectedItem = pr;
                            return true;
                        }
                    }
                    return false;
                }
                catch (Exception)
                {
                    // Any exception, such as the NullReferenceException raised for a null product,
                    // is reported as false.
                    return false;
                }
            }
        }
        /// <summary>
        /// Returns the selected version entry, or null.
        /// </summary>
        public CPSubVersion GetSelectedVersionToUpdateInComboBox()
        {
            if (IsDisposed) return null;
            if (this.m_cbVersionToUpdate.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                GetCPSubVersionDelegate del = new GetCPSubVersionDelegate(GetSelectedVersionToUpdateInComboBox);
                return (CPSubVersion)Invoke(del, new object[] { });
            }
            else
            {
                return (CPSubVersion)this.m_cbVersionToUpdate.SelectedItem;
            }
        }
        /// <summary>
        /// Selects the first entry of the version list, if there is one.
        /// </summary>
        public bool SelectCPSubVersionInComboBox()
        {
            if (IsDisposed) return false;
            if (this.m_cbVersionToUpdate.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                GetBoolDelegate del = new GetBoolDelegate(SelectCPSubVersionInComboBox);
                return Convert.ToBoolean(Invoke(del, new object[] { }));
            }
            else
            {
                try
                {
                    foreach (CPSubVersion cpVer in this.m_cbVersionToUpdate.Items)
                    {
                        // The loop returns during its first pass, so only the first item is ever
                        // selected. An empty list skips the loop and gives false.
                        this.m_cbVersionToUpdate.SelectedItem = cpVer;
                        return true;
                    }
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Returns the number of products listed, or -1 once the form is disposed.
        /// </summary>
        public int GetNumberOfProductsInComboBox()
        {
            if (IsDisposed) return -1;
            if (this.m_cbProduct.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                GetNumberOfProductsDelegate del = new GetNumberOfProductsDelegate(GetNumberOfProductsInComboBox);
                return Convert.ToInt32(Invoke(del, new object[] { }));
            }
            else
            {
                return this.m_cbProduct.Items.Count;
            }
        }
        /// <summary>
        /// Returns the product list itself.
        /// </summary>
        public ComboBox.ObjectCollection GetProductsFromComboBox()
        {
            if (IsDisposed) return null;
            if (this.m_cbProduct.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                GetComboBoxObjectsCollectionDelegate del = new GetComboBoxObjectsCollectionDelegate(GetProductsFromComboBox);
                return (ComboBox.ObjectCollection)Invoke(del, new object[] { });
            }
            else
            {
                // This is the control's own live collection, not a copy, so adding or removing
                // through it changes what the combo box shows.
                return m_cbProduct.Items;
            }
        }
        /// <summary>
        /// Returns the download-location combo box's live Items collection, in the same way.
        /// </summary>
        public ComboBox.ObjectCollection GetCDownloadLocationsFromComboBox()
        {
            if (IsDisposed) return null;
            if (this.m_cbDownloadLocation.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                GetComboBoxObjectsCollectionDelegate del = new GetComboBoxObjectsCollectionDelegate(GetCDownloadLocationsFromComboBox);
                return (ComboBox.ObjectCollection)Invoke(del, new object[] { });
            }
            else
            {
                return m_cbDownloadLocation.Items;
            }
        }
        /// <summary>
        /// Returns the selected download location, or null.
        /// </summary>
        public CDownloadLocation GetSelectedCDownloadLocationInComboBox()
        {
            if (IsDisposed) return null;
            if (this.m_cbDownloadLocation.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                GetCDownloadLocationDelegate del = new GetCDownloadLocationDelegate(GetSelectedCDownloadLocationInComboBox);
                return (CDownloadLocation)Invoke(del, new object[] { });
            }
            else
            {
                return (CDownloadLocation)this.m_cbDownloadLocation.SelectedItem;
            }
        }
        /// <summary>
        /// Selects a download location and reports whether the assignment succeeded.
        /// </summary>
        public bool SelectCDownloadLocationInComboBox(CDownloadLocation dl)
        {
            if (IsDisposed) return false;
            if (this.m_cbDownloadLocation.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                CDownLocReceiverDelegate del = new CDownLocReceiverDelegate(SelectCDownloadLocationInComboBox);
                return Convert.ToBoolean(Invoke(del, new object[] { dl }));
            }
            else
            {
                try
                {
                    this.m_cbDownloadLocation.SelectedItem = dl;
                    // True means only that setting SelectedItem raised no exception. It is not
                    // checked that dl is one of the listed items.
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Collects the zip-file objects behind the checked rows of the download list.
        /// </summary>
        public List<zenraVio.Applications.ZipFile> GetCheckedZipFilesList()
        {
            // A disposed form gives an empty list rather than null, so callers can iterate the
            // result without a null check.
            if (IsDisposed) return new List<zenraVio.Applications.ZipFile>();
            if (this.m_ctrlLvZipDownload.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                GetZipFilesCheckedDelegate del = new GetZipFilesCheckedDelegate(GetCheckedZipFilesList);
                return (List<zenraVio.Applications.ZipFile>)Invoke(del, new object[] { });
            }
            else
            {
                ListView.CheckedListViewItemCollection lic = this.m_ctrlLvZipDownload.CheckedItems;
                List<zenraVio.Applications.ZipFile> list = new List<zenraVio.Applications.ZipFile>();
                foreach (ListViewItem li in lic)
                {
                    // Checked rows whose Tag is not a ZipFile are skipped, so the result can be
                    // shorter than the checked count.
                    if (li.Tag is zenraVio.Applications.ZipFile) list.Add((zenraVio.Applications.ZipFile)li.Tag);
                }
                return list;
            }
        }
        /// <summary>
        /// Finds the download-list row whose zip file has the given name, ignoring case.
        /// </summary>
        public ListViewItem GetZipItem(String strFileName)
        {
            if (IsDisposed) return null;
            if (this.m_ctrlLvZipDownload.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                GetListViewItemByNameDelegate del = new GetListViewItemByNameDelegate(GetZipItem);
                return (ListViewItem)Invoke(del, new object[] { strFileName });
            }
            else
            {
                foreach (ListViewItem li in this.m_ctrlLvZipDownload.Items)
                {
                    // The first row whose ZipFile name matches in invariant upper case is
                    // returned. For example, "data.zip" finds a row for "DATA.ZIP". Rows tagged
                    // with anything else are skipped.
                    if (li.Tag is zenraVio.Applications.ZipFile && ((zenraVio.Applications.ZipFile)li.Tag).Name.ToUpper(CultureInfo.InvariantCulture) == strFileName.ToUpper(CultureInfo.InvariantCulture)) return li;
                }
                return null;
            }
        }
        /// <summary>
        /// Turns a file name into the ZipFile stored on its row. GetZipItem does the marshalling,
        /// so this can be called from any thread.
        /// </summary>
        private zenraVio.Applications.ZipFile GetZipFileFromZipItem(String strFileName)
        {
            // A null or empty name returns null before any lookup.
            if (String.IsNullOrEmpty(strFileName)) return null;
            ListViewItem zip = GetZipItem(strFileName);
            if (zip is null) return null;
            if (!(zip.Tag is zenraVio.Applications.ZipFile)) return null;
            return (zenraVio.Applications.ZipFile)zip.Tag;
        }
        /// <summary>
        /// Returns the number of download-list rows, checked or not, or -1 once the form is
        /// disposed.
        /// </summary>
        public int GetNumOfZipFilesInListView()
        {
            if (IsDisposed) return -1;
            if (this.m_cbProduct.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                GetNumOfZipFilesInListViewDelegate del = new GetNumOfZipFilesInListViewDelegate(GetNumOfZipFilesInListView);
                return Convert.ToInt32(Invoke(del, new object[] { }));
            }
            else
            {
                return this.m_ctrlLvZipDownload.Items.Count;
            }
        }
        /// <summary>
        /// Returns the number of checked rows, or -1 once the form is disposed.
        /// </summary>
        public int GetNumOfZipFilesCheckedInListView()
        {
            if (IsDisposed) return -1;
            if (this.m_cbProduct.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                GetNumOfZipFilesInListViewDelegate del = new GetNumOfZipFilesInListViewDelegate(GetNumOfZipFilesCheckedInListView);
                return Convert.ToInt32(Invoke(del, new object[] { }));
            }
            else
            {
                return this.m_ctrlLvZipDownload.CheckedItems.Count;
            }
        }
        /// <summary>
        /// Empties the product combo box.
        /// </summary>
        private void ClearProductItems()
        {
            if (IsDisposed) return;
            if (this.m_cbProduct.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                VoidDelegate del = new VoidDelegate(ClearProductItems);
                Invoke(del, new object[] { });
            }
            else
            {
                this.m_cbProduct.Items.Clear();
            }
            return;
        }
        /// <summary>
        /// Empties the version combo box.
        /// </summary>
        private void ClearVersionToUpdateItems()
        {
            if (IsDisposed) return;
            if (this.m_cbVersionToUpdate.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                VoidDelegate del = new VoidDelegate(ClearVersionToUpdateItems);
                Invoke(del, new object[] { });
            }
            else
            {
                this.m_cbVersionToUpdate.Items.Clear();
            }
            return;
        }
        /// <summary>
        /// Empties the download-location combo box.
        /// </summary>
        private void ClearDownloadLocationItems()
        {
            if (IsDisposed) return;
            if (this.m_cbDownloadLocation.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                VoidDelegate del = new VoidDelegate(ClearDownloadLocationItems);
                Invoke(del, new object[] { });
            }
            else
            {
                this.m_cbDownloadLocation.Items.Clear();
            }
            return;
        }
        /// <summary>
        /// Returns copies of the checked rows of the given list view. A null list view gives an
        /// empty collection.
        /// </summary>
        private ListView.ListViewItemCollection GetCheckedListViewItems(ListView lsv)
        {
            // The result belongs to a new ListView that is never shown, so rows can be added to it
            // without joining the visible list.
            ListView.ListViewItemCollection lv = new ListView.ListViewItemCollection(new ListView());
            if (lsv is null) return lv;
            if (!lsv.InvokeRequired)
            {
                foreach (ListViewItem item in lsv.CheckedItems)
                    lv.Add((ListViewItem)item.Clone());
                return lv;
            }
            else
                return (ListView.ListViewItemCollection)Invoke(new GetListViewItemsDel(GetCheckedListViewItems), new object[] { lsv });
        }
        /// <summary>
        /// Same as GetCheckedListViewItems, but copies every row, checked or not.
        /// </summary>
        private ListView.ListViewItemCollection GetListViewItems(ListView lsv)
        {
            ListView.ListViewItemCollection lv = new ListView.ListViewItemCollection(new ListView());
            if (lsv is null) return lv;
            if (!lsv.InvokeRequired)
            {
                foreach (ListViewItem item in lsv.Items)
                    lv.Add((ListViewItem)item.Clone());
                return lv;
            }
            else
                return (ListView.ListViewItemCollection)Invoke(new GetListViewItemsDel(GetListViewItems), new object[] { lsv });
        }
        /// <summary>
        /// Repaints the download list.
        /// </summary>
        private void RefreshZipDownloadList()
        {
            if (IsDisposed) return;
            if (this.m_ctrlLvZipDownload.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                VoidDelegate del = new VoidDelegate(RefreshZipDownloadList);
                Invoke(del, new object[] { });
            }
            else
            {
                this.m_ctrlLvZipDownload.Refresh();
            }
            return;
        }
        /// <summary>
        /// Removes every row from the download list and blanks the message control.
        /// </summary>
        private void ClearZipDownloadList()
        {
            if (IsDisposed) return;
            if (this.m_ctrlLvZipDownload.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                VoidDelegate del = new VoidDelegate(ClearZipDownloadList);
                Invoke(del, new object[] { });
            }
            else
            {
                // An already empty list returns here, so the message control keeps its text in
                // that case.
                if (this.m_ctrlLvZipDownload.Items is null || this.m_ctrlLvZipDownload.Items.Count == 0) return;
                this.m_ctrlLvZipDownload.Items.Clear();
                this.m_ctrlLvZipDownload.Refresh();
                // The message is blanked only after the rows are gone and the list has been
                // repainted.
                CleanMessageControl("");
            }
            return;
        }
        /// <summary>
        /// Empties the message control's text.
        /// </summary>
        private void CleanMessageControl(String strText)
        {
            if (IsDisposed) return;
            if (this.m_ctrlMsg.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                SetStringDelegate del = new SetStringDelegate(CleanMessageControl);
                Invoke(del, new object[] { strText });
            }
            else
            {
                this.m_ctrlMsg.Text = "";
            }
            return;
        }
        /// <summary>
        /// Re-sorts the download list and repaints it.
        /// </summary>
        private void SortZipDownloadList()
        {
            if (IsDisposed) return;
            if (this.m_ctrlLvZipDownload.InvokeRequired)
            {
                while (!this.Created) System.Threading.Thread.Sleep(100);
                VoidDelegate del = new VoidDelegate(SortZipDownloadList);
                Invoke(del, new object[] { });
            }
            else
            {
                // ListView.Sort orders the rows using the list view's ListViewItemSorter or its
                // Sorting setting. Refresh then shows the new order at once.
                this.m_ctrlLvZipDownload.Sort();
                this.m_ctrlLvZipDownload.Refresh();
            }
            return;
        }
        #endregion
    }
}
