// The start: stands in for Unity's player. It builds the scenes (Scenes.cs), runs the frames and passes on the user's input, one command a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;

public static class Program
{
	static bool quit;

	public static int Main(string[] args)
	{
		Player.Quit += () => quit = true;
		Scenes.Start();
		Console.WriteLine("Scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		string line;
		while (!quit && (line = Console.ReadLine()) != null) {
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			try {
				Console.Write(Run(line.Trim()));
			} catch (Exception e) {
				Console.WriteLine("! " + e.Message);
			}
		}
		if (!quit) Application.Quit();
		return 0;
	}

	/// <summary>Carries out one command and returns what the screen shows of it.</summary>
	public static string Run(string command)
	{
		string[] parts = command.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		string verb = parts[0], arg = parts.Length > 1 ? parts[1] : "";
		int errors = Player.errors.Count;
		string shown = "";
		switch (verb) {
			case "click": shown = Click(Need(arg)); Player.Frame(); break;
			case "swipe": Swipe(arg); Player.Frame(); break;
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); Player.Frame(); break;
			case "touch": shown = Touch(arg); Player.Frame(); break;
			case "type": Need(arg).GetComponent<InputField>().text = parts.Length > 2 ? parts[2] : ""; Player.Frame(); break;
			case "wait": Player.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "show": shown = Show(Need(arg)); break;
			case "pos": shown = Pos(Need(arg)); break;
			case "quit": Application.Quit(); break;
			default: throw new ArgumentException("unknown command: " + verb);
		}
		foreach (Exception e in Player.errors.Skip(errors)) shown += "! " + e.GetType().Name + ": " + e.Message + "\n";
		return shown;
	}

	static GameObject Need(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go == null) throw new ArgumentException("nothing active at " + path);
		return go;
	}

	// 点按：按钮、开关，或接收点击的组件；关掉的按钮不应答
	static string Click(GameObject go)
	{
		Toggle toggle = go.GetComponents<Toggle>().FirstOrDefault();
		IPointerClickHandler handler = go.GetComponents<IPointerClickHandler>().FirstOrDefault();
		Button button = go.GetComponents<Button>().FirstOrDefault();
		if (toggle == null && handler == null && button != null && (!button.enabled || !button.interactable)) return "(" + go.name + " does not answer)\n";
		if (toggle != null) toggle.isOn = !toggle.isOn;
		else if (handler != null) handler.OnPointerClick(new PointerEventData());
		else go.GetComponent<Button>().onClick.Invoke();
		return "";
	}

	static void Swipe(string direction)
	{
		Vector2 d;
		switch (direction) {
			case "left": d = new Vector2(-100f, 0f); break;
			case "right": d = new Vector2(100f, 0f); break;
			case "up": d = new Vector2(0f, 100f); break;
			case "down": d = new Vector2(0f, -100f); break;
			default: throw new ArgumentException("swipe left|right|up|down");
		}
		Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
		EasyTouch.Swipe(start, start + d);
	}

	// 玩家的碰撞体碰到名字以 name 开头、离玩家最近的触发器
	static string Touch(string name)
	{
		Collider player = Scenes.PlayerCollider();
		Vector3 at = player.transform.position;
		Collider target = UnityEngine.Object.FindObjectsOfType<Collider>()
			.Where(c => c != player && c.gameObject.activeInHierarchy && (c.name.StartsWith(name) || c.transform.parent != null && c.transform.parent.name.StartsWith(name)))
			.OrderBy(c => (c.transform.position - at).sqrMagnitude).FirstOrDefault();
		if (target == null) throw new ArgumentException("no trigger named " + name);
		Scenes.Contact(player, target);
		return "touched " + Path(target.transform) + "\n";
	}

	// 物体的世界坐标（跑道上的位置、车道、高度）
	static string Pos(GameObject go) { Vector3 p = go.transform.position; return string.Format(CultureInfo.InvariantCulture, "{0}: {1:0.00} {2:0.00} {3:0.00}\n", Path(go.transform), p.x, p.y, p.z); }

	public static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

	// 打印某物体下的文字和激活状态
	public static string Show(GameObject root)
	{
		StringBuilder sb = new StringBuilder();
		Walk(root.transform, "", sb);
		return sb.ToString();
	}

	static void Walk(Transform t, string path, StringBuilder sb)
	{
		path = path.Length == 0 ? t.name : path + "/" + t.name;
		Text text = t.gameObject.GetComponents<Text>().FirstOrDefault();
		Slider slider = t.gameObject.GetComponents<Slider>().FirstOrDefault();
		bool on = t.gameObject.activeSelf;
		HollowOutMask mask = t.gameObject.GetComponents<HollowOutMask>().FirstOrDefault();
		Transform hole = mask == null ? null : (Transform)typeof(HollowOutMask).GetField("_target", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mask);
		if (text != null && text.text.Length > 0 || slider != null || t.childCount > 0 || !on || hole != null)
			sb.Append(path).Append(on ? "" : " [off]").Append(text != null && text.text.Length > 0 ? ": " + text.text : "")
				.Append(slider != null && on ? " = " + slider.value.ToString("0.00", CultureInfo.InvariantCulture) : "")
				.Append(hole != null ? " (hole over " + Path(hole) + ")" : "").Append('\n');
		if (!on) return;
		foreach (Transform c in t) Walk(c, path, sb);
	}
}
