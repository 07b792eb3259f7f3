/*
 * Holds stateless helpers: localized formatting for time spans, grouped integers, distances and
 * plural string keys, colour parsing to and from comma-separated text, per-frame approach toward a
 * target value, range mapping and child lookup. Text helpers take units and separators from
 * Localization.Get keys, so their output follows the loaded language.
 */
using UnityEngine;
using System;
using System.Linq;

public class Utils {

	public enum Timeformat {
		Compact = 0,
		Long = 1,
		Short = 2,
	}

	public static string FormatTime(double timeInSeconds, bool digital = true) {
		// Rounds to the nearest whole second. For example, 3725.4 becomes 3725, that is 1 hour, 2
		// minutes and 5 seconds: "1:02:05" in digital form, or hours and minutes in the civilian
		// form.
		int time = (int)(timeInSeconds + 0.5);

		int days = time / (24 * 60 * 60);
		time -= days * 24 * 60 * 60;
		int hours = time / (60 * 60);
		time -= hours * (60 * 60);
		int minutes = time / 60;
		time -= minutes * 60;

		// Digital clock style.
		if (digital) {
			// From one day up, the digital form gives only the day count and drops hours and
			// smaller units.
			if(days > 1) {
			    return days.ToString() + " " + Localization.Get("STR_DAYS");
			}
			else if(days == 1) {
				return days.ToString() + " " + Localization.Get("STR_DAY");
			}
			else if(hours > 0) {
				return hours.ToString() + ":" + minutes.ToString("d2") + ":" + time.ToString("d2");
			}
			else if(minutes > 0) {
				return minutes.ToString() + ":" + time.ToString("d2");
			}
			else {
				return "0:" + time.ToString("d2");
			}

		}
		// Civilian units.
		else {
			// The civilian form shows the two largest units and drops the smaller one when it is
			// zero; seconds appear only for spans under an hour.
			if(days >= 1) {

				if(hours > 0) {
					return days.ToString() + Localization.Get("STR_TIME_DAYS_SHORT") + " " + hours.ToString() + Localization.Get("STR_TIME_HOURS_SHORT");
				}
				else {
					return days.ToString() + Localization.Get("STR_TIME_DAYS_SHORT");
				}
			}
			else if(hours > 0) {
				if(minutes > 0) {
					return hours.ToString() + Localization.Get("STR_TIME_HOURS_SHORT") + " " + minutes.ToString() + Localization.Get("STR_TIME_MINUTES_SHORT");
				}
				else {
					return hours.ToString() + Localization.Get("STR_TIME_HOURS_SHORT");
				}
			}
			else if(minutes > 0) {
				if(time > 0) {
					return minutes.ToString() + Localization.Get("STR_TIME_MINUTES_SHORT") + " " + time.ToString() + Localization.Get("STR_TIME_SECONDS_SHORT");
				}
				else {
					return minutes.ToString() + Localization.Get("STR_TIME_MINUTES_SHORT");
				}
			}
			else {
				return "<1" + Localization.Get("STR_TIME_MINUTES_SHORT");
			}
		}
	}

	public static string FormatLargeInteger(int number) {
		string result = string.Empty;
		int value = number;
		string delimiter = Localization.Get("STR_THOUSAND_SEPARATOR");
		// Splits off three-digit groups padded with zeros, so 1234567 becomes 1, then 234, then
		// 567 joined by the localized separator; values under 1000, including every negative, come
		// back unchanged.
		while(value > 999) {
			int thousands = value / 1000;
			int remainder = value - (thousands * 1000);
			result = delimiter + remainder.ToString("000") + result;
			value = thousands;
		}
		result = value.ToString() + result;
		
		return result;
	}

	public static string FormatPercentage(float percentage, int decimals) {
		return percentage.ToString("F" + decimals) + "%";
	}

	public static string FormatDistance(int distance, bool abbreviatedUnit, bool metersOnly) {
		string result = string.Empty;

		string unitEscape = " ";
		string unitType = "LONG";
		string preNumberEscape = string.Empty;
		string postNumberEscape = string.Empty;

		// Abbreviated units drop the space and use the SHORT key instead of LONG.
		if(abbreviatedUnit) {
			unitEscape = string.Empty;
			unitType = "SHORT";
		}

		if(metersOnly) {
			result = Utils.FormatLargeInteger(distance) + unitEscape + preNumberEscape + Localization.Get("STR_METERS_" + unitType) + postNumberEscape;
		}
		else if(distance < 1000) {
			result = distance + unitEscape + preNumberEscape + Localization.Get("STR_METERS_" + unitType) + postNumberEscape;
		}
		else {
			int thousands = distance / 1000;
			// The remainder keeps only the hundreds, truncated: 12345 gives "12" plus the decimal
			// point and "3", while 12050 gives plain "12".
			int remainder = (distance - thousands * 1000) / 100;
			result = Utils.FormatLargeInteger(thousands);
			if(remainder != 0) {
				result += Localization.Get("STR_DECIMAL_POINT") + remainder;
			}
			
			result += unitEscape + preNumberEscape + Localization.Get("STR_KILOMETERS_" + unitType) + postNumberEscape;
		}

		return result;
	}

