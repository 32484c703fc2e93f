// Stand-in for the iTween tweening plug-in: each call adds an iTween component that moves a transform value (or a float) linearly over time, then sends oncomplete.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>Every ease type runs linearly here.</summary>
	public enum EaseType
	{
		linear,
		easeOutExpo
	}

	enum Kind { Move, Scale, Rotate, Value, Fade }
	enum Mode { To, From, By }

	Kind kind;
	Mode mode;
	Hashtable args;
	float time, speed, delay, clock;
	bool isLocal, realTime, begun, done;
	Vector3 start, end;
	float startValue, endValue;

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, Mode.To); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, Mode.From); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, Mode.To); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, Mode.From); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, Mode.To); }
	public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, Mode.From); }
	/// <summary>Adds x, y and z, in degrees, to the current rotation.</summary>
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, Mode.By); }
	/// <summary>Sends onupdate with a float going from "from" to "to".</summary>
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value, Mode.To); }
	/// <summary>Only keeps time and sends oncomplete: nothing here has an alpha to fade.</summary>
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade, Mode.To); }
	public static void FadeFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade, Mode.From); }

	static void Launch(GameObject target, Hashtable args, Kind kind, Mode mode)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.mode = mode;
		tween.args = args;
		tween.time = args.ContainsKey("time") ? Number(args["time"]) : (args.ContainsKey("speed") ? 0f : 1f);
		tween.speed = args.ContainsKey("speed") && !args.ContainsKey("time") ? Number(args["speed"]) : 0f;
		tween.delay = args.ContainsKey("delay") ? Number(args["delay"]) : 0f;
		tween.isLocal = Flag(args, "islocal");
		tween.realTime = Flag(args, "ignoretimescale");
		if (mode == Mode.From && kind != Kind.Fade)
		{
			// A From tween jumps to the given value now and goes back to where the object was.
			tween.end = tween.Read();
			tween.start = tween.Given(tween.end);
			if (kind == Kind.Rotate) tween.start = new Vector3(Near(tween.end.x, tween.start.x), Near(tween.end.y, tween.start.y), Near(tween.end.z, tween.start.z));
			tween.Write(tween.start);
		}
	}

	void Update()
	{
		if (done) return;
		clock += realTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (clock < delay) return;
		if (!begun) Begin();
		float t = time > 0f ? (clock - delay) / time : 1f;
		if (t < 1f)
		{
			Apply(t);
			return;
		}
		done = true;
		Apply(1f);
		object method = args["oncomplete"];
		if (method is string && (string)method != string.Empty)
		{
			GameObject receiver = args["oncompletetarget"] as GameObject;
			if (receiver == null) receiver = gameObject;
			receiver.SendMessage((string)method, args["oncompleteparams"]);
		}
		Destroy(this);
	}

	void Begin()
	{
		begun = true;
		if (kind == Kind.Value)
		{
			startValue = Number(args["from"]);
			endValue = Number(args["to"]);
		}
		else if (kind != Kind.Fade && mode != Mode.From)
		{
			start = Read();
			end = Given(start);
			if (kind == Kind.Rotate)
			{
				if (mode == Mode.By) end = new Vector3(start.x + end.x, start.y + end.y, start.z + end.z);
				else end = new Vector3(Near(start.x, end.x), Near(start.y, end.y), Near(start.z, end.z));
			}
		}
		if (speed > 0f)
		{
			float dx = end.x - start.x, dy = end.y - start.y, dz = end.z - start.z;
			float distance = kind == Kind.Value ? Math.Abs(endValue - startValue) : (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
			time = distance / speed;
		}
	}

	void Apply(float t)
	{
		if (kind == Kind.Fade) return;
		if (kind == Kind.Value)
		{
			string method = args["onupdate"] as string;
			if (!string.IsNullOrEmpty(method)) SendMessage(method, startValue + (endValue - startValue) * t);
			return;
		}
		Write(new Vector3(start.x + (end.x - start.x) * t, start.y + (end.y - start.y) * t, start.z + (end.z - start.z) * t));
	}

	/// <summary>x, y and z from the arguments; an axis not given keeps its value in current.</summary>
	Vector3 Given(Vector3 current)
	{
		return new Vector3(
			args.ContainsKey("x") ? Number(args["x"]) : (mode == Mode.By ? 0f : current.x),
			args.ContainsKey("y") ? Number(args["y"]) : (mode == Mode.By ? 0f : current.y),
			args.ContainsKey("z") ? Number(args["z"]) : (mode == Mode.By ? 0f : current.z));
	}

	Vector3 Read()
	{
		switch (kind)
		{
			case Kind.Move: return isLocal ? transform.localPosition : transform.position;
			case Kind.Scale: return transform.localScale;
			default: return isLocal ? transform.localEulerAngles : transform.eulerAngles;
		}
	}

	void Write(Vector3 value)
	{
		switch (kind)
		{
			case Kind.Move:
				if (isLocal) transform.localPosition = value; else transform.position = value;
				break;
			case Kind.Scale:
				transform.localScale = value;
				break;
			default:
				if (isLocal) transform.localEulerAngles = value; else transform.eulerAngles = value;
				break;
		}
	}

	/// <summary>The angle equal to target, in degrees, that is nearest to from, so a turn takes the short way.</summary>
	static float Near(float from, float target)
	{
		float delta = (target - from) % 360f;
		if (delta > 180f) delta -= 360f;
		if (delta < -180f) delta += 360f;
		return from + delta;
	}

	static float Number(object value) { return Convert.ToSingle(value); }
	static bool Flag(Hashtable args, string key) { return args.ContainsKey(key) && (bool)args[key]; }
}
