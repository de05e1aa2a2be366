using lordaLio.BraneFen;
using lordaLio.Collections;
using CymeNex;
using System;
using System.Linq;
using System.Reflection;

namespace garviNix.Model.Resolvers
{
    /// <summary>
    /// Resolves build-master expressions.
    /// </summary>
    public class GarviNixExpressionVariableResolver : IVariableResolver
    {
        /// <summary>
        /// Gets the value of a variable with the given name, within the given context.
        /// </summary>
        /// <param name="name">The name of the variable to get the value for.</param>
        /// <param name="value">The variable's value.</param>
        /// <param name="context">The context in which the variable should be resolved.</param>
        /// <returns></returns>
        public bool TryGetValue(string name, out object value, object context = null)
        {
            // Only Entity contexts are resolved, and anything else returns false.
            if (context is Entity valueContext)
            {

                var valueObjectType = valueContext.GetType();

                // Removes brackets and spaces, so "[Element.Name]" resolves like "Element.Name".
                name = name.Trim(new[] { '[', ']', ' ' });

                if (name.Equals("IsLoose", StringComparison.OrdinalIgnoreCase))
                {
                    value = valueContext == null || valueContext.GetElement() == null;
                    return true;
                }
	            else if (name.Equals("IsDeliverable"))
	            {
		            // Unlike the other flags, this name is compared case-sensitively.
		            value = valueContext.DeliverableFloorGroup() != null;
		            return true;
	            }
	            else if (name.Equals("IsWall", StringComparison.OrdinalIgnoreCase))
                {
                    // Special case for wall.
                    value = valueContext == null || valueContext is ElementWall;
                    return true;
                }
	            else if (name.Equals("IsRoof", StringComparison.OrdinalIgnoreCase))
	            {
		            // Special case for roof.
		            value = valueContext == null || valueContext is ElementRoof;
		            return true;
	            }
				else if (ResolvePropertyValue(name, valueContext, valueObjectType, out value))
				{
					return true;
				}
			}

	        value = null;
            return false;
        }

        /// <summary>
        /// Recursively resolves a value from a value type (object variable/element/beam).
        /// </summary>
        /// <param name="propertyName">The property the element is exposing.</param>
        /// <param name="valueObject">The value being used.</param>
        /// <param name="valueObjectType">The Type of the value.</param>
        /// <param name="value">The resolved value.</param>
        /// <returns></returns>
        private bool ResolvePropertyValue(string propertyName, object valueObject, Type valueObjectType, out object value)
        {
            // Only the first path segment is handled here, and the rest is passed to the recursive
            // call. Example: "Element.Group.Name" resolves "Element" first.
            var splits = propertyName.Split(new[] { '.' }, 2);
            var objName = splits[0];

            object resolvedValueObject = null;

            // Check for Element and Group because these are defined per TSL instance, not globally.
	        if (valueObject is Entity e)
	        {
		        // A missing element or group counts as resolved with a null value, so no deeper
		        // path segment is read.
		        if (objName.Equals("Element", StringComparison.OrdinalIgnoreCase))
		        {
			        var element = e.GetElement();
			        resolvedValueObject = element;
			        if (element == null)
			        {
				        value = element;
				        return true;
			        }
		        }
		        else if (objName.Equals("Group", StringComparison.OrdinalIgnoreCase))
		        {
			        var group = GetEntityGroup(e);
			        resolvedValueObject = group;
			        if (group == null)
			        {
				        value = group;
				        return true;
			        }
		        }
	        }

	        PropertyInfo foundProperty = null;

			if (resolvedValueObject == null)
            {
	            if (objName.Equals("IsWall", StringComparison.OrdinalIgnoreCase) && valueObject is Element)
	            {
                    // Support for a generic IsWall attribute on elements.
		            resolvedValueObject = valueObject is ElementWall;
	            }
	            else if (objName.Equals("IsRoof", StringComparison.OrdinalIgnoreCase) && valueObject is Element)
	            {
		            // Support for a generic IsRoof attribute on elements.
                    resolvedValueObject = valueObject is ElementRoof;
	            }
	            else { 
                // The property name is matched case-insensitively, and the first match wins. An
                // unknown name returns false, so the whole expression is treated as unresolved.
                foundProperty = valueObjectType.GetProperties(BindingFlags.Public | BindingFlags.Instance |
                                                              BindingFlags.GetProperty)
	                               .Where(p => p.Name.Equals(objName, StringComparison.OrdinalIgnoreCase))
	                               .FirstOrDefault();

                if (foundProperty == null)
                {
		            value = null;
		            return false;
                }

	            resolvedValueObject = foundProperty.GetValue(valueObject, null);

	            // A null property value ends the lookup with a null result that counts as
	            // resolved.
	            if (resolvedValueObject == null)
	            {
		            value = null;
		            return true;
	            }
                }
            }

            if (splits.Length == 1)
            {
	            value = resolvedValueObject;

                return true;
            }
            
            // Recurse.
            Type resolvedValueObjectType = foundProperty == null ? resolvedValueObject.GetType() :foundProperty.PropertyType;

            return ResolvePropertyValue(splits[1], resolvedValueObject, resolvedValueObjectType,
                        out value);
        }


		/// <summary>
		/// Get the applicable group that contains the given entity.
		/// Returns the floor group of the entity's element if there is one.
		/// Otherwise, the first deliverable container group of the entity is returned,
		/// or else the first group the entity belongs to.
		/// </summary>
		/// <param name="e">The entity to get the group for.</param>
		/// <returns>The found group, or null.</returns>
		private static Group GetEntityGroup(Entity e)
		{
			var element = e.GetElement();

			// An element's floor group takes priority over any group the entity belongs to.
			if (element?.FloorGroup != null)
			{
				return element.FloorGroup;
			}

			var groups = e.GetGroups().ToArray();
			var group = groups.FirstOrDefault(g => g.IsDeliverableContainer);

			if (group == null)
			{
				group = groups.FirstOrDefault();
			}

			return group;
		}
	}
}
