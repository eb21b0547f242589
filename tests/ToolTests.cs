using System;
using System.IO;
using System.Linq;
using NonStopTool;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The character tool and the map tool, started as the host starts them, save their
// files and read them back, and the game reads what they saved.
public class ToolTests : IDisposable
{
	// Starts a tool as the host does.
	static void StartTool(string scene)
	{
		Game.Load(scene);
		Game.Frames(2);
	}

	readonly string m_Dir = Path.Combine(Path.GetTempPath(), "nonstop-tool-" + Guid.NewGuid().ToString("N"));
	readonly string m_OldDir = Environment.CurrentDirectory;

	public ToolTests()
	{
		Engine.Reset();
		Engine.SceneLoader = Scenes.Load;
		Engine.Prefabs = Assets.Load;
		foreach (var d in new[] { "_Tool/ToolResource/Info/LevelDesign", "_Tool/ToolResource/Info/Character", "_NonStop/Resources/Info/LevelDesign", "_NonStop/Resources/Info/Character", "_NonStop/Resources/Character/00_Hero" })
			Directory.CreateDirectory(Path.Combine(m_Dir, "Assets", d));
		Application.persistentDataPath = Path.Combine(m_Dir, "data");
		Environment.CurrentDirectory = m_Dir;
		Resources.ProjectRoot = m_Dir;
	}

	public void Dispose()
	{
		Engine.Reset();
		Environment.CurrentDirectory = m_OldDir;
		Resources.ProjectRoot = null;
		Directory.Delete(m_Dir, true);
	}

	// A line typed as the host takes it: each must find what it acts on.
	static void Type(string line)
	{
		Assert.Null(Device.Type(line));
		Game.Frames(1);
	}

	// A level on map Map_T made through the level list (the tool scene reloads with the map), with
	// a new group 1 and its first spawn, the list's first unit.
	static MapToolUIManager NewLevel(string name)
	{
		Type("OpenNewLevel");
		Type("m_inputNewLevel=" + name);
		Type("m_inputSelectMap=Map_T.unity");
		Type("OnNewLevelOK");
		Game.Frames(3);
		Type("OnDoubleClick Add");
		AddSpawn(1);
		return Object.FindObjectOfType<MapToolManager>().m_ToolUIManager;
	}

	// The unit chosen by its number in the add-spawn list.
	static void AddSpawn(int unit)
	{
		Type("OpenAddSpawn");
		Type("OnDoubleClick " + unit);
	}

	static Vector3[] Positions(StageLevelInfo info) => info.m_listSpawnGroup.SelectMany(g => g.m_listSpawn).Select(s => s.m_vPos).ToArray();

	[Fact]
	public void MapTool_NewLevelWithAGroupOfTwoSpawns_OneMoved_IsSavedReopenedAndReadByTheGame()
	{
		StartTool("Map Tool");
		var ui = NewLevel("Stage_T");
		AddSpawn(3);
		// A finished drag writes the unit's new place this way (the drag itself needs ground hits).
		Object.FindObjectOfType<LevelInfoToolManager>().SetSpawnPosition(102, new Vector3(4f, 0f, 2f));
		Type("OnSaveLevel");
		Assert.True(File.Exists("Assets/_Tool/ToolResource/Info/LevelDesign/Stage_T.xml"));

		Object.FindObjectOfType<LevelInfoToolManager>().NewStageLevelInfo();
		Type("OnDoubleClick Stage_T.xml");
		var reopened = Singleton<LevelInfoManager>.Instance.GetLevelInfo();
		Assert.Equal("Map_T", reopened.m_strSceneName);
		Assert.Equal(new[] { 101, 102 }, reopened.GetSpawnGroup(1).m_listSpawn.Select(s => s.m_nIndex));
		Assert.Equal(new[] { 1, 3 }, reopened.GetSpawnGroup(1).m_listSpawn.Select(s => s.m_nUnitIndex));
		Assert.Equal(new[] { Vector3.zero, new Vector3(4f, 0f, 2f) }, Positions(reopened));
		// Its one group is selected, so a spawn added now goes into it.
		AddSpawn(2);
		Assert.Equal(3, reopened.GetSpawnGroup(1).m_listSpawn.Count);

		// A second new level on the same map is listed and selected, so saving it leaves Stage_T be.
		NewLevel("Stage_U");
		Type("OnSaveLevel");

		Singleton<LevelInfoManager>.Instance.ChangeLevelInfo("Stage_T.xml");
		var game = Singleton<LevelInfoManager>.Instance.GetLevelInfo();
		Assert.Equal("Stage_T.xml", game.m_strLevelInfoName);
		Assert.Equal(new[] { Vector3.zero, new Vector3(4f, 0f, 2f) }, Positions(game));
	}

