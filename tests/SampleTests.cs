using System.Linq;
using UnityEngine;
using Xunit;

// The sample scene (003), built by the host as the player starts it, run by the frame loop
// and clicked as the host clicks.
public class SampleTests
{
	static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-4f, $"expected {expected}, got {actual}");

	static void Start()
	{
		Engine.Reset();
		Engine.SceneLoader = Scenes.Load;
		Engine.Prefabs = Assets.Load;
		Game.Load("FT FreeSample DEMO");
	}

	[Fact]
	public void Move_CarriesItsTransformForwardBySpeedTimesDeltaTime()
	{
		Start();
		Transform mover = Object.FindObjectOfType<move>().transform;
		Vector3 start = mover.position;
		Engine.Frame(0.02f);
		Near(start + new Vector3(0f, 0f, 0.1f), mover.position);
		Engine.Frame(0.02f);
		Near(start + new Vector3(0f, 0f, 0.2f), mover.position);
	}

	[Fact]
	public void Animation_PlaysItsFourClipsInTurn_EachAfterTheDefaultClipsLength()
	{
		Start();
		string[] names = { "Hero_01_attack_ALL", "aim 1", "run 1", "fallBackward 1" };
		Animation hero = Object.FindObjectOfType<animation>().GetComponent<Animation>();
		var playing = Enumerable.Range(0, 8).Select(i => { Engine.Frame(0.25f); return names.FirstOrDefault(hero.IsPlaying); }).ToArray();
		Assert.Equal(new[] { names[0], names[0], names[1], names[1], names[2], names[2], names[3], names[3] }, playing);
	}

	// The camera's animation plays from the start; its button stops it and starts it again.
	[Fact]
	public void StopCAM_TogglesTheCameraAnimationOnEachClick()
	{
		Start();
		Animation camera = Object.FindObjectOfType<Camera>().GetComponent<Animation>();
		Assert.True(camera.isPlaying);
		Assert.Null(Device.Type("OnMouseDown StopCAM"));
		Assert.False(camera.isPlaying);
		Device.Type("OnMouseDown StopCAM");
		Assert.True(camera.isPlaying);
	}

	// With no words on it, the screen names the scene's live root objects.
	[Fact]
	public void VisibleBG_HidesAndShowsTheBackgroundOnEachClick()
	{
		Start();
		Assert.Equal("[screen] SampleSceneGUI_1 | move | Camera | animation | StopCAM | BG | VisibleBG", Device.Screen());
		Assert.Null(Device.Type("OnMouseDown VisibleBG"));
		Assert.DoesNotContain("BG |", Device.Screen());
		Device.Type("OnMouseDown VisibleBG");
		Assert.Contains("| BG |", Device.Screen());
	}

	// Clicks at screen points (from the bottom left): the grid's first button and its last.
	[Fact]
	public void SampleSceneGUI_ClickOnTheFirstAndLastButtonsSpawnTheirEffectsAtTheOrigin()
	{
		Start();
		Assert.Null(Device.Type("Mouse0 20 1230"));
		Game.Frames(2);
		Assert.Null(Device.Type("Mouse0 170 1140"));
		Game.Frames(2);
		Assert.EndsWith("| VisibleBG | effect01(Clone) | effect24(Clone)", Device.Screen());
		Assert.Equal(Vector3.zero, GameObject.Find("effect24(Clone)").transform.position);
	}
}
