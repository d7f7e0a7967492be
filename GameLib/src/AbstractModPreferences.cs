namespace GameLib
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Globalization;
  using System.IO;
  using System.Xml;

  /// <summary>
  /// Base class for the mod preferences.
  /// </summary>
  public abstract class AbstractModPreferences : IModPreferences
  {
    #region IModPreferences Members

    /// <summary>
    /// Gets or sets the dom document.
    /// </summary>
    /// <remarks>
    /// A dom document holding the mod preferences.
    /// </remarks>
    public virtual XmlDocument DomDocument { get; protected set; }

    /// <summary>
    /// Gets the file path.
    /// </summary>
    public virtual string FilePath { get; set; }

    /// <summary>
    /// Gets a value indicating whether the file path is valid.
    /// </summary>
    /// <value>
    /// <c>true</c> if [file path is valid]; otherwise, <c>false</c>.
    /// </value>
    public virtual bool FilePathIsValid
    {
      // A valid path is non-empty, rooted and ends in ".xml" in any case. For example,
      // "C:\prefs\mod.xml" and "C:\prefs\MOD.XML" pass, while "prefs\mod.xml" and
      // "C:\prefs\mod.txt" fail.
      get
      {
        if (string.IsNullOrEmpty(this.FilePath))
        {
          return false;
        }
        else if (!Path.IsPathRooted(this.FilePath))
        {
          // Relative paths are rejected, so the result never depends on the working directory.
          return false;
        }
        else if (!Path.HasExtension(this.FilePath))
        {
          return false;
        }
        else if (!Path.GetExtension(this.FilePath).Equals(".xml", StringComparison.CurrentCultureIgnoreCase))
        {
          return false;
        }

        return true;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is loaded.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is loaded; otherwise, <c>false</c>.
    /// </value>
    public virtual bool IsLoaded { get { return !(this.DomDocument == null); } }

    /// <summary>
    /// Gets or sets a value indicating the rating of the mod.
    /// </summary>
    /// <value>The rating of the mod.</value>
    /// <remark>
    /// Value indicates -1 (recommended uninstall) to 5 (favorite mod).
    /// </remark>
    public virtual int Rating
    {
      get
      {
        // An empty value reads as the default rating of -1. Reading creates the rating element if
        // it is missing, which the next Save writes.
        string value = this.GetPreferenceElement("rating").InnerText;
        if (string.IsNullOrEmpty(value))
        {
          // Default rating is -1.
          return -1;
        }

        // int.Parse throws on non-numeric text. Numbers outside -1 to 5 fall back to -1 instead of
        // throwing.
        int intValue = int.Parse(value, CultureInfo.CurrentCulture);

        // Guard against invalid values.
        return ValidateRating(intValue) ? intValue : -1;
      }

      set
      {
        // Unlike the getter, the setter throws on out-of-range values such as 6 or -2.
        if (!ValidateRating(value))
        {
          throw new IntegerOutOfRangeException(value);
        }

        this.GetPreferenceElement("rating").InnerText = value.ToString(CultureInfo.CurrentCulture);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating this mod's ignored conflicts.
    /// </summary>
    public virtual IList<string> IgnoredConflictPatterns
    {
      get
      {
        IList<string> conflicts = new Collection<string>();
        // Each read builds a fresh list, so adding to the returned list does not change the
        // document.
        foreach (XmlElement conflict in this.GetPreferenceElement("ignored-conflict-patterns").GetElementsByTagName("ignored-conflict-pattern"))
        {
          conflicts.Add(conflict.InnerText);
        }

        return conflicts;
      }

      set
      {
        // The setter appends to the existing patterns rather than replacing them. A null or empty
        // value changes nothing.
        if (value != null)
        {
          foreach (string conflict in value)
          {
            XmlElement element = this.DomDocument.CreateElement("ignored-conflict-pattern");
            element.InnerText = conflict;
            this.GetPreferenceElement("ignored-conflict-patterns").AppendChild(element);
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating  this mod's ignored dependencies.
    /// </summary>
    public virtual IList<string> IgnoredDependencyPatterns
    {
      get
      {
        IList<string> dependencies = new Collection<string>();
        foreach (XmlElement dependency in this.GetPreferenceElement("ignored-dependency-patterns").GetElementsByTagName("ignored-dependency-pattern"))
        {
          dependencies.Add(dependency.InnerText);
        }

        return dependencies;
      }

      set
      {
        // Appends like the conflict setter; earlier dependency patterns are kept.
        if (value != null)
        {
          foreach (string dependency in value)
          {
            XmlElement element = this.DomDocument.CreateElement("ignored-dependency-pattern");
            element.InnerText = dependency;
            this.GetPreferenceElement("ignored-dependency-patterns").AppendChild(element);
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating  this mod's ignored messages.
    /// </summary>
    public virtual IList<string> IgnoredMessagePatterns
    {
      get
      {
        IList<string> messages = new Collection<string>();
        foreach (XmlElement message in this.GetPreferenceElement("ignored-message-patterns").GetElementsByTagName("ignored-message-pattern"))
        {
          messages.Add(message.InnerText);
        }

        return messages;
      }

      set
      {
        // Appends like the conflict setter; earlier message patterns are kept.
        if (value != null)
        {
          foreach (string message in value)
          {
            XmlElement element = this.DomDocument.CreateElement("ignored-message-pattern");
            element.InnerText = message;
            this.GetPreferenceElement("ignored-message-patterns").AppendChild(element);
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the ordering information.
    /// </summary>
    public virtual IModOrderingInformation OrderingInformation
    {
      get
      {
        // Parse the xml preference element.
        XmlElement orderingInfo = this.GetOrderingInformation();

        // GetOrderingInformation first creates any missing child elements, so the [0] lookups find
        // an element. int.Parse throws when the index or priority text is empty or not a number.
        IModOrderingInformation modOrderingInfo = new ModOrderingInformation(
          orderingInfo.GetElementsByTagName("group")[0].InnerText,
          int.Parse(orderingInfo.GetElementsByTagName("index")[0].InnerText, CultureInfo.CurrentCulture),
          int.Parse(orderingInfo.GetElementsByTagName("priority")[0].InnerText, CultureInfo.CurrentCulture));

        // Parse the load-before element.
        foreach (XmlNode node in orderingInfo.GetElementsByTagName("load-before")[0].ChildNodes)
        {
          // Only "pattern" children count; other content of load-before and load-after is skipped.
          if (node.NodeType.Equals(XmlNodeType.Element) && node.Name.Equals("pattern"))
          {
            modOrderingInfo.LoadBefore.Add(node.InnerText);
          }
        }

        // Parse the load-after element.
        foreach (XmlNode node in orderingInfo.GetElementsByTagName("load-after")[0].ChildNodes)
        {
          if (node.NodeType.Equals(XmlNodeType.Element) && node.Name.Equals("pattern"))
          {
            modOrderingInfo.LoadAfter.Add(node.InnerText);
          }
        }

        return modOrderingInfo;
      }

      set
      {
        // A null value leaves the document unchanged.
        if (value != null)
        {
          XmlElement orderingInfo = this.GetOrderingInformation();
          orderingInfo.GetElementsByTagName("group")[0].InnerText = value.Group;
          orderingInfo.GetElementsByTagName("index")[0].InnerText = value.Index.ToString(CultureInfo.CurrentCulture);
          orderingInfo.GetElementsByTagName("priority")[0].InnerText = value.Priority.ToString(CultureInfo.CurrentCulture);

          // Append each LoadBefore pattern.
          XmlNode nodeLoadBefore = orderingInfo.GetElementsByTagName("load-before")[0];
          // Patterns are appended, so setting this twice keeps the earlier load-before and
          // load-after patterns alongside the new ones.
          foreach (string loadBefore in value.LoadBefore)
          {
            // Append the LoadBefore node.
            XmlElement element = this.DomDocument.CreateElement("pattern");
            element.InnerText = loadBefore;
            nodeLoadBefore.AppendChild(element);
          }

          // Append each LoadAfter pattern.
          XmlNode nodeLoadAfter = orderingInfo.GetElementsByTagName("load-after")[0];
          foreach (string loadAfter in value.LoadAfter)
          {
            // Append the LoadAfter node.
            XmlElement element = this.DomDocument.CreateElement("pattern");
            element.InnerText = loadAfter;
            nodeLoadAfter.AppendChild(element);
          }
        }
      }
    }
    #endregion

    /// <summary>
    /// Validates the ratings.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>True if the value is a proper rating value, otherwise false.</returns>
    public static bool ValidateRating(int value)
    {
      // Valid ratings run from -1 to 5 inclusive. For example, -1, 0 and 5 pass, while -2 and 6
      // fail.
      int minRating = -1;
      int maxRating = 5;

      if (value < minRating || value > maxRating)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Load the saved mod preferences.
    /// </summary>
    public virtual void Load()
    {
      // Without a document, one with an empty "preferences" root is started, so an invalid path
      // or a file that does not exist yet leaves preferences to read and set.
      if (this.DomDocument == null)
      {
        this.DomDocument = new XmlDocument();
        this.DomDocument.AppendChild(this.DomDocument.CreateElement("preferences"));
      }

      // The file is read only once it exists; Save writes it.
      if (this.FilePathIsValid && File.Exists(this.FilePath))
      {
        using (FileStream fileStream = new FileStream(this.FilePath, FileMode.Open))
        {
          // With no resolver, external DTDs and entities are not fetched while loading.
          this.DomDocument.XmlResolver = null;
          this.DomDocument.Load(fileStream);
        }
      }
    }

    /// <summary>
    /// Save the mod preferences.
    /// </summary>
    public virtual void Save()
    {
      // Save needs only a loaded document and a non-empty path, a looser rule than the
      // FilePathIsValid check that Load uses.
      if (!this.IsLoaded || string.IsNullOrEmpty(this.FilePath))
      {
        return;
      }

      this.DomDocument.Save(this.FilePath);
    }

    /// <summary>
    /// Gets the ordering information element.
    /// </summary>
    /// <returns>A XML element containing the mod ordering information.</returns>
    private XmlElement GetOrderingInformation()
    {
      XmlElement element = this.GetPreferenceElement("ordering-information");
      // Each missing child is created empty and existing ones are kept, so this can run on every
      // access.
      if (element.GetElementsByTagName("index")[0] == null)
      {
        element.AppendChild(this.DomDocument.CreateElement("index"));
      }

      if (element.GetElementsByTagName("group")[0] == null)
      {
        element.AppendChild(this.DomDocument.CreateElement("group"));
      }

      if (element.GetElementsByTagName("priority")[0] == null)
      {
        element.AppendChild(this.DomDocument.CreateElement("priority"));
      }

      if (element.GetElementsByTagName("load-before")[0] == null)
      {
        element.AppendChild(this.DomDocument.CreateElement("load-before"));
      }

      if (element.GetElementsByTagName("load-after")[0] == null)
      {
        element.AppendChild(this.DomDocument.CreateElement("load-after"));
      }

      return element;
    }

    /// <summary>
    /// Gets a preference element.
    /// </summary>
    /// <param name="name">The name of the element to get.</param>
    /// <returns>The XML element.</returns>
    private XmlElement GetPreferenceElement(string name)
    {
      // Ensure that the preference are loaded.
      if (!this.IsLoaded)
      {
        // Preferences load lazily, on the first access to any element.
        this.Load();
      }

      // Only the first element with this name is used. Descendants at any depth count, not just
      // direct children of the root.
      XmlNodeList nodes = this.DomDocument.DocumentElement.GetElementsByTagName(name);

      if (nodes != null && nodes.Count > 0)
      {
        return (XmlElement)nodes[0];
      }

      // A missing element is created under the root, so reading a preference changes the document.
      XmlElement element = this.DomDocument.CreateElement(name);
      this.DomDocument.DocumentElement.AppendChild(element);
      return element;
    }
  }
}
