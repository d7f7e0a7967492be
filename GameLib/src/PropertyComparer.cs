/*
 * Sorts mods by one property named through a PropertyDescriptor, ascending or descending. The
 * constructor and SetPropertyAndDirection set the descriptor, build the default comparer for that
 * property's type, and store a sign that Compare multiplies with the inner result.
 */
namespace GameLib
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Globalization;

  /// <summary>
  /// Defines a IComparer for generic lists using property names.
  /// </summary>
  public class PropertyComparer<T> : IComparer<T> where T : IMod
  {
    private IComparer comparer;

    private PropertyDescriptor propertyDescriptor;

    /// <summary>
    /// Holds 1 for ascending and -1 for descending, so an inner result of 3 becomes -3 when sorting
    /// descending.
    /// </summary>
    private int reverse;

    public PropertyComparer(PropertyDescriptor property, ListSortDirection direction)
    {
      this.SetPropertyDescriptor(property);
      this.SetListSortDirection(direction);
    }

    public int Compare(T x, T y)
    {
      return (this.reverse * this.comparer.Compare(this.propertyDescriptor.GetValue(x), this.propertyDescriptor.GetValue(y)));
    }

    /// <summary>
    /// The inner comparer is rebuilt for the new property's type.
    /// </summary>
    public void SetPropertyAndDirection(PropertyDescriptor descriptor, ListSortDirection direction)
    {
      this.SetPropertyDescriptor(descriptor);
      this.SetListSortDirection(direction);
    }

    private void SetPropertyDescriptor(PropertyDescriptor descriptor)
    {
      this.propertyDescriptor = descriptor;
      Type comparerConstructor = typeof(Comparer<>).MakeGenericType(descriptor.PropertyType);
      // Reads the static Default property of Comparer<PropertyType> by reflection, so values
      // compare by their own type's ordering through the non-generic IComparer.
      this.comparer = (IComparer)comparerConstructor.InvokeMember("Default", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Public, null, null, null, CultureInfo.CurrentCulture);
    }

    private void SetListSortDirection(ListSortDirection direction)
    {
      this.reverse = direction == ListSortDirection.Ascending ? 1 : -1;
    }
  }
}
