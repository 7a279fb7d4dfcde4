using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts an empty engine with its own save folder, records the output lines, and boots the first
/// scene as the example does.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly List<string> Output = new List<string>();
	static readonly string TestRoot = Path.Combine(Path.GetTempPath(), "game-test-");
	protected readonly string Dir = TestRoot + Guid.NewGuid().ToString("N");

	protected GameTest()
	{
		Host.Reset();
		Directory.CreateDirectory(Dir);
		Application.persistentDataPath = Path.Combine(Dir, "save");
		Resources.Roots.RemoveAll(r => r.StartsWith(TestRoot));
		Resources.ClearCache();
		Host.Output = Output.Add;
	}

	/// <summary>No script threw and every sound played had its clip.</summary>
	public void Dispose()
	{
		string fault = Output.FirstOrDefault(l => l.StartsWith("[exception]") || l.Contains("という名前のSEがありません"));
		Host.Reset();
		Host.Output = Console.WriteLine;
		Resources.Roots.RemoveAll(r => r.StartsWith(TestRoot));
		Resources.ClearCache();
		Directory.Delete(Dir, true);
		Assert.Null(fault);
	}

	/// <summary>The first scene's objects (GameData, SoundManager, services).</summary>
	protected void Boot() { Scene.Boot(); }

	/// <summary>Loads a scene with its argument, as the game does, and runs its first frames.</summary>
	protected void Load(string scene, string param)
	{
		GlobalObject.LoadLevelWithString(scene, param);
		Host.Step();
		Host.Step();
	}

	/// <summary>Starts the program again on the same save: every object goes, the first scene comes back.</summary>
	protected void Restart()
	{
		Host.Reset();
		Boot();
	}

	protected static GameObject Find(string path) { return GameObject.Find(path) ?? throw new Exception("no active object " + path); }

	protected bool Tap(string path) { return Host.Tap(Find(path)); }

	protected bool Printed(string line) { return Output.Any(l => l.Contains(line)); }

	/// <summary>
	/// Adds event rows that only a scene would name (a gimmick's Inspector eventName) to a copy of the game's
	/// tables in a Resources folder of this test's own. Call before Boot.
	/// </summary>
	protected void AddEvents(object[] names, object[] rows)
	{
		AddRows("EventNameData", names);
		AddRows("EventData", rows);
	}

	/// <summary>Adds rows to this test's own copy of a table (Xml/Data/table). Call before Boot.</summary>
	protected void AddRows(string table, params object[] rows)
	{
		string root = Path.Combine(Dir, "Resources");
		Directory.CreateDirectory(Path.Combine(root, "Xml", "Data"));
		Append(root, table, rows);
		if (!Resources.Roots.Contains(root)) Resources.Roots.Insert(0, root);
		Resources.ClearCache();
	}

	/// <summary>An Inspector event that gives an item, so that a test sees that a gimmick's result ran.</summary>
	protected void AddItemEvent(string eventName, string item)
	{
		AddEvents(new object[] { new { name = eventName } }, new object[] { new { name = eventName, no = 1, kind = "GET_ITEM", content = item } });
	}

	/// <summary>Boots and opens a stage as the player does, through the Game scene the example builds.</summary>
	protected void Stage(int stageNo)
	{
		Boot();
		GameData.Instance.SceneString = "SCENE_HOLE_NO_" + stageNo;
		Load(define.SceneNameGame, stageNo.ToString());
	}

	/// <summary>A scene object under the EventCanvas, where a stage's gimmicks sit.</summary>
	protected static GameObject Make(string name, Transform parent, params Type[] components)
	{
		return Scene.Make(name, parent ?? Find("EventCanvas").transform, components);
	}

	/// <summary>A button wired to a handler, as the scene's Inspector wires it.</summary>
	protected static GameObject Button(string name, Transform parent, Action onClick)
	{
		return Scene.Button(name, parent ?? Find("EventCanvas").transform, onClick);
	}

	protected static void Drag(Vector3 from, Vector3 to) { Scene.Drag(from, to); }

	protected static Vector3 V(float x, float y) { return new Vector3(x, y, 0); }

	/// <summary>Another object's 200 by 200 collider at that point, where a drag that starts is not the gimmick's.</summary>
	protected static void OtherCollider(Vector3 at)
	{
		GameObject other = Make("Other", null, typeof(BoxCollider));
		other.GetComponent<BoxCollider>().size = new Vector3(200, 200, 1);
		other.transform.localPosition = at;
	}

	/// <summary>Sets a serialized field, as the Inspector does.</summary>
	protected static void Set(Component c, string field, object value) { Scene.Set(c, field, value); }

	/// <summary>An object that the scene holds hidden until a script shows it.</summary>
	protected static GameObject Hidden(string name, Transform parent, params Type[] components)
	{
		GameObject go = Make(name, parent, components);
		go.SetActive(false);
		return go;
	}

	/// <summary>The player owns the item and picks it in the footer.</summary>
	protected static void Hold(string item)
	{
		GameData.Instance.SetItemFlg(item);
		GameData.Instance.SetItem = item;
	}

	protected static bool Has(string item) { return GameData.Instance.GetHasItem(item); }

	static void Append(string root, string table, object[] rows)
	{
		string target = Path.Combine(root, "Xml", "Data", table + ".json");
		string source = File.Exists(target) ? target : Path.Combine(AppContext.BaseDirectory, "Resources", "Xml", "Data", table + ".json");
		JsonNode data = JsonNode.Parse(File.ReadAllText(source));
		foreach (object row in rows) data["list"].AsArray().Add(JsonSerializer.SerializeToNode(row));
		File.WriteAllText(target, data.ToJsonString());
	}
}
