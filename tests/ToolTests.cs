using System;
using System.IO;
using System.Linq;
using NonStopTool;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 29 and 30: the character tool and the map tool, started as the host starts them, save their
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

	static void Pick(UIListBase list, int index)
	{
		list.SelectItemByIndex(index);
		list.SelectItem();
	}

	// A level on map Map_T made through the level list (the tool scene reloads with the map), with
	// group 1 and its first spawn.
	static MapToolUIManager NewLevel(string name)
	{
		var ui = Object.FindObjectOfType<MapToolManager>().m_ToolUIManager;
		ui.m_LevelList.m_NewLevel.m_inputNewLevel.value = name;
		ui.m_LevelList.m_NewLevel.m_inputSelectMap.value = "Map_T.unity";
		ui.m_LevelList.OnNewLevelOK();
		Game.Frames(3);
		ui = Object.FindObjectOfType<MapToolManager>().m_ToolUIManager;
		Pick(ui.m_SpawnEditor.m_GroupIndexList, 0);
		AddSpawn(ui, 0);
		return ui;
	}

	static void AddSpawn(MapToolUIManager ui, int unitItem)
	{
		ui.m_SpawnEditor.OpenAddSpawn();
		Pick(ui.m_SpawnEditor.m_AddSwapwnWindow, unitItem);
	}

	static Vector3[] Positions(StageLevelInfo info) => info.m_listSpawnGroup.SelectMany(g => g.m_listSpawn).Select(s => s.m_vPos).ToArray();

	[Fact]
	public void MapTool_NewLevelWithAGroupOfTwoSpawns_OneMoved_IsSavedReopenedAndReadByTheGame()
	{
		StartTool("Map Tool");
		var ui = NewLevel("Stage_T");
		AddSpawn(ui, 2);
		// A finished drag writes the unit's new place this way (the drag itself needs ground hits).
		Object.FindObjectOfType<LevelInfoToolManager>().SetSpawnPosition(102, new Vector3(4f, 0f, 2f));
		ui.m_LevelList.OnSaveLevel();
		Assert.True(File.Exists("Assets/_Tool/ToolResource/Info/LevelDesign/Stage_T.xml"));

		Object.FindObjectOfType<LevelInfoToolManager>().NewStageLevelInfo();
		Pick(ui.m_LevelList, 0);
		var reopened = Singleton<LevelInfoManager>.Instance.GetLevelInfo();
		Assert.Equal("Map_T", reopened.m_strSceneName);
		Assert.Equal(new[] { 101, 102 }, reopened.GetSpawnGroup(1).m_listSpawn.Select(s => s.m_nIndex));
		Assert.Equal(new[] { 1, 3 }, reopened.GetSpawnGroup(1).m_listSpawn.Select(s => s.m_nUnitIndex));
		Assert.Equal(new[] { Vector3.zero, new Vector3(4f, 0f, 2f) }, Positions(reopened));

		// A second new level on the same map is listed and selected, so saving it leaves Stage_T be.
		NewLevel("Stage_U").m_LevelList.OnSaveLevel();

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
		AddSpawn(ui, 1);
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
		Pick(ui.m_CharacterList, 0);
		Game.Frames(3);
		ui.m_AnimationList.SelectItemByIndex(0);
		// The animation plays on its time line.
		var line = ui.m_AnimationContorl.m_AnimationTimeEventControl;
		float fTime = line.GetCurNorValue();
		Game.Frames(5);
		Assert.True(line.GetCurNorValue() > fTime);
		ui.m_AnimationContorl.OnAddEvent();
		Assert.Equal(13, ui.m_AddEventWindow.GetItemCount());
		ui.m_AddEventWindow.SelectItemByIndex(5);
		ui.m_AddEventWindow.OnClickNext();
		var viewer = ui.m_AddEventWindow.GetComponentInChildren<CharacterToolUIEventViewer>();
		viewer.m_ScrollViewItems.GetComponentInChildren<CharacterToolUIEventValueItem>().m_EventValue.value = "sfx_hit";
		viewer.OnClickOK();
		Game.Frames(3);

		Pick(ui.m_CharacterList, 0);
		Game.Frames(3);
		ui.m_AnimationList.SelectItemByIndex(0);
		var toolEvent = (AniEvent_String)Assert.Single(ui.m_AnimationContorl.GetCurAniInfo().m_listAniEvent);
		Assert.Equal(("OnEvent_SoundPlay", "sfx_hit"), (toolEvent.m_strEventName, toolEvent.m_strValue));

		var gameEvent = (AniEvent_String)Assert.Single(new CharacterModelInfoManager().GetClientCharacter("Hero").GetAniInfo("Attack01").m_listAniEvent);
		Assert.Equal(("OnEvent_SoundPlay", "sfx_hit"), (gameEvent.m_strEventName, gameEvent.m_strValue));
	}
}
