/*
 * Tags a plugin class with the product name that UpdaterPluginsManager matches,
 * case-insensitively, when choosing which plugin to create; only classes may carry it.
 */
using System;

//-------------------------------------------------------------------
namespace evmeDex
{
  [AttributeUsage(AttributeTargets.Class)]
  public class UpdaterPluginDataAttribute : Attribute
  {
    ////////////////////////////////////////////////////////////////
    public string ProductName
    {
      get;
    }

    ////////////////////////////////////////////////////////////////
    public UpdaterPluginDataAttribute(string strProductName)
    {
      ProductName = strProductName;
    }
  }
}
