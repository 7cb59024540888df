// Test helpers: a fresh scene per test (fresh statics, empty prefs) and shots aimed by the game's
// own geometry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Soomla.Store;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play {
	static readonly List<(FieldInfo field, object value)> statics = typeof(SceneManager).Assembly.GetTypes()
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToList();

	static readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");

	public static GameScene Load(bool fresh = true) {
		foreach (var (field, value) in statics) {
			field.SetValue(null, value);
		}
		if (fresh) {
			File.Delete(prefs);
		}
		Balance(0);
		return GameScene.Load(prefs);
	}

	// Code among the tests alone may give the store a balance.
	public static void Balance(int count) {
		var balances = (Dictionary<string, int>)typeof(StoreInventory).GetField("balances", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		balances["remove_ads"] = count;
	}

	public static GameScene Game() {
		var scene = Load();
		scene.Run("SceneManager.LoadSceneFromMenu");
		scene.Run("wait 0.3");
		return scene;
	}

	public static bool Aimed(GameScene scene, out RaycastHit hit) {
		var next = (SceneManager.currentWheel + 1) % 3;
		var position = scene.character.transform.position;
		var ray = new Ray { origin = position, direction = position - SceneManager.lastCharacterPos };
		return scene.sceneManager.wheelColliders[next].Raycast(ray, out hit, 15f);
	}

	// Waits, frame by frame, until a tap would hit the next wheel (perfectly or not), or miss it;
	// then taps and waits for the flight to end.
	public static string Shoot(GameScene scene, bool hit, bool? perfect = null) {
		// Long enough for the slowest wheel to bring the character round to any aim.
		scene.sceneManager.countDownTime = 10;
		for (int frame = 0; frame < 600; frame++) {
			if (CharacterManager.state == "CanFire" && frame > 1 && Aimed(scene, out var point) == hit && (perfect == null || Perfect(scene, point) == perfect)) {
				return scene.Run("tap") + scene.Run("wait 0.6");
			}
			PlayerLoop.Step();
		}
		Assert.Fail("no aim found ");
		return null;
	}

	static bool Perfect(GameScene scene, RaycastHit hit) {
		var wheels = scene.sceneManager.wheels;
		Vector3 from = wheels[SceneManager.currentWheel].transform.position, to = wheels[(SceneManager.currentWheel + 1) % 3].transform.position;
		var value = Vector3.Cross((to - from).normalized, hit.point - from).magnitude;
		return 1f - value / (wheels[(SceneManager.currentWheel + 1) % 3].size * 1.5f) >= 0.75f;
	}
}
