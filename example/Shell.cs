// Unity's part: the frame loop and the player's input, one command a line, each through the game's own
// input path (room taps and slides through InputEventTrigger, NGUI clicks to colliders, Unity UI
// buttons, drags of the scroll's tools, the input field). After each command it runs frames until
// nothing is under way, then prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EscapeSystem;
using UI.Button.Panel;
using UI.StageSelect;

public class Shell
{
	readonly TextWriter output;
	readonly string savefile;
	Dictionary<string, int> prefs = new Dictionary<string, int>();
	Transform slid;

	/// <summary>savefile keeps the saved values from one start to the next, as Unity keeps PlayerPrefs
	/// on disk; without it they stay in memory.</summary>
	public Shell(TextWriter output, string savefile = null) { this.output = output; this.savefile = savefile; }

	/// <summary>A fresh start of the game at scene.</summary>
	public void Boot(string scene)
	{
		EngineHost.Reset();
		if (savefile != null && File.Exists(savefile)) {
			foreach (string[] pair in File.ReadAllLines(savefile).Select(l => l.Split('\t'))) PlayerPrefs.SetInt(pair[0], int.Parse(pair[1]));
		}
		prefs = EngineHost.Prefs.ToDictionary(p => p.Key, p => p.Value);
		AudioController.Played.Clear();
		Scenes.Register();
		EngineHost.Boot(typeof(BaseGameManager).Assembly);
		SceneMerge.LoadLevel(scene);
		Settle();
		Print();
	}

	/// <summary>Writes the saved values to the save file for the next start.</summary>
	public void Save()
	{
		if (savefile != null) File.WriteAllLines(savefile, EngineHost.Prefs.Select(p => p.Key + "\t" + p.Value));
	}

	public void Execute(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string error;
		try { error = Run(words); }
		catch (Exception e) { error = "error: " + (e.InnerException ?? e); }
		if (error != null) { output.WriteLine(error); return; }
		Settle();
		Print();
	}

	string Run(string[] w)
	{
		float seconds, dx, dy;
		switch (w[0]) {
			case "look":
				return "tappable: " + string.Join(", ", Tappables().Select(t => t.Key).Distinct());
			case "tap":
				if (w.Length != 2) return "usage: tap NAME";
				var tap = Tappables().FirstOrDefault(t => t.Key == w[1]);
				if (tap.Value == null) return "nothing to tap named " + w[1];
				tap.Value();
				return null;
			case "drag":
				return w.Length == 3 ? Drag(w[1], w[2]) : "usage: drag TOOL NAME";
			case "slide":
				if (w.Length != 4 || !float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
					|| !float.TryParse(w[3], NumberStyles.Float, CultureInfo.InvariantCulture, out dy)) return "usage: slide NAME DX DY";
				return Slide(w[1], new Vector3(dx, dy));
			case "type":
				InputField field = Live<InputField>().FirstOrDefault(f => f.isActiveAndEnabled);
				if (field == null) return "no input field on screen";
				string text = string.Join(" ", w.Skip(1));
				field.text = text;
				field.onValueChanged.Invoke(text);
				field.onEndEdit.Invoke(text);
				return null;
			case "wait":
				if (w.Length != 2 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "usage: wait SECONDS";
				for (float t = 0f; t < seconds; t += EngineHost.FrameTime) EngineHost.Step();
				return null;
			default:
				return "unknown command " + w[0] + " (look, tap, drag, slide, type, wait)";
		}
	}

	/// <summary>Runs frames until no fade, timed wait, clip or load is under way for a second (a screen may
	/// build over several frames before its fade starts).</summary>
	public void Settle()
	{
		for (int i = 0, quiet = 0; i < 10000 && quiet < 30; i++) {
			EngineHost.Step();
			quiet = EngineHost.IsBusy || CameraFade.IsActive ? 0 : quiet + 1;
		}
	}

	static IEnumerable<T> Live<T>()
	{
		return EngineHost.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>());
	}

	/// <summary>What a tap can reach now, by name: room objects on top at their centre, NGUI colliders
	/// with a click receiver, Unity UI buttons whose canvas is shown.</summary>
	public IEnumerable<KeyValuePair<string, Action>> Tappables()
	{
		InputEventTrigger trigger = Live<InputEventTrigger>().FirstOrDefault();
		BgCamera bgcamera = Live<BgCamera>().FirstOrDefault();
		foreach (GameObject go in EngineHost.Objects.Where(o => o.activeInHierarchy).ToList()) {
			var coll = go.GetComponent<Collider2D>();
			var button = go.GetComponent<Button>();
			if (coll != null && coll.enabled && go.GetComponent<BgObjEvent>() != null && trigger != null) {
				if (Physics2D.OverlapPoint(coll.bounds.center) != coll) continue;
				Vector3 viewport = bgcamera.GetCamera.WorldToViewportPoint(coll.bounds.center);
				yield return new KeyValuePair<string, Action>(go.name, () => { trigger.Press(viewport); trigger.Release(); });
			}
			else if (coll != null && coll.enabled && (go.GetComponent<UIButtonMessage>() != null || go.GetComponent<UI.UIButtonObj>() != null || go.GetComponent<TextWindow>() != null)) {
				yield return new KeyValuePair<string, Action>(go.name, () => go.SendMessage("OnClick"));
			}
			else if (button != null && button.enabled && button.interactable && go.GetComponentInParent<Canvas>()?.enabled != false) {
				yield return new KeyValuePair<string, Action>(go.name, button.onClick.Invoke);
			}
		}
	}

