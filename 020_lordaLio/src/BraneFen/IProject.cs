using garviNix.Model;
using lordaLio.Collections;
using lordaLio.Geometry;
using System.Collections.Generic;

namespace lordaLio.BraneFen {

	/// <summary>
	/// A project combines entity access, unit conversion, map data and unit awareness, plus
	/// sub-projects.
	/// </summary>
	public interface IProject : IEntityContainer, IEntityReader, IEntityWriter, IConvertable, IMapX, IUnitSystemAware {
		GroupCollection Groups { get; }

		/// <summary>
		/// Lets callers test for a null project object without a null reference.
		/// </summary>
		bool IsNull { get; }

		bool IsSubProject { get; }

		/// <summary>
		/// Settable, unlike IsSubProject, so callers can mark when a sub-project's content has been
		/// returned.
		/// </summary>
		bool IsSubProjectContentReturned { get; set; }

		MMCommandCollection MMCommandQueue { get; }

		/// <summary>
		/// Settable, so callers can link a sub-project to its parent.
		/// </summary>
		Project ParentProject { get; set; }

		ProjectInfo ProjectInfo { get; }

		/// <summary>
		/// Keys are sub-project names, the same names GetSubProject takes.
		/// </summary>
		IDictionary<string, Project> SubProjects { get; }

		Project GetSubProject( string name );

		/// <summary>
		/// Raised so subscribers can resolve plugin instance entities.
		/// </summary>
		event System.EventHandler<EntityResolveEventArgs> ResolveTslInst;

		ExportConfiguration ExportConfiguration { get; }

		HsbMap ExportModelX();

		/// <summary>
		/// Overload that exports only the given entities instead of the whole model.
		/// </summary>
		HsbMap ExportModelX( IEnumerable<Entity> entities );

		DictionaryObjectCollection<T> GetCollection<T>() where T : DictionaryObject;

		Element GetElement( string elementNumber );

		IEnumerable<Group> GetElementFloorGroups();

		/// <summary>
		/// External and local entities are returned by separate methods, so a caller wanting both
		/// needs both calls.
		/// </summary>
		IEnumerable<T> GetExternalEntities<T>() where T : Entity;

		IEnumerable<T> GetLocalEntities<T>() where T : Entity;

		IEnumerable<Element> GetUniqueElements();

		void LoadExtrusionProfiles();

		/// <summary>
		/// To apply the edited numbers after Edit To List Command.
		/// </summary>
		/// <param name="objectsToNumber">The list containing the objects to be numbered.</param>
		/// <param name="settings">The configuration of the numbering plugin.</param>
		/// <param name="mode">Elementwise or across all selections.</param>
		/// <param name="startNumber">The number to start numbering from.</param>
		void ApplyNumbers( IEnumerable<INumberedObject> objectsToNumber, NumberingSettings settings, NumberingMode mode, int startNumber );
	}
}
