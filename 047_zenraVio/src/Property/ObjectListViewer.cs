namespace zenraVio.Property
{
  using System;
  using System.Drawing.Design;
  using System.Windows.Forms;
  using System.Windows.Forms.Design;
  
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using System.Collections.Generic;
  

  /// <summary>
  /// Class to to create an UItypeEditor to show an ObjectListViewer
  /// </summary>
  public class ObjectListViewer : UITypeEditor
  {
    private IWindowsFormsEditorService m_wfes;
    private ListView m_ListView;

    public ListView ListViewAssociated  
    {  
      get { return m_ListView; }  
    }  

    /// <summary>
    /// Override to specify a dropdown UI editor
    /// </summary>
    /// <param name="context">context</param>
    /// <returns>The UITypeEditorEditStyle of editor</returns>
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.DropDown;
    }

    /// <summary>
    /// Edit a value
    /// </summary>
    /// <param name="context">context</param>
    /// <param name="provider">service provider</param>
    /// <param name="value">list of objects or strings to show</param>
    /// <returns>the unchanged value</returns>
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
     {
       // Without the editor service there is no drop-down host, so the value is returned
       // untouched.
       m_wfes = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

       if (m_wfes == null)
       {
         return value;
       }

       if (value == null)
       {
         return value;
       }

       // Create a new ListView
       m_ListView = new ListView();
       m_ListView.Name = "listview1"; 
       m_ListView.Height = 150;
       m_ListView.Width = 145;
       // Fill docking makes the list take the drop-down's size, so the height and width above are
       // only starting values.
       m_ListView.Dock = System.Windows.Forms.DockStyle.Fill;

       m_ListView.View = System.Windows.Forms.View.Details;
       // Ascending sort means items appear in text order, not list order.
       m_ListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
       m_ListView.Columns.Add("Name", 120, System.Windows.Forms.HorizontalAlignment.Center);

       // Test if value is a List<object>
       if (value as List<object> == null && value as List<string> == null)
       {
         // Other value types get no drop-down, although the new ListView above has already
         // replaced the previous one.
         return value;
       }

        if (value as List<object> != null)
        {
          FillItems(value as List<object>);

        }
        else if (value as List<string> != null)
        {
          FillItems(value as List<string>);
        }
       
       // DropDownControl blocks until the drop-down closes. Picking an item does not change the
       // result; value is returned as received.
       m_wfes.DropDownControl(m_ListView);
       return value;
     }

    public void FillItems(List<object> lstObjects)
    {
      // Does nothing until EditValue has created the list.
      if(m_ListView == null)
        return;

      m_ListView.Items.Clear();

      // Only if collection is not null
      if (lstObjects == null)
      {
        return;
      }

      foreach (object value in lstObjects)
      {
        // Only if item does not exists
        if (m_ListView.Items.ContainsKey(value.ToString()) == false)
        {
          ListViewItem item = new ListViewItem(value.ToString());
          item.Name = value.ToString();
          item.Tag = value;
          m_ListView.Items.Add( item);
        }
      }
    }

    public void FillItems(List<string> lstStrings)
    {
      if (m_ListView == null)
      {
        return;
      }

      m_ListView.Items.Clear();

      // Only if collection is not null
      if (lstStrings == null)
      {
        return;
      }

      // We have to test if the collection is not empty
      if (lstStrings.Count == 0)
      {
        return;
      }

      foreach (string strValue in lstStrings)
      {
        // Only if item does not exists
        if (m_ListView.Items.ContainsKey(strValue) == false)
        {
          ListViewItem item = new ListViewItem(strValue);
          item.Name = strValue;
          item.Tag = strValue;
          m_ListView.Items.Add(item);
        }
      }
    }
  }
}