	/// <summary>Drags a tool of the open scroll to the point of the room that shows the named object,
	/// and lets go there.</summary>
	string Drag(string toolname, string targetname)
	{
		UINingu ningu = Live<UINingu>().FirstOrDefault();
		if (ningu == null || !ningu.IsOpen) return "the scroll is not open";
		DragDropNingu tool = Live<DragDropNingu>().FirstOrDefault(t => t.name == toolname);
		if (tool == null) return "no tool " + toolname + " in the scroll";
		GameObject target = EngineHost.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == targetname && o.GetComponent<Collider2D>() != null);
		if (target == null) return "nothing named " + targetname + " on screen";
		Camera bgcamera = Live<BgCamera>().First().GetCamera;
		Camera uicamera = Live<Camera>().First(c => c.GetComponent<BgCamera>() == null);
		Vector3 point = uicamera.ViewportToWorldPoint(bgcamera.WorldToViewportPoint(target.transform.position));
		tool.OnDragStart();
		tool.OnDrag(point - tool.transform.position);
		EngineHost.Step();
		tool.OnDragEnd(null);
		return null;
	}

	/// <summary>Presses the room object at its centre as a tap does, moves the finger by move for a
	/// frame and lets go.</summary>
	string Slide(string name, Vector3 move)
	{
		GameObject target = EngineHost.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name && o.GetComponent<BgObjEvent>() != null);
		if (target == null || !Tappables().Any(t => t.Key == name)) return "nothing to slide named " + name;
		InputEventTrigger trigger = Live<InputEventTrigger>().First();
		Camera camera = Live<BgCamera>().First().GetCamera;
		Vector3 centre = target.GetComponent<Collider2D>().bounds.center;
		trigger.Press(camera.WorldToViewportPoint(centre));
		trigger.Move(camera.WorldToViewportPoint(centre + move));
		EngineHost.Step();
		trigger.Release();
		slid = target.transform;
		return null;
	}

	public void Print()
	{
		var lines = new List<string> { "[" + SceneManager.GetActiveScene().name + "]" };
		BaseGameManager manager = Live<BaseGameManager>().FirstOrDefault();
		if (manager != null && manager.IsInit) {
			var views = manager.GetBgObj.GetComponentsInChildren<Transform>().Where(t => t.parent == manager.GetBgObj.transform && t.name != manager.GetBgObj.GetBgTag);
			lines.Add("room: " + manager.GetBgObj.GetBgTag + " (" + manager.GetToolBar.transform.Find("location").GetComponent<UILabel>().text + ")"
				+ string.Concat(views.Select(v => " | view: " + v.name)));
			if (manager.GetTextWindow.IsActive) lines.Add("line: " + manager.GetTextWindow.Text);
			if (manager.GetUpScreen.IsShow) lines.Add("close-up: " + manager.GetUpScreen.GetUpObjTag);
			lines.Add("items: " + string.Join(", ", manager.GetItem.Slots.Select(s => s.Info.tag + "(" + s.Info.path + ")")));
			foreach (Component padlock in Live<Text3DLock>().Cast<Component>().Concat(Live<RotationLock>())) {
				lines.Add("lock: " + string.Join(" ", padlock.GetComponentsInChildren<ButtonTextMesh>().Select(b => b.Value)));
			}
			if (slid != null) lines.Add(string.Format(CultureInfo.InvariantCulture, "{0} at ({1}, {2})", slid.name, Math.Round(slid.position.x, 2), Math.Round(slid.position.y, 2)));
			slid = null;
			lines.Add("tools: " + string.Join(" ", Live<DragDropNingu>().Select(t => t.name)) + (manager.Ningu.IsOpen ? " (scroll open)" : " (scroll closed)"));
		}
		foreach (UIStageLevel level in Live<UIStageLevel>()) {
			lines.Add("stage " + level.Number + ": " + level.Selection + (level.IsClear ? " (clear)" : ""));
		}
		foreach (UIStageLevelUGUI level in Live<UIStageLevelUGUI>()) {
			lines.Add(level.name + ": " + (level.IsRelease ? "released" : "locked") + (level.IsClear ? " (clear)" : ""));
		}
		foreach (UITutorial tutorial in Live<UITutorial>()) {
			lines.Add("tutorial: " + (tutorial.GetComponent<Canvas>().enabled ? "open" : "closed"));
		}
		foreach (var pref in EngineHost.Prefs) {
			int old;
			if (!prefs.TryGetValue(pref.Key, out old) || old != pref.Value) lines.Add("saved: " + pref.Key + " = " + pref.Value);
		}
		prefs = EngineHost.Prefs.ToDictionary(p => p.Key, p => p.Value);
		output.WriteLine(string.Join(Environment.NewLine, lines));
	}
}
