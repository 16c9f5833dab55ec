/*
 * Data asset for a tournament pack. It holds a list of levels with a lock state, looks levels up
 * by 1-based ID, and counts stars from each level's own state.
 */
using RenvaTra.InCommon;
using RenvaTra.ProgrammableResource;
using RenvaTra.ProgrammableValidation;
using System.Collections.Generic;
using UnityEngine;
using System;

public class LevelPack : PRScriptableObject
{
    public enum State
    {
        LOCKED,
        UNLOCKED,
        COMPLETED,
        PARTLY_UNLOCKED
    }

    public int index;
    public LevelSettings.Tournament identifier;

    public State state;
    public State resetState;

    public List<LevelSettings> levels = new List<LevelSettings>();

    public override void OnGenerate(RenvaTra.InCommon.OperationResultHandler pHandler)
    {
        
    }

    public void Clear()
    {
        // Returns the pack to its configured resetState and drops every level.
        state = resetState;
        levels.Clear();
    }
    public void Add(LevelSettings pLevel)
    {
        levels.Add(pLevel);
    }

    public LevelSettings GetLevelByID(int pID)
    {
        // IDs are 1-based and assume the list is sorted by levelID: ID 3 reads levels[2], and IDs
        // above Count give null.
        if(pID > levels.Count)
        {
            return null;
        }

        return levels[pID-1];
    }

    public int Count
    {
        get
        {
            return levels.Count;
        }
    }

    public void Sort()
    {
        // Sorts ascending by levelID, which GetLevelByID depends on.
        levels.Sort((LevelSettings a, LevelSettings b) => { return a.levelID - b.levelID; });
    }

    public String tournamentName { get { return identifier.ToString(); } }

    public Boolean CheckPartlyLocked(Int32 levelID)
    { 
        return false; 
    }

    /// <summary>
    /// PARTLY_UNLOCKED and LOCKED both count as not unlocked.
    /// </summary>
    public bool isUnlocked { get { return (state == State.COMPLETED || state == State.UNLOCKED); } }

    public int GetCollectedStars()
    {
        var collectedStars = 0;
        // One star for each level in the STAR state, whose record is at or under its turns.
        foreach (var levelSetting in levels)
        {
            if (levelSetting.state == LevelSettings.State.STAR)
                collectedStars++;
        }

        return collectedStars;
    }

    public int GetTotalStars()
    {
        // Each level can earn one star, so the total equals the level count.
        return levels.Count;
    }
}
