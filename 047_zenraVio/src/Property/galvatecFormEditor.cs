namespace zenraVio.Property
{
  using System;
  using System.Drawing.Design;
  using System.Windows.Forms;
  using System.Windows;

  using System.Windows.Forms.Design;
  using System.Windows.Interop;

  using System.ComponentModel;
  using System.ComponentModel.Design;

  /// <summary>
  /// Class to to create an UItypeEditor to show a WindowsForm or a WPF
  /// </summary>
  public class galvatecFormEditor : UITypeEditor
  {
    /// <summary>
    /// The caller sets both windows before editing. The form is needed even when a WPF window is
    /// used, since its handle becomes the WPF window's owner.
    /// </summary>
    private Form m_form;
    private System.Windows.Window m_WndWPF;

    /// <summary>
    /// Windows Form to associate to the typeEditor
    /// </summary>
    public Form WindowsForm
    {
      get
      {
        return m_form;
      }

      set
      {
        m_form = value;
      }
    }

    public System.Windows.Window WPFWindowAssociated
    {
      get
      {
        return m_WndWPF;
      }

      set
      {
        m_WndWPF = value;
      }
    }

    /// <summary>
    /// Override to specify a dialog UI editor
    /// </summary>
    /// <param name="context">context</param>
    /// <returns>Modal as the UITypeEditorEditStyle of the UITypeEditor</returns>
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      // Gets the UITypeEditorEditStyle for this editor
      return UITypeEditorEditStyle.Modal;
    }

    /// <summary>
    /// Override to show the associated window
    /// </summary>
    /// <param name="context">context</param>
    /// <param name="provider">service provider</param>
    /// <param name="value">current value</param>
    /// <returns>true if a window was shown, false if no form is associated</returns>
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      // Gets the Editor Service
      // User interface for a Type Editor that shows as a modal dialog box and accepts changes when it closes.
      IWindowsFormsEditorService editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

      if (editorService != null)
      {
        // Without a form nothing is shown and false is returned instead of the value, even when a
        // WPF window is set.
        if (m_form == null)
        {
          // Returns false exit
          value = false;
        }
        // a WPF window
        else if (m_WndWPF != null)
        {
          // Giving the WPF window a WinForms owner handle keeps it in front of that form while it
          // is open.
          WindowInteropHelper wndInteropManager = new WindowInteropHelper(m_WndWPF);
          wndInteropManager.Owner = m_form.Handle;

          m_WndWPF.Topmost = true;

          // ShowDialog blocks until the WPF window closes.
          m_WndWPF.ShowDialog();


          value = true;
        }
        else
        {
          // Display the Winforms form in a modal dialog box
          editorService.ShowDialog(m_form);

          // Gets the New Value
          value = true;
        }
      }

      // When the editor service is present the result is always a bool, not an edited value.
      // Without the service, the incoming value comes back unchanged.
      return value;
    }
  }
}
