/*
 * Maps shared IDs of leaderboards and achievements to platform IDs and back, using lists filled in
 * the inspector. Each lookup takes the first matching entry and returns an empty string when none
 * matches.
 */
using System.Collections.Generic;
using WelbeVel;

public class SocialManager : Singleton<SocialManager>
{

    public List<LeaderBoard> LeaderBoards;
    public List<LeaderBoard> achievementBoard;


    public string GetLeaderBoardID(string id)
    {
        LeaderBoard board = LeaderBoards.Find(item => item.Global_ID == id);
        return board != null ? board.GetID() : string.Empty;
    }

    public string GetAchievementID(string id)
    {
        LeaderBoard board = achievementBoard.Find(item => item.Global_ID == id);
        return board != null ? board.GetID() : string.Empty;
    }

    public string GetAchievementGlobalID(string id)
    {
        // Reverse lookup: matches on Android_ID and returns the entry's Global_ID.
        LeaderBoard board = achievementBoard.Find(item => item.Android_ID == id);
        if (board != null)
            return board.GetGlobalID();
        else
            return string.Empty;
    }
}


[System.Serializable]
public class LeaderBoard {
    
    public string Global_ID;
    public string Android_ID;
    public string iOS_ID;

    /// <summary>
    /// Returns the Android ID on every platform.
    /// </summary>
    public string GetID()
    {
        return Android_ID;
    }

    public string GetGlobalID()
    {
        return Global_ID;
    }
}
