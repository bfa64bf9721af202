using System.Collections.Generic;

/// <summary>
/// The sound of a cut: the music bgm (another file fades the old one out, an empty one stops it),
/// the ambient loop atoms (empty stops it), the voice of the line (the file "Stop" silences the
/// voice; next keeps an earlier voice going) and the sound effects, each after its delay (the
/// file "Stop" stops them).
/// </summary>
[System.Serializable]
public class avgViewAudioData
{
    /// <summary>
    /// One sound: its file name, whether a voice carries on from an earlier line, and the delay
    /// before a sound effect plays.
    /// </summary>
    [System.Serializable]
    public class ValueData
    {
        public string file;
        public bool next;
        public float delay;

        public ValueData()
        {
            file = string.Empty;
            next = false;
            delay = 0.0f;
        }
    }

    public ValueData bgm;
    public ValueData atoms;
    public ValueData voice;
    public List<ValueData> sound;

    public avgViewAudioData()
    {
        bgm = new ValueData();
        atoms = new ValueData();
        voice = new ValueData();
        sound = new List<ValueData>();
    }
}
