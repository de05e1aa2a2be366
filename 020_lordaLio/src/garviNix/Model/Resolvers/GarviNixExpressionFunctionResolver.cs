using CymeNex;
using lordaLio.BraneFen;
using lordaLio.Collections;
using System;
using System.Linq;

namespace garviNix.Model.Resolvers
{

    /// <summary>
    /// Resolves build-master expressions that have been written using functions.
    /// </summary>
    public class GarviNixExpressionFunctionResolver : IFunctionResolver
    {

        /// <summary>
        /// Gets the value of a function with the specified name, and parameters.
        /// </summary>
        /// <param name="name">The name of the function.</param>
        /// <param name="parameters">An array of the parameters of the function.</param>
        /// <param name="context">The context in which the function should be resolved.</param>
        /// <param name="value">The value of the function with the given name and parameters.</param>
        /// <returns>True if the function could be resolved, otherwise false.</returns>
        public bool TryGetValue(string name, object[] parameters, out object value, object context = null)
        {
	        // Every recognised function with a valid parameter count returns true, even when the
	        // lookup finds nothing. In that case the value falls back to the default or to false.
	        if (name.Equals("Map", StringComparison.OrdinalIgnoreCase))
            {
                if (parameters.Length == 2)
                {
                    // First parameter is path, second is default value.

                    var defaultValue = parameters[1];
                    value = defaultValue;

                    // A context that is not an Entity, or an entity without a map, gives the
                    // default value.
                    if (context is Entity e && e.Map != null)
                    {
                        string path = parameters[0].ToString();
                        value = e.Map.GetValueAtPath(path);

                        // If result is invalid, return default value.

                        if (value == null)
                        {
                            value = defaultValue;
                        }
                    }

                    return true;
                }
            }
            else if (name.Equals("MapX", StringComparison.OrdinalIgnoreCase))
            {
                if (parameters.Length == 2)
                {
                    // First parameter is the path, second is default value.
                    var defaultValue = parameters[1];
                    value = defaultValue;

                    if (context is IMapX ent)
                    {
                        // The path is split only at the first dot, so "Sub.a.b" reads "a.b" from
                        // the sub map "Sub". A path with no dot gives the default value.
                        var splits = parameters[0].ToString().Split(new[] { '.' }, 2);
                        if (splits.Length == 2)
                        {
                            string subMapName = splits[0];

                            if (ent.ContainsMapX(subMapName))
                            {
                                string valuePath = splits[1];

                                value = ent.SubMapX(subMapName).GetValueAtPath(valuePath);

                                // If result is invalid, return default value.
                                if (value == null)
                                {
                                    value = defaultValue;
                                }
                            }
                        }
                    }

                    return true;

                }
            }
            else if (name.Equals("PropertySet", StringComparison.OrdinalIgnoreCase))
            {
                if (parameters.Length == 2)
                {
                    // First parameter is propertySetName, second is default value.

                    var defaultValue = parameters[1];
                    value = defaultValue;

                    if (context is Entity e)
                    {
                        // The text before the first dot names the property set, and the rest is
                        // the path inside it.
                        var splits = parameters[0].ToString().Split(new[] { '.' }, 2);
                        if (splits.Length == 2)
                        {
                            string propertySetName = splits[0];
                            string valuePath = splits[1];
                            if (e.ContainsPropertySet(propertySetName))
                            {
                                HsbMap propertySet = e.GetPropertySet(propertySetName);
                                value = propertySet.GetValueAtPath(valuePath);

                                // If result is invalid, return default value.
                                if (value == null)
                                {
                                    value = defaultValue;
                                }
                            }
                        }
                    }

                    return true;
                }
            }

	        else if (name.Equals("TslProperty", StringComparison.OrdinalIgnoreCase))
	        {
		        if (parameters.Length == 2)
		        {
			        var defaultValue = parameters[1];
			        value = defaultValue;

			        if (context is TslInstance tsl)
			        {
				        // Names are compared case-sensitively, and the first matching property
				        // wins. A null property value is returned as it is, not replaced by the
				        // default.
				        var props = tsl.Properties.Where(p => p.Name == parameters[0].ToString());
				        if (props.Any())
				        {
							value = props.First().Value;
						}
			        }

			        return true;
                }
	        }
            else if (name.Equals("HasPropertySet", StringComparison.OrdinalIgnoreCase))
            {
                // Set before the parameter count is checked, so a wrong count still leaves the out
                // value defined when false is returned.
                value = false;
                if (parameters.Length == 1)
                {
                    // First parameter is propertySetName

                    if (context is Entity e)
                    {
                        string propertySetName = parameters[0].ToString();
                        value = e.ContainsPropertySet(propertySetName);
                    }
                    return true;
                }
            }
            else if (name.Equals("HasMapX", StringComparison.OrdinalIgnoreCase))
            {
                value = false;
                if (parameters.Length == 1)
                {
                    // First parameter is the name of the MapX.

                    if (context is IMapX e)
                    {
                        string propertySetName = parameters[0].ToString();
                        value = e.ContainsMapX(propertySetName);
                    }
                    return true;
                }
            }
            else if (name.Equals("HasTag", StringComparison.OrdinalIgnoreCase))
            {
                // A wrong parameter count or a non-Entity context still returns true with the
                // value false.
                value = false;
                if (context is Entity e && parameters.Length == 1)
                {
                    // First parameter is tag.

                    string tag = parameters[0].ToString();
                    value = e.HasTag(tag);
                }
                return true;
            }

            // Unknown names, and known names with the wrong parameter count, return false.
            value = null;
            return false;
        }
    }
}
