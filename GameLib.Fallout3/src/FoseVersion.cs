namespace GameLib.Fallout3
{
    /// <summary>
    /// The FOSE version that a mod requires. Nothing reads it yet; it is kept in backups as it is.
    /// </summary>
    [System.Serializable]
    public class FoseVersion
    {
    }
}
