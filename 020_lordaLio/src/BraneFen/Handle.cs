/*
 * Parses and builds entity handle paths like "outer;inner;model|id". The rightmost segment names
 * the entity, and any earlier segments name the block references it is reached through. Parsing
 * scans right to left, so the entity segment fills id and model, and the earlier segments become
 * sub-handles ordered from nearest the entity outward. From adds a block reference to the left of
 * a path, RemoveLast drops the outermost one, and GetTransform combines the coordinate systems of
 * the resolved block references.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    public class Handle
    {
        private string modelName;

        /// <summary>
        /// RightToLeft makes the first match the rightmost segment; the optional trailing ';' is
        /// consumed with each earlier segment.
        /// </summary>
        private static Regex handleExpression = new Regex("(?<Model>[\\w\\s\\-\\.[\\]]*)\\|?(?<Id>[\\w\\$\\-]+);?", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.RightToLeft);

        /// <summary>
        /// IsNull compares full paths, so any handle whose path is empty also counts as null.
        /// </summary>
        public static readonly Handle NullHandle = new Handle() { project = Project.NullProject, id = string.Empty, fullId = string.Empty };

        /// <summary>
        /// Walks sub-handles from nearest the entity outward; the first resolved block's cloned
        /// CoordSys becomes the base and later ones are applied onto it. Returns null when no
        /// sub-handle resolves to a BlockReference, including for local handles.
        /// </summary>
        public CoordSys GetTransform(Project sourceProject) {
            CoordSys transform = null;

            foreach (Handle handle in handles) {
                BlockReference blockReference = sourceProject.ResolveEntity(handle) as BlockReference;
                
                if (blockReference != null) {
                    // Cloned so TransformBy never alters the block reference's own coordinate
                    // system.
                    CoordSys entityCoordSys = blockReference.CoordSys.Clone() as CoordSys;

                    if (transform == null)
                    {
                        transform = entityCoordSys;
                    }
                    else {
                        transform.TransformBy(entityCoordSys);
                    }
                }
            }
            
            return transform;
        }

        internal Handle(Project project, string id) : this(id)
        {
            // Runs after parsing, so a null project falls back to NullProject instead of clearing
            // the field.
            this.project = project?? Project.NullProject;
        }

        /// <summary>
        /// A fresh GUID string parses to a local handle whose id and path are that GUID.
        /// </summary>
        public Handle() : this(Guid.NewGuid().ToString()) { }

        private Project project = Project.NullProject;
        private string id = string.Empty;
        private string fullId = string.Empty;
        private List<Handle> handles = new List<Handle>();
        
        public Handle(string uid)
        {
            ParseHandle(uid);
        }

        /// <summary>
        /// Sets the fields directly without parsing. The trim drops the separator when the model is
        /// empty: null model and id "X" give "|X", trimmed to "X".
        /// </summary>
        internal Handle(string modelName, string id)
        {
            this.modelName = modelName;
            this.id = id ?? string.Empty;
            this.fullId = string.Format("{0}|{1}", modelName ?? string.Empty, id).Trim(' ', '|', ';');

            IsLocal = true;
        }

        /// <summary>
        /// Example "A;B;m|C": matches come out as "m|C", "B;", "A;", giving id "C", model "m" and
        /// sub-handles [B, A]. The full path keeps the input text unchanged.
        /// </summary>
        private void ParseHandle(string handle)
        {
            if (!string.IsNullOrEmpty(handle))
            {
                var matches = handleExpression.Matches(handle);

                id = matches[0].Groups["Id"].Value;
                modelName = matches[0].Groups["Model"].Value;
                if (matches.Count > 1)
                {
                    for (int index = 1; index < matches.Count; index++)
                    {
                        var match = matches[index];
                        var model = match.Groups["Model"].Value;
                        var innerId = match.Groups["Id"].Value;

                        handles.Add(new Handle(model, innerId));
                    }
                }
            }

            IsLocal = handles.Count == 0;
            fullId = handle??string.Empty;
        }

        internal IEnumerable<Handle> Handles { get { return handles; } }

        /// <summary>
        /// Clones this Handle and drops the last Sub-Handle.
        /// </summary>
        internal Handle RemoveLast()
        {
            // Built through the parameterless constructor, so IsLocal comes from parsing a GUID
            // rather than from the copied sub-handles.
            var clonedHandle = new Handle() { modelName = ProjectName, project = project, id = id };

            // Drops the outermost segment. For [B, A] from "A;B;m|C", the path becomes "B;m|C".
            // With no sub-handles, Take(-1) yields an empty list.
            clonedHandle.handles = handles.Take(handles.Count - 1).ToList();

            clonedHandle.fullId = string.Join(";", Enumerable.Reverse(clonedHandle.handles).Select(h => h.HandlePath)) + (clonedHandle.handles.Any() ? ";" : "") + modelName +
                        (string.IsNullOrWhiteSpace(modelName) ? "" : "|") + id;
            return clonedHandle;
        }

        /// <summary>
        /// Indicates whether this Handle refers to a local Entity
        /// </summary>
        public bool IsLocal { get; private set; }

        public Handle From(BlockReference blockReference)
        {
            // A block with no model name contributes just its id; otherwise "model|id".
            var blockHandle = blockReference.Handle.modelName == string.Empty ? blockReference.Handle.Id : string.Format("{0}|{1}", blockReference.Handle.modelName, blockReference.Handle.id);

            // Case-insensitive check against the first sub-handle; on a match the path is reused
            // rather than prefixed again.
            if (handles.Any() && handles.First().HandlePath.Equals(blockHandle, StringComparison.OrdinalIgnoreCase))
            {
                return new Handle(blockReference.ParentProject.ParentProject, fullId);
            }

            return new Handle(blockReference.ParentProject.ParentProject, string.Format("{0};{1}", blockHandle, fullId));
        }

        internal static Handle NewHandle(Project project)
        {

            // Subproject handles carry the subproject name as model and keep the NullProject
            // default.
            if (project.IsSubProject)
            {
                return new Handle(project.ProjectInfo.SubProjectName, Guid.NewGuid().ToString());
            }

            return new Handle(project, Guid.NewGuid().ToString());
        }

        internal Project Project { get { return project; } }

        public bool IsNull { get { return this == NullHandle; } }

        public string ProjectName { get { return modelName??string.Empty; } }

        public string Id { get { return id; } }

        public string HandlePath { get { return fullId; } }

        public override string ToString()
        {
            return fullId.ToString();
        }

        public override bool Equals(object obj)
        {
            return (obj != null) && (obj is Handle) && Equals(obj as Handle);
        }

        public bool Equals(Handle handle)
        {
            // Path comparison here is ordinal and case-sensitive, unlike the check in From.
            return ((object)handle != null) && handle.fullId.Equals(this.fullId);
        }

        public override int GetHashCode()
        {
            // Hashes only the id.
            return id.GetHashCode();
        }

        public static bool operator ==(Handle a, Handle b)
        {
            if (ReferenceEquals(a, b))
                return true;

            if (((object)a == null) || ((object)b == null))
                return false;

            return a.Equals(b);
        }

        public static bool operator !=(Handle a, Handle b)
        {
            return !(a == b);
        }

        public Guid ToGuid()
        {
            // Blank ids and ids that are not GUID text both map to Guid.Empty.
            if (string.IsNullOrWhiteSpace(id))
            {
                return Guid.Empty;
            }

            Guid dbguid;
            
            if(Guid.TryParse(id, out dbguid))
            {
                return dbguid;
            }

            return Guid.Empty;
        }
    }
}