	// Typed as the host takes them: the scale by value, Delete, then a click and the mode keys.
	[Fact]
	public void MapTool_ScaleByValue_DeleteKey_AndTheModeKeysAfterAClick()
	{
		StartTool("Map Tool");
		var ui = NewLevel("Stage_W");
		AddSpawn(2);
		Spawn[] spawns = Singleton<LevelInfoManager>.Instance.GetLevelInfo().GetSpawnGroup(1).m_listSpawn.ToArray();
		Assert.Null(Device.Type("m_inputScale=2"));
		Device.Type("ChangeUnitScale");
		Assert.Equal(new[] { 1f, 2f }, spawns.Select(spawn => spawn.m_fScale));
		Device.Type("Delete");
		Game.Frames(2);
		Assert.Equal(new[] { spawns[0] }, Singleton<LevelInfoManager>.Instance.GetLevelInfo().GetSpawnGroup(1).m_listSpawn);

		// A mode key acts after a left-button release; in move mode a click picks what is under the
		// cursor (nothing here), dropping the selection.
		var marker = GameObject.Find("Spawn").GetComponentInChildren<ToolObjectUnit>().m_objSelect;
		Device.Type("E");
		Game.Frames(2);
		Assert.True(Toggle(ui, EditState.EDIT_MOVE));
		Device.Type("Mouse0");
		Game.Frames(2);
		Assert.False(marker.activeSelf);
		foreach (EditState state in new[] { EditState.EDIT_ROTATION, EditState.EDIT_SCALE, EditState.EDIT_MOVE })
		{
			Device.Type(state == EditState.EDIT_ROTATION ? "E" : state == EditState.EDIT_SCALE ? "R" : "W");
			Game.Frames(2);
			Assert.True(Toggle(ui, state));
		}
	}

	static bool Toggle(MapToolUIManager ui, EditState state) => ui.m_SpawnEditor.m_btnControlToggle.Single(toggle => toggle.m_objSelect.activeSelf).m_EditState == state;

	[Fact]
	public void TimeLine_CalTimeScaleUndoesCalPositionX()
	{
		StartTool("Character Tool");
		var line = Object.FindObjectOfType<CharacterToolManager>().m_ToolUIManager.m_AnimationContorl.m_AnimationTimeEventControl;
		line.m_tnStart.localPosition = new Vector3(-100f, 0f, 0f);
		line.m_tnEnd.localPosition = new Vector3(100f, 0f, 0f);
		line.gameObject.SendMessage("Start");
		Assert.Equal(-50f, line.CalPositionX(0.25f));
		Assert.Equal(0.25f, line.CalTimeScale(-50f));
	}

	[Fact]
	public void CharacterTool_AnEventAddedToAnAnimation_IsSavedAndReadBackByTheToolAndTheGame()
	{
		// A model (its blank prefab file, listed by the tool) whose info has one animation.
		var seed = new CharacterInfoForTool();
		seed.Init("Hero");
		seed.m_listAniInfo.Add(new AniInfo { m_strAniName = "Attack01", m_strAniPlayName = "Attack01", m_AniState = Animator.StringToHash("Base Layer.Attack01") });
		CharacterToolInfoLoadSave.SaveInfo("Hero", seed, null);
		File.WriteAllText("Assets/_NonStop/Resources/Character/00_Hero/Hero.prefab", "");
		StartTool("Character Tool");

		var ui = Object.FindObjectOfType<CharacterToolManager>().m_ToolUIManager;
		// The model's Animator starts in its first state, whose events the tool finds.
		Assert.DoesNotContain("not found", Game.Logged(() => { Type("OnDoubleClick Hero.prefab"); Game.Frames(3); }));
		Type("OnDoubleClick Attack01");
		// The animation plays on its time line.
		var line = ui.m_AnimationContorl.m_AnimationTimeEventControl;
		float fTime = line.GetCurNorValue();
		Game.Frames(5);
		Assert.True(line.GetCurNorValue() > fTime);
		Type("OnAddEvent");
		Assert.Equal(13, ui.m_AddEventWindow.GetItemCount());
		Type("OnClick OnEvent_SoundPlay");
		Type("OnClickNext");
		Type("m_EventValue=sfx_hit");
		// The value's row shows its name; the viewer's OK under it takes the value.
		Type("OnClickOK 사운드 이름");
		Game.Frames(3);

		Type("OnDoubleClick Hero.prefab");
		Game.Frames(3);
		Type("OnClick Attack01");
		var toolEvent = (AniEvent_String)Assert.Single(ui.m_AnimationContorl.GetCurAniInfo().m_listAniEvent);
		Assert.Equal(("OnEvent_SoundPlay", "sfx_hit"), (toolEvent.m_strEventName, toolEvent.m_strValue));

		var gameEvent = (AniEvent_String)Assert.Single(new CharacterModelInfoManager().GetClientCharacter("Hero").GetAniInfo("Attack01").m_listAniEvent);
		Assert.Equal(("OnEvent_SoundPlay", "sfx_hit"), (gameEvent.m_strEventName, gameEvent.m_strValue));
	}
}
