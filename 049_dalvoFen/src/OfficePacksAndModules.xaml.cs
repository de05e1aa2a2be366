/*
 * Shows two checkbox lists, one of office packages and one of modules, and keeps their selections
 * consistent with the package-to-module pairs in m_dicPackageModules and the parent/child module
 * relations served by ModuleManager. Checking a package checks its modules; checking a module also
 * checks its parents at all levels, then checks each package whose modules are now all selected.
 * Unchecking a module asks before unchecking its selected descendants and then recomputes package
 * selection from scratch, while unchecking a package removes only modules no selected package
 * still holds, or refuses and re-checks the box. Two flags silence the dependent-module prompt and
 * the package uncheck handler during bulk clears, and an inherited IsReadOnly value enables or
 * disables the row checkboxes.
 */
using zenraVio;
using zenraVio.Applications;
using zenraVio.Licensing;
using zenraVio.Selection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace dalvoFen
{
    /// <summary>
    /// Interaction logic for OfficePacksAndModules.xaml
    /// <example>
    ///	<h:OfficePacksAndModules x:Name="uscOfficePacksAndModules" Margin="0,0,0,0" Grid.Row="1"/>
    /// </example>
    /// </summary>
    public partial class OfficePacksAndModules : System.Windows.Controls.UserControl
    {
        #region Fields (B)
        /// <summary>
        /// Registered once in the static constructor with default false and the Inherits option, so
        /// elements below the control in the visual tree see the same value; read and written
        /// through the private IsReadOnly wrapper.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty;
        private static bool m_bIsReadOnlyPropertyRegistered = false;
        #endregion Fields (B)

        #region Fields (M)

        /// <summary>
        /// Maps an id to a package/module pair; GetModulesBasedOnPackage and
        /// GetSelectedModulesFromSelectedCurrentPackages scan its values to learn which modules
        /// belong to which package. The setter and the four-argument constructor store the caller's
        /// dictionary as is.
        /// </summary>
        private Dictionary<int, PackageModule> m_dicPackageModules = new Dictionary<int, PackageModule>();
        /// <summary>
        /// True only while UnchekAllOfficePackageWrapers runs; cbIsPackageSelected_Unchecked
        /// returns at once while it is set, so packages cleared by code do not trigger
        /// exclusive-module removal or its message.
        /// </summary>
        private bool m_bModifyOfficePackageWrappersInAutomaticState = false;
        /// <summary>
        /// Items source of lsvPackages; it is null after ClearOfficePackageWrappers, which is why
        /// each reader checks for null first.
        /// </summary>
        private ObservableCollection<OfficePackageWrapper> m_ocOfficePackageWrappers = new ObservableCollection<OfficePackageWrapper>();
        /// <summary>
        /// Items source of lsvModules; every module lookup by name or by Module searches this
        /// collection.
        /// </summary>
        private ObservableCollection<ModuleWrapper> m_ocModuleWrappers = new ObservableCollection<ModuleWrapper>();
        /// <summary>
        /// When false, unchecking a module skips the dependent-module prompt in
        /// cbIsModuleSelected_Unchecked; the bulk clears set it false and put it back to true in a
        /// finally block.
        /// </summary>
        private bool m_bCheckDependentModules = true;
        #endregion Fields (M)

        #region Properties (B)
        public Dictionary<int, zenraVio.Applications.PackageModule> PackageModules
        {
            get { return m_dicPackageModules; }
            set { m_dicPackageModules = value; }
        }
        /// <summary>
        /// Reading returns ids of selected packages; assigning only adds selections for the given
        /// ids and leaves packages that are already checked as they are.
        /// </summary>
        public List<int> OfficePackageIdsSelected
        {
            get { return GetOfficePackageIdsSelected(); }
            set { SelectOfficePackageIds(value); }
        }
        /// <summary>
        /// Reading returns distinct names of selected modules; assigning selects each name plus its
        /// parents at all levels, again without clearing existing selections.
        /// </summary>
        public List<string> ModuleNamesSelected
        {
            get { return GetModuleNamesSelected(); }
            set { SelectModuleNames(value); }
        }
        private bool IsReadOnly
        {
            get { return (bool) GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
        /// <summary>
        /// Public face of the private dependency property; it writes only when the value differs,
        /// and row checkboxes take the value when
        /// ConfigureLsitViewControlWithCheckBoxBasedOnReadOnlyValue runs after container
        /// generation.
        /// </summary>
        public bool ReadOnly
        {
            get { return IsReadOnly; }
            set
            {
                //Determine if the value has changed.

                if (IsReadOnly != value)
                {
                    //Set the control's IsReadOnly property.
                    IsReadOnly = value;
                }
            }
        }  
        #endregion Properties (B)

        #region Constructors (B)
        /// <summary>
        /// Registers IsReadOnly with default false and inheritance; the flag records the
        /// registration, since registering the same name for the same owner type a second time
        /// throws.
        /// </summary>
        static OfficePacksAndModules()
        {		
		    if(m_bIsReadOnlyPropertyRegistered) return;
            FrameworkPropertyMetadata bIsReadOnlyPropertyMetadata = new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits);
            IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(FrameworkElement), bIsReadOnlyPropertyMetadata);
		    m_bIsReadOnlyPropertyRegistered = true;
        }       
        #endregion Constructors (B)

        #region Constructors (M)
        /// <summary>
        /// Hooks both ItemContainerGenerator.StatusChanged events so the checkbox enabled state is
        /// applied once list item containers exist; before that, ContainerFromItem has nothing to
        /// return.
        /// </summary>
        public OfficePacksAndModules()
        {
            InitializeComponent();
            lsvPackages.ItemContainerGenerator.StatusChanged += LsvPackages_ItemContainerGenerator_StatusChanged;
            lsvModules.ItemContainerGenerator.StatusChanged += LsvModules_ItemContainerGenerator_StatusChanged;
        }
        public OfficePacksAndModules(Dictionary<int, PackageModule> dicPackageModules, Dictionary<int, OfficePackageWrapper> dicOfficePackageWrappers, Dictionary<string, ModuleWrapper> dicModuleWrappers, bool bReadOnly) : this()
        {
            // ReadOnly is set before the item sources so the value is already in place when the
            // lists generate containers and the StatusChanged handlers run.
            ReadOnly = bReadOnly;
            // Kept by reference, so later changes the caller makes to this dictionary show up in
            // package/module lookups.
            m_dicPackageModules=dicPackageModules;
            SetOfficePackageWrappers(dicOfficePackageWrappers);
            SetModuleWrappers(dicModuleWrappers);
        }
        #endregion Constructors (M)

        #region Methods (B)
        /// <summary>
        /// Unchecks every module wrapper without the dependent-module prompt, because every module
        /// is being cleared anyway.
        /// </summary>
        public void ClearSelectedModules()
        {
            try
            {
                // Clearing the flag first suppresses the prompt for each box unchecked here; the
                // finally restores it even on the early return for a null or empty list.
                m_bCheckDependentModules = false;
                if (m_ocModuleWrappers == null) return;
                if (m_ocModuleWrappers.Count == 0) return;
                foreach (ModuleWrapper modWrapper in m_ocModuleWrappers)
                {
                    if (modWrapper == null) continue;
                    modWrapper.IsSelected = false;
                }
            }
            finally
            {
                m_bCheckDependentModules = true;
            }
        }
        public void ClearData()
        {
            // Module selections are cleared but the module list stays; the package list is emptied
            // in place, so lsvPackages stays bound to the same collection object.
            ClearSelectedModules();
            if (m_ocOfficePackageWrappers != null) m_ocOfficePackageWrappers.Clear();
        }
        #endregion Methods (B)

        #region Methods (M)
        /// <summary>
        /// Matches on exact type, so subclasses of T are not found. It searches depth first and
        /// returns the first match, or null.
        /// </summary>
        private static T GetFrameworkElementByType<T>(FrameworkElement refFrameworkElement) where T : FrameworkElement
        {
            FrameworkElement child = null;
            // child holds either a direct match or the result of searching that child's subtree; a
            // miss leaves a non-T element or null that the next sibling overwrites, and the final
            // cast turns any non-T leftover into null.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(refFrameworkElement); i++)
            {
                child = VisualTreeHelper.GetChild(refFrameworkElement, i) as FrameworkElement;
                if (child != null && child.GetType() == typeof(T)) break;
                else if (child != null)
                {
                    child = GetFrameworkElementByType<T>(child);
                    if (child != null && child.GetType() == typeof(T)) break;
                }
            }
            return child as T;
        }
        private void ConfigureLsitViewControlWithCheckBoxBasedOnReadOnlyValue(ListView listView)
        {
            // Returns at once for a null list or one with no items.
            if (listView == null) return;
            if (listView.Items == null) return;
            if (listView.Items.Count == 0) return;
            for (int i = 0; i < listView.Items.Count; i++)
            {
                // ContainerFromItem returns null for items whose container is not realized, such
                // as rows virtualized out of view; those are skipped.
                ListViewItem itemsControl = listView.ItemContainerGenerator.ContainerFromItem(listView.Items[i]) as ListViewItem;
                if (itemsControl != null)
                {
                    // The first CheckBox found depth first in the row's visual tree is treated as
                    // the row's selection box; its IsEnabled becomes the inverse of IsReadOnly.
                    CheckBox checkBox = GetFrameworkElementByType<CheckBox>(itemsControl);
                    if (checkBox != null)
                    {
                        if (IsReadOnly) checkBox.IsEnabled = false;
                        else checkBox.IsEnabled = true;
                    }
                }
            }
        }
        private void LsvPackages_ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            //if the container status is ContainersGenerated then container creation is complete
            if (lsvPackages.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated) return;
            // Runs after each completed generation pass, so rows generated later, for example
            // after ItemsSource is replaced, get the same enabled state.
            ConfigureLsitViewControlWithCheckBoxBasedOnReadOnlyValue(lsvPackages);
        }
        private void LsvModules_ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            //if the container status is ContainersGenerated then container creation is complete
            if (lsvModules.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated) return;
            ConfigureLsitViewControlWithCheckBoxBasedOnReadOnlyValue(lsvModules);
        }
        public void SetOfficePackageWrappers(Dictionary<int, OfficePackageWrapper> dicOfficePackageWrappers)
        {
            // Detaching the ItemsSource before clearing the old collection keeps the list from
            // reacting to each removal.
            lsvPackages.ItemsSource = null;
            if (m_ocOfficePackageWrappers != null) m_ocOfficePackageWrappers.Clear();
            m_ocOfficePackageWrappers = zenraVio.Utilities.GetObsColFromDic<OfficePackageWrapper, int>(dicOfficePackageWrappers);
            lsvPackages.ItemsSource = m_ocOfficePackageWrappers;
            // Sorts the view ascending by the associated package's Name through a property path,
            // so display order does not follow the dictionary's order; Refresh reapplies the sort.
            SortDescription sd = new SortDescription("OfficePackageAssociated.PackageAssociated.Name", System.ComponentModel.ListSortDirection.Ascending);
            lsvPackages.Items.SortDescriptions.Add(sd);
            lsvPackages.Items.Refresh();
        }
        /// <summary>
        /// Drops the package list entirely; afterwards the package getters return empty results and
        /// package lookups return null until SetOfficePackageWrappers runs again.
        /// </summary>
        public void ClearOfficePackageWrappers()
        {
            lsvPackages.ItemsSource = null;
            m_ocOfficePackageWrappers = null;
        }
        public void SetModuleWrappers(Dictionary<string, ModuleWrapper> dicModuleWrappers)
        {
            lsvModules.ItemsSource = null;
            // Unlike the package setter, the previous module collection is replaced without being
            // cleared; the new one becomes the collection every module lookup searches.
            m_ocModuleWrappers = zenraVio.Utilities.GetObsColFromDic<ModuleWrapper, string>(dicModuleWrappers);
            lsvModules.ItemsSource = m_ocModuleWrappers;
            // Module rows are sorted ascending by module Name.
            SortDescription sd = new SortDescription("ModuleAssociated.Name", System.ComponentModel.ListSortDirection.Ascending);
            lsvModules.Items.SortDescriptions.Add(sd);
            lsvModules.Items.Refresh();
        }
        private List<int> GetOfficePackageIdsSelected()
        {
            List<int> lstOfficePackageIds = new List<int>();
            if (m_ocOfficePackageWrappers == null) return lstOfficePackageIds;
            if (m_ocOfficePackageWrappers.Count == 0) return lstOfficePackageIds;
            // Projects the Id of each selected wrapper's package; Count() enumerates the query
            // once and ToList a second time, and an empty result returns the list created above.
            var query = m_ocOfficePackageWrappers.Where(offPacWrapper => offPacWrapper.IsSelected == true).Select(offPacWrapper => offPacWrapper.OfficePackageAssociated.Id);
            if (query == null) return lstOfficePackageIds;
            if (query.Count() == 0) return lstOfficePackageIds;
            lstOfficePackageIds = query.ToList();
            return lstOfficePackageIds;
        }
        private void SelectOfficePackageIds(List<int> lstOfficePackageIdsSelected)
        {
            // Null or empty input changes nothing; the method never unselects, so passing {3, 5}
            // adds packages 3 and 5 to whatever is already checked.
            if (lstOfficePackageIdsSelected == null || lstOfficePackageIdsSelected.Count == 0) return;
            if (m_ocOfficePackageWrappers == null || m_ocOfficePackageWrappers.Count == 0) return;
            foreach (int intId in lstOfficePackageIdsSelected) 
            {
                // Ids below 1 are ignored, so 0 and negatives never reach the lookup; ids with no
                // matching wrapper are skipped.
                if (intId < 1) continue;
                OfficePackageWrapper offPackageWrapper = OfficePackageManager.Instance.GetOfficePackageWrapperByIdFromObsCol(m_ocOfficePackageWrappers, intId);
                if (offPackageWrapper == null) continue;
                offPackageWrapper.IsSelected = true;
            }
        
        }
        private List<string> GetModuleNamesSelected()
        {
            List<string> lstModuleNamesSelected = new List<string>();
            if (m_ocModuleWrappers == null) return lstModuleNamesSelected;
            if (m_ocModuleWrappers.Count == 0) return lstModuleNamesSelected;
            foreach (ModuleWrapper modWrapper in m_ocModuleWrappers) 
            {
                if (modWrapper == null || modWrapper.ModuleAssociated == null) continue;
                if (!modWrapper.IsSelected) continue;
                // Contains removes duplicates, so two selected wrappers sharing a module name
                // yield that name once; the comparison is case-sensitive.
                if (!lstModuleNamesSelected.Contains(modWrapper.ModuleAssociated.Name))
                    lstModuleNamesSelected.Add(modWrapper.ModuleAssociated.Name);
            }
            return lstModuleNamesSelected;
        }
        /// <summary>
        /// Order matters: parents are selected first, so the completed-package check sees the full
        /// set of modules this addition implies.
        /// </summary>
        private void UpdateModulesAndPackageAfterAddModule(Module module)
        {
            if (module == null) return;
            SelectParentModules(module.Name);
            CheckPackagesCompletedAfterAddModule(module);
        }
        public void SelectModule(string strModuleName)
        {
            // The early return on an already selected wrapper ends the parent cascade:
            // SelectParentModules calls back into SelectModule, which recurses only for modules it
            // newly selects, so a cycle among parents cannot loop forever.
            if (String.IsNullOrEmpty(strModuleName)) return;
            if (m_ocModuleWrappers == null || m_ocModuleWrappers.Count == 0) return;
            // ModuleManager does the lookup over the bound collection; no match, or a wrapper
            // without a module, ends the call.
            ModuleWrapper modWrapper = ModuleManager.Instance.GetModuleWrapperWrapperByNameFromObsCol(m_ocModuleWrappers, strModuleName);
            if (modWrapper == null || modWrapper.ModuleAssociated == null) return;
            if (modWrapper.IsSelected == true) return;
            modWrapper.IsSelected = true;
            UpdateModulesAndPackageAfterAddModule(modWrapper.ModuleAssociated);
        }
        private void SelectParentModules(string strModuleName)
        {
            if (String.IsNullOrEmpty(strModuleName)) return;
            // Asks ModuleManager for ancestors at every level, not only direct parents; each is
            // selected through SelectModule, which runs its own parent and package updates too.
            Hashtable hashtable = ModuleManager.Instance.GetParentModulesAtAllLevels(strModuleName);
            if (hashtable == null || hashtable.Count == 0) return;
            foreach (Module module in hashtable.Values) 
            { 
                if (module == null) continue;
                SelectModule(module.Name);
            }
        }
        private void SelectModuleNames(List<string> lstModuleNamesSelected)
        {
            if (lstModuleNamesSelected == null || lstModuleNamesSelected.Count == 0) return;
            foreach (string strName in lstModuleNamesSelected)
            {
                if (String.IsNullOrEmpty(strName)) continue;
                // SelectModule selects parents only when it newly selects the module; the explicit
                // SelectParentModules call also covers names already selected, whose parents
                // SelectModule would skip.
                SelectModule(strName);
                SelectParentModules(strName);               
            }
        }
        /// <summary>
        /// Linear search by module name ignoring case, so 'Sales' and 'SALES' resolve to the same
        /// wrapper; returns null for a null or empty list or when nothing matches.
        /// </summary>
        private ModuleWrapper GetModuleWrapper(Module module)
        {
            if (module == null) return null;
            if (m_ocModuleWrappers == null || m_ocModuleWrappers.Count == 0) return null;
            foreach (ModuleWrapper modWrapper in m_ocModuleWrappers)
            {
                if (modWrapper == null || modWrapper.ModuleAssociated == null) continue;
                if (String.Compare(modWrapper.ModuleAssociated.Name, module.Name, true) == 0) return modWrapper;
            }
            return null;
        }
        /// <summary>
        /// Sets IsSelected directly; this method itself does not select parents or recheck
        /// packages, unlike SelectModule.
        /// </summary>
        private void CheckModule(Module module)
        {
            if (module == null) return;
            ModuleWrapper modWrapper = GetModuleWrapper(module);
            if (modWrapper == null) return;
            modWrapper.IsSelected = true;
        }
        /// <summary>
        /// Clears IsSelected on the matching wrapper; this method itself runs no dependent-module
        /// prompt and no package recomputation.
        /// </summary>
        private void UncheckModule(Module module)
        {
            if (module == null) return;
            ModuleWrapper modWrapper = GetModuleWrapper(module);
            if (modWrapper == null) return;
            modWrapper.IsSelected = false;
        }
        /// <summary>
        /// Matches by Id rather than by reference, so an OfficePackage object obtained elsewhere
        /// still finds the bound wrapper.
        /// </summary>
        private OfficePackageWrapper GetOfficePackageWrapper(OfficePackage officePackage)
        {
            if (officePackage == null) return null;
            if (m_ocOfficePackageWrappers == null || m_ocOfficePackageWrappers.Count == 0) return null;
            foreach (OfficePackageWrapper offPackWrapper in m_ocOfficePackageWrappers)
            {
                if (offPackWrapper == null || offPackWrapper.OfficePackageAssociated == null) continue;
                if (offPackWrapper.OfficePackageAssociated.Id == officePackage.Id) return offPackWrapper;
            }
            return null;
        }
        /// <summary>
        /// Refreshes lsvPackages after each check so the view shows the new state; the package
        /// completion passes may call this once per qualifying package.
        /// </summary>
        private void CheckOfficePackageWrapper(OfficePackageWrapper offPackageWrapper)
        {
            if (offPackageWrapper == null) return;
            offPackageWrapper.IsSelected = true;
            lsvPackages.Items.Refresh();
        }
        /// <summary>
        /// Collects, keyed by name, modules that are selected and belong to a package currently
        /// marked selected.
        /// </summary>
        Dictionary<string, Module> GetSelectedModulesFromSelectedCurrentPackages(Package packageToNotCheck)
        {
            Dictionary<string, Module> dicSelectedModules = new Dictionary<string, Module>();
            if (m_ocOfficePackageWrappers == null || m_ocOfficePackageWrappers.Count == 0) return dicSelectedModules;
            foreach (OfficePackageWrapper offPackageWrapper in m_ocOfficePackageWrappers)
            {
                if (offPackageWrapper == null || offPackageWrapper.OfficePackageAssociated == null || offPackageWrapper.OfficePackageAssociated.PackageAssociated == null) continue;
                if (!offPackageWrapper.IsSelected) continue;
                // Each selected package scans all package/module pairs, matching on package Id;
                // pairs missing a package or module are skipped.
                foreach (PackageModule pacMod in m_dicPackageModules.Values) 
                {
                    if (pacMod == null || pacMod.PackageAssociated == null || pacMod.ModuleAssociated == null) continue;
                    if (offPackageWrapper.OfficePackageAssociated.PackageAssociated.Id == pacMod.PackageAssociated.Id) 
                    {
                        ModuleWrapper modWrapper = GetModuleWrapper(pacMod.ModuleAssociated);
                        // Only modules whose own wrapper is selected count, so a module of a
                        // selected package that is itself unchecked is not held by that package.
                        if (modWrapper == null || !modWrapper.IsSelected) continue;
                        if (!dicSelectedModules.ContainsKey(pacMod.ModuleAssociated.Name))
                            dicSelectedModules.Add(pacMod.ModuleAssociated.Name, pacMod.ModuleAssociated);
                    }
                }
            }
            return dicSelectedModules;
        }
        /// <summary>
        /// Matches the package by name ignoring case. Add throws if two pairs give the package the
        /// same module name, since names are the keys.
        /// </summary>
        Dictionary<string, Module> GetModulesBasedOnPackage(Package package)
        {
            Dictionary<string, Module> dicModulesBasedOnPackage = new Dictionary<string, Module>();
            if (package == null) return dicModulesBasedOnPackage;
            if (m_dicPackageModules == null) return dicModulesBasedOnPackage;
            if(m_dicPackageModules.Count==0) return dicModulesBasedOnPackage;
            foreach (PackageModule pacMod in m_dicPackageModules.Values) 
            {
                if (pacMod == null || pacMod.PackageAssociated == null) continue;
                if (String.Compare(pacMod.PackageAssociated.Name, package.Name, true) == 0) 
                    dicModulesBasedOnPackage.Add(pacMod.ModuleAssociated.Name, pacMod.ModuleAssociated);
            }
            return dicModulesBasedOnPackage;
        }
        /// <summary>
        /// Set difference by Name: with first {A, B, C} and second {B} the result is {A, C}; a null
        /// second counts as empty and a null or empty first yields an empty result.
        /// </summary>
        Dictionary<string, Module> GetModulesFoundOnlyInFirstDic(Dictionary<string, Module> dicFirst, Dictionary<string, Module> dicSecond)
        {
            Dictionary<string, Module> dicModulesFoundOnlyInFirstDic = new Dictionary<string, Module>();
            if (dicFirst == null) return dicModulesFoundOnlyInFirstDic;
            if (dicFirst.Count == 0) return dicModulesFoundOnlyInFirstDic;
            if (dicSecond == null) dicSecond = new Dictionary<string, Module>();
            foreach(Module module in dicFirst.Values)
            {
                if (module == null) continue;
                if (dicSecond.ContainsKey(module.Name)) continue;
                if (dicModulesFoundOnlyInFirstDic.ContainsKey(module.Name)) continue;
                dicModulesFoundOnlyInFirstDic.Add(module.Name, module);
            }
            return dicModulesFoundOnlyInFirstDic;
        }
        /// <summary>
        /// Applies the same unchecking as UncheckModule to each value; nulls and modules with no
        /// wrapper are skipped.
        /// </summary>
        void UncheckModules(Dictionary<string, Module> dicModulesToUncheck)
        {
            if (dicModulesToUncheck == null) return;
            if (dicModulesToUncheck.Count == 0) return;
            foreach (Module module in dicModulesToUncheck.Values) 
            {
                if (module == null) continue;
                ModuleWrapper modWrapper = GetModuleWrapper(module);
                if (modWrapper == null) continue;
                modWrapper.IsSelected = false;
            }
        }
        /// <summary>
        /// Returns true for a null package, a package with no modules, or after unchecking the
        /// modules only this package holds: if P has A and B and another selected package still
        /// holds selected B, only A is unchecked. It returns false with a message only when every
        /// module of P appears among the selected modules of packages marked selected.
        /// </summary>
        bool UncheckExlusiveModulesByPackage(Package package, ref string strReturnMsg)
        {
            // Reset first, so a true result always leaves the message empty.
            strReturnMsg = "";
            if (package == null) return true;
            Dictionary<string, Module> dicModulesBasedOnPackage = GetModulesBasedOnPackage(package);
            if (dicModulesBasedOnPackage == null) return true;
            if (dicModulesBasedOnPackage.Count == 0) return true;
            Dictionary<string, Module> dicSelectedModulesFromSelectedCurrentPackages = GetSelectedModulesFromSelectedCurrentPackages(package);
            Dictionary<string, Module> dicModulesFoundOnlyInFirstDic = GetModulesFoundOnlyInFirstDic(dicModulesBasedOnPackage, dicSelectedModulesFromSelectedCurrentPackages);
            bool bFound = false;
            if (dicModulesFoundOnlyInFirstDic != null && dicModulesFoundOnlyInFirstDic.Count > 0) bFound = true;
            if (!bFound)
            {
                // The message lists all of the package's modules, not only the shared ones.
                string strModules = zenraVio.Applications.ModuleManager.Instance.GetModulesList(dicModulesBasedOnPackage);
                strReturnMsg = String.Format("The next Modules of the '{0}' Package can not be removed because they are shared by other Packages.\n\n'{1}'", package.Name, strModules);
                return false;
            }
            UncheckModules(dicModulesFoundOnlyInFirstDic);
            return true;
        }
        /// <summary>
        /// Checks each module of the package through CheckModule; this method itself does not
        /// select parents or recheck other packages.
        /// </summary>
        private void CheckModulesBasedOnPackage(Package package)
        {
            if (package == null) return;
            Dictionary<string, Module> dicModulesBasedOnPackage = GetModulesBasedOnPackage(package);
            if (dicModulesBasedOnPackage == null) return;
            if (dicModulesBasedOnPackage.Count == 0) return;
            foreach (Module module in dicModulesBasedOnPackage.Values)
            {
                if (module == null) continue;
                CheckModule(module);
            }
        }
        /// <summary>
        /// Package checkbox checked: each module of that package is selected. Senders that are not
        /// CheckBoxes, other data contexts and wrappers without a package are ignored.
        /// </summary>
        private void cbIsPackageSelected_Checked(object sender, RoutedEventArgs e)
        {
            if (!(sender is CheckBox)) return;
            CheckBox cb = (CheckBox)sender;
            if (!(cb.DataContext is OfficePackageWrapper)) return;
            OfficePackageWrapper OfficePackWrapper = (OfficePackageWrapper)cb.DataContext;
            if (OfficePackWrapper.OfficePackageAssociated == null) return;
            if (OfficePackWrapper.OfficePackageAssociated.PackageAssociated == null) return;
            CheckModulesBasedOnPackage(OfficePackWrapper.OfficePackageAssociated.PackageAssociated);
        }
        /// <summary>
        /// Keyed by ModuleId; Add throws if two selected wrappers carry the same id.
        /// </summary>
        private Dictionary<int, Module> GetSelectedModules()
        {
            Dictionary<int, Module> dicSelectedModules = new Dictionary<int, Module>();
            if (m_ocModuleWrappers == null) return dicSelectedModules;
            if (m_ocModuleWrappers.Count == 0) return dicSelectedModules;
            foreach (ModuleWrapper modWrapper in m_ocModuleWrappers) 
            { 
                if (modWrapper == null || modWrapper.ModuleAssociated == null) continue;
                if (!modWrapper.IsSelected) continue;
                dicSelectedModules.Add(modWrapper.ModuleAssociated.ModuleId, modWrapper.ModuleAssociated);
            }
            return dicSelectedModules;
        }
        /// <summary>
        /// A package qualifies only when each module it contains is in dicModules; packages with no
        /// modules never qualify. With P = {A, B} and selected {A}, P is left out; with selected
        /// {A, B, C}, P is returned.
        /// </summary>
        private List<OfficePackage> GetOfficePackagesFromModules(Dictionary<int, Module> dicModules)
        {
            List<OfficePackage> lstOfficePackages = new List<OfficePackage>();
            if (dicModules == null) return lstOfficePackages;
            if (dicModules.Count == 0) return lstOfficePackages;
            if (m_ocOfficePackageWrappers == null) return lstOfficePackages;
            if (m_ocOfficePackageWrappers.Count == 0) return lstOfficePackages;
            foreach (OfficePackageWrapper officePackWrapper in m_ocOfficePackageWrappers) 
            {
                if (officePackWrapper == null || officePackWrapper.OfficePackageAssociated == null) continue;
                Dictionary<string, Module> dicModulesBasedOnPackage = GetModulesBasedOnPackage(officePackWrapper.OfficePackageAssociated.PackageAssociated);
                if (dicModulesBasedOnPackage == null || dicModulesBasedOnPackage.Count == 0) continue;
                bool bModuleNotFound = false;
                foreach (Module module in dicModulesBasedOnPackage.Values)
                {
                    if (module == null) continue;
                    if (dicModules.ContainsKey(module.ModuleId)) continue;
                    bModuleNotFound = true;
                    break; //if a module is not found then the Package is not ready to be checked.
                }
                if (bModuleNotFound) continue;
                lstOfficePackages.Add(officePackWrapper.OfficePackageAssociated);
            }
            return lstOfficePackages;
        }
        /// <summary>
        /// The module argument only gates the call; the check runs over all selected modules, so
        /// any package that has become complete, through this module or earlier ones, gets checked.
        /// </summary>
        private void CheckPackagesCompletedAfterAddModule(Module module)
        {
            if (module == null) return;
            Dictionary<int, Module> dicSelectedModules = GetSelectedModules();
            if (dicSelectedModules == null) return;
            if (dicSelectedModules.Count == 0) return;
            List<OfficePackage> lstOfficePackages = GetOfficePackagesFromModules(dicSelectedModules);
            if (lstOfficePackages == null) return;
            if (lstOfficePackages.Count == 0) return;
            foreach (OfficePackage offPackage in lstOfficePackages)
            {
                if (offPackage == null) continue;
                OfficePackageWrapper offPackWrapper = GetOfficePackageWrapper(offPackage);
                if (offPackWrapper == null) continue;
                CheckOfficePackageWrapper(offPackWrapper);
            }
        }
        /// <summary>
        /// Sets the flag before clearing so cbIsPackageSelected_Unchecked ignores these
        /// programmatic unchecks; the finally restores it on every exit path.
        /// </summary>
        private void UnchekAllOfficePackageWrapers()
        {
            try
            {
                m_bModifyOfficePackageWrappersInAutomaticState = true;
                if (m_ocOfficePackageWrappers == null) return;
                if (m_ocOfficePackageWrappers.Count == 0) return;
                foreach (OfficePackageWrapper offPackWrapper in m_ocOfficePackageWrappers) 
                {
                    if (offPackWrapper == null) continue;
                    offPackWrapper.IsSelected = false;
                }
            }
            finally
            {
                m_bModifyOfficePackageWrappersInAutomaticState = false;
            }
        }
        /// <summary>
        /// Module counterpart of the package bulk clear, suppressing the dependent-module prompt
        /// while each module is unchecked.
        /// </summary>
        private void UnchekAllModuleWrapers()
        {
            try
            {
                m_bCheckDependentModules = false;
                if (m_ocModuleWrappers == null) return;
                if (m_ocModuleWrappers.Count == 0) return;
                foreach (ModuleWrapper modWrapper in m_ocModuleWrappers)
                {
                    if (modWrapper == null) continue;
                    modWrapper.IsSelected = false;
                }
            }
            finally
            {
                m_bCheckDependentModules = true;
            }
        }
        /// <summary>
        /// Rebuilds package selection from scratch: every package is unchecked, then those whose
        /// modules are all still selected are checked again. With P = {A, B} and Q = {A},
        /// unchecking B leaves Q checked and P unchecked; if no module stays selected, the method
        /// stops after the clear.
        /// </summary>
        private void UpdateSelectedPackagesAfterUncheckModule()
        {
            UnchekAllOfficePackageWrapers();
            Dictionary<int, Module> dicSelectedModules = GetSelectedModules();
            if (dicSelectedModules == null) return;
            if (dicSelectedModules.Count == 0) return;
            List<OfficePackage> lstOfficePackages = GetOfficePackagesFromModules(dicSelectedModules);
            if (lstOfficePackages == null) return;
            if (lstOfficePackages.Count == 0) return;
            foreach (OfficePackage offPackage in lstOfficePackages) 
            {
                if (offPackage == null) continue;
                OfficePackageWrapper offPackWrapper = GetOfficePackageWrapper(offPackage);
                if (offPackWrapper == null) continue;
                CheckOfficePackageWrapper(offPackWrapper);
            }
        }
        /// <summary>
        /// Acts only when the wrapper really is selected, then selects its parents and any packages
        /// that became complete.
        /// </summary>
        private void cbIsModuleSelected_Checked(object sender, RoutedEventArgs e)
        {
            if (!(sender is CheckBox)) return;
            CheckBox cb = (CheckBox)sender;
            if (!(cb.DataContext is ModuleWrapper)) return;
            ModuleWrapper modWrapper = (ModuleWrapper)cb.DataContext;
            if (!modWrapper.IsSelected) return;
            if (modWrapper.ModuleAssociated == null) return;
            UpdateModulesAndPackageAfterAddModule(modWrapper.ModuleAssociated);
        }
        /// <summary>
        /// Children are matched by looking up each selected wrapper's module Name among the
        /// Hashtable's keys; the result holds only those selected children.
        /// </summary>
        private Hashtable GetSelectedChildModules(Hashtable htChildModules)
        {
            Hashtable htSelectedChildModules = new Hashtable();
            if (htChildModules == null) return htSelectedChildModules;
            if (htChildModules.Count == 0) return htSelectedChildModules;
            if (m_ocModuleWrappers == null) return htSelectedChildModules;
            if (m_ocModuleWrappers.Count == 0) return htSelectedChildModules;
            foreach (ModuleWrapper modWrapper in m_ocModuleWrappers) 
            {
                if (modWrapper == null || modWrapper.ModuleAssociated == null) continue;
                if (!modWrapper.IsSelected) continue;
                if (htChildModules.ContainsKey(modWrapper.ModuleAssociated.Name))
                    htSelectedChildModules.Add(modWrapper.ModuleAssociated.Name, modWrapper.ModuleAssociated);
            }
            return htSelectedChildModules;
        }
        /// <summary>
        /// Returns false only when the user answers No to the warning, leaving everything
        /// unchanged; otherwise each selected descendant of mod, at any depth, is unchecked and
        /// true is returned. No selected descendants means true without a prompt.
        /// </summary>
        private bool UnselectDependentModules(Module mod)
        {
            if (mod == null) return true;
            Hashtable htChildModules = zenraVio.Applications.ModuleManager.Instance.GetChildModulesAtAllLevels(mod);
            if (htChildModules == null) return true;
            if (htChildModules.Count == 0) return true;
            Hashtable htSelectedChildModules = GetSelectedChildModules(htChildModules);
            if (htSelectedChildModules == null) return true;
            if (htSelectedChildModules.Count == 0) return true;
            string strModules = zenraVio.Applications.ModuleManager.Instance.GetModulesList(htSelectedChildModules);
            // An empty list string skips the prompt, but the descendants below are still
            // unchecked.
            if (!String.IsNullOrEmpty(strModules))
            {
                if (MessageBox.Show(String.Format("The next selected modules depend on the '{0}' module.\n\n{1}\n\nDo you want to remove the '{0}' module?", mod.Name, strModules), "", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                    return false;
            }
            foreach (Module childModule in htSelectedChildModules.Values)
            {
                if (childModule == null) continue;
                UncheckModule(childModule);
            }
            return true;
        }
        private void cbIsModuleSelected_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!(sender is CheckBox)) return;
            CheckBox cb = (CheckBox)sender;
            if (!(cb.DataContext is ModuleWrapper)) return;
            ModuleWrapper modWrapper = (ModuleWrapper)cb.DataContext;
            if (modWrapper.ModuleAssociated == null) return;
            // With the flag false the prompt is bypassed and only the package selection is
            // recomputed.
            if (m_bCheckDependentModules)
            {
                if (!UnselectDependentModules(modWrapper.ModuleAssociated))
                {
                    // A declined prompt puts the box back to checked, marks the event handled and
                    // skips the package recomputation.
                    cb.IsChecked = true;
                    e.Handled = true;
                    return;
                }
            }
            UpdateSelectedPackagesAfterUncheckModule();
        }
        private void cbIsPackageSelected_Unchecked(object sender, RoutedEventArgs e)
        {
            // Ignored during UnchekAllOfficePackageWrapers, so only unchecks that do not come from
            // that bulk clear reach the module removal below.
            if (m_bModifyOfficePackageWrappersInAutomaticState) return;                    
            string strErrorMessage = "";
            if (!(sender is CheckBox)) return;
            CheckBox cb = (CheckBox)sender;
            if (!(cb.DataContext is OfficePackageWrapper)) return;
            OfficePackageWrapper OfficePackWrapper = (OfficePackageWrapper)cb.DataContext;
            if (OfficePackWrapper.OfficePackageAssociated == null) return;
            if (OfficePackWrapper.OfficePackageAssociated.PackageAssociated == null) return;
            if (!UncheckExlusiveModulesByPackage(OfficePackWrapper.OfficePackageAssociated.PackageAssociated, ref strErrorMessage)) 
            {
                // On refusal the reason is shown with the application's product name as caption,
                // and the box is re-checked and the event marked handled.
                MessageBox.Show(String.Format("The '{0}' Package can not be unchecked.\n\n{1}", OfficePackWrapper.OfficePackageAssociated.PackageAssociated.Name, strErrorMessage), System.Windows.Forms.Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Warning);
                cb.IsChecked = true;
                e.Handled = true;
            }
        }
        #endregion Methods (M)
    }
}
