/*
 * Holds shared keys: the Option names serve as PlayerPrefs keys through ToString, and the string
 * fields are event and parameter names passed to Firebase Analytics.
 */
using UnityEngine;

[System.Serializable]
public class OutRushConstants
{
    public enum Option
    {
        HAPTICFEEDBACKOPTION, SKIPSTORYOPTION, SOUNDOPTION, BUTTONSOPTION, LANDSCAPEORIENTATION
    }

    /// <summary>
    /// Events are logged with the PARAMETER names below as keys, for example show_screen_event with
    /// screen_name.
    /// </summary>
    public static string EVENT_SHOW_SCREEN = "show_screen_event";
    public static string EVENT_LEVEL_FAILED = "level_failed_event";
    public static string EVENT_OPEN_LINK = "open_link_event";
    public static string EVENT_SET_OPTION = "set_option_event";

    public static string PARAMETER_SCREEN_NAME = "screen_name";
    public static string PARAMETER_NUMBER_OF_RETRIES = "number_of_retries";
    public static string PARAMETER_OBSTACLE_NAME = "obstacle_name";
    public static string PARAMETER_OBSTACLE_POSITION = "obstacle_position";
    public static string PARAMETER_OBSTACLE_DATA = "obstacle_data";
    public static string PARAMETER_LINK = "link";
    public static string PARAMETER_OPTION_NAME = "option_name";
    public static string PARAMETER_OPTION_VALUE = "option_value";
}