	public static string FormatThingForQuantity(string language, string thing, int quantity) {
		string suffix = "_PLURAL";

		// Russian has multiple kinds of plurals.
		if(language == "Russian") {

			// Note: this doesn't handle negative numbers, but I'm doubting they reward you with negative points.

			int lastDigit = quantity % 10;
			// Endings 1 (but not 11) pick singular and 2 to 4 (but not 12 to 14) pick dual, so 21
			// is singular, 23 is dual and 112 is plural.
			int lastTwoDigits = quantity % 100;
			if(lastDigit == 1 && lastTwoDigits != 11) {
				suffix = "_SINGULAR";
			}
			else if(lastDigit == 2 && lastTwoDigits != 12) {
				suffix = "_DUAL";
			}
			else if(lastDigit == 3 && lastTwoDigits != 13) {
				suffix = "_DUAL";
			}
			else if(lastDigit == 4 && lastTwoDigits != 14) {
				suffix = "_DUAL";
			}
		}
		else {
			// Outside Russian, only exactly 1 is singular; 0 takes the plural key.
			if(quantity == 1) {
				suffix = "_SINGULAR";
			}
		}

		return thing + suffix;
	}

	public static Color DecodeColor(string color) {
		if(color == null) {
			return Color.white;
		}

		// Format: R,G,B,A
		string[] bits = color.Split(',');
		if(bits.Length < 3) {
			Debug.LogWarning("Malformed (incorrect length) color " + color);
			return Color.white;
		}

		int r,g,b;
		int a = 256;

		bool resultR = int.TryParse(bits[0], out r);
		bool resultG = int.TryParse(bits[1], out g);
		bool resultB = int.TryParse(bits[2], out b);

		bool resultA = true;
		if(bits.Length == 4) {
			resultA = int.TryParse(bits[3], out a);
		}

		if( resultR && resultG && resultB && resultA) {
			return new Color(r / 256.0f, g / 256.0f, b / 256.0f, a / 256.0f);
		}
		else {
			return Color.white;
		}
	}

	public static string EncodeColor(Color color) {
		// Encode to R,G,B,A
		int r = (int)(color.r * 256.0f);
		int g = (int)(color.g * 256.0f);
		int b = (int)(color.b * 256.0f);
		int a = (int)(color.a * 256.0f);

		return r + "," + g + "," + b + "," + a;
	}

	/// <summary>
	/// Takes components on a 0 to 255 scale; the default alpha of 255 gives full opacity.
	/// </summary>
	public static Color ColorRGB(float r, float g, float b, float a = 255.0f) {
		return new Color(r / 255.0f, g / 255.0f, b / 255.0f, a / 255.0f);
	}

	//	Make current steadily approach target at the given velocity (units per second).
	public static float MoveTowardsTarget(float current, float target, float speedPerSec, bool realTime = true) {
		// The step is speedPerSec times one frame's delta: from 0 toward 1 at 2 per second with a
		// 0.1 s frame gives 0.2. After a clamp, current equals target, so the second branch does
		// not move it back.
		float speed = speedPerSec;
		if (realTime) {
            speed *= RealTime.deltaTime;
		} else {
			speed *= Time.deltaTime;
		}
		if(current < target) {
			current += speed;
			// Check for overshoot.
			if(current > target) {
				current = target;
			}
		}

		if(current > target) {
			current -= speed;
			// Check for overshoot.
			if(current < target) {
				current = target;
			}
		}

		return current;
	}

	//	Make current steadily approach target at the given velocity (units per second).
	public static float MoveTowardsTarget(float current, float target, float min, float max, float duration, bool realTime = true) {
		// The speed covers the whole min to max range in the given duration, however close current
		// already is: 0 to 1 over 0.5 s means 2 per second.
		float range = max - min;
		float speedPerSec = range / duration;
		return MoveTowardsTarget(current, target, speedPerSec, realTime);
	}

	//	Used for counting up numbers.
	//	Precondition--
	//	origin and target will be ints as floats, not floors, so if origin=0, target=.5, and duration=1, then after 1 second current will be .25.
	//	Current starts at origin as an integer.
	//	It returns the next integer.
	//	We allow current to finish counting under the target only to prevent count from hanging at .0000001 and never arriving.
	public static int CountTowardsTarget(int current, int origin, int target, float duration) {

		//	Lerp.
        int range = (target - origin);
		float rate = range / duration;			//	Range (such as 20 - 0, or 0 - 1) per time.
		// The cast truncates toward zero. When a frame's step is under one unit, the count moves
		// by one per frame instead: 0 to 100 over 2 s at 0.016 s per frame gives 0.8, so the step
		// is 1.
		int deltaVal = (int)(rate * RealTime.deltaTime);			//	Pizel * units.
        
        if (deltaVal == 0)
        {
            if (current > target)
            {
                deltaVal = -1;
            }
            else
            {
                deltaVal = 1;
            }
        }
		current += deltaVal;

		// When current already equals target, the fallback step of 1 overshoots and is clamped
		// straight back, so the result stays at target.
		if (deltaVal > 0 && current > target) {
			current = target;		
		}
		if (deltaVal < 0 && current < target) {
			current = target;
		}

		return current;
	}

	public static GameObject FindChild(Transform root, string name) {
		// Transform.Find searches direct children by name, or deeper with a slash-separated path;
		// the method returns null when nothing matches.
		Transform t = root.Find(name);
		if(t != null) {
			return t.gameObject;
		}

		return null;
	}

	//	Clamp value to the given input range and map it to the given output range.
	public static float MapRange(float value, float aLow, float aHigh, float bLow, float bHigh) {

		//	Do the map.
		float clampedValue = Mathf.Clamp(value, aLow, aHigh);
		// For example, 15 in 10 to 20 normalizes to 0.5 and maps to the middle of the output
		// range; an output range with bLow above bHigh reverses the direction.
		float normalized = (clampedValue - aLow) / (aHigh-aLow);
		clampedValue = bLow + (normalized) * (bHigh-bLow);

		return clampedValue;
	}

    public static bool IsSonyDevice()
    {
        // Lowercasing the model name first makes the substring test ignore case.
        bool retVal = SystemInfo.deviceModel.ToLower().Contains("sony");
        return retVal;
    }
}
