/*
 * Draws an immediate-mode demo menu of 24 small buttons that each spawn one assigned effect
 * prefab. Unity calls OnGUI for every GUI event. Each pass applies the skin, draws a title, then a
 * 6-by-4 button grid, and finally shows the hovered button's tooltip at the bottom of the screen.
 * Each click adds a new instance at the world origin, and nothing here removes earlier instances.
 */
using System;
using UnityEngine;

[Serializable]
public class SampleSceneGUI_1 : MonoBehaviour
{
	/// <summary>
	/// Assigned to GUI.skin at the start of each OnGUI pass, so the title, buttons and tooltip
	/// label all draw with it.
	/// </summary>
	public GUISkin mySkin;
	/// <summary>
	/// Prefabs set in the Inspector; effectNN is spawned by the button whose tooltip ends in NN,
	/// e.g. effect09 by the third button of the second row.
	/// </summary>
	public GameObject effect01;
	public GameObject effect02;
	public GameObject effect03;
	public GameObject effect04;
	public GameObject effect05;
	public GameObject effect06;
	public GameObject effect07;
	public GameObject effect08;
	public GameObject effect09;
	public GameObject effect10;
	public GameObject effect11;
	public GameObject effect12;
	public GameObject effect13;
	public GameObject effect14;
	public GameObject effect15;
	public GameObject effect16;
	public GameObject effect17;
	public GameObject effect18;
	public GameObject effect19;
	public GameObject effect20;
	public GameObject effect21;
	public GameObject effect22;
	public GameObject effect23;
	public GameObject effect24;

	public SampleSceneGUI_1()
	{
	}

	public virtual void OnGUI()
	{
		// Set before any control is drawn, since controls drawn earlier in the pass would keep the
		// previous skin.
		GUI.skin = this.mySkin;
		GUI.Label(new Rect(70f, 10f, 100f, 20f), "FT FreeSample DEMO");
		// Buttons are 20 px squares on a 30 px pitch, with columns at x = 10, 40, 70, 100, 130,
		// 160 and rows at y = 40, 70, 100, 130. They show no text, so the GUIContent tooltip is
		// what identifies each one.
		if (GUI.Button(new Rect(10f, 40f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 01")))
		{
			// GUI.Button returns true only on the event where the click completes, so one click
			// spawns one instance at the origin with identity rotation (Euler 0, 0, 0).
			UnityEngine.Object.Instantiate(this.effect01, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(40f, 40f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 02")))
		{
			UnityEngine.Object.Instantiate(this.effect02, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(70f, 40f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 03")))
		{
			UnityEngine.Object.Instantiate(this.effect03, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(100f, 40f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 04")))
		{
			UnityEngine.Object.Instantiate(this.effect04, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(130f, 40f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 05")))
		{
			UnityEngine.Object.Instantiate(this.effect05, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(160f, 40f, 20f, 20f), new GUIContent(string.Empty, "FT Slasher --- 06")))
		{
			UnityEngine.Object.Instantiate(this.effect06, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		// The second row starts again at x = 10, 30 px below the first.
		if (GUI.Button(new Rect(10f, 70f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 07")))
		{
			UnityEngine.Object.Instantiate(this.effect07, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(40f, 70f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 08")))
		{
			UnityEngine.Object.Instantiate(this.effect08, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(70f, 70f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 09")))
		{
			UnityEngine.Object.Instantiate(this.effect09, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(100f, 70f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 10")))
		{
			UnityEngine.Object.Instantiate(this.effect10, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(130f, 70f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 11")))
		{
			UnityEngine.Object.Instantiate(this.effect11, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(160f, 70f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 12")))
		{
			UnityEngine.Object.Instantiate(this.effect12, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(10f, 100f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 13")))
		{
			UnityEngine.Object.Instantiate(this.effect13, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(40f, 100f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 14")))
		{
			UnityEngine.Object.Instantiate(this.effect14, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(70f, 100f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 15")))
		{
			UnityEngine.Object.Instantiate(this.effect15, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(100f, 100f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 16")))
		{
			UnityEngine.Object.Instantiate(this.effect16, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(130f, 100f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 17")))
		{
			UnityEngine.Object.Instantiate(this.effect17, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(160f, 100f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 18")))
		{
			UnityEngine.Object.Instantiate(this.effect18, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(10f, 130f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 19")))
		{
			UnityEngine.Object.Instantiate(this.effect19, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(40f, 130f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 20")))
		{
			UnityEngine.Object.Instantiate(this.effect20, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(70f, 130f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 21")))
		{
			UnityEngine.Object.Instantiate(this.effect21, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(100f, 130f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 22")))
		{
			UnityEngine.Object.Instantiate(this.effect22, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(130f, 130f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 23")))
		{
			UnityEngine.Object.Instantiate(this.effect23, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		if (GUI.Button(new Rect(160f, 130f, 20f, 20f), new GUIContent(string.Empty, "FT FreeSample --- 24")))
		{
			UnityEngine.Object.Instantiate(this.effect24, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
		}
		// Drawn after all buttons because GUI.tooltip is filled by the controls already drawn in
		// this pass. It holds the hovered button's tooltip, or an empty string when none is
		// hovered, and sits 30 px above the bottom edge in a 300 px wide label.
		GUI.Label(new Rect(10f, Screen.height - 30, 300f, 25f), GUI.tooltip);
	}

	public virtual void Main()
	{
	}
}
