// Stand-in for the host's input and screen (the engine's window is not here): reads commands one a line, steps frames
// at about 30 a second between them and prints the active scene tree. Stand-in API, also driven in-process by tests.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace UnityEngine
{
	public static class TextPlayer
	{
		const float FrameTime = 1f / 30f;
		// true: `wait` steps frames of 1/30 s without waiting for the clock (tests); each frame still yields a
		// millisecond so replies on a loopback connection arrive between frames
		public static bool FixedStep;
		static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		static double s_Last = -1;

		public static void Run(TextReader input, TextWriter output)
		{
			Application.s_Quit = false;
			var queue = new ConcurrentQueue<string>();
			bool eof = false;
			var reader = new Thread(() =>
			{
				string line;
				while ((line = input.ReadLine()) != null) queue.Enqueue(line);
				Volatile.Write(ref eof, true);
			}) { IsBackground = true };
			reader.Start();
			while (!Application.s_Quit)
			{
				string command;
				if (queue.TryDequeue(out command)) Execute(command, output);
				else if (Volatile.Read(ref eof)) break;
				if (!Application.s_Quit) RealFrame();
			}
		}

		static void RealFrame()
		{
			double now = s_Clock.Elapsed.TotalSeconds;
			if (s_Last >= 0 && now - s_Last < FrameTime) Thread.Sleep(TimeSpan.FromSeconds(FrameTime - (now - s_Last)));
			now = s_Clock.Elapsed.TotalSeconds;
			float dt = s_Last < 0 ? FrameTime : (float)(now - s_Last);
			s_Last = now;
			PlayerLoop.Step(dt);
		}

		public static void Execute(string command, TextWriter output)
		{
			command = command.Trim();
			if (command.Length == 0) return;
			output.WriteLine("> " + command);
			int sp = command.IndexOf(' ');
			string verb = sp < 0 ? command : command.Substring(0, sp);
			string rest = sp < 0 ? "" : command.Substring(sp + 1).Trim();
			switch (verb)
			{
				case "show": Show(output); break;
				case "click": Act(rest, output, true, go => Click(go)); break;
				case "press":
					{
						// press <path> [seconds]: held down that long (a long press), then let go
						float hold = 0;
						int at = rest.LastIndexOf(' ');
						if (at > 0 && float.TryParse(rest.Substring(at + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out hold)) rest = rest.Substring(0, at);
						Act(rest, output, false, go => Each(go, w => { w.PlayerPress(true); Wait(hold); w.PlayerPress(false); return true; }));
						break;
					}
				case "drag":
					{
						string[] p = rest.Split(' ');
						float dx, dy;
						if (p.Length < 3 || !float.TryParse(p[p.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
							|| !float.TryParse(p[p.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
						{
							output.WriteLine("! usage: drag <path> <dx> <dy>");
							break;
						}
						Act(string.Join(" ", p.Take(p.Length - 2)), output, false, go => Each(go, w => { w.PlayerDrag(new Vector2(dx, dy)); return true; }));
						break;
					}
				case "type": Type(rest, output); break;
				case "key":
					if (rest == "escape") Input.PressKey(KeyCode.Escape);
					else output.WriteLine("! unknown key: " + rest);
					break;
				case "wait":
					{
						float seconds;
						if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) output.WriteLine("! usage: wait <seconds>");
						else Wait(seconds);
						break;
					}
				case "quit": Application.Quit(); break;
				default: output.WriteLine("! unknown command: " + verb); break;
			}
			output.Flush();
		}

		static void Wait(float seconds)
		{
			if (FixedStep)
			{
				for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4); n > 0; n--)
				{
					PlayerLoop.Step(FrameTime);
					Thread.Sleep(1);
				}
				return;
			}
			double end = s_Clock.Elapsed.TotalSeconds + seconds;
			while (s_Clock.Elapsed.TotalSeconds < end && !Application.s_Quit) RealFrame();
		}

		static void Show(TextWriter output)
		{
			foreach (var root in Named(PlayerLoop.s_Roots)) Show(root.Key, root.Value, output);
		}

		// Active objects with their path names: the second and later of same-named siblings are `name#2`, `name#3`, …
		static IEnumerable<KeyValuePair<GameObject, string>> Named(IEnumerable<GameObject> siblings)
		{
			var seen = new Dictionary<string, int>();
			foreach (GameObject go in siblings.ToArray())
			{
				if (!go.m_ActiveSelf) continue;
				int n;
				seen.TryGetValue(go.name, out n);
				seen[go.name] = n + 1;
				yield return new KeyValuePair<GameObject, string>(go, n == 0 ? go.name : go.name + "#" + (n + 1));
			}
		}

		static void Show(GameObject go, string path, TextWriter output)
		{
			string line = path;
			foreach (ITextPlayerWidget w in go.m_Components.OfType<ITextPlayerWidget>())
			{
				string d = w.Describe();
				if (!string.IsNullOrEmpty(d)) line += " " + d;
			}
			if (Clickable(go)) line += " [click]";
			output.WriteLine(line);
			foreach (var child in Named(go.transform.m_Children.Select(t => t.gameObject))) Show(child.Key, path + "/" + child.Value, output);
		}

		static bool Clickable(GameObject go)
		{
			foreach (Component c in go.m_Components)
				if ((c is ITextPlayerWidget && ((ITextPlayerWidget)c).Clickable) || PlayerLoop.FindMethod(c.GetType(), "OnClick") != null) return true;
			return false;
		}

		static bool Click(GameObject go)
		{
			bool any = Each(go, w => { bool b = w.Clickable; w.PlayerClick(); return b; });
			foreach (Component c in go.m_Components.ToArray())
			{
				var mi = PlayerLoop.FindMethod(c.GetType(), "OnClick");
				if (mi != null && c) { mi.Invoke(c, null); any = true; }
			}
			return any;
		}

		static bool Each(GameObject go, Func<ITextPlayerWidget, bool> act)
		{
			bool any = false;
			foreach (ITextPlayerWidget w in go.m_Components.OfType<ITextPlayerWidget>().ToArray())
				if (act(w)) any = true;
			return any;
		}

		static void Act(string target, TextWriter output, bool click, Func<GameObject, bool> act)
		{
			GameObject go = Find(target, output, true);
			if (go == null) return;
			// The object's world position stands in for the pointer here; Unity's mousePosition is
			// in screen pixels.
			Input.mousePosition = go.transform.position;
			bool took = true;
			PlayerLoop.Guard(() => took = act(go));
			if (!took && click) output.WriteLine("! " + target + " takes no click");
		}

		static void Type(string rest, TextWriter output)
		{
			for (int sp = rest.IndexOf(' '); sp > 0; sp = rest.IndexOf(' ', sp + 1))
			{
				GameObject go = Find(rest.Substring(0, sp), null, false);
				if (go == null) continue;
				string text = rest.Substring(sp + 1);
				bool took = true;
				PlayerLoop.Guard(() => took = Each(go, w => w.PlayerType(text)));
				if (!took) output.WriteLine("! " + rest.Substring(0, sp) + " takes no text");
				return;
			}
			output.WriteLine("! no active object for: type " + rest);
		}

		// exact path, else path suffix, else object name, among active objects; a clickable one is preferred. A target
		// that names none but ends in "#n" is the n-th object that the rest names, same-named siblings not told apart
		// (rows of one list: `m_Grid/Obj(Clone)/m_EventBtn#4`).
		static GameObject Find(string target, TextWriter output, bool report)
		{
			var all = new List<KeyValuePair<string, GameObject>>();
			foreach (var root in Named(PlayerLoop.s_Roots)) Collect(root.Key, root.Value, all);
			List<GameObject> found = Match(all, target);
			int nth, hash = target.LastIndexOf('#');
			if (found.Count == 0 && hash > 0 && int.TryParse(target.Substring(hash + 1), out nth) && nth > 0)
			{
				found = Match(all.Select(kv => new KeyValuePair<string, GameObject>(Regex.Replace(kv.Key, "#[0-9]+", ""), kv.Value)).ToList(), target.Substring(0, hash));
				found = found.Count < nth ? new List<GameObject>() : new List<GameObject>() { found[nth - 1] };
			}
			if (found.Count == 0)
			{
				if (report) output.WriteLine("! no active object: " + target);
				return null;
			}
			return found.FirstOrDefault(Clickable) ?? found[0];
		}

		static List<GameObject> Match(List<KeyValuePair<string, GameObject>> all, string target)
		{
			List<GameObject> found = null;
			foreach (Func<string, GameObject, bool> match in new Func<string, GameObject, bool>[] {
				(p, g) => p == target, (p, g) => p.EndsWith("/" + target), (p, g) => g.name == target })
			{
				found = all.Where(kv => match(kv.Key, kv.Value)).Select(kv => kv.Value).ToList();
				if (found.Count > 0) break;
			}
			return found;
		}

		static void Collect(GameObject go, string path, List<KeyValuePair<string, GameObject>> all)
		{
			all.Add(new KeyValuePair<string, GameObject>(path, go));
			foreach (var child in Named(go.transform.m_Children.Select(t => t.gameObject))) Collect(child.Key, path + "/" + child.Value, all);
		}
	}
}
