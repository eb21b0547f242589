using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 31: the sample scene scripts (003) run by the engine stand-in's frame loop, and the loop's own
// behaviour that the game relies on.
public class SampleTests
{
	static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-4f, $"expected {expected}, got {actual}");

	[Fact]
	public void Move_CarriesItsTransformForwardBySpeedTimesDeltaTime()
	{
		Engine.Reset();
		var go = new GameObject("mover");
		go.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		go.AddComponent<move>();
		Engine.Frame(0.02f);
		Near(new Vector3(0.1f, 0f, 0f), go.transform.position);
		Engine.Frame(0.02f);
		Near(new Vector3(0.2f, 0f, 0f), go.transform.position);
	}

	[Fact]
	public void Animation_PlaysItsFourClipsInTurn_EachAfterTheDefaultClipsLength()
	{
		Engine.Reset();
		string[] names = { "Hero_01_attack_ALL", "aim 1", "run 1", "fallBackward 1" };
		var go = new GameObject("hero");
		go.SetActive(false);
		var anim = go.AddComponent<Animation>();
		foreach (var n in names) anim.AddClip(new AnimationClip { name = n, length = 2f }, n);
		anim.clip = anim.GetClip(names[0]);
		anim.clip.length = 0.5f;
		go.AddComponent<animation>();
		go.SetActive(true);
		var playing = new List<string>();
		for (int i = 0; i < 8; i++)
		{
			Engine.Frame(0.25f);
			playing.Add(names.FirstOrDefault(anim.IsPlaying));
		}
		Assert.Equal(new[] { names[0], names[0], names[1], names[1], names[2], names[2], names[3], names[3] }, playing);
	}

	[Fact]
	public void StopCAM_TogglesTheCameraAnimationOnEachClick()
	{
		Engine.Reset();
		var cam = new GameObject("camera").AddComponent<Animation>();
		cam.clip = new AnimationClip { name = "camMove" };
		cam.AddClip(cam.clip, "camMove");
		cam["camMove"].wrapMode = WrapMode.Loop;
		cam.Play();
		var button = new GameObject("button");
		var stop = button.AddComponent<StopCAM>();
		stop.camAnim = cam;
		button.SendMessage("OnMouseDown");
		Assert.False(stop.myCheck);
		Assert.False(cam.isPlaying);
		button.SendMessage("OnMouseDown");
		Assert.True(stop.myCheck);
		Assert.True(cam.isPlaying);
	}

	[Fact]
	public void VisibleBG_HidesAndShowsTheBackgroundOnEachClick()
	{
		Engine.Reset();
		var bg = new GameObject("BG");
		var button = new GameObject("button");
		var visible = button.AddComponent<VisibleBG>();
		visible.BG = bg;
		button.SendMessage("OnMouseDown");
		Assert.False(bg.activeSelf);
		button.SendMessage("OnMouseDown");
		Assert.True(bg.activeSelf);
	}

	[Fact]
	public void SampleSceneGUI_ClickOnTheFirstButtonSpawnsItsEffectAtTheOrigin()
	{
		Engine.Reset();
		var gui = new GameObject("gui").AddComponent<SampleSceneGUI_1>();
		gui.effect01 = new GameObject("effect01");
		gui.effect01.transform.position = new Vector3(5f, 5f, 5f);
		Engine.Frame();
		Assert.Single(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("effect01"));
		// The first button is at x 10 to 30, y 40 to 60 from the top of the screen.
		Input.mousePosition = new Vector3(20f, Screen.height - 50f, 0f);
		Input.PressMouseButton(0);
		Engine.Frame();
		var copy = UnityEngine.Object.FindObjectsOfType<Transform>().Single(t => t.name.StartsWith("effect01") && t.gameObject != gui.effect01);
		Assert.Equal(Vector3.zero, copy.position);
	}

	[Fact]
	public void Lifecycle_AwakeWaitsForActivation_StartRunsBeforeTheFirstUpdate()
	{
		Engine.Reset();
		var go = new GameObject("probe");
		go.SetActive(false);
		var p = go.AddComponent<TestProbeChild>();
		Assert.Empty(p.Log);
		go.SetActive(true);
		Assert.Equal(new[] { "Awake", "OnEnable" }, p.Log);
		Engine.Frame();
		Engine.Frame();
		p.enabled = false;
		Engine.Frame();
		Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Child.Update", "LateUpdate", "Child.Update", "LateUpdate", "OnDisable" }, p.Log);
	}

	[Fact]
	public void Coroutines_WaitForSecondsInScaledTime_AndForANestedCoroutine()
	{
		Engine.Reset();
		Time.timeScale = 0.5f;
		var r = new GameObject("routines").AddComponent<TestProbe>();
		r.StartCoroutine(r.Outer());
		Assert.Equal(new[] { "outer", "inner" }, r.Steps);
		for (int i = 0; i < 3; i++) Engine.Frame(0.5f);
		Assert.Equal(2, r.Steps.Count);
		Engine.Frame(0.5f);
		Assert.Equal(new[] { "outer", "inner", "inner done at 1", "outer done at 1" }, r.Steps);
	}

	[Fact]
	public void Destroy_TakesEffectAtTheEndOfTheFrame_AndTheObjectThenEqualsNull()
	{
		Engine.Reset();
		var go = new GameObject("doomed");
		var p = go.AddComponent<TestProbe>();
		UnityEngine.Object.Destroy(go);
		Assert.True(go != null);
		Engine.Frame();
		Assert.True(go == null);
		Assert.False(go);
		Assert.True(p == null);
		Assert.Null(GameObject.Find("doomed"));
		Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy" }, p.Log);
	}

	[Fact]
	public void Instantiate_CopiesTheTree_AndPointsReferencesInsideItAtTheCopies()
	{
		Engine.Reset();
		var outside = new GameObject("outside");
		var prefab = new GameObject("prefab");
		var child = new GameObject("child");
		child.transform.parent = prefab.transform;
		var h = prefab.AddComponent<TestProbe>();
		h.target = child;
		h.targets = new List<Transform> { child.transform, outside.transform };
		h.outside = outside;
		h.speed = 3;
		h.notSaved = 7;
		var copy = UnityEngine.Object.Instantiate(prefab, new Vector3(1f, 0f, 0f), Quaternion.identity);
		var hc = copy.GetComponent<TestProbe>();
		var childCopy = copy.transform.GetChild(0).gameObject;
		Assert.Equal("prefab(Clone)", copy.name);
		Assert.NotSame(child, childCopy);
		Assert.Same(childCopy, hc.target);
		Assert.NotSame(h.targets, hc.targets);
		Assert.Same(childCopy.transform, hc.targets[0]);
		Assert.Same(outside.transform, hc.targets[1]);
		Assert.Same(outside, hc.outside);
		Assert.Equal(3, hc.speed);
		Assert.Equal(0, hc.notSaved);
		Assert.Equal(new[] { "Awake", "OnEnable" }, hc.Log);
		Near(new Vector3(1f, 0f, 0f), childCopy.transform.position);
		Assert.Throws<ArgumentException>(() => UnityEngine.Object.Instantiate<GameObject>(null));
	}

	[Fact]
	public void Transform_WorldAndLocalUnderARotatedScaledParent()
	{
		Engine.Reset();
		var parent = new GameObject("parent").transform;
		parent.position = new Vector3(1f, 2f, 3f);
		parent.rotation = Quaternion.Euler(0f, 90f, 0f);
		parent.localScale = new Vector3(2f, 2f, 2f);
		var child = new GameObject("child").transform;
		child.parent = parent;
		Near(new Vector3(0.5f, 0.5f, 0.5f), child.localScale);
		child.localPosition = new Vector3(0f, 0f, 1f);
		child.localRotation = Quaternion.identity;
		child.localScale = Vector3.one;
		Near(new Vector3(3f, 2f, 3f), child.position);
		Near(new Vector3(1f, 0f, 0f), child.forward);
		child.position = new Vector3(1f, 2f, 5f);
		Near(new Vector3(-1f, 0f, 0f), child.localPosition);
		child.parent = null;
		Near(new Vector3(1f, 2f, 5f), child.position);
		Near(new Vector3(2f, 2f, 2f), child.localScale);
	}

	[Fact]
	public void PlayerPrefs_SurviveAReloadFromTheirFile()
	{
		Engine.Reset();
		string dir = Path.Combine(Path.GetTempPath(), "nonstop-prefs-" + Guid.NewGuid().ToString("N")), other = dir + "-other";
		Application.persistentDataPath = dir;
		PlayerPrefs.SetInt("level", 5);
		PlayerPrefs.SetFloat("volume", 0.5f);
		PlayerPrefs.SetString("name", "hero");
		PlayerPrefs.Save();
		Application.persistentDataPath = other;
		Assert.False(PlayerPrefs.HasKey("level"));
		Application.persistentDataPath = dir;
		Assert.Equal(5, PlayerPrefs.GetInt("level"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("volume"));
		Assert.Equal("hero", PlayerPrefs.GetString("name"));
		Assert.Equal(9, PlayerPrefs.GetInt("name", 9));
		Directory.Delete(dir, true);
		Directory.Delete(other, true);
	}

	[Fact]
	public void Resources_LoadATextAsset_AndAMissingPrefabAsNull()
	{
		Engine.Reset();
		string root = Path.Combine(Path.GetTempPath(), "nonstop-res-" + Guid.NewGuid().ToString("N"));
		string info = Path.Combine(root, "Assets", "_NonStop", "Resources", "Info");
		Directory.CreateDirectory(info);
		File.WriteAllBytes(Path.Combine(info, "Level01.xml.bytes"), new byte[] { 1, 2, 3 });
		Resources.ProjectRoot = root;
		try
		{
			var asset = Resources.Load<TextAsset>("Info/Level01.xml");
			Assert.Equal("Level01.xml", asset.name);
			Assert.Equal(new byte[] { 1, 2, 3 }, asset.bytes);
			Assert.Single(Resources.LoadAll("Info"));
			Assert.Null(Resources.Load("Prefab/Hero"));
			Assert.Null(Resources.Load("Info/Level01.xml", typeof(GameObject)));
		}
		finally
		{
			Resources.ProjectRoot = null;
			Directory.Delete(root, true);
		}
	}

	[Fact]
	public void LoadScene_TakesEffectNextFrame_KeepingOnlyDontDestroyOnLoadRoots()
	{
		Engine.Reset();
		var kept = new GameObject("kept");
		UnityEngine.Object.DontDestroyOnLoad(kept);
		var dropped = new GameObject("dropped");
		var loaded = new List<string>();
		Engine.SceneLoader = (name, mode) => { loaded.Add(name); new GameObject("title root"); };
		UnityEngine.SceneManagement.SceneManager.LoadScene("01_Title");
		Assert.Empty(loaded);
		Engine.Frame();
		Engine.SceneLoader = null;
		Assert.Equal(new[] { "01_Title" }, loaded);
		Assert.Equal("01_Title", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.True(kept != null);
		Assert.True(dropped == null);
		Assert.NotNull(GameObject.Find("title root"));
	}
}

public class TestProbe : MonoBehaviour
{
	public GameObject target, outside;
	public List<Transform> targets;
	public int speed;
	[NonSerialized] public int notSaved;
	[NonSerialized] public List<string> Log = new List<string>(), Steps = new List<string>();

	void Awake() => Log.Add("Awake");
	void OnEnable() => Log.Add("OnEnable");
	void Start() => Log.Add("Start");
	protected virtual void Update() => Log.Add("Update");
	void LateUpdate() => Log.Add("LateUpdate");
	void OnDisable() => Log.Add("OnDisable");
	void OnDestroy() => Log.Add("OnDestroy");

	public IEnumerator Outer()
	{
		Steps.Add("outer");
		yield return StartCoroutine(Inner());
		Steps.Add("outer done at " + Time.time);
	}

	IEnumerator Inner()
	{
		Steps.Add("inner");
		yield return new WaitForSeconds(1f);
		Steps.Add("inner done at " + Time.time);
	}
}

public class TestProbeChild : TestProbe
{
	protected override void Update() => Log.Add("Child.Update");
}
