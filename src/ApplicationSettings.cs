/*
 * Holds two external page addresses as static strings and opens either one through
 * Application.OpenURL.
 */
using UnityEngine;

public class ApplicationSettings
{
    public static string movieURL = "http://aka.ms/WCQAuTube";
    public static string musicURL = "https://itunes.apple.com/us/album/2014-fifa-world-cup-official/id880761297?uo=4";

    public static void OpenMusic()
    {
        Application.OpenURL(musicURL);
    }

    public static void OpenMovie()
    {
        Application.OpenURL(movieURL);
    }
}
