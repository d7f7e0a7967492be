using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.ComponentModel;
using System.Collections.ObjectModel;

using GameLib;
using GameLib.Fallout3;
using Peldazo.Preferences;

namespace Peldazo.Templates
{
	/// <summary>
	/// The three allowed values of a mod's type. ModNode.Type is a plain string, so nothing here
	/// enforces this list on the xml.
	/// </summary>
	public enum ModType { mod, patch, replacer }

	/// <summary>
	/// Base for conflict, dependency and message entries. Every property reads or writes the
	/// wrapped element directly, so edits go straight into the template's document, and nothing
	/// reaches disk until the template is saved.
	/// </summary>
	public abstract class AbstractMatchingNode
	{
		/// <summary>
		/// A reference to the underlying xml node used.
		/// </summary>
		[Browsable(false)]
		public XmlElement Node { get; set; }
		/// <summary>
		/// The mod that this node belongs to.
		/// </summary>
		[Browsable(false)]
		public ModNode Owner { get; set; }

		/// <summary>
		/// The file pattern relative to the data directory which should match when searching for corresponding
		/// active mods.
		/// </summary>
		[Category("Matching"), Description("The expression to match the active mods against to determine if there is a match")]
		public string FilePattern
		{
			// An absent attribute comes back as an empty string rather than null, so an entry with
			// no pattern reads as "".
			get
			{
				return Node.GetAttribute("filePattern");
			}
			set
			{
				Node.SetAttribute("filePattern", value);
			}
		}
		/// <summary>
		/// The message describing the conflict/dependency to be displayed in the message box.
		/// </summary>
		[Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Category("General"), Description("The message displayed to the user if this match exists")]
		public string Message
		{
			// The message is stored as the element's text content. Setting it replaces any child
			// nodes the element had with a single text node.
			get
			{
				return Node.InnerText;
			}
			set
			{
				Node.InnerText = value;
			}
		}
		/// <summary>
		/// Defines the priority of this matcher. The higher the priority the closer it will appear to the start of the list, so is the 
		/// opposite of the index. This is the value as stored in the xml node, and defaults to -1 if it is not set. If set it can range from 0 to 100.
		/// </summary>
		[Category("Matching"), Description("Sets the priority of this compared to other matchers with the matches")]
		public int Priority
		{
			get
			{
				// GetAttribute returns "" for a missing attribute, which maps to the default of
				// -1. Any other non-numeric text makes Convert.ToInt32 throw a FormatException.
				string priority = Node.GetAttribute("priority");
				if (priority == null || priority.Equals(""))
				{
					priority = "-1";
				}
				return Convert.ToInt32(priority);
			}
			set
			{
				// Valid values are -1 to 100 inclusive, where -1 means "unset". For example, 100
				// is accepted and 101 throws before the attribute is touched.
				if (value > 100 || value < -1)
				{
					throw new ApplicationException("Priority out of range (-1 to 100)");
				}
				Node.SetAttribute("priority", value.ToString());
			}
		}

