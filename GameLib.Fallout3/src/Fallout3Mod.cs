using System;
using System.Security.Permissions;
using System.IO;

namespace GameLib.Fallout3
{
    /// <summary>
    /// Represents a Fallout3 mod, otherwise known as a plugin.
    /// </summary>
    [Serializable]
    public class Fallout3Mod : AbstractMod
    {
        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="owner">Owner of the mod.</param>
        public Fallout3Mod(IGame<Fallout3Mod> owner)
        {
            // The owner is needed later, because State is looked up through the owning game.
            Owner = owner;
        }

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="owner">Owner of the mod.</param>
        /// <param name="id">Identifier of the mod.</param>
        public Fallout3Mod(IGame<Fallout3Mod> owner, string id)
            : this(owner)
        {
            // Each constructor chains to the shorter one and sets one more property on top of it.
            Id = id;
        }

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="owner">Owner of the mod.</param>
        /// <param name="id">Identifier of the mod.</param>
        /// <param name="title">Title of the mod.</param>
        public Fallout3Mod(IGame<Fallout3Mod> owner, string id, string title)
            : this(owner, id)
        {
            Title = title;
        }

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="owner">Owner of the mod.</param>
        /// <param name="id">Identifier of the mod.</param>
        /// <param name="title">Title of the mod.</param>
        /// <param name="file">File of the mod.</param>
        public Fallout3Mod(IGame<Fallout3Mod> owner, string id, string title, string file)
            : this(owner, id, title)
        {
            File = file;
        }

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        public Fallout3Mod()
        { }

        /// <summary>
        /// Gets or sets whether this mod requires Fose.
        /// </summary>
        public bool RequiresFose { get; set; }

        /// <summary>
        /// Gets or sets information about the required FOSE version.
        /// </summary>
        public FoseVersion RequiredFoseVersion { get; set; }

        /// <inheritdoc />
        public override ModState State
        {
            get
            {
                // The state is computed anew on every read rather than stored, so it reflects the
                // owner's current installed and active lists.
                return GetState<Fallout3Mod>();
            }
        }
    }
}
