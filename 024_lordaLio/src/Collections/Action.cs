/*
 * Kinds of change that a collection or entry can go through.
 */
namespace lordaLio.Collections
{
  using System;

  public enum Action
  {
    Added,
    Moved,
    Removed,
    Replaced,
    Cleared,
    Transformed,
    UnitConverted,
    Unknown,
  }
}
