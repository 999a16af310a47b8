/*
 * Holds the fields of a login result: network and its id, registration details, games with their
 * login times, profiles, domains, server time, and the gamer's id and secret.
 */
using UnityEngine;
using System;
using Facebook.Unity;


public class LoginResultJson
{

    public string network;
    public string networkid;
    public string registerTime;
    public string registerBy;
    public Game[] games;
    /// <summary>
    /// An array, so the result can carry more than one profile.
    /// </summary>
    public GamerProfile[] profile;
    public string[] domain;
    public string servertime;
    public string gamer_id;
    public string gamer_secret;

    [System.Serializable]
    public class Game
    {
        public string appid;
        public string ts;
        public string lastlogin;
    }

    [System.Serializable]
    public class GamerProfile
    {
        public string displayName;
        public string lang;

    }
}
