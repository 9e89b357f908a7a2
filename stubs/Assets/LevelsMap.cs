// Stand-in for the level-map asset (a world map of level buttons): it keeps each level's stars through a
// progress manager (the game's LevelButtonMap overrides the default in-memory one), raises LevelSelected
// when the player picks a level (the host calls SelectLevel for a click on a level button) and
// LevelReached when the map goes to a level. Level effects are placed as children of the map; nothing
// is drawn here.
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IMapProgressManager
{
    int LoadLevelStarsCount(int level);
    void SaveLevelStarsCount(int level, int starsCount);
    void ClearLevelProgress(int level);
}

public class LevelReachedEventArgs : EventArgs
{
    public int Number;

    public LevelReachedEventArgs(int number)
    {
        Number = number;
    }
}

public class LevelsMap : MonoBehaviour
{
    public static LevelsMap _instance;

    public static event EventHandler<LevelReachedEventArgs> LevelSelected;
    public static event EventHandler<LevelReachedEventArgs> LevelReached;

    public bool IsConfirmationEnabled = true;
    public bool StarsEnabled = true;

    // The level the map is at (0 before it has gone to one, and after Reset).
    public int CurrentLevel;

    static IMapProgressManager progressManager = new MemoryProgressManager();
    readonly List<GameObject> effects = new List<GameObject>();

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        if (ReferenceEquals(_instance, this)) _instance = null;
    }

    public static void OverrideMapProgressManager(IMapProgressManager manager)
    {
        progressManager = manager ?? new MemoryProgressManager();
    }

    public static bool GetIsConfirmationEnabled()
    {
        return _instance == null || _instance.IsConfirmationEnabled;
    }

    public static bool IsStarsEnabled()
    {
        return _instance == null || _instance.StarsEnabled;
    }

    public static int GetStars(int level)
    {
        return progressManager.LoadLevelStarsCount(level);
    }

    // A level is open when it is the first one or the one before it has stars.
    public static bool IsLevelOpen(int level)
    {
        return level == 1 || (level > 1 && GetStars(level - 1) > 0);
    }

    public static void CompleteLevel(int level)
    {
        CompleteLevel(level, 1);
    }

    public static void CompleteLevel(int level, int starsCount)
    {
        if (level < 1) return;
        if (starsCount > progressManager.LoadLevelStarsCount(level))
            progressManager.SaveLevelStarsCount(level, starsCount);
    }

    public static void ClearLevel(int level)
    {
        progressManager.ClearLevelProgress(level);
    }

    public static void GoToLevel(int level)
    {
        if (_instance != null) _instance.CurrentLevel = level;
        var handler = LevelReached;
        if (handler != null) handler(_instance, new LevelReachedEventArgs(level));
    }

    // A click on a level button: a locked level does nothing (false); an open one raises LevelSelected.
    public static bool SelectLevel(int level)
    {
        if (!IsLevelOpen(level)) return false;
        var handler = LevelSelected;
        if (handler != null) handler(_instance, new LevelReachedEventArgs(level));
        return true;
    }

    // Back to the map's start: no current level and no level effects.
    public void Reset()
    {
        CurrentLevel = 0;
        foreach (var effect in effects)
            if (effect != null) Destroy(effect);
        effects.Clear();
    }

    // The "level reached" effect on the given level.
    public void OnEmitEffectLevel(int level, GameObject effect)
    {
        AddEffect(effect, "ReachedEffect_" + level);
    }

    // The "level completed" effect on the given level.
    public void SetCompleteLevel(int level, GameObject effect)
    {
        AddEffect(effect, "CompleteEffect_" + level);
    }

    void AddEffect(GameObject prefab, string name)
    {
        if (prefab == null) return;
        var old = effects.Find(e => e != null && e.name == name);
        if (old != null)
        {
            effects.Remove(old);
            Destroy(old);
        }
        var effect = Instantiate(prefab, transform);
        effect.name = name;
        effect.SetActive(true);
        effects.Add(effect);
    }

    class MemoryProgressManager : IMapProgressManager
    {
        readonly Dictionary<int, int> stars = new Dictionary<int, int>();

        public int LoadLevelStarsCount(int level)
        {
            int count;
            return stars.TryGetValue(level, out count) ? count : 0;
        }

        public void SaveLevelStarsCount(int level, int starsCount)
        {
            stars[level] = starsCount;
        }

        public void ClearLevelProgress(int level)
        {
            stars.Remove(level);
        }
    }
}
