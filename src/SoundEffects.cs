/// <summary>
/// Music and sound effect identifiers whose values index audio arrays. NONE is -1, outside any
/// array, and MAX equals the entry count.
/// </summary>
public class SoundEffects
{
    // THIS ENUM IS USED AS INDICE FOR THE PASS IN ARRAY AND NEEDS TO BE ORDERED
    public enum Music
    {
        NONE = -1,

        THEME,

        // NUM
        MAX, // Always put at the end
    }

    // THIS ENUM IS USED AS INDICE FOR THE PASS IN ARRAY AND NEEDS TO BE ORDERED
    public enum Sfx
    {
        /// <summary>
        /// Here MAX is 9, so an effect array needs nine clips.
        /// </summary>
        NONE = -1,

        SELECT,
        CANCEL,
        LOCKED,

        POPUP_OPEN,
        POPUP_CLOSE,

        THUD,

        BELL,

        FEVER,

        AMBIENT,

        // NUM
        MAX, // Always put at the end
    }
}
