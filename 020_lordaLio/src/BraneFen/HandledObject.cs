/*
 * Base for objects that carry a Handle, an owner container, a parent project, a unit system and
 * tags. Construction swaps a null handle for a new one, and SetHandle accepts a new handle only
 * before the object joins a real project. Changing ParentProject raises
 * ObjectBeingRemovedFromProject while the old project is still set, then raises
 * ObjectAddedToProject after the new one is stored, skipping the event for Project.NullProject.
 * Owner falls back to the parent project, and the tag methods forward to a TagContainer.
 */
using lordaLio.Collections;
using NLog;
using System;
using System.Collections.Generic;

namespace lordaLio.BraneFen
{
    public abstract class HandledObject : IConvertable, ITagable, IUnitSystemAware
    {
        private static Logger logger = LogManager.GetLogger("lordaLio.BraneFen.HandledObject");
        private Handle handle;
        private IEntityContainer owner;

        public string HostId { get; set; } = "";
        protected TagContainer TagContainer { get; set; } = new TagContainer();

        public HandledObject()
            : this(new Handle())
        { }

        public HandledObject(Handle handle)
        {
            // A handle whose IsNull is true, including Handle.NullHandle passed up from derived
            // constructors, is replaced, so the constructor never stores a null handle.
            if (handle.IsNull)
                handle = new Handle();
            this.handle = handle;
        }

        public Handle Handle
        {
            get { return handle; }
            internal set { handle = value; }
        }

        public void SetHandle(Handle handle)
        {
            // Null handles are rejected, and any handle is rejected once the object belongs to a
            // project other than the null project.
            if (handle == null || handle.IsNull)
            {
                throw new ArgumentNullException("Handle should not be null calling SetHandle on '" + this.GetType() + "'.");
            }
            if (parentProject != null && !parentProject.IsNull)
            {
                throw new InvalidOperationException(string.Format("Handle '{0}' cannot be set to a '{1}' because it already belongs to a ParentProject.", handle, GetType()));
            }
            this.handle = handle;
        }

        /// <summary>
        /// Setting this to null restores the fallback to ParentProject.
        /// </summary>
        internal IEntityContainer Owner
        {
            get
            {
                // With no owner set, the current parent project is used.
                if (owner == null)
                { return parentProject; }

                return owner;
            }
            set
            {
                owner = value;
            }
        }

        protected virtual void FromMap(HsbMap map)
        {
        }

        public abstract HsbMap ToMap();
        public abstract HsbMap ToUpdateMap();

        public abstract void Convert(UnitSystem toUnitSystem);

        Project parentProject = Project.NullProject;
        public Project ParentProject
        {
            get
            {
                return parentProject;
            }
            internal set
            {
                // Assigning the same project returns early and raises neither event.
                if (parentProject == value)
                    return;

                // Remove previous supreme Parent reference if supreme Parent is not NullProject.
                // There is no use to remove references for NullProject because 
                // NullProject cannot be substituted with another supreme Parent.
                if (parentProject != null && !parentProject.IsNull)
                { OnObjectBeingRemovedFromProject(); }
                // The field is stored between the two events, so removal handlers still see the
                // old ParentProject and added handlers see the new one.
                parentProject = value;
                if (parentProject != Project.NullProject)
                { OnObjectAddedToProject(); }
            }
        }
        public event EventHandler ObjectAddedToProject;
        public event EventHandler ObjectBeingRemovedFromProject;

        protected virtual void OnObjectAddedToProject()
        {
            if (ObjectAddedToProject != null)
                ObjectAddedToProject(this, EventArgs.Empty);
        }
        protected virtual void OnObjectBeingRemovedFromProject()
        {
            if (ObjectBeingRemovedFromProject != null)
                ObjectBeingRemovedFromProject(this, EventArgs.Empty);
        }

        /// <summary>
        /// Objects start with Project.DefaultUnitSystem until UnitSystem is assigned.
        /// </summary>
        private UnitSystem unitSystem = Project.DefaultUnitSystem;
        public LengthUnit LengthUnit { get { return unitSystem.LengthUnit; } }
        public AngleUnit AngleUnit { get { return unitSystem.AngleUnit; } }
        public UnitSystem UnitSystem { get { return unitSystem; } set { unitSystem = value; } }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Both methods delegate to object, so equality stays by reference and is not based on
            // the handle.
            return base.Equals(obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Adds a tag for this object
        /// </summary>
        public void AddTag(string tag)
        {
            // Tag operations forward to the protected TagContainer, which derived classes can
            // replace through its setter.
            TagContainer.AddTag(tag);
        }

        /// <summary>
        /// Removes an existing tag for this object
        /// </summary>
        public void DeleteTag(string tag)
        {
            TagContainer.DeleteTag(tag);
        }

        /// <summary>
        /// Removes all existing tags from this object
        /// </summary>
        public void ClearTags()
        {
            TagContainer.ClearTags();
        }

        public bool HasTag(string tag)
        {
            return TagContainer.HasTag(tag);
        }

        /// <summary>
        /// Gets a list of all tags assigned to this object
        /// </summary>
        public IEnumerable<string> Tags()
        {
            return TagContainer.Tags();
        }
    }
}
