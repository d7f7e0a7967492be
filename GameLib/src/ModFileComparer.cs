namespace GameLib
{
  using System.Collections.Generic;

  /// <summary>
  /// Defines the various ways to compare two mod files.
  /// </summary>
  public class ModFileComparer<T> : IComparer<T> where T : IMod
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ModFileComparer&lt;T&gt;"/> class.
    /// </summary>
    /// <param name="comparisonType">The type of comparison that will take place.</param>
    public ModFileComparer(ModFileComparisonType comparisonType)
    {
      this.ComparisonType = comparisonType;
      // The default is ascending. Dir stays null, so the mods' own File paths are used.
      this.Reverse = false;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ModFileComparer&lt;T&gt;"/> class.
    /// </summary>
    /// <param name="comparisonType">The type of comparison that will take place.</param>
    /// <param name="reverse">if set to <c>true</c> comparison order is reversed.</param>
    public ModFileComparer(ModFileComparisonType comparisonType, bool reverse)
    {
      this.ComparisonType = comparisonType;
      this.Reverse = reverse;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ModFileComparer&lt;T&gt;"/> class.
    /// </summary>
    /// <param name="comparisonType">Type of the comparison.</param>
    /// <param name="dir">The folder to where the files are stored.</param>
    /// <param name="reverse">if set to <c>true</c> [reverse].</param>
    public ModFileComparer(ModFileComparisonType comparisonType, string dir, bool reverse)
    {
      this.ComparisonType = comparisonType;
      this.Dir = dir;
      this.Reverse = reverse;
    }

    /// <summary>
    /// Gets the comparison type.
    /// </summary>
    /// <value>The comparison type.</value>
    public ModFileComparisonType ComparisonType { get; protected set; }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="ModFileComparer&lt;T&gt;"/> is reversed.
    /// </summary>
    /// <value><c>true</c> if reversed; otherwise, <c>false</c>.</value>
    public bool Reverse { get; set; }

    /// <summary>
    /// Gets or sets the directory to where the files will be obtained.
    /// </summary>
    /// <value>The folder to obtain files from.</value>
    public string Dir { get; set; }

    #region IComparer<T> Members
    public int Compare(T x, T y)
    {
      string x_path, y_path;
      // When Dir names an existing folder, only each mod's file name is kept and looked up there.
      // For example, Dir "D:\backup" with File "C:\Data\a.esp" compares "D:\backup\a.esp".
      // Otherwise File is used as it is.
      if (!string.IsNullOrEmpty(this.Dir) && System.IO.Directory.Exists(this.Dir))
      {
        x_path = this.Dir + "\\" + System.IO.Path.GetFileName(x.File);
        y_path = this.Dir + "\\" + System.IO.Path.GetFileName(y.File);
      }
      else
      {
        x_path = x.File;
        y_path = y.File;
      }

      // Any comparison type not handled below leaves 0, so all mods compare as equal.
      int value = 0;
      switch (this.ComparisonType)
      {
        case ModFileComparisonType.TimeModified:
          // GetLastWriteTime returns a fixed earliest time for a missing file instead of throwing,
          // so missing files sort as oldest.
          System.DateTime x_datetime = System.IO.File.GetLastWriteTime(x_path);
          System.DateTime y_datetime = System.IO.File.GetLastWriteTime(y_path);

          value = x_datetime.CompareTo(y_datetime);
          break;
        case ModFileComparisonType.FileName:
          string x_filename = System.IO.Path.GetFileName(x_path);
          string y_filename = System.IO.Path.GetFileName(y_path);

          // Only the file names are compared, ignoring case under the current culture.
          value = string.Compare(x_filename, y_filename, System.StringComparison.CurrentCultureIgnoreCase);
          break;
      }

      // Negating the result flips the order; for example, 1 becomes -1.
      if (this.Reverse)
      {
        return -value;
      }

      return value;
    }
    #endregion
  }
}
