namespace zenraVio.Reports
{
    public enum ModuleSelectedState
    {
        Both,
        Selected,
        Unselected
    }

    /// <summary>
    /// The filters below are only stored in LicensesReportFilters and handed on; no value other
    /// than the one meaning "no filter" is read anywhere.
    /// </summary>
    public enum FingerPrintsSearchState
    {
        None
    }

    public enum MaintenanceState
    {
        All
    }

    public enum ActivationState
    {
        All
    }

    public enum FPSearchFilter
    {
        All
    }

    public class ModuleFilter
    {
    }
}
