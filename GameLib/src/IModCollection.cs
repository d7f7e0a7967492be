namespace GameLib
{
  using System;
  using System.Collections.Generic;
  using System.Xml.Serialization;

  /// <summary>
  /// Provides the properties and methods of a generic list of mods.
  /// </summary>
  public interface IModCollection : ICloneable
  {
    /// <summary>
    /// Both events pass plain EventArgs and carry no import or export details.
    /// </summary>
    event EventHandler<EventArgs> ModListImported;

    event EventHandler<EventArgs> ModListExported;

    /// <summary>
    /// Gets or sets a value indicating how the list will be sorted.
    /// </summary>
    /// <value>The sort type.</value>
    SortType SortBy { get; set; }

    /// <summary>
    /// Gets or sets the file creation time.
    /// </summary>
    /// <value>The time in which the list was created.</value>
    DateTime Created { get; set; }

    /// <summary>
    /// Exports the list of mods to a text file.
    /// </summary>
    /// <param name="textFile">The text file in which the list will be exported to.</param>
    /// <returns>The number of mods exported.</returns>
    int Export(string textFile);

    /// <summary>
    /// Exports the list of mods to a text file.
    /// </summary>
    /// <param name="textFile">The text file in which the list will be exported to.</param>
    /// <param name="overwrite">'True' if an existing file will be overwritten, otherwise 'false'.</param>
    /// <returns>The number of mods exported.</returns>
    int Export(string textFile, bool overwrite);

    /// <summary>
    /// Gets a value indicating whether this list has mods with matching conflicts.
    /// </summary>
    /// <returns>'True' if any mod has conflicts, otherwise 'false'.</returns>
    bool HasMatchingConflicts();

    /// <summary>
    /// Gets a value indicating whether this list has mods with matching dependencies.
    /// </summary>
    /// <returns>'True' if any mod have conflicts, otherwise 'false'.</returns>
    bool HasMatchingDependencies();

    /// <summary>
    /// Gets a value indicating whether this list has mods with matching messages.
    /// </summary>
    /// <returns>'True' if any mod have conflicts, otherwise 'false'.</returns>
    bool HasMatchingMessages();

    /// <summary>
    /// Imports files from a folder into the mod list.
    /// </summary>
    /// <param name="dir">The directory.</param>
    /// <param name="searchPattern">The search pattern.</param>
    /// <param name="sortBy">The sort by.</param>
    /// <returns>The number of files imported.</returns>
    int Import(string dir, string searchPattern, SortType sortBy);

    /// <summary>
    /// Imports the list of mods stored in a text file.
    /// </summary>
    /// <param name="textFile">The text file where the list of mods are to be found.</param>
    /// <returns>The number of mods imported.</returns>
    int Import(string textFile);

    /// <summary>
    /// Imports the list of mods stored in a text file and sorts the collection according to the supplied sort type.
    /// </summary>
    /// <param name="textFile">The text file where the list of mods are to be found.</param>
    /// <param name="sortBy">The sort type. </param>
    /// <returns>The number of mods imported.</returns>
    int Import(string textFile, SortType sortBy);

    /// <summary>
    /// Imports the list of mods stored in a text file and sorts the collection according to the supplied sort type.
    /// </summary>
    /// <param name="textFile">The text file where the list of mods are to be found.</param>
    /// <param name="dir">The game install directory. Used if the mods have been removed from the harddrive.</param>
    /// <param name="sortBy">The sort type. </param>
    /// <returns>The number of mods imported.</returns>
    int Import(string textFile, SortType sortBy, string dir);

    /// <summary>
    /// Takes the same SortType values as Import.
    /// </summary>
    void SortMods(SortType sortBy);

    /// <summary>
    /// The dir argument plays the same part as in Import with a folder: it gives the folder where
    /// the mod files are looked up.
    /// </summary>
    void SortMods(SortType sortBy, string dir);
  }

  /// <summary>
  /// Adds typed access to the untyped collection: list access by index, lookup by id through
  /// this[string], and an owning game.
  /// </summary>
  public interface IModCollection<T> : IModCollection, IList<T>, ICloneable where T : IMod
  {
    /// <summary>
    /// Gets the owner game.
    /// </summary>
    /// <value>The owner game.</value>
    IGame<T> Owner { get; }

    /// <summary>
    /// Gets the mods array.
    /// </summary>
    /// <value>The mods array.</value>
    [XmlArray]
    T[] ModArray { get; }

    /// <summary>
    /// Gets or sets the <see cref="T"/> with the specified id.
    /// </summary>
    /// <value>
    /// The <see cref="T"/>.
    /// </value>
    T this[string id] { get; set; }

    /// <summary>
    /// Finds the specified field.
    /// </summary>
    /// <param name="field">The field.</param>
    /// <param name="value">The value.</param>
    /// <returns>A collection of matching mods.</returns>
    IModCollection<T> Find(string field, object value);

    /// <summary>
    /// Finds the specified field.
    /// </summary>
    /// <param name="field">The field.</param>
    /// <param name="value">The value.</param>
    /// <param name="regex">if set to <c>true</c> [regex].</param>
    /// <returns>A collection of matching mods.</returns>
    IModCollection<T> Find(string field, object value, bool regex);

    /// <summary>
    /// Adds the values in the specified array to the collection.
    /// </summary>
    /// <param name="mods">The array of mods to add.</param>
    void FromArray(T[] mods);

    /// <summary>
    /// Inserts a mod after the other mod given.
    /// </summary>
    /// <param name="thisMod">The mod to insert.</param>
    /// <param name="otherMod">The mod to insert the first mod after.</param>
    /// <returns>The new index.</returns>
    int InsertAfter(T thisMod, T otherMod);

    /// <summary>
    /// Inserts a mod before the other mod given.
    /// </summary>
    /// <param name="thisMod">The mod to insert.</param>
    /// <param name="otherMod">The mod to insert the first mod before.</param>
    /// <returns>The new index.</returns>
    int InsertBefore(T thisMod, T otherMod);

    /// <summary>
    /// Determines whether the inner collection contains the mod given.
    /// </summary>
    /// <param name="thisMod">The mod.</param>
    /// <returns>
    /// 	<c>true</c> if the collection contains the mod; otherwise, <c>false</c>.
    /// </returns>
    bool ContainsMod(T thisMod);

    /// <summary>
    /// Removes the given mod from the inner collection.
    /// </summary>
    /// <param name="thisMod">The mod.</param>
    void RemoveMod(T thisMod);

    /// <summary>
    /// Exports the inner collection of mods to an array.
    /// </summary>
    /// <returns>An array of mods.</returns>
    T[] ToArray();
  }
}
