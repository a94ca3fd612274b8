/*
 * Static bridge to a native Android Java class: each method opens a fresh class handle, calls one
 * static Java method of the same name, and disposes the handle through using, so no handle
 * outlives its call.
 */
using UnityEngine;
using System;

public class AdMobActivity {

    public AdMobActivity() {

    }

    /// <summary>
    /// Each call creates a new Java class handle for the native plugin; the caller disposes it.
    /// </summary>
    private static AndroidJavaClass GetPluginClass()
    {
        return new AndroidJavaClass("jp.co.talroto.AdmobJava.AdmobController");
    }
        

    public static void initAds(string s)
    {
    }

    // AdMob KEY
    public static String getAdsKey()
    {
        return null;
    }

    public static int mannerMode()
    {
        // The generic type must match the Java return type; Unity resolves the method by name and
        // signature at run time, so a mismatch shows up only when the call is made.
        using (AndroidJavaClass ajc = GetPluginClass()) return ajc.CallStatic<int>("mannerMode");
    }

    public static int AvailMem()
    {
        using (AndroidJavaClass ajc = GetPluginClass()) return ajc.CallStatic<int>("AvailMem");
    }

    public static int Threshold()
    {
        using (AndroidJavaClass ajc = GetPluginClass()) return ajc.CallStatic<int>("Threshold");
    }

    public static bool LowMemory()
    {
        using (AndroidJavaClass ajc = GetPluginClass()) return ajc.CallStatic<bool>("LowMemory");
    }

    public static bool FileCopy(string f)
    {
        using (AndroidJavaClass ajc = GetPluginClass()) return ajc.CallStatic<bool>("FileCopy", f);
    }
  
}
