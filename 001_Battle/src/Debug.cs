using UnityEngine;
using System;

/// <summary>
/// Debug（登録などはTBdebugで行う）
/// </summary>
public static class Debug {

	/// <summary>
	/// ログ有効かチェック
	/// </summary>
	/// <returns>ログ有効ならtrue</returns>
	private static bool IsLogEnable()
	{
		// Always false, so every Log, LogWarning and LogError call through this class does
		// nothing.
		return false;
	}

	public static bool developerConsoleVisible {
        get { return UnityEngine.Debug.developerConsoleVisible; }
        set { UnityEngine.Debug.developerConsoleVisible = value; }
    }
    
    //
    // Summary:
    //     In the development build, logs whether assertions are enabled in the player.
    public static bool isDebugBuild {
        get { return UnityEngine.Debug.isDebugBuild; }
    }

    //
    // Summary:
    //     Pauses the editor.
    public static void Break() { UnityEngine.Debug.Break(); }
    //
    // Summary:
    //     Clears errors from the developer console.
    public static void ClearDeveloperConsole() { UnityEngine.Debug.ClearDeveloperConsole(); }
    //
    // Summary:
    //     Opens Unity's internal debugger, allowing you to pause your code at breakpoints
    //     and step through code.
    public static void DebugBreak() { UnityEngine.Debug.DebugBreak(); }
    //
    // Summary:
    //     Draws a line between specified start and end points.
    //
    // Parameters:
    //   start:
    //     Point in world space where the line begins.
    //
    //   end:
    //     Point in world space where the line ends.
    //
    //   color:
    //     Color of the line.
    //
    //   duration:
    //     How long the line is visible for.
    //
    //   depthTest:
    //     Should the line be obscured by objects closer to the camera?.
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest); }
    //
    // Summary:
    //     Draws a line between specified start and end points.
    //
    // Parameters:
    //   start:
    //   end:
    //   color:
    //   duration:
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { UnityEngine.Debug.DrawLine(start, end, color, duration); }
	
    //
    // Summary:
    //     Draws a line between specified start and end points.
    //
    // Parameters:
    //   start:
    //   end:
    public static void DrawLine(Vector3 start, Vector3 end) { UnityEngine.Debug.DrawLine(start, end); }
    //
    // Summary:
    //     Draws a line between specified start and end points.
    //
    // Parameters:
    //   start:
    //   end:
    //   color:
    public static void DrawLine(Vector3 start, Vector3 end, Color color) { UnityEngine.Debug.DrawLine(start, end, color); }
    //
    // Summary:
    //     Draws a ray starting from start point and ending at start + dir.
    //
    // Parameters:
    //   start:
    //     Point in world space where the ray should start.
    //
    //   dir:
    //     Direction of the ray.
    //
    //   color:
    //     Color of the ray.
    public static void DrawRay(Vector3 start, Vector3 dir, Color color) { UnityEngine.Debug.DrawRay(start, dir, color); }
    //
    // Summary:
    //     Draws a ray starting from start point and ending at start + dir.
    //
    // Parameters:
    //   start:
    //   dir:
    //   color:
    //   duration:
    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { UnityEngine.Debug.DrawRay(start, dir, color, duration); }
    //
    // Summary:
    //     Draws a ray starting from start point and ending at start + dir.
    //
    // Parameters:
    //   start:
    //   dir:
    public static void DrawRay(Vector3 start, Vector3 dir) { UnityEngine.Debug.DrawRay(start, dir); }
    //
    // Summary:
    //     Draws a ray starting from start point and ending at start + dir.
    //
    // Parameters:
    //   start:
    //   dir:
    //   color:
    //   duration:
    //   depthTest:
    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { UnityEngine.Debug.DrawRay(start, dir, color, duration, depthTest); }
   
    //
    // Summary:
    //     Logs message to the Unity console.
    //
    // Parameters:
    //   message:
    //     String or object to be converted to string representation for display.
    //
    //   context:
    //     Object to which the message applies.
    public static void Log(object message, UnityEngine.Object context) { if(IsLogEnable()){UnityEngine.Debug.Log(message, context);}}
    //
    // Summary:
    //     Logs message to the Unity console.
    //
    // Parameters:
    //   message:
    //     String or object to be converted to string representation for display.
    public static void Log(object message) { if(IsLogEnable()){UnityEngine.Debug.Log(message); }}
    //
    // Summary:
    //     A variant of Debug.Log that logs an error message to the console.
    //
    // Parameters:
    //   message:
    //     String or object to be converted to string representation for display.
    //
    //   context:
    //     Object to which the message applies.
    public static void LogError(object message, UnityEngine.Object context) { if(IsLogEnable()){UnityEngine.Debug.LogError(message, context);}}
    //
    // Summary:
    //     A variant of Debug.Log that logs an error message to the console.
    //
    // Parameters:
    //   message:
    //     String or object to be converted to string representation for display.
    public static void LogError(object message) { if(IsLogEnable()){UnityEngine.Debug.LogError(message);}}
    //
    // Summary:
    //     A variant of Debug.Log that logs an exception message to the console.
    //
    // Parameters:
    //   exception:
    //     Runtime Exception.
    //
    //   context:
    //     Object to which the message applies.
    public static void LogException(Exception exception, UnityEngine.Object context) { UnityEngine.Debug.LogException(exception, context); }
    //
    // Summary:
    //     A variant of Debug.Log that logs an exception message to the console.
    //
    // Parameters:
    //   exception:
    //     Runtime Exception.
    public static void LogException(Exception exception) { UnityEngine.Debug.LogException(exception); }
    //
    // Summary:
    //     A variant of Debug.Log that logs warning message to the console.
    //
    // Parameters:
    //   message:
    //     String or object to be converted to string representation for display.
    //
    //   context:
    //     Object to which the message applies.
    public static void LogWarning(object message, UnityEngine.Object context) { if(IsLogEnable()){UnityEngine.Debug.LogWarning(message, context);} }
    //
    // Summary:
    //     A variant of Debug.Log that logs warning message to the console.
    //
    // Parameters:
    //   message:
    //     String or object to be converted to string representation for display.
    public static void LogWarning(object message) { if(IsLogEnable()){UnityEngine.Debug.LogWarning(message); } }
    }
