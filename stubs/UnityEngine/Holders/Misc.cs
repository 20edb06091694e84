// Stand-in for Unity's device and editor-GUI odds and ends (Screen, SystemInfo, SleepTimeout, GUILayout, Analytics, SocialPlatforms), plain holders.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed and writable in this stub, unlike Unity, which reports the real screen size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
        public static float dpi = 320f;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Gives the OS description in this stub, not the device model that Unity reports.
        /// </summary>
        public static string deviceModel { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }

        public static string deviceUniqueIdentifier
        {
            get
            {
                var hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public sealed class GUILayoutOption { }

    public static class GUILayout
    {
        public static void Space(float pixels) { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(string style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void Label(string text, params GUILayoutOption[] options) { }
        /// <summary>
        /// Gives value back unchanged in this stub, unlike Unity's toggle, which flips on a click.
        /// </summary>
        public static bool Toggle(bool value, string text, string style, params GUILayoutOption[] options) { return value; }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
        public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(); }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics { }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class UserProfile { }
}
