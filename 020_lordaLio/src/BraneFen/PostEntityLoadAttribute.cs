/*
 * Declares an empty internal attribute that carries no data and is visible only inside its
 * assembly.
 */
using System;

namespace lordaLio.BraneFen
{
  internal class PostEntityLoadAttribute : Attribute
  {
  }
}
