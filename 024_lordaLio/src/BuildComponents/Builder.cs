/*
 * Runs its BuildComponents one after another on a single model. It times each component in debug
 * logs and raises events before and after every component, plus start, end and cancel events for
 * the whole run. Adding a component to Builders sets its Parent to this Builder and forwards its
 * BeforeBuildStep reports through BeforeIncrementBuildStep, and removing it undoes both. The
 * Cancel flag is shared with the components: Build checks it before each component, and a
 * component sees it through HasParentCanceledExecution. Register methods and SetCancel return the
 * Builder so calls can be chained.
 */
namespace lordaLio.BuildComponents
{
  using System;

  public class Builder<Buildee> : IBuildComponent<Buildee>
  {
     private LogHelper logHelper;
    private BuildComponents<Buildee> builders;

    public Builder()
    {
      // The handlers are attached before Initialize runs, so components that an override adds
      // there are wired up too.
      this.Builders.ItemAdded += new EventHandler(Builders_ItemAdded);
      this.Builders.ItemRemoved += new EventHandler(Builders_ItemRemoved);
      
      this.Initialize();
    }

    /// <summary>
    /// Treats the event sender as the removed component, clears its Parent and stops forwarding its
    /// progress events.
    /// </summary>
    void Builders_ItemRemoved(object sender, EventArgs e)
    {
      (sender as BuildComponent<Buildee>).Parent = null;
      (sender as BuildComponent<Buildee>).BeforeBuildStep -= buildComponent_BeforeIncrementBuildStep;
    }

    /// <summary>
    /// Treats the event sender as the added component; setting Parent is what lets the component
    /// see this Builder's Cancel flag.
    /// </summary>
    void Builders_ItemAdded(object sender, EventArgs e)
    {
      (sender as BuildComponent<Buildee>).Parent = this;
      (sender as BuildComponent<Buildee>).BeforeBuildStep += new EventHandler<BuildComponentEventArgs<Buildee>>(buildComponent_BeforeIncrementBuildStep);
    }

    /// <summary>
    /// Re-raises the component's progress report, keeping the component as sender.
    /// </summary>
    private void buildComponent_BeforeIncrementBuildStep(object sender, BuildComponentEventArgs<Buildee> e)
    {
      if (this.BeforeIncrementBuildStep != null)
      {
        this.BeforeIncrementBuildStep(sender, e);
      }
    }
    protected LogHelper LogHelper
    {
      get
      {
        if (this.logHelper == null)
        {
          this.logHelper = new LogHelper(typeof(Builder<Buildee>));
        }
        return this.logHelper;
      }
    }

    protected virtual void Initialize()
    {
    }

    #region Events
    public event EventHandler<BuildComponentEventArgs<Buildee>> BeforeIncrementBuildStep;
    public event EventHandler<BuildComponentEventArgs<Buildee>> BeforeBuildComponentExecute;
    public event EventHandler<BuildComponentEventArgs<Buildee>> AfterBuildComponentExecute;
    public event EventHandler<BuilderAnModelInfoEventArgs<Buildee>> BuildProcessStart;
    public event EventHandler<BuilderAnModelInfoEventArgs<Buildee>> BuildProcessEnd;
    public event EventHandler BuildProcessCanceled;
    #endregion

    #region Properties

    /// <summary>
    /// Build never resets this, so once it is set every later Build cancels before its first
    /// component until SetCancel(false) is called.
    /// </summary>
    public bool Cancel { get; set; }
    public BuildComponents<Buildee> Builders
    {
      get
      {
        if (this.builders == null)
        {
          this.builders = new BuildComponents<Buildee>();
        }
        return this.builders;
      }
    }
    #endregion

    #region Event handlers

    protected void OnBeforeBuildComponentExecute(object sender, BuildComponentEventArgs<Buildee> e)
    {
      if (this.BeforeBuildComponentExecute != null)
      {
        this.BeforeBuildComponentExecute(sender, e);
      }
    }

    protected void OnAfterBuildComponentExecute(object sender, BuildComponentEventArgs<Buildee> e)
    {
      if (this.AfterBuildComponentExecute != null)
      {
        this.AfterBuildComponentExecute(sender, e);
      }
    }

    protected void OnBuildProcessStart(object sender, BuilderAnModelInfoEventArgs<Buildee> e)
    {
      if (this.BuildProcessStart != null)
      {
        this.BuildProcessStart(sender, e);
      }
    }

    protected void OnBuildProcessEnd(object sender, BuilderAnModelInfoEventArgs<Buildee> e)
    {
      if (this.BuildProcessEnd != null)
      {
        this.BuildProcessEnd(sender, e);
      }
    }

    protected void OnBuildProcessCanceled(object sender, EventArgs e)
    {
      if (this.BuildProcessCanceled != null)
      {
        this.BuildProcessCanceled(sender, e);
      }
    }
    #endregion
    #region Connectors
    public Builder<Buildee> RegisterBeforeBuildComponentExecute(EventHandler<BuildComponentEventArgs<Buildee>> eventHandler)
    {
      if ((eventHandler == null))
      {
        return this;
      }
      else
      {
        this.BeforeBuildComponentExecute += eventHandler;
        return this;
      }
    }

