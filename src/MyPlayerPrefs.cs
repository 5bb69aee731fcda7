/// <summary>
/// The PlayerPrefs keys the game saves under; each key is its own name.
/// </summary>
public class MyPlayerPrefs
{
    public const string playingForTheFirstTime = "playingForTheFirstTime";
    public const string doubleHealth = "doubleHealth";
    public const string doubleTime = "doubleTime";
    public const string doubleStamina = "doubleStamina";
    public const string removeAds = "removeAds";
    public const string noReload = "noReload";
    public const string unlimitedGrenades = "unlimitedGrenades";
    public const string healthPacks = "healthPacks";
    public const string LevelsUnlocked = "LevelsUnlocked";
    public const string coins = "coins";
    public const string musicValue = "musicValue";
    public const string fxValue = "fxValue";
}
