/*
 * Keeps one resource cache per asset kind behind a singleton and gives each kind a paired Get and
 * Del method. The asset kinds are effects, units, equipment, other objects, UI, textures, atlases,
 * audio, info text, animator controllers and materials. Every Get goes through GetPrefab, which
 * rejects an empty name and otherwise asks the matching cache's LoadResource for the asset. Every
 * Del goes through DelPrefab, which removes the name from that cache and starts a three-second
 * countdown that Update lowers each frame. Update also copies the unit cache's count into
 * uintCount every frame, and LogOut empties all eleven caches at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager : UnitySingleton<ResourceManager>
{
#region PREFAB
    public const string pathLocalAssetPath = "";

    /// <summary>
    /// Refreshed every frame in Update from the unit cache's GetCount; the initial 0 holds only
    /// until the first frame runs.
    /// </summary>
    public int uintCount = 0;
    // cache resource

    public GameResource<GameObject> m_EffectResource =
        new GameResource<GameObject>(
            "Effect, Effect/Other, Effect/03_Mob, Effect/Buff, Effect/Hit, Effect/UI, Effect/00_NonStopVFX, Effect/God_skill, Effect/Hero_skill, Effect/Weapon_upgrade, Effect/Wing",
            "");

    /// <summary>
    /// Each cache's first argument is a comma-separated list of folder paths. The second is a list
    /// of file extensions, given only for textures, audio and info files and left empty elsewhere.
    /// </summary>
    public GameResource<GameObject> m_UnitPrefabResource =
        new GameResource<GameObject>(
            "Character, Character/00_Hero, Character/01_Pet, Character/02_Mon, Character/03_Obj, Character/04_Clone"
            , "");
    
    public GameResource<GameObject> m_EquipPrefabResource =
        new GameResource<GameObject>("Item, Item/Weapon", "");

    public GameResource<GameObject> m_OtherResource =
        new GameResource<GameObject>("Other", "");

    /// <summary>
    /// UIGameResource must derive from GameResource&lt;GameObject&gt;, since the UI Get and Del
    /// methods pass it to GetPrefab&lt;GameObject&gt; and DelPrefab&lt;GameObject&gt;. It also
    /// answers pop-up lookups by UI_ID.
    /// </summary>
    public UIGameResource m_UIPrefabResource =
        new UIGameResource("UI, UI/Popup, UI/Prefabs, UI/GameMode, UI/Menu, UI/FontPrefabs", "");

    public GameResource<Texture> m_TextureResource =
        new GameResource<Texture>("UI/Texture", ".png, .jpg");

    public GameResource<GameObject> m_AtlasResource =
        new GameResource<GameObject>("UI/Atlas", "");

    public GameResource<AudioClip> m_AudioResource =
        new GameResource<AudioClip>("Sound, Sound/01_BGM, Sound/02_Effect, Sound/03_UI, Sound/04_Voice/Monster, Sound/04_Voice/hero", ".ogg, .wav");

    public GameResource<TextAsset> m_InfoResource =
        new GameResource<TextAsset>("Info, Info/Character, Info/LevelDesign, ", ".txt, .bytes, .xml, .xml.bytes");

    public GameResource<RuntimeAnimatorController> m_AnimatorResource =
        new GameResource<RuntimeAnimatorController>("Character/Animator", "");

    public GameResource<Material> m_MaterialResource =
        new GameResource<Material>("CustomShader", "");
#endregion PREFAB

    /// <summary>
    /// Seconds left on the countdown; zero or below means none is pending. DelPrefab sets it to 3
    /// only when idle, so a burst of deletes within three seconds shares one countdown instead of
    /// extending it.
    /// </summary>
    private float m_fTime_UnloadUnusedAssets = -1f;  // skip unload check

    public ResourceManager()
    {
    }

    void Update()
    {
        if (m_UnitPrefabResource != null)
            uintCount = m_UnitPrefabResource.GetCount();

        // Only a positive value is lowered, so the idle -1 stays put; the last step can leave it
        // slightly negative, which DelPrefab also reads as idle.
        if (m_fTime_UnloadUnusedAssets > 0f)
        {
            m_fTime_UnloadUnusedAssets -= Time.deltaTime;
        }
    }

    private Object[] ResourceLoadAll(string strPathName)
    {
        return Resources.LoadAll(strPathName);
    }

    private Object ResourceLoad(string strPathAndFileName)
    {
        return Resources.Load(strPathAndFileName);
    }

    public void ResourceLoadingStart()
    {
    }


    public void LogOut()
    {
        m_EffectResource.AllDestroy();
        m_UnitPrefabResource.AllDestroy();
        m_EquipPrefabResource.AllDestroy();
        m_OtherResource.AllDestroy();
        m_UIPrefabResource.AllDestroy();
        m_TextureResource.AllDestroy();
        m_AtlasResource.AllDestroy();
        m_AudioResource.AllDestroy();
        m_InfoResource.AllDestroy();
        m_AnimatorResource.AllDestroy();
        m_MaterialResource.AllDestroy();
    }


    /// <summary>
    /// Shared lookup for every typed Get method. A null or empty name returns null without touching
    /// the cache; any other name goes to the cache's LoadResource, and its result, possibly null,
    /// is returned as is.
    /// </summary>
    private T GetPrefab<T>(
               string strFileName,
               GameResource<T> gameResources
               ) where T : Object
    {
        // empty check
        if (string.IsNullOrEmpty(strFileName))
            return default(T);

        // find in cache
        T goPrefab = gameResources.LoadResource(strFileName);

        return goPrefab;
    }

    /// <summary>
    /// Shared removal for every Del method. The name is logged before the empty check, so null or
    /// empty requests still appear in the log; those stop there and leave the countdown alone.
    /// </summary>
    private void DelPrefab<T>(
               string strFileName,
               GameResource<T> gameResources
               ) where T : Object
    {
        Debug.Log(strFileName);
        // empty check
        if (string.IsNullOrEmpty(strFileName))
            return;

        gameResources.Destroy(strFileName);

        // schedule unload
        if (m_fTime_UnloadUnusedAssets <= 0f)
            m_fTime_UnloadUnusedAssets = 3f;
    }

    public GameObject GetEffectPrefab(string strName)
    {
        return GetPrefab<GameObject>(strName, m_EffectResource);
    }

    public GameObject GetUnitPrefab(string strFileName)
    {
        return GetPrefab<GameObject>(strFileName, m_UnitPrefabResource);
    }

    public GameObject GetEquipPrefab(string strFileName)
    {
        return GetPrefab<GameObject>(strFileName, m_EquipPrefabResource);
    }

    public GameObject GetOtherPrefab(string strFileName)
    {
        return GetPrefab<GameObject>(strFileName, m_OtherResource);
    }

    /// <summary>
    /// Prepares the UI cache so GetPopUpUIPrefab can look up pop-ups by UI_ID.
    /// </summary>
    public void InitPopUpUI()
    {
        m_UIPrefabResource.Init();
    }

    public GameObject GetUIPrefab(string strFileName)
    {
        return GetPrefab<GameObject>(strFileName, m_UIPrefabResource);
    }

    public GameObject GetPopUpUIPrefab(UI_ID eUIID)
    {
        return m_UIPrefabResource.GetPopUpUI(eUIID);
    }

    /// <summary>
    /// Atlases are cached as GameObjects and the UIAtlas component is read off the loaded object.
    /// The result is null when the name is empty, the asset is missing or it carries no UIAtlas.
    /// </summary>
    public UIAtlas GetAtlas(string strFileName)
    {
        GameObject Obj = GetPrefab<GameObject>(strFileName, m_AtlasResource);
        return Obj != null ? Obj.GetComponent<UIAtlas>() : null;
    }

    /// <summary>
    /// Loads every name the atlas cache reports and keeps each distinct UIAtlas once. The Contains
    /// check drops repeats when two names resolve to the same atlas, and null results are skipped;
    /// the list is rebuilt on every call.
    /// </summary>
    public List<UIAtlas> GetAllAtlasInResources()
    {
        List<UIAtlas> listAtlas = new List<UIAtlas>();
        foreach (string strResourceName in m_AtlasResource.GetResourceNames())
        {
            UIAtlas atlas = GetAtlas(strResourceName);
            if (atlas != null && listAtlas.Contains(atlas) == false)
            {
                listAtlas.Add(atlas);
            }
        }
        return listAtlas;
    }

    public Texture GetTexture(string strFileName)
    {
        return GetPrefab<Texture>(strFileName, m_TextureResource);
    }

    public TextAsset GetInfo(string strFileName)
    {
        return GetPrefab<TextAsset>(strFileName, m_InfoResource);
    }

    public RuntimeAnimatorController GetAnimatorController(string strFileName)
    {
        return GetPrefab<RuntimeAnimatorController>(strFileName, m_AnimatorResource);
    }

    public Material GetMaterial(string strFileName)
    {
        return GetPrefab<Material>(strFileName, m_MaterialResource);
    }

    public void DelEffectPrefab(string strName)
    {
        DelPrefab<GameObject>(strName, m_EffectResource);
    }

    public void DelUnitPrefab(string strFileName)
    {
        DelPrefab<GameObject>(strFileName, m_UnitPrefabResource);
    }

    public void DelEquipPrefab(string strFileName)
    {
        DelPrefab<GameObject>(strFileName, m_EquipPrefabResource);
    }

    public void DelOtherPrefab(string strFileName)
    {
        DelPrefab<GameObject>(strFileName, m_OtherResource);
    }

    public void DelUIPrefab(string strFileName)
    {
        DelPrefab<GameObject>(strFileName, m_UIPrefabResource);
    }

    public void DelAtlas(string strFileName)
    {
        DelPrefab<GameObject>(strFileName, m_AtlasResource);
    }

    public void DelTexture(string strFileName)
    {
        DelPrefab<Texture>(strFileName, m_TextureResource);
    }

    public void DelInfo(string strFileName)
    {
        DelPrefab<TextAsset>(strFileName, m_InfoResource);
    }

    public void DelAnimatorController(string strFileName)
    {
        DelPrefab<RuntimeAnimatorController>(strFileName, m_AnimatorResource);
    }

    public void DelMaterial(string strFileName)
    {
        DelPrefab<Material>(strFileName, m_MaterialResource);
    }


    /// <summary>
    /// Returns the atlas for the first cache name found inside the sprite name, in the order
    /// GetResourceNames yields them. For example, a sprite named Common_icon matches an atlas named
    /// Common. strSpriteName must not be null, since Contains is called on it; with no match the
    /// result is null.
    /// </summary>
    public UIAtlas FindAtlasInSpriteName(string strSpriteName)
    {
        foreach (string strResourceName in m_AtlasResource.GetResourceNames())
        {
            if (strSpriteName.Contains(strResourceName))
            {
                return GetAtlas(strResourceName);
            }
        }
        return null;
    }

    public AudioClip GetAudioClip(string strFileName)
    {
        return GetPrefab<AudioClip>(strFileName, m_AudioResource);
    }

    public void DelAudioClip(string strFileName)
    {
        DelPrefab<AudioClip>(strFileName, m_AudioResource);
    }

    /// <summary>
    /// Answers by loading through the audio cache, so a positive check leaves the clip loaded
    /// there.
    /// </summary>
    public bool IsThereAudioClip(string strFileName)
    {
        return null != GetPrefab<AudioClip>(strFileName, m_AudioResource);
    }




    /// <summary>
    /// Empties only the effect cache and, unlike DelPrefab, does not start the countdown.
    /// </summary>
    public void ReleaseEffectResource()
    {
        m_EffectResource.AllDestroy();
    }

    public void ReleaseUnitResource(string strFileName)
    {
        DelPrefab<GameObject>(strFileName, m_UnitPrefabResource);
    }

    public IEnumerator CoPreloadPrefab<T>(string strFileName)
    {
        yield break;
    }

    public IEnumerator PrecachingPrefab<T>(string strFileName) where T : Object
    {
        yield break;
    }
}
