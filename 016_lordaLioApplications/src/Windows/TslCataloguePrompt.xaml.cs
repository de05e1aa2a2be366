/*
 * A user control that links two dependency properties to a view model held in its XAML resources
 * under the key "TslCatalogueVM". Setting TslCatalogue or CurrentTslCatalogueEntry from outside
 * pushes the value into the view model through the change callbacks. When the view model reports a
 * new CurrentCatalogueEntry, the control copies it back into its own property, which binds two-way
 * by default. The view model's Adding action is re-raised as a bubbling routed event, so ancestor
 * elements can handle it.
 */
using lordaLio.Applications.Windows.TslCataloguePromptWPF;
using lordaLio.BraneFen;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace lordaLio.Applications.Windows
{
    /// <summary>
    /// Interaction logic for TslCataloguePrompt.xaml
    /// </summary>
    public partial class TslCataloguePrompt : UserControl
    {
        public static readonly DependencyProperty TslCatalogueProperty;
        public static readonly DependencyProperty CurrentTslCatalogueEntryProperty;

        /// <summary>
        /// Holds the same instance as the resource fetched in the constructor, but the static
        /// callbacks look it up through Resources instead.
        /// </summary>
        private TslCatalogViewModel viewModel;

        /// <summary>
        /// Identifies the AddingEvent routed event.
        /// </summary>
        public static readonly RoutedEvent AddingEvent;

        /// <summary>
        /// Occurs when the value of the Adding event is raised.
        /// </summary>
        public event RoutedEventHandler Adding
        {
            add { AddHandler(AddingEvent, value); }
            remove { RemoveHandler(AddingEvent, value); }
        }

        /// <summary>
        /// The args are tagged with AddingEvent, so RaiseEvent bubbles the event from this control
        /// up through its ancestors.
        /// </summary>
        void RaiseAddingEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(TslCataloguePrompt.AddingEvent);
            RaiseEvent(newEventArgs);
        }

        public TslCatalogue TslCatalogue
        {
            get { return (TslCatalogue)GetValue(TslCatalogueProperty); }
            set { SetValue(TslCatalogueProperty, value); }
        }
        public TslCatalogueEntry CurrentTslCatalogueEntry
        {
            get { return (TslCatalogueEntry)GetValue(CurrentTslCatalogueEntryProperty); }
            set { SetValue(CurrentTslCatalogueEntryProperty, value); }
        }
        static TslCataloguePrompt()
        {
            // BindsTwoWayByDefault means a plain XAML binding sends changes made by the view model
            // back to the bound source without Mode=TwoWay.
            CurrentTslCatalogueEntryProperty = DependencyProperty.Register("CurrentTslCatalogueEntry", typeof(TslCatalogueEntry), typeof(TslCataloguePrompt), new FrameworkPropertyMetadata() { PropertyChangedCallback = OnCatalogueEntryChanged,BindsTwoWayByDefault=true});
            TslCatalogueProperty = DependencyProperty.Register("TslCatalogue", typeof(TslCatalogue), typeof(TslCataloguePrompt), new FrameworkPropertyMetadata() { PropertyChangedCallback = OnCatalogueChanged,BindsTwoWayByDefault=true});
            // Create a custom routed event by first registering a RoutedEventID
            // This event uses the bubbling routing strategy
            AddingEvent = EventManager.RegisterRoutedEvent("Adding", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TslCataloguePrompt));

            
        }
        public TslCataloguePrompt()
        {
            InitializeComponent();
            // The view model is declared in this control's XAML resources, so it can only be
            // fetched after InitializeComponent has run.
            TslCatalogViewModel vm = Resources["TslCatalogueVM"] as TslCatalogViewModel;
            viewModel = vm;
            
            // Wraps the view model's plain Action so that it surfaces as the routed Adding event.
            vm.Adding+=new System.Action(() => { RaiseAddingEvent(); });
            vm.PropertyChanged += vm_PropertyChanged;
        }
        void vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the current-entry change is mirrored here; the view model's other property
            // changes are ignored.
            if(e.PropertyName== "CurrentCatalogueEntry")
            {
                TslCatalogViewModel vm = sender as TslCatalogViewModel;
                    this.CurrentTslCatalogueEntry = vm.CurrentCatalogueEntry;
            }
        }
        private static void OnCatalogueChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != e.NewValue)
            {

                TslCataloguePrompt p = source as TslCataloguePrompt;
                // A null catalogue is not forwarded, so the view model keeps the last catalogue it
                // was given.
                if (p.TslCatalogue != null && p != null)
                
                    (p.Resources["TslCatalogueVM"] as TslCatalogViewModel).Catalogue = p.TslCatalogue;
            }
        }
        private static void OnCatalogueEntryChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != e.NewValue)
            {

                TslCataloguePrompt p = source as TslCataloguePrompt;
                // Clearing the entry to null is not pushed down, so the view model keeps its last
                // entry.
                if (p.CurrentTslCatalogueEntry != null && p != null)
                {
                    (p.Resources["TslCatalogueVM"] as TslCatalogViewModel).CurrentCatalogueEntry = p.CurrentTslCatalogueEntry;
                }
            }
        }
        

    }
    
}
