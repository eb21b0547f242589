// Stands in for the PlayerPrefsX asset script (array/extra-type PlayerPrefs); its callers only name it.
public static class PlayerPrefsX
{
}
