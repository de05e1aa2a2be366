/*
 * Attaches one fixed name to a class; it is not inherited by derived classes.
 */
using System;

namespace lordaLio.BraneFen
{
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
  public class CustomConstructionToolAttribute : Attribute
  {
    public CustomConstructionToolAttribute( string name )
    {
      // The name is stored exactly as given, with no check for null.
      Name = name;
    }

    public string Name { get; private set; }
  }
}
