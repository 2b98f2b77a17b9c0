// Stand-in for ClockStone's Audio Toolkit (AudioController, AudioObject, AudioCategory; the game uses them from
// the global namespace): no sound is made, only the state of what plays is kept. A music item (category
// "Music") plays until stopped; a sound effect counts as playing for ClockStone.AudioItems.EffectLength seconds.
using System.Collections.Generic;
using ClockStone;
using UnityEngine;

public class AudioCategory
{
    internal readonly string Name;
    public float Volume { get; set; } = 1f;
    internal AudioCategory(string name) { Name = name; }
}

public class AudioObject
{
    internal bool mStopped;
    internal readonly float mStartTime = Time.time;
    internal readonly AudioCategory category;
    internal readonly Transform parent;
    public string audioID { get; }
    public bool IsPlaying => !mStopped && (category.Name == AudioItems.MusicCategory || Time.time < mStartTime + AudioItems.EffectLength);

    internal AudioObject(string id, AudioCategory cat, Transform parentObj)
    {
        audioID = id;
        category = cat;
        parent = parentObj;
    }
}

public static class AudioController
{
    static readonly Dictionary<string, AudioCategory> mCategories = new Dictionary<string, AudioCategory>();
    static readonly List<AudioObject> mPlaying = new List<AudioObject>();

    public static AudioObject Play(string audioID)
    {
        return Play(audioID, null);
    }

    public static AudioObject Play(string audioID, Transform parentObj)
    {
        mPlaying.RemoveAll(a => !a.IsPlaying);
        var audio = new AudioObject(audioID, GetCategory(AudioItems.CategoryOf(audioID)), parentObj);
        mPlaying.Add(audio);
        return audio;
    }

    /// <summary>Stops every playing item with that ID.</summary>
    public static void Stop(string audioID)
    {
        foreach (var audio in mPlaying)
            if (audio.audioID == audioID) audio.mStopped = true;
        mPlaying.RemoveAll(a => !a.IsPlaying);
    }

    public static AudioCategory GetCategory(string name)
    {
        if (!mCategories.TryGetValue(name, out var category))
            mCategories.Add(name, category = new AudioCategory(name));
        return category;
    }
}

namespace ClockStone
{
    /// <summary>The game's audio items, as its AudioController would list them.</summary>
    internal static class AudioItems
    {
        internal const string MusicCategory = "Music", SoundCategory = "GameSound";
        internal const float EffectLength = 1f;

        /// <summary>The background tunes (BGM1, BGM2, MapBgm) are music; the rest are game sounds.</summary>
        internal static string CategoryOf(string audioID)
        {
            return audioID.StartsWith("BGM") || audioID.EndsWith("Bgm") ? MusicCategory : SoundCategory;
        }
    }
}
