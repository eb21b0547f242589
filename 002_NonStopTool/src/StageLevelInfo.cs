/*
 * Holds a stage level's serialized spawn data. A StageLevelInfo keeps the level, scene and music
 * names plus a list of SpawnGroups. Each SpawnGroup holds Spawn entries and the indices of the
 * groups that follow it. Both classes read and write themselves through one EncodeDecode method,
 * where the direction flag chooses between writing counts and items or reading them into new
 * objects, so the order in both branches must match. Query helpers find groups by their stored
 * index and collect the unit indices used across all spawns.
 */
using System.Collections.Generic;

public class SpawnGroup : Serializer
{
    public int m_nIndex;
    public List<Spawn> m_listSpawn;
    public List<int> m_listNextIndex;

    public SpawnGroup()
    {
        m_nIndex = 0;
        m_listSpawn = new List<Spawn>();
        m_listNextIndex = new List<int>();
    }

    /// <summary>
    /// Takes a list position, not an id. A position outside the list gives null.
    /// </summary>
    public Spawn GetSpawn(int nIndex)
    {
        if (nIndex < 0 || nIndex >= m_listSpawn.Count)
            return null;

        return m_listSpawn[nIndex];
    }

    public int GetSpawnCount()
    {
        return (m_listSpawn != null) ? m_listSpawn.Count : 0;
    }

    /// <summary>
    /// The layout is: the index, the spawn count, each spawn, the next-index count, then each next
    /// index. Decoding reads the same order and adds to whatever the lists already hold.
    /// </summary>
    public override bool EncodeDecode(nonstopCommon.Data.Engine.ENCODEDECODE eEncodeDecode, nonstopCommon.Data.Engine.rtDataEncodeDecode coder)
    {
        coder.EncodeDecode(eEncodeDecode, ref m_nIndex);

        if (eEncodeDecode == nonstopCommon.Data.Engine.ENCODEDECODE.Encode)
        {
            int nCount = m_listSpawn.Count;
            coder.EncodeDecode(eEncodeDecode, ref nCount);
            
            for (int i = 0; i < nCount; ++i)
                m_listSpawn[i].EncodeDecode(eEncodeDecode, coder);


            nCount = m_listNextIndex.Count;
            coder.EncodeDecode(eEncodeDecode, ref nCount);

            for (int i = 0; i < nCount; ++i)
            {
                // The coder takes a ref, so each list value is passed through a local copy.
                int nNextIndex = m_listNextIndex[i];
                coder.EncodeDecode(eEncodeDecode, ref nNextIndex);
            }
        }
        else
        {
            int nCount = 0;
            coder.EncodeDecode(eEncodeDecode, ref nCount);
            
            for (int i = 0; i < nCount; ++i)
            {
                Spawn spawn = new Spawn();
                spawn.EncodeDecode(eEncodeDecode, coder);

                m_listSpawn.Add(spawn);
            }

            // nCount is reused here to read the next-index count.
            coder.EncodeDecode(eEncodeDecode, ref nCount);
            for (int i = 0; i < nCount; ++i)
            {
                int nNextIndex = 0;
                coder.EncodeDecode(eEncodeDecode, ref nNextIndex);

                m_listNextIndex.Add(nNextIndex);
            }
        }

        return (!coder.HasError());
    }

}

/// <summary>
/// 스테이지 level 데이터
/// </summary>
public class StageLevelInfo : Serializer
{
    public string m_strLevelInfoName;
    public string m_strMainBGM;
    public string m_strBossBGM;
    public string m_strSceneName;
    public List<SpawnGroup> m_listSpawnGroup;

    public static readonly UnityEngine.Vector3 DEFAULT_CAM_DIR = new UnityEngine.Vector3(-0.5f, -0.6f, -0.6f);
    public static readonly float DEFAULT_CAM_DIST = 9.0f;
    public static readonly float DEFAULT_CAM_HEIGHT_OFFSET = 0.0f;

    public StageLevelInfo()
    {
        m_strLevelInfoName = string.Empty;
        m_strMainBGM = string.Empty;
        m_strBossBGM = string.Empty;
        m_strSceneName = string.Empty;

        m_listSpawnGroup = new List<SpawnGroup>();
    }

    /// <summary>
    /// Searches by each group's m_nIndex field, not by list position, and returns the first match
    /// or null.
    /// </summary>
    public SpawnGroup GetSpawnGroup(int nIndex)
    {
        int nCount = m_listSpawnGroup.Count;
        for (int i = 0; i < nCount; ++i)
        {
            SpawnGroup spawnGroup = m_listSpawnGroup[i];
            if (spawnGroup.m_nIndex == nIndex)
                return spawnGroup;
        }

        return null;
    }

    public int GetSpawnGroupCount()
    {
        return (m_listSpawnGroup != null) ? m_listSpawnGroup.Count : 0;
    }

    public int GetSpawnUnitCount()
    {
        int nCount = 0;

        int nSize = m_listSpawnGroup.Count;
        for (int i = 0; i < nSize; ++i)
        {
            SpawnGroup spawnGroup = m_listSpawnGroup[i];
            nCount += spawnGroup.m_listSpawn.Count;
        }

        return nCount;
    }

    /// <summary>
    /// Collects each distinct m_nUnitIndex across all groups and sorts them in ascending order. For
    /// example, spawns of units 5, 3, 5 and 1 give [1, 3, 5].
    /// </summary>
    public int[] GetSpawnUnitID()
    {
        List<int> listID = new List<int>();

        int nSizeGroup = m_listSpawnGroup.Count;
        for (int i = 0; i < nSizeGroup; ++i)
        {
            SpawnGroup spawnGroup = m_listSpawnGroup[i];

            int nSizeSpawn = spawnGroup.m_listSpawn.Count;
            for (int j = 0; j < nSizeSpawn; ++j)
            {
                Spawn spawn = spawnGroup.m_listSpawn[j];
                if (listID.Contains(spawn.m_nUnitIndex) == false)
                    listID.Add(spawn.m_nUnitIndex);
            }
        }

        listID.Sort(delegate(int a, int b)
        {
            return a.CompareTo(b);
        });

        return listID.ToArray();
    }

    /// <summary>
    /// The four strings come first, then the group count and each group's own layout, so reading
    /// and writing must keep this order. Returns true when the coder reports no error.
    /// </summary>
    public override bool EncodeDecode(nonstopCommon.Data.Engine.ENCODEDECODE eEncodeDecode, nonstopCommon.Data.Engine.rtDataEncodeDecode coder)
    {
        coder.EncodeDecode(eEncodeDecode, ref m_strLevelInfoName);
        coder.EncodeDecode(eEncodeDecode, ref m_strMainBGM);
        coder.EncodeDecode(eEncodeDecode, ref m_strBossBGM);
        coder.EncodeDecode(eEncodeDecode, ref m_strSceneName);

        if (eEncodeDecode == nonstopCommon.Data.Engine.ENCODEDECODE.Encode)
        {
            int nCount = m_listSpawnGroup.Count;
            coder.EncodeDecode(eEncodeDecode, ref nCount);
            for (int i = 0; i < nCount; ++i)
                m_listSpawnGroup[i].EncodeDecode(eEncodeDecode, coder);
        }
        else
        {
            int nCount = 0;
            coder.EncodeDecode(eEncodeDecode, ref nCount);

            for (int i = 0; i < nCount; ++i)
            {
                SpawnGroup spawnGroup = new SpawnGroup();
                spawnGroup.EncodeDecode(eEncodeDecode, coder);

                m_listSpawnGroup.Add(spawnGroup);
            }
        }

        return (!coder.HasError());
    }

}
