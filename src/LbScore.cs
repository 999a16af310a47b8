/*
 * Holds one score entry: the score record with its timestamp and info text, the gamer's id, and
 * that player's profile details.
 */
using UnityEngine;


public class LbScore
{
    public ScoreItem score;
    public string gamer_id;

    public PlayerProfile profile;

    /// <summary>
    /// Marked serializable so Unity's serializer can fill this nested class from data.
    /// </summary>
    [System.Serializable]
    public class ScoreItem
    {
        public string timestamp;
        public int score;
        public string info;
    }

    [System.Serializable]
    public class PlayerProfile
    {
        public string email;
        public string displayName;
        public string lang;
        public string firstName;
        public string lastName;
        public string avatar;
    }
}