		/// <summary>
		/// Determines whether two objects are equal based on the underlying xml node.
		/// </summary>
		/// <param name="obj">an object of any type (should be an <see cref="AbstractMatchingNode"/></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// An object of another type, or null, is not equal. Two matchers are equal only when
			// they wrap the very same XmlElement instance. XmlNode keeps reference equality, so a
			// cloned copy is not equal to its source.
			AbstractMatchingNode other = obj as AbstractMatchingNode;
			return other != null && this.Node.Equals(other.Node);
		}
		/// <summary>
		/// Returns the hashcode of the underlying xml node.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// Uses the same identity as Equals, so a hash stays stable while the element's content
			// is edited.
			return this.Node.GetHashCode();
		}
	}

	/// <summary>
	/// A conflict entry that lives inside a mod's "conflicts" element.
	/// </summary>
	public class ConflictNode : AbstractMatchingNode
	{
		public ConflictNode(ModNode owner, XmlElement element)
		{
			this.Owner = owner;
			this.Node = element;
		}
		/// <summary>
		/// Defines whether a mod that matches this conflict should be considered obsolete.
		/// </summary>
		[Category("Options"), Description("Defines whether a mod that matches this conflict should be considered obsolete")]
		public bool Obsolete
		{
			get
			{
				// Only the exact text "1" counts as true. A missing attribute, "0", "true" or any
				// other text all read as false.
				return (this.Node.GetAttribute("obsolete").Equals("1"));
			}
			set
			{
				// Always writes "1" or "0" and never removes the attribute, so false is stored
				// explicitly.
				if (value == true)
				{
					this.Node.SetAttribute("obsolete", "1");
				}
				else
				{
					this.Node.SetAttribute("obsolete", "0");
				}
			}
		}

		/// <summary>
		/// Creates a copy of this ConflictNode by cloning the underlying xml node.
		/// </summary>
		/// <returns></returns>
		public ConflictNode Copy()
		{
			// Clone is a deep copy, so it includes the message text. The copy belongs to the same
			// document but is not attached to any parent until it is added to a mod.
			return new ConflictNode(this.Owner, (XmlElement)this.Node.Clone());
		}
	}
	/// <summary>
	/// A dependency entry that lives inside a mod's "dependencies" element.
	/// </summary>
	public class DependencyNode : AbstractMatchingNode
	{
		public DependencyNode(ModNode owner, XmlElement element)
		{
			this.Owner = owner;
			this.Node = element;
		}

		/// <summary>
		/// Creates a copy of this DependencyNode by cloning the underlying xml node.
		/// </summary>
		/// <returns></returns>
		public DependencyNode Copy()
		{
			return new DependencyNode(this.Owner, (XmlElement)this.Node.Clone());
		}
	}

	/// <summary>
	/// Wraps one template file on disk. The document is loaded lazily on first access and stays in
	/// memory until File is changed or Reload is called.
	/// </summary>
	public class PeldazoTemplate
	{
		private string file;
		private XmlDocument domDocument = new XmlDocument();
		private bool loaded;

		/// <summary>
		/// Shared by every template. Create uses it to locate the schema.
		/// </summary>
		public static TemplatePreferences preferences = PeldazoPreferences.Default.TemplatePreferences;

		public PeldazoTemplate(string templatePath)
		{
			file = templatePath;
		}

		/// <summary>
		/// The number of mods. Automatically loads the PeldazoTemplate if not loaded.
		/// </summary>
		public int Count
		{
			get
			{
				// Counts "mod" elements at any depth below the root, using a case-sensitive match
				// on the tag name.
				if (!loaded) Load();

				XmlNodeList mods = domDocument.DocumentElement.GetElementsByTagName("mod");
				return mods.Count;
			}
		}
		/// <summary>
		/// The pathname on disk.
		/// </summary>
		public string File
		{
			get
			{
				return file;
			}
			set
			{
				// Changing the path throws away the in-memory document, including any unsaved
				// edits, so the next access reads the new file.
				if (loaded == true)
				{
					domDocument = new XmlDocument();
					loaded = false;
				}

				file = value;
			}
		}
		/// <summary>
		/// The directory of the path name.
		/// </summary>
		public string Dir
		{
			get
			{
				return Path.GetDirectoryName(file);
			}
		}
		/// <summary>
		/// The filename without the directory.
		/// </summary>
		public string FileName
		{
			get
			{
				return Path.GetFileName(file);
			}
		}
		/// <summary>
		/// The filename without the directory, and without the extension.
		/// </summary>
		public string FileNameNoExtension
		{
			get
			{
				return Path.GetFileNameWithoutExtension(file);
			}
		}
		/// <summary>
		/// The filename without the directory, and without the extension.
		/// </summary>
		public string Name
		{
			get
			{
				// Returns the same value as FileNameNoExtension. For example, "C:\t\order.xml"
				// gives "order".
				return Path.GetFileNameWithoutExtension(file);
			}
		}
		/// <summary>
		/// Whether the DomDocument has been loaded into memory or not.
		/// </summary>
		public bool Loaded
		{
			get
			{
				return loaded;
			}
		}
		/// <summary>
		/// Returns a reference (not a copy) of the top level DomDocument associated with this file.
		/// </summary>
		public XmlDocument DomDocument
		{
			get
			{
				// Callers get the live document, so changes made through it show up in every
				// ModNode wrapper and are written by the next Save.
				if (!loaded) Load();

				return domDocument;
			}
		}
		/// <summary>
		/// Returns a list of mod nodes as a List. Automatically loads the template if it isn't already loaded.
		/// </summary>
		public List<ModNode> Mods
		{
			get
			{
				// Builds fresh wrapper objects on each call. They are equal to earlier wrappers
				// only through the shared element, not by reference.
				if (!loaded) Load();

				List<ModNode> mods = new List<ModNode>();
				
				XmlNodeList modNodes = domDocument.DocumentElement.GetElementsByTagName("mod");
				foreach (XmlElement child in modNodes)
				{
					mods.Add(new ModNode(this, child));
				}
				return mods;
			}
		}
		/// <summary>
		/// Gets the first mod whose Id is equal to the id parameter passed in.
		/// </summary>
		public ModNode this[string id]
		{
			get
			{
				// Matches ids ignoring case under the current culture and returns the first match
				// in document order. The result is null when no mod matches.
				foreach (ModNode mod in Mods)
				{
					if (mod.Id.Equals(id, StringComparison.CurrentCultureIgnoreCase)) return mod;
				}
				return null;
			}
		}
		/// <summary>
		/// Gets the index'th mod.
		/// </summary>
		public object this[int index]
		{
			get
			{
				// Builds the whole Mods list on every call and indexes into it, so an out-of-range
				// index throws ArgumentOutOfRangeException.
				return this.Mods[index];
			}
		}

		/// <summary>
		/// Creates a new File on disk with the given path name. Sets up required attributes created and type and
		/// any required schemas.
		/// </summary>
		/// <param name="file">The path of the file to create</param>
		/// <returns>A new PeldazoTemplate bound to the created file.</returns>
		public static PeldazoTemplate Create(string file)
		{
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateElement("mods"));
			// Only the schema's source location is recorded. The document is not validated against
			// it here.
			XmlSchema schema = new XmlSchema();
			schema.SourceUri = preferences.SchemaDir + "\\" + preferences.SchemaFile;
			doc.Schemas.Add(schema);

			// Writes the creation time in local time using the xml date format.
			doc.DocumentElement.SetAttribute("created", XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local));
			doc.DocumentElement.SetAttribute("type", "mods");
			doc.DocumentElement.SetAttribute("format", PeldazoPreferences.Default.AppPreferences.TemplateFormat);
			// The file is written immediately. The returned template is not loaded yet and will
			// read this file back from disk when first used.
			doc.Save(file);
			return new PeldazoTemplate(file);
		}
		/// <summary>
		/// Copies the file on disk to a new location. Loads the file first if necessary.
		/// </summary>
		/// <param name="file">The path of the new file</param>
		/// <returns>A new PeldazoTemplate bound to the newly created file.</returns>
		public PeldazoTemplate Copy(string file)
		{
			if (!loaded) Load();
			// Writes the current in-memory state, including any unsaved edits. The copy is a
			// separate template and does not share this document.
			DomDocument.Save(file);
			return new PeldazoTemplate(file);
		}

		/// <summary>
		/// Adds a new ModNode to the template. ModNodes can be created by calling the template's CreateModNode method
		/// This method doesn't save the file.
		/// </summary>
		/// <param name="modNode">The new ModNode to add</param>
		public void Add(ModNode modNode)
			{
			// The node must have been created by this template's document, for example through
			// CreateModNode. An element from another document makes AppendChild throw. If the node
			// is already in the tree, AppendChild moves it to the end instead of duplicating it.
			DomDocument.DocumentElement.AppendChild(modNode.Node);
		}
		/// <summary>
		/// Inserts the ModNode modNode just after the ModNode refNode. This method is useful in replacing one node with another.
		/// </summary>
		/// <param name="modNode">The ModNode to insert after</param>
		/// <param name="refNode">the ModNode to insert before</param>
		public void InsertAfter(ModNode modNode, ModNode refNode)
				{
			// refNode must be a direct child of the root element, otherwise InsertAfter throws.
			DomDocument.DocumentElement.InsertAfter(modNode.Node, refNode.Node);
		}
		/// <summary>
		/// Inserts the ModNode modNode just after the XmlNode xmlNode. 
		/// </summary>
		/// <param name="modNode"></param>
		/// <param name="xmlNode"></param>
		public void InsertAfter(ModNode modNode, XmlNode xmlNode)
					{
			DomDocument.DocumentElement.InsertAfter(modNode.Node, xmlNode);
		}
		/// <summary>
		/// Inserts the ModNode modNode just before the ModNode refNode. This method is useful in replacing one node with another.
		/// </summary>
		/// <param name="modNode">The ModNode to insert before</param>
		/// <param name="refNode">the ModNode to insert after</param>
		public void InsertBefore(ModNode modNode, ModNode refNode)
				{
			// refNode must be a direct child of the root element, otherwise InsertBefore throws.
			DomDocument.DocumentElement.InsertBefore(modNode.Node, refNode.Node);
		}
		/// <summary>
		/// Inserts the ModNode modNode just before the XmlNode xmlNode.
		/// </summary>
		/// <param name="modNode"></param>
		/// <param name="xmlNode"></param>
		public void InsertBefore(ModNode modNode, XmlNode xmlNode)
				{
			DomDocument.DocumentElement.InsertBefore(modNode.Node, xmlNode);
		}
		/// <summary>
		/// Removes a mod by removing its child from the DomDocument.
		/// </summary>
		/// <param name="modNode"></param>
		public void Remove(ModNode modNode)
				{
			// Throws if the mod's element is not a direct child of the root.
			DomDocument.DocumentElement.RemoveChild(modNode.Node);
		}

		/// <summary>
		/// Finds a mod by searching the xml file for a node with matching id.
		/// </summary>
		/// <param name="id">The Id of the Mod to find</param>
		/// <returns></returns>
		public XmlNode GetModNode(string id)
		{
			if (!loaded) Load();

			// Unlike Mods and Count, this looks only at direct children of the root, and it
			// matches the element name ignoring case.
			foreach (XmlNode child in domDocument.DocumentElement.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element)
				{
					XmlElement element = (XmlElement)child;
					if (element.Name.Equals("mod", StringComparison.CurrentCultureIgnoreCase))
					{
						XmlAttribute idAttribute = element.GetAttributeNode("id");
						if (id.Equals(idAttribute.Value, StringComparison.CurrentCultureIgnoreCase))
						{
							return child;
						}
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Gets the XmlNode specified by the index, loading the template if necessary.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public XmlNode GetModNode(int index)
				{
			if (!loaded) Load();

			// Index order counts "mod" elements at any depth. Item returns null for an index out
			// of range rather than throwing.
			return domDocument.DocumentElement.GetElementsByTagName("mod").Item(index);
		}

		/// <summary>
		/// Loads a template, setting the internal domDocument variable.
		/// </summary>
		/// <param name="path"></param>
		public void Load(string path)
		{
			// A template that is already loaded ignores the path, so calling Load with a different
			// file has no effect until Reload is used or File is changed.
			if (loaded) return;

			domDocument.Load(path);
			loaded = true;
		}
		/// <summary>
		/// Loads this template (from the last known file-name).
		/// </summary>
		public void Load()
		{
			Load(file);
		}
		/// <summary>
		/// Reloads this template from disk, discarding unsaved changes.
		/// </summary>
		public void Reload()
		{
			// Clearing the flag first is what makes Load read from disk again. Without it, Load
			// would return at once.
			loaded = false;
			Load();
		}
		/// <summary>
		/// Saves the file to the specified path
		/// </summary>
		/// <param name="path"></param>
		public void Save(string path)
		{
			// A template that was never loaded is not written at all, so the file on disk keeps
			// its current contents.
			if (!loaded) return;
			domDocument.Save(path);
		}
		/// <summary>
		/// Saves the file to it's associated file
		/// </summary>
		public void Save()
		{
			Save(file);
		}

		/// <summary>
		/// Populates any active mods with information contained within this Template.
		/// </summary>
		/// <param name="mods"></param>
		/// <param name="DefaultDir"></param>
		public void Populate(IModCollection<Fallout3Mod> mods, string DefaultDir)
		{
			// Walks the direct children of the root in document order. For each "mod" element, it
			// copies the template's data onto the first installed mod whose Id equals the
			// element's id attribute. Mods with no matching entry in the template are left
			// untouched.
			if (!loaded) Load();

			XmlNodeList modNodes = domDocument.DocumentElement.ChildNodes;
			for (int i = 0; i < modNodes.Count; i++)
			{
				XmlNode mod = modNodes.Item(i);
				if (mod.NodeType == XmlNodeType.Element)
				{
					XmlElement modElement = (XmlElement)mod;
					string id = modElement.GetAttribute("id");
					IModCollection<Fallout3Mod> matching = mods.Find("Id", id);
					if (matching.Count > 0)
					{
						Fallout3Mod matchingMod = matching[0];
						if (matchingMod != null)
						{
							string title = modElement.GetAttribute("title");
							// An empty title falls back to the id without its extension. For
							// example, the id "Foo.esp" gives the title "Foo".
							if (title.Length <= 0)
							{
								title = Path.GetFileNameWithoutExtension(id);
							}
							matchingMod.Title = title;
							// The flags use the same "1"-only rule as the node properties. Each
							// flag is always overwritten, so a missing attribute clears a flag
							// that was set earlier.
							matchingMod.RequiresFose = modElement.GetAttribute("requiresFose").Equals("1");
							matchingMod.Obsolete = modElement.GetAttribute("obsolete").Equals("1");
							matchingMod.Patch = modElement.GetAttribute("patch").Equals("1");
							matchingMod.Required = modElement.GetAttribute("required").Equals("1");
							matchingMod.Conflicts.Clear();
							matchingMod.Dependencies.Clear();
							matchingMod.Messages.Clear();

							// Process conflict nodes
							XmlNodeList conflictsParentNodes = modElement.GetElementsByTagName("conflicts");
							// The mod's conflicts, dependencies and messages are replaced, so a
							// populated mod holds its template's rules once.
							for (int j = 0; j < conflictsParentNodes.Count; j++)
							{
								XmlElement parentNode = (XmlElement)conflictsParentNodes.Item(j);
								XmlNodeList conflictNodes = parentNode.GetElementsByTagName("conflict");
								
								for (int k = 0; k < conflictNodes.Count; k++)
								{
									XmlElement conflictNode = (XmlElement)conflictNodes.Item(k);
									string path = conflictNode.GetAttribute("path");
									string filePattern = conflictNode.GetAttribute("filePattern");
									string message = conflictNode.InnerText;
									bool obsolete = conflictNode.GetAttribute("obsolete").Equals("1");
									matchingMod.AddConflict(new ModConflict<IMod>(matchingMod, path, filePattern, message, obsolete));
								}
							}

							// Process dependency nodes
							XmlNodeList dependenciesParentNodes = modElement.GetElementsByTagName("dependencies");
							for (int j = 0; j < dependenciesParentNodes.Count; j++)
							{
								XmlElement parentNode = (XmlElement)dependenciesParentNodes.Item(j);
								XmlNodeList dependenciesNodes = parentNode.GetElementsByTagName("dependency");

								for (int k = 0; k < dependenciesNodes.Count; k++)
								{
									XmlElement dependencyNode = (XmlElement)dependenciesNodes.Item(k);
									string path = dependencyNode.GetAttribute("path");
									string filePattern = dependencyNode.GetAttribute("filePattern");
									string message = dependencyNode.InnerText;
									matchingMod.AddDependency(new ModDependency<IMod>(matchingMod, path, filePattern, message));
								}
							}

							// Process message nodes
							XmlNodeList messagesParentNodes = modElement.GetElementsByTagName("messages");
							for (int j = 0; j < messagesParentNodes.Count; j++)
							{
								XmlElement parentNode = (XmlElement)messagesParentNodes.Item(j);
								XmlNodeList messageNodes = parentNode.GetElementsByTagName("message");

								for (int k = 0; k < messageNodes.Count; k++)
								{
									XmlElement messageNode = (XmlElement)messageNodes.Item(k);
									string path = messageNode.GetAttribute("path");
									string filePattern = messageNode.GetAttribute("filePattern");
									string message = messageNode.InnerText;
									// Carries the same ifMissing rule that MessageNode.IfMissing
									// exposes.
									bool ifMissing = messageNode.GetAttribute("ifMissing").Equals("1");
									matchingMod.AddMessage(new ModMessage<IMod>(matchingMod, path, filePattern, message, ifMissing));
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Sorts the passed list based on the position within this template, only if the file matches.
		/// It works on the basis of bubbling up, but does insure that multiple matching mods in this template
		/// will be in the same order, but not necessarily succesfull in trying to keep them actually next to each
		/// other.
		/// If the mods file doesn't exist in the passed collection then this method does nothing.
		/// </summary>
		/// <param name="mods">A collection of mods. These must already be Active state</param>
		/// <returns>returns the number of mods that were sorted.</returns>
		public int Sort(IModCollection<Fallout3Mod> mods)
		{
			if (!loaded) Load();
			if (mods.Count <= 0) return 0;
			
			// Moves each installed mod that the template names to the front, in template order.
			// Mods the template does not name keep their relative order after them. For example,
			// with installed mods [A, B, C] and a template listing C then A, the result is [C, A,
			// B] and the method returns 2.
			XmlNodeList modNodes = domDocument.DocumentElement.ChildNodes;
			int index = 0;
			for (int i = 0; i < modNodes.Count; i++)
			{
				XmlNode mod = modNodes.Item(i);
				if (mod.NodeType == XmlNodeType.Element)
				{
					XmlElement modElement = (XmlElement)mod;
					string id = modElement.GetAttribute("id");
					IModCollection<Fallout3Mod> matching = mods.Find("Id",id);
					if (matching.Count > 0)
					{
						Fallout3Mod matchingMod = matching[0];
						if (matchingMod != null)
						{
							// Removing before inserting keeps the target index correct. The mod
							// cannot appear twice, and the positions already placed stay ahead of
							// it.
							mods.Remove(matchingMod);
							mods.Insert(index, matchingMod);
							index++;
						}
					}
				}
			}
			return index;
		}

		/// <summary>
		/// Creates a mod node within the context of the currentOm object
		/// </summary>
		/// <returns></returns>
		public ModNode CreateModNode(string id)
		{
			// The element is created in this template's document but is not attached. Call Add or
			// one of the Insert methods to put it in the tree.
			ModNode modNode = new ModNode(this, DomDocument.CreateElement("mod"));
			modNode.Owner = this;
			modNode.Id = id;
			return modNode;
		}
	}

	/// <summary>
	/// A message entry that lives inside a mod's "messages" element.
	/// </summary>
	public class MessageNode : AbstractMatchingNode
	{
		public MessageNode(ModNode owner, XmlElement element)
		{
			this.Owner = owner;
			this.Node = element;
		}
		/// <summary>
		/// Defines whether this message should only match if the pattern is not present
		/// </summary>
		[Category("Options"),Description("Causes this message to match only if the filePattern is NOT found")]
		public bool IfMissing
		{
			get
			{
				return (this.Node.GetAttribute("ifMissing").Equals("1"));
			}
			set
			{
				if (value == true)
				{
					this.Node.SetAttribute("ifMissing", "1");
				}
				else
				{
					this.Node.SetAttribute("ifMissing", "0");
				}
			}
		}

		/// <summary>
		/// Creates a copy of this MessageNode by cloning the underlying xml node.
		/// </summary>
		/// <returns></returns>
		public MessageNode Copy()
		{
			return new MessageNode(Owner, (XmlElement)Node.Clone());
		}
	}
	/// <summary>
	/// Wraps one "mod" element. All reads and writes go straight to the template's live document.
	/// </summary>
	public class ModNode
	{
		/// <summary>
		/// A reference to the underlying XmlNode of this mod node. This is the specific node within a template, not the
		/// entire document.
		/// </summary>
		public XmlElement Node { get; set; }
		/// <summary>
		/// The template that this mod is part of
		/// </summary>
		public PeldazoTemplate Owner { get; set; }

		/// <summary>
		/// A better way to get the Id than via the attribute
		/// </summary>
		public string Id
		{
			get
			{
				return Node.GetAttribute("id");
			}
			set
			{
				Node.SetAttribute("id", value);
			}
		}
		/// <summary>
		/// The Title of the mod
		/// </summary>
		public string Title
		{
			get
			{
				return Node.GetAttribute("title");
			}
			set
			{
				Node.SetAttribute("title", value);
			}
		}
		/// <summary>
		/// Does this mod require fose?
		/// </summary>
		public bool RequiresFose
		{
			get
			{
				return Node.GetAttribute("requiresFose").Equals("1");
			}
			set
			{
				if (value == true)
				{
					Node.SetAttribute("requiresFose", "1");
				}
				else
				{
					Node.SetAttribute("requiresFose", "0");
				}
			}
		}
		/// <summary>
		/// The version of FOSE that is needed for this mod to work?
		/// </summary>
		public string FoseVersion
		{
			get
			{
				return Node.GetAttribute("foseVersion");
			}
			set
			{
				Node.SetAttribute("foseVersion", value);
			}
		}
		/// <summary>
		/// What type of mod is this?
		/// </summary>
		public string Type
		{
			get
			{
				return Node.GetAttribute("type");
			}
			set
			{
				Node.SetAttribute("type", value);
			}
		}
		/// <summary>
		/// Does this mod consider itself a bug fix?
		/// </summary>
		public bool Patch
		{
			get
			{
				return Node.GetAttribute("patch").Equals("1");
			}
			set
			{
				if (value == true)
				{
					Node.SetAttribute("patch", "1");
				}
				else
				{
					Node.SetAttribute("patch", "0");
				}
			}
		}
		/// <summary>
		/// Is this mod old enough to not be updated, but not considered a patch?
		/// </summary>
		public bool Obsolete
		{
			get
			{
				return Node.GetAttribute("obsolete").Equals("1");
			}
			set
			{
				if (value == true)
				{
					Node.SetAttribute("obsolete", "1");
				}
				else
				{
					Node.SetAttribute("obsolete", "0");
				}
			}
		}
		/// <summary>
		/// Any notes that the PeldazoTemplate creator has said about this mod
		/// </summary>
		public string Notes
		{
			get
			{
				string notes = "";
				// Joins the text of every "notes" element below this mod, at any depth, with no
				// separator between them.
				foreach (XmlNode root in Node.GetElementsByTagName("notes"))
				{
					notes += root.InnerText;
				}
				return notes;
			}
			set
			{
				// The setter leaves a single "notes" element appended at the end of the mod, in place
				// of every "notes" element the getter reads. The list is live, so it is walked from
				// its end.
				XmlNodeList oldNotes = Node.GetElementsByTagName("notes");
				for (int i = oldNotes.Count - 1; i >= 0; i--)
				{
					oldNotes[i].ParentNode.RemoveChild(oldNotes[i]);
				}
				XmlElement notes = Node.OwnerDocument.CreateElement("notes");
				notes.InnerText = value;
				Node.AppendChild(notes);
			}
		}
		/// <summary>
		/// A list of ConflictNodes (as a shortcut to the full list of xmlnodes)
		/// </summary>
		public List<ConflictNode> Conflicts
		{
			get
			{
				List<ConflictNode> conflicts = new List<ConflictNode>();
				// Takes every "conflict" element under every "conflicts" element at any depth and
				// returns them in document order. The list is rebuilt on each call.
				foreach (XmlElement root in Node.GetElementsByTagName("conflicts"))
				{
					foreach (XmlElement child in root.GetElementsByTagName("conflict"))
					{
						conflicts.Add(new ConflictNode(this, child));
					}
				}
				return conflicts;
			}
		}
		/// <summary>
		/// A list of DependencyNodes (as a shortcut to the full list of xmlnodes)
		/// </summary>
		public List<DependencyNode> Dependencies
		{
			get
			{
				List<DependencyNode> dependencies = new List<DependencyNode>();
				foreach (XmlElement root in Node.GetElementsByTagName("dependencies"))
				{
					foreach (XmlElement child in root.GetElementsByTagName("dependency"))
					{
						dependencies.Add(new DependencyNode(this, child));
					}
				}
				return dependencies;
			}
		}
		/// <summary>
		/// A list of MessageNodes (as a shortcut to the full list of xmlnodes)
		/// </summary>
		public List<MessageNode> Messages
		{
			get
			{
				List<MessageNode> messages = new List<MessageNode>();
				foreach (XmlElement root in Node.GetElementsByTagName("messages"))
				{
					foreach (XmlElement child in root.GetElementsByTagName("message"))
					{
						messages.Add(new MessageNode(this, child));
					}
				}
				return messages;
			}
		}


		/// <summary>
		/// Creates the new mod.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="node"></param>
		public ModNode(PeldazoTemplate owner, XmlElement node)
		{
			this.Owner = owner;
			this.Node = node;
		}

		/// <summary>
		/// Adds a new conflict check to this mod. All nested conflicts must have the same parent
		/// </summary>
		/// <param name="conflict"></param>
		public void Add(ConflictNode conflict)
		{
			AddConflict(conflict);
		}
		/// <summary>
		/// Adds a new Dependency check to this mod. All nested dependencies must have the same parent
		/// </summary>
		/// <param name="dependency"></param>
		public void Add(DependencyNode dependency)
		{
			AddDependency(dependency);
		}
		/// <summary>
		/// Adds a new Message check to this mod. All nested messages must have the same parent.
		/// </summary>
		/// <param name="message"></param>
		public void Add(MessageNode message)
		{
			AddMessage(message);
		}
		/// <summary>
		/// Adds a new conflict check to this mod. All nested conflicts must have the same parent.
		/// Use this method to add a new conflict node to the template, specifically as a child of the ModNode.
		/// </summary>
		/// <param name="conflictNode"></param>
		public void AddConflict(ConflictNode conflictNode)
		{
			XmlNodeList root = this.Node.GetElementsByTagName("conflicts");
			XmlElement parent;
			if (root.Count > 0)
			{
				// New entries always go into the first existing "conflicts" element. A container
				// is created only when the mod has none.
				parent = (XmlElement)root[0];
			}
			else
			{
				parent = Node.OwnerDocument.CreateElement("conflicts");
				Node.AppendChild(parent);
			}
			// An entry that is already attached elsewhere is moved here rather than copied.
			parent.AppendChild(conflictNode.Node);
		}
		/// <summary>
		/// Gets the conflict specified by its position in the XmlNodeList
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public ConflictNode GetConflict(int index)
		{
			XmlNodeList root = this.Node.GetElementsByTagName("conflicts");
			if (root.Count > 0)
			{
				// The index runs across all "conflicts" containers in document order.
				int runningCount = 0;
				foreach (XmlElement parent in root)
				{
					XmlNodeList conflicts = parent.GetElementsByTagName("conflict");
					if (runningCount + conflicts.Count <= index)
					{
						runningCount += conflicts.Count;
					}
					else
					{
						int parentIndex = index - runningCount;
						return new ConflictNode(this, (XmlElement)conflicts[parentIndex]);
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Moves the node one position up
		/// </summary>
		/// <param name="conflictNode"></param>
		public void MoveConflictUp(ConflictNode conflictNode)
		{
			// Swaps the node with its previous sibling inside the same container. Any sibling node
			// counts here, including whitespace or comment nodes.
			conflictNode.Node.ParentNode.InsertBefore(conflictNode.Node, conflictNode.Node.PreviousSibling);
		}
		/// <summary>
		/// Moves the node one position down
		/// </summary>
		/// <param name="conflictNode"></param>
		public void MoveConflictDown(ConflictNode conflictNode)
		{
			// Swaps the node with its next sibling inside the same container. Any sibling node
			// counts here.
			conflictNode.Node.ParentNode.InsertAfter(conflictNode.Node, conflictNode.Node.NextSibling);
		}
		/// <summary>
		/// Moves the node one position up
		/// </summary>
		/// <param name="dependencyNode"></param>
		public void MoveDependencyUp(DependencyNode dependencyNode)
		{
			dependencyNode.Node.ParentNode.InsertBefore(dependencyNode.Node, dependencyNode.Node.PreviousSibling);
		}
		/// <summary>
		/// Moves the node one position down
		/// </summary>
		/// <param name="dependencyNode"></param>
		public void MoveDependencyDown(DependencyNode dependencyNode)
		{
			dependencyNode.Node.ParentNode.InsertAfter(dependencyNode.Node, dependencyNode.Node.NextSibling);
		}
		/// <summary>
		/// Moves the node one position up
		/// </summary>
		/// <param name="messageNode"></param>
		public void MoveMessageUp(MessageNode messageNode)
		{
			messageNode.Node.ParentNode.InsertBefore(messageNode.Node, messageNode.Node.PreviousSibling);
		}
		/// <summary>
		/// Moves the node one position down
		/// </summary>
		/// <param name="messageNode"></param>
		public void MoveMessageDown(MessageNode messageNode)
		{
			messageNode.Node.ParentNode.InsertAfter(messageNode.Node, messageNode.Node.NextSibling);
		}
		/// <summary>
		/// Removes a conflict by removing its child from the parent node
		/// </summary>
		/// <param name="index"></param>
		public void RemoveConflict(int index)
		{
			XmlNodeList root = this.Node.GetElementsByTagName("conflicts");
			if (root.Count > 0)
			{
				int runningCount = 0;
				foreach (XmlElement parent in root)
				{
					XmlNodeList conflicts = parent.GetElementsByTagName("conflict");
					if (runningCount+conflicts.Count <= index)
					{
						runningCount += conflicts.Count;
					}
					else
					{
						int parentIndex = index - runningCount;
						parent.RemoveChild(conflicts[parentIndex]);
						break;
					}
				}
			}
		}
		/// <summary>
		/// Removes a conflict by removing its child from the parent node
		/// </summary>
		/// <param name="conflictNode"></param>
		public void RemoveConflict(ConflictNode conflictNode)
		{
			// Throws if the node has no parent, for example when it was created but never added.
			conflictNode.Node.ParentNode.RemoveChild(conflictNode.Node);
		}

		/// <summary>
		/// Use this method to add a new dependency node to the template, specifically as a child of the ModNode.
		/// </summary>
		/// <param name="dependencyNode"></param>
		public void AddDependency(DependencyNode dependencyNode)
		{
			XmlNodeList root = this.Node.GetElementsByTagName("dependencies");
			XmlElement parent;
			if (root.Count > 0)
			{
				// New entries always go into the first existing "dependencies" element. A
				// container is created only when the mod has none.
				parent = (XmlElement)root[0];
			}
			else
			{
				parent = Node.OwnerDocument.CreateElement("dependencies");
				Node.AppendChild(parent);
			}
			parent.AppendChild(dependencyNode.Node);
		}
		/// <summary>
		/// Gets the Dependency specified by its position in the XmlNodeList
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public DependencyNode GetDependency(int index)
		{
			XmlNodeList root = this.Node.GetElementsByTagName("dependencies");
			if (root.Count > 0)
			{
				int runningCount = 0;
				foreach (XmlElement parent in root)
				{
					XmlNodeList dependencies = parent.GetElementsByTagName("dependency");
					if (runningCount + dependencies.Count <= index)
					{
						runningCount += dependencies.Count;
					}
					else
					{
						int parentIndex = index - runningCount;
						return new DependencyNode(this, (XmlElement)dependencies[parentIndex]);
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Removes a Dependency by removing its child from the parent node
		/// </summary>
		/// <param name="index"></param>
		public void RemoveDependency(int index)
		{
			XmlNodeList root = this.Node.GetElementsByTagName("dependencies");
			if (root.Count > 0)
			{
				int runningCount = 0;
				foreach (XmlElement parent in root)
				{
					XmlNodeList dependencies = parent.GetElementsByTagName("dependency");
					if (runningCount + dependencies.Count <= index)
					{
						runningCount += dependencies.Count;
					}
					else
					{
						int parentIndex = index - runningCount;
						parent.RemoveChild(dependencies[parentIndex]);
						break;
					}
				}
			}
		}
		/// <summary>
		/// Removes a Dependency by removing its child from the parent node
		/// </summary>
		/// <param name="dependencyNode"></param>
		public void RemoveDependency(DependencyNode dependencyNode)
		{
			dependencyNode.Node.ParentNode.RemoveChild(dependencyNode.Node);
		}

		/// <summary>
		/// Use this method to add a new message node to the template, specifically as a child of the ModNode.
		/// </summary>
		/// <param name="messageNode"></param>
		public void AddMessage(MessageNode messageNode)
		{
			XmlNodeList root = this.Node.GetElementsByTagName("messages");
			XmlElement parent;
			if (root.Count > 0)
			{
				// New entries always go into the first existing "messages" element. A container is
				// created only when the mod has none.
				parent = (XmlElement)root[0];
			}
			else
			{
				parent = Node.OwnerDocument.CreateElement("messages");
				Node.AppendChild(parent);
			}
			parent.AppendChild(messageNode.Node);
		}
		/// <summary>
		/// Gets the Message specified by its position in the XmlNodeList
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public MessageNode GetMessage(int index)
		{
			XmlNodeList root = this.Node.GetElementsByTagName("messages");
			if (root.Count > 0)
			{
				int runningCount = 0;
				foreach (XmlElement parent in root)
				{
					XmlNodeList messages = parent.GetElementsByTagName("message");
					if (runningCount + messages.Count <= index)
					{
						runningCount += messages.Count;
					}
					else
					{
						int parentIndex = index - runningCount;
						return new MessageNode(this, (XmlElement)messages[parentIndex]);
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Removes a Message by removing its child from the parent node
		/// </summary>
		/// <param name="index"></param>
		public void RemoveMessage(int index)
		{
			XmlNodeList root = this.Node.GetElementsByTagName("messages");
			if (root.Count > 0)
			{
				int runningCount = 0;
				foreach (XmlElement parent in root)
				{
					XmlNodeList messages = parent.GetElementsByTagName("message");
					if (runningCount + messages.Count <= index)
					{
						runningCount += messages.Count;
					}
					else
					{
						int parentIndex = index - runningCount;
						parent.RemoveChild(messages[parentIndex]);
						break;
					}
				}
			}
		}
		/// <summary>
		/// Removes a Message by removing its child from the parent node
		/// </summary>
		/// <param name="messageNode"></param>
		public void RemoveMessage(MessageNode messageNode)
		{
			messageNode.Node.ParentNode.RemoveChild(messageNode.Node);
		}

		/// <summary>
		/// Creates a ConflictNode within the context of the modnode and the template.
		/// </summary>
		/// <param name="filePattern"></param>
		/// <returns></returns>
		public ConflictNode CreateConflictNode(string filePattern)
		{
			// The element comes from the template's document and is left unattached until it is
			// passed to AddConflict.
			ConflictNode conflictNode = new ConflictNode(this, Owner.DomDocument.CreateElement("conflict"));
			conflictNode.Owner = this;
			conflictNode.FilePattern = filePattern;
			return conflictNode;
		}
		/// <summary>
		/// Creates a DependencyNode within the context of the modnode and the template.
		/// </summary>
		/// <param name="filePattern"></param>
		/// <returns></returns>
		public DependencyNode CreateDependencyNode(string filePattern)
		{
			DependencyNode dependencyNode = new DependencyNode(this, Owner.DomDocument.CreateElement("dependency"));
			dependencyNode.Owner = this;
			dependencyNode.FilePattern = filePattern;
			return dependencyNode;
		}
		/// <summary>
		/// Creates a MessageNode within the context of the modnode and the template.
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		public MessageNode CreateMessageNode(string message)
		{
			// The element comes from the template's document and is left unattached until it is
			// passed to AddMessage.
			MessageNode messageNode = new MessageNode(this, Owner.DomDocument.CreateElement("message"));
			messageNode.Owner = this;
			messageNode.Message = message;
			return messageNode;
		}
		/// <summary>
		/// Creates a MessageNode within the context of the modnode and the template.
		/// </summary>
		/// <param name="filePattern"></param>
		/// <param name="message"></param>
		/// <returns></returns>
		public MessageNode CreateMessageNode(string filePattern, string message)
		{
			MessageNode messageNode = CreateMessageNode(message);
			messageNode.FilePattern = filePattern;
			return messageNode;
		}


		/// <summary>
		/// Returns a copy of this modnode with the same owner.
		/// </summary>
		/// <returns></returns>
		public ModNode Copy()
		{
			// The deep clone is detached from the tree and is not equal to this node, because
			// equality is by element identity.
			return new ModNode(Owner, (XmlElement)Node.Clone());
		}

		/// <summary>
		/// Determines whether two objects are equal based on the xml nodes attached.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// Other types and null are not equal. Equality holds only when both wrappers share the
			// same element instance.
			ModNode other = obj as ModNode;
			return other != null && this.Node.Equals(other.Node);
		}
		/// <summary>
		/// Returns the hashcode of the underlying xml node.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return this.Node.GetHashCode();
		}
	}

	/// <summary>
	/// Holds one unloaded template per "*.xml" file found directly in the template folder, without
	/// looking in subfolders. The folder is read when the list is constructed.
	/// </summary>
	public class TemplateList : ObservableCollection<PeldazoTemplate>
	{
		TemplatePreferences preferences = PeldazoPreferences.Default.TemplatePreferences;

		public TemplateList()
		{
			LoadTemplateList();
		}

		public void ReloadTemplateList()
		{
			// Clears before reloading so files that were removed from the folder drop out and
			// existing ones are not listed twice. Any unsaved edits in the old template objects
			// are lost.
			this.Clear();
			LoadTemplateList();
		}

		private void LoadTemplateList()
		{
			// Throws if the folder does not exist. File order follows whatever the file system
			// returns.
			string[] files = Directory.GetFiles(preferences.TemplateDir, "*.xml", SearchOption.TopDirectoryOnly);
			foreach (string file in files)
			{
				this.Add(new PeldazoTemplate(file));
			}
		}
	}
}
