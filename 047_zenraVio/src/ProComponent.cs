using System;
using System.Collections.Generic;
using System.ComponentModel;

using zenraVio.Shortcuts;
using zenraVio;

namespace zenraVio.Applications
{
	/// <summary>
	/// Pro Component Class.
	/// </summary>
	[Serializable()]
	public class ProComponent : INotifyPropertyChanged
	{

		//--------------------
		// Events
		public event PropertyChangedEventHandler PropertyChanged;




        //--------------------
		// Attributes
		private string m_strName = "";
		private string m_strDirectoryName = "";
		private bool m_bIsSelected = false;
		private List<GalvatecShortcut> m_lstGalvatecShortcuts = new List<GalvatecShortcut>();


		//--------------------
		// Properties

		/// <summary>
		/// Property component name.
		/// </summary>
		public string Name
		{
			get
			{
				return this.m_strName;
			}
			set
			{
				// Equal values return early, so bound views are not told about non-changes.
				if (this.Name == value) return;
				m_strName = value;
				NotifyPropertyChanged("Name");
			}

		}

		/// <summary>
		/// Property component directory name.
		/// </summary>
		public string DirectoryName
		{
			get
			{
				return m_strDirectoryName;
			}
			set
			{
				if (this.DirectoryName == value) return;
				m_strDirectoryName = value;
				NotifyPropertyChanged("DirectoryName");
			}
		}

		/// <summary>
		/// Property IsSelected.
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return this.m_bIsSelected;
			}
			set
			{
				if (this.IsSelected == value) return;
				m_bIsSelected = value;
				NotifyPropertyChanged("IsSelected");
			}

		}

		/// <summary>
		/// Property GalvatecShortcuts.
		/// </summary>
		public List<GalvatecShortcut> GalvatecShortcuts
		{
			get
			{
				return this.m_lstGalvatecShortcuts;
			}
			set
			{
				// Compared by reference. Assigning a different list notifies even if its contents
				// are equal, while adding to or removing from the current list raises nothing.
				if (this.GalvatecShortcuts == value) return;
				m_lstGalvatecShortcuts = value;
				NotifyPropertyChanged("GalvatecShortcuts");
			}

		}

		//--------------------
		// Constructors

		/// <summary>
		/// Pro Component empty constructor.
		/// </summary>
		public ProComponent()
		{
		}

		/// <summary>
		/// Pro Component constructor using parameters.
		/// </summary>
		/// <param name="strName">Component Name</param>
		/// <param name="strDirectoryName">Component Directory Name</param>
		/// <param name="bIsSelected">Component IsSelected</param>
		public ProComponent(string strName, string strDirectoryName, bool bIsSelected)
		{
			// Goes through the setters, but no handler can be attached yet, so no PropertyChanged
			// fires during construction.
			this.Name = strName;
			this.DirectoryName = strDirectoryName;
			this.IsSelected = bIsSelected;
		}

		//--------------------
		// Methods
		protected void NotifyPropertyChanged(String strPropertyName)
		{
			// With no subscribers there is nothing to raise.
			if (PropertyChanged == null)
			{
				return;
			}
			PropertyChanged(this, new PropertyChangedEventArgs(strPropertyName));
		}

    }

}
