/*
 * Collects export options: boolean switches for body data, sub-projects, deleted entities,
 * unreferenced collections and change-only export, plus per-type exclusion of entity content and a
 * per-content export action. The constructor turns body data, sub-projects and real-body export
 * on; the other switches start false. WithBodyData and WithoutBodyData return the same instance so
 * calls can be chained.
 */
using System;
using System.Collections.Generic;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// configure how data is exported.
    /// </summary>
    public class ExportConfiguration
    {
        /// <summary>
        /// A type with no entry counts as not excluded. Lookup is by exact type, so a subclass is
        /// not covered by its base type's entry.
        /// </summary>
        private Dictionary<Type, bool> excludeEntityContent = new Dictionary<Type, bool>();
        /// <summary>
        /// Content with no entry is treated as Include by GetExportAction.
        /// </summary>
        private Dictionary<ExportContent, ExportAction> contentExport =
           new Dictionary<ExportContent, ExportAction>();
        public ExportConfiguration()
        {
            IncludeBody = true;
            IncludeSubProjects = true;
            ExportRealBodyInsteadOf3D = true;
        }

        /// <summary>
        /// Alias that reads and writes ExportRealBodyInsteadOf3D.
        /// </summary>
        [Obsolete("Rename variable to ExportRealBodyInsteadOf3D")]
        public bool ExcludeCreatableBody
        {
            get { return ExportRealBodyInsteadOf3D; }
            set { ExportRealBodyInsteadOf3D = value; }
        }

        public bool ExportRealBodyInsteadOf3D { get; set; }

        public bool IncludeBody { get; set; }

        public bool IncludeDeletedEntities { get; set; }

        /// <summary>
        /// A null type is ignored. A later call for the same type overwrites the earlier value.
        /// </summary>
        public void ExcludeEntityContent(Type type, bool exclude)
        {
            if (type == null)
            {
                return;
            }
            excludeEntityContent[type] = exclude;
        }

        /// <summary>
        /// Each element and wall type is listed on its own because exclusion is checked by exact
        /// type.
        /// </summary>
        public void ExcludeElementContent()
        {
            ExcludeEntityContent(typeof(Element), true);
            ExcludeEntityContent(typeof(ElementWall), true);
            ExcludeEntityContent(typeof(ElementWallStickFrame), true);
            ExcludeEntityContent(typeof(ElementRoof), true);
            ExcludeEntityContent(typeof(ElementFiller.ElementGeneric), true);
            ExcludeEntityContent(typeof(ElementMulti), true);
            ExcludeEntityContent(typeof(ElementLog), true);
            ExcludeEntityContent(typeof(ElementWallSip), true);
            ExcludeEntityContent(typeof(ElementRoofSip), true);
            ExcludeEntityContent(typeof(Wall), true);
        }

        public bool IsEntityContentExcluded(Type type)
        {
            // True only when the type was registered with exclude set to true.
            return excludeEntityContent.TryGetValue(type, out bool value) && value;
        }

        /// <summary>
        /// export/import underliggende projects.
        /// </summary>
        public bool IncludeSubProjects { get; set; }

        public bool IncludeUnreferencedCollections { get; set; }



        public ExportConfiguration WithBodyData()
        {
            IncludeBody = true;
            return this;
        }
        public ExportConfiguration WithoutBodyData()
        {
            IncludeBody = false;
            return this;
        }

        public bool OnlyChanges { get; set; }

        public void SetExportAction(ExportContent content, ExportAction action)
        {
            contentExport[content] = action;
        }
        public ExportAction GetExportAction(ExportContent content)
        {
            // Unset content falls back to Include.
            if (!contentExport.TryGetValue(content, out ExportAction action))
            {
                action = ExportAction.Include;
            }
            return action;
        }
    }
}
