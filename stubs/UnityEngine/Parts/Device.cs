// Stand-in for UnityEngine device types (Unity engine): a 1280x720 screen, this machine named as a handheld, the enums, and a touch keyboard with no device.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    /// <summary>
    /// A subset numbered in order, so its values differ from Unity's, where WindowsEditor is 7.
    /// </summary>
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    /// <summary>
    /// Only None here; Unity lists every key.
    /// </summary>
    public enum KeyCode { None }

    public enum TouchScreenKeyboardType { Default, ASCIICapable }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class SystemInfo
    {
        public static string deviceName { get { return Environment.MachineName; } }
        /// <summary>
        /// Unity gives the device's model; here it is the name of the OS architecture.
        /// </summary>
        public static string deviceModel { get { return RuntimeInformation.OSArchitecture.ToString(); } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    }

    // No keyboard device: the text typed through EngineHost.Type (else the text given to Open) is the entry, committed at once.
    public class TouchScreenKeyboard
    {
        public enum Status { Visible, Done, Canceled, LostFocus }

        internal static string typed;

        TouchScreenKeyboard(string text) { this.text = text ?? string.Empty; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            TouchScreenKeyboard keyboard = new TouchScreenKeyboard(typed ?? text);
            typed = null;
            return keyboard;
        }

        public string text { get; set; }
        public bool active { get { return true; } }
        public Status status { get { return Status.Done; } }
    }
}
