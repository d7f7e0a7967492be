/*
 * Ordered mod list built on BindingList, so each single change raises ListChanged. It adds lookup
 * by Id, a reflection-based property search, sorting, and import and export of plain text files
 * with one mod Id per line. Import makes each mod through Owner.CreateMod, appends it, re-sorts
 * the whole list by the requested SortType and then raises ModListImported. Export writes the Ids
 * and raises ModListExported. Sorting rearranges the underlying List<T> directly and then raises a
 * single Reset notification. Owner must be set before Import, because it supplies new mods.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace GameLib {
  [Serializable]
  public class AbstractModCollection<T> : BindingList<T>, IModCollection<T>, IModCollection, ICloneable where T : IMod{

    /* Events */
    public event EventHandler<EventArgs> ModListImported;
    public event EventHandler<EventArgs> ModListExported;

    public AbstractModCollection() : base() {}

    /* Properties */
    public IGame<T> Owner { get; protected set; }
    [XmlArray]
    public T[] ModArray {
      get { return this.ToArray(); }
      protected set {
        this.Clear();
        foreach (T mod in value)
          base.Add(mod);
      }
    }
    public SortType SortBy { get; set; }
    public DateTime Created { get; set; }
    /// <summary>
    /// The getter goes through Find, which compares with the string's Equals, so the Id must match
    /// exactly including case. It returns default(T) (null for reference types) when nothing
    /// matches. The setter removes every mod with that Id, stamps the Id onto value (raising its
    /// IdChanged) and appends it at the end.
    /// </summary>
    public T this[string id] {
      get {
        IList<T> matches = this.Find("Id", id);
        if (matches.Count > 0)
          return matches[0];
        return default(T);
      }
      set {
        IList<T> matches = this.Find("Id", id);
        foreach (T mod in matches)
          base.Remove(mod);
        value.Id = id;
        this.Add(value);
      }
    }

    /* Methods */
    public virtual int Export(string textFile) {
      return Export(textFile, false);
    }
    /// <summary>
    /// Without overwrite, an existing file throws. The writer then appends only to a file that does
    /// not exist yet, so both paths start fresh. Ids are separated by newlines with none after the
    /// last, so mods a, b, c write three lines.
    /// </summary>
    public virtual int Export(string textFile, bool overwrite) {
      if (!overwrite  && File.Exists(textFile))
        throw new IOException(textFile + " exists and was not overwritten");
      int count = 0;
      using (StreamWriter writer = new StreamWriter(textFile, !overwrite)) {
        using (TextWriter syncedWriter = TextWriter.Synchronized(writer)) {
          foreach (T mod in this) {
            if (count > 0)
              syncedWriter.WriteLine();
            syncedWriter.Write(mod.Id);
            count++;
          }
        }
      }
      OnModListExported(new EventArgs());
      return count;
    }
    public virtual IModCollection<T> Find(string field, object value) {
      return Find(field, value, false);
    }
    /// <summary>
    /// The property is looked up on each mod's runtime type, so an empty list never checks the
    /// field name. Plain mode uses value.Equals on the boxed property value, so the types must
    /// match; for example, an int 5 will not equal a long 5. Regex mode calls ToString on both the
    /// pattern value and the property value.
    /// </summary>
    public virtual IModCollection<T> Find(string field, object value, bool regex) {
      IModCollection<T> matches = new ModCollection<T>(Owner);
      Regex matcher = null;
      if (regex)
        matcher = new Regex(value.ToString());
      foreach (T mod in this) {
        Type modType = mod.GetType( );
        PropertyInfo property = modType.GetProperty(field);
        if (property == null)
          throw new MemberAccessException("Cannot locate field " + field);

        if (regex) {
          if (matcher.IsMatch(property.GetValue(mod, null).ToString()))
            matches.Add(mod);
        }
        else {
          if (value.Equals(property.GetValue(mod, null)))
            matches.Add(mod);
        }
      }
      return matches;
    }
    /// <summary>
    /// Each addition raises ListChanged. The caller should take the array from the source before
    /// calling, because the list is cleared first.
    /// </summary>
    public void FromArray(T[] mods) {
      this.Clear();
      foreach (T mod in mods)
        base.Add(mod);
    }
    /// <summary>
    /// Each mod is checked against the whole collection and skips itself by Id equality.
    /// </summary>
    public bool HasMatchingConflicts() {
      foreach (T mod in this)
        if (mod.HasMatchingConflicts(this))
          return true;
      return false;
    }
    public bool HasMatchingDependencies() {
      foreach (T mod in this)
        if (mod.HasMatchingDependencies(this))
          return true;
      return false;
    }
    public bool HasMatchingMessages() {
      foreach (T mod in this)
        if (mod.HasMatchingMessages(this))
          return true;
      return false;
    }
    public virtual int Import(string textFile) {
      return Import(textFile, SortType.ActualOrder, null);
    }
    public virtual int Import(string textFile, SortType sortBy) {
      return Import(textFile, sortBy, null);
    }
    public virtual int Import(string dir, string searchPattern, SortType sortBy) {
      if (!Directory.Exists(dir) || dir == null)
        throw new DirectoryNotFoundException("Import directory not found");

      List<T> newMods = new List<T>();

      // Only the top directory is searched, using GetFiles wildcards such as "*.txt".
      string[] modFiles = Directory.GetFiles(dir, searchPattern, SearchOption.TopDirectoryOnly);
      int count = 0;
      
      //Bulk of method locked
      lock (this.Items) {
        //Go through all files and create mod objects
        foreach (string modFile in modFiles) {
          T newMod = Owner.CreateMod();
          // Example: "C:\Mods\Foo.dat" gives Id "Foo.dat", Title "Foo" and File set to the full
          // path.
          newMod.Id = Path.GetFileName(modFile);
          newMod.File = modFile;
          newMod.Title = Path.GetFileNameWithoutExtension(modFile);
          this.Add(newMod);
          newMods.Add(newMod);
          count++;
        }
        // Sorts the whole collection, including mods that were present before this import.
        SortMods(sortBy, dir);
      }
      OnModListImported(new EventArgs());
      return count;
    }
    public virtual int Import(string textFile, SortType sortBy, string dir) {
      int count = 0;
      if (!File.Exists(textFile))
        throw new FileNotFoundException("Import file " + textFile + " not found", textFile);

      // Every line becomes a mod, including blank ones, and Id keeps the line exactly as written.
      string[] lines = File.ReadAllLines(textFile);
      List<T> newMods = new List<T>();
      //Bulk of method locked
      lock (this.Items) {
        //Go through all lines and create mod objects
        foreach (string line in lines) {
          T newMod = Owner.CreateMod();
          string fileName = null;
          // A dir is joined with a backslash, so lines are taken as names relative to it; without
          // dir each line is used as the path.
          if (dir != null)
            fileName = dir + "\\" + line;
          else
            fileName = line;
          newMod.Id = line;
          newMod.Title = Path.GetFileNameWithoutExtension(line);
          newMod.File = fileName;
          this.Add(newMod);
          newMods.Add(newMod);
          count++;
        }
        SortMods(sortBy,dir);
      }
      OnModListImported(new EventArgs());
      return count;
    }
    /// <summary>
    /// If otherMod is absent, IndexOf returns -1, so thisMod is inserted at 0 and 0 is returned. In
    /// InsertBefore, the same case calls Insert(-1), which throws ArgumentOutOfRangeException.
    /// </summary>
    public int InsertAfter(T thisMod, T otherMod) {
      int index = this.IndexOf(otherMod);
      this.Insert(index+1, thisMod);
      return index+1;
    }
    public int InsertBefore(T thisMod, T otherMod) {
      int index = this.IndexOf(otherMod);
      this.Insert(index, thisMod);
      return index;
    }
    /// <summary>
    /// The Id is compared case-insensitively, so this can find mods that the Id indexer misses.
    /// </summary>
    public bool ContainsMod(T thisMod) {
      foreach (T mod in this) {
        if (thisMod.Id.Equals(mod.Id, StringComparison.CurrentCultureIgnoreCase))
          return true;
      }
      return false;
    }
    /// <summary>
    /// Only the first mod with a matching Id is removed. Returning right away stops the foreach
    /// before it would continue over a modified list.
    /// </summary>
    public void RemoveMod(T thisMod) {      
      foreach (T mod in this) {
        if (thisMod.Id.Equals(mod.Id, StringComparison.CurrentCultureIgnoreCase)) {
          this.Remove(mod);
          return;
        }
      }
    }
    public virtual void SortMods() {
      SortMods(this.SortBy);
    }
    public virtual void SortMods(SortType sortBy) {
      SortMods(sortBy, null);
    }
    public virtual void SortMods(SortType sortBy, string dir){
      List<T> list;
      lock (this.Items) {
        // The cast holds because the default Collection<T> constructor wraps a new List<T>.
        // Sorting it directly raises no per-item events, which is why Reset is raised afterwards.
        // SortType values without a case, such as ActualOrder, leave the order unchanged but still
        // raise Reset.
        list = (List<T>) this.Items;
        switch (sortBy) {
        case SortType.FileName:
          list.Sort(new ModFileComparer<T>(ModFileComparisonType.FileName, false));
          break;
        case SortType.FileNameReverse:
          list.Sort(new ModFileComparer<T>(ModFileComparisonType.FileName, true));
          break;
        case SortType.TimeModified:
          if (dir == null)
            list.Sort(new ModFileComparer<T>(ModFileComparisonType.TimeModified, false));
          else
            list.Sort(new ModFileComparer<T>(ModFileComparisonType.TimeModified, dir, false));
          break;
        case SortType.TimeModifiedReverse:
          if (dir == null)
            list.Sort(new ModFileComparer<T>(ModFileComparisonType.TimeModified, true));
          else
            list.Sort(new ModFileComparer<T>(ModFileComparisonType.TimeModified, dir, true));
          break;
        }
      }
      this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1)); 
    }
    /// <summary>
    /// Copies the current items into a new array, so later changes to the list do not affect it.
    /// </summary>
    public T[] ToArray() {
      return this.Items.ToArray();
    }
    public virtual object Clone() {
      BinaryFormatter binFormatter = new BinaryFormatter( );
      MemoryStream mStream = new MemoryStream( );
      binFormatter.Serialize(mStream, this);
      mStream.Flush();
      mStream.Position = 0;

      return binFormatter.Deserialize(mStream);
    }

    protected void OnModListImported(EventArgs eventArgs) {
      if (ModListImported != null)
        ModListImported(this, eventArgs);
    }
    protected void OnModListExported(EventArgs eventArgs) {
      if (ModListExported != null)
        ModListExported(this, eventArgs);
    }
  }
}
