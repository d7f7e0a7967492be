/*
 * Base record for one mod: its identity (Id, Title, File, Uri) plus three rule lists (conflicts,
 * dependencies and messages) that are tested against a collection of other mods. Property setters
 * and the add and remove methods raise ModChanged with the change type and either the old value or
 * the affected rule. Owner links the mod to its game. IsActive, GetState and the FindMatching
 * methods all go through Owner, so it must be set before they are called. Equality and hashing use
 * Id alone, so two instances with the same Id are interchangeable in the collections.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Serialization;

namespace GameLib {
  [XmlInclude(typeof(ModMessage<IMod>))]
  [XmlInclude(typeof(ModDependency<IMod>))]
  [XmlInclude(typeof(ModConflict<IMod>))]
  [Serializable]
  public abstract class AbstractMod : IMod, ICloneable {

    private string id;
    private string title;
    private string file;
    private Uri uri;
    private IList<IModConflict<IMod>> conflicts = new Collection<IModConflict<IMod>>();
    private IList<IModDependency<IMod>> dependencies = new Collection<IModDependency<IMod>>();
    private IList<IModMessage<IMod>> messages = new Collection<IModMessage<IMod>>();

    /* Events */
    [field: NonSerialized]
    public event EventHandler<ModChangedEventArgs> ModChanged;

    /* Properties */
    [XmlIgnore]
    public IGame Owner { get; set; }
    /// <summary>
    /// The getter recreates the list if the field is null. The rule lists are left out of XML
    /// output, while the binary Clone copies the fields.
    /// </summary>
    [XmlIgnore]
    public IList<IModConflict<IMod>> Conflicts {
      get {
        if (conflicts == null)
          conflicts = new Collection<IModConflict<IMod>>();
        return conflicts;
      }
    }
    [XmlIgnore]
    public IList<IModDependency<IMod>> Dependencies {
      get {
        if (dependencies == null)
          dependencies = new Collection<IModDependency<IMod>>();
        return dependencies;
      }
    }
    [XmlIgnore]
    public IList<IModMessage<IMod>> Messages {
      get {
        if (messages == null)
          messages = new Collection<IModMessage<IMod>>();
        return messages;
      }
    }
    public string Id {
      get { return id; }
      set {
        string old = id;
        id = value;
        OnModChanged(new ModChangedEventArgs(ModChangeType.IdChanged, old));
      }
    }
    public string Title {
      get { return title; }
      set {
        string old = title;
        title = value;
        OnModChanged(new ModChangedEventArgs(ModChangeType.TitleChanged, old));
      }
    }
    [XmlIgnore]
    public string File {
      get { return file; }
      set {
        // Null or empty assignments are dropped without error: File keeps its previous value and
        // no event is raised.
        if (!String.IsNullOrEmpty(value)) {
          string old = file;
          file = value;
          OnModChanged(new ModChangedEventArgs(ModChangeType.FileChanged, old));
        }
      }
    }
    [XmlIgnore]
    public virtual string FileName {
      get { 
        // Returns only the last path segment of File, e.g. "Mods\Foo.dat" gives "Foo.dat". It
        // returns null when File is null.
        return Path.GetFileName(File);
      } }
    [XmlIgnore]
    public Uri Uri {
      get { return uri; }
      set {
        Uri old = uri;
        uri = value;
        OnModChanged(new ModChangedEventArgs(ModChangeType.UriChanged,old));
      }
    }
    /// <summary>
    /// The XML attribute form of Uri. Setting it goes through the Uri property, so UriChanged is
    /// still raised. A string that is not an absolute URI makes new Uri throw UriFormatException.
    /// </summary>
    [XmlAttribute("uri")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public string UriString {
      get { return (Uri != null) ? Uri.ToString() : null; }
      set {
        if (value != null)
          Uri = new Uri(value);
        else
          Uri = null;
      }
    }
    [XmlIgnore]
    public abstract ModState State {
      get;
    }
    /// <summary>
    /// Inactive mods return None without checking any rules. For active mods the checks run in
    /// priority order. For example, a mod that both conflicts with another active mod and lacks a
    /// dependency reports Conflicts. Each check fetches Owner's active list again.
    /// </summary>
    public virtual ModState GetState<T>() where T : IMod {
      if (!IsActive)
        return ModState.None;
      if (HasMatchingConflicts<T>(Owner.GetActiveMods<T>()))
        return ModState.Conflicts;
      if (HasMissingDependencies<T>(Owner.GetActiveMods<T>()))
        return ModState.Dependencies;
      if (HasMatchingMessages<T>(Owner.GetActiveMods<T>()))
        return ModState.Messages;
      return ModState.Active;
    }
    public bool Obsolete { get; set; }
    public bool Outdated { get; set; }
    public bool Patch { get; set; }
    public bool Required { get; set; }
    [XmlIgnore]
    public virtual bool IsActive {
      get {
        return Owner.IsActive(this);
      }
      set {
        if (value)
          Owner.EnableMod(this);
        else
          Owner.DisableMod(this);
      }
    }

    /// <summary>
    /// Removing before adding moves an existing equal rule to the end instead of duplicating it.
    /// The event is raised after the lock is released, so handlers do not run while the list is
    /// locked. AddDependency and AddMessage do the same.
    /// </summary>
    public void AddConflict(IModConflict<IMod> conflict) {
      lock (conflicts) {
        conflicts.Remove(conflict);
        conflicts.Add(conflict);
      }
      OnModChanged(new ModChangedEventArgs(ModChangeType.ConflictAdded, conflict));
    }
    public void AddDependency(IModDependency<IMod> dependency) {
      lock (dependencies) {
        dependencies.Remove(dependency);
        dependencies.Add(dependency);
      }
      OnModChanged(new ModChangedEventArgs(ModChangeType.DependencyAdded, dependency));
    }
    public void AddMessage(IModMessage<IMod> message) {
      lock (messages) {
        messages.Remove(message);
        messages.Add(message);
      }
      OnModChanged(new ModChangedEventArgs(ModChangeType.MessageAdded, message));
    }
    /// <summary>
    /// For each conflict that matches the list, collects the mods it hits, leaving out this mod by
    /// Id equality. The result's owner is Owner cast to IGame&lt;IMod&gt;, which is null if Owner
    /// is not of that type.
    /// </summary>
    public IModCollection<IMod> FindMatchingConflicts(IModCollection<IMod> modList) {
      IModCollection<IMod> matches = new ModCollection<IMod>(Owner as IGame<IMod>);
      foreach (IModConflict<IMod> conflict in Conflicts)
        if (conflict.Matches(modList))
          foreach (IMod mod in conflict.Match(modList, this))
            if (!mod.Equals(this))
              matches.Add(mod);
      return matches;
    }
    public IList<IModConflict<IMod>> FindConflictsWithMatches(IModCollection<IMod> modList) {
      IList<IModConflict<IMod>> matches = new Collection<IModConflict<IMod>>();
      foreach (IModConflict<IMod> conflict in Conflicts)
        if (conflict.Matches(modList))
          matches.Add(conflict);
      return matches;
    }
    /// <summary>
    /// Passes only the list to Matches, whereas FindMissingDependencies also passes this mod.
    /// </summary>
    public IList<IModDependency<IMod>> FindDependenciesWithoutMatches(IModCollection<IMod> modList) {
      IList<IModDependency<IMod>> missingMatches = new Collection<IModDependency<IMod>>();
      foreach (IModDependency<IMod> dependency in Dependencies)
        if (!dependency.Matches(modList))
          missingMatches.Add(dependency);
      return missingMatches;
    }
    public IList<IModMessage<IMod>> FindMessagesWithMatches(IModCollection<IMod> modList) {
      IList<IModMessage<IMod>> matches = new Collection<IModMessage<IMod>>();
      foreach (IModMessage<IMod> message in Messages)
        if (message.Matches(modList))
          matches.Add(message);
      return matches;
    }
    /// <summary>
    /// Reads the messages field directly rather than through the Messages property.
    /// </summary>
    public IModCollection<IMod> FindMatchingMessages(IModCollection<IMod> modList) {
      IModCollection<IMod> matches = new ModCollection<IMod>(Owner as IGame<IMod>);
      foreach (IModMessage<IMod> message in messages)
        if (message.Matches(modList, this))
          foreach (IMod mod in message.Match(modList, this))
            if (!mod.Equals(this))
              matches.Add(mod);
      return matches;
    }
    public IModCollection<IMod> FindMatchingDependencies(IModCollection<IMod> modList) {
      IModCollection<IMod> matches = new ModCollection<IMod>(Owner as IGame<IMod>);
      foreach (IModDependency<IMod> dependency in dependencies)
        if (dependency.Matches(modList, this))
          foreach (IMod mod in dependency.Match(modList, this))
            if (!mod.Equals(this))
              matches.Add(mod);
      return matches;
    }
    public IList<IModDependency<IMod>> FindMissingDependencies(IModCollection<IMod> modList) {
      IList<IModDependency<IMod>> missingMatches = new Collection<IModDependency<IMod>>();
      foreach (IModDependency<IMod> dependency in dependencies)
        if (!dependency.Matches(modList, this))
          missingMatches.Add(dependency);
      return missingMatches;
    }
    public IModConflict<IMod> GetConflict(int index) {
      return conflicts[index];
    }
    public IModDependency<IMod> GetDependency(int index) {
      return dependencies[index];
    }
    public IModMessage<IMod> GetMessage(int index) {
      return messages[index];
    }
    /// <summary>
    /// Returns true at the first pair where a conflict matches some other mod. An empty rule list,
    /// or a list containing only this mod, gives false.
    /// </summary>
    public bool HasMatchingConflicts<T>(IModCollection<T> modList) where T : IMod {
      if (conflicts.Count > 0) {
        foreach (IModConflict<IMod> conflict in conflicts)
          foreach (T mod in modList)
            if (!mod.Equals(this) && conflict.Matches(mod))
              return true;
      }
      return false;
    }
    /// <summary>
    /// Worked case: an IfMissing message whose pattern no other mod matches gives Any() false, and
    /// true != false returns true. Once such a mod is present, both sides are true and that message
    /// does not count.
    /// </summary>
    public bool HasMatchingMessages<T>(IModCollection<T> modList) where T : IMod {
      if (messages.Count > 0) {
        // A message with no file pattern counts as matching regardless of the other active mods;
        // an IfMissing message matches when no other mod of the list matches its pattern.
        foreach (IModMessage<IMod> msg in messages)
          if (String.IsNullOrEmpty(msg.FilePattern))
            return true;
          else if (msg.IfMissing != modList.Any(mod => !mod.Equals(this) && msg.Matches(mod)))
            return true;
      }
      return false;
    }
    /// <summary>
    /// True when any single dependency is met by any other mod. HasMissingDependencies is stricter
    /// and needs every dependency met.
    /// </summary>
    public bool HasMatchingDependencies<T>(IModCollection<T> modList) where T : IMod {
      if (dependencies.Count > 0) {
        foreach (IModDependency<IMod> dependency in dependencies)
          foreach (T mod in modList)
            if (!mod.Equals(this) && dependency.Matches(mod))
              return true;
      }
      return false;
    }

    /// <summary>
    /// Equality and the hash are both case-insensitive on Id under the current culture, so mods
    /// with Ids differing only in case are equal and hash alike. A null Id throws in both.
    /// </summary>
    public override bool Equals(Object obj) {
      // A null obj fails the is test and returns false.
      if (!(obj is IMod)) return false;
      return this.Equals(obj as IMod);
    }
    public bool Equals(IMod mod) {
      return this.Id.Equals(mod.Id, StringComparison.CurrentCultureIgnoreCase);
    }
    public override int GetHashCode() {
      return StringComparer.CurrentCultureIgnoreCase.GetHashCode(this.Id);
    }
    /// <summary>
    /// Each dependency needs at least one other mod that matches it. Worked case: dependencies A
    /// and B with a list matching only A leaves good false on B, so the method returns true.
    /// </summary>
    public bool HasMissingDependencies<T>(IModCollection<T> modList) where T : IMod {
      if (dependencies.Count > 0) {
        bool good;
        foreach (IModDependency<IMod> dependency in dependencies) {
          good = false;
          foreach (T mod in modList)
            if (!mod.Equals(this) && dependency.Matches(mod))
              good = true;
          if (!good)
            return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Indices at or past Count are ignored without an event. The rule is read before removal so
    /// the event can carry it.
    /// </summary>
    public void RemoveConflict(int index) {
      if (conflicts.Count > index)  {
        IModConflict<IMod> conflict = conflicts[index];
        lock (conflicts)
          conflicts.RemoveAt(index);
        OnModChanged(new ModChangedEventArgs(ModChangeType.ConflictRemoved, conflict));
      }
    }
    /// <summary>
    /// Contains and Remove rely on the rule's Equals. ConflictRemoved is raised only when something
    /// was found.
    /// </summary>
    public void RemoveConflict(IModConflict<IMod> conflict) {
      if (conflicts.Contains(conflict)) {
        lock (conflicts)
          conflicts.Remove(conflict);
        OnModChanged(new ModChangedEventArgs(ModChangeType.ConflictRemoved, conflict));
      }
    }
    public void RemoveDependency(int index) {
      if (dependencies.Count > index) {
        IModDependency<IMod> dependency = dependencies[index];
        lock (dependencies)
          dependencies.RemoveAt(index);
        OnModChanged(new ModChangedEventArgs(ModChangeType.DependencyRemoved, dependency));
      }
    }
    public void RemoveDependency(IModDependency<IMod> dependency) {
      if (dependencies.Contains(dependency)) {
        lock (dependencies)
          dependencies.Remove(dependency);
        OnModChanged(new ModChangedEventArgs(ModChangeType.DependencyRemoved, dependency));
      }
    }
    public void RemoveMessage(int index) {
      if (messages.Count > index) {
        IModMessage<IMod> message = messages[index];
        lock (messages)
          messages.RemoveAt(index);
        OnModChanged(new ModChangedEventArgs(ModChangeType.MessageRemoved, message));
      }
    }
    public void RemoveMessage(IModMessage<IMod> message) {
      if (messages.Contains(message)) {
        lock (messages)
          messages.Remove(message);
        OnModChanged(new ModChangedEventArgs(ModChangeType.MessageRemoved, message));
      }
    }
    /// <summary>
    /// Besides the rule lists, the binary round trip also copies Owner's backing field, so the
    /// owning game is serialized with the mod and must be serializable as well.
    /// </summary>
    public object Clone() {
      BinaryFormatter binFormatter = new BinaryFormatter( );
      MemoryStream mStream = new MemoryStream( );
      binFormatter.Serialize(mStream, this);
      mStream.Flush();
      mStream.Position = 0;

      return binFormatter.Deserialize(mStream);
    }
    /// <summary>
    /// ModChanged is null when nothing is subscribed, hence the check before invoking.
    /// </summary>
    protected void OnModChanged(ModChangedEventArgs eventArgs) {
      if (ModChanged != null)
        ModChanged(this, eventArgs);
    }
  }
}
