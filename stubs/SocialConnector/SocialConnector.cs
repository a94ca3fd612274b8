// Stand-in for the share plug-in (SocialConnector): prints what would be shared and, a second
// later, reports the share as finished by name, as the phone's share sheet does when it closes.
using System;
using UnityEngine;

public static class SocialConnector
{
    public static void Share(string text)
    {
        Console.WriteLine("[share] " + text);
        PlayerLoop.invokeLater(1.0f, () => PlayerLoop.sendMessageToAll("iosCallbackSnsEnd", string.Empty));
    }
}
