/*
 * Caches Unity assets of one type, keyed by name. The constructor splits the comma-separated
 * folder and extension strings into lists. LoadResource checks the cache first, then tries
 * Resources.Load in each folder in list order and caches the first hit. AllResourceLoad fills the
 * cache from every folder at once. Destroy and AllDestroy only drop entries from the dictionary;
 * they don't unload the assets.
 */
using UnityEngine;
using System.Collections.Generic;

// 이름으로 찾는 리소스 캐시 : Resources 폴더 목록(콤마 구분)에서 처음 찾은 것을 읽어 둔다.
// 확장자 목록은 디스크의 파일 목록용(툴)이며, 비어 있으면 GameObject는 ".prefab".
public class GameResource<T> where T : UnityEngine.Object
{
    // 에셋 폴더 기준 Resources 경로
    const string RESOURCES_DIRECTORY = "Assets/_NonStop/Resources/";

    List<string>            m_listPathName = new List<string>();
    List<string>            m_listExtension = new List<string>();
    Dictionary<string, T>   m_dicResource = new Dictionary<string, T>();

    public GameResource(string pathName, string extension = "")
    {
        // The ".prefab" default applies only to GameObject. For any other T with no extension
        // given, the extension list stays empty.
        if (extension == "" && typeof(T) == typeof(GameObject))
            extension = ".prefab";

        AddToken(m_listPathName, pathName);
        AddToken(m_listExtension, extension);
    }

    static void AddToken(List<string> list, string str)
    {
        // Entries are trimmed and empty ones are dropped. For example, " UI, ,Effect" gives UI and
        // Effect.
        foreach (string strToken in str.Split(','))
        {
            if (strToken.Trim() != string.Empty)
                list.Add(strToken.Trim());
        }
    }

    // 캐시에 없으면 폴더 순서대로 찾는다. 없으면 null.
    public T LoadResource(string strName)
    {
        T resource;
        if (m_dicResource.TryGetValue(strName, out resource))
            return resource;

        foreach (string strPath in m_listPathName)
        {
            // A miss is not cached, so asking again for a missing name searches every folder
            // again.
            resource = Resources.Load(strPath + "/" + strName, typeof(T)) as T;
            if (resource != null)
            {
                m_dicResource[strName] = resource;
                return resource;
            }
        }
        return null;
    }

    // 모든 폴더의 T 리소스를 이름으로 캐시한다.
    public void AllResourceLoad()
    {
        foreach (string strPath in m_listPathName)
        {
            // Assets that are not of type T are skipped. A later folder's asset overwrites an
            // earlier one with the same name, which is the opposite of LoadResource, where the
            // first folder wins.
            foreach (Object obj in Resources.LoadAll(strPath))
            {
                T resource = obj as T;
                if (resource != null)
                    m_dicResource[resource.name] = resource;
            }
        }
    }

    public Dictionary<string, T> GetAllResource()
    {
        // Returns the live dictionary, not a copy, so changes made by the caller change the cache.
        return m_dicResource;
    }

    public void Destroy(string strName)
    {
        m_dicResource.Remove(strName);
    }

    public void AllDestroy()
    {
        m_dicResource.Clear();
    }

    public int GetCount()
    {
        return m_dicResource.Count;
    }

    public ICollection<string> GetResourceNames()
    {
        // Keys is a live view of the cache, not a snapshot.
        return m_dicResource.Keys;
    }

    // 프로젝트 폴더 기준 디스크 경로
    public List<string> GetResourcePathName()
    {
        // For example, the folder "UI" becomes "Assets/_NonStop/Resources/UI".
        List<string> list = new List<string>();
        foreach (string strPath in m_listPathName)
            list.Add(RESOURCES_DIRECTORY + strPath);
        return list;
    }

    public List<string> GetResourceExtensionName()
    {
        return m_listExtension;
    }
}
