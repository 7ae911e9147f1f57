/*
 * Adds a Random helper that returns one random list element; an empty list throws.
 */
using System;
using System.Collections.Generic;

namespace SYVANEX.Express.Data
{
  public static class Extensions
  {
    public static T Next<T>(this Random rnd, IList<T> list) 
    {
      return list[rnd.Next(list.Count)];
    }
  }
}
