/*
 * Coordinates a set of Builder objects behind the same Build entry point that a single component
 * has. Build raises BuildProcessStart, hands the model to the derived BuildCore, and raises
 * BuildProcessEnd in a finally block, so the end event fires even when BuildCore throws. The
 * Builders list is created on first access and is exposed by index and by enumeration.
 * SetCancelBuilders pushes one cancel flag to every Builder held, and the Register methods add
 * handlers and return the manager so calls can be chained.
 */
namespace lordaLio.BuildComponents
{
  using System;
  using System.Collections;
  using System.Collections.Generic;

  public abstract class BuildManager<Buildee> : IEnumerable<Builder<Buildee>>, IBuildComponent<Buildee>
  {
    private Builders<Buildee> builders;

    #region Constructors
    protected BuildManager()
    {
    }

    /// <summary>
    /// The Builders getter creates the list on first use, so these constructors can add to it
    /// straight away.
    /// </summary>
    protected BuildManager(IEnumerable<Builder<Buildee>> builders)
    {
      this.Builders.AddRange(builders);
    }

    protected BuildManager(params Builder<Buildee>[] builders)
    {
      this.Builders.AddRange(builders);
    }
    #endregion

    #region Events
    public event EventHandler<BuilderAnModelInfoEventArgs<Buildee>> BuildProcessStart;
    protected void OnBuildProcessStart(object sender, BuilderAnModelInfoEventArgs<Buildee> e)
    {
      if (this.BuildProcessStart != null)
      {
        this.BuildProcessStart(sender, e);
      }
    }

    public event EventHandler<BuilderAnModelInfoEventArgs<Buildee>> BuildProcessEnd;
    protected void OnBuildProcessEnd(object sender, BuilderAnModelInfoEventArgs<Buildee> e)
    {
      if (this.BuildProcessEnd != null)
      {
        this.BuildProcessEnd(sender, e);
      }
    }
    #endregion
    #region IEnumerable<Builder<Buildee>> Members

    /// <summary>
    /// Count is read again on every pass, so the loop indexes into the live list.
    /// </summary>
    public IEnumerator<Builder<Buildee>> GetEnumerator()
    {

      for (int i = 0; i < this.Builders.Count; i++)
      {
        yield return this.Builders[i];
      }
    }

    #endregion

    #region IEnumerable Members

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion

    #region Properties
    public Builder<Buildee> this[int index]
    {
      get { return this.Builders[index]; }
    }

    /// <summary>
    /// Tests only that index lies in 0..Count-1; it does not look for any particular Builder.
    /// </summary>
    public bool Contains(int index)
    {
      // Checks whether the index is in range.
      return index >= 0 && index < this.Builders.Count;
    }

    protected Builders<Buildee> Builders
    {
      get
      {
        if (this.builders == null)
        {
          this.builders = new Builders<Buildee>();
        }

        return this.builders;
      }
    }
    #endregion
    #region Methods
    /// <summary>
    /// Any exception from BuildCore still reaches the caller, but only after BuildProcessEnd has
    /// run.
    /// </summary>
    public void Build(Buildee anModelInfo)
    {
        try
        {
            OnBuildProcessStart(this, new BuilderAnModelInfoEventArgs<Buildee>(anModelInfo));
            this.BuildCore(anModelInfo);
        }
        finally
        {
            OnBuildProcessEnd(this, new BuilderAnModelInfoEventArgs<Buildee>(anModelInfo));
        }
    }

    protected abstract void BuildCore(Buildee buildee);
    #endregion

    #region Functions
    public void AddRange(IEnumerable<Builder<Buildee>> items)
    {
      this.Builders.AddRange(items);
    }

    public void AddRange(params Builder<Buildee>[] items)
    {
      this.Builders.AddRange(items);
    }

    /// <summary>
    /// Sets Cancel on each Builder now in the list; a Builder checks it before starting each
    /// component, and components poll it through HasParentCanceledExecution.
    /// </summary>
    public void SetCancelBuilders(bool cancel)
    {
      this.Builders.SetCancelBuilders(cancel);
    }
    #endregion

    #region Connectors
    /// <summary>
    /// A null handler is ignored; the manager is returned either way so calls can be chained.
    /// </summary>
    public BuildManager<Buildee> RegisterBuildProcessStart(EventHandler<BuilderAnModelInfoEventArgs<Buildee>> eventHandler)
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

    public BuildManager<Buildee> RegisterBuildProcessEnd(EventHandler<BuilderAnModelInfoEventArgs<Buildee>> eventHandler)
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
  }
}
