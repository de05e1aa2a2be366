/*
 * Exception that can carry the handle of an entity alongside the usual message and inner
 * exception.
 */
using System;

namespace lordaLio.BraneFen
{
  public class UnresolvedEntityException : Exception
  {
    public UnresolvedEntityException(){}
    public UnresolvedEntityException(string message) : base(message) { }
    public UnresolvedEntityException(string message, Exception inner) : base(message, inner) { }
    public UnresolvedEntityException(string message, string entityHandle) : base(message) 
    {
      EntityHandle = entityHandle;
    }
    public UnresolvedEntityException(string message, Exception inner, string entityHandle) : base(message, inner)
    {
      EntityHandle = entityHandle;
    }
    /// <summary>
    /// Null unless a handle-taking constructor was used. It is get-only, so it stays fixed after
    /// construction.
    /// </summary>
    public string EntityHandle { get; }
  }
}
