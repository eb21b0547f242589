using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 31: the sample scene scripts (003) run by the engine stand-in's frame loop.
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
}
