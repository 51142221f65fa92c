/// <summary>
/// Exposes a tutorial-shown flag whose reads and writes go through inherited helpers under one
/// string key.
/// </summary>
public class DataSaver : DataSaverHelper
{
    private static bool? _isTutorialShowed;
    /// <summary>
    /// The getter passes the cached field and a false default, and the setter assigns the field
    /// through out.
    /// </summary>
    public static bool IsTutorialShowed { get { _isTutorialShowed = _LoadValue("_isTutorialShowed", _isTutorialShowed, false); return (bool)_isTutorialShowed; } set { _UpdateValue("_isTutorialShowed", out _isTutorialShowed, value); } }
}
