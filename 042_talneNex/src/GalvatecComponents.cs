/*
 * Shows a fixed-size modal dialog that lists the FileInfo objects handed to the constructor as
 * checkbox rows, all checked at first, and lets the user confirm or cancel. The constructor stores
 * the list and runs the zenraVio translation calls. The Load event then fills the ListView through
 * FillModules and sets the control texts through Translator.TM. Clicking OK copies each checked
 * row's FileInfo, read back from the row's Tag, into the list exposed by SelectedFiles before
 * closing. Cancel closes and leaves that list empty.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Resources;

namespace talneNex
{
  public class GalvatecComponents : Form
  {
    private Container components;
    private Label lblSelectionMessage;
    private System.Windows.Forms.ColumnHeader chFiles;
    private ListView m_lvProductFiles;
    private Button bnOk;
    private Button bnCancel;

    //the Files
    private List<FileInfo> m_lstFiles = new List<FileInfo>();
    //Files Selected
    private List<FileInfo> m_lstSelectedFiles = new List<FileInfo>();
    /// <summary>
    /// Returns the same list instance that bnOk_Click fills, not a copy. It is empty until OK is
    /// clicked and stays empty after Cancel.
    /// </summary>
    public List<FileInfo> SelectedFiles
    {
      get
      {
        return m_lstSelectedFiles;
      }
    }

    public GalvatecComponents(string strTitle, List<FileInfo> lstFiles)
    {
      InitializeComponent();
      
      this.Text = strTitle;
      // Keeps the caller's list reference as it is. A null list makes the foreach in FillModules
      // throw, its catch reports the error in a message box, and the dialog opens with no rows.
      m_lstFiles = lstFiles;
      // Replaces the list made by the field initializer, so SelectedFiles starts empty for this
      // dialog and only bnOk_Click adds to it.
      m_lstSelectedFiles = new List<FileInfo>();
      //Translate
      zenraVio.Galvatec_Translater.RegisterFormForTranslation(this);
      zenraVio.Galvatec_Translater.TranslateForm(this);
    }


    protected override void Dispose (bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose ();
        }
      }
      base.Dispose (disposing);
    }
    
    #region Windows Form Designer generated code

    private void InitializeComponent ()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GalvatecComponents));
      this.m_lvProductFiles = new System.Windows.Forms.ListView();
      this.chFiles = new System.Windows.Forms.ColumnHeader();
      this.bnOk = new System.Windows.Forms.Button();
      this.bnCancel = new System.Windows.Forms.Button();
      this.lblSelectionMessage = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // m_lvProductFiles
      // 
      this.m_lvProductFiles.BackColor = System.Drawing.Color.White;
      // These checkboxes are the only thing bnOk_Click reads to decide which files end up in
      // SelectedFiles.
      this.m_lvProductFiles.CheckBoxes = true;
      this.m_lvProductFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chFiles});
      this.m_lvProductFiles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_lvProductFiles.GridLines = true;
      this.m_lvProductFiles.HoverSelection = true;
      this.m_lvProductFiles.Location = new System.Drawing.Point(18, 72);
      this.m_lvProductFiles.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.m_lvProductFiles.Name = "m_lvProductFiles";
      this.m_lvProductFiles.Size = new System.Drawing.Size(359, 466);
      // Rows are sorted by their text, which is the file name. They may therefore not appear in
      // the order of the constructor's list, but each row's Tag still points to its own FileInfo.
      this.m_lvProductFiles.Sorting = System.Windows.Forms.SortOrder.Ascending;
      this.m_lvProductFiles.TabIndex = 1;
      this.m_lvProductFiles.UseCompatibleStateImageBehavior = false;
      this.m_lvProductFiles.View = System.Windows.Forms.View.Details;
      // 
      // chFiles
      // 
      this.chFiles.Text = "|File|";
      this.chFiles.Width = 284;
      // 
      // bnOk
      // 
      this.bnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.bnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.bnOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bnOk.ForeColor = System.Drawing.Color.Black;
      this.bnOk.Location = new System.Drawing.Point(18, 560);
      this.bnOk.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.bnOk.Name = "bnOk";
      this.bnOk.Size = new System.Drawing.Size(165, 29);
      this.bnOk.TabIndex = 2;
      this.bnOk.Text = "|OK|";
      this.bnOk.Click += new System.EventHandler(this.bnOk_Click);
      // 
      // bnCancel
      // 
      this.bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.bnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.bnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bnCancel.ForeColor = System.Drawing.Color.Black;
      this.bnCancel.Location = new System.Drawing.Point(212, 560);
      this.bnCancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.bnCancel.Name = "bnCancel";
      this.bnCancel.Size = new System.Drawing.Size(165, 29);
      this.bnCancel.TabIndex = 3;
      this.bnCancel.Text = "|Cancel|";
      this.bnCancel.Click += new System.EventHandler(this.bnCancel_Click);
      // 
      // lblSelectionMessage
      // 
      this.lblSelectionMessage.BackColor = System.Drawing.Color.Transparent;
      this.lblSelectionMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblSelectionMessage.ForeColor = System.Drawing.Color.Black;
      this.lblSelectionMessage.Location = new System.Drawing.Point(20, 15);
      this.lblSelectionMessage.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.lblSelectionMessage.Name = "lblSelectionMessage";
      this.lblSelectionMessage.Size = new System.Drawing.Size(358, 45);
      this.lblSelectionMessage.TabIndex = 0;
      this.lblSelectionMessage.Text = "|Select the components to back to previous version|";
      // 
      // GalvatecComponents
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.White;
      this.ClientSize = new System.Drawing.Size(392, 606);
      this.Controls.Add(this.lblSelectionMessage);
      this.Controls.Add(this.bnOk);
      this.Controls.Add(this.bnCancel);
      this.Controls.Add(this.m_lvProductFiles);
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.Name = "GalvatecComponents";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "|Components|";
      // Filling happens on Load, after the constructor has returned, so the file list is read when
      // the dialog is first shown rather than when it is built.
      this.Load += new System.EventHandler(this.FrmProductComponents_Load);
      this.ResumeLayout(false);

    }
    #endregion

    private void FrmProductComponents_Load(object sender, System.EventArgs e)
    {
      // Rows are added first. Then the column, button and label texts set in InitializeComponent
      // are replaced with what Translator.TM returns for each pipe-delimited text.
      FillModules();
      chFiles.Text = zenraVio.Translator.TM("|File|");
      this.bnOk.Text = zenraVio.Translator.TM("|Ok|");
      this.bnCancel.Text = zenraVio.Translator.TM("|Cancel|");
      this.lblSelectionMessage.Text = zenraVio.Translator.TM("|Select the components to back to previous version|");
    }

    /// <summary>
    /// FillModules
    /// </summary>
    private void FillModules()
    {
      try
      {
        // Adds one row per FileInfo that shows only Name. Two files with the same name in
        // different folders appear as two identical-looking rows and are told apart only by their
        // Tag.
        foreach( FileInfo oFile in m_lstFiles)
        {
          //module
          ListViewItem lvItem = new ListViewItem(oFile.Name);
          // The Tag carries the FileInfo itself, so bnOk_Click can return the original object
          // instead of rebuilding it from the displayed name.
          lvItem.Tag = oFile;
          m_lvProductFiles.Items.Add(lvItem);
        }
        //Check the items 
        foreach (ListViewItem item in m_lvProductFiles.Items)
        {
          // Every row starts checked, so clicking OK straight away returns all the files that were
          // passed in.
          item.Checked = true;
        }
      }
      catch(Exception ex)
      {
        // An exception while filling is shown in a message box instead of leaving the Load
        // handler. Rows added before the failure stay in the list.
        string strEx = zenraVio.Utilities.GetExceptionMsg(ex);
        zenraVio.MessageManager.ShowMessage(Application.ProductName, zenraVio.messageType.Error, strEx);
      }
    }

    /// <summary>
    /// bnOk_Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void bnOk_Click(object sender, System.EventArgs e)
    {
      try
      {
        foreach (ListViewItem lvItem in m_lvProductFiles.Items)
        {
          // The type test skips any row whose Tag is not a FileInfo. Only checked rows are
          // collected, and they are added in the list view's sorted order.
          if (lvItem.Tag is FileInfo && lvItem.Checked)
          {
            m_lstSelectedFiles.Add((FileInfo)lvItem.Tag);
          }
        }
      }
      catch (Exception ex)
      {
        string strEx = zenraVio.Utilities.GetExceptionMsg(ex);
        zenraVio.MessageManager.ShowMessage(Application.ProductName, zenraVio.messageType.Error, strEx);
      }
      finally
      {
        // The finally block closes with OK even after an exception has been reported. The caller
        // then receives whatever was collected before the failure.
        this.DialogResult = DialogResult.OK;
        this.Close();
      }
    }
    /// <summary>
    /// bnCancel_Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void bnCancel_Click(object sender, System.EventArgs e)
    {
      // Nothing is added to SelectedFiles on this path, so callers see an empty list.
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }
  }
}