    public Builder<Buildee> RegisterBeforeIncrementBuildStep(EventHandler<BuildComponentEventArgs<Buildee>> eventHandler)
    {
      if ((eventHandler == null))
      {
        return this;
      }
      else
      {
        this.BeforeIncrementBuildStep += eventHandler;
        return this;
      }
    }

    public Builder<Buildee> RegisterAfterBuildComponentExecute(EventHandler<BuildComponentEventArgs<Buildee>> eventHandler)
    {
      if ((eventHandler == null))
      {
        return this;
      }
      else
      {
        this.AfterBuildComponentExecute += eventHandler;
        return this;
      }
    }

    public Builder<Buildee> RegisterBuildProcessCanceled(EventHandler eventHandler)
    {
      if ((eventHandler == null))
      {
        return this;
      }
      else
      {
        this.BuildProcessCanceled += eventHandler;
        return this;
      }
    }

    public Builder<Buildee> RegisterBuildProcessStart(EventHandler<BuilderAnModelInfoEventArgs<Buildee>> eventHandler)
    {
      if ((eventHandler == null))
      {
        return this;
      }
      else
      {
        this.BuildProcessStart += eventHandler;
        return this;
      }
    }

    public Builder<Buildee> RegisterBuildProcessEnd(EventHandler<BuilderAnModelInfoEventArgs<Buildee>> eventHandler)
    {
      if ((eventHandler == null))
      {
        return this;
      }
      else
      {
        this.BuildProcessEnd += eventHandler;
        return this;
      }
    }
    #endregion

    public Builder<Buildee> SetCancel(bool cancel)
    {
      this.Cancel = cancel;
      return this;
    }
    #region Build methods
    /// <summary>
    /// A null model returns without BuildProcessStart or any log, but the finally block still
    /// raises BuildProcessEnd with that null model.
    /// </summary>
    public void Build(Buildee anModelInfo)
    {
        try
        {
            if (anModelInfo == null)
            { return; }

            this.OnBuildProcessStart(this, new BuilderAnModelInfoEventArgs<Buildee>(anModelInfo));

            // sw times each component and is reset for every one; sw2 times the whole run.
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            System.Diagnostics.Stopwatch sw2 = new System.Diagnostics.Stopwatch();
            this.LogStart(String.Format("Start[{0}]", GetType().Name), sw2);

            // The count is read once, so the loop covers the components present when the run
            // starts.
            int compCount = Builders.Count;
            for (int i = 0; i < compCount; i++)
            {
                // Checked before each component, not during one; after the cancel event the loop
                // ends, the run's end log is still written and BuildProcessEnd still fires.
                if (Cancel)
                {
                    OnBuildProcessCanceled(this, EventArgs.Empty);
                    break;
                }
                BuildComponent<Buildee> comp = builders[i];
                string buildComponentName = comp.GetType().Name;

                this.OnBeforeBuildComponentExecute(this, new BuildComponentEventArgs<Buildee>(i, compCount, comp));

                // For i = 0 of three components of type X this logs "Start[X] 1 of 3"; the
                // position is shown one-based.
                this.LogStart(String.Format("Start[{0}] {1} of {2}", buildComponentName, i + 1, compCount), sw);
                // An exception here skips the after event and the remaining components, but
                // BuildProcessEnd still fires from the finally block.
                comp.Build(anModelInfo);
                this.LogEnd(String.Format("End[{0}] ", buildComponentName), sw);

                this.OnAfterBuildComponentExecute(this, new BuildComponentEventArgs<Buildee>(i, compCount, comp));
            }
            this.LogEnd(String.Format("End[{0}] ", GetType().Name), sw2);
        }

        finally
        {
            this.OnBuildProcessEnd(this, new BuilderAnModelInfoEventArgs<Buildee>(anModelInfo));
        }
    }
    #endregion

    /// <summary>
    /// Resets before logging so the timer measures only the work that follows.
    /// </summary>
    protected virtual void LogStart(string message, System.Diagnostics.Stopwatch sw)
    {
      sw.Reset();
      this.LogHelper.Log.Debug("{0}", message);
      sw.Start();
    }

    /// <summary>
    /// Reads the elapsed time before stopping, so the logged value covers the work since LogStart.
    /// </summary>
    protected virtual void LogEnd(string message, System.Diagnostics.Stopwatch sw)
    {
      this.LogHelper.Log.Debug("{0} Miliseconds:{1}", message, sw.ElapsedMilliseconds);

      sw.Stop();
    }
  }

  /// <summary>
  /// Carries the model being built to the start and end handlers.
  /// </summary>
  public class BuilderAnModelInfoEventArgs<Buildee> : EventArgs
    {
        public Buildee AnModelBuildInfo
        {
            get;
            private set;
        }

        public BuilderAnModelInfoEventArgs(Buildee anModelBuildInfo)
        {
            this.AnModelBuildInfo = anModelBuildInfo;
        }
    }
}
