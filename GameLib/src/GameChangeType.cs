namespace GameLib
{
  /// <summary>
  /// Defines the kinds of change that may happen to a game.
  /// </summary>
  public enum GameChangeType
  {
    /// <summary>
    /// The values are explicit so stored or compared numbers stay stable. New kinds belong at the
    /// end, without renumbering.
    /// </summary>
    InstalledModAdded = 0,
    InstalledModRemoved = 1,
    InstalledModChanged = 2,
    InstalledModsReset = 3,
    InstalledModsExported = 4,
    ActiveModAdded = 5,
    ActiveModRemoved = 6,
    ActiveModChanged = 7,
    ActiveModsReset = 8,
    ActiveModsExported = 9,
    GameDirChanged = 10,
    BinDirChanged = 11,
    DataDirChanged = 12,
    ModDirChanged = 13,
    DisabledModDirChanged = 14,
    ModEnabled = 15,
    ModDisabled = 16,
    ConfigFileChanged = 17,
    ExeChanged = 18
  }
}
