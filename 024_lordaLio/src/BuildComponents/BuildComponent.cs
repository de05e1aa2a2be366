/*
 * Defines the base for one step of a build: a derived class implements Build, and its loops call
 * ValidateAndReportBuildStep per item so progress goes out through BeforeBuildStep and a cancel on
 * the owning Builder can stop the loop. Parent links a component to the Builder holding it, which
 * is how that Builder's cancel flag reaches the component. BuildComponentEventArgs carries the
 * index, the total and the reporting component for each progress report.
 */
namespace lordaLio.BuildComponents
{
  using System;

  public abstract class BuildComponent<Buildee> : IBuildComponent<Buildee>
  {
    /// <summary>
    /// Progress events are raised every this many items (default every second item); the last item
    /// is always reported as well.
    /// </summary>
    private int buildStepCallInterval = 2;
    /// <summary>
    /// The parent's cancel flag is polled only on item indices that are multiples of this value
    /// (default 50).
    /// </summary>
    private int breakExecutionCheckInterval = 50;

    protected BuildComponent()
    {
      // Called from the base constructor, so an override runs before the derived constructor's
      // body and cannot rely on state set there.
      Initialize();
    }

    protected virtual void Initialize() 
    { 
    }

    #region Events
    public event EventHandler<BuildComponentEventArgs<Buildee>> BeforeBuildStep;
    #endregion

    #region Fields
    LogHelper logHelper;
    #endregion
    #region Properties
    public Builder<Buildee> Parent
    {
      get;
      set;
    }

    public string TranslateDescription
    {
      get;
      set;
    }

    /// <summary>
    /// False when no Parent is set, so a component used on its own is never seen as canceled.
    /// </summary>
    public bool HasParentCanceledExecution
    {
      get
      {
        if (this.Parent == null)
        {
          return false;
        }
        else
        {
          return this.Parent.Cancel;
        }
      }
    }

    protected LogHelper LogHelper
    {
      get
      {
        if (this.logHelper == null)
        {
          // The logger is keyed on the generic base type, not on the derived component type.
          this.logHelper = new LogHelper(typeof(BuildComponent<Buildee>));
        }
        
        return this.logHelper;
      }
    }

    protected int BuildStepCallInterval
    {
      get { return this.buildStepCallInterval; }
      set
      {
        // Zero is rejected as well as negatives; zero would make the modulo in
        // ValidateAndReportBuildStep divide by zero.
        if (value > 0)
        {
          this.buildStepCallInterval = value;
        }
        else
        {
          throw new ArgumentException("Value must greater than 0.");
        }
      }
    }

    protected int BreakExecutionCheckInterval
    {
      get { return this.breakExecutionCheckInterval; }
      set
      {
        // Same rule as BuildStepCallInterval, for the cancel-check modulo.
        if (value > 0)
        {
          this.breakExecutionCheckInterval = value;
        }
        else
        {
          throw new ArgumentException("Value must greater than 0.");
        }
      }
    }
    #endregion
    #region Event handlers
    protected void OnBeforeBuildStep(object sender, BuildComponentEventArgs<Buildee> e)
    {
      if (this.BeforeBuildStep != null)
      {
        this.BeforeBuildStep(sender, e);
      }
    }
    #endregion
    #region Functions
    /// <summary>
    /// Returns false only to ask the caller to stop. With check interval 50, call interval 2 and
    /// targetCount 7, cancel is checked at index 0 only and events fire at 0, 2, 4 and 6; with
    /// targetCount 8, index 7 is also reported because it is the last item.
    /// </summary>
    protected virtual bool ValidateAndReportBuildStep(int currentIndex, int targetCount)
    {
      if ((currentIndex % this.BreakExecutionCheckInterval) == 0)
      {
        if (this.HasParentCanceledExecution)
        {
          return false;
        }
      }

      if (((currentIndex % this.BuildStepCallInterval) == 0) || ((currentIndex + 1) == targetCount))
      {
        this.OnBeforeBuildStep(this, new BuildComponentEventArgs<Buildee>(currentIndex, targetCount, this));
      }

      return true;
    }
    #endregion

    #region Methods
    public abstract void Build(Buildee buildee);
    #endregion
  }
  #region BuildComponentEventArgs
  /// <summary>
  /// Progress data: zero-based ComponentIndex, ComponentCount as the total, and the reporting
  /// component.
  /// </summary>
  public class BuildComponentEventArgs<Buildee> : EventArgs
    {
        public int ComponentIndex
        {
            get;
            private set;
        }

        public int ComponentCount
        {
            get;
            private set;
        }
      public BuildComponent<Buildee> BuildComponent { get; private set; }

        public BuildComponentEventArgs(int buildComponentIndex, int componentCount, BuildComponent<Buildee> buildComponent)
        {
            this.ComponentIndex = buildComponentIndex;
            this.ComponentCount = componentCount;
            this.BuildComponent = buildComponent;
        }
    }
    #endregion
}
