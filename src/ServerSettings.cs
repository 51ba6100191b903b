/*
 * Holds the client's server addresses and device identity. GetWsUrl reads the websocket URL from
 * an environment variable and falls back to a local address. The device id is read once from
 * Unity's SystemInfo when the type initializes, and GetDeviceId returns that value.
 */
using System;
using UnityEngine;

public class ServerSettings
{
    private const string AndroidServerIp = "203.0.113.10";
    private const string iOSServerIp = "ios-load-balancer.example";
    private const int ProductionPort = 8001;
    private const string testingIp = "203.0.113.20";
    private const int testingPort = 8001;
    public static bool UsingProductionServer = true;
    
    /// <summary>
    /// Random.Next excludes its upper bound, so this is drawn once from 1000 to 9999.
    /// </summary>
    private static int RandID = new System.Random().Next(1000,10000);
    private static string DefaultDeviceId = SystemInfo.deviceUniqueIdentifier;
    
    private static string ProductionServerIp {
        get {
            // Returns AndroidServerIp.
            return AndroidServerIp;
        }        
    }
    
    public static string GetDeviceId ()
    {
        return DefaultDeviceId;
    }
    
    public static bool UsingDefaultDeviceId {
        get {
            // Compares the id GetDeviceId reports with the one captured at type initialization;
            // CompareTo gives 0 for equal strings.
            return GetDeviceId().CompareTo(DefaultDeviceId) == 0;
        }
    }
    
    public static string GetWsUrl ()
    {
        // HOSPITAL_SERVER_URL points the client at a server; without it, at the stand-in server on this machine.
        return Environment.GetEnvironmentVariable("HOSPITAL_SERVER_URL") ?? "ws://127.0.0.1:8765/sockets";
        if (UsingProductionServer) {
            return "ws://" + ProductionServerIp + ":" + ProductionPort + "/sockets";
        } else {
            return "ws://" + testingIp + ":" + testingPort + "/sockets";
        }
    }
}
